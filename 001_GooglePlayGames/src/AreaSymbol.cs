/*
 * Base class for clickable area map symbols, built on a phase machine. construct sets up the clip
 * and click callback and enters PHASE_INITIALIZE. The next control call moves to PHASE_WAIT, which
 * has no hooks, and the symbol stays there until a subclass steps to PHASE_OPEN or PHASE_EXEC.
 * Each phase has virtual entry (_step*) and per-frame (_control*) hooks that do nothing here.
 * isOpen is true only in PHASE_EXEC, and the hover handlers set _scale to 1.2 or back to 1.
 */
using System.Collections;
using pumpkin.display;

//----------------------------------------------------------------------
// @ エリアマップ　シンボル
//----------------------------------------------------------------------
public class AreaSymbol : AreaIconBase
{
	protected const int PHASE_NONE = 0;
	protected const int PHASE_INITIALIZE = 1;
	protected const int PHASE_WAIT = 2;
	protected const int PHASE_OPEN = 3;
	protected const int PHASE_EXEC = 4;
	protected int _phase;

	/// <summary>
	/// Invoked by _cbClickMouse with this symbol and null.
	/// </summary>
	protected CallbackFunc _cbCkick;			// コールバック関数
	protected int _command;						// コマンド
	protected bool _bNameVisible;

	//----------------------------------------------------------------------
	// public:
	//----------------------------------------------------------------------

	//----------------------------------------------------------------------
	// @brief	コンストラクタ
	//----------------------------------------------------------------------
	public AreaSymbol()
	{
	}

	public AreaSymbol(MovieClip mc, PriorityAreaMap priority, CallbackFunc cbClick)
	{
		construct(mc, priority, cbClick);
	}

	// 変数操作
	public int m_command
	{
		get
		{
			return _command;
		}
	}

	public override bool m_bSymbolType
	{
		get
		{
			return true;
		}
	}

	public void construct(MovieClip mc, PriorityAreaMap priority, CallbackFunc cbClick)
	{
		// The base class's two-argument construct prepares the clip before the callback and phase
		// are set.
		construct(mc, priority);
		_cbCkick = cbClick;
		_bNameVisible = true;
		// On first construction _phase is PHASE_NONE, so this runs _stepInitialize.
		_step(PHASE_INITIALIZE);
	}

	//----------------------------------------------------------------------
	// @brief	開放
	//----------------------------------------------------------------------
	public override void release()
	{
		base.release();
	}

	//----------------------------------------------------------------------
	// @brief	表示
	//----------------------------------------------------------------------
	public virtual void open()
	{
	}

	public virtual bool isOpen()
	{
		return (_phase == PHASE_EXEC) ? true : false;
	}

	//----------------------------------------------------------------------
	// @brief	倍率の設定
	//----------------------------------------------------------------------
	public override void resetIcon()
	{
		_scale = 1f;
	}

	public virtual void visibleName(bool bVisible)
	{
		_bNameVisible = bVisible;
		// Re-applies visibility using the clip's current visible value, so the icon's own
		// visibility is kept.
		visible(_iconMc.visible);
	}

	public virtual void changeName(string name)
	{
	}

	//----------------------------------------------------------------------
	// @brief	ステップ
	//----------------------------------------------------------------------

	// ステップ処理
	protected virtual void _step(int phase)
	{
		// Entry hooks run only on a change of phase; PHASE_WAIT and PHASE_NONE have none.
		if (_phase != phase)
		{
			_phase = phase;
			switch (phase)
			{
			case PHASE_INITIALIZE:
				_stepInitialize();
				break;
			case PHASE_OPEN:
				_stepOpen();
				break;
			case PHASE_EXEC:
				_stepExec();
				break;
			}
		}
	}

	//----------------------------------------------------------------------
	// @brief	処理
	//----------------------------------------------------------------------
	public override bool control()
	{
		switch (_phase)
		{
		case PHASE_INITIALIZE:
			_controlInitialize();
			break;
		case PHASE_OPEN:
			_controlOpen();
			break;
		case PHASE_EXEC:
			_controlExec();
			break;
		}

		// Always true, whatever the phase.
		return (true);
	}

	//----------------------------------------------------------------------
	// @brief	処理 初期化
	//----------------------------------------------------------------------
	protected virtual void _stepInitialize()
	{
	}

	protected virtual void _controlInitialize()
	{
		// Unless overridden, initialization lasts a single control call.
		_step(PHASE_WAIT);
	}

	//----------------------------------------------------------------------
	// @brief	処理 オープン
	//----------------------------------------------------------------------
	protected virtual void _stepOpen()
	{
	}

	protected virtual void _controlOpen()
	{
	}

	//----------------------------------------------------------------------
	// @brief	処理 実行
	//----------------------------------------------------------------------
	protected virtual void _stepExec()
	{
	}

	protected virtual void _controlExec()
	{
	}

	//----------------------------------------------------------------------
	// @ ボタン処理（仮想関数）
	//----------------------------------------------------------------------
	protected virtual void _cbClickMouse(ButtonBase button, AsPoint pt)
	{
		_cbCkick(this, null);
	}

	protected virtual void _cbOnMouse(ButtonBase button, AsPoint pt)
	{
		// Hover enlarges to 1.2; _cbOffMouse and resetIcon return the scale to 1.
		_scale = 1.2f;
	}

	protected virtual void _cbOffMouse(ButtonBase button, AsPoint pt)
	{
		_scale = 1f;
	}

	//----------------------------------------------------------------------
	// @brief	ボタンの許可
	//----------------------------------------------------------------------
	protected virtual void _buttonEnable(ArrayList aButton, bool bEnable)
	{
		// Each entry must be a ButtonBase, since foreach casts it; reset runs before the new
		// enable state is applied.
		foreach (ButtonBase button in aButton)
		{
			button.reset();
			button.enable(bEnable);
		}
	}

	protected virtual void _changeNamePlate()
	{
	}
}
