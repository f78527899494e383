/*
 * Holds one damage record from a battle and converts it to and from a string-keyed Hashtable. The
 * record covers the source monster, the amount, the skill, condition or trait behind it, a
 * critical flag, tension, base damage, a damage type and a general-purpose value. createNetData
 * and setData use the same keys, so a table written by one reads back through the other. The field
 * m_baseDmage maps to the key "baseDamage".
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin;


public class BattleDamageDetail
{
	public	int		m_fromMonsId;
	public	int		m_damage;
	public	int		m_skillId;
	public	int		m_conditionId;
	public	int		m_traitId;
	public	bool	m_bCritical;
	public	int		m_tension;
	public	int		m_baseDmage;

	//	============================================
	//	2013/05/30
	//	各ダメージに応じた被スキル出し分け用
	public	int		m_damageType;

	//	============================================
	//	2013/05/30
	//	ダメージ値以外の汎用値
	public	int		m_value;

	/// <summary>
	/// Fields with no parameter are reset here: the skill, condition and trait IDs to -1, critical
	/// to false, and tension and base damage to 0. Note that value defaults to -1 while damage
	/// defaults to 0.
	/// </summary>
	public	BattleDamageDetail( int fromMonsId = -1, int damage = 0, int type = 0, int value = -1 )
	{
		m_fromMonsId = fromMonsId;
		m_damage = damage;
		m_skillId = -1;
		m_conditionId = -1;
		m_traitId = -1;
		m_bCritical = false;
		m_tension = 0;
		m_baseDmage = 0;

		//	2013/05/30
		m_damageType = type;
		m_value = value;
	}

	public	object	createNetData()
	{
		Hashtable	data = new Hashtable();
		data[ "fromMonsId" ] = m_fromMonsId;
		data[ "damage" ] = m_damage;
		data[ "skillId" ] = m_skillId;
		data[ "conditionId" ] = m_conditionId;
		data[ "traitId" ] = m_traitId;
		data[ "bCritical" ] = m_bCritical;
		data[ "tension" ] = m_tension;
		data[ "baseDamage" ] = m_baseDmage;

		//	2013/05/30
		data[ "damageType" ] = m_damageType;
		data[ "value" ] = m_value;

		return( data );
	}
	/// <summary>
	/// Every key goes through AScomp.toInt except bCritical, which uses Convert.ToBoolean. The keys
	/// must match the ones createNetData writes.
	/// </summary>
	public	void	setData( Hashtable data )
	{
		m_fromMonsId = AScomp.toInt( data[ "fromMonsId" ] );
		m_damage = AScomp.toInt( data[ "damage" ] );
		m_skillId = AScomp.toInt( data[ "skillId" ] );
		m_conditionId = AScomp.toInt( data[ "conditionId" ] );
		m_traitId = AScomp.toInt( data[ "traitId" ] );
		m_bCritical = System.Convert.ToBoolean( data[ "bCritical" ] );
		m_tension = AScomp.toInt( data[ "tension" ] );
		m_baseDmage = AScomp.toInt( data[ "baseDamage" ] );

		//	2013/05/30
		m_damageType = AScomp.toInt( data[ "damageType" ] );
		m_value = AScomp.toInt( data[ "value" ] );
	}
}
