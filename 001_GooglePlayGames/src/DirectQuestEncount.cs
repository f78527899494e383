/*
 * Shows a level-and-name caption over each listed monster after a delay, holds it, plays it out,
 * and then detaches it. The constructor stores each profile's unique id and creates one caption
 * clip stopped on "MonsLvName", filling both lists in the same order. start() loads the wait count
 * and enters the COUNT phase. _phaseCount fills the texts and attaches each clip to its monster's
 * caption sprite, then loads _STAY_COUNT. _phaseStay plays "_out" when that count runs down.
 * _phaseOut then removes finished clips each tick until none are left, and sets _bEnd.
 */
using pumpkin.display;
using pumpkin.text;

public class DirectQuestEncount : DirectBase {
	//=========================================================================
	/**
	 *	フェーズ番号.
	 */
	private	const	int		_PHASE_NONE	= 0;
	private	const	int		_PHASE_COUNT= 1;
	private	const	int		_PHASE_STAY	= 2;
	private	const	int		_PHASE_OUT	= 3;
	private	const	int		_PHASE_EXIT	= 4;

	//=========================================================================
	private	CreatureManager				_creatureManager;
	/// <summary>
	/// Unique ids, in the same order as the caption clips created for them in _aIcon.
	/// </summary>
	private	System.Collections.ArrayList	_aMonsterId;
	private	System.Collections.ArrayList	_aIcon;
	private	int							_count;
	private	int							_phase;
	private	int							_waitCount;

	//-------------------------------------------------------------------------
	/// プロフィールリストでコンストラクト.
	public	DirectQuestEncount( CreatureManager creatureManager, System.Collections.ArrayList aProfile, int waitCount = -1 )
	{
		_creatureManager = creatureManager;

		_aMonsterId = new System.Collections.ArrayList();
		_aIcon      = new System.Collections.ArrayList();
		_phase      = _PHASE_NONE;
		_waitCount	= waitCount;

		// A wait count of -1 (the default) selects _WAIT_COUNT.
		if (_waitCount == -1) {
			_waitCount = _WAIT_COUNT;
		}

		foreach (ProfileMonster prof in aProfile) {
			_aMonsterId.Add( prof.m_uniqId );

			MovieClip mc = ResourceManager.getInstance().createResource("StatusIconMc", "UserInterface/UI_ParadeMenu.swf");
			ZnUtils.StopLabel( mc, "MonsLvName" );
			_aIcon.Add( mc );
		}
	}

	//-------------------------------------------------------------------------
	private	static readonly	int		_WAIT_COUNT		= ASutil.Calc15FrameRateTo( 15 );	///< 遅延フレーム数.
	/// <summary>
	/// Frames the captions stay on screen between the "_in" and "_out" plays.
	/// </summary>
	private	static readonly	int		_STAY_COUNT		= ASutil.Calc15FrameRateTo( 30 );	///< 遅延フレーム数.
	
	//=========================================================================
	/**
	 *	開始.
	 */
	public override	void	start()
	{
		base.start();
		// Both timed phases count _count down by the elapsed frames and act once it reaches 0 or
		// below.
		_count = _waitCount;
		_phase = _PHASE_COUNT;
	}

	/**
	 *	コントロール.
	 */
	protected override void _control()
	{
		switch (_phase) {
		case _PHASE_COUNT:	_phaseCount();	break;
		case _PHASE_STAY:	_phaseStay();	break;
		case _PHASE_OUT:	_phaseOut();	break;
		}
	}
	
	private	void	_phaseCount()
	{
		_count -= ASutil.GetProgressFrame();
		if (_count <= 0) {
			for (int i = 0, count = _aMonsterId.Count;i < count;i ++) {
				MovieClip mcWin = _aIcon[i] as MovieClip;
				BattleMonster mons = _creatureManager.getMonster( AScomp.toInt( _aMonsterId[i] ) );
				// A monster that can no longer be found gets no text, and its clip is never
				// attached.
				if (mons != null) {

					// MON名表示.
					ZnUtils.playLabel( mcWin.getChildByName("MonsLvNameMc"), "_in" );
					string color = TextControl.createColorTag(0xffffff);
					// The white color tag is prepended to the level tag's existing text. The name
					// and level fields get the monster's nick and level.
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.LevelTagDt"),		color + (mcWin.getChildByName("MonsLvNameMc").getChildByName("LvAndName").getChildByName("LevelTagDt") as TextField).text );
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.nameTextMc.TextDt"),	color + mons.m_nick );
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.LvTextMc.TextDt"),	color + mons.m_status.m_level.ToString() );
					
					MCMonster mcMons = mons.m_mcMons;
					(mcMons.m_sprCaption as Sprite).addChild( mcWin );
					
					mons.m_bDispEncountName = true;
				}
			}
			// Reloads the counter for the hold and moves to the stay phase.
			_count = _STAY_COUNT;
			_phase = _PHASE_STAY;
		}
	}

	private	void	_phaseStay()
	{
		_count -= ASutil.GetProgressFrame();
		if (_count <= 0) {
			for (int i = 0, count = _aMonsterId.Count;i < count;i ++) {
				MovieClip mcWin = _aIcon[i] as MovieClip;
				// "_out" plays for every clip, including any that were never attached. For
				// monsters still found, the texts are set again and the clip is added to the
				// caption sprite again.
				ZnUtils.playLabel( mcWin.getChildByName("MonsLvNameMc"), "_out" );
				BattleMonster mons = _creatureManager.getMonster( AScomp.toInt( _aMonsterId[i] ) );
				if (mons != null) {
					string color = TextControl.createColorTag(0xffffff);
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.LevelTagDt"),		color + (mcWin.getChildByName("MonsLvNameMc").getChildByName("LvAndName").getChildByName("LevelTagDt") as TextField).text );
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.nameTextMc.TextDt"),	color + mons.m_nick );
					TextControl.setText( mcWin.getChildByTree("MonsLvNameMc.LvAndName.LvTextMc.TextDt"),	color + mons.m_status.m_level.ToString() );
					
					MCMonster mcMons = mons.m_mcMons;
					(mcMons.m_sprCaption as Sprite).addChild( mcWin );
					
					mons.m_bDispEncountName = true;
				}
			}
			_phase = _PHASE_OUT;
		}
	}

	private	void	_phaseOut()
	{
		// The clip list is rebuilt each tick from the clips that are still attached and not yet at
		// "_end".
		System.Collections.ArrayList aNext = new System.Collections.ArrayList();
		for (int i = 0, count = _aIcon.Count;i < count;i ++) {
			MovieClip mcWin = _aIcon[i] as MovieClip;

			// A clip is removed only once its out animation has reached "_end" and it has a
			// parent. A clip that was never attached is dropped from the list without removal.
			if ((mcWin.getChildByName("MonsLvNameMc") as MovieClip).currentLabel == "_end" && mcWin.parent != null) {
				mcWin.parent.removeChild( mcWin );

				BattleMonster mons = _creatureManager.getMonster( AScomp.toInt( _aMonsterId[i] ) );
				if (mons != null) {
					mons.m_bDispEncountName = false;
				}
			} else if (mcWin.parent != null) {
				aNext.Add( mcWin );
			}
		}
		_aIcon = aNext;

		// Finishes once no clips remain. With an empty profile list, that happens on the first
		// tick of this phase.
		if (_aIcon.Count == 0) {
			_bEnd = true;
			_phase = _PHASE_EXIT;
		}
	}
}
