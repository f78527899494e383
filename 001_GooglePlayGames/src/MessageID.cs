/// <summary>
/// Message ids of ProcessMain's system dialogs. Texts of a dialog body are lists of ids.
/// </summary>
public static class MessageID
{
	public const int SYSTEM_FILE_BROKEN_MSG				= 2501;	// セーブファイルが壊れています
	public static readonly int[] NETERROR_RETRY_CONFIRM	= { 2502 };	// 通信エラー。再接続しますか
	public const int NETERROR_RETRY_BTN_SAY				= 2503;	// 再接続
	public const int NETERROR_GOTOTITLE_BTN_SAY			= 2504;	// タイトルへ
	public static readonly int[] RESOURCE_VERSION_UP_MSG	= { 2505 };	// データが更新されました
	public const int GOTOTITLE_BTN_SAY					= 2506;	// タイトルへ
}
