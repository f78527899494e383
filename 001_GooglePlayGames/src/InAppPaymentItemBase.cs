/**	アプリ内支払いアイテム情報基底クラス.
 */
public class InAppPaymentItemBase {
	protected string				_productId;	// ストアで設定されている商品ID.
	/// <summary>
	/// Set only by the constructor; subclasses read it through price because the field is private.
	/// </summary>
	private int						_price;		// 課金額.
	
	/**	コンストラクタ.
	 */
	public InAppPaymentItemBase (string pId, int pr) {
		_productId = pId;
		_price = pr;
	}
	
	/**	商品ID取得.
	 */
	public string productId { get { return _productId; } }
	
	/**	価格取得.
	 */
	public int price { get { return _price; } }
}
