/*
 * Base class for skill action effects. The constructor only stores the monster and skill.
 * Subclasses create the clips by calling _createActionMc or _createActionMcToMons, which also read
 * the hit frame and look for a "backColor" child. While not paused, control lets subclasses move
 * the effect through _updatePos and sends the backColor clip's color to the monster each frame as
 * a BATEVENT_SET_BACK_COLOR event.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class EffectSkillAction: EffectFbg{
    // ---------------------------------
    protected BattleMonster _mons;
    protected SkillParam _skillParam;
    protected int _hitFrame;
    protected pumpkin.display.MovieClip _backColorMc;

    // -------------------------
    // 生成・破棄
    public EffectSkillAction(BattleMonster mons, SkillParam skillParam):
        base(false){
        _mons = mons;
        _skillParam = skillParam;
        _effectType = 3;
    }

    public override void release() {
        // The release event carries null in place of a color, and it is sent only if a back color
        // clip was found.
        if (_backColorMc != null){
            BattleEvent eve = new BattleEvent("BATEVENT_SET_BACK_COLOR", this, null);
            _mons.dispatchEvent(eve);
            _backColorMc = null;
        }
        _mons = null;
        _skillParam = null;

        base.release();
    }

    // 当たる瞬間のフレーム
    public int m_hitFrame{get{return _hitFrame;}}

    // ---------------------------------
    // 毎フレーム処理
    public override void control() {
        if(_pauseCount > 0) {
            return;
        }

        // Position is updated before the back color is sent.
        _updatePos();
        _updateBackColor();
	}
    /// <summary>
    /// Places the action clips under the given monster's front and back sprites. The ground goes to
    /// the monster's ground sprite when it is in tactical sky, and to the battle's shared ground
    /// sprite otherwise.
    /// </summary>
    protected virtual void _createActionMcToMons(BattleMonster mons){
        MCMonster mcMons = mons.m_mcMons;
        DisplayObjectContainer parentG = mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : mons.m_manager.m_battleParam.m_sprGround;
        _createActionMc(mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, parentG);
    }
    protected virtual void _createActionMc(DisplayObjectContainer parentF, DisplayObjectContainer parentB, DisplayObjectContainer parentG){
        _createFbgClip(_skillParam.m_swfPath, "action", parentF, parentB, parentG);
        // 当り判定
        _hitFrame = _searchLabelFbg("hit");
        // The label frame is converted by ASutil.Calc15FrameRateTo before it is exposed through
        // m_hitFrame.
        _hitFrame = ASutil.Calc15FrameRateTo(_hitFrame);
        // 背景反転
        MovieClip actionMc = _aEffectMc[2] as MovieClip;
        if(actionMc != null && actionMc.getChildByName("backColor") != null) {
            _backColorMc = actionMc.getChildByName("backColor") as pumpkin.display.MovieClip;
            _backColorMc.visible = false;
        }
    }
    /// <summary>
    /// Left empty here, so the effect stays where it was placed unless a subclass overrides this.
    /// </summary>
    protected virtual void _updatePos(){}
    protected virtual void _updateBackColor(){
        if (_backColorMc != null){
            // The color transform is copied into a new object before dispatch, which is repeated
            // every unpaused frame.
            pumpkin.geom.ColorTransform backColor = ASutil.NewColorTransform(_backColorMc.colorTransform);
            BattleEvent eve = new BattleEvent("BATEVENT_SET_BACK_COLOR", this, backColor);
            _mons.dispatchEvent(eve);
        }
    }
}
