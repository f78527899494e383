/// <summary>
/// At battle start, if the checks pass, this trait notifies timing and adds m_damage tension to
/// targets chosen by trait ID. IDs 150 to 152 target the monster itself. ID 153 targets every alive
/// monster of its own division, and ID 154 every alive monster of the rival division.
/// </summary>
public class TraitTensionEncount : TraitBase
{
    public TraitTensionEncount(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    public override void release()
    {
        base.release();
    }

    public override void battleStart()
    {
        if (_checkExecuteType() && m_param.isExecute())
        {
            notifyStartTiming();
            notifyHitTiming ();
            // Timing is notified before this switch, so other IDs notify without adding any
            // tension.
            switch(_id)
            {
                case 150:
                case 151:
                case 152:
                    _mons.addTension(m_param.m_damage);
                    break;

                case 153:
                    // This list is taken from the monster's own division, so it includes the
                    // monster itself while it is alive.
                    System.Collections.ArrayList aMonster = _mons.m_manager.getAliveMonsters(_mons.m_division);
                    {
                        foreach(BattleMonster mons in aMonster)
                        {
                            mons.addTension(m_param.m_damage);
                        }
                    }
                    break;

                case 154:
                    aMonster = _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision);
                    {
                        foreach(BattleMonster mons in aMonster)
                        {
                            mons.addTension(m_param.m_damage);
                        }
                    }
                    break;
            }
        }
    }
}
