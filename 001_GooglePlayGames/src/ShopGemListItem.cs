/*
 * One purchasable gem row in the shop list. setup copies a store item's id, name and price and
 * fills the row's text. The buy button reports the row to the select callback given at creation.
 * The row's own touch checks all return false, so only the buy button selects it.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

//####################################################################################################
//####################################################################################################
//####################################################################################################

public class ShopGemListItem : ScrollViewItemBase
{
	private const float MARGIN_HEIGHT = 0f;
	//------------------------------
	private ButtonBase _buyBtn;
	//------------------------------
	private ScrollViewBase.CallbackFunc _cbSelect;
	//------------------------------
	private string _productId;
	private string _name;
	private int _money;
	//------------------------------
	protected ArrayList _A_REPL_INFO = new ArrayList();
	
	//####################################################################################################
	//####################################################################################################
	//####################################################################################################
	
	public ShopGemListItem(ScrollViewBase.CallbackFunc cbSelect) : base(ResourceManager.getInstance().createResource("moneyListBtn", "main/Shop.swf"))
	{
		// /money/ in message 1921 becomes this row's price when setup builds the price line.
		_A_REPL_INFO.Add(new MessageReplaceInfo(new RegexPack("/money/", "g"), this._cbReplMoney));
		this._cbSelect = cbSelect;

		// The buy button's handler passes this row to the owner's select callback.
		this._buyBtn = new ButtonBase(this._mc.getChildByName("jembuyBtn") as MovieClip, this._cbBuy);
		this._addButton(this._buyBtn);
		TextControl.setIdText(this._mc.getChildByTree("jembuyBtn.buyNameMc.textDt") as pumpkin.text.TextField, 1911, false, true);
	}

	//##============================================================
	public string m_productId
	{
		get { return this._productId; }
	}

	//##============================================================
	public string m_name
	{
		get { return this._name; }
	}

	//##============================================================
	public int m_money
	{
		get { return this._money; }
	}

	//##############################################################
	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		base.release();
		if (this._buyBtn != null) {
			this._buyBtn.release();
			this._buyBtn = null;
		}
		// Drops the reference to the owner's callback after the button is released.
		this._cbSelect = null;
	}
	
	//##############################################################
	public override void control()
	{
		base.control();
	}

	//##########################################################################
	public void setup(InAppPaymentItemInfo purchase)
	{
		this._productId = purchase.productId;
		this._name      = purchase.nameInStore;
		this._money     = purchase.price;

		int gemCount = 0;
		int gemFreeCount = 0;
		// Gem counts come only from an InAppPaymentItemGem detail; any other detail leaves both
		// counts at 0, which blanks the detail rows.
		if (purchase.detail is InAppPaymentItemGem) {
			InAppPaymentItemGem gemItem = purchase.detail as InAppPaymentItemGem;
			gemCount = gemItem.gemCount;
			gemFreeCount = gemItem.gemFreeCount;
		}
		TextControl.setText(this._mc.getChildByTree("jamNumMc.textDt"), this._name, false, true);
		// Example: 100 gems with 20 free puts "100" in detail01 and message 1930 formatted with 20
		// in detail02. With 0 free, all four detail texts are blanked, which also clears text left
		// from a pooled reuse.
		if (gemFreeCount > 0) {
			TextControl.setText(this._mc.getChildByTree("detail01Mc.numDt"), string.Empty + gemCount, false, true);
			TextControl.setIdText(this._mc.getChildByTree("detail01Mc.textDt"), 1931, false, true);
			TextControl.setText(this._mc.getChildByTree("detail02Mc.numDt"), Printf.printf(MessageManager.getInstance().getMessage(1930), gemFreeCount), false, true);
			TextControl.setIdText(this._mc.getChildByTree("detail02Mc.textDt"), 1932, false, true);
		} else {
			TextControl.setText(this._mc.getChildByTree("detail01Mc.numDt"), string.Empty, false, true);
			TextControl.setText(this._mc.getChildByTree("detail01Mc.textDt"), string.Empty, false, true);
			TextControl.setText(this._mc.getChildByTree("detail02Mc.numDt"), string.Empty, false, true);
			TextControl.setText(this._mc.getChildByTree("detail02Mc.textDt"), string.Empty, false, true);
		}
		
		// Built after _money has been set, because the /money/ replacement reads it.
		string messageBase = MessageManager.getInstance().getMessage(1921);
		string message = MessageUtil.keywordReplace(messageBase, this._A_REPL_INFO);
		TextControl.setText(this._mc.getChildByTree("jamName02Mc.textDt"), message, false, true);
		
	}

	//------------------------------------------------------------
	protected string _cbReplMoney()
	{
		return ZnUtils.str2zenkaku((Printf.printf("%d", this._money)));
	}
	
	//##########################################################################
	/// <summary>
	/// 選択可能か判定する
	/// </summary>
	protected override bool _touch()
	{
		// All three touch checks return false, so touching the row itself never selects it.
		return false;
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 長押し選択可能か判定する
	/// </summary>
	protected override bool _longTouch()
	{
		return false;
	}
	
	//------------------------------------------------------------
	/// <summary>
	/// 選択可能か判定する
	/// </summary>
	protected override bool _touchDown()
	{
		return false;
	}
	
	//##########################################################################
	public void touchEnd()
	{
		// Exposes the protected _touchEnd so the owning list can end the touch on this row.
		this._touchEnd(this);
	}

	//##########################################################################
	protected override float _getScrollSize()
	{
		// Scroll size is the clip height alone, with no margin added.
		return this._mc.height;
	}

	//============================================================
	private void _cbBuy(ButtonBase btn, AsPoint pos)
	{
		this._cbSelect(this);
	}	
}
