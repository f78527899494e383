/*
 * Fills a scroll view with one display-only row per unique id, looking each one up in the current
 * user's equipment profile.
 */
using pumpkin.display;

public class EquipRemoveScroll : ScrollViewBase
{
	public EquipRemoveScroll (DisplayObjectContainer baseMc, int[] aEquipUniqueId) : base (baseMc, null, null, null, 7)
	{
		foreach (var uniqueId in aEquipUniqueId) {
			var profEquip = ProfileSystem.m_profileUser.getProfileEquip (uniqueId);
			var item = new EquipRemoveScrollItem (profEquip);
			_addItem (item);
		}
	}
}
