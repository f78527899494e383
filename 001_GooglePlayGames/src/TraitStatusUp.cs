/// <summary>
/// Identifies status-up traits: checkTraitType returns true only for the 16 values 17 through 32
/// listed in _A_TRAIT_TYPE, found by a linear scan.
/// </summary>
class TraitStatusUp : TraitBase
{
    public TraitStatusUp(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    public override void release()
    {
        base.release();
    }



    public static bool checkTraitType(int type)
    {
        foreach (int traitType in _A_TRAIT_TYPE)
        {
            if (traitType == type)return true;
        }
        return false;
    }

    protected static int[] _A_TRAIT_TYPE = new int[]{
        17,
        18,
        19,
        20,
        21,
        22,
        23,
        24,
        25,
        26,
        27,
        28,
        29,
        30,
        31,
        32
    };
}
