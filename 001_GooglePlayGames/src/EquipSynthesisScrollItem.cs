/*
 * A row in a scrollable equipment list for synthesis, showing one owned equipment and deciding
 * whether it can be touched, selected or must be drawn disabled. The constructor only stores data;
 * _afterLoad builds the clip, checks whether any other owned equipment of the same category pairs
 * with this one, and replays any selection or title mode requested earlier. Several flags gate
 * behaviour, and setDisable, m_bTouchOk, m_bSelectOk and the mouse-over handlers each test an
 * overlapping subset of them. The detail button hands the equipment to the callback given at
 * construction.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
//------------------------------------------------------------------------------
public class EquipSynthesisScrollItem : ScrollViewItemBase {
	//----------------------------------------------------------------------
	private const int							EQUIP_BASE_NUM				= 4;
	//----------------------------------------------------------------------
	public delegate void EquipSynthesisScrollItemFunction(ProfileEquip equip);
	//----------------------------------------------------------------------
	protected EquipSynthesisScrollItemFunction	_cbDetail					= null;
	private ProfileEquip						_equipData					= null;
	private ItemIcon							_icon						= null;

	/// <summary>
	/// When false, an equipment whose m_plus is zero or less cannot be selected, and the select
	/// badge uses a different text.
	/// </summary>
	private bool								_bSynthesis;
	private bool								_bSyntheMax;
	private bool								_bMount;
	/// <summary>
	/// Stays false until _afterLoad, so m_bTouchOk refuses touches before the row is loaded.
	/// </summary>
	private bool								_bSynthesisOk;
	private bool								_bSelectEquip;
	/// <summary>
	/// True when a compatible partner was found in _afterLoad; it is always true when _bSynthesis
	/// is false.
	/// </summary>
	private bool								_bSynthesisNum;
	private bool								_bMain;
	private bool								_bAfterLoad;
	private bool								_bSelect;
	private bool								_bDispName;
	/// <summary>
	/// -1 makes setTitleText show the plus name; any other value shows a status text for that sort
	/// type.
	/// </summary>
	private int									_sortType;
	//----------------------------------------------------------------------
	public EquipSynthesisScrollItem(MovieClip mc, ProfileEquip equipData, bool bSynthesis, EquipSynthesisScrollItemFunction cbFunc) : base(mc)
	{
		_equipData = equipData;
		_cbDetail = cbFunc;
		_bSynthesis = bSynthesis;
		_bMain = false;
		_bMount = false;
		_bSyntheMax = false;
		_bSelectEquip = true;
		_bAfterLoad = false;
		_bSelect = false;
		_bDispName = false;
		_sortType = -1;
	}
	//------------------------------------------------------------------------------
	public override void release()
	{
		// Clears drawn graphics and detaches the icon before the base class releases the clip.
		if (_mc != null && _mc.graphics != null)
		{
			_mc.graphics.clear();
		}
		if (_icon != null && _icon.parent != null)
		{
			_icon.parent.removeChild(_icon);
		}
		_icon = null;
		base.release();
	}
	//------------------------------------------------------------------------------
	protected override bool _longTouch()
	{
		if (!m_bTouchOk)		return false;
		return true;
	}
	//------------------------------------------------------------------------------
	protected override bool _touch()
	{
		if (!m_bTouchOk)		return false;
		return true;
	}
	//------------------------------------------------------------------------------
	protected override bool _touchDown()
	{
		// Returning false means pressing down on a row does nothing here; only touch end and long
		// touch are handled.
		return false;
	}
	//------------------------------------------------------------------------------
	public void touchEnd()
	{
		_touchEnd(this);
	}
	//------------------------------------------------------------------------------
	public void resetSelect()
	{
		_bMain = false;
		_bSelect = false;
		((MovieClip)_mc.getChildByTree("selectIconMc")).visible = false;
		ZnUtils.StopLabel((MovieClip)_mc.getChildByTree("baseMc.listSeatMc"), "off");
	}
	//------------------------------------------------------------------------------
	public void checkSelectInfoId(int equipInfoId)
	{
		_bSelectEquip = true;
		// -1 means no equipment is chosen yet, and the main item is never tested against itself.
		// For example, if equipInfoId is 7 and testSyntheEquip(7) fails, the row turns disabled.
		if (equipInfoId != -1 && !_bMain)
		{
			if (!_equipData.m_equip.testSyntheEquip(equipInfoId)) _bSelectEquip = false;
		}
		if (!_bSynthesis && _equipData.m_plus <= 0)					_bSelectEquip = false;
		setDisable();
	}
	//------------------------------------------------------------------------------
	public bool	m_bTouchOk
	{
		// Also false while the input point is over one of the row's buttons, so tapping the detail
		// button does not count as touching the row.
		get {return !_equipData.m_equip.m_bIsCanSynthe ? false : _bSynthesisOk && !_bSyntheMax && _getHitButton(InputManager.getInstance().getPoint()) == null;}
	}
	//------------------------------------------------------------------------------
	public bool	m_bMount
	{
		get {return _bMount;}
	}
	//------------------------------------------------------------------------------
	public bool	m_bSelectOk
	{
		get
		{
			// Both the compatibility check and the partner search must have passed.
			return _bSelectEquip && (_bSynthesisNum == true);
		}
	}
	//------------------------------------------------------------------------------
	public bool	m_bAddItemSelect	{get; set;}
	//------------------------------------------------------------------------------
	public bool Equals(EquipSynthesisScrollItem target)
	{
		// Rows match by the equipment's unique id, not by object identity.
		return m_equipData.m_uniqueId == target.m_equipData.m_uniqueId;
	}
	//------------------------------------------------------------------------------
	public ProfileEquip		m_equipData	{get{return _equipData;}}
	//------------------------------------------------------------------------------
	public void setSelectIcon(bool bMain)
	{
		_bSelect = true;
		_bMain = bMain;
		// Before loading the clip does not exist, so only the flags are kept and _afterLoad calls
		// back here.
		if (!_bAfterLoad) return;
		if (!m_bTouchOk)
		{
			resetSelect();
			return;
		}
		ZnUtils.StopLabel((MovieClip)_mc.getChildByTree("selectIconMc"), "red");
		((MovieClip)_mc.getChildByTree("selectIconMc")).visible = true;
		// The main pick in synthesis mode keeps the red badge and text 1992; a material pick gets
		// blue with 1993, and non-synthesis mode gets blue with 1995.
		int textId = 1992;
		if (_bSynthesis && !bMain)
		{
			textId = 1993;
			ZnUtils.StopLabel((MovieClip)_mc.getChildByTree("selectIconMc"), "blue");
		}
		else if (!_bSynthesis)
		{
			textId = 1995;
			ZnUtils.StopLabel((MovieClip)_mc.getChildByTree("selectIconMc"), "blue");
		}
		TextControl.setIdText((TextField)_mc.getChildByTree("selectIconMc.textMc.textDt"), textId);
	}
	//------------------------------------------------------------------------------
	public void setSelectBar()
	{
		if (_mc != null && _mc.getChildByTree("baseMc") != null)
		{
			ZnUtils.StopLabel((MovieClip)_mc.getChildByTree("baseMc.listSeatMc"), "on");
			ZnUtils.playLabel((MovieClip)_mc.getChildByTree("baseMc"), "in");
		}
	}
	//------------------------------------------------------------------------------
	public void setSortType(int statusType)
	{
		_sortType = statusType;
	}
	//------------------------------------------------------------------------------
	protected override void _afterLoad()
	{
		_bAfterLoad = true;
		// Wipes the placeholder and builds the real clip, so all child lookups below need this to
		// run first.
		_mc.graphics.clear();
		m_sprite.removeAllChildren();
		construct(ResourceManager.getInstance().createResource("itemListBtn", EquipSynthesizeMain.fileName));
		_bMount = ProfileSystem.m_profileUser.getEquipped(_equipData.m_uniqueId);
		if (_bSynthesis)
		{
			_bSynthesisNum = false;
			_bSynthesisOk = true;
			ArrayList	aEquipItem = ProfileSystem.m_profileUser.m_aEquipItem;
			// Stops at the first same-category equipment that pairs with this one, skipping the
			// row's own entry. When m_bAddItemSelect is true, this item is asked to accept the
			// other; otherwise the other is asked to accept this one.
			for (int s = 0; s < aEquipItem.Count; s++)
			{
				ProfileEquip scroll = aEquipItem[s] as ProfileEquip;
				if (_equipData.m_uniqueId == scroll.m_uniqueId)				continue;
				if (_equipData.m_equip.m_category != scroll.m_equip.m_category)	continue;
				if (m_bAddItemSelect == true)
				{
					if (_equipData.m_equip.testSyntheEquip(scroll.m_equip.m_id) == true)
					{
						_bSynthesisNum = true;
						break;
					}
				}
				else
				{
					if (scroll.m_equip.testSyntheEquip(_equipData.m_equip.m_id) == true)
					{
						_bSynthesisNum = true;
						break;
					}
				}
			}
		}
		else
		{
			_bSynthesisNum = true;
			_bSynthesisOk = true;
		}
		// Runs only after _bSynthesisNum and _bSynthesisOk are known, because the disabled frame
		// depends on them.
		setDisable();
		// ボタン追加
		_addButton(new ButtonBase(
			_mc.getChildByTree("detailBtn"),
			cbDetailButton,
			null, null, null));
		
		TextControl.setIdText((TextField)_mc.getChildByTree("detailBtn.textMc.textDt"), 18);
		ProfileItemEquip equip = _equipData.m_equip;
		//MC内に画像を入れているものを配置
		((MovieClip)_mc.getChildByTree("itemBgRankMc")).gotoAndStop(EquipCommon.A_LABEL_RANK[equip.m_rank]);
		((MovieClip)_mc.getChildByTree("itemRankMc")).gotoAndStop(EquipCommon.A_LABEL_RANK[equip.m_rank]);
		TextControl.setText((TextField)_mc.getChildByTree("textMc.textDt"), _equipData.m_dispPlusName);
		((MovieClip)_mc.getChildByTree("itemKiraMc")).visible = false;
		// An m_spType of -1 hides the sparkle clip.
		if (_equipData.m_equip.m_spType != -1)
		{
			((MovieClip)_mc.getChildByTree("itemKiraMc")).visible = true;
		}
		((MovieClip)_mc.getChildByTree("equipIcon")).visible = _bMount;
		((MovieClip)_mc.getChildByName("newIcon")).visible = _equipData.m_isNew;
		((MovieClip)_mc.getChildByTree("selectIconMc")).visible = false;
		_icon = new ItemIcon(_equipData.m_equip.m_spec, 0);
		((DisplayObjectContainer)_mc.getChildByTree("itemNull")).addChild(_icon);
		// Replays a selection made before loading, now that the badge clip exists.
		if (_bSelect == true)
		{
			setSelectIcon(_bMain);
			setSelectBar();
		}
		// Reapplies the stored title mode, because the line above set only the plus name.
		setTitleText(_bDispName);
	}
	//------------------------------------------------------------------------------
	protected void setDisable()
	{
		if (_mc == null) return;
		// Any single failed condition shows the "disable" frame; otherwise the normal "offMouse"
		// frame.
		if (!_equipData.m_equip.m_bIsCanSynthe || !_bSelectEquip || _bSyntheMax || !_bSynthesisOk || !_bSynthesisNum)
		{
			_mc.gotoAndStop("disable");
		}
		else
		{
			_mc.gotoAndStop("offMouse");
		}
	}
	//------------------------------------------------------------------------------
	protected override void _onMouseItem(AsPoint pos)
	{
		// The hover frame changes only for rows that setDisable would show as enabled.
		if (_bEnable && _bSynthesisOk && _bSelectEquip && _bSynthesisNum && !_bSyntheMax)
		{
			base._onMouseItem(pos);
		}
	}
	//------------------------------------------------------------------------------
	protected override void _offMouseItem()
	{
		if (_bEnable && _bSynthesisOk && _bSelectEquip && _bSynthesisNum && !_bSyntheMax)
		{
			base._offMouseItem();
		}
	}

	//------------------------------------------------------------------------------
	protected override void _touchEnd(ScrollViewItemBase item)
	{
		// The select bar lights only when the row is both touchable and selectable.
		if (m_bTouchOk == true)
		{
			if (m_bSelectOk == true)
			{
				setSelectBar();
			}
		}
		// The end-of-touch callback is called even when the row rejected the touch, so the list
		// owner sees every touch end.
		_cbTouchEnd(item);
	}
	//------------------------------------------------------------------------------
	private void cbDetailButton(ButtonBase btn, AsPoint pos)
	{
		if ( _cbDetail != null )
		{
			_cbDetail(_equipData);
		}
	}
	//------------------------------------------------------------------------------
	public void setTitleText(bool bDispName)
	{
		// Before loading, the text clip is missing: the chosen mode is only stored, and _afterLoad
		// applies it.
		_bDispName = bDispName;
		// Before loading, the text clip is missing: the chosen mode is only stored, and _afterLoad
		// applies it.
		if (_mc.getChildByTree("textMc") == null) return;
		// The name is shown when requested or when no sort type was set.
		if (_bDispName || _sortType == -1)
		{
			TextControl.setText((TextField)_mc.getChildByTree("textMc.textDt"), _equipData.m_dispPlusName);
		}
		else
		{
			TextControl.setText((TextField)_mc.getChildByTree("textMc.textDt"), EquipCommon.getDispStatusText(_sortType, _equipData));
		}
	}
}
