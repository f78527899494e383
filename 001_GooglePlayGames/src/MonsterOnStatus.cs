/*
 * Shows a floating profile label (name, level, sex, rank and HP/MP bars) for one battle monster,
 * built from the "MonsterIconMc" clip. setMonster picks the monster by unique id, refreshes its
 * name, sex and rank, detaches the clip and starts a three-frame countdown. control must then be
 * called every frame: when the countdown ends it attaches the clip to the parent and snaps the
 * bars to the monster's values, and after that it repositions the name and info parts and eases
 * the bars toward the live HP/MP. The drag, pause-menu, HP-bar and enemy flags together choose
 * which labels the name and foot-info clips play. Each method looks the monster up again through
 * the manager, so a monster that disappears clears the display.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

// プロファイル
public class MonsterOnStatus
{
	/// <summary>
	/// Container the clip is added to once the show countdown reaches zero.
	/// </summary>
	protected DisplayObjectContainer _parent;
	protected CreatureManager _manager;
	/// <summary>
	/// Unique id of the shown monster; -1 means none, and control then returns at once.
	/// </summary>
	protected int _monsId;
	protected bool _bDrag;
	/// <summary>
	/// Offset added to the caption position in the plain layout; eased toward _getFinishOfsPos each
	/// frame rather than jumping.
	/// </summary>
	protected AsPoint _ofsPos;
	protected bool _bPauseMenu;
	/// <summary>
	/// Authored x/y of the name clip, read after the first label choice; only its x is reused as a
	/// base when placing the name.
	/// </summary>
	protected AsPoint _nameOrgPos;
	protected AsPoint _infoOrgPos;
	protected MovieClip _mipMc;
	/// <summary>
	/// Frames left before the clip is attached; setMonster sets it to 3.
	/// </summary>
	protected int _preShowFrame;
	/// <summary>
	/// Displayed HP, kept as float so it can ease by fractions; it differs from the monster's HP
	/// while the bar animates.
	/// </summary>
	protected float _dispNowHp;
	protected float _dispNowMp;
	/// <summary>
	/// Forces one bar redraw in _controlHpMp after a monster switch, even if nothing changed.
	/// </summary>
	protected bool _bAutoDispStatus;
	protected bool _bDispHPBar;
	protected bool _bEnemyInfo;
	/// <summary>
	/// Vertical gap from the name clip down to the info clip in the plain layout.
	/// </summary>
	protected float _INFO_FOLLOW_OFS_Y = 30.0f;


	public MonsterOnStatus(DisplayObjectContainer parent, CreatureManager manager, bool bPauseMenu)
	{
		_parent = parent;
		_manager = manager;
		_monsId = -1;
		_bDrag = false;
		_bDispHPBar = false;
		_ofsPos = new AsPoint();
		_bPauseMenu = bPauseMenu;
		_bEnemyInfo = false;
		// Loads the icon clip and hides badge and info parts this display never shows.
		_mipMc = ResourceManager.getInstance().createResource("MonsterIconMc", MonsterOnStatus.getSwfPath());
		(_mipMc.getChildByName("newMc")).visible = false;
		(_mipMc.getChildByName("stamemMc")).visible = false;
		(_mipMc.getChildByName("eatMc")).visible = false;
		(_mipMc.getChildByName("sexMc")).visible = false;
		(_mipMc.getChildByName("lockMc")).visible = false;
		((_mipMc.getChildByTree("infoMc.statusMc")) as DisplayObject).visible = false;
		((_mipMc.getChildByTree("infoMc.valueMc")) as DisplayObject).visible = false;
		((_mipMc.getChildByTree("infoMc.costMc")) as DisplayObject).visible = false;
		(_mipMc.getChildByName("passiveMc")).visible = false;
		MonsterCommon.initializeHpMpMc(_mipMc.getChildByTree("infoMc.HpMpBarMc"));
		// Picks the starting name and foot labels from the flags; all are false here except the
		// pause-menu flag.
		_updateDispInfo();

		// Read after _updateDispInfo so the stored positions belong to the label just chosen.
		_nameOrgPos = new AsPoint((_mipMc.getChildByName("nameLvRankMc")).x, (_mipMc.getChildByName("nameLvRankMc")).y);
		_infoOrgPos = new AsPoint((_mipMc.getChildByName("infoMc")).x, (_mipMc.getChildByName("infoMc")).y);
	}


	public static string getSwfPath()
	{
		return "UserInterface/UI_MonsIconProf.swf";
	}


	/// <summary>
	/// After release _mipMc is null and the other methods use it directly, so none of them may be
	/// called afterwards.
	/// </summary>
	public void release()
	{
		if (_mipMc != null && _mipMc.parent != null)
		{
			_mipMc.parent.removeChild(_mipMc);
		}

		_mipMc = null;
	}


	public bool m_bDrag
	{
		get
		{
			return _bDrag;
		}
		set
		{
			// Acting only on a real change avoids replaying labels every time the same value is
			// assigned.
			if (_bDrag != value)
			{
				_bDrag = value;
				_updateDispInfo();

				// アルファ非表示中の時は変化させない
				if (_mipMc.parent == null)
				{
					// While the clip is detached the offset snaps to the new target, so it does
					// not visibly slide in when shown.
					_ofsPos = _getFinishOfsPos();
				}
			}
		}
	}


	public void control()
	{
		if (_monsId == -1)
		{
			return;
		}
     
		BattleMonster mons = _manager.getMonster(_monsId);

		// モンスターが居る
		if (mons != null)
		{
			// Countdown example: setMonster sets 3, calls decrement to 2, 1, 0, and the clip is
			// attached on the third call.
			if (_mipMc.parent == null)
			{
				_preShowFrame--;
				if (_preShowFrame <= 0)
				{
					_parent.addChild(_mipMc);
					// Snaps the displayed HP/MP to the real values so the bars do not animate from
					// a previous monster's numbers.
					_setHpMp();
				}
			}

			if (_mipMc.parent != null)
			{
				_controlPos();
				_controlHpMp();
			}
		}
		else
		{
			// The monster no longer exists; clearing sets the id to -1 and detaches the clip.
			setMonster(null);
		}
	}


	//---------------------------------
	// モンスター情報を設定する
	// 引数: mons	バトルモンスター
	//---------------------------------
	public void setMonster(BattleMonster mons)
	{
		// Passing the already-shown monster changes nothing, so the countdown is not restarted.
		int monsId = mons != null ? mons.m_uniqId : -1;
		if (_monsId != monsId)
		{
			_monsId = monsId;
			_bAutoDispStatus = true;

			// 従来の親からモンスターアイコンを削除する
			if (_mipMc.parent != null)
			{
				_mipMc.parent.removeChild(_mipMc);
			}

			BattleMonster mons2 = _manager.getMonster(_monsId);

			if (mons2 != null)
			{
				// The enemy flag feeds _isNameSideRank and _decideFootInfoLabel in the pause-menu
				// layout.
				_bEnemyInfo = mons2.m_bDivEnemy;
				_updateDispInfo();
				_updateNameLv();
				_updateSex();
				_updateRank();

				_preShowFrame = 3;
			}
		}
	}
   

   
	//---------------------------------
	// HPバー表示の設定
	//---------------------------------
	public bool m_bDispHPBar
	{
		// Write-only; each assignment re-evaluates the labels.
		set
		{
			_bDispHPBar = value;
			_updateDispInfo();
		}
	}

   

	//---------------------------------
	// 可視状態の設定
	//---------------------------------
	public bool m_bVisible
	{
		set
		{
			_mipMc.visible = value;
		}
	}


	//---------------------------------
	// 仮の座標オフセットを取得する
	//---------------------------------
	protected AsPoint _getFinishOfsPos()
	{
		// Cloned so easing _ofsPos never alters the shared Config points.
		return _bDrag == true ? Config.MONSTATUS_DRAG_NAME_OFS.clone() : Config.MONSTATUS_NO_DRAG_NAME_OFS.clone();
	}


	//---------------------------------
	// 座標制御
	//---------------------------------
	protected void _controlPos()
	{
		BattleMonster mons = _manager.getMonster(_monsId);

		if (mons != null)
		{
			// The clip's origin sits on the monster's global position, rounded to whole pixels;
			// child parts are placed relative to it.
			AsPoint bottomPos = mons.m_globalPos;
			_mipMc.x = Mathf.Round(bottomPos.x);
			_mipMc.y = Mathf.Round(bottomPos.y);

			_ofsPos = Interpolate.getDeceleration2Pos(_ofsPos, _getFinishOfsPos(), 0.5f, 2, 64.0f);

			AsPoint namePos;

			// Pause menu or HP-bar layout: name 10 px above the top icon point, info 17 px below
			// the monster's bottom point, both converted into clip-local space.
			if (_bPauseMenu || _bDispHPBar)
			{
				AsPoint hpBarPos = mons.calcTopIconGlobalPos();
				namePos = new AsPoint(_mipMc.globalToLocal(hpBarPos.v));

				namePos.x += _nameOrgPos.x;
				namePos.y -= 10;

				_mipMc.getChildByName("nameLvRankMc").x = Mathf.Round(namePos.x);
				_mipMc.getChildByName("nameLvRankMc").y = Mathf.Round(namePos.y);

				AsPoint infoPos = new AsPoint(_mipMc.globalToLocal(mons.m_bottomGlobalPos.v));
				infoPos.x += _infoOrgPos.x;
				infoPos.y += 17;
              
				_mipMc.getChildByName("infoMc").x = Mathf.Round(infoPos.x);
				_mipMc.getChildByName("infoMc").y = Mathf.Round(infoPos.y);
			}
			else
			{
				// Plain layout: the name follows the caption point plus the eased offset, and the
				// info clip hangs _INFO_FOLLOW_OFS_Y below the name.
				AsPoint namePos2 = mons.m_captionGlobalPos;
				namePos2.x = namePos2.x + _ofsPos.x;
				namePos2.y = namePos2.y + _ofsPos.y;
				AsPoint namePos3 = new AsPoint(_mipMc.globalToLocal(namePos2.v));

				namePos = namePos3.clone();
				namePos.x += _nameOrgPos.x;

				_mipMc.getChildByName("nameLvRankMc").x = Mathf.Round(namePos3.x);
				_mipMc.getChildByName("nameLvRankMc").y = Mathf.Round(namePos3.y);

				_mipMc.getChildByName("infoMc").x = _mipMc.getChildByName("nameLvRankMc").x;
				_mipMc.getChildByName("infoMc").y = _mipMc.getChildByName("nameLvRankMc").y + _INFO_FOLLOW_OFS_Y;
			}
		}
	}


	//---------------------------------
	// 名前とレベルの更新
	//---------------------------------
	protected void _updateNameLv()
	{
		BattleMonster mons = _manager.getMonster(_monsId);
     
		if (mons != null)
		{
			// Pink (0xff88aa) and the numeric level when m_bNotArrow is set; otherwise white text
			// with the m_dispLevel string.
			string colorTag = TextControl.createColorTag( mons.m_profMons.m_bNotArrow == true ? (uint)0xff88aa : (uint)0xffffff );
			if (mons.m_profMons.m_bNotArrow == true)
			{
				TextControl.setText(_mipMc.getChildByTree("nameLvRankMc.nameLvMc.textDt"), Printf.printf(colorTag + "%s Lv:%d", mons.m_nick, mons.m_profMons.m_level));
			}
			else
			{
				TextControl.setText(_mipMc.getChildByTree("nameLvRankMc.nameLvMc.textDt"), Printf.printf(colorTag + "%s Lv:%s", mons.m_nick, mons.m_dispLevel));
			}
		}

		// The personal badge is hidden on every call, whether or not a monster was found.
		_mipMc.getChildByTree("nameLvRankMc.personalMc").visible = false;
	}
   

	//---------------------------------
	// 性別の更新
	//---------------------------------
	protected void _updateSex()
	{
		BattleMonster mons = _manager.getMonster(_monsId);
     
		if (mons != null)
		{
			MovieClip sexMc = _mipMc.getChildByTree("nameLvRankMc.sexMc") as MovieClip;
			if (sexMc != null)
			{
				// The alternative sex label applies only to an enemy in a non-PvP battle with
				// m_bNotArrow set.
				bool bNameColor = mons.m_bDivEnemy == true && mons.m_manager.m_battleParam.m_bPvp == false && mons.m_profMons.m_bNotArrow == true;
				ZnUtils.StopLabel(sexMc, MonsterCommon.getSexLabel(mons.m_profMons.m_sex, bNameColor));
			}
		}
	}


	//---------------------------------
	// ランクの更新
	//---------------------------------
	protected void _updateRank()
	{
		BattleMonster mons = _manager.getMonster(_monsId);
     
		if (mons != null)
		{
			// The rank label is indexed by m_rank, and both rank clips get the same label and cap
			// rank so they always agree.
			string label = MonsterCommon.A_LABEL_RANK[mons.m_profMons.m_rank];
			ZnUtils.StopLabel(_mipMc.getChildByTree("nameLvRankMc.rankMc"), label);
			ZnUtils.StopLabel(_mipMc.getChildByTree("infoMc.rankMc"), label);

			MonsterCommon.setupTextCapRank(_mipMc.getChildByTree("nameLvRankMc.rankMc"), mons.m_profMons.m_capRank);
			MonsterCommon.setupTextCapRank(_mipMc.getChildByTree("infoMc.rankMc"), mons.m_profMons.m_capRank);
		}
	}


	//---------------------------------
	// 名前横表記か判定する
	//---------------------------------
	protected bool _isNameSideRank()
	{
		// Rank sits beside the name in the plain layout (no drag, pause menu or HP bar), or in the
		// pause menu when the monster is an enemy.
		bool bVsEnemy = _bPauseMenu == true && _bEnemyInfo == true;
		return _bDrag == false && _bPauseMenu == false && _bDispHPBar == false || bVsEnemy == true;
	}


	//---------------------------------
	// 下部情報の固定ラベルを取得する
	//---------------------------------
	protected string _decideFootInfoLabel()
	{
		// Builds the foot label from parts: "r" when rank is not beside the name, "hm" when HP/MP
		// bars show. Example: dragging outside the pause menu gives "r_hm"; the plain layout gives
		// null.
		ArrayList aLabel = new ArrayList();
		if (_isNameSideRank() == false)
		{
			aLabel.Add("r");
		}

		if (_bDrag == true || (_bPauseMenu == true && _bEnemyInfo == false) || _bDispHPBar == true)
		{
			aLabel.Add("hm");
		}

		if (aLabel.Count == 0)
			return null;

		return AScomp.join(aLabel, "_");
	}
   

	//---------------------------------
	// 表示情報を更新する
	//---------------------------------
	protected void _updateDispInfo()
	{
		// "r_nl_se" puts rank beside name; "nl" is name and level only. Name and sex are written
		// again after each label switch.
		string baseLabel = _isNameSideRank() ? "r_nl_se" : "nl";
		if (((_mipMc.getChildByName("nameLvRankMc")) as MovieClip).currentLabel != baseLabel)
		{
			ZnUtils.playLabel(_mipMc.getChildByName("nameLvRankMc"), baseLabel);
			_updateNameLv();
			_updateSex();
		}


		string footInfoLabel = _decideFootInfoLabel();
		// A null foot label hides the info clip entirely.
		bool bFootInfoVisible = !(footInfoLabel == null);
		(_mipMc.getChildByName("infoMc")).visible = bFootInfoVisible;

		if (bFootInfoVisible == true
		&& ((_mipMc.getChildByName("infoMc")) as MovieClip).currentLabel != footInfoLabel)
		{
			ZnUtils.StopLabel(_mipMc.getChildByName("infoMc"), footInfoLabel);
		}
	}

	//---------------------------------
	// HPとMPを設定する
	//---------------------------------
	protected void _setHpMp()
	{
		BattleMonster mons = _manager.getMonster(_monsId);
     
		if (mons != null)
		{
			// Displayed values are set directly here, not eased.
			_dispNowHp = mons.m_hp;
			_dispNowMp = mons.m_mp;

			_updateHpMp();
		}
	}


	//---------------------------------
	// HPとMPを制御する
	//---------------------------------
	protected void _controlHpMp()
	{
		BattleMonster mons = _manager.getMonster(_monsId);

		if (mons != null)
		{
			float start;
			float end;
			float result;
			// Starts from _bAutoDispStatus so the first frame after a monster switch redraws even
			// without any change.
			bool bUpdate = _bAutoDispStatus;
			if (_dispNowHp != mons.m_hp)
			{
				// Eases the HP ratio and scales it back. Example: shown 80, actual 50, max 100
				// gives start 0.8 and end 0.5, and the eased ratio times 100 becomes the new
				// displayed HP.
				start = _dispNowHp / mons.m_hpMax;
				end = (float)mons.m_hp / (float)mons.m_hpMax;

				result = Interpolate.getDeceleration2N(start, end, 0.5f, 0.01f, 0.1f);
				_dispNowHp = result * mons.m_hpMax;

				// Within 1 point the value snaps to the exact HP, which ends the animation.
				if (AScomp.Abs(_dispNowHp - mons.m_hp) <= 1)
				{
					_dispNowHp = mons.m_hp;
				}

				bUpdate = true;
			}

			if (_dispNowMp != mons.m_mp)
			{
				start = _dispNowMp / mons.m_mpMax;
				end = (float)mons.m_mp / (float)mons.m_mpMax;

				result = Interpolate.getDeceleration2N(start, end, 0.5f, 0.01f, 0.1f);
				_dispNowMp = result * mons.m_mpMax;

				if (AScomp.Abs(_dispNowMp - mons.m_mp) <= 1)
				{
					_dispNowMp = mons.m_mp;
				}

				bUpdate = true;
			}

			if (bUpdate == true)
			{
				_updateHpMp();
				_bAutoDispStatus = false;
			}
		}
	}


	//---------------------------------
	// HPとMPを更新する
	//---------------------------------
	protected void _updateHpMp()
	{
		BattleMonster mons = _manager.getMonster(_monsId);
     
		if (mons != null)
		{
			// Displayed values are passed as ints through AScomp.toInt.
			MonsterCommon.updateHpMpMc(_mipMc.getChildByTree("infoMc.HpMpBarMc"), AScomp.toInt(_dispNowHp), mons.m_hpMax, AScomp.toInt(_dispNowMp), mons.m_mpMax);
		}
	}
}
