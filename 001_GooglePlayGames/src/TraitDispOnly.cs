/*
 * Has no effect of its own; each execute call only plays the trait's start and hit notifications,
 * and only when _checkExecuteType allows it.
 */
using UnityEngine;

public class TraitDispOnly : TraitBase
{
	public TraitDispOnly(int skillId, BattleMonster mons) : base(skillId, mons)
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
	public override void execute()
	{
		if(_checkExecuteType() == true) 
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
	}
	
};
