/**	アプリ内支払いアイテム情報クラス.
 */
public class InAppPaymentItemInfo {
	private string					_productId;		// 商品ID.
	private string					_nameInStore;	// ストアで設定されているアイテムネーム.
	private int						_price;			// 価格.
	
	/// <summary>
	/// Stays false until setStoreInfo runs; until then nameInStore is empty and price is 0.
	/// </summary>
	private bool					_bReadyStoreInfo;// ストア情報反映済みか.
	
	private InAppPaymentItemBase	_detail;		// 詳細情報.
	
	/**	コンストラクタ.
	 */
	public InAppPaymentItemInfo(string id, InAppPaymentItemBase detailInfo=null) {
		_productId = id;
		_nameInStore = string.Empty;
		_price = 0;
		_detail = detailInfo;
		_bReadyStoreInfo = false;
	}
	
	/**	商品ID取得.
	 */
	public string productId { get { return _productId; } }
	
	/**	ストアで設定されているアイテムネーム取得.
	 */
	public string nameInStore { get { return _nameInStore; } }
	
	/**	アイテム価格取得.
	 */
	public int price { get { return _price; } }
	
	/**	ストア情報の反映状態.
	 */
	public bool isReadyStoreInfo() { return _bReadyStoreInfo; }
	
	public InAppPaymentItemBase detail { get { return _detail; } }

	/**	ストア情報を設定.
	 */
	public void setStoreInfo(string name, int pr) {
		_nameInStore = name;
		_price = pr;
		// Each call overwrites the name and price and leaves the flag true; nothing here resets
		// it.
		_bReadyStoreInfo = true;
	}
	
	/**	詳細情報を設定.
	 */
	public void setDetailInfo(InAppPaymentItemBase detailInfo) {
		_detail = detailInfo;
	}
}
