/*
 * Drives a gauge clip whose frame, from 0 to 100, follows a power value where 1.0 means full.
 * While input mode is on, updatePow sets the value directly. Turning input mode off records the
 * current value and half of it, then control eases it over Calc15FrameRateTo(10) frames. setIn and
 * setOut play the gauge's in and out animations, and release frees the clip.
 */
using pumpkin.display;

// ************************************************************************ //
/// <summary>
/// 遠征ゲージ
/// </summary>
// ************************************************************************ //
public class ExpeditionGauge
{
	private MovieClip _mc;
	private InStayOutClip _isoMain;

	private bool _bInput;
	private int _shortenCnt;
	private float _startPow;
	private float _shortenPow;
	private float _pow;

//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionGauge(DisplayObjectContainer parent)
	{
		_pow = 0;
		_startPow = 0f;
		_shortenPow = 0f;
		_mc = ResourceManager.getInstance().createResource("gaugeMc", "Expedition/UI_Expedition.swf");
		_isoMain = new InStayOutClip(_mc, false);
		parent.addChild(_mc);
	}
	
//-------------------------------------------------------------------------
/// <summary>
/// 入力バー表示
/// </summary>
// ---------------------------------------------------------------------
	public void setInputMode(bool b)
	{
		// A call with the current mode returns at once, so turning input off again does not
		// restart an ease that is already running.
		if (_bInput == b)
		{
			return;
		}
		_bInput = b;
		if (!_bInput)
		{
			_shortenCnt = 0;
			// Example: at _pow 0.8, _startPow becomes 0.8 and _shortenPow becomes 0.4, and these
			// feed the interpolation in control.
			_shortenPow = _pow * 0.5f;
			_startPow = _pow;
		}
	}

//-------------------------------------------------------------------------
/// <summary>
/// 開放
/// </summary>
// ---------------------------------------------------------------------
	public void release()
	{
		if (_isoMain != null)
		{
			_isoMain.release();
		}
		_isoMain = null;
		if (_mc != null && _mc.parent != null)
		{
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

//-------------------------------------------------------------------------
/// <summary>
/// コントロール関数
/// </summary>
// ---------------------------------------------------------------------
	public void control()
	{
		// _bInput starts false with a count of 0, so until setInputMode(true) is called, control
		// replaces _pow with the interpolated value for the first period. Once the count reaches
		// its limit, _pow keeps its last value.
		if (!_bInput && _shortenCnt < ASutil.Calc15FrameRateTo(10))
		{
			_pow = Interpolate.GetF(0, ASutil.Calc15FrameRateTo(10), _startPow, 0, -_shortenPow, _shortenCnt);
			if (_pow < 0)
			{
				// A negative result is flipped to positive, so the gauge never goes below zero.
				_pow *= -1;
			}
			// The count moves forward by the frames that have passed, so it can jump past the
			// limit. The loop then stops.
			_shortenCnt += ASutil.GetProgressFrame();
		}
		// The value is scaled to a frame number and clamped to 0..100. Example: 1.3 gives 130,
		// which becomes 100, and -0.2 becomes 0.
		int perFrame = AScomp.toInt(_pow * 100);
		if (perFrame < 0)
		{
			perFrame = 0;
		}
		if (perFrame > 100)
		{
			perFrame = 100;
		}
		MovieClip mcGauge = _mc.getChildByName("gaugeSetMc") as MovieClip;
		mcGauge.gotoAndStop(perFrame);
	}
	
//-------------------------------------------------------------------------
/// <summary>
/// パワー更新
/// </summary>
// ---------------------------------------------------------------------
	public void updatePow(float pow)
	{
		// The value is not clamped here. control clamps it when it turns it into a frame.
		_pow = pow;
	}
	
//-------------------------------------------------------------------------
/// <summary>
/// 入場関数
/// </summary>
// ---------------------------------------------------------------------
	public void setIn()
	{
		_isoMain.startIn(null, false);
	}
	
//-------------------------------------------------------------------------
/// <summary>
/// 退場関数
/// </summary>
// ---------------------------------------------------------------------
	public void setOut()
	{
		_isoMain.startOut(null, false);
	}
}
