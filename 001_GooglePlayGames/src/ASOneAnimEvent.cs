/*
 * Runs a start callback that is expected to start an animation on a dispatcher, then ends the step
 * when that dispatcher sends END_ANIM, calling the optional end callback. The _bListener flag lets
 * the listener be removed only once, whether release or the end comes first.
 */
using UnityEngine;
using pumpkin.events;

//!< 開始時に1音だけアニメーションを開始して、アニメーション終了でイベント発生。
public class ASOneAnimEvent : AnimScene {
    //!<開始コールバック
    //!<@param	ev	ASOneAnimEvent
    public delegate void StartCallback(ASOneAnimEvent asEvent);
    //!<終了コールバック
    //!<@param	ev	ASOneAnimEvent
    public delegate void EndCallback(ASOneAnimEvent asEvent);

    protected EventDispatcher _dsp;
    protected string _label;
    protected bool _bListener;
    protected bool _bMouseDisable;
    protected bool _bNowDisable;
    protected StartCallback _cbStart;
    protected EndCallback _cbEnd;

    //!<コンストラクタ mc,scene,infoクリップ
    //!<@param	dsp	クリップ or ログオブジェクト
    //!<@param	cbStart	開始コールバック(ASOneAnimEvent asEvent)
    //!<@param	cbEnd	終了コールバック(ASOneAnimEvent asEvent)
    public ASOneAnimEvent(EventDispatcher dsp, StartCallback cbStart,
            EndCallback cbEnd = null, bool bMouseDisable = false) {
        _dsp = dsp;
        _cbStart = cbStart;
        _cbEnd = cbEnd;
        _bMouseDisable = bMouseDisable;
    }
    //!<解放
    public override void release() {
        _enableMouse();
        _removeListener();
        _dsp = null;
        base.release();
    }
    //!<開始
    public override void start() {
        if (_bMouseDisable == true) {
            _disableMouse();
        }

        // リスナ登録
        _bListener = true;
        _dsp.addEventListener(AppEvent.END_ANIM, _onEndAnim);

        _cbStart(this);
        base.start();
    }

    /// <summary>
    /// Callbacks receive only this step, and they reach the dispatcher through this property.
    /// </summary>
    public EventDispatcher dsp {
        get { return _dsp; }
    }

    //!<イベント停止
    protected void _onEndAnim(CEvent cevent) {
        _endScene();
    }
    //!<アニメーション終了
    protected override void _endScene() {
        _enableMouse();

        // リスナ登録解除
        _removeListener();

        // The listener is already removed at this point, so an END_ANIM sent again from inside the
        // end callback does not re-enter this step.
        if (_cbEnd != null) {
            _cbEnd(this);
        }

        base._endScene();
    }
    //!gotoアニメーションのリスナ削除
    protected void _removeListener() {
        if (_bListener == true) {
            _bListener = false;
            _dsp.removeEventListener(AppEvent.END_ANIM, _onEndAnim);
        }
    }
    //!<マウスアクションを無くす
    protected void _disableMouse() {
    }
    //!<マウスアクションを戻す
    protected void _enableMouse() {
    }
}
