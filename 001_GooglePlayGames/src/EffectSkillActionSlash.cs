/*
 * Runs a slash skill action in the battle's effect sprites at unit scale with scroll following on.
 * The target point is shifted along the slash angle defined by EffectSkillBoundSlash and then
 * pinned to a fixed height.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class EffectSkillActionSlash: EffectSkillAction{
    
    public EffectSkillActionSlash(BattleMonster mons, SkillParam skillParam, AsPoint targetPos)
        :base(mons, skillParam){
        // ---------------------------------
        // 座標
        float sin = Mathf.Sin(EffectSkillBoundSlash.SLASH_ANGLE);
        // Mathf.Sin takes radians. The x shift grows as y moves above 317: at y = 317 the shift is
        // 97.5 times the sine, and at y = 414.5 it is zero.
        targetPos.x += (97.5f - (targetPos.y - 317)) * sin;
        // Every slash is placed on this same y, and x is adjusted first so that the point lies on
        // the slanted line.
        targetPos.y = 414.5f;
        // ---------------------------------
        // 読み込み
        BattleParam battleParam = _mons.m_manager.m_battleParam;
        _createActionMc(battleParam.m_sprEffectFront, battleParam.m_sprEffectBack, battleParam.m_sprGround);
        // 画面固定
        _bScrollFollow = true;
        _abAdjustScroll[0] = true;
        _abAdjustScroll[1] = true;
        _abAdjustScroll[2] = true;
        setPosFgb(targetPos);
        AsPoint scale = new AsPoint(1, 1);
        setScaleFgb(scale);
    }

    public override void release() {
        base.release();
    }

    /// <summary>
    /// Empty, so the slash stays where it was placed.
    /// </summary>
    protected override void _updatePos() {}
}
