/*
 * Shows a hit effect where a ranged attack lands, built from the attacker's "HitMc" symbol with
 * the given rotation and scale. If the attacker's species sets the follow flag and a target
 * exists, the effect records its offset from the target and moves with the target each unpaused
 * frame.
 */
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;

public class EffectRemoteHit : EffectOneMc{
    // ------------------------
    // 変数
    protected CreatureManager _manager;
    protected int _targetId;
    protected AsPoint _hitPosOfs;

    // ---------------------------------
    // 生成・破棄
    public EffectRemoteHit(BattleMonster fromMons, BattleMonster targetMons, AsPoint pos, float rotation, AsPoint scale) {
        bool bMove = fromMons.m_dispProfSpecies.m_bRemoteHitFollow;
        _manager = fromMons.m_manager;
        // -1 is used when the species does not follow hits or no target was given.
        _targetId = (bMove && targetMons != null)? targetMons.m_uniqId : -1;
        _hitPosOfs = new AsPoint();

        string swfPath = "Monster/";
		MovieClip mc = ResourceManager.getInstance().createResource("HitMc", swfPath+fromMons.m_swfExName);
		DisplayObjectContainer dobjParent = fromMons.m_manager.m_battleParam.m_sprEffect;
		construct(mc, dobjParent, pos);
		_mcEffect.rotation = rotation;
		_mcEffect.scaleX = scale.x;
		_mcEffect.scaleY = scale.y;

        BattleMonster target = _manager.getMonster(_targetId);
        if (target != null)
        {
            // The offset is the hit point minus the target's logical position. A hit at (300, 200)
            // on a target at (280, 210) stores (20, -10).
            _hitPosOfs = pos.subtract(target.m_logicalGlobalPos);
        }
	}

    public override void control() {
        if(_pauseCount > 0) {
            return;
        }
        _updatePos();
    }
    // 次の位置に更新
    private void _updatePos() {
        // Each frame the stored offset is added back to the target's current logical position.
        // When getMonster returns null, the effect keeps its last position.
        BattleMonster target = _manager.getMonster(_targetId);
        if (target != null)
        {
            AsPoint nextPos = target.m_logicalGlobalPos.add(_hitPosOfs);
            setGlobalPos(nextPos);
        }
    }
}
