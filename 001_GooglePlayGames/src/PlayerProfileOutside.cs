/*
 * Shows the title bar with a back button over the profile screen and plays its in/out animation. A
 * back-button press, or the Android back key tied to it, sets bPushClose; the owner then calls
 * close, waits for bClosed once the out animation ends, and calls Release.
 */
using System;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class PlayerProfileOutside
{
	private MovieClip								_mc			= null;
	private InStayOutClip							_isoMain	= null;
	private	Boolean									_bPushClose;
	private Boolean									_bClosed;
	private ButtonBase								_btnReturn	= null;
	private AndroidBackKey							_backkey;

	public PlayerProfileOutside( PlayerProfileMain playerProfile, DisplayObjectContainer parent ){
	// メイン.
	_mc		= ResourceManager.getInstance().createResource( "profileOutside", PlayerProfileMain.m_swfPath );
	parent.addChild( _mc );

	// The "in" animation starts right away, with no completion callback.
	_isoMain	= new InStayOutClip( _mc, false );
	_isoMain.startIn(null);

	_bClosed	= false;
	_bPushClose	= false;

	// メッセージ設定.
	TextControl.setIdText( _mc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 10, false, true );
    TextControl.setIdText( _mc.getChildByTree("titleBarMc.titleMc.textDt"), 914, false, true );

    _btnReturn = new ButtonBase( _mc.getChildByTree( "titleBarMc.backBtn" ) as MovieClip, _cbClick, null, null, null );
    ButtonManager.getInstance().addButton( _btnReturn );

	// The hardware back key is bound to the same return button, so it also leads to _cbClick.
	_backkey = new AndroidBackKey( this, 0 ); // 内部閲覧用
	_backkey.addBackKeyButton( _btnReturn );
	}

	//---------------------------.
	public MovieClip m_mc
	{
		get { return _mc; }
	}


	//---------------------------.
	public Boolean bPushClose {
		get { return _bPushClose; }
	}
	public Boolean bClosed {
		get { return _bClosed; }
	}

	//---------------------------.
	public bool m_bynReturnEnable{
		// This is false when there is no return button.
		get { return ( _btnReturn != null? _btnReturn.isEnable() : false ); }
	}

	//---------------------------.
	public void Release()
	{
		// Each helper is released only if present, and the display clip is detached from its
		// current parent.
		if (_backkey != null) {
			_backkey.release();
		}
		_backkey = null;

		if (_isoMain != null) {
		_isoMain.release();
	}
		_isoMain = null;
		if( _btnReturn != null ){
			ButtonManager.getInstance().delButton( _btnReturn, true );
		}
		if( _mc != null )
		{
			if( _mc.parent != null )
			{
				_mc.parent.removeChild( _mc);
			}
		}
		_mc		= null;
	}

	//---------------------------
	private void _cbClick(ButtonBase buttonBase, AsPoint point)
	{
		// This only raises the flag; the owner decides when to call close.
		_bPushClose	= true;
	}

	//---------------------------
	public void close(){
		if( _btnReturn != null ){
			_btnReturn.enable( false );
		}
		// The button is disabled first so that input cannot arrive during the "out" animation, and
		// _cbOut sets bClosed when the animation finishes.
		_isoMain.startOut( _cbOut );
	}

	//---------------------------
	private void _cbOut( InStayOutClip wnd ){
		_bClosed	= true;
	}

	//---------------------------
	public void enable( bool sw ){
		// This assumes the return button exists, which the constructor ensures until Release.
		_btnReturn.enable( sw );
	}

	//---------------------------
	protected void _cbTouch( ScrollViewItemBase item ){
	}

	//---------------------------.
	public void control()
	{
	}
}
