/*
 * Runs a line-shaped skill action that starts from the monster's breath point. The clips are
 * placed once in the battle's effect sprites at unit scale and never move afterward.
 */
using pumpkin.display;

public class EffectSkillActionLine : EffectSkillAction{
    
    public EffectSkillActionLine(BattleMonster mons, SkillParam skillParam) : 
        base(mons, skillParam){

        // ---------------------------------
        // モンスター位置
        AsPoint pos = new AsPoint(mons.getMc().globalToLocal(mons.m_breathGlobalPos.v));
        pos.x += mons.m_posX;
        pos.y += mons.m_posY;
        // ---------------------------------
        // 読み込み
        BattleParam battleParam = _mons.m_manager.m_battleParam;
        _createActionMc(battleParam.m_sprEffectFront, battleParam.m_sprEffectBack, battleParam.m_sprGround);
        _bScrollFollow = true;
        _abAdjustScroll[0] = true;
        _abAdjustScroll[1] = true;
        _abAdjustScroll[2] = true;
        setPosFgb(pos);
        AsPoint scale = new AsPoint(1, 1);
        setScaleFgb(scale);
    }

    public override void release() {
        base.release();
    }

    /// <summary>
    /// Empty, so the line stays at its starting point.
    /// </summary>
    protected override void _updatePos() {}
}
