/*
 * Groups AnimScene steps and runs them either one after another or all at once. Each added step is
 * listened to for END_ANIM. When a step ends, _onEndScene releases it and takes it out of the
 * list. It then starts the new head in sequential mode, or ends the container once the list is
 * empty. Containers can be nested, which addSceneDelay uses to put a wait in front of a step.
 */
using System.Collections;
using pumpkin.events;

//!< 複数のステップをまとめて処理。
public class AnimSceneContainer : AnimScene {
    bool _bParallel; //!<パラレル表示 true=同時に開始 false=連続
    ArrayList _aScene; //!<AnimScene格納用配列

    public AnimSceneContainer() {
        _bParallel = false;
        _aScene = new ArrayList();
    }
    //!<解放
    public override void release() {
        clearScene();
        _aScene = null;
        base.release();
    }
    //!<開始
    public override void start() {
        if (_aScene.Count == 0) {
            _endScene();
            return;
        }
        if (_bParallel == true) {
            // 同時に開始
            ArrayList aT = _aScene.Clone() as ArrayList;
            foreach (AnimScene anim in aT) {
                anim.start();
            }
        } else {
            // 連続で実行 先頭から開始、アニメ終了で次
            (_aScene[0] as AnimScene).start();
        }
    }
    //!<終了
    public override void skipEnd() {
        endScene();
    }
    //!<全て終了
    public void endScene() {
        foreach (AnimScene anim in _aScene) {
            if (anim == null) {
                continue;
            }
            // Listeners are removed before skipEnd, so forced endings do not call back into
            // _onEndScene while this loop runs.
            anim.removeEventListener(AppEvent.END_ANIM, _onEndScene);
            anim.skipEnd();
            anim.release();
        }
        _endScene();
        _aScene = new ArrayList();
    }
    //!<キャンセル
    public void cancel(bool bDispatchEvent = false) {
        // Does nothing when the list is already empty, so no event is sent and listeners are kept.
        if (_aScene.Count > 0) {
            clearScene();

            if (bDispatchEvent == true) {
                dispatchEvent(new AppEvent(AppEvent.END_ANIM));
            }
            // Removes this container's own listeners, so whoever was waiting on it hears nothing
            // more.
            removeAllEventListener();
        }
    }
    //!<パラレル表示
    public bool bParallel {
        set { _bParallel = value; }
    }
    //!<AnimSceneの個数
    public int numScene {
        get { return _aScene.Count; }
    }
    //!<配列内の要素(AnimScene)を解放
    public void clearScene() {
        foreach (AnimScene anim in _aScene) {
            anim.removeEventListener(AppEvent.END_ANIM, _onEndScene);
            anim.release();
        }
        _aScene = new ArrayList();
    }
    //!<初期化された配列にAnimSceneをを追加
    //!<@param		scene	AnimScene
    public void addScene(AnimScene scene) {
        if (scene != null) {
            scene.addEventListener(AppEvent.END_ANIM, _onEndScene);
            _aScene.Add(scene);
        }
    }
    //!<初期化された配列にAnimSceneをを追加
    //!<@param		delay	遅延フレーム数
    //!<@param		scene	AnimScene
    public void addSceneDelay(int delay, AnimScene scene) {
        // For example, a delay of 30 wraps the step in a sequential container that holds
        // ASWait(30) and then the step.
        if (delay > 0) {
            // 遅延実行の時は待ちを入れる
            AnimSceneContainer anim = new AnimSceneContainer();
            anim.addScene(new ASWait(delay));
            anim.addScene(scene);
            addScene(anim);
        } else {
            addScene(scene);
        }
    }
    //!<イベント
    //!<@param		cevent	CEvent
    void _onEndScene(CEvent cevent) {
        AnimScene anim = cevent.target as AnimScene;
        if (anim != null) {
            anim.removeEventListener(AppEvent.END_ANIM, _onEndScene);
            anim.release();
            int idx = AScomp.indexOf(_aScene, anim);
            if (idx >= 0) {
                AScomp.splice(_aScene, idx, 1);
            }
        }

        if (_aScene != null && _aScene.Count > 0) {
            if (_bParallel == false) {
                // 連続で実行 先頭から開始、アニメ終了で次
                (_aScene[0] as AnimScene).start();
            }
        } else {
            _endScene();
        }
    }
}
