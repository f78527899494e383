/// <summary>
/// Layers of ProcessMain's PriorityMain by use.
/// </summary>
public static class PriorityDefine
{
	public const int PROCESS				= PriorityMain.PRIO_MAIN;				// プロセス
	public const int GRANDMENU				= PriorityMain.PRIO_GRAND_MENU;			// グランドメニュー
	public const int ENV_INPUT_IMAGE_BACK	= PriorityMain.PRIO_EVENT;				// イベントスクリプトの背景
	public const int ENV_INPUT_IMAGE		= PriorityMain.PRIO_EVENT_HIGH;			// イベントスクリプトのメッセージ
	public const int TEAM_DETAIL			= PriorityMain.PRIO_TEAM_INVITE_SNS;	// チーム招待
	public const int WIPE					= PriorityMain.PRIO_FADE;				// ワイプ・フェード
	public const int PROFILE				= PriorityMain.PRIO_PLAYER_PROFILE;		// プレイヤープロフィール
	public const int DIALOG					= PriorityMain.PRIO_DIALOG;				// ダイアログ
	public const int SYSTEM_DIALOG			= PriorityMain.PRIO_ERROR;				// 通信エラーなどのシステムダイアログ
}
