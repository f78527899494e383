/*
 * Base step of the animation sequencer. start marks the step started, and _endScene sends END_ANIM
 * and marks it ended. skipEnd pushes a step that has not started through start and then end.
 */
using pumpkin.events;

//!< 1ステップ。
public class AnimScene : EventDispatcherEx {
    protected bool _bStart;     //!<開始フラグ
    protected bool _bEnd;       //!<終了フラグ

    //!<コンストラクタ
    public AnimScene() {
        _bStart = false;
    }
    //!<解放
    public override void release() {
        base.release();
    }
    //!<開始
    public virtual void start() {
        _bStart = true;
    }
    public virtual void skipEnd() {
        if (_bStart == false) {
            start();
        }
        if (_bEnd == false) {
            _endScene();
        }
    }
    //!<終了
    protected virtual void _endScene() {
        dispatchEvent(new AppEvent(AppEvent.END_ANIM));
        _bEnd = true;
    }
}
