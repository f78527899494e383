/*
 * Shows a flattened ring sized to a given radius around a global point, and it keeps playing while
 * the game is paused.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class EffectItemBoundCircle : EffectOneMc
{
	protected const float _CIRCLE_SIZE = 340;
	
	//─────────────────────────────────────
	//	アイテム取得時
	public EffectItemBoundCircle(
		AsPoint				gpos,
		DisplayObjectContainer	parent,
		int distance
		)
	{
		MovieClip eff = ResourceManager.getInstance().createResource( "SkillEff_l_Mc" ,  "BattleCommonResource" );
		construct( eff ,  parent , null , false );
		// The symbol is _CIRCLE_SIZE wide, so this scale makes it span 2×distance; a distance of
		// 170 gives scaleX 1 and scaleY 0.3.
		_mcEffect.scaleX = (float)distance* 2 / _CIRCLE_SIZE ;
		_mcEffect.scaleY = _mcEffect.scaleX * 0.3f;

		setGlobalPos( gpos );
	}
	//─────────────────────────────────────
	public override void release()
	{
		base.release();
	}

	//─────────────────────────────────────
	override protected void _pause( bool bPause )
	{
		//止まらない
	}
}
