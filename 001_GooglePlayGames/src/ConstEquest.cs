/// <summary>
/// Kinds, states, attain types and reward types of an equest, by the numbers of ConstDefine's
/// EQUEST_*.
/// </summary>
public static class ConstEquest
{
	// 依頼の種類
	public const int EQUEST_TYPE_MAIN		= ConstDefine.EQUEST_TYPE_MAIN;	// メイン
	public const int EQUEST_TYPE_ORDINARY	= ConstDefine.EQUEST_TYPE_SUB;	// 通常の依頼
	public const int EQUEST_TYPE_SYSTEM		= 2;							// システム依頼 (数に入れない)

	// 依頼の状態
	public const int STATE_DONE		= ConstDefine.EQUEST_STATE_ACCEPT;	// 受領済み (未達成)
	public const int STATE_END		= ConstDefine.EQUEST_STATE_ATTAIN;	// 依頼終了 (達成)
	public const int STATE_CLEAR	= ConstDefine.EQUEST_STATE_CLEAR;	// 消化 (報酬受け取り)

	// 達成条件の種類
	public const int EQUEST_ATTAIN_NONE		= ConstDefine.EQUEST_ATTAIN_TYPE_NONE;		// なし
	public const int EQUEST_ATTAIN_HUNT		= ConstDefine.EQUEST_ATTAIN_TYPE_HUNT;		// 退治
	public const int EQUEST_ATTAIN_MOVE		= ConstDefine.EQUEST_ATTAIN_TYPE_MOVE;		// 移動
	public const int EQUEST_ATTAIN_DELIVERY	= ConstDefine.EQUEST_ATTAIN_TYPE_DELIVERY;	// 配達
	public const int EQUEST_ATTAIN_SYSTEM	= 3;										// システム (サーバーが進める)

	// 報酬の種類
	public const int EQUEST_REWARD_NONE	= -1;									// 報酬無し
	public const int EQUEST_REWARD_ITEM	= ConstDefine.EQUEST_REWARD_TYPE_ITEM;	// アイテム
	public const int EQUEST_REWARD_GOLD	= ConstDefine.EQUEST_REWARD_TYPE_GOLD;	// ゴールド
	public const int EQUEST_REWARD_EXP	= 7;									// 経験値
	public const int EQUEST_REWARD_USER	= 8;									// データ報酬 (その他)
}
