/*
 * One row of LotteryList. The constructor picks a ticket or prize button clip by type, writes the
 * name, and loads an icon whose item spec comes from the info id. For tickets it also shows the
 * remaining count and makes the row untouchable when none remain. A touch counts only when the
 * current input point hits the row's clip; long touches and touch-downs are never reported.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;


public class LotteryListItem : ScrollViewItemBase {
	public static int ITEM_TYPE_LOTTERY = 0;


	private int 		_itemType;
	private Bitmap _iconBmp;							// 商品画像(loadの関係でresKitできない)
	private LotteryTicketInfo	_info;					// 宝くじ or 景品


	//--------------------------------------
	// コンストラクタ
	//--------------------------------------

	public LotteryListItem(int itemType, LotteryTicketInfo info) {
		_itemType = itemType;

		// Any type other than ITEM_TYPE_LOTTERY gets the prize button.
		if (_itemType == ITEM_TYPE_LOTTERY) {
			// 当選品
			construct(ResourceManager.getInstance().createResource("fukubikiselectBtn", "main/fukubiki.swf"));
		} else {
			// 景品
			construct(ResourceManager.getInstance().createResource("keihinselectBtn", "main/fukubiki.swf"));
		}

		_info = info;						// この宝くじの情報 or 景品を取得

		TextControl.setText(_mc.getChildByTree("textMc.text01Dt"), _info.m_name, false, true, null);
		
		bool bEnableByStock = true; //! 残り枚数が有効かどうか(景品の場合は常に有効)

		//! 宝くじの場合は残り枚数もキャプション
		if (_itemType == ITEM_TYPE_LOTTERY) {
			// 残り枚数
			string message = string.Empty;
			message = MessageManager.getInstance().getMessage(1343);
			// Every "/num/" is replaced. Positive counts are zero-padded to two digits (5 gives
			// "05"), while zero or less is space-padded (0 gives " 0"). The string is then
			// converted to full-width before display.
			message = AScomp.replace(message, new RegexPack("/num/", "g"), (_info.m_num > 0) ? Printf.printf("%02d", _info.m_num) : Printf.printf("%2d",_info.m_num));
			bEnableByStock = (_info.m_num > 0);
			TextControl.setText(_mc.getChildByTree("textMc.text02Dt"), ZnUtils.str2zenkaku(message), false, true, null);
		}

		// The icon is looked up by treating the ticket's m_id as an item id.
		_iconBmp = ResourceManager.getInstance().createBitmap(ProfileSystem.m_pItemDataManager.getFileNameFromSpec(ItemSpec.getSpecFromId(_info.m_id), 0, true));

		(_mc.getChildByName("itemNull") as DisplayObjectContainer).addChild(_iconBmp);
		_iconBmp.smoothing = true;

		// Prize rows always start touchable; ticket rows only if the count is above zero.
		_touchEnable(bEnableByStock);
	}

	/// <summary>
	/// Value 1, the second entry of the type table LotteryList uses for prize lists.
	/// </summary>
	public static int ITEM_TYPE_PRIZE   = 1;

	public LotteryTicketInfo m_info { get { return _info;}}


	public override void release() {
		_iconBmp = null;
		base.release();
	}

	public override void control() {
		base.control();
	}

	public void touchEnd() {
		_touchEnd(this);
	}

	//--------------------------------------
	// タッチ関連
	//--------------------------------------
	protected override void _offMouseItem() {
	}

	protected override void _onMouseItem(AsPoint pos) {
	}

	protected override bool _touch() {
		AsPoint pos = InputManager.getInstance().getPoint();

		return AScomp.hitTestPoint(_mc, pos.x, pos.y);
	}

	protected override bool _longTouch() {
		return false;
	}

	protected override bool _touchDown() {
		return false;
	}

	protected void _touchEnable(bool enable) {
		_bCallback = enable;
		// The enabled flag also sets the visual state: "offMouse" when touchable, "disable" when
		// not.
		ZnUtils.StopLabel(_mc,enable?"offMouse":"disable");
	}
}
