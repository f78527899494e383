/*
 * Base class for skill actions that track a target monster. It keeps the target's id and last
 * known position in layer coordinates. While the target exists, the position is refreshed from the
 * target. After the target is gone, the stored layer position is converted back to global so the
 * effect stays on the spot where the target was.
 */
using pumpkin.display;

public class EffectSkillActionTarget: EffectSkillAction{
    // ---------------------------------
    // ロジック座標
    protected int _targetUniqId;
    protected AsPoint _targetPos;

    // ---------------------------------
    // 生成・破棄
    public EffectSkillActionTarget(BattleMonster mons, SkillParam skillParam, BattleMonster targetMons) : 
        base(mons, skillParam){
            
        _targetUniqId = targetMons.m_uniqId;
        // The position is held in layer space so it can be turned back into a global position
        // later through layerToGlobal.
        _targetPos = _mons.globalToLayer(targetMons.m_orgGlobalPos);
    }

    public override void release() {
        base.release();
    }

    protected override void _updatePos() {
        AsPoint globalPos;

        // 対象が存在したら座標更新
        BattleMonster targetMons = _mons.m_manager.getMonster(_targetUniqId);
        // getMonster returning null is treated as the target being gone.
        if(targetMons != null) {
            globalPos = targetMons.m_orgGlobalPos;
            _targetPos = _mons.globalToLayer(globalPos);
        } else {
            // The last layer position is re-projected each frame, so the effect still tracks layer
            // movement after the target has disappeared.
            globalPos = _mons.layerToGlobal(_targetPos);
        }
        // 移動
        setGlobalPosFgb(globalPos);
    }
}
