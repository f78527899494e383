/*
 * Shows a hit-plus clip whose typeMc child is held at a label chosen by hitType. Index 0 gives
 * "weak" and 1 or 2 give an empty label, and the stop is reapplied every frame.
 */
using System.Collections;
using pumpkin.display;

public class EffectHitPlus : EffectOneMc
{
	private string _label;
	
	public static ArrayList getSwfPath()
	{
		ArrayList	paths	= new ArrayList();
		
		paths.Add("Effect/ParadeEffect.swf");
		
		return paths;
	}
	
	public EffectHitPlus(DisplayObjectContainer parent, AsPoint pos, int hitType)
	{
		string[]	labels	= new string[]{"weak", string.Empty, string.Empty};
		_label	= labels[hitType];
		
		MovieClip	mc	= ResourceManager.getInstance().createResource("HitEffectPlusMc", "Effect/ParadeEffect.swf");
		construct(mc, parent, pos, false);
	}
	
	
	public override void control()
	{
		(_mcEffect.getChildByName("typeMc") as MovieClip).StopLabel(_label);
	}
}
