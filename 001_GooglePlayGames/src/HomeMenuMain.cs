using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// The home screen: the party monsters wander over the home field, can be picked up and dropped,
/// and a long press on one asks for its status. The buttons of the home screen (information,
/// mail, parade and the mission banner) set m_mode, which HomeMenuProcess reads and resets.
/// Visiting another player's home (bOther) shows only the field and the monsters.
/// </summary>
public class HomeMenuMain
{
	public enum MODE
	{
		NONE,
		PROFILE,
		MAIL,
		PARADE,
		MISSION,
	}

	/// <summary>
	/// Resources the home screen needs before it is built.
	/// </summary>
	public static readonly ArrayList SWF_RESOURCE_PATH = new ArrayList
	{
		_SWF_PATH,
		"UserInterface/UI_MonsIconProf.swf",
		MonsterShortCutMenu.SWF_FILE,
	};

	protected const string _SWF_PATH	= "main/UI_Home.swf";
	protected const string _MC_NAME		= "homeMc";

	/// <summary>
	/// The field the monsters walk in; its right edge is the one HomeMonsterIcon rebounds from.
	/// </summary>
	protected static readonly Rectangle _MOVE_RANGE = new Rectangle(102.4f, 317.0f, 819.2f, 195.0f);
	protected const float _DEPTH_SCALE_MIN = 0.75f;
	protected const float _DEPTH_SCALE_MAX = 1.0f;

	protected DisplayObjectContainer	_parent;
	protected MovieClip					_mc;
	protected Sprite					_mcDishMonster;		// モンスター・宝箱の親.
	protected Sprite					_mcShadow;			// 影.
	protected DepthField				_depthField;
	protected ArrayList					_aDepth;			// 奥行ソート対象(IDepthObject).
	protected List<ProfileMonster>		_aMonsterProf;
	protected List<HomeMonsterIcon>		_aMonsterIcon;
	protected Rectangle					_moveRange;
	protected bool						_bOther;

	protected DisplayObjectContainer	_missionInfoNull;
	protected MissionBannerBtn			_missionBanner;

	protected ButtonManager				_buttonManager;
	protected List<ButtonBase>			_aButton;
	protected ButtonBase				_infoBtn;
	protected ButtonBase				_mailBtn;
	protected ButtonBase				_paradeBtn;

	protected MODE						_mode;
	protected bool						_bEnableButton;
	protected bool						_bEnablePickup;
	protected bool						_bBBSStarted;
	protected bool						_bBBSOpened;

	// ピックアップ.
	protected MonsterShortCutMenu		_shortCutMenu;
	protected HomeMonsterIcon			_pickupMonster;
	protected HomeMonsterIcon			_statusMonster;
	protected bool						_bDrag;
	protected AsPoint					_pickupPos;
	protected AsPoint					_dragStartPos;

	public HomeMenuMain(DisplayObjectContainer parent, List<ProfileMonster> aMonsterProf, bool bOther = false)
		: this(parent, aMonsterProf, null, bOther)
	{
	}

	public HomeMenuMain(DisplayObjectContainer parent, List<ProfileMonster> aMonsterProf, DisplayObjectContainer missionInfoNull, bool bOther)
	{
		_parent				= parent;
		_aMonsterProf		= aMonsterProf != null ? aMonsterProf : new List<ProfileMonster>();
		_missionInfoNull	= missionInfoNull;
		_bOther				= bOther;
		_mode				= MODE.NONE;
		_aDepth				= new ArrayList();
		_aMonsterIcon		= new List<HomeMonsterIcon>();
		_aButton			= new List<ButtonBase>();
		_moveRange			= _MOVE_RANGE.clone();

		_mc = ResourceManager.getInstance().createResource(_MC_NAME, _SWF_PATH);
		_parent.addChild(_mc);

		_buttonManager = new ButtonManager();
		_buttonManager.initialize(0);
		_buttonManager.enable(true);

		_createField();
		_createMonster();
		_createOther();
		_startTeamBBS();

		_shortCutMenu = new MonsterShortCutMenu();

		// Input starts off; the owning process enables it once the screen is shown.
		enableButton(false);
		enablePickup(false);
	}

	//==================================================================
	// プロパティ.
	//==================================================================
	public MovieClip m_mc
	{
		get { return _mc; }
	}

	/// <summary>
	/// The menu picked on the home screen, NONE until a button is pressed.
	/// </summary>
	public MODE m_mode
	{
		get { return _mode; }
	}

	/// <summary>
	/// The monster whose status was asked for by a long press, null when none.
	/// </summary>
	public HomeMonsterIcon m_statusMonster
	{
		get { return _statusMonster; }
	}

	//==================================================================
	// 解放・制御.
	//==================================================================
	public virtual void release()
	{
		if (_bBBSStarted)
		{
			ProcessMain.getInstance().m_teamBBS.release();
			_bBBSStarted = false;
		}

		if (_shortCutMenu != null)
		{
			_shortCutMenu.release();
			_shortCutMenu = null;
		}
		_pickupMonster = null;
		_statusMonster = null;

		foreach (HomeMonsterIcon icon in _aMonsterIcon)
		{
			icon.release();
		}
		_aMonsterIcon.Clear();
		_aDepth.Clear();

		if (_missionBanner != null)
		{
			_buttonManager.delButton(_missionBanner, true);
			_missionBanner = null;
		}
		foreach (ButtonBase btn in _aButton)
		{
			_buttonManager.delButton(btn, true);
		}
		_aButton.Clear();
		_infoBtn	= null;
		_mailBtn	= null;
		_paradeBtn	= null;
		if (_buttonManager != null)
		{
			_buttonManager.finalize();
			_buttonManager = null;
		}

		if (_depthField != null)
		{
			_depthField.release();
			_depthField = null;
		}

		ZnUtils.removeParent(_mc);
		_mc				= null;
		_mcDishMonster	= null;
		_mcShadow		= null;
		_parent			= null;
	}

	public virtual void control()
	{
		foreach (HomeMonsterIcon icon in _aMonsterIcon)
		{
			icon.control();
		}

		if (_shortCutMenu != null)
		{
			_shortCutMenu.control();
		}

		if (_missionBanner != null)
		{
			_missionBanner.control();
		}

		_depthField.zSortAndDraw(_aDepth);
	}

	//==================================================================
	// 生成.
	//==================================================================
	/// <summary>
	/// The clip that holds the monsters.
	/// </summary>
	protected virtual MovieClip _getMonsNull()
	{
		return _mc.getChildByTree("bgMc.monsNull") as MovieClip;
	}

	protected void _createField()
	{
		DisplayObjectContainer monsNull = _getMonsNull();
		if (monsNull == null)
		{
			monsNull = _mc;
		}

		_mcShadow = new Sprite();
		monsNull.addChild(_mcShadow);
		_mcDishMonster = new Sprite();
		monsNull.addChild(_mcDishMonster);

		_depthField = new DepthField(_mcDishMonster, _mcShadow);
		_depthField.initialize(_moveRange, _DEPTH_SCALE_MIN, _DEPTH_SCALE_MAX);
	}

	protected void _createMonster()
	{
		ZnRandom rand = ZnRandom.globalInstance();

		foreach (ProfileMonster prof in _aMonsterProf)
		{
			HomeMonsterIcon icon = new HomeMonsterIcon(prof, this);
			icon.setParent(_mcDishMonster);
			icon.m_shadowLayer = _mcShadow;
			icon.setDepthField(_depthField);
			icon.m_moveRange = _moveRange;

			// Each monster starts at a random point of the field.
			AsPoint pos = new AsPoint(
				rand.getRange16(AScomp.toInt(_moveRange.left), AScomp.toInt(_moveRange.right)),
				rand.getRange16(AScomp.toInt(_moveRange.top), AScomp.toInt(_moveRange.bottom)));
			icon.m_pos = pos;
			icon.m_moveEndPos = pos;

			_aMonsterIcon.Add(icon);
			_aDepth.Add(icon);
		}
	}

	/// <summary>
	/// Builds the rest of the screen: the menu buttons and the mission banner of the player's own
	/// home.
	/// </summary>
	protected virtual void _createOther()
	{
		if (_bOther)
		{
			return;
		}

		DisplayObject mc;

		mc = _mc.getChildByName("informationBtn");
		if (mc != null)
		{
			_infoBtn = _addButton(mc, _cbClickInfoBtn);
		}

		mc = _mc.getChildByName("mailBtn");
		if (mc != null)
		{
			_mailBtn = _addButton(mc, _cbClickMailBtn);
		}

		mc = _mc.getChildByName("paradeBtn");
		if (mc != null)
		{
			_paradeBtn = _addButton(mc, _cbClickParadeBtn);
		}

		if (_missionInfoNull != null)
		{
			_missionBanner = new MissionBannerBtn(_missionInfoNull, _cbClickMissionBtn);
			_buttonManager.addButton(_missionBanner);
			_missionBanner.startIn();
		}

		updateMailUnreadCount();
		updateInfoUnreadStatus();
	}

	/// <summary>
	/// Shows the team board button on the home screen; while the board is open the home screen
	/// takes no input.
	/// </summary>
	protected virtual void _startTeamBBS()
	{
		ProcessMain.getInstance().m_teamBBS.start(_parent, ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.HOME, (bool bOpened) =>
		{
			_bBBSOpened = bOpened;
			_updateButtonEnable();
		}).show(true);
		_bBBSStarted = true;
	}

	protected ButtonBase _addButton(DisplayObject mc, ZnCallback.ButtonCallback cbClick)
	{
		ButtonBase btn = _buttonManager.createButton(mc, cbClick);
		_aButton.Add(btn);
		return btn;
	}

	//==================================================================
	// ボタン.
	//==================================================================
	public void enableButton(bool bEnable)
	{
		_bEnableButton = bEnable;
		_updateButtonEnable();
	}

	/// <summary>
	/// A paused screen keeps its buttons as they look but takes no clicks.
	/// </summary>
	public void pauseButton(bool bPause)
	{
		if (_buttonManager != null)
		{
			_buttonManager.enable(!bPause);
		}
	}

	protected void _updateButtonEnable()
	{
		bool bEnable = _bEnableButton && !_bBBSOpened;
		foreach (ButtonBase btn in _aButton)
		{
			btn.enable(bEnable);
		}
		if (_missionBanner != null)
		{
			_missionBanner.enable(bEnable);
		}
	}

	/// <summary>
	/// Back to no menu, after the menu picked last has been shown.
	/// </summary>
	public void resetMode()
	{
		_mode = MODE.NONE;
	}

	protected void _selectMode(MODE mode)
	{
		_mode = mode;
		enableButton(false);
	}

	protected void _cbClickInfoBtn(ButtonBase btn, AsPoint pos)
	{
		_selectMode(MODE.PROFILE);
	}

	protected void _cbClickMailBtn(ButtonBase btn, AsPoint pos)
	{
		_selectMode(MODE.MAIL);
	}

	protected void _cbClickParadeBtn(ButtonBase btn, AsPoint pos)
	{
		_selectMode(MODE.PARADE);
	}

	protected void _cbClickMissionBtn(ButtonBase btn, AsPoint pos)
	{
		_selectMode(MODE.MISSION);
	}

	/// <summary>
	/// Shows the number of unread mails on the mail button; the badge hides at zero.
	/// </summary>
	public void updateMailUnreadCount()
	{
		if (_mailBtn == null)
		{
			return;
		}
		int count = ProfileSystem.m_profileUser.m_mailBoxUnreadCount;
		MovieClip badge = _mailBtn.movie.getChildByName("numMc") as MovieClip;
		if (badge != null)
		{
			badge.visible = count > 0;
			TextControl.setText(badge.getChildByTree("textDt"), count.ToString(), false, true);
		}
	}

	/// <summary>
	/// Shows the new mark on the information button while unread information is left.
	/// </summary>
	public void updateInfoUnreadStatus()
	{
		if (_infoBtn == null)
		{
			return;
		}
		DisplayObject newMc = _infoBtn.movie.getChildByName("newMc");
		if (newMc != null)
		{
			newMc.visible = ProfileSystem.m_profileUser.m_informationUnreadCount > 0;
		}
	}

	/// <summary>
	/// Shows the monsters' names again, after one was renamed.
	/// </summary>
	public void updateMonsterName()
	{
		foreach (HomeMonsterIcon icon in _aMonsterIcon)
		{
			icon.updateNameLvRank();
		}
	}

	//==================================================================
	// ピックアップ.
	//==================================================================
	public void enablePickup(bool bEnable)
	{
		_bEnablePickup = bEnable;
		if (!bEnable && _pickupMonster != null)
		{
			endPickupMonster(null);
		}
	}

	public bool isPickup()
	{
		return _pickupMonster != null;
	}

	/// <summary>
	/// True once a long press has asked for a monster's status.
	/// </summary>
	public bool isStatus()
	{
		return _statusMonster != null;
	}

	public void clearStatsu()
	{
		_statusMonster = null;
	}

	/// <summary>
	/// Picks the front-most monster under the stage point and starts the long press meter. Moving
	/// the finger then drags the monster; holding it still until the meter fills asks for its
	/// status.
	/// </summary>
	public bool startPickupMonster(AsPoint pos)
	{
		if (!_bEnablePickup || _pickupMonster != null || _bBBSOpened)
		{
			return false;
		}
		if (ButtonManager.getInstance().m_bOnButton || _buttonManager.m_bOnButton)
		{
			return false;
		}

		HomeMonsterIcon hit = null;
		float hitDepth = float.MinValue;
		foreach (HomeMonsterIcon icon in _aMonsterIcon)
		{
			if (icon.m_bDrag || icon.isModPos())
			{
				continue;
			}
			if (icon.isHitGlobalPos(pos) && icon.getDepth() >= hitDepth)
			{
				hit = icon;
				hitDepth = icon.getDepth();
			}
		}
		if (hit == null)
		{
			return false;
		}

		_pickupMonster	= hit;
		_pickupPos		= pos.clone();
		_bDrag			= false;

		_shortCutMenu.open(ProcessMain.getInstance().getPriority(1), _cbShortCutMenu, true, 1);
		return true;
	}

	public void movePickupMonster(AsPoint pos)
	{
		if (_pickupMonster == null || !_bDrag)
		{
			return;
		}
		// The monster follows the finger by the distance moved since the pickup.
		AsPoint dragPos = new AsPoint();
		dragPos.x = _dragStartPos.x + pos.x - _pickupPos.x;
		dragPos.y = _dragStartPos.y + pos.y - _pickupPos.y;
		_pickupMonster.m_dragTargetPos = dragPos;
	}

	/// <summary>
	/// Ends the pickup. A dragged monster is dropped; if it lands outside the field it walks back
	/// to the nearest point of it. A null point ends the pickup without a drop position.
	/// </summary>
	public void endPickupMonster(AsPoint pos)
	{
		if (_pickupMonster == null)
		{
			return;
		}

		if (_bDrag)
		{
			if (pos != null)
			{
				movePickupMonster(pos);
			}
			_pickupMonster.m_moveEndPos = _limitInRange(_pickupMonster.m_pos);
			_pickupMonster.endDragPhase();
		}

		_pickupMonster	= null;
		_bDrag			= false;
	}

	protected void _cbShortCutMenu(int select)
	{
		if (_pickupMonster == null)
		{
			return;
		}

		switch (select)
		{
		case MonsterShortCutMenu.SELECT_MONSTER:
			// The finger moved: the monster is lifted and follows it.
			_startDrag();
			break;
		case MonsterShortCutMenu.SELECT_MENU:
			// Held until the meter filled: its status is asked for.
			_statusMonster = _pickupMonster;
			break;
		}
	}

	protected void _startDrag()
	{
		_bDrag = true;
		_dragStartPos = _pickupMonster.m_globalPos;
		_pickupMonster.startDragPhase();
		_pickupMonster.m_dragTargetPos = _dragStartPos;
		movePickupMonster(InputManager.getInstance().getPoint());
	}

	//==================================================================
	// 移動範囲.
	//==================================================================
	/// <summary>
	/// Keeps the destinations that lie in the field and leave room from the other monsters.
	/// </summary>
	public ArrayList checkMonsMovePos(HomeMonsterIcon mons, ArrayList aPos)
	{
		ArrayList result = new ArrayList();
		foreach (AsPoint pos in aPos)
		{
			if (!checkMoveInRange(pos))
			{
				continue;
			}
			bool bNear = false;
			foreach (HomeMonsterIcon other in _aMonsterIcon)
			{
				if (other == mons)
				{
					continue;
				}
				AsPoint diff = other.m_moveEndPos.subtract(pos);
				float len = mons.m_collisionSize + other.m_collisionSize;
				if (diff.length < len)
				{
					bNear = true;
					break;
				}
			}
			if (!bNear)
			{
				result.Add(pos);
			}
		}
		return result;
	}

	public bool checkMoveInRange(AsPoint pos)
	{
		return _moveRange.contains(pos.x, pos.y);
	}

	/// <summary>
	/// The range a monster may move in at the given point, or null outside of it.
	/// </summary>
	public Rectangle getMoveRange(AsPoint pos)
	{
		return checkMoveInRange(pos) ? _moveRange : null;
	}

	/// <summary>
	/// The offsets from the monster, moved by vec, to every other monster it would touch there.
	/// </summary>
	public List<AsPoint> checkNearMons(HomeMonsterIcon mons, AsPoint vec)
	{
		List<AsPoint> result = new List<AsPoint>();
		AsPoint dest = mons.m_pos.add(vec);
		foreach (HomeMonsterIcon other in _aMonsterIcon)
		{
			if (other == mons || other.m_bDrag)
			{
				continue;
			}
			AsPoint diff = other.m_pos.subtract(dest);
			float len = mons.m_collisionSize + other.m_collisionSize;
			if (diff.length < len)
			{
				result.Add(diff);
			}
		}
		return result;
	}

	protected AsPoint _limitInRange(AsPoint pos)
	{
		AsPoint result = pos.clone();
		result.x = Mathf.Min(Mathf.Max(result.x, _moveRange.left), _moveRange.right);
		result.y = Mathf.Min(Mathf.Max(result.y, _moveRange.top), _moveRange.bottom);
		return result;
	}
}
