/*
 * Runs a paged banner carousel that shows one item at a time inside a masked area and moves
 * between items by drag, flick or the two arrow buttons. A CalcPageTouchScroll turns pointer input
 * from InputManager into a horizontal scroll offset. control(), called each frame, advances that
 * calculator and any slide started by a button. _itemControl then wraps the offset into one page
 * width, steps _itemPos and places the current item and its neighbours. Page icons named
 * BannerPageMc1, BannerPageMc2 and so on follow _itemPos through their "on" and "off" labels, and
 * release() ends use of the instance.
 */
using System;
using System.Collections;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using pumpkin.geom;

public class BannerViewBase : EventDispatcherEx
{
	/// <summary>
	/// Input level given to both the ButtonManager and the InputManager registration. It is read
	/// during _initialize, so an override takes effect from construction.
	/// </summary>
	protected virtual int m_inputLevel { get {return 0; } }

	protected const int _TOUCH_FRAME = 2;
	protected const int _SCROLL_FRAME = 4;

	//----------------------------
	protected MovieClip _baseMc;
	protected ArrayList _aItem;

	protected bool _bEnable;
	/// <summary>
	/// Cleared while a button slide runs. enable() combines it with _bEnable, so mouse input and
	/// buttons stay off until the slide ends, even if enable(true) is called meanwhile.
	/// </summary>
	protected bool _bInnerEnable;

	protected float _pagePos;

	// ドラッグ、タッチ制御.
	protected bool _bDown;									// true=押している最中.
	protected ScrollViewBase.CallbackFunc _cbTouch;				// タッピング終わり時のコールバック登録.
	protected ScrollViewBase.CallbackFunc _cbLongTouch;			// ロングタッチ終わり時のコールバック登録.
	protected CalcPageTouchScroll _calcTouchScroll;			// ドラッグ計算.
	/// <summary>
	/// Index of the item at the scroll origin; _itemControl wraps it in both directions.
	/// </summary>
	protected int _itemPos;		// 0から始まるインデックス.

	protected ArrayList _aMcPageIcon;			// ページアイコンリスト.
	protected int _downPageIconIndex;	// ページアイコンを押したときのインデックス.-1のときは押していない.

	protected System.Collections.Generic.List<ButtonBase> _aButton;			// 右ボタン、左ボタンを管理.

	//----------------------------
	// ★右か左に移動する演算をするので、右移動も左移動も_scrollPosはプラスでやる.
	protected int _scrllDir;	// スクロール方向、_scrollPosにかける値、-1=左1,1=右.
	/// <summary>
	/// Frames done so far by a button slide. A value equal to _SCROLL_FRAME means no slide is
	/// running, which is why _initialize starts it there.
	/// </summary>
	protected int _scrollFrame;
	protected float _width;		// float.
	protected float _scrollPos;							// ★スクロールした量.
	protected ButtonManager _buttonManager;
	protected bool _bEnableScroll;

	//--------------------------------
	/** コンストラクタ.
	 */
	public BannerViewBase( DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch  )
	{
		// Looks up the four named children of baseMc. BannerMask must exist, because _initialize
		// reads its width without a null check.
		_initialize( baseMc, cbTouch, cbLongTouch, 
		             baseMc.getChildByName("BannerMask") as MovieClip, baseMc.getChildByName("BannerMoveMc") as MovieClip, 
		             baseMc.getChildByName("nextbutton_r") as MovieClip, baseMc.getChildByName("nextbutton_l") as MovieClip);
	}

	//--------------------------------
	/** 初期化.
	 */
	protected virtual void _initialize( DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch,
									    MovieClip BannerMask, MovieClip BannerMoveMc, 
										MovieClip nextbutton_r, MovieClip nextbutton_l)
	{
		_baseMc = baseMc as MovieClip;
		_cbTouch = cbTouch;
		_cbLongTouch = cbLongTouch;
		_aItem = new ArrayList();

		_itemPos = 0;

		_aMcPageIcon = new ArrayList();
		_downPageIconIndex = -1;

		_scrollPos = 0;
		_scrollFrame = _SCROLL_FRAME;

		_scrllDir = 1;
		// The mask width is the page width: it is both the slide distance for the buttons and the
		// column size the page scroller snaps to.
		_width = BannerMask.width;
		_bInnerEnable = true;

		_calcTouchScroll = new CalcPageTouchScroll();
		_calcTouchScroll.m_columnSize = _width;

		if ( BannerMoveMc != null ){
			BannerMoveMc.setMask( BannerMask );
		}

		//----------------
		// ボタン.
		_buttonManager = new ButtonManager();
		_buttonManager.initialize(m_inputLevel);
		_buttonManager.enable(true);
 		// _aButton holds the right button first, then the left.
 		_aButton = new System.Collections.Generic.List<ButtonBase>();

		// <<ボタン押し>>.
		_aButton.Add( _buttonManager.createButton( nextbutton_r, _cbClickR, null, null ) );

		// <<ボタン押し>>.
		_aButton.Add( _buttonManager.createButton( nextbutton_l, _cbClickL, null, null ) );

		// マウス制御を登録.
		InputManager.getInstance().addMouseCallback( this, m_inputLevel, _cbMouseMove, null, _cbMouseUP, _cbMouseDown );
	}

	//--------------------------------
	/** 解放処理.
	 */
	public override void release()
	{
		// ボタン.
		foreach( ButtonBase btn in _aButton){
			_buttonManager.delButton( btn );
		}
		_aButton.Clear();
		if ( _buttonManager != null ){
			_buttonManager.finalize();
		}
		_buttonManager = null;

		// マウス制御を解除.
		InputManager.getInstance().delMouseCallback( this );

		// Items are released here as well and _aItem becomes null, so no other member may be
		// called after release().
		int n = _aItem.Count;
		for ( int i = 0; i < n; i++ ){
			BannerViewItemBase view = _aItem[ i ] as BannerViewItemBase;
			view.release();
		}
		_aItem = null;
	}

	//--------------------------------
	/** 制御.
	 */
	public virtual void enable( bool bEnable )
	{
		if ( _bEnable != bEnable ){
			_bEnable = bEnable;
		}

		// Example: enable(true) during a button slide gives bOn false; when the slide finishes,
		// _scrollBanner calls enable(_bEnable) again and input returns.
		bool bOn = bEnable && _bInnerEnable;

		// マウス制御.
		InputManager.getInstance().enableMouseCallback( this, bOn );

		// ボタン.
		foreach( ButtonBase btn in _aButton){
			// The arrow buttons stay disabled with zero or one item, even when input is on.
			btn.enable( bOn && _aItem.Count > 1 );
		}
	}

	//--------------------------------
	/** 制御.
	 */
	public virtual void control()
	{
		//  子供コントロール.
		int n = _aItem.Count;
		for ( int i = 0; i < n; i++ ){
			BannerViewItemBase view = _aItem[ i ] as BannerViewItemBase;
			// 子供コントロール.
			view.control();
		}

		// ドラッグのコントロール.
		_dragControl();
		// _scrollBanner runs after _dragControl, so the offset a slide step adds is turned into a
		// page change by _itemControl on the next frame.
		_scrollBanner();
		if ( _calcTouchScroll != null ){
			// Buttons are accepted only when the offset is exactly 0, that is, when an item is
			// aligned with the mask.
			if ( _calcTouchScroll.m_scrollPos == 0 ){
				// スクロールしていないときは、ボタンを受け付ける.
				if ( !(_buttonManager.isEnable()) ){
					_buttonManager.enable( true );
				}
			}else{
				// スクロール中は、ボタンを受け付けない.
				if ( _buttonManager.isEnable() ){
					_buttonManager.enable( false );
				}
			}
		}
	}

	// アイテムの親クリップ.
	protected virtual DisplayObjectContainer m_itemParent
	{
		// Looked up by name on every call; item sprites are added to and removed from this clip.
		get{ return _baseMc.getChildByName("BannerMoveMc") as DisplayObjectContainer;	}
	}

	// ページアイコンの更新.
	protected virtual void _updatePageIcon()
	{
		// 既にあるリストをクリアして、今表示されているアイテムが先頭のMCだけ選択されたアニメーションを表示.
		_aMcPageIcon.Clear();
		// Moves BannerPageMc to the label given by the item count, then marks the current item's
		// icon "on". Icon names are 1-based while _itemPos is 0-based.
		ZnUtils.StopLabel( _baseMc.getChildByName("BannerPageMc"), _aItem.Count );
		ZnUtils.StopLabel( _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (_itemPos + 1).ToString()), "on" );
		for ( int i = 0; i < _aItem.Count; i ++ ){
			// Icons that are not found are skipped, so _aMcPageIcon can be shorter than _aItem.
			MovieClip mc = _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (i + 1)) as MovieClip;
			if ( mc != null ){
				_aMcPageIcon.Add( mc );
			}
		}
	}

	/** Item追加.
	 */
	public virtual void addItem( BannerViewItemBase item )
	{
		// A duplicate item is not added a second time, but the page icons are still refreshed.
		if ( AScomp.indexOf( _aItem, item ) == -1 ){
			// Routes the item's taps, long touches and touch ends to _cbTouchStart,
			// _cbLongTouchStart and _cbTouchEnd.
			item.setTouchCallback( _cbTouchStart, _cbLongTouchStart, _cbTouchEnd );
			_aItem.Add( item );
			// 表示.
			m_itemParent.addChild( item.m_sprite );
		}
		// ページアイコンの更新.
		_updatePageIcon();
	}

	/** Item削除.
	 */
	public virtual void removeItem( BannerViewItemBase item )
	{
		if ( AScomp.indexOf( _aItem, item ) == -1 ){
			return;
		}

		_aItem.Remove( item );
		// Only an index past the end is reset, to 0. Example: with three items at _itemPos 2,
		// removing any one leaves two and resets the index to 0. With _itemPos 1, removing item 0
		// keeps index 1, so a different item comes into view.
		if ( _itemPos >= _aItem.Count ){
			_itemPos = 0;
		}
		// 表示removek.
		if ( item.m_sprite.parent != null ){
			item.m_sprite.parent.removeChild( item.m_sprite );
		}

		// ページアイコンの更新.
		_updatePageIcon();
	}

	// 左右ボタン、ページアイコンを表示するかどうか.
	public virtual void safeHideLRButton()
	{
		foreach ( ButtonBase btn in _aButton ){
			// アイテム数が1つしかないときは左右ボタンは見せない.
			btn.visible( (1 < _aItem.Count) ? true : false );
		}
	}

	//--------------------------------
	/** スクロールバー動作開始.
	 */
	private void _startScroll()
	{
		// Resets the slide counter, so _scrollBanner runs the slide over the next _SCROLL_FRAME
		// frames starting from offset 0.
		_scrollPos = 0;
		_scrollFrame = 0;
		_bEnableScroll = true;
		// Clearing _bInnerEnable and calling enable() blocks mouse input and buttons for the whole
		// slide.
		_bInnerEnable = false;
		// 無効化.
		enable( _bEnable );
	}

	//--------------------------------
	/** スクロールバー.
	 */
	protected void _scrollBanner()
	{
		if ( _scrollFrame < _SCROLL_FRAME ){
			_scrollFrame ++;
			// Interpolated offset for this frame between 0 and _width. Only the change since the
			// previous frame is applied, so over one slide the changes add up to the last frame's
			// value times _scrllDir.
			float scrPos = Interpolate.GetF( 0, _SCROLL_FRAME, 0, _width, 0, _scrollFrame );
			scrPos *= _scrllDir;
			// Subtracting means the right button (direction 1) drives m_scrollPos negative, which
			// _itemControl turns into _itemPos + 1; the left button does the opposite.
			_calcTouchScroll.m_scrollPos -= ( scrPos - _scrollPos );
			_scrollPos = scrPos;

			if ( _scrollFrame >= _SCROLL_FRAME ){
				//無効化.
				_bInnerEnable = true;
				enable( _bEnable  );
				_bEnableScroll = false;
			}
		}
	}

	//--------------------------------
	/** マウス押した際のコールバック.
	 */
	protected virtual bool _cbMouseDown( CEvent cevent )
	{
		// Page icons are tested first, so a press on an icon never starts a drag, even over the
		// mask.
		if ( _aItem.Count > 0 ){
			// downイベント.
	         AsPoint globalMousePoint = InputManager.getInstance().getPoint();
			// ページアイコンを押したとき.
			_downPageIconIndex = -1 ;
			for ( int i = 0 ; i < _aMcPageIcon.Count ; i ++ ){
				if ( AScomp.hitTestPoint(_aMcPageIcon[ i ] as MovieClip, globalMousePoint.x, globalMousePoint.y) ){
					_downPageIconIndex = i ;
					break ;
				}
			}
			// A drag starts only when the press is inside the mask area.
			if ( (_downPageIconIndex == -1) && AScomp.hitTestPoint(_baseMc.getChildByName("BannerMask"), globalMousePoint.x, globalMousePoint.y) ){
				_bDown = true ;
				_calcTouchScroll.touchStart( globalMousePoint.x ) ;
			}
		}
		return false;
	}

	// 右ボタンが押された時に呼ばれます.
	protected void _cbClickR( ButtonBase btn, AsPoint pos )
	{
		// Sets the direction before _startScroll. With no items the click does nothing.
		if ( _aItem.Count > 0 ){
			// ボタンが押されたとき.
			_scrllDir = 1;
			_startScroll() ;
		}
	}

	// 左ボタンが押された時に呼ばれます.
	protected void _cbClickL( ButtonBase btn, AsPoint pos )
	{
		if ( _aItem.Count > 0 ){
			// ボタンが押されたとき.
			_scrllDir = -1;
			_startScroll() ;
		}
	}

	//--------------------------------
	/** マウスが移動した際のコールバック.
	 */
	protected virtual bool _cbMouseMove( CEvent cevent )
	{
		// With a single item the drag position is never updated, so the banner cannot be dragged.
		// A release still counts as a tap, because touchEnd sees no scroll.
		if ( _aItem.Count > 1 ){
			AsPoint globalMousePoint = InputManager.getInstance().getPoint();
			if ( _bDown ){
				// touchMove reports whether the scroller is still in its touch phase; once it is
				// not, later moves are ignored until the next press.
				_bDown = _calcTouchScroll.touchMove( globalMousePoint.x ) ;
			}
		}
		return false;
	}

	//--------------------------------
	/** 解放時のコールバック.
	 */
	protected virtual bool _cbMouseUP( CEvent cevent )
	{
		if ( _bDown ){
			_bDown = false ;
   			AsPoint globalMousePoint = InputManager.getInstance().getPoint();
			// touchEnd returns true only for a release that never became a scroll. The tap is
			// delivered only if the pointer is still inside the mask.
			if ( _calcTouchScroll.touchEnd( globalMousePoint.x ) ){
				// 解放.
				if ( AScomp.hitTestPoint(_baseMc.getChildByName("BannerMask"), globalMousePoint.x, globalMousePoint.y) ){
					_touch();
				}
			}
		}

		// ページアイコンを押したとき.
		if ( _downPageIconIndex != -1 ){
   			AsPoint globalMousePoint = InputManager.getInstance().getPoint();
			// The icon action fires only when the release is over the same icon that was pressed.
			if ( AScomp.hitTestPoint(_aMcPageIcon[ _downPageIconIndex ] as MovieClip, globalMousePoint.x, globalMousePoint.y) ){
				_touchPageIcon( _downPageIconIndex );
			}
			_downPageIconIndex = -1;
		}

		return false;
	}

	//--------------------------------
	/** _cbMouseUPで解放のときに呼ばれるコールバック.
	 */
	protected virtual void _touch()
	{
         // ロールオーバー、オン、オフの制御.
		int n = _aItem.Count;
         AsPoint globalMousePoint = InputManager.getInstance().getPoint();
		// Items are asked in order, and the first one that handles the point ends the search.
		for ( int i = 0; i < n; i++ ){
			BannerViewItemBase banner = _aItem[ i ] as BannerViewItemBase;
			if ( banner.touch(globalMousePoint) ){
				break ;
			}
		}
	}

	//--------------------------------
	/** _cbMouseUPで解放のときに呼ばれるコールバック.
	 */
	protected virtual void _longTouch()
	{
         // ロールオーバー、オン、オフの制御.
		int n = _aItem.Count;
         AsPoint globalMousePoint = InputManager.getInstance().getPoint();
		for ( int i = 0; i < n; i++ ){
			BannerViewItemBase banner = _aItem[ i ] as BannerViewItemBase;
			if ( banner.longTouch(globalMousePoint) ){
				break ;
			}
		}
	}

	//--------------------------------
	/** _touchで呼ばれるコールバック.
	 */
	protected virtual void _cbTouchStart( ScrollViewItemBase item )
	{
		// タッピング終わり時のコールバック登録.
		if ( _cbTouch != null && item.m_bCallback ){
			// ボタンon/off無効.
			InputManager.getInstance().enableMouseCallback( this, false );
			// Mouse input is switched off directly, not through enable(), so _bEnable is
			// unchanged. It comes back through _cbTouchEnd or any later enable(true).
			_cbTouch( item );
		}
	}

	//--------------------------------
	/** _longTouchで呼ばれるコールバック.
	 */
	protected virtual void _cbLongTouchStart( ScrollViewItemBase item )
	{
		// ロングタッチ終わり時のコールバック登録.
		if ( _cbLongTouch != null && item.m_bCallback ){
			// ボタンon/off無効.
			InputManager.getInstance().enableMouseCallback( this, false );
			_cbLongTouch( item );
		}
	}

	//--------------------------------
	/** _touchMoveTouchEndから呼ばれるコールバック.
	 */
	protected virtual void _cbTouchEnd( ScrollViewItemBase item )
	{
		// ボタンon/off有効.
		InputManager.getInstance().enableMouseCallback( this, true );
	}

	//--------------------------------
	/** ページアイコン押下時の動作.
	 */
	protected virtual void _touchPageIcon( int pageIndex )
	{
	}

	//--------------------------------
	/** ドラッグコントロール.
	 */
	protected virtual void _dragControl()
	{
		// ドラッグの計算.
		_calcTouchScroll.control();

		// ロングタッチ.
		if ( _calcTouchScroll.m_bLongTouch ){
			// m_bLongTouch holds for a single frame per press, so _longTouch runs once per held
			// press.
			_longTouch();
		}

		_itemControl();
	}

	//--------------------------------
	/** アイテム制御.
	 */
	protected virtual void _itemControl()
	{
		int old;
		// Repeats until a pass leaves _itemPos unchanged, pulling m_scrollPos back within one page
		// width of the origin. Example: width 640 and m_scrollPos -700 step _itemPos from 0 to 1
		// and shift the offset by +640 to -60. With one item the index wraps onto itself, so at
		// most one shift happens per frame.
		do{
			old = _itemPos;
			if ( _calcTouchScroll.m_scrollPos <= -_baseMc.getChildByName("BannerMask").width ){
				ZnUtils.StopLabel( _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (_itemPos + 1).ToString()), "off" );
				_itemPos ++ ;
				if ( _itemPos >= _aItem.Count ){
					_itemPos = 0 ;
				}
				// setAdjustScrollPos also moves the scroller's drag start and stop target, so a
				// drag or snap in progress continues without a jump.
				_calcTouchScroll.setAdjustScrollPos(_baseMc.getChildByName("BannerMask").width) ;
				ZnUtils.StopLabel( _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (_itemPos + 1).ToString()), "on" );
			}
			if ( _calcTouchScroll.m_scrollPos >= _baseMc.getChildByName("BannerMask").width ){
				ZnUtils.StopLabel( _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (_itemPos + 1).ToString()), "off" );
				_itemPos -- ;
				if ( _itemPos < 0 ){
					_itemPos = _aItem.Count - 1 ;
				}
				_calcTouchScroll.setAdjustScrollPos(-_baseMc.getChildByName("BannerMask").width) ;
				ZnUtils.StopLabel( _baseMc.getChildByTree("BannerPageMc.BannerPageMc" + (_itemPos + 1).ToString()), "on" );
			}
		}while( old != _itemPos );

		// Both indices wrap. With two items they are the same index.
		int nextIdx = _itemPos + 1 >= _aItem.Count ? 0 : _itemPos + 1;
		int prevIdx = _itemPos - 1 < 0 ? _aItem.Count - 1 : _itemPos - 1;

		// 現在表示位置から左右(_itemPos +1  と _itemPos -1 )と_itemPosだけ_baseMc.addChild、それ以外は_baseMc.removeChild する.
		int an = _aItem.Count;
		// Continuing the example with three items: item 1 goes to x -60, item 2 moves to 580 to
		// fill the gap on the right, and item 0 is taken off the display. At an offset of exactly
		// 0 only the current item stays. With two items, the other one is placed on whichever side
		// is showing.
		for ( int i = 0; i < an; i++ ){
			ScrollViewItemBase item = _aItem[ i ] as ScrollViewItemBase;
			// アイテム位置制御.
			item.m_sprite.x = _calcTouchScroll.m_scrollPos;
			if ( _itemPos == i ){
				m_itemParent.addChild( item.m_sprite );
			}else if( prevIdx == i && item.m_sprite.x > 0 ){
				item.m_sprite.x    = item.m_sprite.x - _baseMc.getChildByName("BannerMask").width;
				m_itemParent.addChild( item.m_sprite );
			}else if( nextIdx == i && item.m_sprite.x < 0 ){
				item.m_sprite.x    = item.m_sprite.x + _baseMc.getChildByName("BannerMask").width;
				m_itemParent.addChild( item.m_sprite );
			}else{
				if ( item.m_sprite.parent != null ){
					item.m_sprite.parent.removeChild( item.m_sprite );
				}
			}
		}
	}
}
