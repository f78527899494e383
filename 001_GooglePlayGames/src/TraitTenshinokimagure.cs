/// <summary>
/// Allows one revive per battle. checkValid reports whether it may fire, the caller records a use
/// with addCount, createDirectParam builds the revive parameters, and battleEnd clears the count.
/// </summary>
public class TraitTenshinokimagure : TraitBase
{
    private const int   _EXE_COUNT = 1;

    private int _exeCount;

    public TraitTenshinokimagure(int traitId, BattleMonster mons) : base(traitId, mons)
    { 
        // _EXECUTE_TYPE_ALL replaces the execute type set by the base constructor.
        _executeType = _EXECUTE_TYPE_ALL;
        resetCount();
    }

    public override void release()
    {
        base.release();
    }

    public void resetCount()
    {
        _exeCount = 0;
    }

    public void addCount()
    {
        ++_exeCount;
    }

    public bool checkValid(DamageInfo dmgInfo)
    {
        // 大狼牙撃以外
        bool executable = _EXE_COUNT > _exeCount && dmgInfo.m_type != 7;
        if (!executable)return false;

        // 実行タイミングを確認
        executable = _checkExecuteType() && m_param.isExecute();

        return executable;
    }

    public DirectQuestReviveParam createDirectParam()
    {
        DirectQuestReviveParam param = new DirectQuestReviveParam(_mons, 1, -1, -1, -1);
        param.m_healVal = calcHealValue();
        param.m_roots = 1;
        param.m_traitId = m_param.m_id;
        return param;
    }

    public override void battleEnd()
    {
        resetCount();
    }

    private int calcHealValue()
    {
        // Rounded up; for example, max HP 150 with 0.25 heals 38.
        return AScomp.toInt(UnityEngine.Mathf.Ceil(_mons.m_hpMax * m_param.m_damageNumber));
    }
}
