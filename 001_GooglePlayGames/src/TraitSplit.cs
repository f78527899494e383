/// <summary>
/// splitExec dispatches a BATEVENT_SPLIT_MONSTER event from the monster when the execute type check
/// passes and _checkSuccess, given the parameters and the monster's resist, returns 0.
/// </summary>
public class TraitSplit : TraitBase
{
    public TraitSplit(int traitId, BattleMonster mons) : base(traitId, mons)
    {
        _classType = TRAIT_TYPE_SPLIT;
    }

    public override void release()
    {
        base.release();
    }

    public void splitExec()
    {
        if (_checkExecuteType() && _checkSuccess(_param, getResist(_mons)) == 0)
        {
            // 分裂
            _mons.dispatchEvent(new BattleEvent("BATEVENT_SPLIT_MONSTER", _mons));
        }
    }

}
