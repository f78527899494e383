/*
 * Counts frames through the global EnterFrame event and ends the step when the count reaches the
 * end frame, calling _procFrame on each frame for subclasses. A negative end frame never ends on
 * its own; only skipEnd or release stops it.
 */
using pumpkin.events;


public class ASWait : AnimScene {
    protected int _endFrame;
    protected int _nowFrame;
    protected bool _bListener;

    //!<コンストラクタ
    //!<@param	endFrame	終了フレーム数
    public ASWait(int endFrame) {
        _endFrame = endFrame;
        _bListener = false;
    }
    //!<解放
    public override void release() {
        _removeEnterFrameListener();

        base.release();
    }

    public virtual int endFrame {
        set { _endFrame = value; }
    }

    //!リスナ登録
    public override void start() {
        // A zero end frame ends here without reaching base.start, so _bStart stays false.
        if (_endFrame == 0) {
            _endScene();
            return;
        }

        _nowFrame = 0;
        _bListener = true;
        EnterFrame.addEventListener(_onEnterFrame);

        base.start();
    }
    //!リスナ削除
    protected virtual void _removeEnterFrameListener() {
        if (_bListener == true) {
            _bListener = false;
            EnterFrame.removeEventListener(_onEnterFrame);
        }
    }
    //!<毎フレーム
    protected virtual void _onEnterFrame(CEvent cevent) {
        ++_nowFrame;

        _procFrame();

        // The counter rises before _procFrame runs, so subclasses see 1 to endFrame. With endFrame
        // 3, the step ends during the third frame.
        if (_endFrame >= 0 && _nowFrame >= _endFrame) {
            _endScene();
        }
    }
    //!<毎フレームで実行する処理
    protected virtual void _procFrame() {}
    //!<終了
    protected override void _endScene() {
        _removeEnterFrameListener();

        base._endScene();
    }
}
