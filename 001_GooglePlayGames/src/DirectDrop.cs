/// <summary>
/// Computes a drop motion over _DROP_FRAME counted frames. The constructor copies the start point
/// and picks a random rotation: Random.value is in [0, 1], so (value - 0.5) * 20 lies between -10
/// and 10. control() adds elapsed frames, skip() jumps to the end and isEnd() reports when the
/// count reaches _DROP_FRAME. Each read of m_nextPt interpolates from the start toward (0, 0) into
/// one reused point, so later reads overwrite it, and m_rot moves from 0 to the chosen rotation.
/// </summary>
public class DirectDrop
{
	private static readonly int _DROP_FRAME	= ASutil.Calc15FrameRateTo(8);

	public AsPoint	m_nextPt	{ get{ _nextPt.x = Interpolate.GetF( 0, _DROP_FRAME,  m_prevPt.x,     0, -m_prevPt.x/4, m_count);
									   _nextPt.y = Interpolate.GetF( 0, _DROP_FRAME,  m_prevPt.y,     0,  m_prevPt.y/4, m_count);
									   return _nextPt;}
								private set{ _nextPt = value; } }
	public float	m_rot		{ get{ return Interpolate.GetF(0, _DROP_FRAME, 0,  _rot, 0, m_count); }
								private set{ _rot = value; } }

	private AsPoint	m_prevPt	{ get; set; }
	private int		m_count		{ get; set; }


	private AsPoint _nextPt;
	private float _rot;

	//------------------------------------------------------
	public DirectDrop( AsPoint prevPt )
	{
		m_prevPt = prevPt.clone();
		m_count = 0;
		m_rot = (UnityEngine.Random.value - 0.5f) * 20; 
		m_nextPt = new AsPoint();
	}
	public void release()
	{
	}

	public void control()
	{
		m_count += ASutil.GetProgressFrame();
	}

	public void skip()
	{
		m_count = _DROP_FRAME;
	}

	public bool isEnd()
	{
		return ( _DROP_FRAME <= m_count)? true : false;
	}
}
