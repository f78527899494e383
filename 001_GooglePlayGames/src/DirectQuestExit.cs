/// <summary>
/// Exit walk that pauses briefly and then fades the ground, shadow and effect layers out while the
/// allies keep walking through _walk. When bScroll is false, the scroll speed is zeroed, the
/// carriage motion is set to 0, and the allies are put into direct mode and set to stand. Once
/// _waitCount runs out, alpha drops each tick. When it reaches 0 or below it is clamped to 0 and
/// _bEnd is set.
/// </summary>
public	class	DirectQuestExit : DirectQuestWalkAll {
	//-------------------------------------------------------------------------
	/**
	 *	コンストラクタ.
	 */
	public	DirectQuestExit( CreatureManager creatureManager, bool bScroll = true ) : base( creatureManager )
	{
		if (bScroll == false) {
			_creatureManager = creatureManager;
			_scrollSpeed = 0.0f;

			// 実質止める.
			CreatureCarriage carriage = _creatureManager.getCarriage();
			carriage.changeMotion( 0 );

			System.Collections.ArrayList aAlly = _creatureManager.getCreatures( CreatureBase.DIVISION_ALLY );
			foreach (BattleMonster mons in aAlly) {
				// _bDeadWalk is not set in this constructor, so its value comes from the base
				// class. Dead allies enter direct mode only when it is true.
				if ((_bDeadWalk) || (mons.m_bAlive)) {
					mons.setDirectMode( true );
				}

				MCMonster mc = mons.m_mcMons;
				mc.setMotion( "stay", false, false );
			}
		
			
		}

		// アルファを設定.
		_alpha = 1.0f;

		// 最後ちらっと止まらせる.
		_waitCount = ASutil.Calc15FrameRateTo(3);
	}

	private	float	_alpha;
	private	int		_waitCount;

	//-------------------------------------------------------------------------
	/**
	 *	コントロール.
	 */
	protected override	void	_control()
	{
		if (_bEnd == false) {
			// フェードアウト.
			if (_waitCount <= 0) {

				// キャラが足りないぶんフェードする.
				float rate = ASutil.Calc15FrameRateToFloat2( 1.0f / 5.0f );
				// Alpha drops by the converted rate times the elapsed frames. For example, at 0.2
				// per frame it goes from 1.0 to 0 in five frames.
				_alpha -= rate * ASutil.GetProgressFrame();
				
				if (_alpha <= 0.0f) {
					_bEnd = true;
					_alpha = 0.0f;
				}
				
				_creatureManager.m_battleParam.m_depthField.m_sprShadow.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprGround.alpha = _alpha;
				_creatureManager.m_battleParam.m_sprEffectBack.alpha  = _alpha;
				_creatureManager.m_battleParam.m_sprEffect.alpha      = _alpha;
				_creatureManager.m_battleParam.m_sprEffectFront.alpha = _alpha;
			} else {
				_waitCount -= ASutil.GetProgressFrame();
			}

			// AI状態切り替え.
			_walk( _scrollSpeed * ASutil.GetProgressFrame(), _alpha );
		}
	}
}
