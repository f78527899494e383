/*
 * Pairs a payment outcome code with an optional hashtable of extra data. Most code constants here
 * alias InAppPaymentErrorCode values under the names used on the result side, so both sets of
 * names can be compared against the same errorCode.
 */
using System.Collections;

/**	アプリ内支払いリザルトクラス.
 */
public class InAppPaymentResult {
	// エラー番号（InAppPaymentErrorCode の値）.
	public const int NO_OK							= InAppPaymentErrorCode.SUCCEEDED;
	public const int ERROR_NO_FEATCH_FAILURE		= InAppPaymentErrorCode.ERROR_CODE_GET_ITEM_INFOS_ERROR;
	public const int ERROR_NO_BRIDGE_RESTRICTION	= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_BRIDGE_STOP;
	public const int ERROR_NO_ITEM_NOT_FOUND		= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_INVALID_PRODUCT_ID;
	public const int ERROR_NO_SERVER				= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_APPLY_SERVER_ERROR;
	public const int ERROR_NO_FAILURE				= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_STORE_ERROR;
	public const int ERROR_NO_USER_CANCEL			= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_USER_CANCEL;
	public const int ERROR_NO_BRIDGE_TRANSACTION	= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_TRANSACTION_DEFFERED;
	/// <summary>
	/// 305 has no counterpart in InAppPaymentErrorCode; it sits next to 304 in the 3xx block.
	/// </summary>
	public const int ERROR_NO_BRIDGE_SERVER_BUSY	= 305;// 決済サーバービジー.
	public const int ERROR_NO_BUSY					= InAppPaymentErrorCode.ERROR_CODE_PURCHASE_ALREADY_PURCHASING;
	public const int ERROR_NO_STORE_FAILD			= InAppPaymentErrorCode.ERROR_CODE_CONSUME_STORE_ERROR;
	
	private int			_errorCode;			// アプリ内支払いエラーコード.
	private Hashtable	_data;				// ユーザーデータ.
	
	/**	コンストラクタ.
		 */
	public InAppPaymentResult(int errCode, Hashtable resultData) {
		// Both values are kept exactly as given, a null hashtable included; success is an
		// errorCode equal to NO_OK, which is 0.
		_errorCode = errCode;
		_data = resultData;
	}
	
	/**	エラーコード取得.
	 */
	public int errorCode { get { return _errorCode; } }
	
	/**	ユーザーデータ取得.
	 */
	public Hashtable data { get { return _data; } }
}
