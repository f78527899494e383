/// <summary>
/// At battle start, when the execute type and parameter checks pass, notifies timing and gives the
/// monster each listed condition repeatedly.
/// </summary>
public class TraitSuckerPunch : TraitBase
{
    public TraitSuckerPunch(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    public override void battleStart()
    {
        if (!_checkExecuteType() || !m_param.isExecute())return;
        notifyHitTiming();
        notifyStartTiming();

        foreach (int conditionId in m_param.m_aConditionId)
        {
            //condition詰め込み
            int repeatCount = UnityEngine.Mathf.Max(1, m_param.m_conditionPower);
            for (int cnt = repeatCount; 0 < cnt;cnt--)
            {
                _mons.addCondition(conditionId);
            }
        }
    }
}
