/**	アプリ内支払い購入情報クラス.
 */
[System.Serializable]
public class InAppPaymentPurchaseInfo {
	private string					_id;			// 識別子.
	private string					_productId;		// 商品ID.
	private string					_bridgeTransId;	// ブリッジトランザクションID.
	private string					_receiptData;	// レシートデータ.
	private string					_signature;		// 署名.
	
	/**	コンストラクタ.
	 */
	public InAppPaymentPurchaseInfo(string pId, string btId, string data, string sub) {
		// Each instance gets a new random GUID string as its id, so two records for the same
		// product and transaction still differ.
		System.Guid		guid = System.Guid.NewGuid();

		_id = guid.ToString();
		_productId = pId;
		_bridgeTransId = btId;
		_receiptData = data;
		// The sub argument is what gets stored as the signature.
		_signature = sub;
	}
	
	/**	識別子取得.
	 */
	public string id { get { return _id; } }
	
	/**	商品ID取得.
	 */
	public string productId { get { return _productId; } }
	
	/**	ブリッジトランザクションID取得.
	 */
	public string bridgeTransId { get { return _bridgeTransId; } }
	
	/**	レシートデータ設定取得.
	 */
	public string receiptData {
		get { return _receiptData; }
		// The receipt and signature can be replaced after construction, while the id, product id
		// and bridge transaction id stay fixed.
		set { _receiptData = value; }
	}
	
	/**	署名設定取得.
	 */
	public string signature {
		get { return _signature; }
		set { _signature = value; }
	}
}
