/*
 * One augment: a type code and a value parsed from a hashtable, with clone making an independent
 * copy.
 */
using System.Collections;

public class ProfileEquipAugment
{
  int _type;
  float _valaue;
  
  public ProfileEquipAugment()
  {
  }
  
  public int m_type
  {
    get { return _type; }
  }
  public float m_valaue
  {
    get { return _valaue; }
  }
  
  public void setProfile(Hashtable objectData)
  {
    _type = AScomp.toInt(objectData["type"]);
    int value = AScomp.toInt(objectData["value"]);
    _valaue = value;
    // Types 6 and 7 arrive in hundredths; e.g. 250 becomes 2.5.
    if (_type == 6 ||
        _type == 7) {
      _valaue = _valaue / 100f;
    }
  }
  
  public ProfileEquipAugment clone()
  {
    ProfileEquipAugment item = new ProfileEquipAugment();
    item._type = _type;
    item._valaue = _valaue;
    return item;
  }
}
