/// <summary>
/// Result codes of the gem purchase protocols (beside ConstDefine's RES_BRIDGE_* 0-8).
/// </summary>
public static class Consts
{
	public const int GEM_BUY_ERROR_TRANSACTION_COMPLETED	= 100;	// 登録済みのトランザクション
	public const int GEM_BUY_ERROR_BILLING_SERVER_BUSY		= 101;	// サーバービジー
	public const int GEM_BUY_ERROR_BRIDGE_RESTRICTION		= 102;	// 行動規制
	public const int GEM_BUY_ERROR_BRIDGE_TRANSACTION		= 103;	// 決済サーバーの通信エラー
	public const int GEM_BUY_ERROR_TRANSACTION				= 104;	// サーバーが必要とする情報がない
}
