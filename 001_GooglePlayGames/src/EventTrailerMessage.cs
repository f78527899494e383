/*
 * Plays a curtain-framed character message sequence: the constructor splits the text into pages
 * and starts loading, then the owner calls control() each frame until it returns false. Each phase
 * has a _step function, run once on entry, and a _control function, run each frame, that polls a
 * load state, animation label or window state and moves on. The curtain opens, every page but the
 * last is shown, the window changes character for the last page, then the curtain closes and the
 * exit callback runs. The curtain and window exist only after loading, so release() checks both
 * for null.
 */
using System;
using System.Collections;
using pumpkin.display;

/**
 * EventTrailerMessage.
 * イベントトレーラーメッセージ表示版.
 */
public class EventTrailerMessage { 

	// ===========================================================================
	// 定数.
	// ===========================================================================
	
	// フェーズNo.
	private const int PHASE_NONE		= 0;	// 無し.
	private const int PHASE_LOADING		= 1;	// ロード中.
	private const int PHASE_IN			= 2;	// カーテン開.
	private const int PHASE_EXEC		= 3;	// メッセージ.
	private const int PHASE_MESEND		= 4;	// メッセージ送信.
	private const int PHASE_OUT			= 5;	// カーテン閉.
	private const int PHASE_END			= 6;	// 終了.


	
	// ===========================================================================
	// 変数.
	// ===========================================================================
	
	private int					_phase;			// フェーズ.
	private CharaWnd			_window;		// ウィンドウ.
	private MovieClip			_mc;			// カーテンMC.
	private	Sprite				_parent;		// 親.
	private	String[]			_aMes;			// メッセージ.
	private ZnCallback.DefaultCallback _cbExit;	// コールバック.

	
	// ===========================================================================
	// 関数.
	// ===========================================================================
	
	/**
	 * コンストラクタ.
	 * @param parent 親.
	 */
	public EventTrailerMessage( Sprite parent, String mes, ZnCallback.DefaultCallback cbExit ) {
		
		this._parent		= parent;					// 親.
		// Each "<page>" marker starts a new page. Every non-empty page is then checked at [0].
		this._aMes			= mes.Split(new string[]{"<page>"},StringSplitOptions.None);
		
		// 先頭に改行が含まれていた時は消す
		for(int i=0; i<this._aMes.Length; i++ ) {
			// Only one leading newline is removed, so "\n\nA" becomes "\nA"; empty pages, such as
			// the one after a trailing "<page>", are left as they are.
			if( this._aMes[i].Length>0 && this._aMes[i][0]=='\n' ) {
				this._aMes[i] = this._aMes[i].Substring(1);
			}
		}

		this._cbExit		= cbExit;

		// フェーズ開始.
		_step( PHASE_LOADING );
	}



	public void release()
	{
		if( this._mc != null && this._mc.parent != null ) {
			this._mc.parent.removeChild( this._mc );
		}

		if( this._window!=null ) {
			this._window.release();
		}
		this._window	= null;
	}



	/**
	 * ステップ設定.
	 * @param phase フェーズ.
	 */
	public void _step( int phase ) {
		// _phase starts at PHASE_NONE (0), so the constructor's call always enters loading; asking
		// for the current phase again does nothing, so each _step function runs once per entry.
		if ( this._phase != phase ) {
			this._phase = phase;
			switch ( this._phase ) {
			case PHASE_LOADING:	_stepLoading();		break;
			case PHASE_IN:		_stepIn();			break;
			case PHASE_EXEC:	_stepExec();		break;
			case PHASE_MESEND:	_stepMesEnd();		break;
			case PHASE_OUT:		_stepOut();			break;
			case PHASE_END:		_stepEnd();			break;
			}
		}	
	}
	
	
	/**
	 * 操作取得関数.
	 * @return true:継続 false:終了.
	 */
	public bool control() {
		
		switch ( this._phase ) {
		case PHASE_LOADING:	_controlLoading();	break;
		case PHASE_IN:		_controlIn();		break;
		case PHASE_EXEC:	_controlExec();		break;
		case PHASE_MESEND:	_controlMesEnd();	break;
		case PHASE_OUT:		_controlOut();		break;
		case PHASE_END:		return false;
		}
		
		return true;
	}
	

	/**
     * ロード.
     */
  	private void _stepLoading() {
		
		// カーテンMC.
		ResourceManager.getInstance().load( "Event/Curtain.swf" );
		
		// キャラ素材.
		ResourceManager.getInstance().load( "Event/Chr/Chacha.swf" );
	}

	
	/**
     * ロード中操作.
     */
  	private void _controlLoading() {
		
		// The check names no file, so this waits on the resource manager's loaded state before
		// building the curtain and window.
		if ( ResourceManager.getInstance().isLoaded() ) {
			
			// 初期化.
			_init();
			
			// カーテン開く.
			_step( PHASE_IN );
		}
	}
	

	/**
	 * 初期化.
	 */
	private void _init() {
		
		this._mc			= ResourceManager.getInstance().createResource( "curtainMc", "Event/Curtain.swf" );
		this._window		= new CharaWnd( 0, 737 );
		this._window.setParentAndPos( this._parent, new AsPoint( CharaWnd.LARGE_R_CENTER_W, 576 - 8  ) );
		
		this._parent.addChild( _mc );
	}
	

	/**
     * カーテン開く開始.
     */
  	private void _stepIn() {
		
		ZnUtils.playLabel( _mc, "in" );
	}
	

	/**
	 * カーテンが開ききるまで.
	 */
	private void _controlIn() {
		
		// The curtain has finished opening when its timeline reaches the "stay" label.
		if ( _mc.currentLabel == "stay" ) {
			
			// メッセージへ.
			_step( PHASE_EXEC );
		}
	}
	

	/**
	 * メッセージ開始.
	 */
	private void _stepExec() {
				
		// キャラウィンドウ.
		
    	ArrayList aMes = new ArrayList();
		// Stops one short so the final page is held back for _stepMesEnd; "A<page>B<page>C" passes
		// A and B here, and text with no marker gives an empty list.
		for(int i=0; i<this._aMes.Length-1; i++ ) {
    		aMes.Add( _aMes[i] );
		}
		
		// Finishing these pages moves to PHASE_MESEND; if the window reports closed first,
		// _controlExec goes straight to PHASE_OUT and the last page is not shown.
		this._window.setMessage( aMes, 0, new ZnCallback.CharWndCallback( (CharaWnd wnd) => { _step( PHASE_MESEND ); } ), true );
	}
	

	/**
	 * メッセージ送り中.
	 */
	private void _controlExec() {
		
		this._window.control();
		
		// ウィンドウが閉じたら終了.
		if ( this._window.isClosed() ) {
			_step( PHASE_OUT );
		}
	}
	

	/**
     * メッセージ開始.
     */
  	private void _stepMesEnd() {

		ArrayList aMes = new ArrayList();
   		// _aMes has at least one element, since Split returns the whole string when no marker is
   		// present.
   		aMes.Add( _aMes[_aMes.Length-1] );
		
		this._window.changeCharacter( 744 );
		
		// Closing the window is what _controlMesEnd waits for before starting the closing curtain.
		this._window.setMessage( aMes, 0, new ZnCallback.CharWndCallback( (CharaWnd wnd) => { _window.close(); } ), true );
	}
	

	/**
	 * メッセージ終了送り中.
	 */
	private void _controlMesEnd() {
		
		this._window.control();
		
		// ウィンドウが閉じたら終了.
		if ( this._window.isClosed() ) {
			_step( PHASE_OUT );
		}
	}
	

	/**
     * オープニング閉じる開始.
     */
  	private void _stepOut() {
		
		ZnUtils.playLabel( _mc, "out" );
	}


	/**
	 * カーテンが閉じきるまで.
	 */
	private void _controlOut() {
		
		// Only when the "out" animation reaches "end" does control() start returning false.
		if ( _mc.currentLabel == "end" ) {
			
			// 終了.
			this._step( PHASE_END );
		}
	}

	
	/**
	 * エンドへ.
	 */
	private void _stepEnd() {
		
		if ( this._cbExit != null ) {
			
			_cbExit();
		}
	}	
	

} // class EventTrailerMessage.
