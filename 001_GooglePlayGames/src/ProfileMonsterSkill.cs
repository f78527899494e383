/*
 * Identifies one learned skill by id, level and acquisition route, and caches its SkillParam from
 * SkillManager. setNetData and getNetData use the same id, level and roots keys, so the data
 * round-trips.
 */
using System.Collections;

public class ProfileMonsterSkill
{
	private int _skillId;	//スキル番号
	private int _level;	//スキルレベル
	private int _roots;	//スキル取得ルート
	private SkillParam _skillParam;
	
	
	public ProfileMonsterSkill() {}
	
	//>Getter/Setter------------------------------------------------
	//プロパティ
	public int m_skillId{ get{ return _skillId; } }
	public int m_level{ get{ return _level; } }
	public int m_roots{ get{ return _roots; } }
	public SkillParam m_skillParam{ get{ return _skillParam; } }
	//>-------------------------------------------------------------
	
	public bool equals(ProfileMonsterSkill target)
	{
		// The cached SkillParam is not compared, and a null target throws.
		if( m_skillId==target.m_skillId && m_level==target.m_level && m_roots==target.m_roots ){
			return true;
		}
		return false;
	}
	
	public void setData(int skillId, int roots)
	{
		_skillId = skillId;
		_roots = roots;
		// A skill set up this way always starts at level 0.
		_level = 0;
		_skillParam = SkillManager.getInstance().getSkillParam(_skillId);
		DebugUtil.assert( _skillParam!=null, "ProfileMonsterSkill.as:33" );
	}
	
	public void setNetData(Hashtable netData)
	{
		_skillId = AScomp.toInt( netData["id"] );
		_level = AScomp.toInt( netData["level"] );
		_roots = AScomp.toInt( netData["roots"] );
		_skillParam = SkillManager.getInstance().getSkillParam(_skillId);
		DebugUtil.assert( _skillParam!=null, "ProfileMonsterSkill.as:33" );
	}
	
	public Hashtable getNetData()
	{
		Hashtable data = new Hashtable();
		data["id"] = _skillId;
		data["level"] = _level;
		data["roots"] = _roots;
		return data;
	}
	
	
}
