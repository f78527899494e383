//=============================================================================
/**
 *	アウトブレイク失敗演出クラス.
 */
public	class	DirectQuestOutFailue : DirectBase
{
	//=========================================================================
	protected	CreatureManager	_creatureManager;
	/// <summary>
	/// Counts down from _FADE_COUNT. Alpha is its share of that total.
	/// </summary>
	protected	int				_count;
	
	//-------------------------------------------------------------------------
	/// フェードアウト時間.
	protected	static readonly int		_FADE_COUNT	= ASutil.CalcSecondToFrame( 0.5f );

	
	/**
	 *	Constructor.
	 */
	public	DirectQuestOutFailue( CreatureManager creatureManager )
	{
		_creatureManager = creatureManager;
		_count = _FADE_COUNT;
	}

	//-------------------------------------------------------------------------
	/// コントロール.
	protected override	void	_control()
	{
		if (_bEnd == false) {
			_count -= ASutil.GetProgressFrame();
			// The test is < 0, so a count of exactly 0 still gets one more fade tick at alpha 0
			// before the clips are hidden.
			if (_count < 0) {
				// フェード終了.
				_out();
				_bEnd = true;
			} else {
				// フェード中.
				_fade();
			}
		}
	}

	/// フェード用.
	protected	void	_fade()
	{
		// 全員フェードアウト.
		System.Collections.ArrayList aContena = _creatureManager.getCreatureList();
		// For example, if _FADE_COUNT were 30 and 15 frames remained, alpha would be 0.5.
		float alpha = (float)_count / (float)_FADE_COUNT;
		foreach (CreatureBase creature in aContena) {
			creature.getMc().alpha = alpha;
		}
		CreatureCarriage carriage = _creatureManager.getCarriage();
		carriage.m_shadowSpr.alpha = alpha;
		
		// その他.
		_creatureManager.m_battleParam.m_sprGround.alpha     = alpha;
		_creatureManager.m_battleParam.m_sprEffectBack.alpha  = alpha;
		_creatureManager.m_battleParam.m_sprEffect.alpha      = alpha;
		_creatureManager.m_battleParam.m_sprEffectFront.alpha = alpha;
	}
	
	/// 消してしまう.
	protected	void	_out()
	{
		System.Collections.ArrayList aContena = _creatureManager.getCreatureList();
		foreach (CreatureBase creature in aContena) {
			// At the end every creature clip and the carriage shadow are hidden instead of being
			// left at zero alpha.
			creature.getMc().visible = false;
		}
		CreatureCarriage carriage = _creatureManager.getCarriage();
		carriage.m_shadowSpr.visible = false;
	}
}
