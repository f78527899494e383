/*
 * Builds a popup from an Event resource, fills in its title and close-button label, and adds it to
 * the given parent. openWindow plays the opening animation, the close button starts the closing
 * one, and control() reports false once the InStayOutClip has ended or after release has cleared
 * it.
 */
using pumpkin.display;


/**
 * 入場後停止状態→終了を行う枠。
 * イベントでよく使う枠。
 */
public class PopInStayOutWindow {


	private	MovieClip				_baseMc;		// ベースMC.
	private	InStayOutClip			_isoMc;			// 全体MC.
	
	private	ButtonBase				_closeBtn;		// 閉じるボタン.

	public PopInStayOutWindow( DisplayObjectContainer parent, string fileName, string title ) {	
		
		// 全体MC.
		this._baseMc		= ResourceManager.getInstance().createResource( "inStayOutMc", "Event/" + fileName );
		this._isoMc			= new InStayOutClip( this._baseMc );
		
		this._closeBtn		= ButtonManager.getInstance().createButton( _baseMc.getChildByTree( "windowMc.closeBtn" ), _cbClosebutton );
		
		//--　タイトル文字を表示--//
		TextControl.setText( this._baseMc.getChildByTree( "windowMc.titleTextMc.textDt" ), title );
		// ---------------------------//
		
		//--　閉じるボタン文字を表示--//
		TextControl.setIdText( this._closeBtn.movie.getChildByTree("textMc.textDt"), 10 /*閉じる*/ );
		// ---------------------------//		
		parent.addChild( this._baseMc );
		
		// The button stays disabled until the opening animation's callback enables it, so it
		// cannot be pressed while the window is appearing.
		_setEnable( false );
	}
	
	/**
	 * 解放.
	 */
	public void release() {
		
		if ( this._closeBtn != null ) {
			ButtonManager.getInstance().delButton( this._closeBtn );
		}
		this._closeBtn	= null;
		
		if ( this._isoMc != null ) {
			this._isoMc.release();
		}
		this._isoMc		= null;
		
		if ( this._baseMc != null && this._baseMc.parent != null ) {
			this._baseMc.parent.removeChild( this._baseMc );
		}
		this._baseMc	= null;
	}
	
	
	/**
	 * 操作取得.
	 * @return true:継続 false:終了.
	 */
	public bool control() {
		
		if ( this._isoMc == null || ( this._isoMc != null && this._isoMc.m_bEnd ) ) {
			return false;
		}
		
		return true;
	}
	
	/**
	 * ウィンドウを開く.
	 *基本的な流れで使う。呼ぶと、カチッと開いて、入力待ちになる。
	 */
	public void openWindow() {
		
		this._isoMc.startIn( _cbEndStartIn );
	}
	
	/**
	 * 有効設定.
	 * @parm bEnable 有効ならtrue 無効ならfalse.
	 */
	private void _setEnable( bool bEnable ) {
		
		if ( this._closeBtn != null ) {
			this._closeBtn.enable( bEnable );
		}
	}
	
	
	/**
	 * 開くアニメ終了時.
	 */
	private void _cbEndStartIn( InStayOutClip mc ) {
		_setEnable( true );
	}
	

	/**
	 * ボタンのコールバック.
	 */
	private void _cbClosebutton( ButtonBase btn, AsPoint pos ) {
		
		// Presses are ignored unless the clip is in its stay state; the button is then disabled
		// before the closing animation starts.
		if ( !this._isoMc.m_bStay ) {
			return;
		}
		
		// 消すでよい.
		_setEnable( false );
		this._isoMc.startOut( null );
	}
}
