/*
 * Long-press menu shown at the touch point. After open() it waits a short delay, shows a meter
 * that fills over time, and reports through the result callback how the press ended. The owner
 * must call control() every frame; it dispatches on _phase, and _step runs a phase's entry method
 * once when the phase changes. The move and up handlers registered in open() can end the press
 * early: moving past a threshold yields SELECT_MONSTER, releasing yields SELECT_TOUCH, and a full
 * meter yields SELECT_MENU. Every ending goes through _stepClose, which unregisters input, calls
 * the callback and returns to the wait phase, so the menu can open again.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using static ZnCallback;

public class MonsterShortCutMenu
{
	/// <summary>
	/// The constructor starts loading this file, and _setup builds longtapMc from it.
	/// </summary>
	public static string SWF_FILE = "UserInterface/longtapMeter.swf";
	/// <summary>
	/// Frame budgets for the delay before showing and for filling the meter, both derived from 6
	/// through ASutil.Calc15FrameRateTo. _count adds ASutil.GetProgressFrame on each control call
	/// and is compared against them.
	/// </summary>
	private static readonly int _MENU_OPEN_COUNT = ASutil.Calc15FrameRateTo(6);
	private static readonly int _MENU_COUNT      = ASutil.Calc15FrameRateTo(6);

	// 選択状態
	public const int SELECT_NONE  = 0; // 選択されていない
	/// <summary>
	/// The value handed to the result callback. SELECT_NONE also reaches it when setEnable(false)
	/// cancels an open menu.
	/// </summary>
	public const int SELECT_MONSTER = 1; // モンスター詳細
	public const int SELECT_MENU = 2; // 検索メニュー
	public const int SELECT_TOUCH = 3; // 選択終了

	// 位相
	private const int _PHASE_NONE           = 0;
	private const int _PHASE_LOADING        = 1;
	private const int _PHASE_WAIT           = 2;
	private const int _PHASE_OPEN_WAIT      = 3;
	private const int _PHASE_OPEN           = 4;
	private const int _PHASE_COUNT          = 5;
	private const int _PHASE_COUNT_COMPLETE = 6;
	private const int _PHASE_CLOSE          = 7;

	/// <summary>
	/// The meter is placed 40 right of and 40 above the touch point, or 40 left of it when it would
	/// reach x 1024.
	/// </summary>
	private const float _OFFSET_X = 40f;
	private const float _OFFSET_Y = -40f;

	/// <summary>
	/// メーター表示向き
	/// </summary>
	private const string _LABEL_RIGHT = "right";
	private const string _LABEL_LEFT = "left";

	/// <summary>
	/// _cbMove uses 32 when _bDragSelect is true, which is the default, and 6 when it is false.
	/// </summary>
	private const float _SCROLL_LENGTH_DRAG = 6f; // 反応距離
	private const float _SCROLL_LENGTH_TOUCH = 32f; // 反応距離（拡大版）

	// 資源類
	private DisplayObjectContainer _parent;
	private MovieClip _baseMc;
	private MovieClip _completeAnimMc;
	private MovieClip _meterMc;
	
	private InStayOutClip _inStayOut;

	// 状態
	private int  _inputLevel;  // マウス入力レベル
	/// <summary>
	/// Starts at 0 and is moved to _PHASE_WAIT by the constructor; m_bWait is true only in that
	/// phase.
	/// </summary>
	private int  _phase;       // 関数処理コール値
	private int  _select;      // 選択
	private int  _count;       // カウンタ
	/// <summary>
	/// Makes _setup run once across repeated opens, so _baseMc and _inStayOut are reused.
	/// </summary>
	private bool _bLoaded;     // ロード完了フラグ
	private bool _bOpen;       // オープンフラグ
	/// <summary>
	/// Becomes true only when _stepOpen attaches the clip. If the press ends during loading or the
	/// open delay, _stepClose skips the out-animation.
	/// </summary>
	private bool _bShow;       // 表示フラグ
	/// <summary>
	/// Taken in open() and again in _stepOpen, so drag distance is measured from where the finger
	/// was when the meter appeared.
	/// </summary>
	private AsPoint _basePos;  // 基準点　
	private IntCallback _cbResult; // リザルトコールバック
	
	/// <summary>
	/// While false, open() does nothing.
	/// </summary>
	private bool _bEnable;     // アクセス許可フラグ
	private bool _bDragSelect; // ドラッグ判定拡大フラグ

	/*===========================================================================*/
	public MonsterShortCutMenu()
	{
		// Loading starts at construction, ahead of the first open(). The phase goes from 0 to
		// wait, whose entry does nothing.
		ResourceManager.getInstance().load(SWF_FILE, null, null, false);
		_bEnable = true;
		_bDragSelect = true;
		_step(_PHASE_WAIT);
	}

	/*===========================================================================*/
	public int m_select
	{
		get { return _select; }
	}
	
	/*===========================================================================*/
	public bool m_bDragSelect
	{
		set{ _bDragSelect = value; }
	}
	
	/*===========================================================================*/
	public bool m_bWait
	{
		get { return _phase == _PHASE_WAIT; }
	}

	/*===========================================================================*/
	public void release()
	{
		if (_inStayOut != null)
		{
			_inStayOut.release();
			_inStayOut = null;
		}
		
		if(_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
			_baseMc = null;
		}
		_meterMc = null;
	}

	/*===========================================================================*/
	public void control()
	{
		// Counters and the load check only advance through this method, so the menu stalls if it
		// is not called each frame.
		switch (_phase)
		{
		case _PHASE_LOADING: _controlLoading(); break;
		case _PHASE_WAIT: _controlWait(); break;
		case _PHASE_OPEN_WAIT: _controlOpenWait(); break;
		case _PHASE_OPEN: _controlOpen(); break;
		case _PHASE_COUNT: _controlCount(); break;
		case _PHASE_COUNT_COMPLETE: _controlCountComplete(); break;
		case _PHASE_CLOSE: _controlClose(); break;
		}
	}

	#region 位相制御
	/*===========================================================================*/
	private void _step(int phase)
	{
		// _phase is assigned before the entry method runs, so an entry method can itself call
		// _step, as _stepClose does to reach the wait phase.
		if (_phase != phase)
		{
			_phase = phase;
			switch (phase)
			{
			case _PHASE_LOADING: _stepLoading(); break;
			case _PHASE_WAIT: _stepWait(); break;
			case _PHASE_OPEN_WAIT: _stepOpenWait(); break;
			case _PHASE_OPEN: _stepOpen(); break;
			case _PHASE_COUNT: _stepCount(); break;
			case _PHASE_COUNT_COMPLETE: _stepCountComplete(); break;
			case _PHASE_CLOSE: _stepClose(); break;
			}
		}
	}
	#endregion

	/*===========================================================================*/
	public void open(DisplayObjectContainer parent, IntCallback cbResult, bool bEnableSe = true, int inputLevel = 1)
	{
		// Ignored while disabled or already open. A new press can start only after _stepClose has
		// cleared _bOpen.
		if(!_bEnable) return;
		
		if (!_bOpen)
		{
			_bOpen = true;
			_bShow = false;
			_cbResult = cbResult;
			_select = SELECT_NONE;
			_parent = parent;
			if (_parent == null)
			{
				// With no parent given, the clip goes on priority layer 1.
				_parent = ProcessMain.getInstance().getPriority(1);// プライオリティレイヤ下段
			}

			_basePos = InputManager.getInstance().getPoint();
			_inputLevel = inputLevel;
			// The move and up handlers stay registered at this input level until _stepClose
			// removes them.
			InputManager.getInstance().addMouseCallback(this, _inputLevel, _cbMove, null, _cbUp, null);
			if (bEnableSe)
			{
				AsSoundManager.getInstance().playSe(17);
			}

			_step(_PHASE_LOADING);
		}
	}
	
	#region 位相別処理

	/*===========================================================================*/
	private void _stepLoading()
	{

	}

	/*===========================================================================*/
	private void _controlLoading()
	{
		if (ResourceManager.getInstance().isLoaded(""))
		{
			// The clip is built only on the first load; later opens pass straight to the open
			// delay.
			if (!_bLoaded){ _setup(); }
			
			_step(_PHASE_OPEN_WAIT);
		}
	}
		
	/*===========================================================================*/
	private void _stepWait(){}
	/*===========================================================================*/
	private void _controlWait(){}
	
	/*===========================================================================*/
	private void _stepOpenWait()
	{
		_count = 0;
	}
	/*===========================================================================*/
	private void _controlOpenWait()
	{
		// The meter does not appear until the delay budget is used up; releasing or moving earlier
		// closes without ever showing it.
		_count += ASutil.GetProgressFrame();
		if (_count >= _MENU_OPEN_COUNT)
		{
			_step(_PHASE_OPEN);
		}
	}

	/*===========================================================================*/
	private void _stepOpen()
	{
		_bShow = true;
		// The clip is detached from any earlier parent and added again, so it sits last among
		// _parent's children for this press.
		if(_baseMc.parent != null) _baseMc.parent.removeChild(_baseMc);
		_parent.addChild(_baseMc);

		_basePos = InputManager.getInstance().getPoint();
		_count = 0;

		MovieClip longtapAnimMc = _baseMc.getChildByName("longtapAnimMc") as MovieClip;
		
		ZnUtils.StopLabel(_baseMc, "stay");
		ZnUtils.StopLabel(longtapAnimMc, _LABEL_RIGHT);

		_baseMc.x = _basePos.x + _OFFSET_X;
		_baseMc.y = _basePos.y + _OFFSET_Y;
		// Example: a touch at x 1000 puts the clip at 1040. Its bounds then end past 984, so
		// r.right + 40 reaches 1024, and the clip moves to 960 with the left-facing label.
		Rectangle r = _baseMc.getBounds (_baseMc.stage);
		if (r.right + _OFFSET_X >= 1024) {
			_baseMc.x = _basePos.x - _OFFSET_X;
			_baseMc.y = _basePos.y + _OFFSET_Y;
			ZnUtils.StopLabel(longtapAnimMc, _LABEL_LEFT);
		}

		_completeAnimMc = longtapAnimMc.getChildByName("meterSetMc") as MovieClip;
		ZnUtils.StopLabel(_completeAnimMc, "stop");

		_meterMc = _completeAnimMc.getChildByName("meter2Mc") as MovieClip;
		ZnUtils.StopLabel(_meterMc, 1);

		DisplayObject arrow = (longtapAnimMc.getChildByName("arrowMc") as MovieClip);
		arrow.visible = true;

		MovieClip _maskMc = _meterMc.getChildByName("maskMc") as MovieClip;
		DisplayObject _am_ = _meterMc.getChildByName("a_maskMc");
		_am_.setMask(_maskMc);

		_inStayOut.startIn(null, true);
	}
	/*===========================================================================*/
	private void _controlOpen()
	{
		// The open phase lasts a single control call, and counting starts on the next one.
		_step(_PHASE_COUNT);
	}

	/*===========================================================================*/
	private void _cbOpen(InStayOutClip target)
	{
	}

	/*===========================================================================*/
	private void _stepCount(){}
	/*===========================================================================*/
	private void _controlCount()
	{
		_count += ASutil.GetProgressFrame();
		// The meter frame is the percentage elapsed, using integer division: with a budget of 12
		// and _count 3, it stops on frame 25.
		ZnUtils.StopLabel(_meterMc, 100 * _count / _MENU_COUNT);
		if (_count >= _MENU_COUNT)
		{
			// A full meter means the press was held long enough, so the result is the menu choice.
			_select = SELECT_MENU;
			_step(_PHASE_COUNT_COMPLETE);
		}
	}
		
	/*===========================================================================*/
	private void _stepCountComplete()
	{
		// The completion animation plays and the arrow is hidden, while the mouse handlers now
		// ignore input.
		ZnUtils.playLabel(_completeAnimMc, "in");
		DisplayObject arrow = (_baseMc.getChildByTree("longtapAnimMc.arrowMc") as MovieClip);
		arrow.visible = false;
	}
	/*===========================================================================*/
	private void _controlCountComplete()
	{
		// Closing waits until the completion animation reaches its end label.
		if (AScomp.currentFrameLabel(_completeAnimMc) == "end")
		{
			_step(_PHASE_CLOSE);
		}
	}
		
	/*===========================================================================*/
	private void _stepClose()
	{
		if (_bShow)
		{
			if(_inStayOut != null){ _inStayOut.startOut(null, true); }
		}

		InputManager.getInstance().delMouseCallback(this);
		_bOpen = false;
		// The callback runs while _phase is still _PHASE_CLOSE and _bOpen is already false, so
		// m_bWait reads false inside it. _select is reset only after it returns.
		if (_cbResult != null)
		{
			_cbResult(_select);
		}
		_select = SELECT_NONE;
		_step(_PHASE_WAIT);
	}

	/*===========================================================================*/
	private void _controlClose()
	{
	}

	/*===========================================================================*/
	private void _setup()
	{
		// The single clip and its animation are built once and kept for every later press.
		_baseMc = ResourceManager.getInstance().createResource("longtapMc", SWF_FILE);
		_inStayOut = new InStayOutClip(_baseMc);
		
		_bLoaded = true;
	}
	#endregion

	#region コールバック
	/*===========================================================================*/
	private bool _cbMove(CEvent cevent)
	{
		// 決定後は何もしない
		if (_phase == _PHASE_COUNT_COMPLETE) return true;

		// ドラッグ中に一定量動いたら終了
		AsPoint p = InputManager.getInstance().getPoint();

		// Example: with _bDragSelect true, a 20-unit move keeps the press alive, while with it
		// false the same move ends it as SELECT_MONSTER.
		float lengthDrag = _bDragSelect ? _SCROLL_LENGTH_TOUCH : _SCROLL_LENGTH_DRAG;
		if (AsPoint.distance(_basePos, p) > lengthDrag)
		{
			_select = SELECT_MONSTER;
			_step(_PHASE_CLOSE);
			return true;
		}
		return false; // 入力グループを止めない
	}

	/*===========================================================================*/
	private bool _cbUp(CEvent cevent)
	{
		// 決定後は何もしない
		if (_phase == _PHASE_COUNT_COMPLETE) return true;

		// タッチ終了で閉じる
		_select = SELECT_TOUCH;
		// Releasing before the meter fills ends the press as a plain touch.
		_step(_PHASE_CLOSE);
		return false; // 入力グループを止めない
	}
	#endregion

	/*===========================================================================*/
	public void setEnable(bool sw)
	{
		_bEnable = sw;
		// Disabling an open menu closes it at once and reports SELECT_NONE; enabling never reopens
		// it.
		if(!_bEnable && _bOpen)
		{
			_select = SELECT_NONE;
			_step(_PHASE_CLOSE);
		}
	}
}
