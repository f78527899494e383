/*
 * Queues battle effects and runs them, letting only one pausing effect run at a time. addDirect
 * adds to the wait list and starts waiting effects at once unless a running effect has m_bPause
 * set. _nextWait starts every waiting effect without m_bPause and the first one with it, and keeps
 * later pausing ones waiting. control() updates running effects each frame and releases the
 * finished ones with a BATEVENT_DIRECT_END event. When a finished one had m_bPause, the next
 * waiting effects start. The manager also forwards colour-transform events from its effects.
 */
using System.Collections;
using pumpkin.events;

///＊バトル演出管理
public class DirectManager : EventDispatcherEx {
    private ArrayList _aList; //リスト
    /// <summary>
    /// Effects added but not yet started; pausing effects wait here until the running pausing
    /// effect ends.
    /// </summary>
    private ArrayList _aWait; //待合リスト

    /// <summary>
    /// True while a running effect has m_bPause set; _start sets it and _nextWait works it out
    /// again.
    /// </summary>
    private bool _bPauseMode; //ポーズモード
    /// <summary>
    /// When false, addDirect ignores new effects.
    /// </summary>
    private bool _bAddEnable; //加算

    //コンストラクタ
    public DirectManager() {
        _aList = new ArrayList();
        _aWait = new ArrayList();
        _bPauseMode = false;
        _bAddEnable = true;
    }

    //フラグアクセサ
    public bool m_bAddEnable {
        get { return _bAddEnable; }
        set { _bAddEnable = value; }
    }

    //破棄
    public override void release() {
        foreach (DirectBase direct in _aList) {
            direct.release();
        }
        foreach (DirectBase direct in _aWait) {
            direct.release();
        }
        // The lists are set to null, so no other method works after release.
        _aList = null;
        _aWait = null;
        base.release();
    }

    //子を解除
    public void exitChild() {
        // Calls exit on both running and waiting effects without releasing or removing them.
        foreach (DirectBase direct in _aList) {
            direct.exit();
        }
        foreach (DirectBase direct in _aWait) {
            direct.exit();
        }
    }
    
    //制御
    public void control() {
        int len = _aList.Count;
        if (len > 0) { //リストに要素がある場合
            // Effects still running are gathered into a new list that replaces _aList at the end
            // of the frame.
            ArrayList aFinish = new ArrayList();
            for (int i = 0; i < len; i++) {
                DirectBase direct = _aList[i] as DirectBase;
                direct.control();
                if (direct.isEnd()) { //演出が終了している場合
                    dispatchEvent(new BattleEvent("BATEVENT_DIRECT_END", direct));
                    direct.release();
                    if (_bPauseMode && direct.m_bPause) { //ポーズモードで、原因の演出が終了した場合は、待ちに進む
                        // Effects started here go into aFinish and are first updated on the next
                        // frame.
                        _nextWait(aFinish);
                    }
                } else {
                    aFinish.Add(direct);
                }
            }
            _aList = aFinish;
        } else { //リストに要素がない場合
            // With nothing running, this starts waiting effects, or works out the pause mode again
            // when there are none.
            _nextWait(_aList);
        }
    }
    
    //演出を追加する
    public void addDirect(DirectBase direct_) {
        if (_bAddEnable) {
            // Colour-transform events from the effect are passed on with their param through
            // _cbColorTrans.
            direct_.addEventListener("BATEVENT_DIRECT_COLOR_TRANS", _cbColorTrans);
            _aWait.Add(direct_);
            foreach (DirectBase direct in _aList) {
                // While a pausing effect runs, the new effect just waits; control starts it after
                // that effect ends.
                if (direct.m_bPause) { //ポーズ中で停止する演出がある場合
                    return;
                }
            }
            _nextWait(_aList); //リストに演出を追加してく
        }
    }

    //ポーズモード中か
    public bool isPauseMode() {
        return _bPauseMode;
    }

    //次の待ちに進む
    private void _nextWait(ArrayList aList) {
        if (_aWait.Count > 0) {
            bool bChecked = false;
            ArrayList aNext = new ArrayList();
            // With a wait list of A (pausing), B (not pausing) and C (pausing), A and B start and
            // only C is left waiting.
            foreach (DirectBase direct in _aWait) {
                bool bAction = false;
                if (direct.m_bPause) { //ポーズが必要な場合
                    if (bChecked) { //チェック済みの場合
                        aNext.Add(direct);
                    } else { //まだの場合
                        bChecked = true;
                        bAction = true;
                    }
                } else { //必要ない場合
                    bAction = true;
                }
                if (bAction) {
                    _start(direct);
                    aList.Add(direct);
                }
            }
            _aWait = aNext;
        } else {
            // With nothing waiting, pause mode stays on only if an effect in aList still has
            // m_bPause set.
            _bPauseMode = false;
            foreach (DirectBase direct in aList) {
                if (direct.m_bPause) { //ポーズが必要なものがまだある場合
                    _bPauseMode = true;
                    break;
                }
            }
        }
    }
    
    //開始
    private void _start(DirectBase direct) {
        if (direct != null) {
            if (direct.m_bPause) { //必要な場合は_bPauseModeへ
                // Listeners get the pause event before the effect's start() runs.
                dispatchEvent(new BattleEvent("BATEVENT_DIRECT_PAUSE"));
                _bPauseMode = true;
            }
            direct.start();
        }
    }

    //演出実行中か
    public bool isPlaying() {
        return _aList.Count > 0;
    }

    //実行中の演出を強制停止
    public void stopAll() {
        // Running effects are exited, released and reported as ended; waiting ones were never
        // started, so they are only released and send no end event.
        foreach (DirectBase direct in _aList) {
            direct.exit();
            direct.release();
            dispatchEvent(new BattleEvent("BATEVENT_DIRECT_END", direct));
        }
        _aList.Clear();
        foreach (DirectBase direct in _aWait) {
            direct.release();
        }
        _aWait.Clear();
    }

    #region コールバック

    //演出側のＣＴ
    private void _cbColorTrans(CEvent cevent) {
        BattleEvent bevt = cevent as BattleEvent;
        dispatchEvent(new BattleEvent("BATEVENT_DIRECT_COLOR_TRANS", bevt.param));
    }

    #endregion

    //ポーズメニュー
    public void setPauseMenu(bool bPause) {
        // Only running effects are told about the pause menu.
        for (int i = 0; i < _aList.Count; i++) {
            DirectBase direct = _aList[i] as DirectBase;
            direct.setPauseMenu(bPause);
        }
    }

}
