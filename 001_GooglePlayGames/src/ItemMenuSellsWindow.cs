/*
 * Shows a sell-confirmation window that lists the chosen equipment, puts the total of their sell
 * prices into a message, and waits for Yes or No. open stores the list; if any piece has a plus
 * value, a character-window warning and a yes/no popup come first, and the popup's closed callback
 * either starts the window or cancels. start fills the scroll list and plays the in-animation, and
 * the buttons are enabled only when that animation finishes. The Yes and No buttons set the end
 * and cancel flags and start the out-animation. The caller calls control every frame and polls
 * m_bClosed and m_bChancel.
 */
using System.Collections;

using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/**
 * 売却選択ウィンドウ
 */
public class ItemMenuSellsWindow
{
	/** コンストラクタ */
	public ItemMenuSellsWindow( DisplayObjectContainer	parent
							, AreaCampFacilitiesConversation messageSet )
	{
		// Two sibling sprites are added to the parent. The yes/no popup parent is added after the
		// window's own parent, so in display-list order the popup sits above the window.
		this._uiParent = new Sprite();
		parent.addChild( this._uiParent );

		this._yesNoWindowParent = new Sprite();
		parent.addChild( this._yesNoWindowParent );

		_messageSet = messageSet;

		string	fileName = ItemShopMenu.getFileName;
		this._baseMc = ResourceManager.getInstance().createResource( "ItemSellWinMc", fileName );
		// Runs the in/stay/out animation of the base clip. The button callbacks read its m_bStay,
		// and m_bClosed reads its m_bEnd.
		this._isoMc  = new InStayOutClip( this._baseMc , false );
		this._uiParent.addChild( this._baseMc );

		this._A_REPLACE_LIST = new ArrayList();
		// _cbReplBuyPrice reads allSell when the replacement runs, so createScrollItem must total
		// allSell before it calls keywordReplace.
		this._A_REPLACE_LIST.Add( new MessageReplaceInfo( new RegexPack( @"/buyPrice/" , "g" ), _cbReplBuyPrice ) );

		this._scrollList = new ScrollItemMenu( this._baseMc.getChildByTree( "SellWinMc.listMc" ) as DisplayObjectContainer );

		this._charaWnd   = new CharaWnd();
		AsPoint pos		 = new AsPoint( CharaWnd.LARGE_R_CENTER_W , 568f );
		this._charaWnd.setParentAndPos( this._uiParent, pos );

		// This button clip is created only to measure its height. Each list row is an empty
		// rectangle of that height.
		MovieClip sampleSelectBtn = ResourceManager.getInstance().createResource( "SellItemListBtn" , fileName );
		this.dummyH = sampleSelectBtn.height;

		this.createButton();

		// The buttons stay disabled until the in-animation calls cbStartIn.
		this.enableButton( false );
	}

	/** 解放 */
	public void release()
	{
		if( _backkey != null ) {
			_backkey.release();
		}
		_backkey = null;

		// Unregisters both buttons from ButtonManager before the clip that holds them is removed.
		foreach( ButtonBase btn in _aButton ){
			ButtonManager.getInstance().delButton( btn , true );
		}
		this._aButton = null;

		if( this._isoMc != null ){
			this._isoMc.release();
		}
		this._isoMc = null;

		if( ( this._baseMc != null ) && ( this._baseMc.parent != null )  ){
			this._baseMc.parent.removeChild( this._baseMc );
		}
		this._baseMc = null;
	}

	/** 毎フレーム呼ばれます */
	public void control()
	{
		if( this._scrollList != null ){
			this._scrollList.control();
		}

		if( this._charaWnd  != null ){
			this._charaWnd.control();
		}

		if (this._ynWnd != null) {
			this._ynWnd.control();
		}
	}

	/** ウィンドウオープン指示 */
	public void open( ArrayList aEquip)
	{
		// Both flags are reset so that the result of an earlier open does not carry into m_bClosed
		// or m_bChancel.
		this._bEnd = false;
		this._bChancel = false;

		this._aEquipList = aEquip;

		// もし選択された装備が強化済であれば、警告付きの確認ウィンドウ表示
		if (equipSynthesisPlus() == true) {
			ArrayList aMessage = new ArrayList();
			aMessage.Add( _messageSet.getMessage( 5 ) );
			this._charaWnd.setMessage( aMessage, 0, null, false );

			// The popup's closed callback is cbYesNoWindow, which decides whether the sell window
			// starts.
			this._ynWnd = new WindowYesNoWindow(
				new WindowYesNoWindowConfig()
				.addParent( _yesNoWindowParent )
				.addYesNoButton( 1, 2 )	//先にYESを出して
				.addClosedCallback(cbYesNoWindow)
			);
		} else {
			// 通常開始（売却ウィンドウ起動）
			this.start();
		}
	}

	/** 選択） 通り（ 売却） または 戻る */
	public bool m_bChancel
	{
		get { return  this._bChancel; }
	}

	/** 売却指示終了 */
	public bool m_bClosed
	{
		// A button press alone is not enough: the out-animation must also have finished.
		get { return  this._bEnd && this._isoMc.m_bEnd; }
	}

	/** シーケンススタート */
	private void start()
	{
		// The list is reset before it is filled again, so reopening does not add rows to the old
		// ones.
		this._scrollList.reset();
		this.createScrollItem( this._aEquipList );
		this._isoMc.startIn( cbStartIn );
	}

	private void cbStartIn( InStayOutClip iso )
	{
		this.enableButton( true );
	}

	/** ボタンのイネーブル設定 */
	private void enableButton( bool bEnable )
	{
		this._scrollList.enable( bEnable );

		foreach( ButtonBase btn in _aButton ){
			btn.enable( bEnable );
		}
	}


//--------------------------------
// シーケンス前半
//--------------------------------

	/** ボタンを作る */
	private void createButton()
	{
		this._aButton = new ArrayList();

		ButtonBase btn;

		btn = ButtonManager.getInstance().createButton(
			this._baseMc.getChildByTree( "SellWinMc.YesBtn" ),
			this.cbYesButton
		);
		this._aButton.Add( btn );

		btn = ButtonManager.getInstance().createButton(
			this._baseMc.getChildByTree( "SellWinMc.NoBtn" ),
			this.cbNoButton
		);
		this._aButton.Add( btn );

		TextControl.setIdText( this._baseMc.getChildByTree( "SellWinMc.YesBtn.textMc.textDt"), 1 , false , true );
		TextControl.setIdText( this._baseMc.getChildByTree( "SellWinMc.NoBtn.textMc.textDt" ), 2 , false , true );;

		// btn now holds the No button, which was the last one created, so the back key acts like
		// No.
		_backkey = new AndroidBackKey(this, 0);
	        _backkey.addBackKeyButton(btn);
	}

	/** スクロールメニューをつくる */
	private void createScrollItem( ArrayList aEquip )
	{
		// allSell is rebuilt from zero on each fill. Example: items selling for 100 and 250 give
		// 350.
		allSell = 0;

		foreach( ProfileEquip equip in aEquip ){

			MovieClip movie = new MovieClip();
			movie.graphics.beginFill( default( UnityEngine.Color ) );
			// The rectangle has zero width. Only its height matters, as row spacing.
			movie.graphics.drawRect( 0 , 0 , 0 , this.dummyH );
			movie.graphics.endFill();

			ItemMenuEquipSellItem item = new ItemMenuEquipSellItem( movie , equip );
			this._scrollList.createMenuItem( item );
			allSell += equip.m_equip.m_sell;
		}

		// 売却メッセージ（ /buyPrice/ は売却値段関連で使用）
		string str = _messageSet.getMessage( 4);
		str = MessageUtil.keywordReplace( str , this._A_REPLACE_LIST );
		TextControl.setText( this._baseMc.getChildByTree( "SellWinMc.MessageMc.textDt" ) , str , false , true );
	}

	/*
	 * 選択された装備が強化で＋値があるかどうかを返す
	 */
	private bool equipSynthesisPlus()
	{
		// Stops at the first piece with m_plus > 0. An empty list gives false, and open goes
		// straight to start.
		bool bSynth = false;
		foreach( ProfileEquip equip in this._aEquipList ){
			if (equip.m_plus > 0) {
				bSynth = true;
				break;
			}
		}
		return bSynth;
	}

	//  ボタンのコールバック

	private void cbYesButton( ButtonBase btn, AsPoint pos )
	{
		// _bEnd becomes true at once, but m_bClosed still waits for the out-animation to end.
		this._bEnd	    = true;
		this._bChancel  = false;

		if( this._isoMc.m_bStay ){
			this._isoMc.startOut();
		}

		this.enableButton( false );
	}

	private void cbNoButton( ButtonBase btn, AsPoint pos )
	{
		this._bEnd = true;
		this._bChancel = true;

		if( this._isoMc.m_bStay ){
			this._isoMc.startOut();
		}

		this.enableButton( false );
	}

	private void cbYesNoWindow( WindowYesNoWindow window )
	{
		// The warning text is closed whatever the answer.
		this._charaWnd.close( null );
		if( this._ynWnd.m_bWasYes ){
			this.start();
		}
		if( this._ynWnd.m_bWasNo ){
			// A No answer takes the same path as pressing the No button, so the caller sees a
			// cancel.
			this.cbNoButton( null, null );
		}

		// The popup is released and nulled so that control stops driving it.
		this._ynWnd.release();
		this._ynWnd = null;
	}

	protected string _cbReplBuyPrice()
	{
		// Formats allSell as a decimal number and converts it to full-width characters.
		return ZnUtils.str2zenkaku( Printf.printf( "%d" , allSell ) );
	}

	/** 戻る */
	protected bool _cbAndroidBack()
	{
		// The back key takes the same path as the No button.
		cbNoButton( null, null );
		return false;
	}

	private ArrayList _A_REPLACE_LIST;
	private MovieClip _baseMc;
	private InStayOutClip _isoMc;
	private bool _bEnd;
	private bool _bChancel;
	protected int allSell;
	protected float dummyH;
	private ArrayList _aButton;
	private ArrayList _aEquipList;
	private Sprite _uiParent;
	private Sprite _yesNoWindowParent;
	private ScrollItemMenu _scrollList;
	private CharaWnd _charaWnd;
	private WindowYesNoWindow _ynWnd;
	protected AreaCampFacilitiesConversation _messageSet;
	private AndroidBackKey _backkey;
}
