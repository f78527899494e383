/*
 * Holds one owned piece of equipment: its ids, getDate value, up to three augments and the base
 * item looked up from the item data manager. setProfile fills it from a hashtable, and
 * updateProfile replaces the augments and date from another instance. Both end in updateStatus,
 * which recomputes cached totals as base item values plus augment values. The total getters return
 * those cached values, so they reflect only changes made through these two methods.
 */
using System;
using System.Collections;

public class ProfileEquip
{
  int _uniqueId;
	int _equipInfoId;
	ArrayList _aAugments;
	int _getDate;

	ProfileItemEquip _equip;
	bool _isNew;
	
	int _totalHp;
  int _totalMp;
  int _totalAtk;
  int _totalDef;
  int _totalAgl;
  int _totalInt;
  float _totalCrt;
  float _totalDdg;

	public ProfileEquip()
	{
	  _uniqueId = 0;
		_equipInfoId = 0;
		_aAugments = new ArrayList();
		_getDate = 0;
		_equip = null;

    _totalHp = 0;
    _totalMp = 0;
    _totalAtk = 0;
    _totalDef = 0;
    _totalAgl = 0;
    _totalInt = 0;
    _totalCrt = 0.0f;
    _totalDdg = 0.0f;
	}

  public int m_uniqueId
  {
    get { return _uniqueId; }
  }
  
	public int m_equipInfoId
	{
		get { return _equipInfoId; }
	}
	
	public ArrayList m_aAugments
	{
	  get
	  {
	    // ArrayList.Clone is shallow: callers get their own list but share the augment objects.
	    ArrayList cpy = _aAugments.Clone() as ArrayList;
	    return cpy;
	  }
	}
	
	public int m_plus
	{
	  // The plus level is simply the augment count, 0 to 3.
	  get { return _aAugments.Count; }
	}
	
	public string m_dispPlusName
	{
		// Needs _equip to be set, which setProfile or setProfileItem does.
		get { return EquipCommon.getDispPlusName(_equip.m_name, m_plus); }
	}
	
	public int m_getDate
	{
		get { return _getDate; }
	}

	public ProfileItemEquip m_equip
	{
		get { return _equip; }
	}
	
	public bool m_isNew
	{
	  get { return _isNew; }
	  set { _isNew = value; }
	}
	
	public int m_totalHp
	{
	  get { return _totalHp; }
	}
  public int m_totalMp
  {
    get { return _totalMp; }
  }
  public int m_totalAtk
  {
    get { return _totalAtk; }
  }
  public int m_totalDef
  {
    get { return _totalDef; }
  }
  public int m_totalAgl
  {
    get { return _totalAgl; }
  }
  public int m_totalInt
  {
    get { return _totalInt; }
  }
  public float m_totalCrt
  {
    get { return _totalCrt; }
  }
  public float m_totalDdg
  {
    get { return _totalDdg; }
  }

	public void setProfile(Hashtable objectData)
	{
	  _uniqueId = AScomp.toInt(objectData["uniqueId"]);
		_equipInfoId = AScomp.toInt(objectData["equipInfoId"]);
		
		_aAugments = new ArrayList();
		foreach (Hashtable augm in objectData["aAugments"] as ArrayList) {
      ProfileEquipAugment profAugment = new ProfileEquipAugment();
      profAugment.setProfile(augm);
      _aAugments.Add(profAugment);
		}
		DebugUtil.assert(_aAugments.Count <= 3, "強化内容が多すぎる");
		
		_getDate = AScomp.toInt(objectData["getDate"]);
    // _equip is resolved before updateStatus so that the base item values are included in the
    // totals.
    _equip = ProfileSystem.m_pItemDataManager.getItemObjectFromId(12, _equipInfoId) as ProfileItemEquip;
    
    updateStatus();
	}
	
  public void setProfileItem(ProfileItem prof)
  {
    // Only swaps the base item; the totals are not recomputed until the next setProfile or
    // updateProfile.
    _equip = ProfileSystem.m_pItemDataManager.getItemObject(prof) as ProfileItemEquip;
  }
  
  public void updateProfile(ProfileEquip item)
  {
    // Augments are cloned one by one so this instance does not share them with item; the ids and
    // the base item stay unchanged.
    _aAugments = new ArrayList();
    foreach (ProfileEquipAugment augm in item.m_aAugments) {
      _aAugments.Add(augm.clone());
    }
    
    _getDate = item.m_getDate;
    updateStatus();
  }
	
	private void updateStatus()
	{
	  _totalHp = 0;
    _totalMp = 0;
    _totalAtk = 0;
    _totalDef = 0;
    _totalAgl = 0;
    _totalInt = 0;
    _totalCrt = 0.0f;
    _totalDdg = 0.0f;
		if (_equip != null) {
      _totalHp = _equip.m_upHp;
      _totalMp = _equip.m_upMp;
      _totalAtk = _equip.m_upAtk;
      _totalDef = _equip.m_upDef;
      _totalAgl = _equip.m_upAgl;
      _totalInt = _equip.m_upInt;
      _totalCrt = _equip.m_upCrt;
      _totalDdg = _equip.m_upDdg;
		}
		// Types 0 to 5 add truncated integer values, 6 and 7 add fractional rates, and other types
		// are ignored. Example: base attack 10 plus two type-2 augments of 5 and 3 gives 18; a
		// type-6 augment parsed from 250 adds 2.5 to the crit total.
		foreach (ProfileEquipAugment augment in _aAugments) {
		  switch (augment.m_type) {
        case 0: _totalHp += (int)augment.m_valaue; break;
        case 1: _totalMp += (int)augment.m_valaue; break;
        case 2: _totalAtk += (int)augment.m_valaue; break;
        case 3: _totalDef += (int)augment.m_valaue; break;
        case 4: _totalAgl += (int)augment.m_valaue; break;
        case 5: _totalInt += (int)augment.m_valaue; break;
        case 6: _totalCrt += augment.m_valaue; break;
        case 7: _totalDdg += augment.m_valaue; break;
        default: break;
      }
		}
	}
}
