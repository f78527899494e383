/*
 * Shows one effect clip with a message written into its TextMc.TextDt text field at construction.
 * Callers start it with playIn and poll isEndLabel to learn when the timeline has reached its
 * "end" label.
 */
using pumpkin.display;

public class EffectOneMcAndMessage : EffectOneMc{
    
    public EffectOneMcAndMessage(string message, MovieClip mc, DisplayObjectContainer parent, AsPoint pos = null) 
    :base(mc, parent, pos) {
        TextControl.setText(_mcEffect.getChildByTree("TextMc.TextDt"), message, false, true);
    }
    
    public void playIn() {
        ZnUtils.playLabel(_mcEffect, "in");
    }
    
    public bool isEndLabel() {
        return _mcEffect.currentLabel == "end";
    }
}
