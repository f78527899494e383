/*
 * Holds the outcome of one hit: the kind of result, the frames counted since the damage timing,
 * the target and the conditions applied.
 */
using UnityEngine;
using System.Collections;

public class HitAttackResult
{
	public const	int			HIT_ATTACK_RESULT_NORMAL	= 0;
	public const	int			HIT_ATTACK_RESULT_REFLECT	= 1;
	public const	int			HIT_ATTACK_RESULT_REFLECTADD= 2;
	/// <summary>
	/// SORT gives the same three result values under other names.
	/// </summary>
	public static class SORT {
		public const int NORMAL = HIT_ATTACK_RESULT_NORMAL;
		public const int REFLECT = HIT_ATTACK_RESULT_REFLECT;
		public const int ADDITIONAL_REFLECT = HIT_ATTACK_RESULT_REFLECTADD;
	}

	public	int			m_result;			// 結果
	public	int			m_frame;			// ダメージのタイミングが来てからの時間
	public	ArrayList	m_aCondition;		// 状態異常一式
	public	BattleMonster m_targetMonster;	// 攻撃相手

	public HitAttackResult(int ret = 0, int frame = 0)
	{
		m_result		= ret;
		m_frame			= frame;
		// The condition list starts empty, while m_targetMonster stays unset until a caller
		// assigns it.
		m_aCondition	= new ArrayList();
	}
}
