/*
	吸収
*/
public class EffectSkillBulletAbsorb : EffectSkillBullet
{
	public EffectSkillBulletAbsorb(BattleMonster fromMons, SkillBase skill, BattleMonster targetMons, AsPoint hitPosOfs)
		:base(fromMons, skill, targetMons, hitPosOfs)
	{
	}


	/// <summary>
	/// The flight starts at the target's collision point, taken into layer space, and ends at the
	/// caster's position plus the hit offset.
	/// </summary>
	protected override		AsPoint	_getStartPos()
	{
		var	targetMons	= _mons.m_manager.getMonster(_targetId);
		if (targetMons == null) {
			// If the target is no longer found, the flight starts from a default point.
			return new AsPoint();
		}
	
		var	calcPos	= targetMons.globalToLayer(targetMons.m_collisionGlobalPos);
		return calcPos;
	}


	protected override		AsPoint	_getEndPos()
	{
		var	calcPos	= _mons.m_pos.add(_hitPosOfs);
		return calcPos;
	}


	protected override		void	_updateEndPos()
	{
		// The end is recomputed on each update, so the flight follows the caster if it moves.
		_nowEndPos	= _getEndPos();
	}
}
