/// <summary>
/// Sound effect ids (positions in sound/SoundData.xml) of windows, the character window and field
/// items.
/// </summary>
public static class SE
{
	// ウインドウ
	public const int WND_OPEN_0		= 42;	// ウインドウを開く (WindowBase と同じ)
	public const int WND_CLOSE_0	= 43;	// ウインドウを閉じる

	// キャラウインドウ
	public const int pi06	= 6;	// メッセージ送り
	public const int pi11	= 11;	// メッセージ終了
	public const int SYS_92	= 92;

	// フィールドのアイテム
	public const int ITEM_GET			= 70;	// アイテム取得
	public const int ITEM_GET_COIN		= 71;	// ゴールド取得
	public const int ITEM_LANDING		= 72;	// アイテム着地
	public const int ITEM_LANDING_METAL	= 73;	// アイテム着地 (金属)
	public const int FIELD_TAKE_BOX		= 74;	// 宝箱を取る
}
