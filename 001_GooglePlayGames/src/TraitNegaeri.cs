/*
 * Counts down from the owner's attack delay in execute. Once the countdown runs out while no one
 * is in a close attack, it strikes every living rival with a counter-type physical attack. reset
 * must be called to load the countdown, and it reloads after each attempt whether or not the
 * chance checks let the attack fire.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

/**
 * ねがえり.
 * 特性：睡眠から起きた時、敵全体にカウンター属性の物理攻撃を行う.
 */
public class TraitNegaeri : TraitBase
{
	//-------------------------------------
	protected int _sleepDelay;
	
	
	public TraitNegaeri(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	public override void release()
	{
		base.release();
	}

	//-------------------------------------------
	/** 実行中の判定情報を状態異常付与取得時点に初期化する.
	 */
	public void reset()
	{
		_sleepDelay = _mons.m_profMons.m_attackDelay;
	}
	//----------------------------------------------------------
	/** 状態異常を管理する.
	 */
	public override void execute()
	{
		
		// A delay of exactly 0 is not decremented; once below 0 it keeps dropping until reset.
		if (_sleepDelay != 0)
		{
			_sleepDelay -= ASutil.GetProgressFrame ();
		}
		// While someone is in a close attack, the trait waits without reloading, so it fires as
		// soon as that attack ends.
		if (_sleepDelay <= 0 && !_mons.m_manager.m_bSomeoneCloseAttack) {
			if(_checkExecuteType() && m_param.isExecute()) // 攻撃されている間に起きた時は発動しない
			{
				// 発動...
				notifyStartTiming(null);
				notifyHitTiming(null);
				ArrayList attackedMonsters = _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision);
				foreach (BattleMonster attackedMons in attackedMonsters){
					// カウンター攻撃.
					HitAttackResult result = _mons.hitAttackToTarget(attackedMons, _mons.m_tensionValue, true, (int)Config.ATTACK_SORT.NORMAL_ID, (int)HitAttackResult.SORT.REFLECT, m_param.m_coefficient,
						(DamageInfo dmg) => {
							// Marks each hit as area-of-effect trait damage tagged with this
							// trait's id.
							dmg.m_bTrait = false;
							dmg.m_root = (int)DamageInfo.ROOT.TRAIT;
							dmg.m_useTraitId = _param.m_id;
							dmg.m_bAreaOfEffect = true; // 余波扱い.
							return;
						},
						(int)HitAttackParticle.WORLD_LIDUCTION_TYPE.REFLECT
					);										// 近接物理
					// A reflected hit, or a reflected condition alone, queues an emission on the
					// owner aimed at that target's uniq id.
					if(result.m_result == (int)HitAttackResult.SORT.REFLECT)
					{
						// 跳ね返す.
						_mons.addEmission(new EmissionReflect(_mons, attackedMons.m_uniqId, _mons.m_tensionValue, result.m_frame));
					}
					else if(result.m_result == (int)HitAttackResult.SORT.ADDITIONAL_REFLECT)
					{
						// カウンター状態異常のみ発動.
						_mons.addEmission(new EmissionAdditionalReflect(_mons, attackedMons.m_uniqId, result.m_aCondition, result.m_frame));
					}
				}
				// テンション上昇値をリセット.
				_mons.clearTension();
			}
			reset();
		}
	}
};
