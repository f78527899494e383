/*
 * Delays the owner's death so it can strike every living rival, once per battle. executeDamage
 * stores the damage and arms a two-second wait. isExecute is then polled each frame and calls
 * _damage once the remaining wait drops to one second, and _damage then starts the stored
 * MonsterDead. When the trait cannot fire, executeDamage starts the death immediately.
 */
using System;
using Ionic;
using UnityEngine;
using System.Collections;

/**
 * 最後の足掻き.
 */
public class TraitSaigonoagaki : TraitBase
{
	private bool _bUse;
	//-------------------------------------------
	private static readonly int _WAIT_FRAME = ASutil.CalcSecondToFrame(2);
	private static readonly int _WAIT_DAMAGE_FRAME = ASutil.CalcSecondToFrame(1);

	private int _waitFrame;
	
	private int _damagePoint;
	
	// 行動の待機.
	private MonsterDead _dead;
	
	public TraitSaigonoagaki(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_waitFrame = 0;
		_executeType = (int)Config.TRAIT_EXECUTE_TYPE.ALWAYS;
	}
	
	public override void release()
	{
		base.release();
	}

	//-------------------------------------------------------
	/** 実行.
	 */
	public override void battleStart()
	{
		_bUse = false;
		base.battleStart();
	}
	
	//----------------------------------------------------------
	/** 属性を含めて、ダメージ対象かどうか.
	 @param dmg  ダメージ.
	 */
	public bool checkExecute(DamageInfo dmg)
	{
		// 実行しない値.
		if(dmg.m_type == (int)Config.TYPE.ABSORB_MP)
		{
			// Only trait-flagged damage from an attack or skill root passes; the MP absorb and
			// drain types never do.
			return false;
		}
		// マホトラ.
		if(dmg.m_type == (int)Config.TYPE.DRAIN_MP)
		{
			return false;
		}
		// トレイト出ない.
		if(!dmg.m_bTrait)
		{
			return false;
		}
		// ダメージの種類
		if(dmg.m_root != (int)DamageInfo.ROOT.ATTACK && 
			dmg.m_root != (int)DamageInfo.ROOT.SKILL)
		{
			return false;
		}
		return true;
	}
	
	//----------------------------------------------------------
	/** 待機中かどうか.
	 @return 待機中ならtrue.
	 */
	public bool isExecute()
	{
		// Suppose the waits are 120 and 60 frames: the wait counts down from 120, the step that
		// reaches 60 or less calls _damage, and the rest counts to 0 while still returning true.
		if (_waitFrame > (_WAIT_DAMAGE_FRAME))
		{	// ダメージまでの間.
			_waitFrame -= ASutil.GetProgressFrame ();
			if (_waitFrame <= _WAIT_DAMAGE_FRAME)
			{	// ダメージ.
				_damage ();
			}
		}
		else if (_waitFrame > 0)
		{	// 遅延時間（2秒）の減少.
			_waitFrame -= ASutil.GetProgressFrame();
		}
		else
		{	// 待機終了.
			// Also returns false before executeDamage has armed a wait, and after gemeEnd.
			return false;
		}
		return true;
	}
	//-------------------------------------------
	/** 実行.
	 @param damage  ダメージ.
	 */
	public void executeDamage(int damage, MonsterDead dead)
	{
		_dead = dead;
		if(_checkExecuteType() && !_bUse)
		{	// 最後の足掻きの発動の遅れ.
			notifyStartTiming(null);
			_damagePoint = damage;
			if(_damagePoint == 0) // 0だとダメージに含まれなくなるので.
			{
				_damagePoint = 1;
			}
			_waitFrame = _WAIT_FRAME;
			_bUse = true;
		}
		else
		{
			// Also reached on a second death in the same battle, because _bUse stays set.
			_dead.start();
		}
	}
	
	//-------------------------------------------
	/** 敵全体にダメージを与える.
	 */
	private void _damage()
	{
		// 発動...
		notifyHitTiming(null);
		// ダメージ.
		ArrayList aliveMonsters = _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision);
		foreach(BattleMonster mons in aliveMonsters)
		{
			// Each rival gets its own factor between m_damageNumber and m_damageMaxNumber.
			float randVal = UnityEngine.Random.value * (_param.m_damageMaxNumber - _param.m_damageNumber) + _param.m_damageNumber;
			// Example: 80 stored damage at a factor of 1.5 gives 120, which a limit of 100 cuts to
			// 100.
			int dmg = AScomp.toInt(UnityEngine.Mathf.Min(Mathf.Ceil(_damagePoint * randVal), _param.m_damageLimit));
			DamageInfo damage = new DamageInfo(_mons.m_profMons.m_uniqId, mons.m_profMons.m_uniqId, (int)Config.TYPE.NORMAL, dmg, (int)DamageInfo.SORT.TRAIT);
			damage = mons.calcDamagePassiveCut(damage, null, null);
			// Records the value after the passive cuts.
			damage.m_baseDamage = damage.m_value;  // 保存しておく.
			damage.m_useTraitId = _id;
			damage.m_bTrait = false;  // TraitBaseReviseDamageに渡すので.
			damage.m_bAreaOfEffect = true; // 余波扱い.
			mons.addDamage(_mons, damage, 0, true, true, -1, (int)Config.SHOW_DAMAGE.DIRECT);
		}
		// 待機終了.
		_dead.start();
	}
	
	
	//--------------------------------------------
	/** 試合終了.
	 */
	public void gemeEnd()
	{
		_waitFrame = 0;
	}
};
