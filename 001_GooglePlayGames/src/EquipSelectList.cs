/*
 * Builds and drives the scrolling list of equipment rows used by the equipment picker. setItem
 * clears the old rows and adds one EquipSelectItem per profile, working out each row's selected
 * and equippable flags, and releaseEquip clears the equip state of the row with a given unique id.
 * A stopwatch started by swStart lets control flip the title display of every row each time 1.5
 * seconds pass.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
public class EquipSelectList : ScrollViewBase {
	private CallbackFunc _cbSelect;
	private CallbackFunc _cbDetail;
	private System.Diagnostics.Stopwatch _sw;
	private bool _bDispName;
	private float _itemHeight;

    public EquipSelectList(MovieClip baseMc, CallbackFunc cbSelect, CallbackFunc cbDetail) : base(baseMc, null,null,null,0) {
		_cbSelect   = cbSelect;
		_cbDetail   = cbDetail;

		// The item movie is created only to read its height, which each row's spacer rectangle
		// then uses.
		DisplayObject itemMc = ResourceManager.getInstance().createResource("equipItemListBtnMc", "UserInterface/UI_Equip.swf");
		_itemHeight = itemMc.height;

		_sw  = new System.Diagnostics.Stopwatch();
	}

	public override void release() {
		base.release();
		_cbDetail = null;
		swStop();
		_sw = null;
	}
	public override void control() {
		base.control();
		if (_aItem != null && _aItem.Count > 0 && _aItem[0] is EquipSelectItem && _sw != null) {

			// Nothing toggles until swStart has run, because a stopped and reset stopwatch reports
			// zero elapsed time.
			if(_sw.Elapsed.TotalSeconds > 1.5){
				swStart();
				_bDispName = !_bDispName;
				foreach(ScrollViewItemBase item in _aItem){
					(item as EquipSelectItem).setTitleText(_bDispName);
				}
			}
		}
	}
	public void setSortType(int statusType){
		// A value of -1 does not start the stopwatch, but one already running keeps running.
		if(statusType != -1) swStart();
		foreach(ScrollViewItemBase item in _aItem){
			if(item is EquipSelectItem){
				(item as EquipSelectItem).setSortType(statusType);
			}
		}
	}
	public void setItem(System.Collections.ArrayList aEquip, ProfileEquip nowProfEquip, ProfileEquip selectProfEquip, ProfileMonster selectMonster, int sortId) {
        _clearItem();
        int nowEquipId		= (nowProfEquip != null) ? nowProfEquip.m_uniqueId : -1;
		int selectEquipId	= (selectProfEquip != null) ? selectProfEquip.m_uniqueId : -1;
		int iNum			= aEquip.Count;
		for (int aIndex = 0, iX = 0; aIndex < iNum; aIndex ++, iX ++) {
			ProfileEquip  profEquip = aEquip[aIndex] as ProfileEquip;
			MovieClip mc = new MovieClip();
			mc.graphics.beginFill(new Color());
			mc.graphics.drawRect(0, 0, 0, _itemHeight);
			mc.graphics.endFill();
            // Example: current id 5 and selected id 5. Item 7, equipped elsewhere, gives bSelect
            // true and bEquip false. Item 5 gives bSelect true, and its bEquip comes from its
            // equip rule.
            bool			bSelect = ((ProfileSystem.m_profileUser.getEquipped(profEquip.m_uniqueId) && nowEquipId != profEquip.m_uniqueId) || selectEquipId == profEquip.m_uniqueId);
			bool			bEquip	= (!bSelect || selectEquipId == profEquip.m_uniqueId) && profEquip.m_equip.testEquipRule(selectMonster);

			_addItem(new EquipSelectItem(mc, profEquip, bSelect, bEquip, _cbSelect, _cbDetail));
        }
	}
	public void releaseEquip(ProfileEquip equip){
		int iNum = _aItem.Count;
		for (int i = 0; i < iNum; ++i) {
			EquipSelectItem item = _aItem[i] as EquipSelectItem;
			if(equip.m_uniqueId == item.m_profEquip.m_uniqueId){
				item.setEquipState(false);
				break;
			}
		}
	}
	public void swStart(){
		if(_sw != null){
			_sw.Stop();
			_sw.Reset();
			_sw.Start();
		}
	}
	public void swStop(){
		if(_sw != null){
			_sw.Stop();
			_sw.Reset();
		}
	}
    protected void _clearItem()
    {
        // Scrolling returns to the top, and every old row is released before the list is replaced.
        _calcTouchScroll.m_scrollPos = 0;

        int num = _aItem.Count;
        for (int i = 0; i < num; i++)
        {
            ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
            item.release();
        }

        _aItem = new ArrayList();
    }
}
