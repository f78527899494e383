/// <summary>
/// Layers of ProcessMain's PriorityMain by use: the numbers of PriorityMain's PRIO_*.
/// </summary>
public static class PriorityDefine
{
	public const int PROCESS				= 1;	// プロセス (PRIO_MAIN)
	public const int GRANDMENU				= 2;	// グランドメニュー (PRIO_GRAND_MENU)
	public const int ENV_INPUT_IMAGE_BACK	= 4;	// イベントスクリプトの背景 (PRIO_EVENT)
	public const int ENV_INPUT_IMAGE		= 5;	// イベントスクリプトのメッセージ (PRIO_EVENT_HIGH)
	public const int TEAM_DETAIL			= 7;	// チーム招待 (PRIO_TEAM_INVITE_SNS)
	public const int WIPE					= 9;	// ワイプ・フェード (PRIO_FADE)
	public const int PROFILE				= 11;	// プレイヤープロフィール (PRIO_PLAYER_PROFILE)
	public const int DIALOG					= 12;	// ダイアログ (PRIO_DIALOG)
	public const int SYSTEM_DIALOG			= 16;	// 通信エラーなどのシステムダイアログ (PRIO_ERROR)
}
