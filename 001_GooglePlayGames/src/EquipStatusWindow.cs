using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Equipment page of the monster status: the monster's equipment and its status with it. Change
/// opens the equipment picker, whose choice is previewed in the status rows and, once decided,
/// sent to the server; remove takes the equipment off. cbClose runs when the page has closed.
/// </summary>
public class EquipStatusWindow : WindowInStayOut
{
	/// <summary>
	/// The page is part of the status screen's movie; the picker's movie is loaded by the page.
	/// </summary>
	protected const string _SWF_PATH		= MonsterStatusWindow.SWF_RESOURCE_PATH;
	protected const string _SWF_PATH_PICKER	= "UserInterface/UI_Equip.swf";
	protected const string _MC_NAME			= "equipStatusMc";

	/// <summary>
	/// Message shown where there is no equipment.
	/// </summary>
	protected const int _MESSAGE_NO_EQUIP = 1977;

	/// <summary>
	/// The status rows, in the order of ProfileMonster's and ProfileEquip's totals.
	/// </summary>
	protected static readonly string[] _A_STATUS_MC = { "hpMc", "mpMc", "atkMc", "defMc", "aglMc", "intMc", "crtMc", "ddgMc" };

	protected DisplayObjectContainer	_parent;
	protected Sprite					_selectSpr;
	protected ProfileMonster			_profMons;
	protected bool						_bEnablePartyIcon;
	protected List<ProfileMonster>		_aProfMons;
	protected ZnCallback.DefaultCallback	_cbClose;

	protected EquipSelectWindow			_selectWindow;
	protected List<ButtonBase>			_aButton;
	protected ButtonBase				_changeBtn;
	protected ButtonBase				_removeBtn;
	protected ButtonBase				_backBtn;
	protected bool						_bEnable;
	protected bool						_bWaitPicker;

	public EquipStatusWindow(DisplayObjectContainer parent) : base(0)
	{
		_parent		= parent;
		_aButton	= new List<ButtonBase>();
		_selectSpr	= new Sprite();
		_bEnable	= false;

		_setWndMc(ResourceManager.getInstance().createResource(_MC_NAME, _SWF_PATH));
		ResourceManager.getInstance().load(_SWF_PATH_PICKER, null, null, false);
	}

	public override void release()
	{
		if (_selectWindow != null)
		{
			_selectWindow.release();
			_selectWindow = null;
		}

		_releaseBtn();
		ResourceManager.getInstance().unload(_SWF_PATH_PICKER);

		if (_wndMc != null)
		{
			ZnUtils.removeParent(_wndMc);
		}
		ZnUtils.removeParent(_selectSpr);

		_profMons	= null;
		_aProfMons	= null;
		_cbClose	= null;
		_parent		= null;

		base.release();
	}

	/// <summary>
	/// Opens the page for profMons. bEnablePartyIcon shows the party mark of a party monster.
	/// </summary>
	public void open(ProfileMonster profMons, bool bEnablePartyIcon, List<ProfileMonster> aProfMons, ZnCallback.DefaultCallback cbClose)
	{
		_profMons			= profMons;
		_bEnablePartyIcon	= bEnablePartyIcon;
		_aProfMons			= aProfMons;
		_cbClose			= cbClose;

		_openCore();
	}

	public override void control()
	{
		base.control();

		if (_bWaitPicker && ResourceManager.getInstance().isLoaded(_SWF_PATH_PICKER))
		{
			_bWaitPicker = false;
			_openPicker();
		}

		if (_selectWindow != null)
		{
			_selectWindow.control();
			if (_selectWindow.m_bClosed)
			{
				_endSelect();
			}
		}
	}

	//==================================================================
	// 開閉.
	//==================================================================
	protected override void _procStartOpen()
	{
		_parent.addChild(_wndMc);
		_parent.addChild(_selectSpr);

		_createBtn();
		_updateDisp(null);

		base._procStartOpen();
	}

	protected override void _procEndOpen()
	{
		base._procEndOpen();
		_enable(true);
	}

	protected override void _procStartClose()
	{
		_enable(false);
		base._procStartClose();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();

		if (_cbClose != null)
		{
			_cbClose();
		}
	}

	//==================================================================
	// ボタン.
	//==================================================================
	protected void _createBtn()
	{
		_releaseBtn();

		MovieClip baseMc = _wndMc.getChildByName("baseMc") as MovieClip;

		_changeBtn = _addBtn(baseMc.getChildByName("changeBtn"), _cbClickChangeBtn);
		_removeBtn = _addBtn(baseMc.getChildByName("removeBtn"), _cbClickRemoveBtn);
		_backBtn = _addBtn(baseMc.getChildByName("backBtn"), _cbClickBackBtn);
	}

	protected ButtonBase _addBtn(DisplayObject mc, ZnCallback.ButtonCallback cbClick)
	{
		if (mc == null)
		{
			return null;
		}
		ButtonBase btn = new ButtonBase(mc, cbClick);
		ButtonManager.getInstance().addButton(btn, 0, false);
		btn.enable(false);
		_aButton.Add(btn);
		return btn;
	}

	protected void _releaseBtn()
	{
		foreach (ButtonBase btn in _aButton)
		{
			ButtonManager.getInstance().delButton(btn, true);
		}
		_aButton.Clear();
		_changeBtn	= null;
		_removeBtn	= null;
		_backBtn	= null;
	}

	protected void _enable(bool bEnable)
	{
		_bEnable = bEnable;
		foreach (ButtonBase btn in _aButton)
		{
			btn.enable(bEnable);
		}
		// Remove needs something to take off.
		if (_removeBtn != null)
		{
			_removeBtn.enable(bEnable && _getNowEquip() != null);
		}
	}

	protected void _cbClickChangeBtn(ButtonBase btn, AsPoint pos)
	{
		_enable(false);
		// The picker opens once its movie has loaded.
		_bWaitPicker = true;
	}

	protected void _openPicker()
	{
		_selectWindow = new EquipSelectWindow(_selectSpr);
		_selectWindow.open(_backBtn, _getNowEquip(), _profMons, _cbPreSelect);
		// The back button cancels the picker while it is open.
		if (_backBtn != null)
		{
			_backBtn.enable(true);
		}
	}

	protected void _cbClickRemoveBtn(ButtonBase btn, AsPoint pos)
	{
		_enable(false);
		_requestSetEquip(-1);
	}

	protected void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
	{
		if (_selectWindow != null)
		{
			_selectWindow.cancel();
			return;
		}
		close();
	}

	//==================================================================
	// 装備変更.
	//==================================================================
	/// <summary>
	/// Previews the status with the equipment the picker points at.
	/// </summary>
	protected void _cbPreSelect(ProfileEquip profEquip)
	{
		_updateDisp(profEquip);
	}

	protected void _endSelect()
	{
		ProfileEquip selectEquip = _selectWindow.m_selectProfEquip;
		ProfileEquip nowEquip = _getNowEquip();

		_selectWindow.release();
		_selectWindow = null;

		// A new choice is sent; the same one, or a cancel, only shows the page again.
		if (selectEquip != null && (nowEquip == null || selectEquip.m_uniqueId != nowEquip.m_uniqueId))
		{
			_requestSetEquip(selectEquip.m_uniqueId);
		}
		else
		{
			_updateDisp(null);
			_enable(true);
		}
	}

	protected void _requestSetEquip(int equipUniqueId)
	{
		InputManager.getInstance().inputEnable(false);
		NetMediator.getInstance().request(new NetTaskSetEquip(_cbReceiveSetEquip, _profMons.m_uniqId, equipUniqueId));
	}

	protected void _cbReceiveSetEquip(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);

		// NetTaskSetEquip has already put the equipment on the monster's profile.
		_updateDisp(null);
		_enable(true);
	}

	//==================================================================
	// 表示.
	//==================================================================
	protected ProfileEquip _getNowEquip()
	{
		if (_profMons == null || _profMons.m_equipUniqueId == -1)
		{
			return null;
		}
		return ProfileSystem.m_profileUser.getProfileEquip(_profMons.m_equipUniqueId);
	}

	/// <summary>
	/// Shows the monster's equipment and status; with a preview, each status row shows the value
	/// with the previewed equipment in place of the current one.
	/// </summary>
	protected void _updateDisp(ProfileEquip preview)
	{
		MovieClip baseMc = _wndMc.getChildByName("baseMc") as MovieClip;
		ProfileEquip nowEquip = _getNowEquip();

		TextControl.setText(baseMc.getChildByTree("monsNameMc.textDt"), _profMons.m_nick, false, true);
		DisplayObject partyMc = baseMc.getChildByName("partyIconMc");
		if (partyMc != null)
		{
			partyMc.visible = _bEnablePartyIcon && _profMons.m_bCarriageParty;
		}

		if (nowEquip != null)
		{
			TextControl.setText(baseMc.getChildByTree("equipNameMc.textDt"), nowEquip.m_dispPlusName, false, true);
		}
		else
		{
			TextControl.setIdText(baseMc.getChildByTree("equipNameMc.textDt"), _MESSAGE_NO_EQUIP, false, true);
		}

		float[] aNow = new float[] {
			_profMons.m_totalHp, _profMons.m_totalMp, _profMons.m_totalAtk, _profMons.m_totalDef,
			_profMons.m_totalAgl, _profMons.m_totalInt, _profMons.m_totalCrt, _profMons.m_totalDdg };
		float[] aNext = (float[])aNow.Clone();
		if (preview != null)
		{
			float[] aOld = _getEquipTotals(nowEquip);
			float[] aNew = _getEquipTotals(preview);
			for (int i = 0; i < aNext.Length; i++)
			{
				// Preview value = total - current equipment + previewed equipment.
				aNext[i] = aNow[i] - aOld[i] + aNew[i];
			}
		}

		for (int i = 0; i < _A_STATUS_MC.Length; i++)
		{
			MovieClip rowMc = baseMc.getChildByName(_A_STATUS_MC[i]) as MovieClip;
			if (rowMc == null)
			{
				continue;
			}
			TextControl.setText(rowMc.getChildByTree("nowDt"), aNow[i].ToString(), false, true);
			TextControl.setText(rowMc.getChildByTree("nextDt"), aNext[i].ToString(), false, true);
		}
	}

	protected static float[] _getEquipTotals(ProfileEquip equip)
	{
		if (equip == null)
		{
			return new float[_A_STATUS_MC.Length];
		}
		return new float[] {
			equip.m_totalHp, equip.m_totalMp, equip.m_totalAtk, equip.m_totalDef,
			equip.m_totalAgl, equip.m_totalInt, equip.m_totalCrt, equip.m_totalDdg };
	}
}
