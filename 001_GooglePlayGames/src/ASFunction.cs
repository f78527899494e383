/*
 * Wraps a callback as a one-frame step: start calls the callback with this step and the stored
 * clip, marks the step started, then ends it at once.
 */
using pumpkin.display;

// 1フレームで完結するのでイベント必要なし
public class ASFunction : AnimScene {
    public delegate void StartCallback(ASFunction asf, MovieClip mc);

    protected MovieClip _param;
    protected StartCallback _cbStart;


    public ASFunction(MovieClip param, StartCallback cbStart) {
        _cbStart = cbStart;
        _param = param;
    }

    public override void release() {
        _param = null;

        base.release();
    }

    public override void start() {
        _cbStart(this, _param);

        base.start();
        _endScene();
    }
}
