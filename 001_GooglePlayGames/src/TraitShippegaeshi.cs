/// <summary>
/// When a monster of another division inflicts conditions on this monster, this trait bounces back
/// to that monster the inflicted IDs that also appear in its parameter list. It notifies start and
/// hit timing once beforehand. For example, inflicted 1 and 5 with listed 5 and 7 bounces only 5.
/// Same-division sources, a failed execute-type check or no match stop it without any notification.
/// </summary>
public class TraitShippegaeshi : TraitBase
{
    public TraitShippegaeshi(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    public override void release()
    {
        base.release();
    }

    public override void addCondition(BattleMonster fromMons, System.Collections.ArrayList aConditionId)
    {
        if (!_checkExecuteType())return;

        if (_mons.m_division == fromMons.m_division)return;

        System.Collections.ArrayList addConditionIds = new System.Collections.ArrayList();
        foreach (int id in aConditionId)
        {
            if (_checkValidCondition(id) == false) continue;
            addConditionIds.Add(id);
        }
        if (addConditionIds.Count > 0)
        {
            notifyStartTiming(fromMons);
            notifyHitTiming (fromMons);
            foreach (int addCon in addConditionIds)
            {
                fromMons.addCondition(addCon);
            }
        }
    }

    private bool _checkValidCondition(int conditionId)
    {
        foreach(int id in m_param.m_aConditionId)
        {
            if (id == conditionId)return true;
        }
        return false;
    }
}
