/*
 * Shows the revive effect clip at a position in the given parent, scaled uniformly by the optional
 * scale, which defaults to 1.
 */
using pumpkin.display;

public class EffectRevive : EffectOneMc{
    
    public EffectRevive(DisplayObjectContainer parent, AsPoint pos, float scale = 1.0f)
        :base(ResourceManager.getInstance().createResource("reviveEffectMc", getSwfPath()), parent, pos){

            setScale(scale);
	}

    public override void release() {
        base.release();
    }
    
	public static string getSwfPath() {
		return "Effect/ReviveEffect.swf";
	}
}
