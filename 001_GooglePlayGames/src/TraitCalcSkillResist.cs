/*
 * Trait ids 185–189 lower the resist level by one for skills of their paired hierarchy, using the
 * same pairing as the hierarchy bonus trait but without the m_bTraitHierarchy check.
 * calcTraitResist records the success so that dispTraitResist can later show the notification.
 * actionEnd clears the record.
 */
using UnityEngine;

/*===========================================================================*/
public class TraitCalcSkillResist : TraitBase
{
	/// <summary>
	/// Set in calcTraitResist, read in dispTraitResist, and reset in actionEnd.
	/// </summary>
	private bool _bSuccess;

	/*===========================================================================*/
	public TraitCalcSkillResist( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		_bSuccess = false;
	}

	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public override void actionEnd()
	{
		_bSuccess = false;
	}

	/*===========================================================================*/
	public override int calcTraitResist( AbilityParam param, int resist )
	{
		// Only a resist above 1 is lowered, so it never drops below 1: 3 becomes 2, and 1 stays 1.
		if ( _checkExecuteType() && 1 < resist && _isHierarchy( param ) )
		{
			_bSuccess = true;
			--resist;
		}
		return resist;
	}

	/*===========================================================================*/
	public override void dispTraitResist( AbilityParam param )
	{
		// The notification is shown only if this action actually lowered a resist for the same
		// hierarchy.
		if ( _bSuccess && _isHierarchy( param ) )
		{
			notifyStartTiming();
			notifyHitTiming();
		}
	}

	/*===========================================================================*/
	private bool _isHierarchy( AbilityParam param )
	{
		if (   ( 185 == _id && 1 == param.m_hierarchy )
			|| ( 186 == _id && 2 == param.m_hierarchy )
			|| ( 187 == _id && 5 == param.m_hierarchy )
			|| ( 188 == _id && 3 == param.m_hierarchy )
			|| ( 189 == _id && 4 == param.m_hierarchy ) )
		{
			return true;
		}
		return false;
	}
}
