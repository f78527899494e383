/*
 * Plays the scout sequence for a list of expedition results, one entry at a time, as a phase
 * machine. The DIRECT phase plays a tram clip chosen by how close the entry's rank is to the best
 * rank. At the clip's "end" label the SCOUT phase shows an ExpeditionScoutGet for that entry, and
 * when that finishes the next entry begins. A tap or the skip object can jump to CLOSE, which
 * waits for the clip, the scout display and the skip object to end before m_bEnd turns true. The
 * owner calls control every frame and release afterwards.
 */
using System;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

// ************************************************************************ //
/// <summary>
/// 遠征演出
/// </summary>
// ************************************************************************ //
public class ExpeditionDirect
{
	/// <summary>
	/// These grades are picked by _getExpectation. They decide which direct clip plays and are also
	/// passed to ExpeditionScoutGet.
	/// </summary>
	public const int EXPECTATION_C = 0;
	public const int EXPECTATION_B = 1;
	public const int EXPECTATION_A = 2;
	/// <summary>
	/// Phase ids read by _setPhase, which runs a phase's setup once, and by control, which runs its
	/// per-frame step. Only END (10) makes m_bEnd true.
	/// </summary>
	private const int _PHASE_DIRECT = 1;
	private const int _PHASE_SCOUT = 2;
	private const int _PHASE_CLOSE = 3;
	private const int _PHASE_END = 10;

	private int _phase;
	private MovieClip _mcDirect;
	private ExpeditionScoutGet _expeditionScoutGet;
	private DisplayObjectContainer _parent;
	private Sprite _layer;
	private List<ExpeditionScoutData> _aScout;
	private List<MonsterIcon> _aMonsterIcon;
	/// <summary>
	/// Species ids of monsters already scouted, newest first, shown on the sub trams in later
	/// DIRECT phases.
	/// </summary>
	private List<int> _aPlaceMonsterId;
	/// <summary>
	/// There is one meat icon per scout entry. Each DIRECT phase attaches only as many as there are
	/// entries left.
	/// </summary>
	private List<ExpeditionMeatIcon> _aMeatIcon;
	private ExpeditionMonsterIcon _monsIcon;
	private ExpeditionSkip _expeditionSkip;
	private int _expeditionType;
	private int _expMaxRank;
	private int _index;
	private string _label;

//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionDirect(DisplayObjectContainer parent, int expeditionType, List<ExpeditionScoutData> aScout, int expMaxRank)
	{
		_parent = parent;
		_layer = new Sprite();
		_parent.addChild(_layer);
		_expeditionType = expeditionType;
		_expMaxRank = expMaxRank;
		_index = 0;
		// The constructor takes a copy, so later changes to the caller's list do not change the
		// sequence.
		_aScout = new List<ExpeditionScoutData>(aScout);
		_aMeatIcon = new List<ExpeditionMeatIcon>();
		_aMonsterIcon = new List<MonsterIcon>();
		_aPlaceMonsterId = new List<int>();
		
		for (int n = 0; n < _aScout.Count; n++)
		{
			_aMeatIcon.Add(new ExpeditionMeatIcon(null, _expeditionType));
		}
		_monsIcon = new ExpeditionMonsterIcon(null, false);
		_expeditionSkip = new ExpeditionSkip(parent);
		InputManager.getInstance().addMouseCallback(this, 0, null, _cbSkipTap, null, null, 0);
		// The first DIRECT phase starts here and reads _aScout[0], so an empty aScout makes the
		// constructor throw ArgumentOutOfRangeException.
		_setPhase(_PHASE_DIRECT);
	}

	public bool m_bEnd { get { return (_phase == _PHASE_END); } }

//-------------------------------------------------------------------------
/// <summary>
/// 開放
/// </summary>
// ---------------------------------------------------------------------
	public void release()
	{
		// The tap callback is removed first, so _cbSkipTap cannot run on objects that are being
		// released.
		InputManager.getInstance().delMouseCallback(this);
		// _releaseMc calls _monsIcon.setParent without a null check, so it has to run before
		// _monsIcon is released and set to null below.
		_releaseMc();
		if (_expeditionSkip != null)
		{
			_expeditionSkip.release();
		}
		_expeditionSkip = null;
		if (_expeditionScoutGet != null)
		{
			_expeditionScoutGet.release();
		}
		_expeditionScoutGet = null;
		if (_monsIcon != null)
		{
			_monsIcon.release();
		}
		_monsIcon = null;
		foreach (var meat in _aMeatIcon)
		{
			meat.release();
		}
		_aMeatIcon = null;
		foreach (var monsterIcon in _aMonsterIcon)
		{
			monsterIcon.release();
		}
		_aMonsterIcon.Clear();
		if (_layer != null && _layer.parent != null)
		{
			_layer.parent.removeChild(_layer);
		}
		_layer = null;
		_parent = null;
	}
	
	private void _releaseMc()
	{
		if (_mcDirect != null && _mcDirect.parent != null)
		{
			_mcDirect.parent.removeChild(_mcDirect);
		}
		_mcDirect = null;
		_monsIcon.setParent(null);
		foreach (var meat in _aMeatIcon)
		{
			meat.setParent(null);
		}
		foreach (var monsterIcon in _aMonsterIcon)
		{
			monsterIcon.setParent(null);
		}
	}

//-------------------------------------------------------------------------
/// <summary>
/// フェーズ設定
/// </summary>
// ---------------------------------------------------------------------
	private void _setPhase(int phase)
	{
		_phase = phase;
		
		// _setPhase only runs a phase's setup once. The matching _control method does the
		// per-frame work for that phase.
		switch (_phase)
		{
		case _PHASE_DIRECT:	_phaseDirect();	break;
		case _PHASE_SCOUT:	_phaseScout();	break;
		case _PHASE_CLOSE:	_phaseClose();	break;
		case _PHASE_END: break;
		}
	}

//-------------------------------------------------------------------------
/// <summary>
/// 制御
/// </summary>
// ---------------------------------------------------------------------
	public void control()
	{
		if (_expeditionSkip != null)
		{
			// A skip request counts only during DIRECT or SCOUT. Because CLOSE is set just once,
			// _phaseClose never runs twice.
			if (_phase == _PHASE_DIRECT || _phase == _PHASE_SCOUT)
			{
				if (_expeditionSkip.m_bSkip)
				{
					_setPhase(_PHASE_CLOSE);
				}
			}
		}
		switch (_phase)
		{
		case _PHASE_DIRECT:	_controlDirect();	break;
		case _PHASE_SCOUT:	_controlScout();	break;
		case _PHASE_CLOSE:	_controlClose();	break;
		case _PHASE_END: break;
		}
		
		// Child icons and the scout display keep updating after the phase logic, in every phase
		// including END.
		if (_monsIcon != null)
		{
		 	_monsIcon.control();
		}
		if (_expeditionScoutGet != null)
		{
		 	_expeditionScoutGet.control();
		}
		foreach (var monsterIcon in _aMonsterIcon)
		{
			monsterIcon.control();
		}
	}

	private void _phaseDirect()
	{
		// The icons from the previous round belonged to the clip that was just released, so they
		// are freed before new ones are built.
		foreach (var monsterIcon in _aMonsterIcon)
		{
			monsterIcon.release();
		}
		_aMonsterIcon.Clear();
		var scout = _aScout[_index];
		// Example: with expedition type 2 and max rank 5, rank 5 gives A ("ScoutDirectAMc"), rank
		// 3 gives B, and rank 2 gives C.
		var expect = _getExpectation(scout);
		var resourceId = "ScoutDirectCMc";
		if (expect == EXPECTATION_A)
		{
			resourceId = "ScoutDirectAMc";
		}
		else if (expect == EXPECTATION_B)
		{
			resourceId = "ScoutDirectBMc";
		}
		_mcDirect = ResourceManager.getInstance().createResource(resourceId, "Expedition/UI_Expedition.swf");
		_layer.addChild(_mcDirect);
		// All four layers share the single maskMc as their mask.
		_mcDirect.getChildByName("tramSetMc").setMask(_mcDirect.getChildByName("maskMc"));
		_mcDirect.getChildByName("lightEffectMc").setMask(_mcDirect.getChildByName("maskMc"));
		_mcDirect.getChildByName("lightEffect2Mc").setMask(_mcDirect.getChildByName("maskMc"));
		_mcDirect.getChildByName("bgEffectMc").setMask(_mcDirect.getChildByName("maskMc"));
		// There are always four sub trams. subTram1 always shows, while subTram2 to subTram4 show
		// only when there is more than one scout entry.
		for (int i = 0; i < 4; i++)
		{
			var tramObj = _mcDirect.getChildByTree("tramSetMc.subTram" + (i + 1) + "Mc");
			if (i > 0)
			{
				tramObj.visible = (_aScout.Count > 1);
			}
			var tramContainer = tramObj.getChildByName("monsters") as DisplayObjectContainer;
			// The width is read before the container is emptied, and each monster icon uses it as
			// its size.
			float width = tramContainer.width;
			tramContainer.removeAllChildren();
			// Monsters already scouted fill the sub trams, newest on subTram1. On the first round
			// the list is empty, so no icons are placed.
			if (i < _aPlaceMonsterId.Count)
			{
				var monsterId = _aPlaceMonsterId[i];
				var monsterIcon = new MonsterIcon(monsterId, false);
				monsterIcon.m_bIcon = false;
				monsterIcon.m_bIconCenter = false;
				monsterIcon.setMotion("stay", false, false);
				monsterIcon.m_pos = new AsPoint();
				monsterIcon.m_iconSize = width;
				monsterIcon.setParent(tramContainer);
				_aMonsterIcon.Add(monsterIcon);
			}
		}
		// This counts the entries still to go, the current one included. Example: with 3 entries
		// and _index 1, meats 1 and 2 go into meatNull1 and meatNull2. The third keeps the null
		// parent that _releaseMc gave it.
		var meatNum = _aScout.Count - _index;
		for (int i = 0; i < meatNum; i++)
		{
			var meatIcon = _aMeatIcon[i];
			meatIcon.setParent(_mcDirect.getChildByTree("tramSetMc.mainTramMc.meatMc.meatNull" + (i + 1)) as DisplayObjectContainer);
		}
		_monsIcon.setParent(_mcDirect.getChildByTree("tramSetMc.mainTramMc.slimeNull") as DisplayObjectContainer);
		ZnUtils.playLabel(_mcDirect, "in");
		// The label is cleared so that _controlDirect handles the clip's first label even if it
		// matches an earlier one.
		_label = string.Empty;
		// Sound 126 plays until the "dash" label or a skip stops it.
		AsSoundManager.getInstance().playSe(126, 1.0f, 2, 0);
	}

	private void _controlDirect()
	{
		string playHead = _mcDirect.currentLabel;
		// Each label is handled once, when the playhead first reaches it, so a label that lasts
		// several frames does not replay its sound.
		if (playHead != _label)
		{
			switch (playHead)
			{
			case "ex1":	// fall through
			case "ex2":	// fall through
			case "ex3":
				AsSoundManager.getInstance().playSe(37, 1.0f, 2, 0);
				break;
			case "dash":
				AsSoundManager.getInstance().stopSe(126);
				AsSoundManager.getInstance().playSe(119, 1.0f, 2, 0);
				break;
			// At "end" the clip is removed and the SCOUT phase shows the result for the same
			// _index.
			case "end":
				_releaseMc();
				_setPhase(_PHASE_SCOUT);
				break;
			}
			_label = playHead;
		}
	}

	private void _phaseScout()
	{
		ExpeditionScoutData addData = _aScout[_index];
		// The species id is inserted at the front, so the next DIRECT phase shows this monster on
		// subTram1.
		_aPlaceMonsterId.Insert(0, addData.m_monster.m_speciesId);
		var expect = _getExpectation(addData);
		_expeditionScoutGet = new ExpeditionScoutGet(_layer, addData, expect);
	}

	private void _controlScout()
	{
		if (_expeditionScoutGet.m_bEnd)
		{
			_expeditionScoutGet.release();
			_expeditionScoutGet = null;
			// _index moves on only after the scout display reports that it has ended. Past the
			// last entry the machine goes to CLOSE.
			_index++;
			if (_index < _aScout.Count)
			{
				_setPhase(_PHASE_DIRECT);
			}
			else
			{
				_setPhase(_PHASE_CLOSE);
			}
		}
	}

	private void _phaseClose()
	{
		// CLOSE asks every part still running to finish: the skip object closes, a direct clip
		// jumps to "out", and a scout display closes.
		_expeditionSkip.close();
		if (_mcDirect != null)
		{
			_skipDirect();
		}
		if (_expeditionScoutGet != null)
		{
			_expeditionScoutGet.close();
		}
	}

	private void _controlClose()
	{
		if (_mcDirect != null)
		{
			// Under CLOSE the clip is released once it reaches "end", not straight away, so its
			// out animation can play.
			if (_mcDirect.currentLabel == "end") {
				_releaseMc();
			}
		}
		if (_expeditionScoutGet != null)
		{
			if (_expeditionScoutGet.m_bEnd)
			{
				_expeditionScoutGet.release();
				_expeditionScoutGet = null;
			}
		}
		// END is set only when the skip object, the clip and the scout display have all finished,
		// in any order.
		if (_expeditionSkip.m_bEnd && _mcDirect == null && _expeditionScoutGet == null)
		{
			_setPhase(_PHASE_END);
		}
	}

	private int _getExpectation(ExpeditionScoutData scout)
	{
		int ret = EXPECTATION_C;
		// Type 2 can reach grade A, at max rank, or B, within 2 of it. Any other type gets B
		// within 1 of max rank and never A. Example: max 5 and rank 4 gives B.
		if (_expeditionType == 2)
		{
			if (_expMaxRank == scout.m_monster.m_rank)
			{
				ret = EXPECTATION_A;
			}
			else if (_expMaxRank - 2 <= scout.m_monster.m_rank)
			{
				ret = EXPECTATION_B;
			}
		}
		else if( _expMaxRank - 1 <= scout.m_monster.m_rank)
		{
			ret = EXPECTATION_B;
		}
		return ret;
	}

	private void _skipDirect()
	{
		// An out or end that is already playing is left alone, so repeated taps or a close do not
		// restart the out animation.
		if (_mcDirect.currentLabel != "out" && _mcDirect.currentLabel != "end")
		{
			AsSoundManager.getInstance().stopSe(126);
			ZnUtils.playLabel(_mcDirect, "out");
		}
	}

	private void _enableTap(bool bTap)
	{
		InputManager.getInstance().enableMouseCallback(this, bTap);
	}

	/// <summary>
	/// A tap skips the current step: in DIRECT the clip jumps to its out label, and in SCOUT the
	/// scout display is skipped. Taps in CLOSE or END do nothing.
	/// </summary>
	private bool _cbSkipTap(CEvent e)
	{
		switch (_phase)
		{
		case _PHASE_DIRECT:
			_skipDirect();
			break;
		case _PHASE_SCOUT:
			_expeditionScoutGet.skip();
			break;
		}
		return false;
	}
}
