/*
 * Plays a clip's in animation, waits a set number of frames through an ASWait, then plays the out
 * animation and ends the step. Either animation can be turned off by flag. With no in animation
 * the wait is skipped too. The _isoc null checks in the clip callbacks make a step that was
 * released during an animation ignore a completion that arrives later.
 */
using pumpkin.display;
using pumpkin.events;

//!< 開始アニメーション、何らかの動作、終了アニメーション、特定のLablの2個の場合。
public class ASInStayOut : AnimScene {
    InStayOutClip _isoc;
    bool _bInAnim;
    bool _bOutAnim;
    int _stayFrame;
    ASWait _aswait = null;

    //!<コンストラクタ
    //!<@param	isoc	開始アニメクリップ・停止アニメクリップ・特定ラベルの3つで構成されたクリップ
    //!<@param	stayFrame	停止フレーム数
    //!<@param	bInAnim	開始アニメを再生
    //!<@param	bOutAnim	停止アニメを再生
    public ASInStayOut(InStayOutClip isoc, int stayFrame = 0,
        bool bInAnim = true, bool bOutAnim = true) {
        _isoc = isoc;
        _stayFrame = stayFrame;
        _bInAnim = bInAnim;
        _bOutAnim = bOutAnim;
    }
    //!<解放
    public override void release() {
        _releaseASWait();
        _isoc = null;

        base.release();
    }
    //!<開始
    public override void start() {
        if (_bInAnim == true) {
            _isoc.startIn(_cbEndIn, true);
        } else {
            _startOutAnim();
        }

        base.start();
    }
    protected void _cbEndIn(InStayOutClip isoc) {
        if (_isoc == null) {
            return;
        }

        // A stay frame count of 0 makes ASWait end inside its own start. The listener is attached
        // before start, so that ending still reaches _onEndWait.
        _aswait = new ASWait(_stayFrame);
        _aswait.addEventListener(AppEvent.END_ANIM, _onEndWait);
        _aswait.start();
    }
    //!<イベント最後のフレーム到達
    protected void _onEndWait(CEvent cevent) {
        _releaseASWait();

        _startOutAnim();
    }
    //!<停止アニメ開始
    protected void _startOutAnim() {
        if (_bOutAnim == true) {
            _isoc.startOut(_cbEndOut, true);
        } else {
            _endScene();
        }
    }
    protected void _cbEndOut(InStayOutClip isoc) {
        if (_isoc == null) {
            return;
        }

        _endScene();
    }
    //!<ASWait解放
    protected void _releaseASWait() {
        if (_aswait != null) {
            _aswait.release();
            _aswait = null;
        }
    }
}
