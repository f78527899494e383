/*
 * Runs a skill action at a fixed target point in the battle's effect sprites with scroll following
 * on. The x scale is mirrored for reversible skills used by a flipped monster. After construction
 * it stays where it was placed.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class EffectSkillActionCircle: EffectSkillAction{
    // ---------------------------------
    // 生成・破棄

    public EffectSkillActionCircle(BattleMonster mons, SkillParam skillParam, AsPoint targetPos)
        :base(mons, skillParam){

        // ---------------------------------
        // 読み込み
        BattleParam battleParam = _mons.m_manager.m_battleParam;
        _createActionMc(battleParam.m_sprEffectFront, battleParam.m_sprEffectBack, battleParam.m_sprGround);
        // 画面固定
        _bScrollFollow = true;
        _abAdjustScroll[0] = true;
        _abAdjustScroll[1] = true;
        _abAdjustScroll[2] = true;
        // The given point is used as the fbg position, and the empty _updatePos keeps it there.
        setPosFgb(targetPos);
        AsPoint scale = new AsPoint(1, 1);
        // 反射
        if(_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX) {
            scale.x *= -1;
        }
        setScaleFgb(scale);
    }

    public override void release() {
        base.release();
    }

    /// <summary>
    /// Empty, so the circle never moves after construction.
    /// </summary>
    protected override void _updatePos() {}
}
