/*
 * Shows the player's held equipment as a scrollable list, filtered to one of four categories
 * picked with tab buttons. The constructor copies the equipment list, measures a row height from a
 * template clip, fills the header texts and registers the four tab buttons, but adds no rows. Rows
 * exist only after setEquipType runs: it rebuilds the list for the chosen type, shows a message
 * when that type is empty, and greys out the labels of the other tabs. The tab callbacks call
 * setEquipType only when the type actually changes. release unregisters the buttons and empties
 * the copied list.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;



public class HoldItemListEquipScroll : ScrollViewBase
{


	/// <summary>
	/// Frame labels that _updateButtonStatue stops each tab's inner equipBtn on: "on" for the
	/// selected tab and "off" for the others.
	/// </summary>
	private const string _LABEL_ON = "on";
	private const string _LABEL_OFF = "off";
	private HoldItemListMain.CallBackClickDetail _callbackEquipDetail;

	/// <summary>
	/// Selected category, 0 to 3, matching the weapon, armor, accessory and material tabs. It stays
	/// 0 until setEquipType is first called.
	/// </summary>
	private int _equipType;
	private List<ProfileEquip> _aEquipItemData;
	/// <summary>
	/// Row height taken once from the template clip. Each placeholder row is drawn at this height,
	/// so the scroll view can lay out rows before their real clips are loaded.
	/// </summary>
	private float _itemHeight;
	private ButtonBase _btnWeapon;
	private ButtonBase _btnArmor;
	private ButtonBase _btnAccessory;
	private ButtonBase _btnMaterial;

	public HoldItemListEquipScroll(MovieClip mc, List<ProfileEquip> aItemData, HoldItemListMain.CallBackClickDetail callbackEquipDetail) : base(mc, null, null, null, 0)
	{
		_callbackEquipDetail = callbackEquipDetail;

		// This template clip is only read for its height.
		MovieClip itemMc = ResourceManager.getInstance().createResource("otherListEquipBtn", "OtherMenu/UI_OtherItem.swf");
		_itemHeight = itemMc.height;

		// Copied into a new list, so the Clear in release does not empty the caller's list.
		_aEquipItemData = new List<ProfileEquip>(aItemData);

		TextControl.setIdText(((DisplayObjectContainer) _baseMc).getChildByTree("equipTextMc.textDt"), 2071, false, true);

		var message = MessageManager.getInstance();
		// The count shown is the whole copied list against the user's equipment maximum, not just
		// the filtered type.
		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipNumTextMc.textDt"), Printf.printf(message.getMessage(2070), _aEquipItemData.Count , ProfileSystem.m_profileUser.m_equipMax), false, true, null);

		_btnWeapon = new ButtonBase(((DisplayObjectContainer)_baseMc).getChildByTree("equipOnOff1Btn"), new ZnCallback.ButtonCallback(_cbClickWeapon), null, null, null);
		_btnArmor = new ButtonBase(((DisplayObjectContainer)_baseMc).getChildByTree("equipOnOff2Btn"), new ZnCallback.ButtonCallback(_cbClickArmor), null, null, null);
		_btnAccessory = new ButtonBase(((DisplayObjectContainer)_baseMc).getChildByTree("equipOnOff3Btn"), new ZnCallback.ButtonCallback(_cbClickAccessory), null, null, null);
		_btnMaterial = new ButtonBase(((DisplayObjectContainer)_baseMc).getChildByTree("equipOnOff4Btn"), new ZnCallback.ButtonCallback(_cbClickMaterial), null, null, null);

		ButtonManager.getInstance().addButton(_btnWeapon, 0, false);
		ButtonManager.getInstance().addButton(_btnArmor, 0, false);
		ButtonManager.getInstance().addButton(_btnAccessory, 0, false);
		ButtonManager.getInstance().addButton(_btnMaterial, 0, false);
	}
	public override void release()
	{
		if (_btnWeapon != null)	ButtonManager.getInstance().delButton(_btnWeapon, true);
		if (_btnArmor != null)	ButtonManager.getInstance().delButton(_btnArmor, true);
		if (_btnAccessory != null)	ButtonManager.getInstance().delButton(_btnAccessory, true);
		if (_btnMaterial != null)	ButtonManager.getInstance().delButton(_btnMaterial, true);

		// Clears only this class's copy of the equipment list.
		_aEquipItemData.Clear();

		base.release();
	}

	public void setEquipType(int equipType)
	{
		var message = MessageManager.getInstance();

		_equipType = equipType;

		// reset runs before any new rows are added, so the list is rebuilt for the new type.
		reset();

		var aEquipPack = new List<ProfileEquip>();
		foreach (var item in _aEquipItemData)
		{
			if (item.m_equip.m_type != equipType)
				continue;
			aEquipPack.Add(item);
		}

		// Every item in aEquipPack already has the same type, so the type branch never decides the
		// order. Items end up in ascending m_id; for example, ids 12 and 5 give 5 - 12 < 0, so 5
		// comes first.
		aEquipPack.Sort(delegate(ProfileEquip a, ProfileEquip b) { if (a.m_equip.m_type == b.m_equip.m_type) return a.m_equip.m_id - b.m_equip.m_id; return a.m_equip.m_type - b.m_equip.m_type; });

		foreach (var item in aEquipPack)
		{
			// Placeholder of zero width and _itemHeight tall. The row item swaps in its real clip
			// later, in _afterLoad.
			MovieClip itemMc = new MovieClip();
			itemMc.graphics.beginFill(new UnityEngine.Color());
			itemMc.graphics.drawRect(0f, 0f, 0f, _itemHeight);
			itemMc.graphics.endFill();
			var itemUi = new HoldItemListEquipScrollItem(itemMc, item, _callbackEquipDetail);
			_addItem(itemUi);
		}

		// An empty string clears any earlier "none" message when the selected type has items.
		string text = string.Empty;
		if (aEquipPack.Count == 0)
		{
			text = message.getMessage(2077);
		}
		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipNoneTextMc.textDt"), text, false, true, null);

		_updateButtonStatue();

		string weaponColorTag = string.Empty;
		string armorColorTag = string.Empty;
		string accessoryColorTag = string.Empty;
		string materialColorTag = string.Empty;

		// Labels of the tabs that are not selected get a 0x808080 grey color tag; the selected
		// tab's label keeps its default color.
		if (_equipType != 0)
		{
			weaponColorTag = TextControl.createColorTag(0x808080);
		}
		if (_equipType != 1)
		{
			armorColorTag = TextControl.createColorTag(0x808080);
		}
		if (_equipType != 2)
		{
			accessoryColorTag = TextControl.createColorTag(0x808080);
		}
		if (_equipType != 3)
		{
			materialColorTag = TextControl.createColorTag(0x808080);
		}

		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff1Btn.textMc.textDt"), weaponColorTag + message.getMessage(2072), false, true, null);
		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff2Btn.textMc.textDt"), armorColorTag + message.getMessage(2073), false, true, null);
		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff3Btn.textMc.textDt"), accessoryColorTag + message.getMessage(2074), false, true, null);
		TextControl.setText(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff4Btn.textMc.textDt"), materialColorTag + message.getMessage(2075), false, true, null);
	}

	private void _updateButtonStatue()
	{
		// The tab whose index equals _equipType shows the on frame; the other three show off.
		ZnUtils.StopLabel(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff1Btn.equipBtn"), (_equipType == 0)? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff2Btn.equipBtn"), (_equipType == 1)? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff3Btn.equipBtn"), (_equipType == 2)? _LABEL_ON : _LABEL_OFF);
		ZnUtils.StopLabel(((DisplayObjectContainer) _baseMc).getChildByTree("equipOnOff4Btn.equipBtn"), (_equipType == 3)? _LABEL_ON : _LABEL_OFF);
	}

	private void _cbClickWeapon(ButtonBase btn, AsPoint pos)
	{
		// Tapping the tab that is already selected returns at once instead of rebuilding the same
		// list.
		if (_equipType == 0)
			return;
		setEquipType(0);
	}
	private void _cbClickArmor(ButtonBase btn, AsPoint pos)
	{
		if (_equipType == 1)
			return;
		setEquipType(1);
	}
	private void _cbClickAccessory(ButtonBase btn, AsPoint pos)
	{
		if (_equipType == 2)
			return;
		setEquipType(2);
	}
	private void _cbClickMaterial(ButtonBase btn, AsPoint pos)
	{
		if (_equipType == 3)
			return;
		setEquipType(3);
	}
	public override void enable(bool bEnable)
	{
		_btnWeapon.enable(bEnable);
		_btnArmor.enable(bEnable);
		_btnAccessory.enable(bEnable);
		_btnMaterial.enable(bEnable);
		// Frame labels are applied again after enabling, so they still match _equipType.
		_updateButtonStatue();

		base.enable(bEnable);
	}
}
