/*
 * Runs a spreading skill action aimed along the monster's breath angle. The clips are built in the
 * battle's effect sprites, each rotated and mirrored directly, and they follow the breath point
 * every unpaused frame.
 */
using pumpkin.display;

public class EffectSkillActionRadiation : EffectSkillAction{
    
    public EffectSkillActionRadiation(BattleMonster mons, SkillParam skillParam) : 
        base(mons, skillParam){

        // ---------------------------------
        // 読み込み
        BattleParam battleParam = _mons.m_manager.m_battleParam;
        _createActionMc(battleParam.m_sprEffectFront, battleParam.m_sprEffectBack, battleParam.m_sprGround);
        // 向きと位置
        float angle = _mons.m_breathAngle;
        float scaleX = 1;
        // A flipped monster gets a negated angle and mirrored x, so 30 degrees becomes -30 with
        // scaleX -1.
        if(_mons.m_bFlipX) {
            angle *= -1;
            scaleX = -1;
        }

        // Rotation and scaleX are set on each clip directly rather than through setScaleFgb.
        foreach(MovieClip mc in _aEffectMc.Values) {
            if(mc != null) {
                mc.rotation = angle;
                mc.scaleX = scaleX;
            }
        }
    }

    public override void release() {
        base.release();
    }

    /// <summary>
    /// The effect is moved to the current breath point so it stays attached as the monster moves.
    /// </summary>
    protected override void _updatePos() {
        setGlobalPosFgb(_mons.m_breathGlobalPos);
    }
}
