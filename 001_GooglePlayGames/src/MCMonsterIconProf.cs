/*
 * Draws a profile monster's icon with a SWF overlay clip (_mipMc) stacked on the base monster
 * icon. The overlay carries a name/level/rank header, badge icons and a footer info panel. Each
 * display flag redraws only its own part when its value changes. The header and footer pick a
 * frame label by joining the codes of their active parts, and each footer field keeps the last
 * value it drew so that it can skip redundant writes. control runs every frame: it refreshes the
 * badges that follow profile state, then places the header and footer, easing them while a scale
 * interpolation runs.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;
public class MCMonsterIconProf : MCMonsterIcon
{
	protected const int _HPMP_ANIM_FRAME = 10;
	protected const int _HPMP_ANIM_AFT_FRAME = 10;
	protected ProfileMonster _profMons;
	protected MovieClip _mipMc;
	protected bool _bDispNameLv;
	protected bool _bDispNameSideRank;
	protected bool _bEnableNewIcon;
	protected bool _bPassiveIcon;
	protected bool _bDispStatus;
	protected int _dstatus;
	protected bool _bDispHpMp;
	protected bool _bExtreTitleIcon;
	protected int _extraIconType;
	protected bool _bEnableLockIcon;
	protected bool _bEnableEatIcon;
	protected bool _bEnableSexIcon;
	protected bool _bDispRank;
	protected bool _bDispCost;
	protected bool _bDispAtkDef;
	protected bool _bEnableHaveSkill;
	protected bool _bPersonalDisp;
	protected float _interStartNameY;
	protected float _dispNameY;
	protected float _newOfsY;
	protected float _passiveOfsY;
	protected float _temperOfsY;
	protected float _partyIconOfsY;
	protected float _eatIconOfsY;
	protected float _sexIconOfsY;
	protected float _lockIconOfsY;
	protected float _interStartFootInfoY;
	protected float _dispFootInfoY;
	protected float _footInfoOrgY;
	protected int _dispNowHp;
	protected int _dispMaxHp;
	protected int _dispNowMp;
	protected int _dispMaxMp;
	protected int _animFrame;
	protected float _startHpRatio;
	protected float _startMpRatio;
	protected int _dispCost_save;
	protected int _dispNowHp_save;
	protected int _dispNowMp_save;
	protected int _dispMaxHp_save;
	protected int _dispMaxMp_save;
	protected int _dispTotalAtk_save;
	protected int _dispTotalDef_save;
	protected int _dispDStatus_save;
	/// <summary>
	/// Last-drawn footer values; -1 matches no real value, so storing -1 forces the next footer
	/// update to redraw that field.
	/// </summary>
	protected int _dispRank_save = -1;

	public MCMonsterIconProf()
	{
	}

	public MCMonsterIconProf(ProfileMonster profMons, bool bCoffin)
	{
		_profMons = profMons;
		// Every line after this reads _mipMc, so the overlay clip must exist once construct
		// returns.
		construct(profMons.m_speciesId, bCoffin);
		_bDispNameLv = false;
		_bDispNameSideRank = false;
		_bDispStatus = false;
		_bEnableNewIcon = false;
		_dstatus = 0;
		_bDispHpMp = false;
		_extraIconType = 0;
		_bExtreTitleIcon = false;
		_bEnableEatIcon = false;
		_bEnableLockIcon = false;
		_bDispRank = false;
		_bDispCost = false;
		_bDispAtkDef = false;
		_bEnableHaveSkill = false;
		// Badge offsets are taken from the overlay's authored layout, relative to the header clip,
		// so _updateInfoY can move the header and its badges together by re-adding these offsets
		// to the header's new y.
		_newOfsY = _mipMc.getChildByName("newMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		_passiveOfsY = _mipMc.getChildByName("passiveMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		_eatIconOfsY = _mipMc.getChildByName("eatMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		_lockIconOfsY = _mipMc.getChildByName("lockMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		_partyIconOfsY = _mipMc.getChildByName("stamemMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		_sexIconOfsY = _mipMc.getChildByName("sexMc").y - _mipMc.getChildByName("nameLvRankMc").y;
		// The footer's authored y is the base that _calcFootInfoFinishY adds its fixed shift to.
		_footInfoOrgY = _mipMc.getChildByName("infoMc").y;
		MonsterCommon.initializeHpMpMc(_mipMc.getChildByTree("infoMc.HpMpBarMc") as MovieClip);
		// With every flag false, the header and footer labels resolve to null, so both start
		// hidden until a caller enables parts.
		_updateNameLvRank();
		_updateNew();
		_updatePassive();
		_updateDstatus();
		updateHpMp();
		_updatePartyExtraTitleIcon();
		_updateLockIcon();
		_updateFootInfo();
		_updateSexIcon();
	}

	public static ArrayList getSwfPath()
	{
		return new ArrayList{
			"UserInterface/UI_MonsIconProf.swf",
			EffectPinch.getSwfPath(),
			MCMonster.getShadowImagePath()
		};
	}

	public override void release()
	{
		_profMons = null;
		base.release();
	}

	/// <summary>
	/// Forwards to the base only when the value differs, so setting the same size again does no
	/// work.
	/// </summary>
	public override float m_iconSize
	{
		set
		{
			if (_iconSize != value)
			{
				base.m_iconSize = value;
			}
		}
	}

	public override bool m_bIconCenter
	{
		set
		{
			if (_bIconCenter != value)
			{
				base.m_bIconCenter = value;
			}
		}
	}

	public bool m_bDispNameLv
	{
		get
		{
			return _bDispNameLv;
		}
		set
		{
			if (_bDispNameLv != value)
			{
				_bDispNameLv = value;
				_updateNameLvRank();
			}
		}
	}

	public bool m_bDispNameSideRank
	{
		get
		{
			return _bDispNameSideRank;
		}
		set
		{
			if (_bDispNameSideRank != value)
			{
				_bDispNameSideRank = value;
				_updateNameLvRank();
			}
		}
	}

	public bool m_bPersonalDisp
	{
		get
		{
			return _bPersonalDisp;
		}
		set
		{
			if (_bPersonalDisp != value)
			{
				_bPersonalDisp = value;
				_updateNameLvRank();
			}
		}
	}

	public bool m_bEnableNewIcon
	{
		get
		{
			return _bEnableNewIcon;
		}
		set
		{
			if (_bEnableNewIcon != value)
			{
				_bEnableNewIcon = value;
				_updateNew();
			}
		}
	}

	public bool m_bEnablePassiveIcon
	{
		get
		{
			return _bPassiveIcon;
		}
		set
		{
			if (_bPassiveIcon != value)
			{
				_bPassiveIcon = value;
				_updatePassive();
			}
		}
	}

	public bool m_bDispRank
	{
		get
		{
			return _bDispRank;
		}
		set
		{
			if (_bDispRank != value)
			{
				_bDispRank = value;
				_updateFootInfo();
			}
		}
	}

	public bool m_bDispCost
	{
		get
		{
			return _bDispCost;
		}
		set
		{
			if (_bDispCost != value)
			{
				_bDispCost = value;
				_updateFootInfo();
			}
		}
	}

	public bool m_bDispAtkDef
	{
		get
		{
			return _bDispAtkDef;
		}
		set
		{
			if (_bDispAtkDef != value)
			{
				_bDispAtkDef = value;
				_updateFootInfo();
			}
		}
	}

	public bool m_bEnableHaveSkill
	{
		get
		{
			return _bEnableHaveSkill;
		}
		set
		{
			if (_bEnableHaveSkill != value)
			{
				_bEnableHaveSkill = value;
				_updateFootInfo();
			}
		}
	}

	public bool m_bDispStatus
	{
		get
		{
			return _bDispStatus;
		}
		set
		{
			if (_bDispStatus != value)
			{
				_bDispStatus = value;
				_updateFootInfo();
			}
		}
	}

	public int m_dstatus
	{
		get
		{
			return _dstatus;
		}
		set
		{
			if (_dstatus != value)
			{
				_dstatus = value;
				_updateFootInfo();
			}
		}
	}

	/// <summary>
	/// bForce clears every cached footer value, so each visible footer field redraws even when its
	/// value looks unchanged.
	/// </summary>
	public void updateDstatus(bool bForce = false)
	{
		if (bForce)
		{
			_dispRank_save = -1;
			_dispCost_save = -1;
			_dispNowHp_save = -1;
			_dispNowMp_save = -1;
			_dispMaxHp_save = -1;
			_dispMaxMp_save = -1;
			_dispTotalAtk_save = -1;
			_dispTotalDef_save = -1;
			_dispDStatus_save = -1;
		}
		_updateFootInfo();
	}

	public bool m_bDispHpMp
	{
		get
		{
			return _bDispHpMp;
		}
		set
		{
			if (_bDispHpMp != value)
			{
				_bDispHpMp = value;
				_updateFootInfo();
				updateHpMp();
			}
		}
	}

	public bool m_bExtreTitleIcon
	{
		get
		{
			return _bExtreTitleIcon;
		}
		set
		{
			if (_bExtreTitleIcon != value)
			{
				_bExtreTitleIcon = value;
				// The title icon can only be turned on when the profile is in a carriage party;
				// that sets type 1, and otherwise the flag is reset to false and the icon stays
				// hidden.
				if (_bExtreTitleIcon)
				{
					if (_profMons.m_bCarriageParty)
					{
						setExtraTitleIconType(1);
					}
					else
					{
						_bExtreTitleIcon = false;
					}
				}
				_updatePartyExtraTitleIcon();
			}
		}
	}

	public void setExtraTitleIconType(int type)
	{
		if (_extraIconType != type)
		{
			_extraIconType = type;
			_updatePartyExtraTitleIcon();
		}
	}

	public bool m_bEnableLockIcon
	{
		get
		{
			return _bEnableLockIcon;
		}
		set
		{
			if (_bEnableLockIcon != value)
			{
				_bEnableLockIcon = value;
				_updateLockIcon();
			}
		}
	}

	public bool m_bEnableSexIcon
	{
		get
		{
			return _bEnableSexIcon;
		}
		set
		{
			if (_bEnableSexIcon != value)
			{
				_bEnableSexIcon = value;
				_updateSexIcon();
			}
		}
	}

	/// <summary>
	/// Sets all footer flags without per-flag change checks and redraws the footer once, instead of
	/// once per flag as the individual setters do.
	/// </summary>
	public void setFootDisp(bool bDispRank, bool bDispStatus, bool bDispHpMp, bool bDispAtkDef, bool bDispConst, bool bEnableHaveSkill)
	{
		_bDispRank = bDispRank;
		_bDispStatus = bDispStatus;
		_bDispHpMp = bDispHpMp;
		_bDispAtkDef = bDispAtkDef;
		_bDispCost = bDispConst;
		_bEnableHaveSkill = bEnableHaveSkill;
		_updateFootInfo();
	}

	/// <summary>
	/// Copies the profile's HP/MP into the display fields; _updateHpMp then redraws only if these
	/// differ from the last drawn values.
	/// </summary>
	public void updateHpMp()
	{
		_dispNowHp = _profMons.m_nowHp;
		_dispMaxHp = _profMons.m_totalHp;
		_dispNowMp = _profMons.m_nowMp;
		_dispMaxMp = _profMons.m_totalMp;
		_updateHpMp();
	}

	public override void updateDrawScale()
	{
		base.updateDrawScale();
		// Snaps header and footer positions to their targets with no easing.
		_dispNameY = _calcNameFinishY();
		_dispFootInfoY = _calcFootInfoFinishY();
	}

	public override void control(bool bPause)
	{
		// The profile's scale is copied in before base.control runs, so the base frame update
		// works with the current value.
		_specificScale = _profMons.m_specificScale;
		base.control(bPause);
		// New, title and lock badges are refreshed every frame because the profile flags behind
		// them can change at any time.
		_updateNew();
		_updatePartyExtraTitleIcon();
		_updateLockIcon();
		_updateInfoY();
	}

	public override void setDispCoffin(bool bCoffin)
	{
		// Acts only when the state changes, then refreshes every overlay part so that it matches
		// the new display.
		if (_bCoffin != bCoffin)
		{
			base.setDispCoffin(bCoffin);
			_updateNameLvRank();
			_updateNew();
			_updatePassive();
			_updateDstatus();
			_updatePartyExtraTitleIcon();
			_updateLockIcon();
			_updateFootInfo();
			updateHpMp();
		}
	}

	protected override void _createMonsClip()
	{
		base._createMonsClip();
		_mipMc = ResourceManager.getInstance().createResource("MonsterIconMc", (string)getSwfPath()[0]);
		// The eat badge is hidden as soon as the clip is created.
		_mipMc.getChildByName("eatMc").visible = false;
		base.addChild(_mipMc);
	}

	protected override void _releaseMonsClip()
	{
		if (_mipMc != null)
		{
			// The overlay is detached from its parent before the base releases the monster clip.
			_mipMc.parent.removeChild(_mipMc);
			_mipMc = null;
		}
		base._releaseMonsClip();
	}

	protected override void _startInterScale()
	{
		base._startInterScale();
		// The positions currently shown become the start points that _updateInfoY eases from.
		_interStartNameY = _dispNameY;
		_interStartFootInfoY = _dispFootInfoY;
	}

	/// <summary>
	/// Computes target y values for the header and footer, eases toward them during a scale
	/// interpolation, and applies them to the header, every badge and the footer.
	/// </summary>
	protected void _updateInfoY()
	{
		float nameY = _calcNameFinishY();
		float footInfoY = _calcFootInfoFinishY();
		_dispNameY = nameY;
		_dispFootInfoY = footInfoY;
		if (_bScaleInter)
		{
			// Frames elapsed are _scaleInterFrame minus _interFrame; both easing types below are
			// driven by this count.
			int elapsedFrame = _scaleInterFrame - _interFrame;
			switch (_scaleInterType)
			{
			case 1:
			{
				// Ratio halves the remaining gap each frame: 1 elapsed frame gives 0.5, 2 gives
				// 0.75, 3 gives 0.875.
				float ratio = 1f - Mathf.Pow(0.5f, elapsedFrame);
				_dispNameY = Interpolate.getRatioN(_interStartNameY, nameY, ratio);
				_dispFootInfoY = Interpolate.getRatioN(_interStartFootInfoY, footInfoY, ratio);
				break;
			}
			case 2:
				// Type 2 passes the elapsed frame count over a span of 0 to _scaleInterFrame to
				// Interpolate.GetF.
				_dispNameY = Interpolate.GetF(0, _scaleInterFrame, _interStartNameY, nameY, 0f, elapsedFrame);
				_dispFootInfoY = Interpolate.GetF(0, _scaleInterFrame, _interStartFootInfoY, footInfoY, 0f, elapsedFrame);
				break;
			}
		}
		_mipMc.getChildByName("nameLvRankMc").y = _dispNameY;
		_mipMc.getChildByName("newMc").y = _dispNameY + _newOfsY;
		_mipMc.getChildByName("passiveMc").y = _dispNameY + _passiveOfsY;
		_mipMc.getChildByName("eatMc").y = _dispNameY + _eatIconOfsY;
		_mipMc.getChildByName("lockMc").y = _dispNameY + _lockIconOfsY;
		_mipMc.getChildByName("stamemMc").y = _dispNameY + _partyIconOfsY;
		_mipMc.getChildByName("sexMc").y = _dispNameY + _sexIconOfsY;
		_mipMc.getChildByName("infoMc").y = _dispFootInfoY;
	}

	/// <summary>
	/// In icon mode the header sits _iconSize above the origin (negative y); otherwise it follows
	/// the caption y scaled by the final draw scale.
	/// </summary>
	protected float _calcNameFinishY()
	{
		if (_bIcon)
		{
			return (0f - _iconSize);
		}
		return m_captionY * calcDrawFinishScale();
	}

	/// <summary>
	/// Example with an authored footer y of 100: a centred icon gives 85, any other case gives 130.
	/// </summary>
	protected float _calcFootInfoFinishY()
	{
		if (_bIcon && _bIconCenter)
		{
			return _footInfoOrgY + -15f;
		}
		return _footInfoOrgY + 30f;
	}

	protected void _updateNew()
	{
		// Shown only when the caller enables it and the profile is flagged new; the label is set
		// only while it is visible.
		_mipMc.getChildByName("newMc").visible = _bEnableNewIcon && _profMons.m_bNew;
		if (_mipMc.getChildByName("newMc").visible)
		{
			ZnUtils.StopLabel(_mipMc.getChildByName("newMc"), "new");
		}
	}

	protected void _updatePartyExtraTitleIcon()
	{
		// Type 0 or a disabled flag hides the icon, so the empty entry at index 0 is never used;
		// the type must stay within 0–3 to index the array.
		if (_extraIconType == 0 || !_bExtreTitleIcon)
		{
			_mipMc.getChildByName("stamemMc").visible = false;
			return;
		}
		string[] labels = new string[4]
		{
			string.Empty,
			"stamen",
			"league",
			"return"
		};
		ZnUtils.StopLabel(_mipMc.getChildByName("stamemMc"), labels[_extraIconType]);
		_mipMc.getChildByName("stamemMc").visible = true;
	}

	protected void _updatePassive()
	{
		if (_profMons.hasPassiveSkill() && _bPassiveIcon)
		{
			_mipMc.getChildByName("passiveMc").visible = true;
		}
		else
		{
			_mipMc.getChildByName("passiveMc").visible = false;
		}
	}

	protected void _updateLockIcon()
	{
		// The label is set on every call; visibility needs both the caller flag and the profile
		// lock flag.
		ZnUtils.StopLabel(_mipMc.getChildByName("lockMc"), "lock");
		_mipMc.getChildByName("lockMc").visible = _bEnableLockIcon && _profMons.m_bLock;
	}

	protected void _updateSexIcon()
	{
		_mipMc.getChildByName("sexMc").visible = _bEnableSexIcon;
		ZnUtils.StopLabel(_mipMc.getChildByName("sexMc"), MonsterCommon.getSexLabel(_profMons.m_sex, false));
	}

	private void _updateNameLvRank()
	{
		// A null label means no header part is enabled, and the header is then hidden.
		string label = _decideNameLvRankLabel();
		bool bVisible = label != null;
		_mipMc.getChildByName("nameLvRankMc").visible = bVisible;
		if (bVisible)
		{
			// The label is changed only when it differs, which avoids restarting the header clip
			// on every refresh.
			if ((_mipMc.getChildByName("nameLvRankMc") as MovieClip).currentLabel != label)
			{
				ZnUtils.StopLabel(_mipMc.getChildByName("nameLvRankMc"), label);
			}
			_updateNameSideRank();
			_updateNameLv();
		}
	}

	private string _decideNameLvRankLabel()
	{
		// Parts are joined in a fixed order: side rank and level together give "r_nl", side rank
		// alone gives "r", and nothing enabled gives null.
		ArrayList labels = new ArrayList();
		if (_bDispNameSideRank)
		{
			labels.Add("r");
		}
		if (_bDispNameLv)
		{
			labels.Add("nl");
		}
		if (labels.Count == 0)
		{
			return null;
		}
		return AScomp.join(labels, "_");
	}

	private void _updateNameLv()
	{
		if (_bDispNameLv)
		{
			// Text is written only when level display is on; the personal sub-clip is toggled on
			// its own flag.
			TextControl.setText(_mipMc.getChildByTree("nameLvRankMc.nameLvMc.textDt"), Printf.printf("%s Lv:%s", _profMons.m_nick, _profMons.m_dispLevel));
		}
		_mipMc.getChildByTree("nameLvRankMc.personalMc").visible = _bPersonalDisp;
		if (_bPersonalDisp)
		{
			TextControl.setText(_mipMc.getChildByTree("nameLvRankMc.personalMc.textDt"), string.Empty);
		}
	}

	private void _updateNameSideRank()
	{
		if (_bDispNameSideRank)
		{
			// The rank label is looked up in A_LABEL_RANK by the profile's rank, so the rank must
			// be a valid index.
			ZnUtils.StopLabel(_mipMc.getChildByTree("nameLvRankMc.rankMc"), MonsterCommon.A_LABEL_RANK[_profMons.m_rank]);
			MonsterCommon.setupTextCapRank(_mipMc.getChildByTree("nameLvRankMc.rankMc"), _profMons.m_capRank);
		}
	}

	/// <summary>
	/// Chooses the footer frame for the active parts, then lets each field update write only what
	/// changed.
	/// </summary>
	protected void _updateFootInfo()
	{
		string label = _decideFootInfoLabel();
		bool bVisible = label != null;
		_mipMc.getChildByName("infoMc").visible = bVisible;
		if (bVisible)
		{
			// A new label shows a different set of child clips, so every cached value is reset to
			// -1, forcing each field to write into the new children.
			if ((_mipMc.getChildByName("infoMc") as MovieClip).currentLabel != label)
			{
				ZnUtils.StopLabel(_mipMc.getChildByName("infoMc"), label);
				_dispRank_save = -1;
				_dispCost_save = -1;
				_dispNowHp_save = -1;
				_dispNowMp_save = -1;
				_dispMaxHp_save = -1;
				_dispMaxMp_save = -1;
				_dispTotalAtk_save = -1;
				_dispTotalDef_save = -1;
				_dispDStatus_save = -1;
			}
			_updateRank();
			_updateDstatus();
			_updateHpMp();
			_updateAtkDef();
			_updateCost();
		}
	}

	protected string _decideFootInfoLabel()
	{
		// Codes are added in a fixed order (r, s, hm, ad, w, sk); for example rank, HP/MP and cost
		// give "r_hm_w". Status needs a nonzero _dstatus as well as its flag, and the skill code
		// needs the profile to have a skill.
		ArrayList labels = new ArrayList();
		if (_bDispRank)
		{
			labels.Add("r");
		}
		if (_bStatusVisible)
		{
			labels.Add("s");
		}
		if (_bDispHpMp)
		{
			labels.Add("hm");
		}
		if (_bDispAtkDef)
		{
			labels.Add("ad");
		}
		if (_bDispCost)
		{
			labels.Add("w");
		}
		if (_bEnableHaveSkill && _profMons.m_bHaveSkill)
		{
			labels.Add("sk");
		}
		if (labels.Count == 0)
		{
			return null;
		}
		return AScomp.join(labels, "_");
	}

	protected void _updateRank()
	{
		// Redraws only when rank display is on and the rank differs from the last one drawn.
		if (_bDispRank && _dispRank_save != _profMons.m_rank)
		{
			ZnUtils.StopLabel(_mipMc.getChildByTree("infoMc.rankMc"), MonsterCommon.A_LABEL_RANK[_profMons.m_rank]);
			MonsterCommon.setupTextCapRank(_mipMc.getChildByTree("infoMc.rankMc"), _profMons.m_capRank);
			_dispRank_save = _profMons.m_rank;
		}
	}

	protected void _updateCost()
	{
		if (_bDispCost && _dispCost_save != _profMons.m_cost)
		{
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.costMc.gradMc"), _profMons.m_cost.ToString());
			_dispCost_save = _profMons.m_cost;
		}
	}

	protected void _updateHpMp()
	{
		// Compares the values copied by updateHpMp, not the profile directly, so a change to the
		// profile HP shows only after updateHpMp runs.
		if (_bDispHpMp && (_dispNowHp_save != _dispNowHp || _dispNowMp_save != _dispNowMp || _dispMaxHp_save != _dispMaxHp || _dispMaxMp_save != _dispMaxMp))
		{
			MonsterCommon.updateHpMpMc(_mipMc.getChildByTree("infoMc.HpMpBarMc"), _dispNowHp, _dispMaxHp, _dispNowMp, _dispMaxMp);
			_dispNowHp_save = _dispNowHp;
			_dispNowMp_save = _dispNowMp;
			_dispMaxHp_save = _dispMaxHp;
			_dispMaxMp_save = _dispMaxMp;
		}
	}

	protected void _updateAtkDef()
	{
		if (_bDispAtkDef && (_dispTotalAtk_save != _profMons.m_totalAtk || _dispTotalDef_save != _profMons.m_totalDef))
		{
			string atkText = _profMons.m_totalAtk.ToString();
			string defText = _profMons.m_totalDef.ToString();
			// The width is the longer digit count plus one: attack 1234 and defence 56 give width
			// 5. Both numbers and both labels are padded to this width with addSpace, then
			// converted to full-width characters.
			int width = ZnUtils.max(atkText.Length, defText.Length) + 1;
			atkText = ZnUtils.str2zenkaku(ZnUtils.addSpace(atkText, width, back: false));
			defText = ZnUtils.str2zenkaku(ZnUtils.addSpace(defText, width, back: false));
			string atkLabel = "攻";
			string defLabel = "守";
			atkLabel = ZnUtils.str2zenkaku(ZnUtils.addSpace(atkLabel, width, back: true));
			defLabel = ZnUtils.str2zenkaku(ZnUtils.addSpace(defLabel, width, back: true));
			// These writes go to the same statusMc/valueMc text clips that _updateDstatus uses.
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.statusMc"), atkLabel);
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.valueMc"), atkText);
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.status2Mc"), defLabel);
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.value2Mc"), defText);
			_dispTotalAtk_save = _profMons.m_totalAtk;
			_dispTotalDef_save = _profMons.m_totalDef;
		}
	}

	/// <summary>
	/// Status shows only when enabled and _dstatus is nonzero, so 0 means there is no status to
	/// show.
	/// </summary>
	protected bool _bStatusVisible =>
		_bDispStatus && _dstatus != 0;

	protected void _updateDstatus()
	{
		bool bStatusVisible = _bStatusVisible;
		// The title and parameter for the status code come from MonsterCommon and are rewritten
		// only when the code differs from the last one drawn.
		if (bStatusVisible && _dispDStatus_save != _dstatus)
		{
			string dStatusTitle = MonsterCommon.getDStatusTitle(_dstatus);
			string dStatusParam = MonsterCommon.getDStatusParam(_dstatus, _profMons);
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.statusMc"), dStatusTitle);
			TextControl.setTextGradation(_mipMc.getChildByTree("infoMc.valueMc"), dStatusParam);
			_dispDStatus_save = _dstatus;
		}
	}
}
