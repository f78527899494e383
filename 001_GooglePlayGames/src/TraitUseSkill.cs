/// <summary>
/// Base for traits that use a skill: unless overridden, the getters return no skill, target -1 and
/// zero MP. checkValid passes only when the execute type check passes, the monster has every listed
/// condition and isExecute agrees.
/// </summary>
public class TraitUseSkill : TraitBase
{
    protected SkillBase _skill;

    public TraitUseSkill(int skillId, BattleMonster mons) : base(skillId, mons)
    {
        _skill = null;
    }

    public override void release()
    {
        base.release();
    }

    public virtual SkillBase getSkill()
    { return _skill; }

    public virtual int getTargetId()
    { return -1; }

    public virtual int getNeedMp()
    { return 0; }

    public virtual int getExpendMp()
    { return 0; }

    public virtual bool checkValid()
    {
        if (!_checkExecuteType())return false;
        bool valid = true;

        // An empty condition list passes this loop.
        foreach(int conditionId in m_param.m_aConditionId)
        {
            if (!_mons.isCondition(conditionId))
            {
                valid = false;
                break;
            }
        }
        // isExecute is evaluated only when every condition was found, since && stops at false.
        return valid && m_param.isExecute();
    }
}
