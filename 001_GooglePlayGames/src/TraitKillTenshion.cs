/*
 * Once per battle, when the owner's damage brings a rival-division monster to 0 HP, raises the
 * owner's tension by Config.TENSION_UP_VAL_MAX. battleStart re-arms the one-shot flag.
 */
using Ionic;
using UnityEngine;

/**
 * トレイトのキルテンション.
 * 敵を一体倒したらテンション上昇.
 */
public class TraitKillTenshion : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	private bool _bUse;
	
	//-------------------------------------------------------
	public TraitKillTenshion(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	//-------------------------------------------------------
	// 解放.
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
	
	//--------------------------------------------------
	/** ダメージ後に発生する.
	 */
	public override void doDamageEnd(BattleMonster targetMons)
	{
		// Targets in the owner's own division never count, so knocking out an ally does nothing.
		if(_bUse == false &&
			targetMons.getHpNow() == 0 &&  // ターゲットのHPが0.
			targetMons.m_division != _mons.m_division &&  // 敵であるかどうか.
			_checkExecuteType() == true)
		{
			// Set before the notifications, so the trait cannot fire twice in one battle.
			_bUse = true;
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
			_mons.addTension(Config.TENSION_UP_VAL_MAX);
		}
	}
};
