/**
 * モンスター旧ホーム用アイコン.
 */
public class MonsterSyntheIcon : MonsterIconProf
{
	private pumpkin.display.MovieClip	_animeMc;
	/// <summary>
	/// Offset added to the layer position of the global origin to get the Y where the fall starts.
	/// </summary>
	private const float		_START_POS			= 100.0f;		// 落下開始位置のスタートY
	private static readonly int		_END_FRAME			= ASutil.Calc15FrameRateTo(8);				// 落下フレーム
	
	// 落下情報
	private float			_startPosY;				// スタート位置Y
	private float			_endPosY;				// 終了位置Y
	private bool			_bFall;					// 落下中か
	private int				_waitFrame = 0;			// 落下待機フレーム
	private int				_animFrame = 0;			// 落下アニメーション再生フレーム
	/// <summary>
	/// Drag phase set when a fall completes.
	/// </summary>
	private const int		DRAG_PHASE_RELEASE_FLOWED = _DRAG_PHASE_LANDING;	// 落下後の着地
	private bool			_bStamenCheck = false;
	
	private AsPoint			_reboundPower = new AsPoint(0,0);
	
	/// <summary>
	/// m_orgPos clones on both get and set, so callers never share this instance.
	/// </summary>
	private AsPoint			_orgPos;				// 元の表示座標
	
	public EffectManager m_effectManager{ get { return _effectManager; } }
	// エフェクト.
	protected MonsterSyntheEffectFbg _effect;
	
	/**
	 *  コンストラクタ.
	 */
	public MonsterSyntheIcon( ProfileMonster prof ) : base( prof )
	{
		_orgPos = new AsPoint();
		
		_bFall = false;
		
		// アイコンにLockアイコンを付ける
		_mcMonsIconProf.m_bEnableLockIcon = true;
	}

	/**
	 * 落下フェーズに入っているか.
	 */
	public bool m_bFall{ get { return _bFall; } }
	public bool m_bStamenCheck{get{return _bStamenCheck;}set{_bStamenCheck = value;}}
	
	/**
	 * 制御.
	 */
	public override void control()
	{
		base.control();
		
		_controlAnime();
		
		if( _bFall )
		{
			_controlFall();
		}
	}
	
	public float calcAttackDist(){
		// Scales the species' attack distance by current against initial draw scale; an attack
		// distance of 40 at draw scale 1.5 and initial scale 1 gives 60.
		float dist = _profMons.m_profSpecies.m_attackDist * (_mcMons.m_drawScale / _mcMons.m_initialScale);
		return dist;
	}
	
	/**
	 * アニメを付ける.
	 */
	public void addEffectMystify()
	{
		_addEffectMystify();
	}
	
	public MCMonster m_mcMons
	{
		get{ return _mcMonsIconProf; }
	}
	
	public AsPoint m_orgPos
	{
		get{ return _orgPos.clone(); }
		set{ _orgPos = value.clone(); }
	}
	
	/**
     * エフェクト開始.
     */
    public void startEffect(string swf, string name)
    {
        // 前のエフェクトを消す
        releaseEffect();

        // エフェクトを登録
        _effect = new MonsterSyntheEffectFbg(this, swf, name);
        // startEffect releases any earlier effect first, so at most one effect per icon is
        // registered with the manager.
        _effectManager.addEffect(_effect);
    }

    /**
     * エフェクトリリース.
     */
    public void releaseEffect()
    {
        if (_effect != null)
        {
            _effectManager.releaseEffect(_effect);
            _effect = null;
        }
    }
	
	public void setAnime( pumpkin.display.MovieClip animeMc )
	{
		_animeMc = animeMc;
	}
	
	public bool isAnime()
	{
		return _animeMc != null;
	}
	
	private void _controlAnime()
	{
		if( _animeMc != null )
		{
			// The monster follows the y position (negated into sky height) and scale of the
			// animation's monsterMc child every frame until the clip reaches its "end" label.
			_mcMons.m_skyHeight = -(_animeMc.getChildByName( "monsterMc" )).y;
			_mcMons.m_adjustScale = new AsPoint( (_animeMc.getChildByName( "monsterMc" )).scaleX, (_animeMc.getChildByName( "monsterMc" )).scaleY );
			
			if( AScomp.currentFrameLabel( _animeMc ) == "end" )
			{
				_animeMc = null;
			}
		}
	}

	public AsPoint m_reboundAccel
	{
		get { return _reboundPower; }
		set { _reboundPower = value; }
	}

	/**
	 * 落下の準備をします.
	 */
	public void setFall( int waitFrame) {
		_bFall = true;
		
		_animFrame = 0;
		_waitFrame = waitFrame;

		// The current position is recorded as both the original and the landing position before
		// the icon is moved to the start Y.
		m_orgPos = _pos;
		
		_endPosY = _pos.y;
		
		// 落下開始位置を上に設定
		_startPosY = globalToLayer( new AsPoint() ).y + _START_POS;
		
		// The icon moves to the start Y at once, so it stays there while the wait counts down.
		m_posY = _startPosY;
	}
	
	private void _controlFall()
	{
		// The wait counts down first, and the fall frames begin only once it reaches zero.
		_waitFrame -= ASutil.GetProgressFrame();
		if( _waitFrame > 0 )
		{
			return;
		}
		
		// The position is computed before the frame advances, so the first drawn fall frame uses
		// frame 0.
		m_posY = Interpolate.GetF( 0, _END_FRAME, _startPosY, _endPosY, -(_endPosY - _startPosY) / 4.0f, _animFrame );
		
		_animFrame += ASutil.GetProgressFrame();
		if( _animFrame > _END_FRAME )
		{
			// Evaluating at exactly _END_FRAME puts the icon on the curve's end value even if
			// _animFrame went past it.
			m_posY = Interpolate.GetF( 0, _END_FRAME, _startPosY, _endPosY, -(_endPosY - _startPosY) / 4.0f, _END_FRAME );
			_setDragPhase( DRAG_PHASE_RELEASE_FLOWED, false );
			
			// 落下時SE.
			AsSoundManager.getInstance().playSe ((int)SoundSetup.SE.STONE_FALL, 1.0f, 2, 0);
			_bFall = false;
		}
	}
}
