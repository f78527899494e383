/*
 * Shows a recovery effect, scaled on creation, that tracks the top effect position of a battle
 * monster. It skips repositioning while paused and does nothing when no monster is given.
 */
using pumpkin.display;
using UnityEngine;

public class EffectHerbHeal : EffectOneMc
{
	protected BattleMonster	_mons;
	
	
	public EffectHerbHeal(DisplayObjectContainer parent, BattleMonster mons, AsPoint pos = null, float scale = 1.0f)
	 : base(	ResourceManager.getInstance().createResource("RecoveryEffectMc", getSwfPath()),
	 			parent,
	 			pos,
	 			false
		)
	{
		_mons				= mons;
		setScale(scale);
		
		_bAdjustScroll		= true;
		_setEffectPos();
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override void control()
	{
		if(0 < _pauseCount)
		{
			return;
		}
		_setEffectPos();
	}
	
	public static string getSwfPath()
	{
		return "Effect/RecoveryEffect.swf";
	}
	
	protected void _setEffectPos()
	{
		if(_mons != null)
		{
			setGlobalPos(_mons.calcTopEffectGlobalPos());
		}
	}
}
