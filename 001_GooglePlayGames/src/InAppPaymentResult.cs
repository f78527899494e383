using System.Collections;

/**	アプリ内支払いリザルトクラス.
 */
public class InAppPaymentResult {
	private int			_errorCode;			// アプリ内支払いエラーコード.
	private Hashtable	_data;				// ユーザーデータ.
	
	/**	コンストラクタ.
		 */
	public InAppPaymentResult(int errCode, Hashtable resultData) {
		// The code is one of the InAppPaymentErrorCode values; SUCCEEDED is 0.
		_errorCode = errCode;
		// The data may be null; it is stored as passed.
		_data = resultData;
	}
	
	/**	エラーコード取得.
	 */
	public int errorCode { get { return _errorCode; } }
	
	/**	ユーザーデータ取得.
	 */
	public Hashtable data { get { return _data; } }
}
