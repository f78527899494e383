/// <summary>
/// Drives a view through numbered phases. Each phase owns two callbacks kept in parallel
/// dictionaries: a step callback that _step runs once when the phase is entered, and a control
/// callback that control runs on every call while that phase is current. Subclasses override the
/// virtual callbacks or register extra phase numbers in both dictionaries from their constructors.
/// Entering the destroy-wait phase sets the destroy flag, after which control dispatches nothing
/// and returns false.
/// </summary>
public class BaseView : pumpkin.display.Sprite
{
	//===============================================================
	// protected static val
	//===============================================================
	protected const int _PHASE_NONE = 1;
	/// <summary>
	/// Phase ids are the dictionary keys; DetailBaseView adds 21 to 28, so any new id must not
	/// reuse 1 to 5.
	/// </summary>
	protected const int _PHASE_IN = 2;
	protected const int _PHASE_IDLE = 3;
	protected const int _PHASE_OUT = 4;
	protected const int _PHASE_DESTROY_WAIT = 5;

	//===============================================================
	// protected val
	//===============================================================
	protected bool _bIsDestroy = false;

	protected int _phase = _PHASE_NONE;
	protected int _prevPhase = _PHASE_NONE;

	/// <summary>
	/// Every phase that can become current needs an entry in both maps, since control and _step
	/// read them with the indexer, which throws for a missing key.
	/// </summary>
	protected System.Collections.Generic.Dictionary<int, ZnCallback.DefaultCallback> _aPhaseControls = new System.Collections.Generic.Dictionary<int, ZnCallback.DefaultCallback>();
	protected System.Collections.Generic.Dictionary<int, ZnCallback.DefaultCallback> _aPhaseSteps = new System.Collections.Generic.Dictionary<int, ZnCallback.DefaultCallback>();

	//===============================================================
	// public
	//===============================================================
	// コンストラクタ
	public BaseView()
	{
		_aPhaseControls[_PHASE_NONE] = new ZnCallback.DefaultCallback(_controlNone);
		_aPhaseControls[_PHASE_IN] = new ZnCallback.DefaultCallback(_controlIn);
		_aPhaseControls[_PHASE_IDLE] = new ZnCallback.DefaultCallback(_controlIdle);
		_aPhaseControls[_PHASE_OUT] = new ZnCallback.DefaultCallback(_controlOut);
		_aPhaseControls[_PHASE_DESTROY_WAIT] = new ZnCallback.DefaultCallback(_controlDestroy);

		_aPhaseSteps[_PHASE_NONE] = new ZnCallback.DefaultCallback(_stepNone);
		_aPhaseSteps[_PHASE_IN] = new ZnCallback.DefaultCallback(_stepIn);
		_aPhaseSteps[_PHASE_IDLE] = new ZnCallback.DefaultCallback(_stepIdle);
		_aPhaseSteps[_PHASE_OUT] = new ZnCallback.DefaultCallback(_stepOut);
		_aPhaseSteps[_PHASE_DESTROY_WAIT] = new ZnCallback.DefaultCallback(_stepDestroy);
	}

	//---------------------------------
	//! 終了処理
	public virtual void release()
	{
		// After release, control and _step would read null maps, so release belongs at the end of
		// the view's life.
		_aPhaseControls = null;
		_aPhaseSteps = null;
	}

	//---------------------------------
	//! 実行処理
	public virtual bool control()
	{
		if (m_bIsDestroy)
		{
			return false;
		}

		if (_aPhaseControls[_phase] != null)
		{
			_aPhaseControls[_phase]();
		}

		return true;
	}

	//---------------------------------
	//!	Viewを閉じます
	public virtual void close()
	{
		_step(_PHASE_OUT);
	}

	//---------------------------------
	/*! @brief  アクセス 廃棄済みか
	 */
	public virtual bool m_bIsDestroy
	{
		get { return _bIsDestroy; }
		set { _bIsDestroy = value; }
	}

	//---------------------------------
	protected virtual void _stepNone()
	{
	}
	protected virtual void _controlNone()
	{
	}

	//---------------------------------
	protected virtual void _stepIn()
	{
	}
	protected virtual void _controlIn()
	{
	}

	//---------------------------------
	protected virtual void _stepIdle()
	{
	}
	protected virtual void _controlIdle()
	{
	}

	//---------------------------------
	protected virtual void _stepOut()
	{
	}
	protected virtual void _controlOut()
	{
	}

	//---------------------------------
	protected virtual void _stepDestroy()
	{
		_bIsDestroy = true;
	}
	protected virtual void _controlDestroy()
	{
	}

	//---------------------------------
	protected virtual void _step(int phase)
	{
		// Asking for the current phase again does nothing, so a second close does not replay the
		// out step.
		if (_phase == phase)
		{
			return;
		}

		_prevPhase = _phase;
		_phase = phase;
		// The step callback runs after _phase changes, so it sees the new phase and may call _step
		// again to chain into another phase within the same call.
		_aPhaseSteps[_phase]();
	}

	//---------------------------------
	/*! @brief  文字セット
	 */
	protected virtual void _setZenText(pumpkin.display.DisplayObject dispObj, string text, string colorTag = "", bool bRubi = false, bool bAutoSize = true, pumpkin.geom.ColorTransform ct = null)
	{
		// The as cast gives null when dispObj is not a TextField; colorTag is prefixed as is, and
		// only text is converted to full-width characters.
		pumpkin.text.TextField tf = dispObj as pumpkin.text.TextField;

		TextControl.setText(tf, colorTag + ZnUtils.str2zenkaku(text), bRubi, bAutoSize, ct);
	}

}
