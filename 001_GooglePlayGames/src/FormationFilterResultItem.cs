/*
 * A filter-result row with four monster slots. It also records the group and list indices used to
 * sort rows under headings. setMonster records each profile by slot, so selectMonster and
 * updateSelect can find slots by profile and update their selection marks on the loaded clip.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// フォーメーションのフィルタリング結果リストのアイテム
/// </summary>
public class FormationFilterResultItem : FormationSelectItem {
	protected int _groupIndex;
	// 見出し種類分けに使うリストの添字
	protected int _listIndex;
	protected ArrayList _aItemMonster;

	public FormationFilterResultItem() {
	}
	public FormationFilterResultItem(int groupIndex, int listIndex, int index, float itemHeight,
		int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange) {
		// Four empty slots let setMonster assign by index; an index outside 0..3 throws from the
		// ArrayList indexer.
		_aItemMonster = new ArrayList();
		_aItemMonster.Add(null);
		_aItemMonster.Add(null);
		_aItemMonster.Add(null);
		_aItemMonster.Add(null);
		construct(groupIndex, listIndex, index, itemHeight, sortId, cbInRange, cbOutRange);
	}

	public int m_groupIndex {
		get { return _groupIndex; }
	}

	public int m_listIndex {
		get { return _listIndex; }
	}

	public void construct(int groupIndex, int listIndex, int index, float itemHeight,
		int sortId, ZnCallback.IntCallback cbInRange, ZnCallback.IntCallback cbOutRange) {
		_groupIndex = groupIndex;
		_listIndex = listIndex;
		base.construct(index, itemHeight, sortId, cbInRange, cbOutRange);
	}

	public override void setMonster(int monsterIndex, ProfileMonster profMons, bool bEnable, int selectIndex, bool bShowNumber) {
		base.setMonster(monsterIndex, profMons, bEnable, selectIndex, bShowNumber);
		_aItemMonster[monsterIndex] = profMons;
	}
	
	public bool selectMonster(ProfileMonster profMons, bool bEnable, int selectIndex) {
		// Returns false when the profile is in no slot, and true otherwise, even if no clip is
		// loaded to update.
		int index = _aItemMonster.IndexOf(profMons);
		if (index == -1)
			return false;
		
		bool bItem = _itemMc != null;
		if (bItem) {
			MovieClip mc = _itemMc.getChildByName(MonsterSelectItemBase.getMonsterInfoMcName(index)) as MovieClip;
			// A disabled selection is drawn with index -1.
			if (!bEnable)
				selectIndex = -1;
			_setSelect(mc, true, selectIndex, bEnable);
		}

		return true;
	}
	
	public void updateSelect(bool bEnable, ArrayList aSelect) {
		int numMonsList = _aItemMonster.Count;
		for (int i = 0; i < numMonsList; ++i) {
			// Rows without a loaded clip have nothing to update.
			bool bItem = _itemMc == null;
			if (bItem)
				continue;

			ProfileMonster profMons = _aItemMonster[i] as ProfileMonster;
			// Only slots whose monster is not in aSelect are reset, to the given enable flag and
			// index -1; selected slots are left as they are.
			if (profMons != null && aSelect.IndexOf(profMons) == -1) {
				MovieClip mc = _itemMc.getChildByName(MonsterSelectItemBase.getMonsterInfoMcName(i)) as MovieClip;
				if (mc != null)
					_setSelect(mc, bEnable, -1, false);
			}
		}
	}
}
