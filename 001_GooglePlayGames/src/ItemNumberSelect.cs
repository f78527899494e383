/*
 * Shows a popup for choosing how many of one item to buy or sell. open fills the labels, works out
 * the highest count allowed, and plays the in-animation; when that ends, the phase becomes SELECT
 * and the buttons turn on. The up and down buttons change the count by 1 or 10 within 1 and that
 * maximum. The confirm button checks the gold cap, shows a message in the character window, and
 * then opens a yes/no popup. Yes plays the out-animation and reaches PHASE_END; No returns to
 * SELECT. setPhase runs each phase's entry method once, and control runs its per-frame handler, so
 * the caller polls m_bClosed, m_bChancel and itemNum.
 */
using System.Collections;

using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/**
 * アイテム個数選択ウィンドウ
 */
public class ItemNumberSelect
{
	/// <summary>
	/// These are the phase values. setPhase runs a phase's entry method when the phase changes, and
	/// control runs its per-frame handler each frame.
	/// </summary>
	private const int PHASE_OPEN = 0;
	private const int PHASE_SELECT = 1;
	private const int PHASE_GOLD_CHECK = 2;
	private const int PHASE_YN_MESSAGE = 3;
	private const int PHASE_YN_WINDOW = 4;
	private const int PHASE_NOT_GOLD_MESSAGE = 10;
	private const int PHASE_END = 99;

	protected Sprite _parentMesWnd;
	private MovieClip _baseMc;
	private ItemIcon _icon;
	private int _phase;
	private int _nextPhase;
	private int _itemNum;
	private int _itemMax;
	private int _tabType;
	private bool _bChancel;
	private bool _bSellOnly;
	private ArrayList _aButton;
	private ArrayList _aUpButtonBase;
	private ArrayList _aDownButtonBase;
	private ButtonBase _selectBtn;
	private InStayOutClip _isoBase;
	protected CharaWnd _chrWnd;
	protected WindowYesNoWindow _ynWnd;
	private ProfileItemData _selectItem;
	protected AreaCampFacilitiesConversation _messageSet;

	/** コンストラクタ */
	public ItemNumberSelect( DisplayObjectContainer parent
		, AreaCampFacilitiesConversation messageSet)
	{
		// The message sprite is added to the parent after the base clip, so the character window
		// sits above the popup.
		this._parentMesWnd = new Sprite();

		_messageSet = messageSet;

		string fileName = ItemShopMenu.getFileName;
		this._baseMc = ResourceManager.getInstance().createResource( "NumberSelectPopupMc" , fileName );
		this._isoBase = new InStayOutClip( this._baseMc , false );
		parent.addChild( this._baseMc );
		parent.addChild( this._parentMesWnd );

		// チャラ窓
		this._chrWnd = new CharaWnd();
		AsPoint aspoint = new AsPoint( CharaWnd.LARGE_R_CENTER_W , 568f );
		this._chrWnd.setParentAndPos( this._parentMesWnd, aspoint );

		this._aButton = new ArrayList();
		this._aUpButtonBase = new ArrayList();
		this._aDownButtonBase = new ArrayList();

		this._bChancel = false;

		// 初期化
		this.createWindow();
		// _itemNum and _itemMax are both 0 here, so every count button ends up disabled.
		this.enableNumButton( false );
		this.enableButton( false );
		// _phase already starts at 0, which is PHASE_OPEN, so this call runs no entry method. The
		// phase stays OPEN until cbOpenBase fires.
		this.setPhase( PHASE_OPEN );
	}

	/** 解放 */
	public void release()
	{
		foreach( ButtonBase button in _aButton )
		{
			ButtonManager.getInstance().delButton( button , true );
		}
		this._aButton = null;

		foreach( ButtonBase button in _aUpButtonBase )
		{
			ButtonManager.getInstance().delButton( button , true );
		}
		this._aUpButtonBase = null;
		foreach( ButtonBase button in _aDownButtonBase )
		{
			ButtonManager.getInstance().delButton( button , true );
		}
		this._aDownButtonBase = null;

		if( this._isoBase != null )
		{
			this._isoBase.release();
		}
		this._isoBase = null;

		if( this._chrWnd != null )
		{
			this._chrWnd.release();
		}
		this._chrWnd = null;

		if( this._icon != null )
		{
			this._icon.Release();
		}
		this._icon = null;

		if( this._baseMc != null )
		{
			this._baseMc.parent.removeChild( this._baseMc );
		}
		this._baseMc = null;
	}

	/** 毎フレーム呼ばれます */
	public void control()
	{
		// OPEN and END have no per-frame handler.
		switch( this._phase )
		{
			case PHASE_SELECT:
				this.controlSelect();
				break;
			case PHASE_YN_MESSAGE:
				this.controlYNMessage();
				break;
			case PHASE_YN_WINDOW:
				this.controlYNWindow();
				break;
			case PHASE_NOT_GOLD_MESSAGE:
				this.controlNotGold();
				break;
		}

		if( this._chrWnd != null )
		{
			this._chrWnd.control();
		}

		if( this._ynWnd != null )
		{
			this._ynWnd.control();
		}
	}

	/** ウィンドウをオープン */
	public void open( ProfileItemData item, int tabType, bool bSellOnly = false )
	{
		this._bChancel = false;

		this._selectItem = item;
		this._tabType = tabType;
		this._bSellOnly = bSellOnly;

		MovieClip titleMc = this._baseMc.getChildByName( "numberSelectMc" ) as MovieClip;
		// The buy-side text IDs are the defaults. The SELL tab swaps the title and button IDs,
		// while the possession title uses the same ID on every tab.
		int titleID = 560;
		int buttonID = 558;
		if( this._tabType == (int)CommonItemEquipWindow.TabType.SELL )
		{
			titleID = 561;
			buttonID = 559;
		}
		TextControl.setIdText( titleMc.getChildByTree( "purchaseTitleMc.textDt" )  , titleID  , false , true );
		TextControl.setIdText( titleMc.getChildByTree( "buyBtn.textMc.textDt" )    , buttonID , false , true );
		TextControl.setIdText( titleMc.getChildByTree( "numPossessTitleMc.textDt" ), 563      , false , true );

		// setItemData must run first, because it resets _itemNum to 1 and sets _itemMax, and
		// setSelectNum and enableNumButton both read these values.
		this.setItemData();
		this.setSelectNum();
		this.enableNumButton( true );
		this.enableButton( true );

		this._isoBase.startIn( cbOpenBase );
	}

	public void chancelClose()
	{
		// A cancel is accepted only while the popup is fully shown. During the in- or
		// out-animation it is ignored.
		if( this._isoBase == null || ! this._isoBase.m_bStay ) {
			return;
		}
		this._setChancel();
	}

	/** アイテムデータをセットします */
	public void setItemData()
	{
		if( this._selectItem == null ) { return; }

		(this._baseMc.getChildByTree( "numberSelectMc.itemNull" ) as DisplayObjectContainer).removeAllChildren();

		this._icon = new ItemIcon( this._selectItem.m_spec );
		(this._baseMc.getChildByTree( "numberSelectMc.itemNull" ) as DisplayObjectContainer).addChild( this._icon );

		// Equipment shows its rank frame, looked up from the equipment data by id. Any other item
		// hides the rank and uses the first rank label for the background.
		if( this._selectItem.m_category == (int)ProfileItemList.CATEGORY.EQUIP )
		{
			ProfileItemEquip equip = ProfileSystem.m_pItemDataManager.getItemObjectFromId( (int)ProfileItemList.CATEGORY.EQUIP , this._selectItem.m_id ) as ProfileItemEquip;
			this._baseMc.getChildByTree( "numberSelectMc.itemRankMc" ).visible = true;
			(this._baseMc.getChildByTree( "numberSelectMc.itemRankMc" ) as MovieClip).gotoAndStop( EquipCommon.A_LABEL_RANK[equip.m_rank] );
			(this._baseMc.getChildByTree( "numberSelectMc.itemBgRankMc" ) as MovieClip).gotoAndStop( EquipCommon.A_LABEL_RANK[equip.m_rank] );
		}
		else
		{
			this._baseMc.getChildByTree( "numberSelectMc.itemRankMc" ).visible = false;
			(this._baseMc.getChildByTree( "numberSelectMc.itemBgRankMc" ) as MovieClip).gotoAndStop( EquipCommon.A_LABEL_RANK[0] );
		}

		// The unit price shown is the buy price on the BUY tab and the sell price on every other
		// tab.
		int money    = (this._tabType == (int)CommonItemEquipWindow.TabType.BUY) ? this._selectItem.m_buy : this._selectItem.m_sell;


		string moneyStr = ZnUtils.str2zenkaku( Printf.printf( "%5dG" , money ) );

		int possessNum = 0;

		if( this._selectItem.m_category == (int)ProfileItemList.CATEGORY.EQUIP )
		{
			possessNum   = ProfileSystem.m_profileUser.getEquipItemNum( this._selectItem.m_category , this._selectItem.m_id );
		}
		else
		{
			possessNum   = ProfileSystem.m_profileUser.getItemNum( this._selectItem.m_category , this._selectItem.m_id );
		}

		// Every selection starts at a count of 1.
		this._itemNum     = 1;
		if( this._tabType == (int)CommonItemEquipWindow.TabType.BUY )
		{
			// チケットのみ複数購入
			if( this._selectItem.m_buyMax > 1 )
			{
				// Only items with m_buyMax > 1 allow a count above 1. The maximum is gold divided
				// by price, then capped. Example: 1000 gold at price 300 gives 3; a non-equipment
				// item already held 97 times is capped at 99 - 97 = 2.
				int price   = this._getItemPrice( this._selectItem , true );
				this._itemMax = ProfileSystem.m_profileUser.m_gold / price;

				if( this._selectItem.m_category == (int)ProfileItemList.CATEGORY.EQUIP )
				{
					// Equipment is capped by the free equipment slots left, rather than by the 99
					// limit.
					int possessMaks = ProfileSystem.m_profileUser.m_equipMax - ProfileSystem.m_profileUser.m_aEquipItem.Count;
					this._itemMax = ZnUtils.min( this._itemMax , possessMaks );
				}
				else
				{
					this._itemMax = ZnUtils.min( this._itemMax , 99 - possessNum );
				}
			}
			else
			{
				this._itemMax = 1;
			}
		}
		else if ( !_bSellOnly )
		{
			// When selling, the count is limited so that gold after the sale stays within
			// 99999999, and also by the number held. Example: 99999000 gold at price 300 gives 999
			// / 300 = 3; holding 5, the maximum is 3.
			int price   = this._getItemPrice( this._selectItem , false );
			this._itemMax = (99999999 - ProfileSystem.m_profileUser.m_gold) / price;
			this._itemMax = ZnUtils.min( this._itemMax , possessNum );
		}
		else
		{
			// In sell-only mode, only the number held limits the count.
			this._itemMax = possessNum;
		}

		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.itemNameMc.textDt" ), this._selectItem.m_name      , false , true );
		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.priceNumMc.textDt" ), moneyStr                     , false , true );
		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.numMc.textDt" ),      ZnUtils.int2zen( possessNum ) , false , true );
	}

	/** 選択数を返す */
	public int itemNum()
	{
		return this._itemNum;
	}

	public bool m_bChancel
	{
		get { return this._bChancel; }
	}

	public bool m_bClosed
	{
		// Closing needs both PHASE_END and the end of the out-animation. Confirm and cancel both
		// reach this state, and m_bChancel tells them apart.
		get { return this._phase == PHASE_END && this._isoBase.m_bEnd; }
	}

	public bool m_selectPhase
	{
		get { return this._phase == PHASE_SELECT; }
	}

	public bool m_bOpening
	{
		get { return this._phase == PHASE_OPEN; }
	}

	/** フェイズセット */
	private void setPhase( int phase )
	{
		// Setting the current phase again does nothing, so each entry method runs once per change.
		if( this._phase != phase )
		{
			this._phase = phase;

			switch( this._phase )
			{
				case PHASE_SELECT:
					this.phaseSelect();
					break;
				case PHASE_YN_MESSAGE:
					this.phaseYNMessage();
					break;
				case PHASE_YN_WINDOW:
					this.phaseYNWindow();
					break;
				case PHASE_NOT_GOLD_MESSAGE:
					this.phaseNotGold();
					break;
			}
		}
	}

	#region Phase
	private void phaseSelect()
	{
		// フェイズ切り替えに無効ボタンの再有効化
		this.enableNumButton( true );
		this.enableButton( true );
	}
	private void controlSelect(){}

	/** Yes/No確認メッセージ */
	private void phaseYNMessage()
	{
		// The BUY tab uses message 8 and every other tab uses message 17.
		int msgID = ( this._tabType == (int)CommonItemEquipWindow.TabType.BUY ) ? 8 : 17;

		this.enableNumButton( false );
		this.enableButton( false );

		// The message stores PHASE_YN_WINDOW as the next phase. cbEndMessage switches to it when
		// the message finishes.
		this.startMessage( msgID , false , PHASE_YN_WINDOW );
	}
	private void controlYNMessage()
	{
	}

	private void phaseYNWindow()
	{

		this._ynWnd = new WindowYesNoWindow(
			new WindowYesNoWindowConfig()
			.addYesNoButton( 1, 2 )
		);
		// When the popup's close ends, _onEndCloseBuyYN closes the confirmation text.
		this._ynWnd.addEventListener( "APPEVENT_WND_END_CLOSE", _onEndCloseBuyYN );
	}
	private void controlYNWindow()
	{
		// Polled each frame. Yes plays the out-animation, whose callback cbCloseBase sets
		// PHASE_END with _bChancel still false. No goes back to SELECT, which turns the buttons on
		// again.
		if( this._ynWnd != null && this._ynWnd.m_bClosed )
		{
			if( this._ynWnd.m_bWasYes )
			{
				// 閉じてEndCallback, OnEndです。閉じにアニメが入ると邪魔するだけですので。
				this._isoBase.startOut( cbCloseBase );
			}
			else
			{
				this.setPhase( PHASE_SELECT );
			}
			this._ynWnd.release();
			this._ynWnd = null;
		}

	}
	protected void _onEndCloseBuyYN( CEvent cevent ){
		// The listener removes itself, so it runs once for each popup.
		_ynWnd.removeEventListener( "APPEVENT_WND_END_CLOSE", _onEndCloseBuyYN );
		this._chrWnd.close( null );
	}

	private void phaseNotGold()
	{
		// Uses button type 2 and returns to SELECT. cbEndMessage closes the character window only
		// in this phase, because the yes/no path closes it through _onEndCloseBuyYN.
		this.startMessage( 14 , false , PHASE_SELECT , 2 );
	}
	private void controlNotGold(){}

	private void startMessage( int msgId , bool bWaitKey , int nextPhase , int btnType = 0 )
	{
		// All buttons stay off while the message is shown. The next phase's entry method decides
		// whether to turn them on again.
		this.enableNumButton( false );
		this.enableButton( false );

		string str = this.createMessage( msgId );
		this._nextPhase = nextPhase;
		// cbEndMessage is called when the message finishes and moves on to _nextPhase.
		this._chrWnd.setMessage( new ArrayList() { str } , btnType , this.cbEndMessage , bWaitKey );
	}
	#endregion

	#region Create
	private void createWindow()
	{
		ButtonBase sampleButton;

		sampleButton = ButtonManager.getInstance().createButton( this._baseMc.getChildByTree( "numberSelectMc.buyBtn" ) , this.cbBuyButton );
		this._selectBtn = sampleButton;
		this._aButton.Add( sampleButton );

		// button up
		sampleButton = ButtonManager.getInstance().createButton( this._baseMc.getChildByTree( "numberSelectMc.arrowUp1Btn" ) , this.cbClickUpButton );
		this._aUpButtonBase.Add( sampleButton );
		sampleButton = ButtonManager.getInstance().createButton( this._baseMc.getChildByTree( "numberSelectMc.arrowUp2Btn" ) , this.cbClickUpButton );
		this._aUpButtonBase.Add( sampleButton );

		// button down
		sampleButton = ButtonManager.getInstance().createButton( this._baseMc.getChildByTree( "numberSelectMc.arrowDown1Btn" ) , this.cbClickDownButton );
		this._aDownButtonBase.Add( sampleButton );
		sampleButton = ButtonManager.getInstance().createButton( this._baseMc.getChildByTree( "numberSelectMc.arrowDown2Btn" ) , this.cbClickDownButton );
		this._aDownButtonBase.Add( sampleButton );

		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.totalCostTitleMc.textDt" ), "合計金額" , false , true );
	}

	private void setSelectNum()
	{
		// Two digits are shown: tens and ones. Example: 37 gives tens = 3 and ones = 7. Counts of
		// 100 or more show only their last two digits in the ones place and a larger number in the
		// tens place.
		int tens = this._itemNum / 10;
		int ones = this._itemNum / 1 % 10;

		// The total cost is the unit price times the count. Example: price 120 and count 3 give
		// 360, padded to width 5 with a G, then converted to full-width characters.
		int money = (this._tabType == (int)CommonItemEquipWindow.TabType.BUY) ? this._selectItem.m_buy : this._selectItem.m_sell;
		money *= this._itemNum;
		string cost = ZnUtils.str2zenkaku( Printf.printf( "%5dG" , money ) );

		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.SelectNum0Mc.textDt" ), "" + ones  , false , true );
		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.SelectNum1Mc.textDt" ), "" + tens  , false , true );
		TextControl.setText( this._baseMc.getChildByTree( "numberSelectMc.totalCostNumMc.textDt" ), cost     , false , true );
	}
	#endregion

	#region Button
	private void enableButton( bool bEnable )
	{
		foreach( ButtonBase btn in this._aButton )
		{
			btn.enable( bEnable );
		}
	}

	private void enableNumButton( bool bEnable )
	{
		// Index 0 of each list steps by 1 and index 1 by 10. Up stays enabled only below _itemMax,
		// and down only when the count is not 1. Passing false turns every one off.
		for( int i=0; i<2; i++ )
		{
			ButtonBase upBtn = this._aUpButtonBase[i] as ButtonBase;
			ButtonBase downBtn = this._aDownButtonBase[i] as ButtonBase;
			if( this._itemNum < this._itemMax )
			{
				upBtn.enable( bEnable );
			}
			else
			{
				upBtn.enable( false );
			}

			if( this._itemNum != 1 )
			{
				downBtn.enable( bEnable );
			}
			else
			{
				downBtn.enable( false );
			}
		}
	}
	#endregion

	#region Callback
	private void cbOpenBase( InStayOutClip iso )
	{
		// Once the in-animation ends, SELECT's entry method turns the buttons on.
		this.setPhase( PHASE_SELECT );
	}

	private void cbCloseBase( InStayOutClip iso )
	{
		// Both confirm and cancel end here.
		this.setPhase( PHASE_END );
	}

	/** 指定桁分増やした値を取得（最大9桁） */
	private static int getDigitValue( int digit )
	{
		// Returns 10 to the power digit: 0 gives 1 and 1 gives 10.
		int dd = 1;

		for( int i=0; i<digit; ++i )
		{
			dd *= 10;
		}

		return dd;
	}
	#endregion

// アイテムの値取得

	/**
	 * アイテムの値段
	 * 子クラスでオーバーライドして使う想定
	 */
	protected int _getItemPrice( ProfileItemData profile , bool bBuy )
	{
		// A null item counts as a price of 0.
		if( profile == null ) { return 0; }

		if( bBuy ) { return profile.m_buy; }

		return profile.m_sell;
	}


	/** メッセージ生成 */
	protected string createMessage( int msgNo )
	{
		string str = _messageSet.getMessage(msgNo);

		ArrayList aReplace = new ArrayList()
		{
			new MessageReplaceInfo( new RegexPack( @"/item/" , "g" ) , this._cbReplItem ),
			new MessageReplaceInfo( new RegexPack( @"/numItem/" , "g" ) , this._cbReplNumItem ),
			new MessageReplaceInfo( new RegexPack( @"/buyPrice/" , "g" ) , this._cbReplBuyPrice ),
			new MessageReplaceInfo( new RegexPack( @"/sellPrice/" , "g" ) , this._cbReplSellPrice ),
		};

		// Each placeholder is filled by a callback that reads the current _selectItem and
		// _itemNum, so the text reflects the count at the moment the message is built.
		str = MessageUtil.keywordReplace( str , aReplace );
		return str;
	}

	protected string _cbReplItem()
	{
		if( this._selectItem != null )
		{
			// The name is looked up by category and id rather than taken from _selectItem.m_name.
			return ProfileSystem.m_pItemDataManager.getItemNameFromId( this._selectItem.m_category , this._selectItem.m_id );
		}
		return string.Empty;
	}

	protected string _cbReplNumItem()
	{
		return ZnUtils.str2zenkaku( Printf.printf( "%d" , this._itemNum ) );
	}

	protected string _cbReplBuyPrice()
	{
		if( this._selectItem != null )
		{
			// Total is the unit price times the count. Example: 150 × 4 gives 600.
			return ZnUtils.str2zenkaku( Printf.printf( "%d" , this._getItemPrice( this._selectItem , true ) * this._itemNum ) );
		}
		return string.Empty;
	}

	protected string _cbReplSellPrice()
	{
		if( this._selectItem != null )
		{
			return ZnUtils.str2zenkaku( Printf.printf( "%d" , this._getItemPrice( this._selectItem , false ) * this._itemNum ) );
		}
		return string.Empty;
	}

	private void cbEndMessage( CharaWnd wnd )
	{
		if( this._phase == PHASE_NOT_GOLD_MESSAGE ) {
			this._chrWnd.close( null );
		}
		this.setPhase( this._nextPhase );
	}

	/** Yes/No ウィンドウにて */
	private void cbBuyButton( ButtonBase btn , AsPoint pos )
	{
		// true asks for the buy price, and only on the BUY tab.
		int price   = this._getItemPrice( this._selectItem , this._tabType==(int)CommonItemEquipWindow.TabType.BUY );

		// On a normal sell, if gold plus the proceeds would pass 99999999, the over-limit message
		// is shown instead of the confirmation. Example: 99999900 gold + 50 × 3 = 100000050, which
		// is over the limit.
		if( !_bSellOnly && this._tabType != (int)CommonItemEquipWindow.TabType.BUY
			&& ProfileSystem.m_profileUser.m_gold + price * this._itemNum > 99999999 )
		{
			this.setPhase( PHASE_NOT_GOLD_MESSAGE );
		}
		else
		{
			this.setPhase( PHASE_YN_MESSAGE );
		}
	}

	private void cbBackButton( ButtonBase btn , AsPoint pos )
	{
		this._setChancel();
	}
	private void _setChancel()
	{
		this.enableNumButton( false );
		this.enableButton( false );

		// The cancel flag is set before the out-animation, so the caller sees it as soon as
		// m_bClosed becomes true.
		this._bChancel = true;
		this._isoBase.startOut( cbCloseBase );
	}

	private void cbClickUpButton( ButtonBase btn , AsPoint pos )
	{
		for( int i=0; i<this._aUpButtonBase.Count; ++i )
		{
			ButtonBase button = this._aUpButtonBase[i] as ButtonBase;
			if( btn == button )
			{
				// The up button at index 0 adds 1 and the one at index 1 adds 10. Example: count 5
				// with maximum 12 and +10 gives 15, which is above 12, so the count becomes 12.
				int num = getDigitValue( i );
				// When adding would exceed the limit, the count is clamped to _itemMax, but never
				// lowered below the current count.
				this._itemNum = this._itemNum + num <= this._itemMax ? this._itemNum + num : ( this._itemMax > this._itemNum ? this._itemMax : this._itemNum );
				this.setSelectNum();
				break;
			}
		}
		// Re-checks each count button against the new count, which for example disables up once
		// the maximum is reached.
		this.enableNumButton( true );
	}

	private void cbClickDownButton( ButtonBase btn , AsPoint pos )
	{
		for( int i=0; i<this._aDownButtonBase.Count; ++i )
		{
			ButtonBase button = this._aDownButtonBase[i] as ButtonBase;
			if( btn == button )
			{
				int num = getDigitValue( i );
				// The count never drops below 1. Example: 8 - 10 = -2, so the count becomes 1.
				this._itemNum = this._itemNum - num > 0 ? this._itemNum - num : 1;
				this.setSelectNum();
				break;
			}
		}
		this.enableNumButton( true );
	}
}
