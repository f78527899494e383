/*
 * Builds a one-shot effect clip from a symbol and swf path. It can hold the clip on its first
 * frame for a set number of frames before letting it play.
 */
using UnityEngine;
using pumpkin.display;

public class EffectOneShot : EffectOneMc{
    
    private int _delayFrame;

    public EffectOneShot(string symbol, string swfPath, DisplayObject parent, AsPoint pos = null, bool bIgnorePause = false, int delayFrame = 0)
        :
            base(ResourceManager.getInstance().createResource(symbol, swfPath ), parent, pos, bIgnorePause){

        _delayFrame = delayFrame;
    }

    public override void release()
    {
        base.release();
    }

    public override void control()
    {
        base.control();

        // The countdown runs only while frames remain. Once it reaches zero or below, the clip
        // plays normally under the base control.
        if(0 < _delayFrame){
            _delayFrame -= ASutil.GetProgressFrame();

            // This runs after base.control, so any frame the base advanced to is reset. With a
            // delay of 3 and one progress frame per call, the clip is held at frame 0 for three
            // calls.
            _mcEffect.setFrame(0);
        }
    }
}
