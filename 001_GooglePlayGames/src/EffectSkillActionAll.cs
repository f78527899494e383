/*
 * Runs a skill action that covers the whole screen. The clips are built in the battle's front,
 * back and ground effect sprites with scroll following off. Each control call moves them so that
 * the screen center stays at the same point. This control skips the base pause check and calls the
 * position and back-color updates directly.
 */
using UnityEngine;
using pumpkin.display;

public class EffectSkillActionAll : EffectSkillAction{
    public EffectSkillActionAll(BattleMonster mons, SkillParam skillParam) : 
        base(mons, skillParam){

        // ---------------------------------
        // 読み込み
        BattleParam battleParam = _mons.m_manager.m_battleParam;
        _createActionMc(battleParam.m_sprEffectFront, battleParam.m_sprEffectBack, battleParam.m_sprGround);
        // 画面固定
        _bScrollFollow = false;
        _abAdjustScroll[0] = true;
        _abAdjustScroll[1] = true;
        _abAdjustScroll[2] = true;
        // This is the initial position only: x is offset from the background's scroll position.
        // _updatePos replaces it on the first control call.
        AsPoint pos = new AsPoint(battleParam.m_bgInfo.m_scrollPos + 512f, 288f);
        setPosFgb(pos);
    }

    public override void release() {
        base.release();
    }

    /// <summary>
    /// This override does not test _pauseCount, so the position and back color keep updating while
    /// paused.
    /// </summary>
    public override void control() {
        _updatePos();
        _updateBackColor();
    }

    protected override void _updatePos() {
        // 画面中央に固定
        MovieClip one = null;
        // The first non-null clip's parent is used as the reference space for all of the clips.
        foreach(MovieClip mc in _aEffectMc.Values) {
            if(mc != null) {
                one = mc;
                break;
            }
        }
        if(one != null) {
            Sprite mapParent = one.parent as Sprite;
            if(mapParent != null) {
                AsPoint pos = new AsPoint(one.x, one.y);
                // Config.SCREEN_CENTER_POS is converted into that parent's local space, so the
                // effect sits at screen center whatever the parent's offset is.
                AsPoint dispPos = new AsPoint(mapParent.globalToLocal(Config.SCREEN_CENTER_POS.v));
                pos.x = dispPos.x;
                pos.y = dispPos.y;
                setPosFgb(pos);
            }
        }
    }
}
