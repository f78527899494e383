/*
 * Runs a two-position slide switch for parade speed-up, built from a MovieClip. The knob can be
 * dragged inside an area and snaps to the nearer edge on release, and a quick tap flips it to the
 * other edge. The knob's x is the state itself: the left edge means off. Every release writes that
 * state to SavedSetting, and the constructor reads the saved state to set the starting position.
 * InputManager delivers down, move and up callbacks: down swaps in a drag action that each move
 * runs, up restores the idle action, and release() unregisters all three.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using System;
using System.Diagnostics;
using UnityEngine;

#region クラス
/// <summary>
/// パレードを加速させるスイッチ.
/// </summary>
internal sealed class AccelerateOnOffSwitch
{
#region インスタンス変数
	private MovieClip _speedUpBtnMc;
	private MovieClip _btnMc;
	/// <summary>
	/// Area in the switch's own coordinates, used to clamp the knob while dragging and to snap it
	/// to an edge.
	/// </summary>
	private Rectangle _boundsLocal;
	/// <summary>
	/// Same area in stage coordinates, tested against the raw pointer position on mouse down.
	/// </summary>
	private Rectangle _boundsGlobal;
	/// <summary>
	/// Runs on every move; the idle version returns true, and the drag version installed on mouse
	/// down moves the knob and returns false.
	/// </summary>
	private Func<bool> _action = ()=> true;
	private TouchGesture _touchGesture = new TouchGesture();
#endregion

//=======================================================================================
#region コンストラクタ
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="speedUpBtn">動かすスイッチ</param>
	public AccelerateOnOffSwitch(MovieClip speedUpBtn)
	{
		_speedUpBtnMc = speedUpBtn;		// 動かすスイッチパーツ
		_btnMc        = _speedUpBtnMc.getChildByTree("slideBtnParts") as MovieClip;
		// ボタンの動く領域
		_boundsLocal  = new Rectangle(
			_speedUpBtnMc.getChildByTree("slideBtnArea").x,
			_speedUpBtnMc.getChildByTree("slideBtnArea").y,
			_speedUpBtnMc.getChildByTree("slideBtnArea").width,
			_speedUpBtnMc.getChildByTree("slideBtnArea").height
		);
		_boundsGlobal = _speedUpBtnMc.getChildByTree("slideBtnArea").getBounds(_speedUpBtnMc.stage);
		// テキスト
		TextControl.setText(_speedUpBtnMc.getChildByTree("btnTitleMc.textDt") as TextField,"パレード\n速度アップ");
		// 初期化
		_adjustButton();
		// A saved on state flips the knob once, from whichever edge _adjustButton has just snapped
		// it to.
		if (SavedSetting.getInstance().m_bParadeAccelerated)
		{
			_switchButton();
		}
		InputManager.getInstance().addMouseCallback(this,
			1,
			this._cbMouseMove,
			null,
			this._cbMouseUp,
			this._cbMouseDown);
	}
#endregion

//=======================================================================================
#region メソッド
	// 解放.
	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);
	}
	
	// 有効化.
	public void enable(bool bEnable)
	{
		InputManager.getInstance().enableMouseCallback(this, bEnable);
	}
#endregion

//=======================================================================================
#region コールバック関数
	private bool  _cbMouseMove(CEvent cevent)
	{
		//割り込み用
		this._touchGesture.mouseMove();

		// While dragging, the action returns false and this handler returns true; otherwise it
		// returns false.
		bool bNoDrag = _action();
		if (!bNoDrag)
		{
			return true;
		}
		return false;

	}
	private bool   _cbMouseUp(CEvent cevent)
	{
		_touchGesture.mouseUp();

		// Ends any drag and snaps the knob to the nearer edge before the tap check, so a tap flips
		// it from a settled edge.
		_action = ()=>{return true;};
		_adjustButton();
		// A tap is a press that began inside the area, lasted under 300 ms and moved under 10
		// units; for example, a 120 ms press moving 4 units flips the switch, while a longer drag
		// only snaps.
		if (_touchGesture.isTouched()) {
			AsSoundManager.getInstance().playSe(17);
			_switchButton();
		}
		// Written on every mouse up, even when the press started outside the switch and nothing
		// changed.
		SavedSetting.getInstance().m_bParadeAccelerated = _bAccelerated;
		return false;
		
	}


	private bool _cbMouseDown(CEvent cevent)
	{
		if (_boundsGlobal.contains(InputManager.getInstance().getPos().x, InputManager.getInstance().getPos().y))
		{
			_touchGesture.mouseDown();
			
			_btnMc.gotoAndStop("move");
			_action = ()=>{
				_btnMc.x += InputManager.getInstance().calcMove().x;
				// Keeps x within [left, right - width]: with left 0, right 100 and width 40, a
				// drag to x 75 becomes 60.
				_btnMc.x  = Mathf.Max(Mathf.Min(_btnMc.x, _boundsLocal.right - _btnMc.width), _boundsLocal.left);
				return false;
			};
			return true;
		}
		return false;
	}
	private void _adjustButton() 
	{
		float centerX = _btnMc.x + _btnMc.width/2;
		// Snaps by the knob's centre: with left 0, right 100 and width 40, x 35 gives a centre of
		// 55, which is 45 from the right and 55 from the left, so x becomes 60 and the switch
		// reads on.
		if (Mathf.Abs(_boundsLocal.left - centerX) < Mathf.Abs(_boundsLocal.right - centerX))
		{
			_btnMc.x = _boundsLocal.left;
		}
		else
		{
			_btnMc.x = _boundsLocal.right - _btnMc.width;
		}
			
		_btnMc.gotoAndStop(!_bAccelerated? "off":"on");
		(_speedUpBtnMc.getChildByTree("changeBgMc") as MovieClip).gotoAndStop(!_bAccelerated? "off":"on");
	}
	
	private void _switchButton() 
	{
		if ((_btnMc.x) <= _boundsLocal.left)
		{
			// Putting x at right rather than right - width places the centre past the right edge,
			// so the following _adjustButton settles it at right - width.
			_btnMc.x = _boundsLocal.right;
		}
		else
		{
			_btnMc.x = _boundsLocal.left;
		}
		_adjustButton();
	}
	private bool  _bAccelerated
	{
		get
		{
			// Any x other than exactly the left edge counts as on, including positions in the
			// middle of a drag.
			return _btnMc.x == _boundsLocal.left ? false : true;
		}
	}
#endregion
	
//=======================================================================================
#region private
	/// <summary>
	/// タップ判定ユーティリティ.
	/// </summary>
	private sealed class TouchGesture
	{
		private Stopwatch _sw = new Stopwatch();
		private AsPoint _moved = new AsPoint();
		private bool _bPressed = false;
		
		
		public void mouseMove()
		{
			// Movement accumulates on every move, pressed or not; mouseDown clears it.
			_moved.x   += InputManager.getInstance().calcMove().x;
			_moved.y   += InputManager.getInstance().calcMove().y;
		}
		public void mouseUp()
		{
			// True only if a mouseDown started the stopwatch since the last mouseUp, so a release
			// without a press inside the area reads false.
			_bPressed = _sw.IsRunning;
			_sw.Stop();
		}

		public void mouseDown()
		{
			_sw.Reset();
			_sw.Start();
			_moved.x = 0;
			_moved.y = 0;
		}
		public bool isTouched()
		{
			return _bPressed && _sw.ElapsedMilliseconds < 300 && _moved.length < 10;
		}
		
	}
#endregion


}
#endregion
