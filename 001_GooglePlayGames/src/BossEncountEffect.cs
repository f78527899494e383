/*
 * Moves the background manager's scale and offset over a fixed frame count. startEffect
 * interpolates from the stored original values toward scale 1.3 and the target offset over 30
 * frames. returnEffect replaces the original offset and runs the interpolation with its time
 * bounds reversed. Callers poll isMove, which stays true until the mode returns to none.
 */
using UnityEngine;

public class BossEncountEffect {
	public const int MOVE_NONE 			= 0;
	public const int MOVE_SCALE 		= 1;
	public const int MOVE_OFFSET 		= 2;
	public const int MOVE_SCALE_OFFSET 	= 3;
	public const int MOVE_RETURN 		= 4;

	public const float ACCELE_OFFSET 	= 300f;
	public const float SCALE 			= 0.3f;

	protected BGManager _bgManager;

	protected int _actionMode;
	protected float _originScale;
	protected float _originOffset;

	protected float _targetScale;	//演出中に拡大縮小する値
	protected float _targetOffset;			//演出用移動位置

	protected float _scale;
	protected float _offsetAccel;

	protected bool _returnFlag;				//演出用移動をリターンする演出

	protected bool _endFlag;				//演出終了

	protected int _count;
	protected int _frame;

	public BossEncountEffect(BGManager bgManager, int actionMode, float targetScale, float targetOffset ){
		_actionMode = actionMode;
		_bgManager = bgManager;
		_originScale = bgManager.m_scale;
		_originOffset = bgManager.m_offset;

		_targetScale = targetScale;
		_targetOffset = targetOffset;

		_scale = _originOffset;
		_offsetAccel = 0;

		// An acceleration is set only when there is a target offset.
		if(_targetOffset != 0){
			_offsetAccel = ACCELE_OFFSET;
		}
	}

	public void setOffsetAccel(float offset)
	{
		_offsetAccel = offset;
	}

	public bool m_bIdle{
		get{ return _actionMode == MOVE_NONE; }
	}

	public int changeAction{
		set{ _actionMode = value; }
	}

	//更新
	public void control()
	{
		switch (_actionMode){
		case MOVE_SCALE_OFFSET:
			_controlScaleAndOffset();
			break;
		case MOVE_RETURN:
			_controlReturn();
			break;
		}
	}

	public bool m_returnFlag
	{
		get{ return _returnFlag; }
		set{ _returnFlag = value; }
	}

	public bool m_endFlag
	{
		get{ return _endFlag; }
	}

	/// <summary>
	/// Becomes false once the running control reaches its frame count.
	/// </summary>
	public bool isMove(){
		return _actionMode != MOVE_NONE;
	}

	/// <summary>
	/// Must be called before control() does anything, since the mode starts as given to the
	/// constructor.
	/// </summary>
	public void startEffect()
	{
		_count = 0;
		_frame = 30;
		_actionMode = MOVE_SCALE_OFFSET;
	}

	protected void _controlScaleAndOffset() {
		_count += ASutil.GetProgressFrame();

		// The fourth argument is a quarter of the distance. For example, original scale 1.0 gives
		// (1.3−1.0)/4 = 0.075.
		_scale = Interpolate.GetF(0 ,_frame ,_originScale ,1.3f ,(1.3f-_originScale)/4 ,_count);
		float offsetY = Interpolate.GetF(0 ,_frame ,_originOffset ,_targetOffset ,(_targetOffset-_originOffset)/4 ,_count);
		_bgManager.setScaleAndOffset(_scale ,offsetY);

		// With two progress frames per call, 30 frames end after 15 calls.
		if ( _count >= _frame ) {
			_actionMode = MOVE_NONE;
		}
	}

	/// <summary>
	/// The given offset replaces _originOffset for the return interpolation.
	/// </summary>
	public void returnEffect(float offset){
		_originOffset = offset;
		_count = 0;
		_frame = 30;
		_actionMode = MOVE_RETURN;
	}

	protected void _controlReturn() {
		_count += ASutil.GetProgressFrame();

		// The time bounds are reversed (30 to 0) and the fourth argument is zero, unlike the
		// outward zoom.
		_scale = Interpolate.GetF(_frame ,0 ,_originScale ,1.3f ,0 ,_count);
		float offsetY = Interpolate.GetF(_frame ,0 ,_originOffset ,_targetOffset ,0 ,_count);
		_bgManager.setScaleAndOffset(_scale ,offsetY);

		if ( _count >= _frame ) {
			_actionMode = MOVE_NONE;
		}
	}
}
