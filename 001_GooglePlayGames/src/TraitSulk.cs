/// <summary>
/// checkBadTemper notifies hit and start timing and returns true only when the execute type and
/// parameter checks pass.
/// </summary>
public class TraitSulk : TraitBase
{
    public TraitSulk(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    public override bool checkBadTemper()
    {
        if (!_checkExecuteType() || !m_param.isExecute())return false;
        notifyHitTiming();
        notifyStartTiming();

        return true;
    }
}
