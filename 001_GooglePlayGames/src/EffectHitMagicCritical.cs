/*
 * Plays a critical magic hit clip at a position. The enemy clip is chosen when bHitDivIsPlayer is
 * true and the player clip otherwise. control is overridden with an empty body.
 */
using System.Collections;
using pumpkin.display;

public class EffectHitMagicCritical : EffectOneMc
{
	public static ArrayList getSwfPath()
	{
		ArrayList	paths	= new ArrayList();
		
		paths.Add("Effect/ParadeEffect.swf");
		
		return paths;
	}
	
	public EffectHitMagicCritical(DisplayObjectContainer parent, AsPoint pos, bool bHitDivIsPlayer)
	{
		MovieClip	mc	= ResourceManager.getInstance().createResource(	bHitDivIsPlayer ? "criticalMagicEnemyMc" : "criticalMagicPlayerMc",
																		"Effect/ParadeEffect.swf"
														);
		construct(mc, parent, pos, false);
	}
	
	public override void control()
	{
	}
}
