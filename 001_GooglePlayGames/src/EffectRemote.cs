/*
 * Fires a monster's ranged bullet. The bullet clip comes from the shooter's own swf, is scaled by
 * the shooter's effect scale and is placed in the battle effect layer. The species profile chooses
 * a curved or straight path and the speed multiplier. In reflect mode the start and end points are
 * swapped: the bullet starts at the target's magic position and flies back to _mons's position
 * plus the hit offset.
 */
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;

public class EffectRemote : EffectBulletBattle{
    // ---------------------------------
    // 定数
    protected const int _MOVE_FRAME_MIN = 1;

    // ---------------------------------
    // 変数
    protected bool _bReflect;

    // -----------------------------------
    // 生成
	public EffectRemote(BattleMonster fromMons, BattleMonster targetMons, AsPoint hitPosOfs, bool bReflect=false) {
		// The swf file is chosen per monster through m_swfExName under the "Monster/" folder.
		MovieClip mc = ResourceManager.getInstance().createResource("BulletMc", "Monster/"+fromMons.m_swfExName);
		mc.scaleY = mc.scaleX = fromMons.m_effectScale;
		_bReflect = bReflect;
		construct(mc, fromMons.m_manager.m_battleParam.m_sprEffect, fromMons, targetMons, hitPosOfs);
		int se = fromMons.m_dispProfSpecies.m_seRemote;
		// A negative species sound id means no shot sound is played.
		if(se >= 0) {
			AsSoundManager.getInstance().playSe(se);
		}
	}

    public override void release() {
        base.release();
    }

    // -----------------------------------------------
    // 弾の軌道を作成
    protected override void _createBulletAlgo() {
        ProfileMonsterSpecies prof = _mons.m_dispProfSpecies;
        // Profile value 1 gives a straight path. Value 0, and every other value through the
        // default label, gives a curve with factor 0.15.
        switch (prof.m_remoteBullet)
        {
            default:
            case 0:
                _bulletAlgo = new BulletAlgoCurve(_nowStartPos, _nowEndPos, 0.15f, Config.BULLET_MOVE_FRAME_CF, 1, prof.m_remoteSpeedMul);
                break;
            case 1:
                _bulletAlgo = new BulletAlgoStraight(_nowStartPos, _nowEndPos, Config.BULLET_MOVE_FRAME_CF, 1, prof.m_remoteSpeedMul);
                break;
        }
    }
    // 開始座標を取得
    protected override AsPoint _getStartPos() {
        // When reflecting, the start is the target's magic global position converted into layer
        // coordinates.
        if (_bReflect)
        {
            BattleMonster target = _mons.m_manager.getMonster(_targetId);
            return target.globalToLayer(target.m_magicGlobalPos);
        }
        return base._getStartPos();
    }
	// 到達座標を取得
	protected override AsPoint _getEndPos() {
        if (_bReflect)
        {
            // The reflected end point is _mons's position offset by the hit offset given at
            // construction.
            return _mons.m_pos.add(_hitPosOfs);
        }
        return base._getEndPos();
	}
	// 障害物に当たるかチェック
	protected override void _updateEndPos() {
        // When reflecting, the end point is refreshed only while _mons is targetable. Otherwise it
        // keeps its last value. Non-reflected bullets use the base obstacle check.
        if(_bReflect) {
		    if (_mons.m_bTargettable)
		    {
		        _nowEndPos = _getEndPos();
		    }
        } else {
            base._updateEndPos();   
        }
	}
}
