/*
 * Plays a homerun clip at double scale. The clip is placed once, at a blend of a stored old
 * position and the monster's current collision position.
 */
using System.Collections;
using pumpkin.display;

public class EffectHomerun : EffectOneMc
{
	protected const int ID_EFFECT_HOMERUN = 0;
	
	protected BattleMonster	_mons;
	protected AsPoint		_oldPos;
	protected float			_posRatio;
	
	
	public static ArrayList getSwfPath()
	{
		ArrayList	paths	= new ArrayList();
		
		paths.Add("Effect/ParadeEffect.swf");
		
		return paths;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public EffectHomerun(
							DisplayObjectContainer	parent,
							BattleMonster			mons, 
							AsPoint					oldPos,
							float					posRatio
						)
	: base(
							ResourceManager.getInstance().createResource("homerunEffectMc", (string)getSwfPath()[0]),
							parent,
							null,
							true
		)
	{
		_mcEffect.scaleX	= _mcEffect.scaleY	= 2.0f;
		_mcEffect.playLabel(2);
		
		_mons		= mons;
		_oldPos		= oldPos.clone();
		_posRatio	= posRatio;
	}
	
	public override void control()
	{
		if(_mons != null)
		{
			AsPoint	newPos	= _mons.m_collisionGlobalPos.clone();
			
			// posRatio weights the new position. For example, 0.25 with old (100,0) and new
			// (200,40) gives (125,10), converted into the parent's local space.
			float		ratio	= 1.0f - _posRatio;
			AsPoint	tmpPos	= new AsPoint(	(_oldPos.x * ratio) + (newPos.x * _posRatio),
										(_oldPos.y * ratio) + (newPos.y * _posRatio)
							 );
			
			tmpPos					= new AsPoint(_mcEffect.parent.globalToLocal(tmpPos.v));
			_mcEffect.x				= tmpPos.x;
			_mcEffect.y				= tmpPos.y;
			
			// Clearing _mons makes the placement happen only on the first control call; later
			// calls do nothing.
			_mons					= null;
		}
	}
}
