/// <summary>
/// Text ids, sound cues and reward kinds of the other-menu and team screens.
/// </summary>
public static class Constant
{
	// 通信結果: 成功
	public const int OK = ConstDefine.RES_SUCCESS;

	public static class TextList
	{
		public enum CommonTextId
		{
			SHORTCUT_CANCEL_ID = 3,	// もどる
		}

		public enum SystemmenuText
		{
			SYSTEMMENU_TEXT_ID = 2510,	// その他
		}

		// その他メニューの項目名
		public enum OtherMenu
		{
			OTHER_TEXT_ID_HOWTOPLAY		= 2511,	// 遊び方
			OTHER_TEXT_ID_ITEM			= 2512,	// アイテム
			OTHER_TEXT_ID_QUEST			= 2513,	// クエスト一覧
			OTHER_TEXT_ID_HELP			= 2514,	// ヘルプ
			OTHER_TEXT_ID_INVITATION	= 2515,	// 友達招待
			OTHER_TEXT_ID_GIFTCODE		= 2516,	// ギフトコード
			OTHER_TEXT_ID_OPTION		= 2517,	// 設定
			OTHER_TEXT_ID_CONTACT		= 2518,	// 問い合わせ
			OTHER_TEXT_ID_WRITELIST		= 2519,	// 書類
			OTHER_TEXT_ID_DATA_MIGRATION	= 2520,	// データ移行
			OTHER_TEXT_ID_AGREEMENT		= 2521,	// 利用規約
			OTHER_TEXT_ID_LICENSE		= 2522,	// ライセンス
			OTHER_TEXT_ID_COPYRIGHT		= 2523,	// 著作権
			OTHER_TEXT_ID_RSETTLEMENT	= 2524,	// 資金決済法に基づく表示
			OTHER_TEXT_ID_LEGALLY		= 2525,	// 特定商取引法に基づく表示
		}
	}

	// 報酬の種類 (ProfileRewardItem.m_type)
	public static class Item
	{
		public const int RT_ITEM	= (int)ItemType.ITEM;
		public const int RT_GOLD	= (int)ItemType.GOLD;
		public const int RT_GEM		= (int)ItemType.GEM;
	}

	// 効果音のキュー番号
	public enum eSoundCue
	{
		FM1_330MoveHome1001		= 330,
		EM3_345Mystery2001		= 345,
		EM3_375EFT_Mystery1001	= 375,
	}
}
