/// <summary>
/// One display-only row of the equipment removal list, showing the item's name and a fixed count of
/// one; every touch handler returns false.
/// </summary>
public class EquipRemoveScrollItem : ScrollViewItemBase
{	
	public EquipRemoveScrollItem(ProfileEquip equip) {
		var mc = ResourceManager.getInstance().createResource("itemListBtn", EquipRemoveList.RESOURCE_PATH);
		
		construct(mc);
		
		TextControl.setText (mc.getChildByTree ("nameMc.nameDt"), equip.m_dispPlusName);
		TextControl.setText (mc.getChildByTree ("numMc.numDt"), ZnUtils.str2zenkaku("1個"));
	}
	
	protected override bool _touch() {
		return false;
	}

	protected override bool _longTouch() {
		return false;
	}
	
	protected override bool _touchDown() {
		return false;
	}
}
