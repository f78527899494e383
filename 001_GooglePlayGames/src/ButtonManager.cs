/*
 * Keeps the single set of active buttons and routes InputManager's move, down and click events to
 * them. Each event builds a list of global buttons followed by the registered buttons in priority
 * order. The first button that hit-tests under the pointer and accepts the event wins. Hover is
 * recomputed on every move and click: the winner gets onButton and the rest get offButton. push
 * and pop save and restore the button list and the whole-manager callbacks on a stack. initialize
 * must run first, and enable(true) is needed before any button responds.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;

/*
 * ボタン管理クラス.
 */
public class ButtonManager
{
	public const int BTID_GLOBAL	= 0;
	public const int BTID_WINDOW	= 1;
	// addButton の sId を呼び出し側が付ける名前（どれも通常の登録先）
	public const int CATEGORY_DEFAULT	= BTID_GLOBAL;
	public const int PRIORITY_BUTTON	= BTID_GLOBAL;
	public const int STATE_NORMAL		= BTID_GLOBAL;
	public static class BUTTON_PRIORITY {
		public const int DEFAULT = BTID_GLOBAL;
	}
	public static class SE_TYPE {
		public const int DECIDE = BTID_GLOBAL;
	}

	/// <summary>
	/// Registered buttons ordered by m_prio, highest first; delete, push and pop replace this list
	/// rather than edit it.
	/// </summary>
	private ArrayList			_aButton;						// 押下対象ボタンリスト.
	/// <summary>
	/// Listed ahead of _aButton in every list. Unlike _aButton, it stays in the list while the
	/// manager is disabled, which matters for isButton, getMouseTarget and reset.
	/// </summary>
	private ArrayList			_aGlobalButton;					// 常時有効なボタン.
	/// <summary>
	/// Each callback runs whenever a click is not taken by any button, including while the manager
	/// is disabled.
	/// </summary>
	private ArrayList			_aNoClickCallback;
	/// <summary>
	/// Stack of ButtonStack snapshots; the last entry is the top.
	/// </summary>
	private ArrayList			_aStack;
	/// <summary>
	/// Set by every hover check while enabled and cleared only by resetMoveFlag.
	/// </summary>
	private bool				_bMove;							// 移動したか.
	//
	private bool				_bEnable;
	/// <summary>
	/// When set, _isUse accepts a button only if the mouse event's target is its getMc() clip.
	/// </summary>
	private bool				_bFlashCheck;
	//
	private InputManager.InputCallbackFunc	_cbClickAllButton;
	private InputManager.InputCallbackFunc	_cbOnAllButton;
	private InputManager.InputCallbackFunc	_cbOffAllButton;
	/// <summary>
	/// When true, push() carries the current whole-manager callbacks over to the new level instead
	/// of clearing them.
	/// </summary>
	private bool							_bGlobalCallback;
	//
	private ButtonBase _mouseOnButton;
	private int _inputLevel;

	public ButtonManager() { }
	
	// インスタンス構築
	private static ButtonManager _inscance = null;
	public static ButtonManager getInstance() 
	{
		if (_inscance == null)
			_inscance = new ButtonManager();
		return _inscance;
	}

	/*
	 * マウスが何かのボタンの上に居るかどうか
	 */
	public bool m_bOnButton
	{
		get
		{
			// Hit-tests the current pointer position, so it reflects the current list rather than
			// the last hover check.
			AsPoint pt = InputManager.getInstance().getPoint();
			return isButton( pt.x, pt.y );
		}
	}

	/*
	 * 入力のレベル取得.
	 */
	public int m_inputLevel { get { return _inputLevel; } }

	/*
	 * 初期化.
	 */
	public void initialize(int typeLevel = 0)
	{
		// Every list is created here, so other methods need initialize first; calling it again
		// drops all buttons, callbacks and the stack.
		_aStack					= new System.Collections.ArrayList();
		_aButton				= new ArrayList();
		_aGlobalButton			= new ArrayList();
		_aNoClickCallback		= new ArrayList();
		_bEnable				= false;
		_cbClickAllButton		= null;
		_cbOnAllButton			= null;
		_cbOffAllButton			= null;
		_bGlobalCallback		= false;
		_inputLevel				= typeLevel;

		// Registers the move, click and down handlers with InputManager at the given input level.
		InputManager.getInstance().addMouseCallback( this, typeLevel, _moveCursor, _clickButton, null, _downButton, 1000 );
	}

	/*
	 * 終了.
	 */
	public void finalize()
	{
		// Clears TargetCursor's on-button state and unregisters from InputManager; the lists are
		// left as they are.
		TargetCursor.getInstance().setOnButton( false, _inputLevel );
		InputManager.getInstance().delMouseCallback(this);
	}

	public void SetCallback(InputManager.InputCallbackFunc clickFunc = null
						  , InputManager.InputCallbackFunc onFunc = null
						  , InputManager.InputCallbackFunc offFunc = null
						  , bool bGlobal = false)
	{
		_cbClickAllButton = clickFunc;
		_cbOnAllButton = onFunc;
		_cbOffAllButton = offFunc;
		// Only push() reads this flag.
		_bGlobalCallback = bGlobal;
	}
	
	public void setFlashMode( bool bEnable )
	{
		_bFlashCheck = bEnable;
	}

	/*
	 * ボタン追加.
	 */
	public ButtonBase createButton( DisplayObject buttonMc, ZnCallback.ButtonCallback func, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null )
	{
		// Builds a plain ButtonBase and registers it with the default id and front placement.
		ButtonBase obj	= new ButtonBase( buttonMc, func, onFunc, offFunc );
		addButton( obj );
		return obj;
	}

	public void addButton( ButtonBase newBut, int sId = BTID_GLOBAL, bool bBack = false )
	{
		// 登録されているかチェック.
		foreach( ButtonBase tmp in _aButton )
		{
			if( tmp == newBut )
			{
				delButton( newBut, false );
				break;
			}
		}

		newBut.setId( sId );
		if( !bBack )
		{
			// Inserts before the first button whose priority is lower or equal, keeping descending
			// order with the newest first among equals: prios [5,3,1] plus a 3 gives
			// [5,3(new),3,1].
			bool bAdd = false;
			for( int i = 0; i < _aButton.Count; i++ )
			{
				ButtonBase TmpBut = _aButton[i] as ButtonBase;
				if( TmpBut.m_prio <= newBut.m_prio )
				{
					_aButton.Insert( i, newBut );
					bAdd = true;
					break;
				}
			}
			if( !bAdd )
				_aButton.Add( newBut );
		}
		else
		{
			// Scans from the end and inserts just after the nearest button with a strictly higher
			// priority, appending when there is none: prios [5,1] plus a 3 gives [5,3,1].
			bool bAdd = false;
			for( int i = _aButton.Count - 1; i >= 0; i-- )
			{
				ButtonBase TmpBut = _aButton[i] as ButtonBase;
				if( TmpBut.m_prio > newBut.m_prio )
				{
					_aButton.Insert( i+1, newBut );
					bAdd = true;
					break;
				}
			}
			if( !bAdd )
				_aButton.Add( newBut );
		}
	}

	public void delButton( ButtonBase delBut, bool bAutoRelease = true )
	{
		// Copies every other button into a new list, so all occurrences are removed and any list
		// already handed out is untouched.
		ArrayList aList = new ArrayList();
		foreach( ButtonBase but in _aButton )
		{
			if( but != delBut )
			{
				aList.Add( but );
			}
			else if(bAutoRelease)
			{
				but.release();
			}
		}
		_aButton = aList;
	}
	
	public void addGlobalButton( ButtonBase button )
	{
		_aGlobalButton.Add( button );
	}
	
	public void delGlobalButton( ButtonBase button, bool bAutoRelease = true )
	{
		// Removes only the first occurrence, releasing it unless bAutoRelease is false.
		int i = AScomp.indexOf( _aGlobalButton, button );
		if( i != -1 )
		{
			ButtonBase b = _aGlobalButton[i] as ButtonBase;
			if( bAutoRelease )
				b.release();
			_aGlobalButton.Remove( b );
		}
	}

	public void releaseButton( int sId )
	{
		// Every registered button with this id is released and dropped; global buttons are not
		// checked.
		ArrayList aList = new ArrayList();
		foreach( ButtonBase but in _aButton )
		{
			if( but.m_id == sId )
			{
				but.release();
			}
			else
			{
				aList.Add( but );
			}
		}
		_aButton = aList;
	}
	
	public void addNoClickButton( ZnCallback.DefaultCallback callback )
	{
		_aNoClickCallback.Add( callback );
	}
	
	public void delNoClickButton( ZnCallback.DefaultCallback delCallback )
	{
		// Removes every occurrence of the delegate by equality.
		ArrayList aList = new ArrayList();
		foreach( ZnCallback.DefaultCallback tmp in _aNoClickCallback )
		{
			if( tmp != delCallback )
			{
				aList.Add( tmp );
			}
		}
		_aNoClickCallback = aList;
	}

	/*
	 * 状態退避.
	 */
	public void push()
	{
		// Global registered buttons are collected first. Then everything is saved and cleared, and
		// those globals become the only buttons of the new level.
		ArrayList aList = new ArrayList();
		foreach( ButtonBase but in _aButton )
		{
			if( but.isGlobal() )
				aList.Add( but );
		}

		pushWithGlobal();
		_aButton = aList;

		// The entry just pushed holds the previous callbacks; if they were marked global, they are
		// put back for the new level.
		ButtonStack BTSTK = _aStack[ _aStack.Count - 1 ] as ButtonStack;
		if( BTSTK.m_bGlobalCallback )
		{
			_cbClickAllButton   = BTSTK.m_clickFunc;
			_cbOnAllButton      = BTSTK.m_onFunc;
			_cbOffAllButton     = BTSTK.m_offFunc;
			_bGlobalCallback    = BTSTK.m_bGlobalCallback;
		}
	}
	
	public void pushAndNonClear()
	{
		// Saves the current list object on the stack and continues with a copy holding the same
		// buttons, keeping the no-click and whole-manager callbacks active.
		ArrayList aList = new ArrayList();
		foreach( ButtonBase but in _aButton )
		{
			aList.Add( but );
		}
		_aStack.Add( new ButtonStack( _aButton, _aNoClickCallback, _cbClickAllButton, _cbOnAllButton, _cbOffAllButton, _bGlobalCallback ) );
		
		_aButton             = aList;
	}
	
	public void pushWithGlobal()
	{
		// Saves everything and starts an empty level, clearing global registered buttons too.
		_aStack.Add( new ButtonStack( _aButton, _aNoClickCallback, _cbClickAllButton, _cbOnAllButton, _cbOffAllButton, _bGlobalCallback ) );
		_aButton			= new ArrayList();
		_aNoClickCallback   = new ArrayList();
		_cbClickAllButton	= null;
		_cbOnAllButton		= null;
		_cbOffAllButton		= null;
		_bGlobalCallback	= false;
	}

	/*
	 * 状態復活.
	 */
	public void pop()
	{
		// Restores the top snapshot's button list, no-click list and the three callbacks.
		ButtonStack buttonStack = AScomp.pop(_aStack) as ButtonStack;
		_aButton				= buttonStack.m_aButton;
		_aNoClickCallback       = buttonStack.m_aNoClickCallback;
		_cbClickAllButton		= buttonStack.m_clickFunc;
		_cbOnAllButton			= buttonStack.m_onFunc;
		_cbOffAllButton			= buttonStack.m_offFunc;
		// Every restored button gets offButton(null), so no hover state survives from before the
		// push.
		foreach( ButtonBase button in _aButton )
		{
			button.offButton( null );
		}
	}
	
	public void setTag()
	{
		// Pushes as push() does and marks the new top entry so resumeTag can return to it.
		push();
		ButtonStack tmp = _aStack[ _aStack.Count - 1 ] as ButtonStack;
		tmp.SetTag();
	}
	
	public void resumeTag()
	{
		// Finds the newest tagged entry, discards the entries above it, then pops it; without a
		// tag nothing changes.
		for( int i = _aStack.Count - 1; i >= 0; i-- )
		{
			ButtonStack tmp = _aStack[i] as ButtonStack;
			if( tmp.IsTag() )
			{
				for( int j = _aStack.Count - 1; j > i; j-- )
				{
					AScomp.pop( _aStack );
				}
				pop();
				break;
			}
		}
	}

	/*
	 * 処理有効変更.
	 */
	public void enable( bool bEnable )
	{
		if( _bEnable != bEnable )
		{
			_bEnable	= bEnable;
			// Disabling tells TargetCursor that no button is under the pointer; enabling leaves
			// hover to the next move.
			if( !_bEnable )
			{
				TargetCursor.getInstance().setOnButton( false, _inputLevel );
			}
		}
	}

	/*
	 * 処理有効かチェック.
	 */
	public bool isEnable()
	{
		return _bEnable;
	}

	/*
	 * 格納数.
	 */
	public int pushNum()
	{
		return _aStack.Count;
	}

	/*
	 * リセット.
	 */
	public void reset()
	{
		// Resets every listed button, the InputManager and the hover state.
		foreach( ButtonBase button in _getButtonList() )
		{
		    button.reset();
		}

		InputManager.getInstance().reset();
		_setMouseOnButton(null);
	}

	/*
	 * マウス移動したかチェック.
	 */
	public bool isMove()
	{
		return _bMove;
	}

	/*
	 * マウスが移動したかのフラグをクリア.
	 * インターフェース変更によりマウスの座標が変化した場合等に
	 * 判定をし直すために使用する.
	 */
	public void resetMoveFlag()
	{
		_bMove = false;
	}

	/*
	 * マウス位置でボタンを強制実行.
	 */
	public void updateOnMouse()
	{
		// Clears hover on all buttons, then recomputes it at the current pointer position if input
		// is allowed at this level.
		reset();
		if( InputManager.getInstance().isEnable( _inputLevel ) )
		{
			_checkMouseOn();
		}
	}

	/*
	 * ボタンかチェック.
	 */
	public bool isButton( float pt_x, float pt_y )
	{
		AsPoint pt = new AsPoint(pt_x,pt_y);

		// True when any listed button under the point passes the hit test and is enabled.
		foreach( ButtonBase button in _getButtonList() )
        {
			// 座標が一緒のエリア
			if( _isHitTest( button, pt ) )
			{
				if( button.isEnable() )
					return true;
			}
		}
		return false;
	}

	/*
	 * マウスが指しているボタンを取得
	 */
	public ButtonBase getMouseTarget()
	{
		// No event is passed, so the flash target check is skipped.
		AsPoint pt = InputManager.getInstance().getPoint();
		foreach( ButtonBase button in _getButtonList() )
		{
			if( _isUse( button, pt, null ) )
			{
				return button;
			}
		}
		return null;
	}

	/*
	 * 座標チェック.
	 */
	private bool _isHitTest( ButtonBase but, AsPoint pt )
	{
		// Non-controlled buttons never hit; a hit while this level's input is disabled counts only
		// for global buttons.
		if( !but.isControl() )
			return false;

		if( AScomp.hitTestPoint( but.getMc(), pt.x, pt.y ) )
		{
			if( InputManager.getInstance().isEnable( _inputLevel ) )
				return true;
			return but.isGlobal();
		}
		return false;
	}
	
	/*
	 * 座標と親オブジェクトチェック.
	 */
	private bool _isUse( ButtonBase but, AsPoint pt, System.Object tmp = null )
	{
        MouseEvent mouseEvent = tmp as MouseEvent;

        //１回のクリックで複数のボタンを実行しないようにする.
        if (_bFlashCheck && mouseEvent != null && but.getMc() != mouseEvent.target)
        {
            return false;
        }

		return _isHitTest( but, pt );
	}
	
	/*
	 * クリックイベント.
	 */
	private bool _clickButton( CEvent cevent )
	{
		// Hover is refreshed first, so the clicked button is the hovered one.
		_moveCursor( cevent );

		if( _bEnable )
		{
			MouseEvent MEvt = cevent as MouseEvent;
			AsPoint pt = new AsPoint( MEvt.stageX, MEvt.stageY );
	        foreach( ButtonBase button in _getButtonList() )
	        {
				// 座標が一緒のエリア
				if( _isUse( button, pt, cevent ) )
				{
					// A hit button that refuses the click because it is disabled or hidden lets
					// the search continue to the next button.
					if( button.clickButton( pt ) )
					{
						if( _cbClickAllButton != null )
							_cbClickAllButton( cevent );
						return true;
					}
				}
			}
		}

		// Reached when the manager is disabled or no button took the click.
		foreach( ZnCallback.DefaultCallback callback in _aNoClickCallback )
		{
			callback();
		}
		return false;
	}
	
	/*
	 * ダウンイベント.
	 */
	private bool _downButton( CEvent cevent )
	{
		_moveCursor( cevent );	// WindowManager::clickButton()より優先

		if( _bEnable )
		{
			MouseEvent MEvt = cevent as MouseEvent;
			AsPoint pt = new AsPoint( MEvt.stageX, MEvt.stageY );
			foreach(ButtonBase button in _getButtonList())
	        {
				// 座標が一緒のエリア
				if( _isUse( button, pt, cevent ) )
				{
					// Only the first accepting button receives the press; no whole-manager
					// callback is involved.
					if( button.downButton( pt ) )
						return true;
				}
			}
		}
		return false;
	}
	
	/*
	 * タッチ移動イベント.
	 */
	private bool _moveCursor( CEvent cevent )
	{
		return _checkMouseOn( cevent );
	}
	
	private bool _checkMouseOn( CEvent cevent = null )
	{
		if( !_bEnable )
			return false;

		_bMove = true;

		AsPoint pt = InputManager.getInstance().getPoint();

		ButtonBase onButton = null;
		// The first hit button that accepts hover wins, and every later button, or any button not
		// under the point, gets offButton. A hit button that refuses keeps its state.
		foreach( ButtonBase button in _getButtonList() )
		{
			if( onButton == null && _isUse( button, pt, cevent ) )
			{
				if( button.onButton( pt ) )
				{
					onButton = button;
				}
			}
			else
			{
				button.offButton( pt );
			}
		}
		
		// The hover result feeds TargetCursor, then the on or off whole-manager callback, whose
		// result becomes the return value.
		_setMouseOnButton( onButton );

		if( onButton != null )
		{
			if( _cbOnAllButton != null )
				return _cbOnAllButton( cevent );
		}
		else
		{
			// The cursor returns to the arrow when nothing is hovered.
			InputManager.getInstance().mouseCursor( AsMouseCursor.ARROW, false );
			if( _cbOffAllButton != null )
				return _cbOffAllButton( cevent );
		}
		return false;
	}

	/*
	 * ボタンリスト取得
	 */
	private ArrayList _getButtonList()
	{
		// Cloned so the global list itself is never grown and iteration runs on a snapshot even if
		// callbacks add or remove buttons.
		ArrayList list = _aGlobalButton.Clone() as ArrayList;
		if( _bEnable )
			list.AddRange( _aButton );
		return list;
	}
	
	/*
	 * マウスが乗ってるボタン設定
	 */
	private void _setMouseOnButton( ButtonBase btn )
	{
		_mouseOnButton = btn;
		TargetCursor.getInstance().setOnButton( _mouseOnButton != null, _inputLevel );
	}

	public bool isEnableButton( ButtonBase btn )
	{
		bool isEnable = false;
		if( InputManager.getInstance().isEnable( _inputLevel ) )
		{
			// Only registered buttons count; a global-only button gives false.
			isEnable = _aButton.IndexOf( btn ) != -1;
		}

		return isEnable;
	}
}
