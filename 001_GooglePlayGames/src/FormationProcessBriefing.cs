/*
 * Runs the formation screen for a briefing held in ProfileSystem's parade briefing info, which
 * _initialize reads once. _initialize sets up the title bar in one of three forms: event briefing,
 * boss briefing or plain parade. On decide, _stepFormationEnd moves into a chain of extra phases.
 * _setExtraPhase runs the one-time step for a phase and _controlExtra polls it each frame, going
 * from formation send to notice, then stamina check, then time check or the no-stamina and heal
 * windows, and finally done; boss targets pass through a boss check first. _checkNextProcess
 * stores the return process id in _nextProcess, which release and _stepFormationEnd later read.
 * _bClearBriefing decides whether release wipes the shared briefing data.
 */
using System;
using System.Collections;
using pumpkin.text;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

internal class FormationProcessBriefing : FormationProcessCarriage
{
	public FormationProcessBriefing()
	{
		// -1 matches no PHASE_EXTRA_* value, so the first _setExtraPhase call always passes the
		// same-phase guard.
		this._extraPhase = -1;
		// Release clears the shared briefing unless the back button turns this off, or it is
		// turned back on in _checkNextProcess.
		this._bClearBriefing = true;
		this._briefingNotice = null;
		this._commonWindow = null;
		this._staminaRecover = null;
		this._profile = null;
		this._dispTime = null;
		// Captured at construction so release can tell whether the screen was entered from process
		// 6.
		this._prevProcessId = ProcessMain.getInstance().m_prevProcessId;
		this._nextProcess = -1;
	}

	public override void release()
	{
		if (this._paradeRuleInOut != null)
		{
			this._paradeRuleInOut.release();
		}
		this._paradeRuleInOut = null;
		if (this._slayerView != null)
		{
			this._slayerView.release();
		}
		this._slayerView = null;
		if (this._dispTime != null)
		{
			this._dispTime.release();
		}
		this._dispTime = null;
		if (this._staminaRecover != null)
		{
			this._staminaRecover.release();
		}
		this._staminaRecover = null;
		if (this._commonWindow != null)
		{
			this._commonWindow.release();
		}
		this._commonWindow = null;
		if (this._costCounter != null)
		{
			this._costCounter.release();
		}
		this._costCounter = null;
		if (this._briefingNotice != null)
		{
			this._briefingNotice.release();
		}
		this._briefingNotice = null;
		// The shared briefing is cleared only while it still has the same info id as the one this
		// screen shows, so a briefing stored under a different info id is kept.
		if (this._bClearBriefing)
		{
			ProfileBriefing paradeBriefingInfo = ProfileSystem.getInstance().m_paradeBriefingInfo;
			if (this._profile.m_infoId == paradeBriefingInfo.m_infoId)
			{
				ProfileSystem.getInstance().clearParadeBriefingData();
			}
		}
		// Leaving with no next process recorded after coming from process 6 resets
		// AreaMap.mapInMode to 0.
		if (this._nextProcess == -1 && this._prevProcessId == 6)
		{
			AreaMap.mapInMode = 0;
		}
		base.release();
	}

	public override int m_processId
	{
		get
		{
			return 58;
		}
	}

	public override bool control()
	{
		// When the base reports false, the cost counter, notice and event timer are not advanced
		// that frame.
		if (!base.control())
		{
			return false;
		}
		if (this._costCounter != null)
		{
			this._costCounter.control();
		}
		if (this._briefingNotice != null)
		{
			this._briefingNotice.control();
		}
		this._updateEventTime();
		return true;
	}

	protected void _updateEventTime()
	{
		if (this._dispTime != null)
		{
			this._dispTime.updateTime();
		}
	}

	protected override void _initialize()
	{
		base._initialize();
		// Every later step reads this reference, so it must be set before any phase runs.
		this._profile = ProfileSystem.getInstance().m_paradeBriefingInfo;
		DebugUtil.assert(this._profile != null, "ブリーフィング情報がない - FormationProcessBriefing");
		MovieClip titleBarAnimMc = this._formationMc.getChildByName("titleBarAnimMc") as MovieClip;
		titleBarAnimMc.visible = true;
		TextControl.setText(titleBarAnimMc.getChildByTree("titleBarMc.titleMc.textDt"), this._profile.m_title, false, true, null);
		(titleBarAnimMc.getChildByTree("titleBarMc.questItemMc") as MovieClip).visible = false;
		(titleBarAnimMc.getChildByTree("titleBarMc.questEffecMc") as MovieClip).visible = false;
		(titleBarAnimMc.getChildByTree("titleBarMc.enemyTitleMc") as MovieClip).visible = false;
		MovieClip levelMc = titleBarAnimMc.getChildByTree("titleBarMc.levelMc") as MovieClip;
		ProfileEventBriefing profileEventBriefing = this._profile as ProfileEventBriefing;
		// Only an event briefing gets the ticket counter, the event time display, captions, the
		// parade rule panel and the slayer monster icons.
		if (profileEventBriefing != null)
		{
			ZnUtils.StopLabel(levelMc, "event");
			TextControl.setText(levelMc.getChildByTree("levelMc.levelDt") as TextField, profileEventBriefing.m_name, false, true, null);
			this._dispTime = new ParadeEventDispTime(profileEventBriefing.m_startTime, profileEventBriefing.m_endTime, levelMc);
			this._costCounter = new FestivalCostCounter(this._formationMc.getChildByTree("ticketNumMc.numMc.uNumMc"), this._formationMc.getChildByTree("ticketNumMc.numMc.dNumMc"), this._formationMc.getChildByTree("ticketNumMc.numMc.uNum3dMc"), this._formationMc.getChildByTree("ticketNumMc.numMc.dNum3dMc"), this._formationMc.getChildByTree("ticketNumMc.timeMc.textDt"), this._formationMc.getChildByTree("ticketNumMc.timeMc"), this._formationMc.getChildByTree("ticketNumMc.timeBgMc"));
			(this._formationMc.getChildByName("ticketNumMc") as MovieClip).visible = true;
			MovieClip captionSetMc = this._formationMc.getChildByName("captionSetMc") as MovieClip;
			// Only an exact empty string counts as no comment; both empty hides the whole caption
			// set.
			if (profileEventBriefing.m_partyComment == string.Empty && profileEventBriefing.m_enemyComment == string.Empty)
			{
				captionSetMc.visible = false;
			}
			else
			{
				captionSetMc.visible = true;
				// With both comments, the "two" layout puts the party comment in caption2Mc and
				// the enemy comment in caption1Mc, each with its own color tag and title message.
				if (profileEventBriefing.m_partyComment != string.Empty && profileEventBriefing.m_enemyComment != string.Empty)
				{
					ZnUtils.StopLabel(captionSetMc, "two");
					this._setCommnet(captionSetMc.getChildByName("caption2Mc") as MovieClip, TextControl.createColorTag(43775u) + MessageManager.getInstance().getMessage(1869), profileEventBriefing.m_partyComment);
					this._setCommnet(captionSetMc.getChildByName("caption1Mc") as MovieClip, TextControl.createColorTag(16711680u) + MessageManager.getInstance().getMessage(1868), profileEventBriefing.m_enemyComment);
				}
				else
				{
					// With one comment, the "one" layout uses caption1Mc and takes the color and
					// title of whichever side is set. For example, an empty party comment and
					// enemy comment "X" give color 16711680u, message 1868 and text "X".
					ZnUtils.StopLabel(captionSetMc, "one");
					string comment = (profileEventBriefing.m_partyComment != string.Empty) ? profileEventBriefing.m_partyComment : profileEventBriefing.m_enemyComment;
					uint color = (profileEventBriefing.m_partyComment != string.Empty) ? 43775u : 16711680u;
					int num = (profileEventBriefing.m_partyComment != string.Empty) ? 1869 : 1868;
					this._setCommnet(captionSetMc.getChildByName("caption1Mc") as MovieClip, TextControl.createColorTag(color) + MessageManager.getInstance().getMessage(num), comment);
				}
			}
			this._paradeRuleInOut = new ParadeRuleInOut(this._formationMc.getChildByName("parardeRuleMc") as MovieClip, profileEventBriefing.m_paradeRule);
			// The rule panel starts its in-animation during setup, before the title bar plays
			// "in".
			this._paradeRuleInOut.startIn();
			this._slayerView = new SlayerMonsterIconView(this._formationMc.getChildByName("bonusMonsterMc") as MovieClip, profileEventBriefing.m_slayerMonster);
		}
		else if (this._profile.m_bossData != null)
		{
			(titleBarAnimMc.getChildByTree("titleBarMc.enemyTitleMc") as MovieClip).visible = true;
			ZnUtils.StopLabel(levelMc, "enemy");
			TextControl.setIdText(levelMc.getChildByTree("levelMc.levelDt") as TextField, 1848, false, true);
			TextControl.setText(levelMc.getChildByTree("enemyNameMc.textDt"), this._profile.m_bossData.m_bossName, false, true, null);
		}
		else
		{
			// Plain parade shows the level stars; when both m_DeliveryHunt and m_huntData are set,
			// only the quest item marker is shown.
			ZnUtils.StopLabel(levelMc, "parade");
			TextControl.setIdText(levelMc.getChildByTree("titleMc.textDt") as TextField, 1847, false, true);
			ParadeBriefing.setLevelStar(levelMc, this._profile.m_level);
			if (this._profile.m_DeliveryHunt != null)
			{
				(titleBarAnimMc.getChildByTree("titleBarMc.questItemMc") as MovieClip).visible = true;
			}
			else if (this._profile.m_huntData != null)
			{
				(titleBarAnimMc.getChildByTree("titleBarMc.questEffecMc") as MovieClip).visible = true;
			}
		}
		ZnUtils.playLabel(titleBarAnimMc, "in");
	}

	private void _setCommnet(MovieClip mc, string title, string comment)
	{
		// "[br]" in the comment text becomes a line break before display.
		comment = comment.Replace("[br]", "\n");
		TextControl.setText(mc.getChildByTree("titleMc.textDt"), title, false, true, null);
		TextControl.setText(mc.getChildByTree("textMc.textDt"), comment, false, true, null);
	}

	protected override void _cbBackBtn(ButtonBase button, AsPoint pt)
	{
		// Set before the base handler runs so that _checkNextProcess and release treat this as a
		// back move that keeps the briefing.
		this._bClearBriefing = false;
		base._cbBackBtn(button, pt);
	}

	protected override int _checkNextProcess(bool bDecide)
	{
		// Recorded before the base call; _stepFormationEnd, release and the event boss list all
		// read this value.
		this._nextProcess = ProcessMain.getInstance().getReturnProecessId();
		int num = base._checkNextProcess(bDecide);
		ProfileEventBriefing profileEventBriefing = this._profile as ProfileEventBriefing;
		// Decide picks the target from the briefing kind: an event with m_paradeType 1 goes to 56
		// and other events to 57, a boss goes to 31 and a plain parade to 7.
		if (bDecide)
		{
			if (profileEventBriefing != null)
			{
				if (profileEventBriefing.m_paradeType == 1)
				{
					num = 56;
				}
				else
				{
					num = 57;
				}
				EventListBossBattle.setNextProcessId(this._nextProcess);
			}
			else if (this._profile.m_bossData != null)
			{
				num = 31;
			}
			else
			{
				num = 7;
			}
			AreaMap.bReturnScroll = false;
		}
		else if (!this._bClearBriefing)
		{
			// Backing out to 6 keeps the briefing for an event and goes to 100 instead. A
			// non-event turns clearing back on and goes to 6. Any other return id except 100 keeps
			// the base result.
			if (this._nextProcess == 6)
			{
				if (profileEventBriefing != null)
				{
					num = 100;
				}
				else
				{
					this._bClearBriefing = true;
					num = 6;
				}
			}
			else if (this._nextProcess == 100)
			{
				num = 100;
			}
		}
		return num;
	}

	protected override void _stepStart()
	{
		base._stepStart();
		TextControl.setIdText(this._formationMc.getChildByTree("fix_btn.textMc.textDt"), 1865, false, true);
	}

	protected override void _stepSelectExit()
	{
		// The exit confirmation uses message 222 and no close callback.
		string title = MessageManager.getInstance().getMessage(222);
		this._openCharaWnd(title, 1, null);
	}

	/// <summary>
	/// _nextProcess is the value set by _checkNextProcess; boss battles start with the boss check,
	/// and every target except the battle journey starts with the formation send.
	/// </summary>
	protected override void _stepFormationEnd()
	{
		if (this._nextProcess == ProcessBase.PROCESS_ID_BOSS_BATTLE)
		{
			this._firstExtraPhase = PHASE_EXTRA_BOSS_CEHCK;
			this._step(PHASE_EXTRA);
			return;
		}
		if (this._nextProcess != ProcessBase.PROCESS_ID_BATTLE_JOURNEY)
		{
			this._firstExtraPhase = PHASE_EXTRA_FORMATION_SEND;
			this._step(PHASE_EXTRA);
			return;
		}
		// Only the battle journey target skips the extra phases and ends the formation the base
		// way.
		base._stepFormationEnd();
	}

	protected override void _stepExtra()
	{
		this._setExtraPhase(this._firstExtraPhase);
	}

	protected void _setExtraPhase(int phase)
	{
		// Asking for the current phase again does nothing, so each step method runs once per phase
		// change.
		if (this._extraPhase == phase)
		{
			return;
		}
		this._extraPhase = phase;
		switch (phase)
		{
		case PHASE_EXTRA_FORMATION_SEND:
			this._stepExtraFormationSend();
			break;
		case PHASE_EXTRA_NOTICE:
			this._stepExtraNotice();
			break;
		case PHASE_EXTRA_STAMINA_CHECK:
			this._stepExtraStaminaCheck();
			break;
		case PHASE_EXTRA_NO_STAMINA:
			this._stepExtraNoStamina();
			break;
		case PHASE_EXTRA_HEAL_STAMINA:
			this._stepExtraHealStamina();
			break;
		case PHASE_EXTRA_CHECK_TIME:
			this._stepExtraCheckTime();
			break;
		case PHASE_EXTRA_DONE:
			this._stepExtraDone();
			break;
		case PHASE_EXTRA_BOSS_CEHCK:
			this._stepExtraBossCheck();
			break;
		}
	}

	protected override void _controlExtra()
	{
		// Only phases that wait on a window get per-frame work; the network phases advance from
		// their callbacks.
		switch (this._extraPhase)
		{
		case PHASE_EXTRA_NOTICE:
			this._controlExtraNotice();
			break;
		case PHASE_EXTRA_NO_STAMINA:
			this._controlExtraNoStamina();
			break;
		case PHASE_EXTRA_HEAL_STAMINA:
			this._controlExtraHealStamina();
			break;
		case PHASE_EXTRA_CHECK_TIME:
			this._controlExtraCheckTime();
			break;
		}
	}

	protected void _stepExtraFormationSend()
	{
		this._setParam();
		// The formation is saved on the server first; the reply is not inspected before the notice
		// phase.
		NetMediator.getInstance().request(new NetTaskFormationSend(new ZnCallback.NetResultCallback(this._cbReceiveExtraFormationSend)));
	}

	protected void _cbReceiveExtraFormationSend(NetResult rsult)
	{
		this._setExtraPhase(PHASE_EXTRA_NOTICE);
	}

	protected void _stepExtraNotice()
	{
		// The notice window is shown only when the shared notice text is non-empty; it is created
		// once and reopened on later passes.
		if (ProfileSystem.getInstance().m_paradeBriefingNotice != string.Empty)
		{
			if (this._briefingNotice == null)
			{
				this._briefingNotice = new ParadeBriefingNotice(ProfileSystem.getInstance().m_paradeBriefingNotice);
			}
			this._briefingNotice.open();
			return;
		}
		this._setExtraPhase(PHASE_EXTRA_STAMINA_CHECK);
	}

	protected void _controlExtraNotice()
	{
		// Yes moves on to the stamina check; any other answer restarts the formation step.
		if (this._briefingNotice != null && this._briefingNotice.isbEnd())
		{
			if (this._briefingNotice.m_bYes)
			{
				this._setExtraPhase(PHASE_EXTRA_STAMINA_CHECK);
				return;
			}
			this._stepRestart();
		}
	}

	protected void _stepExtraStaminaCheck()
	{
		// Stamina equal to the cost is enough; for example, m_move 10 and m_stamina 10 pass.
		// Stamina is deducted only after a successful time check, not on the direct path to done.
		if (ProfileSystem.m_profileUser.m_move >= this._profile.m_stamina)
		{
			if (this._profile.m_bCheck)
			{
				this._setExtraPhase(PHASE_EXTRA_CHECK_TIME);
				return;
			}
			this._setExtraPhase(PHASE_EXTRA_DONE);
			return;
		}
		else
		{
			this._setExtraPhase(PHASE_EXTRA_NO_STAMINA);
		}
	}

	protected void _stepExtraNoStamina()
	{
		// The window stays alive while _controlExtraNoStamina pumps it, until _cbNoStamina reads
		// the answer and releases it.
		this._commonWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addTitle(1855).addTexts(new int[]
		{
			1856
		}).addYesNoButton(1860, 1861).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this._cbNoStamina)));
	}

	protected void _controlExtraNoStamina()
	{
		this._commonWindow.control();
	}

	protected void _cbNoStamina(WindowYesNoWindow window)
	{
		// The answer is read before the window is released in the same callback.
		if (this._commonWindow.m_bWasYes)
		{
			this._setExtraPhase(PHASE_EXTRA_HEAL_STAMINA);
		}
		else
		{
			this._stepRestart();
		}
		this._commonWindow.release();
		this._commonWindow = null;
	}

	protected void _stepExtraHealStamina()
	{
		// The completion callback does nothing; the end is detected by polling m_bEnd in
		// _controlExtraHealStamina.
		this._staminaRecover = new GemRequestStaminaRecover(new ZnCallback.DefaultCallback(this._cbEndStaminaRecover));
	}

	protected void _controlExtraHealStamina()
	{
		this._staminaRecover.control();
		// After recovery the formation step restarts whatever the outcome, so the player must
		// decide again.
		if (this._staminaRecover.m_bEnd)
		{
			this._staminaRecover.release();
			this._staminaRecover = null;
			this._stepRestart();
		}
	}

	protected void _cbEndStaminaRecover()
	{
	}

	protected void _stepExtraCheckTime()
	{
		NetMediator.getInstance().request(new NetTaskEventListCheckTime(new ZnCallback.NetResultCallback(this._cbNetCheckTime), this._profile as ProfileEventBriefing));
	}

	/// <summary>
	/// Nothing to poll; _cbNetCheckTime advances the phase when the reply arrives.
	/// </summary>
	protected void _controlExtraCheckTime()
	{
	}

	protected void _cbNetCheckTime(NetResult cevent)
	{
		// Result 0 deducts stamina locally and finishes; for example, m_move 30 with cost 10
		// leaves 20.
		if (AScomp.toInt(cevent.data["result"]) == 0)
		{
			ProfileSystem.m_profileUser.m_move -= this._profile.m_stamina;
			this._setExtraPhase(PHASE_EXTRA_DONE);
			return;
		}
		// Any other result shows an error window with only a close button.
		this._commonWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addTitle(1884).addTexts(new int[]
		{
			1885
		}).addCloseButton(1861).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this._cbCloseCheckTimeError)));
	}

	/// <summary>
	/// On a time error the player is sent back as if cancelling, through the stage-out phase.
	/// </summary>
	protected void _cbCloseCheckTimeError(WindowYesNoWindow window)
	{
		this._commonWindow.release();
		this._commonWindow = null;
		// _bClearBriefing is normally still true here, so only the base result is used as the back
		// target.
		this._nextProcess = this._checkNextProcess(false);
		this._step(PHASE_STAGE_OUT);
	}

	/// <summary>
	/// The briefing is saved to the user profile for the battle, and each placed monster gets the
	/// attack motion before the decide animation.
	/// </summary>
	protected void _stepExtraDone()
	{
		ProfileSystem.m_profileUser.m_briefing = this._profile;
		foreach (MonsterFormation monsterFormation in this._formationDrag.m_aArrangement)
		{
			monsterFormation.setMotion("attack", false, false);
			monsterFormation.m_shadowLayer = this._mcDishShadow;
		}
		this._step(PHASE_DECIDE_ANIME);
	}

	protected void _stepExtraBossCheck()
	{
		// The server checks the boss by its map boss id and the user's destination base id.
		Hashtable hashtable = new Hashtable();
		hashtable["bossId"] = this._profile.m_bossData.m_MapBossId;
		hashtable["toId"] = ProfileSystem.m_profileUser.m_toBaseId;
		NetMediator.getInstance().request(new NetTaskBossCheck(new ZnCallback.NetResultCallback(this._cbRecieveBossCheck), hashtable));
	}

	protected void _cbRecieveBossCheck(NetResult res)
	{
		// A true status ends the formation the base way, skipping the formation send extra phase.
		if (Convert.ToBoolean(res.data["status"]))
		{
			base._stepFormationEnd();
			return;
		}
		// A failed check with too little stamina goes to the no-stamina window rather than the
		// boss error.
		if (ProfileSystem.m_profileUser.m_move < this._profile.m_stamina)
		{
			this._setExtraPhase(PHASE_EXTRA_NO_STAMINA);
			return;
		}
		string title = MessageManager.getInstance().getMessage(1118);
		this._openCharaWnd(title, 1, new ZnCallback.CharWndCallback(this._cbBossErrorMessage));
	}

	protected void _cbBossErrorMessage(CharaWnd a)
	{
		// Button 0 drops the boss data, so _checkNextProcess(true) now picks the event or parade
		// target, and the flow returns to the formation send phase.
		if (a.selectedBtnId == 0)
		{
			this._profile.clearBossData();
			this._nextProcess = this._checkNextProcess(true);
			this._step(PHASE_FORMATION_SEND);
			return;
		}
		this._nextProcess = this._checkNextProcess(false);
		this._step(PHASE_STAGE_OUT);
	}

	/// <summary>
	/// Sub-phase ids held in _extraPhase while the base process is in PHASE_EXTRA.
	/// </summary>
	protected const int PHASE_EXTRA_FORMATION_SEND = 25;

	protected const int PHASE_EXTRA_NOTICE = 26;

	protected const int PHASE_EXTRA_STAMINA_CHECK = 27;

	protected const int PHASE_EXTRA_NO_STAMINA = 28;

	protected const int PHASE_EXTRA_HEAL_STAMINA = 29;

	protected const int PHASE_EXTRA_CHECK_TIME = 30;

	protected const int PHASE_EXTRA_DONE = 31;

	protected const int PHASE_EXTRA_BOSS_CEHCK = 34;

	protected int _extraPhase;

	protected FestivalCostCounter _costCounter;

	protected bool _bClearBriefing;

	protected ParadeBriefingNotice _briefingNotice;

	protected WindowYesNoWindow _commonWindow;

	protected GemRequestStaminaRecover _staminaRecover;

	protected ProfileBriefing _profile;

	protected ParadeEventDispTime _dispTime;

	protected int _prevProcessId;

	protected ParadeRuleInOut _paradeRuleInOut;

	protected SlayerMonsterIconView _slayerView;

	/// <summary>
	/// Chosen by _stepFormationEnd and applied when the extra phase starts.
	/// </summary>
	protected int _firstExtraPhase;
}
