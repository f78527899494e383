/*
 * Plays a clip through the "in", "stay" and "out" labels. It can leave the stay state by itself
 * after a set number of frames, or wait for playOut. _autoOutFrame starts at -1, meaning the clip
 * stays until told otherwise. Setting m_autoOutFrame turns on the timer, which control advances
 * only while the clip sits on "stay".
 */
using pumpkin.display;

public class EffectInStayOut : EffectOneMc
{
	public EffectInStayOut(
		DisplayObject mc ,
		DisplayObject parent ,
		AsPoint pos=null )
		: base( mc ,  parent , pos ,false )
	{
		//	表示時間無限
		_autoOutFrame = -1;
	}
	/// <summary>
	/// Any value of 0 or more turns on the automatic exit; -1 keeps the clip shown until playOut is
	/// called.
	/// </summary>
	public int m_autoOutFrame{ set { _autoOutFrame=value; }}
	//─────────────────────────────────────
	//	開始
	public void playIn()
	{
		if( _mcEffect != null )
		{
			ZnUtils.playLabel( _mcEffect , "in" );
			// Resetting the counter here makes every new entry wait the full stay time again.
			_animFrame = 0;
		}
	}
	//─────────────────────────────────────
	//	終了
	public void playOut()
	{
		if( _mcEffect != null )
		{
			ZnUtils.playLabel( _mcEffect , "out" );
			// Setting -1 stops control from calling playOut again on later frames.
			_autoOutFrame = -1;
		}
	}
	//─────────────────────────────────────
	//	いるかな？
	public bool isStay()
	{
		if( _mcEffect != null && _mcEffect.currentLabel == "stay" )
			return true;
		return false;
	}
	//─────────────────────────────────────
	public override void control()
	{
		if( !_bIgnorePause && 0 < _pauseCount ) return;			//ポーズ

		// Frames count only while the label is "stay", so the in-animation does not use up stay
		// time. With 90 and one progress frame per call, the exit starts on the 91st stay call.
		if( 0 <= _autoOutFrame && _mcEffect != null && _mcEffect.currentLabel == "stay" )
		{
			if( _animFrame < _autoOutFrame )
				_animFrame+=ASutil.GetProgressFrame();
			else
				playOut();
		}
	}
	protected int			_animFrame;
	protected int			_autoOutFrame;
}
