/*
 * Wraps a MovieClip as a clickable button. Callers feed it pointer events through onButton,
 * offButton, downButton and clickButton. It moves the clip between the offMouse, onMouse, click
 * and disable labels and calls the registered callbacks. A button acts only while it is both
 * enabled and visible, and _bOn tracks hover so the onMouse label and cursor change happen once
 * per hover. Clicks play a sound, lock input for a few frames and then fire the click callback.
 * Subclasses override the protected hooks to change labels and sounds, and ButtonManager reads the
 * id, priority, global and control flags to order and hit-test buttons.
 */
using System;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/**
 * ボタン基底クラス.
 */
public class ButtonBase
{	

	public const int CLICK_WAIT_INPUT_LEVEL		= 12;						// クリック時の遷移入力禁止レベル
	// ボタンmcのラベル（_stepFrame と同じ）
	public const string OFF_MOUSE_LABEL		= "offMouse";
	public const string DISABLE_LABEL			= "disable";
	
	public bool m_bSe { get; set; }					// trueならボタンをクリック時にSE再生（ClickSe()が呼ばれる。外から連打防止モーション中に消したくない場合はfalseに。）
	/// <summary>
	/// Not set by construct, so it stays false unless assigned; downButton checks it before playing
	/// the decide sound.
	/// </summary>
	public bool m_bDownSe { get; set; }					// ボタンを押し始めた際にSE再生.
	
	// 各ボタン毎に固有のデータ
	protected MovieClip		_movie;				// 該当のボタンMC.
	/// <summary>
	/// Any of the four callbacks may be null; the matching protected hook checks before calling it
	/// with this button and the point.
	/// </summary>
	protected ZnCallback.ButtonCallback		_clickFunc;			// クリック時コールバック.
	protected ZnCallback.ButtonCallback		_onFunc;			// マウスON時コールバック.
	protected ZnCallback.ButtonCallback		_offFunc;			// マウスオフ時コールバック
	protected ZnCallback.ButtonCallback		_downFunc;			// マウス押し始め時コールバック.

	/// <summary>
	/// Only changed through enable() or buttonReset(); combined with _bVisible in _bUsing, which
	/// gates all four pointer entry points.
	/// </summary>
	protected bool _bEnable;												// 有効かどうか.
	protected bool _bVisible;												// 表示かどうか.
	/// <summary>
	/// True from the first onButton until the next offButton, reset, enable change or buttonReset;
	/// it makes the hover label and cursor change run once per hover.
	/// </summary>
	protected bool _bOn;													// マウスオン中
	/// <summary>
	/// ButtonManager keeps global buttons in the list through push() and still hit-tests them when
	/// its input level is disabled.
	/// </summary>
	protected bool _bGlobal;												// 常時有効か.
	/// <summary>
	/// Defaults to true; when false, ButtonManager's hit test never matches this button.
	/// </summary>
	protected bool _bControl;												// 常時制御か
	/// <summary>
	/// Cursor type sent to InputManager on the first hover; construct sets it to
	/// AsMouseCursor.BUTTON.
	/// </summary>
	protected String _onMouseType;											// マウスオン時のタイプ
	/// <summary>
	/// Holds the sId given by ButtonManager.addButton, which releaseButton uses to drop groups of
	/// buttons.
	/// </summary>
	protected int _id;														// 識別ID
	/// <summary>
	/// Sort key for ButtonManager.addButton; buttons with higher values sit earlier in its list and
	/// are tested first.
	/// </summary>
	protected int _prio;

	public int m_id { get { return _id; } }
	public string m_name { get { return _movie.name; } }
	public MovieClip movie { get { return _movie; } }

	/// <summary>
	/// Leaves every field at its default; construct must run before the button is used, since most
	/// members read _movie.
	/// </summary>
	public ButtonBase() { }

	// 初期化
	public ButtonBase(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc = null, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null)
	{
		construct(dispObj, clickFunc, onFunc, offFunc, downFunc);
	}	

	/// <summary>
	/// True only when enabled and visible; clickButton, downButton, onButton and offButton do
	/// nothing otherwise.
	/// </summary>
	private bool _bUsing { get { return _bEnable && _bVisible; } }

	/*
	 * 初期化.
	 */
	public void construct(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null)
	{
		_id				= 0;
		// dispObj must be a MovieClip; otherwise _movie is null and reading its visibility below
		// throws.
		_movie			= dispObj as MovieClip;
		
		setCallback( clickFunc, onFunc, offFunc, downFunc );

		_bOn			= false;
		_bGlobal		= false;
		_bControl		= true;
		_prio           = 0;
		m_bSe			= true;
		_onMouseType	= AsMouseCursor.BUTTON;

		// Taken from the clip's current state, so a button built on a hidden clip starts unusable
		// until visible(true).
		_bVisible = _movie.visible;
		// On a new object _bEnable is false, so this call always changes it and steps the clip to
		// "offMouse".
		enable( true );
	}

	public int m_prio { get { return _prio; } set { _prio = value; } }

	/*
	 * 終了.
	 */
	public virtual void release()
	{
	}

	/*
	 * 制御するかどうかを設定
	 */
	public virtual void setControl( bool bControl )
	{
		_bControl = bControl;
	}

	/*
	 * 制御するかどうかを取得
	 */
	public virtual bool isControl()
	{
		return _bControl;
	}
	
	/*
	 * ID設定.
	 */
	public virtual void setId( int id )
	{
		_id = id;
	}
	
	/*
	 * リセット.
	 */
	public virtual void reset()
	{
		// A disabled button is left alone so it keeps showing the "disable" label.
		if( _bEnable )
		{
			_bOn = false;
			_stepFrame( "offMouse" );
		}
	}

	/*
	 * 処理有効変更.
	 */
	public virtual void enable( bool bEnable )
	{
		// No-op when the state is unchanged, so labels are not re-applied; any change also drops
		// hover state.
		if( _bEnable != bEnable )
		{
			_bEnable	= bEnable;
			if( !bEnable )
				_stepFrame( "disable" );
			else
				_stepFrame( "offMouse" );
			_bOn = false;
		}
	}

	/*
	 * 処理有効かチェック.
	 */
	public virtual bool isEnable()
	{
		return _bEnable;
	}

	/*
	 * 表示設定.
	 */
	public virtual void visible( bool bVisible )
	{
		// Updates both the clip and the cached flag; isVisible reads the clip, while _bUsing uses
		// the cached flag.
		_movie.visible	= bVisible;
		_bVisible		= bVisible;
	}

	/*
	 * 表示かどうか.
	 */
	public virtual bool isVisible()
	{
		return _movie.visible;
	}
	
	/*
	 * ボタンのリセット.
	 */
	public virtual void buttonReset()
	{
		// Bypasses enable(), so _bEnable becomes true without the change check and the clip always
		// steps to "offMouse".
		_bOn		= false;
		_bEnable	= true;
		_stepFrame( "offMouse" );
	}
	
	/*
	 * 常時有効変更.
	 */
	public virtual void setGlobal( bool bGlobal )
	{
		_bGlobal = bGlobal;
	}

	/*
	 * 常時有効かチェック.
	 */
	public virtual bool isGlobal()
	{
		return _bGlobal;
	}

	/*
	 * MCを設定
	 */
	public virtual void setMc(MovieClip mc)
	{
		_movie = mc;
	}

	/*
	 * MCを取得
	 */
	public virtual MovieClip getMc()
	{
		// Prefers a child MovieClip named "selectBase" as the hit-test and scale target, falling
		// back to the whole clip.
		MovieClip mc = _movie.getChildByName( "selectBase" ) as MovieClip;
		if( mc != null )
			return mc;
		return _movie;
	}

	/*
	 * コールバック設定.
	 */
	public virtual void setCallback( ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null )
	{
		_clickFunc	= clickFunc;
		_onFunc		= onFunc;
		_offFunc	= offFunc;
		_downFunc	= downFunc;
	}

	/*
	 * マウスがオンかチェック.
	 */
	public virtual bool isOnMouse()
	{
		return _bOn;
	}

	/*
	 * クリックボタン実行.
	 */
	public virtual bool clickButton( AsPoint pt )
	{
		if( _bUsing )
		{
			// The sound plays at once; only the callback is deferred.
			if( m_bSe )
				_clickSe();
			_clickOnce();
			// Input is shut off at CLICK_WAIT_INPUT_LEVEL and system input is disabled until the
			// deferred callback runs.
			InputManager.getInstance().m_bSystemEnable = false;
			InputManager.getInstance().inputEnable( false, CLICK_WAIT_INPUT_LEVEL );
			// The wait length scales with the frame rate. A negative targetFrameRate counts as 30,
			// giving 3 * (30 / 30) = 3. At 60 it is 6. Below 30, integer division gives 0.
			int appFrame = UnityEngine.Application.targetFrameRate;
			appFrame = ( appFrame < 0 ) ? 30 : appFrame;
			int count = 3 * ( appFrame / 30 );
			ASutil.GetMainDriver().AddDelayExec(()=>{
				// Pre-decrement: with count 3 the first two calls return false and the third
				// proceeds; with count 0 the first call proceeds.
				if( 0 < --count )
					return false;
				// Input is restored before the click callback, so the callback runs with input
				// enabled again.
				InputManager.getInstance().inputEnable( true, CLICK_WAIT_INPUT_LEVEL );
				InputManager.getInstance().m_bSystemEnable = true;
				_clickMouse(pt);
				return true;
			});
			// Returns true as soon as the click is accepted, before the callback has run.
			return true;
		}
		return false;
	}

	/*
	 * ダウンボタン実行.
	 */
	public virtual bool downButton( AsPoint pt )
	{
		// Unlike clicks, the down callback runs immediately with no input lock.
		if( _bUsing )
		{
			if( m_bDownSe )
				_clickSe();
			_downMouse( pt );
			return true;
		}
		return false;
	}
	
	/*
	 * マウスが触れているか.
	 */
	public virtual bool onButton( AsPoint pt )
	{
		if( _bUsing )
		{
			// First contact of a hover: run the hover sound hook, step to "onMouse" and set the
			// cursor.
			if( !_bOn )
			{
				_onSe();
				_onOnce();
				InputManager.getInstance().mouseCursor( _onMouseType, false );
			}
			// The on callback runs on every call while hovered, not just the first.
			_onMouse( pt );
			_bOn = true;
		}
		// Returns false for an unusable button, which ButtonManager treats as not hovered.
		return _bUsing;
	}

	/*
	 * マウスが離れた.
	 */
	public virtual void offButton( AsPoint pt )
	{
		// The off label and callback run only if the button was actually hovered; _bOn is cleared
		// either way.
		if( _bUsing && _bOn )
		{
			_offOnce();
			_offMouse( pt );
		}
		_bOn = false;
	}

	/// <summary>
	/// Jumps to any label; only "click" is played, and other labels stop on their frame.
	/// </summary>
	public virtual void changeStatus( string id )
	{
		_stepFrame( id );
	}

	protected virtual void _clickOnce()
	{
		_stepFrame( "click" );
	}

	public virtual void visibleAndEnable(bool value)
	{
		visible(value);
		enable(value);
	}

	/*
	 * 実行.
	 */
	protected virtual void _stepFrame( string id )
	{
		// The scale of getMc() and the visibility of each named child are saved before the label
		// change and restored after, so a frame jump does not undo them.
		float scaleX	= getMc().scaleX;
		float scaleY	= getMc().scaleY;

		System.Collections.Generic.Dictionary< string, bool > data = new System.Collections.Generic.Dictionary<string, bool>();
		for (int i = 0; i < _movie.numChildren; ++i)
		{
			if (_movie.getChildAt( i ).name != null)
			{
				data.Add(_movie.getChildAt(i).name, _movie.getChildAt(i).visible);
			}
		}
		if( id == "click" ) {
			ZnUtils.playLabel( _movie, id );
		} else {
			ZnUtils.StopLabel( _movie, id );
		}

		foreach(var it in data.Keys)
		{
			if (_movie.getChildByName(it) != null)
			{
				_movie.getChildByName(it).visible = data[it];
			}
		}

		getMc().scaleX = scaleX;
		getMc().scaleY = scaleY;
	}

	/*
	 * クリックボタン実行.
	 */
	protected virtual void _clickMouse( AsPoint pt )
	{
		if( _clickFunc != null )
			_clickFunc( this, pt );
	}

	protected virtual void _clickSe()
	{
		// Used for clicks when m_bSe is set and for presses when m_bDownSe is set.
		AsSoundManager.getInstance().playSe( AsSoundManager.SE_ID.DECIDE_1 );
	}

	/*
	 * マウス押し始め.
	 */
	protected virtual void _downMouse( AsPoint pt )
	{
		if( _downFunc != null )
			_downFunc( this, pt );
	}

	protected virtual void _onOnce()
	{
		_stepFrame( "onMouse" );
	}

	/*
	 * マウスが触れているか.
	 */
	protected virtual void _onMouse( AsPoint pt )
	{
		if( _onFunc != null )
			_onFunc( this, pt );
	}

	/// <summary>
	/// Empty hook called on the first frame of a hover.
	/// </summary>
	protected virtual void _onSe()
	{
	}

	protected virtual void _offOnce()
	{
		_stepFrame( "offMouse" );
	}

	/*
	 * マウスが離れた.
	 */
	protected virtual void _offMouse( AsPoint pt )
	{
		if( _offFunc != null )
			_offFunc( this, pt );
	}
}
