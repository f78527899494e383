/*
 * Plays the caravan level-up part of the battle result screen as a phase state machine. _step
 * switches the phase and runs that phase's one-time _changeX setup, while Control, called each
 * frame, runs the current phase's _controlX and ticks the level number and ticket display. The
 * constructor draws the starting values and parks in STEP_NONE until start(). From there the exp
 * bar fills level by level through STEP_EXP and STEP_LVUP, waits for the nested DirectEventTicket
 * queue, hands the result to the user profile, and runs an optional event script and the new title
 * popup before ending in STEP_DESTROY_WAIT. The thresholds in the shared journey result's
 * m_aCarriageExp drive every bar and remaining-exp figure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// 戦闘リザルトのキャラバンレベルアップ演出.
/// </summary>
public class BattleResultCarriageLvup : MovieClip
{
	/// <summary>
	/// Phase ids used by _step and Control; STEP_EVENT_TURN has no handler in either, so that phase
	/// idles until _cbEndTurnEventScript moves on.
	/// </summary>
	protected const int STEP_NONE = 0;
	protected const int STEP_INIT = 1;
	protected const int STEP_START = 2;
	protected const int STEP_EXP = 3;
	protected const int STEP_LVUP = 4;
	protected const int STEP_RESULT_WAIT = 5;
	protected const int STEP_RESULT = 6;
	protected const int STEP_EVENT_TURN = 7;
	protected const int STEP_MAIN = 8;
	protected const int STEP_NEW_TITLE = 10;
	protected const int STEP_DESTROY_WAIT = 11;

	/// <summary>
	/// Used in the acceleration formula; _changeExp and _controlExp use the same 60 as a literal
	/// for a full-level fill.
	/// </summary>
	protected const int _EXP_ANIME = 60;

	protected int _phase;
	protected MovieClip _lvupMc;
	/// <summary>
	/// Index into m_aCarriageExp of the level the bar is filling, which also equals the number of
	/// level-ups shown so far.
	/// </summary>
	protected int _carriageLevelIdx;
	protected MovieClip _addExpMc;
	protected MCNumeric _numExp;
	protected MCNumeric _numLevel;
	protected MCNumeric _numLevelUpAnm;
	/// <summary>
	/// Empty while below the level cap; otherwise holds a color tag that prefixes status values and
	/// makes later code treat the user as capped.
	/// </summary>
	protected string _lvCapText;
	protected MovieClip _expBarMc;
	/// <summary>
	/// _paramNow is exp already inside the current level; _paramEnd is the target measured from
	/// that level's start, may exceed one level, and shrinks at each level-up.
	/// </summary>
	protected int _paramNow;
	protected int _paramEnd;
	/// <summary>
	/// Bar scale of the final level, which Skip applies directly.
	/// </summary>
	protected float _paramBarEnd;
	protected int _paramMaxNum;
	protected float _paramRate;
	/// <summary>
	/// Set once the level-up jingle has played, so Skip does not play it again.
	/// </summary>
	protected bool _bMe;
	/// <summary>
	/// Frame countdown shared by the exp fill, the level-up pause and the pause before the result
	/// event check.
	/// </summary>
	protected int _waitCount;
	protected DirectEventTicket _directEventTicket;
	private bool _bLimitDisp;

	/// <summary>
	/// Builds the whole initial display at once through STEP_INIT, which ends by setting STEP_NONE;
	/// nothing animates until start().
	/// </summary>
	public BattleResultCarriageLvup(MovieClip lvupMc)
	{
		_lvupMc = lvupMc;
		_addExpMc = null;
		_carriageLevelIdx = 0;
		_paramBarEnd = 0f;
		_paramNow = 0;
		_bMe = false;
		_waitCount = 0;
		_lvCapText = string.Empty;
		_bLimitDisp = false;
		_step(STEP_INIT);
	}

	/// <summary>
	/// _lvupMc is dereferenced first and nulled last, so this can run only once and only after
	/// construction.
	/// </summary>
	public void release()
	{
		(_lvupMc.getChildByName("exp_pos") as DisplayObjectContainer).removeChild(_addExpMc);
		if (_numExp != null)
		{
			_numExp.ResetAnimation();
		}
		if (_numLevel != null)
		{
			_numLevel.ResetAnimation();
		}
		if (_directEventTicket != null)
		{
			_directEventTicket.release();
		}
		_numExp = null;
		_numLevel = null;
		_lvupMc = null;
	}

	public void start()
	{
		_step(STEP_START);
	}

	/// <summary>
	/// True from start() onward, since every later phase has a larger id.
	/// </summary>
	public bool isAlreadyStarted()
	{
		return _phase >= STEP_START;
	}

	/// <summary>
	/// Read straight from the journey result, so it does not depend on how far the animation has
	/// run.
	/// </summary>
	public bool isLevelup()
	{
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
		return journeyResult.m_carriageLevel > 0;
	}

	/// <summary>
	/// Runs the entry handler only on a real change. Handlers may call _step themselves, so one
	/// call can chain phases; start() passes through START into EXP in a single call.
	/// </summary>
	protected void _step(int phase)
	{
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;
		switch (phase)
		{
		case STEP_INIT:
			_changeInit();
			break;
		case STEP_START:
			_changeStart();
			break;
		case STEP_EXP:
			_changeExp();
			break;
		case STEP_LVUP:
			_changeLvup();
			break;
		case STEP_RESULT_WAIT:
			_changeResultWait();
			break;
		case STEP_RESULT:
			_changeResult();
			break;
		case STEP_MAIN:
			_changeMain();
			break;
		case STEP_NEW_TITLE:
			_changeNewTitle();
			break;
		}
	}

	/// <summary>
	/// Returns false only at STEP_DESTROY_WAIT, and in that case the level number and ticket queue
	/// are not ticked.
	/// </summary>
	public bool Control()
	{
		switch (_phase)
		{
		case STEP_INIT:
			_controlInit();
			break;
		case STEP_START:
			_controlStart();
			break;
		case STEP_EXP:
			_controlExp();
			break;
		case STEP_LVUP:
			_controlLvup();
			break;
		case STEP_RESULT_WAIT:
			_controlResultWait();
			break;
		case STEP_RESULT:
			_controlResult();
			break;
		case STEP_MAIN:
			_controlMain();
			break;
		case STEP_NEW_TITLE:
			_controlNewTitle();
			break;
		case STEP_DESTROY_WAIT:
			return false;
		}
		if (_numLevel != null)
		{
			_numLevel.control();
		}
		if (_directEventTicket != null)
		{
			_directEventTicket.control();
		}
		return true;
	}

	/// <summary>
	/// Refused, returning false, outside the exp fill; otherwise jumps everything to its final
	/// state.
	/// </summary>
	public bool Skip()
	{
		if (_phase != STEP_EXP)
		{
			return false;
		}

		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
		// Shows the final level at once, for example level 12 plus 2 gained shows 14.
		_updateCarriageLv(ProfileSystem.m_profileUser.m_level + journeyResult.m_carriageLevel);
		if (journeyResult.m_carriageLevel > 0)
		{
			// Stops the banner on its stay label instead of playing the intro; the count shows the
			// total levels gained.
			ZnUtils.StopLabel(_lvupMc.getChildByName("levelupAnime"), "stay");
			if (journeyResult.m_carriageLevel > 0)
			{
				if (_numLevelUpAnm == null)
				{
					(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = true;
					_numLevelUpAnm = new MCNumeric(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip, journeyResult.m_carriageLevel, false, 2, null);
				}
				else
				{
					_numLevelUpAnm.SetNumeric(journeyResult.m_carriageLevel, null, -1);
				}
			}
			// The jingle and a 75-frame pause are added only if no level-up played them;
			// _controlResult waits out this count.
			if (!_bMe)
			{
				AsSoundManager.getInstance().playMe(10, 1f, false, false);
				_waitCount = 75;
			}
		}
		ArrayList carriageExp = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		_expBarMc.scaleX = _paramBarEnd;
		// Remaining exp to the last threshold; with the example in _changeInit, 350 - (150 + 120)
		// = 80.
		new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), AScomp.toInt(carriageExp[carriageExp.Count - 1]) - (ProfileSystem.m_profileUser.m_exp + journeyResult.m_exp), false, 0, null);
		AsSoundManager.getInstance().stopSe(49);
		_dispNextLimit();
		_directEventTicket.skip();
		// Goes to STEP_RESULT directly, bypassing the wait on the ticket queue that skip() has
		// just advanced.
		_step(STEP_RESULT);
		return true;
	}

	protected void _changeInit()
	{
		// A user already at max level gets the cap color tag here, so every status value below is
		// drawn with it.
		if (ProfileSystem.m_profileUser.m_level >= ProfileSystem.m_profileUser.m_levelMax)
		{
			_lvCapText = TextControl.createColorTag(16770560u);
		}
		if (_lvCapText == string.Empty)
		{
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.textDt"), MessageManager.getInstance().getMessage(717), false, true, null);
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.nextDt"), MessageManager.getInstance().getMessage(718), false, true, null);
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.colon"), "：", false, true, null);
			new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), 0, false, 0, null);
		}
		else
		{
			_levelCapNextExp();
		}

		ProfileUser user = ProfileSystem.m_profileUser;
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;

		_lvupMc.getChildByName("caravanLvMc").visible = true;
		_numLevel = new MCNumeric(_lvupMc.getChildByName("caravanLvMc"), 0, false, 0, null);
		_numLevel.ResetAnimation();
		_updateCarriageLv(user.m_level);

		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.textDt"), MessageManager.getInstance().getMessage(719), false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.prevDt"), _lvCapText + AScomp.toString(user.m_costMax), false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.allowDt"), string.Empty, false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.nextDt"), string.Empty, false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.colon"), "：", false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.textDt"), MessageManager.getInstance().getMessage(720), false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.prevDt"), _lvCapText + AScomp.toString(user.m_limitMove - journeyResult.m_carriageLimitMove), false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.allowDt"), string.Empty, false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.nextDt"), string.Empty, false, true, null);
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.colon"), "：", false, true, null);

		ArrayList carriageExp = journeyResult.m_aCarriageExp;
		_expBarMc = _lvupMc.getChildByTree("expBarMc.barMc") as MovieClip;
		// Example: thresholds [100, 200, 350], user exp 150, 120 gained gives _paramNow 50 and
		// _paramEnd 170; the last level needs 350 - 200 = 150 and gets 270 - 200 = 70, so
		// _paramBarEnd = 70 / 150 ≈ 0.47.
		_paramNow = user.m_exp - AScomp.toInt(carriageExp[0]);
		_paramEnd = _paramNow + journeyResult.m_exp;
		int lastLevelExp = AScomp.toInt(carriageExp[carriageExp.Count - 1]) - AScomp.toInt(carriageExp[carriageExp.Count - 2]);
		int lastLevelGain = user.m_exp + journeyResult.m_exp - AScomp.toInt(carriageExp[carriageExp.Count - 2]);
		_paramBarEnd = _calcDivPersent(lastLevelGain, lastLevelExp);

		// Floating gained-exp number, attached under exp_pos here and removed in release.
		_addExpMc = ResourceManager.getInstance().createResource("ExpNumMc", "UserInterface/UI_ParadeMenu.swf");
		_numExp = new MCNumeric(_addExpMc.getChildByName("ExpNam"), 0, true, 0, null);
		_numExp.SetShowZero(2);
		_numExp.SetNumeric(journeyResult.m_exp, null, -1);
		(_lvupMc.getChildByName("exp_pos") as DisplayObjectContainer).addChild(_addExpMc);

		ZnUtils.StopLabel(_lvupMc.getChildByName("levelupAnime"), "stop");
		(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = false;

		// Tickets start at the current stamina over the move limit minus this result's increase.
		_directEventTicket = new DirectEventTicket(_lvupMc.getChildByTree("iveNumMc") as MovieClip, journeyResult.m_stamina, ProfileSystem.m_profileUser.m_limitMove - journeyResult.m_carriageLimitMove);

		// In the example, level 0 needs 100, so next exp shows 100 - 50 = 50 and the bar starts at
		// 50 / 100 = 0.5.
		int levelExp = AScomp.toInt(carriageExp[_carriageLevelIdx + 1]) - AScomp.toInt(carriageExp[_carriageLevelIdx]);
		if (_lvCapText == string.Empty)
		{
			new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), levelExp - _paramNow, false, 0, null);
		}

		ProfileJourneyResult result = ProfileSystem.m_profileJourneyResult;
		int firstLevelExp = AScomp.toInt(result.m_aCarriageExp[1]) - AScomp.toInt(result.m_aCarriageExp[0]);
		_expBarMc.scaleX = _calcDivPersent(_paramNow, firstLevelExp);
		// Control has no case for STEP_NONE, so the screen idles here until start().
		_step(STEP_NONE);
	}

	protected void _controlInit()
	{
	}

	/// <summary>
	/// Switches the next-exp area to its levelCap label and writes the cap message with the color
	/// tag in front.
	/// </summary>
	protected void _levelCapNextExp()
	{
		MovieClip nextExpMc = _lvupMc.getChildByName("caravanNextExp") as MovieClip;
		if (_lvCapText == string.Empty)
		{
			TextControl.setText(nextExpMc.getChildByTree("num.numMc.numDt"), string.Empty, false, true, null);
			TextControl.setText(nextExpMc.getChildByName("textDt"), string.Empty, false, true, null);
			TextControl.setText(nextExpMc.getChildByName("nextDt"), string.Empty, false, true, null);
			TextControl.setText(nextExpMc.getChildByName("colon"), string.Empty, false, true, null);
		}
		ZnUtils.StopLabel(nextExpMc, "levelCap");
		TextControl.setText(nextExpMc.getChildByName("levelCapTextDt"), _lvCapText + MessageManager.getInstance().getMessage(1200), false, true, null);
	}

	protected void _changeStart()
	{
		_step(STEP_EXP);
	}

	protected void _controlStart()
	{
	}

	protected void _changeExp()
	{
		ArrayList carriageExp = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		// Stops filling when nothing is left to add, no further threshold exists, or the user is
		// capped.
		if (_paramNow == _paramEnd || _carriageLevelIdx + 1 >= carriageExp.Count || _lvCapText != string.Empty)
		{
			_step(STEP_RESULT_WAIT);
			return;
		}
		int levelExp = AScomp.toInt(carriageExp[_carriageLevelIdx + 1]) - AScomp.toInt(carriageExp[_carriageLevelIdx]);
		float nowRate = _calcDivPersent(_paramNow, levelExp);
		int endFrame = AScomp.toInt(AScomp.Min(60f, Mathf.Floor(60f * _calcDivPersent(Mathf.Min(_paramEnd, levelExp), levelExp))));
		// Frames for this level's fill, with a full level taking 60. Example: level 100, _paramNow
		// 50, _paramEnd 170 gives 60 - 30 = 30 frames; after the level-up, 70 of 150 gives 28 - 0
		// = 28.
		_waitCount = endFrame - AScomp.toInt(Mathf.Floor(60f * nowRate));
	}

	protected void _controlExp()
	{
		ArrayList carriageExp = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		int levelExp = AScomp.toInt(carriageExp[_carriageLevelIdx + 1]) - AScomp.toInt(carriageExp[_carriageLevelIdx]);
		int endFrame = AScomp.toInt(AScomp.Min(60f, Mathf.Floor(60f * _calcDivPersent(Mathf.Min(_paramEnd, levelExp), levelExp))));
		// Counts down by ASutil.GetProgressFrame() rather than by one per call.
		_waitCount -= ASutil.GetProgressFrame();
		// The target is _paramEnd / levelExp capped at 1, so an overflowing level stops at a full
		// bar.
		float rate = Interpolate.GetF(endFrame, 0, 0f, AScomp.Min(_calcDivPersent(_paramEnd, levelExp), 1f), 0f, _waitCount);
		_expBarMc.scaleX = rate;
		// Remaining exp is derived back from the bar scale, for example a rate of 0.5 on 100 shows
		// 50.
		int restExp = levelExp - (int)Mathf.Ceil(levelExp * rate);
		new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), restExp, false, 0, null);
		if (_waitCount <= 0)
		{
			AsSoundManager.getInstance().stopSe(49);
			// Reaching the level's total means a level-up; otherwise the fill is finished.
			if (_paramEnd >= levelExp)
			{
				_step(STEP_LVUP);
			}
			else
			{
				_step(STEP_RESULT_WAIT);
			}
		}
		else
		{
			// The fill sound is requested each frame while counting and stopped when the count
			// ends or on Skip.
			AsSoundManager.getInstance().playSe(49, 1f, 2, 0);
		}
	}

	protected void _changeLvup()
	{
		ArrayList carriageExp = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		int levelExp = AScomp.toInt(carriageExp[_carriageLevelIdx + 1]) - AScomp.toInt(carriageExp[_carriageLevelIdx]);
		_paramNow = 0;
		// Carries the overflow into the next level, for example 170 - 100 = 70, which is filled
		// from zero.
		_paramEnd -= levelExp;
		_carriageLevelIdx++;
		// Only the first level-up plays the banner intro; later ones find it past 'stop' and only
		// update the count.
		if (AScomp.currentFrameLabel(_lvupMc.getChildByName("levelupAnime")) == "stop")
		{
			ZnUtils.playLabel(_lvupMc.getChildByName("levelupAnime"), "_in");
		}
		int level = AScomp.toInt(_numLevel.GetNumeric());
		_updateCarriageLv(level + 1);
		if (_numLevelUpAnm == null)
		{
			(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = true;
			_numLevelUpAnm = new MCNumeric(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip, _carriageLevelIdx, false, 2, null);
		}
		else
		{
			_numLevelUpAnm.SetNumeric(_carriageLevelIdx, null, -1);
		}
		AsSoundManager.getInstance().playMe(10, 1f, false, false);
		_waitCount = 75;
		// With acceleration s > 1 the pause becomes 75*s + 60 - 60/s in integer math, for example
		// s = 2 gives 150 + 60 - 30 = 180 frames.
		if (ProfileSystem.m_profileBattle.m_paradeAccelerateScale > 1)
		{
			_waitCount *= ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
			_waitCount += _EXP_ANIME - _EXP_ANIME / ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
		}
		_bMe = true;
		_dispNextLimit();
	}

	protected void _controlLvup()
	{
		_waitCount -= ASutil.GetProgressFrame();
		if (_waitCount <= 0)
		{
			// Empties the bar and sets the journey stamina to the user's move limit before the
			// next level fills.
			_expBarMc.scaleX = 0f;
			ProfileSystem.m_profileJourneyResult.m_stamina = ProfileSystem.m_profileUser.m_limitMove;
			_step(STEP_EXP);
		}
	}

	/// <summary>
	/// Runs at most once. It queues the ticket animation when levels were gained and shows an arrow
	/// and new value for each stat that rose.
	/// </summary>
	private void _dispNextLimit()
	{
		if (_bLimitDisp)
		{
			return;
		}
		ProfileUser user = ProfileSystem.m_profileUser;
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
		if (journeyResult.m_carriageLevel > 0)
		{
			_directEventTicket.play(ProfileSystem.m_profileUser.m_limitMove);
		}
		if (journeyResult.m_carriageCost > 0)
		{
			TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.allowDt"), "→", false, true, null);
			TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.nextDt"), _lvCapText + AScomp.toString(user.m_costMax + journeyResult.m_carriageCost), false, true, null);
		}
		if (journeyResult.m_carriageLimitMove > 0)
		{
			TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.allowDt"), "→", false, true, null);
			TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.nextDt"), _lvCapText + AScomp.toString(user.m_limitMove), false, true, null);
		}
		_bLimitDisp = true;
	}

	protected void _changeResultWait()
	{
	}

	protected void _controlResultWait()
	{
		// If _dispNextLimit never ran, the queue is empty and this passes on the first frame.
		if (_directEventTicket.isEnd())
		{
			_step(STEP_RESULT);
		}
	}

	protected void _changeResult()
	{
		ProfileUser user = ProfileSystem.m_profileUser;
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
		// The cap check uses the level after this result; below the cap the exp popup plays its
		// 'in' label instead.
		if (user.m_level + journeyResult.m_carriageLevel >= user.m_levelMax)
		{
			_lvCapText = TextControl.createColorTag(16770560u);
			_levelCapNextExp();
		}
		else
		{
			ZnUtils.playLabel(_addExpMc, "in");
		}
		ProfileSystem.m_profileUser.setCarriageLevelup(ProfileSystem.m_profileJourneyResult);
	}

	protected void _controlResult()
	{
		// Waits out any pause Skip set, then tries to start a script for trigger 152 with a filter
		// that accepts any event; if one starts, STEP_EVENT_TURN idles until
		// _cbEndTurnEventScript.
		_waitCount -= ASutil.GetProgressFrame();
		if (_waitCount > 0)
		{
			return;
		}
		if (EventScriptManager.getInstance().checkStart(
			new ZnCallback.IntCallback(_cbEndTurnEventScript),
			152,
			new EventScriptManager.TriggerCallbackFunc((uint eventId, ArrayList aArg) => true),
			null))
		{
			_step(STEP_EVENT_TURN);
			return;
		}
		_step(STEP_NEW_TITLE);
	}

	private void _cbEndTurnEventScript(int value)
	{
		_step(STEP_NEW_TITLE);
	}

	protected void _changeMain()
	{
	}

	protected void _controlMain()
	{
	}

	protected void _changeNewTitle()
	{
		PlayerProfileManager.getInstance().openNewTitle(_lvupMc, PlayerProfileManager.getInstance().m_aNewTitleCaravanLevelUp);
	}

	protected void _controlNewTitle()
	{
		if (PlayerProfileManager.getInstance().newTitleEnd())
		{
			_step(STEP_DESTROY_WAIT);
		}
	}

	private void _updateCarriageLv(int lv)
	{
		if (_numLevel == null)
		{
			return;
		}
		string label = "level1column";
		// Picks the digit-width label before setting the number, for example 7 gives level1column,
		// 42 level2column and 100 level3column.
		if (lv >= 100)
		{
			label = "level3column";
		}
		else if (lv >= 10)
		{
			label = "level2column";
		}
		ZnUtils.StopLabel(_lvupMc.getChildByName("caravanLvMc"), label);
		_numLevel.SetNumeric(lv, null, -1);
	}

	protected float _calcDivPersent(int num, int max)
	{
		// Plain ratio, not scaled by 100; a zero max yields infinity or NaN rather than an
		// exception.
		return (float)num / (float)max;
	}

	/// <summary>
	/// 行動チケット数の演出.
	/// </summary>
	public class DirectEventTicket
	{
		/// <summary>
		/// Each queued action returns true when finished; control() then drops it and runs the next
		/// in the same call.
		/// </summary>
		private delegate bool DirectAction();

		private List<DirectAction> _directList = new List<DirectAction>();

		private MovieClip m_iveNumMc { get; set; }
		private int m_nowTicket { get; set; }
		private int m_maxTicket { get; set; }
		private int m_nextTicket { get; set; }
		private MCNumeric m_upNumMc { get; set; }
		private MCNumeric m_downNumMc { get; set; }

		public DirectEventTicket(MovieClip iveNumMc, int now, int max)
		{
			m_iveNumMc = iveNumMc;
			m_nowTicket = now;
			m_maxTicket = max;
			// Upper row shows current tickets and lower row the max, both without playing the
			// surplus label.
			_updateDispTicketNum(true, m_nowTicket, false);
			_updateDispTicketNum(false, m_maxTicket, false);
		}

		public void release()
		{
			_directList.Clear();
			m_upNumMc = null;
			m_downNumMc = null;
			m_iveNumMc = null;
		}

		public void control()
		{
			if (_directList.Count <= 0)
			{
				return;
			}
			// Runs front to back and stops at the first action still running, so instant steps
			// chain within one frame.
			while (0 < _directList.Count)
			{
				if (!_directList[0]())
				{
					break;
				}
				_directList.Remove(_directList[0]);
			}
		}

		public bool isEnd()
		{
			return _directList.Count <= 0;
		}

		public void play(int next)
		{
			// Queues three steps: start the 'in' label and count animations of length 30, wait for
			// both counts and the 'end' label, then store the new max and redraw.
			m_nextTicket = next;
			_directList.Add(() =>
			{
				ZnUtils.playLabel(m_iveNumMc, "in");
				// The upper count animates only while tickets are below the move limit; the lower
				// always animates from the old max.
				if (m_nowTicket < ProfileSystem.m_profileUser.m_limitMove)
				{
					m_upNumMc.AddAnimation(m_nowTicket, m_nextTicket, 30);
				}
				m_downNumMc.AddAnimation(m_maxTicket, m_nextTicket, 30);
				return true;
			});
			_directList.Add(() =>
			{
				// The non-short-circuit & ticks both numbers every frame, even after the first has
				// finished.
				bool animEnd = !m_upNumMc.control() & !m_downNumMc.control();
				return animEnd && m_iveNumMc.currentLabel == "end";
			});
			_directList.Add(() =>
			{
				// Max is updated first so the surplus test compares against the new max; the upper
				// row shows the larger of current and new.
				m_maxTicket = m_nextTicket;
				_updateDispTicketNum(true, m_nowTicket < m_nextTicket ? m_nextTicket : m_nowTicket, true);
				_updateDispTicketNum(false, m_nextTicket, false);
				return true;
			});
		}

		private void _updateDispTicketNum(bool bUpNum, int num, bool bPlaySurplus)
		{
			string twoDigitPath = bUpNum ? "numMc.uNumMc" : "numMc.dNumMc";
			string threeDigitPath = bUpNum ? "numMc.uNum3dMc" : "numMc.dNum3dMc";
			// Up to 99 uses the two-digit clip and from 100 the three-digit one, with the other
			// hidden; each call replaces that row's MCNumeric.
			MovieClip showMc = m_iveNumMc.getChildByTree(num <= 99 ? twoDigitPath : threeDigitPath) as MovieClip;
			MovieClip hideMc = m_iveNumMc.getChildByTree(99 < num ? twoDigitPath : threeDigitPath) as MovieClip;
			showMc.visible = true;
			hideMc.visible = false;
			if (bUpNum)
			{
				// The upper row is 'surplus' when tickets exceed the max; with bPlaySurplus it
				// plays only from 'normal', otherwise it stops on the label.
				string label = m_maxTicket < num ? "surplus" : "normal";
				if (bPlaySurplus && showMc.currentLabel == "normal")
				{
					ZnUtils.playLabel(showMc, label);
				}
				else if (!bPlaySurplus)
				{
					ZnUtils.StopLabel(showMc, label);
				}
			}
			if (bUpNum)
			{
				m_upNumMc = new MCNumeric(showMc, num, true, 0, null);
			}
			else
			{
				m_downNumMc = new MCNumeric(showMc, num, true, 0, null);
			}
		}

		public void skip()
		{
			// If the clip has not left 'stop', dropping the first step means the intro and count
			// animations never start; jumping to 'end' satisfies the wait step's label check.
			if (m_iveNumMc.currentLabel == "stop" && _directList.Count > 0)
			{
				_directList.Remove(_directList[0]);
			}
			ZnUtils.StopLabel(m_iveNumMc, "end");
		}
	}
}
