/**	アプリ内支払いの内部エラーコード管理クラス.
 */
public static class InAppPaymentErrorCode {
	/// <summary>
	/// The codes are grouped by hundreds: 1xx item fetch, 2xx rejected purchases, 3xx server, store
	/// and user outcomes, 4xx repeat requests, and 5xx consumption.
	/// </summary>
	public const int SUCCEEDED	= 0;// 成功.
	
	public const int ERROR_CODE_GET_ITEM_INFOS_ERROR			= 101;// アイテム情報取得エラーが発生した.
	
	public const int ERROR_CODE_PURCHASE_AGE_OVER				= 201;// 年齢制限超過による購入失敗.
	public const int ERROR_CODE_PURCHASE_BRIDGE_STOP			= 202;// ブリッジ停止中による購入失敗.
	public const int ERROR_CODE_PURCHASE_LIMIT_OVER				= 203;// 制限回数上限超過による購入失敗.
	public const int ERROR_CODE_PURCHASE_PRICE_DIFFER			= 204;// 価格変更による購入失敗.
	public const int ERROR_CODE_PURCHASE_INVALID_PRODUCT_ID		= 205;// 無効な購入ID指定.
	public const int ERROR_CODE_PURCHASE_INVALID_RECEIPT_DATA	= 206;// 無効なレシートデータ複合に失敗.
	public const int ERROR_CODE_PURCHASE_INCOMPLETE_PRODUCT_ID	= 207;// 購入情報設定不足.
	public const int ERROR_CODE_PURCHASE_APPLY_SERVER_ERROR		= 301;// 購入反映中にサーバエラーが発生した.
	public const int ERROR_CODE_PURCHASE_STORE_ERROR			= 302;// 購入処理中にストアエラーが発生した.
	public const int ERROR_CODE_PURCHASE_USER_CANCEL			= 303;// ユーザーによるキャンセル.
	public const int ERROR_CODE_PURCHASE_TRANSACTION_DEFFERED	= 304;// トランザクション中断.
	public const int ERROR_CODE_PURCHASE_ALREADY_PURCHASING		= 401;// 処理中に再度購入要求があった.
	
	public const int ERROR_CODE_CONSUME_STORE_ERROR				= 501;// 消費時にストアエラーが発生.
	
	// ショップ画面が分岐に使う名前.
	public const int ERR_SUCCESS			= SUCCEEDED;
	/// <summary>
	/// These aliases share values with the detailed codes, so a switch cannot list an alias and its
	/// source as separate cases.
	/// </summary>
	public const int ERR_DENIED				= ERROR_CODE_PURCHASE_BRIDGE_STOP;
	public const int ERR_LIMIT_OVER			= ERROR_CODE_PURCHASE_LIMIT_OVER;
	public const int ERR_WRONG				= ERROR_CODE_PURCHASE_PRICE_DIFFER;
	public const int ERR_NOT_FOUND			= ERROR_CODE_PURCHASE_INVALID_PRODUCT_ID;
	public const int ERR_INVALID			= ERROR_CODE_PURCHASE_INVALID_RECEIPT_DATA;
	public const int ERR_SECURE_RETRY		= ERROR_CODE_PURCHASE_ALREADY_PURCHASING;
	/// <summary>
	/// 402 has no detailed counterpart among the codes above.
	/// </summary>
	public const int ERR_SECURE_RETRY_OK	= 402;// 連続購入の確認が済んだ直後の再購入.
	
	public const int ERROR_CODE_INFLATE							= 1000000;// 通信エラーコードとの区別用の補正値.
	
	public const int DUMMY_PROTCOL_ID = 80000;// 戻りコードがプロトコルコードと混在する対策.
	/// <summary>
	/// Adds 1,000,000 so that, for example, 203 becomes 1000203 and cannot collide with a smaller
	/// network error code.
	/// </summary>
	public static int makeNetErrorCode(int errorCode) {
		return ERROR_CODE_INFLATE + errorCode;
	}
	
	public static bool isInAppPaymentErrorCode(int netErrorCode) {
		// True for any value of at least 1,000,000, so a negative payment code such as -1 maps to
		// 999999 and reads as not a payment code.
		return (ERROR_CODE_INFLATE<=netErrorCode) ? true: false;
	}
}
