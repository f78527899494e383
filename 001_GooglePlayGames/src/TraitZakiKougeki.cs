/// <summary>
/// Attack-condition trait whose success check goes straight to _checkSuccessCondition. It reports
/// no condition IDs of its own, returning a fresh empty list each call, and turns on m_bExtendZaki.
/// </summary>
public class TraitZakiKougeki : TraitAttackCondition
{
    public TraitZakiKougeki(int traitId, BattleMonster mons) : base(traitId, mons)
    { }

    // ザキ成功処理
    public override int checkAddCondition(BattleMonster targetMons, bool bReflect = false)
    {
        return _checkSuccessCondition(targetMons, bReflect);
    } 

    // 状態異常IDの抜き出し
    public override System.Collections.ArrayList getConditionAry()
    { return new System.Collections.ArrayList(); }

    // ザキ耐性拡張
    public override bool m_bExtendZaki { get { return true; } }
}
