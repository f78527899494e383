/*
 * Zooms the battle background in on one monster, holds, and then zooms back out to a scale picked
 * from how far apart the monsters are. start() moves through pre-zoom, zoom-in, stay and zoom-out
 * phases by frame counts. Each phase resets _animFrame when it starts and moves to the next phase
 * in its control method. Virtual properties hold the timings, scale and target pause mode so
 * subclasses can change them. The constructor sets the background manager's direct flag, and _end
 * clears it along with the update limit, the target's depth and its pause state.
 */
using System.Collections;
using UnityEngine;

///＊特定のモンスターをズームする演出
public class DirectFocusMonster : DirectBase {
    protected const int _PHASE_NONE = 0; //指定フェーズ（演出なし）
    protected const int _PHASE_PRE_ZOOM = 1; //指定フェーズ（ズーム前）
    protected const int _PHASE_ZOOM_IN = 2; //指定フェーズ（前景に移動）
    protected const int _PHASE_STAY = 3; //指定フェーズ（見せる）
    protected const int _PHASE_ZOOM_OUT = 4; //指定フェーズ（元に戻す）

    /// <summary>
    /// Background scale reached at the end of the zoom-in and used as the start of the zoom-out.
    /// </summary>
    protected const float _ZOOM_IN_SCALE = 2f; //公開拡大率

    protected static readonly int _PRE_ZOOM_FRAME = ASutil.Calc15FrameRateTo(3); //ズーム前
    protected static readonly int _ZOOM_IN_FRAME = ASutil.Calc15FrameRateTo(5); //前景に移動
    protected static readonly int _STAY_FRAME = ASutil.Calc15FrameRateTo(30); //見せる
    protected static readonly int _ZOOM_OUT_FRAME = ASutil.Calc15FrameRateTo(10); //元に戻す

    protected BattleParam _battleParam; //バトルパラメータ
    protected CreatureManager _creatureManager; //モンスター管理
    protected int _monsUniqId; //対象モンスター
    protected int _phase; //フェーズ
    protected int _animFrame;
    protected float _startBgCenterX; //開始ＢＧ基準Ｘ
    protected float _startBgScale; //開始ＢＧ拡大率
    /// <summary>
    /// Scale the zoom-out ends at, set by _battleOffset when the zoom-out starts.
    /// </summary>
    private float _nextScale;

    public DirectFocusMonster(BattleParam battleParam, CreatureManager creatureManager, BattleMonster mons) {
        _bPause = true;
        _battleParam = battleParam;
        _creatureManager = creatureManager;
        _monsUniqId = mons.m_uniqId;
        // Set as soon as the effect is built, before start(); only _end clears it.
        _battleParam.m_bgManager.m_bDirect = true;
    }
    
    // ズーム前フレーム
    protected virtual int m_preZoomFrame {
        get {
            return _PRE_ZOOM_FRAME;
        }
    }
    
    // ズームインフレーム
    protected virtual int m_zoomInFrame {
        get {
            return _ZOOM_IN_FRAME;
        }
    }

    // ズームインスケール
    protected virtual float m_zoomInScale {
        get {
            return _ZOOM_IN_SCALE;
        }
    }
    
    // ステイフレーム
    protected virtual int m_stayFrame {
        get {
            return _STAY_FRAME;
        }
    }
    
    // ズームアウトフレーム
    protected virtual int m_zoomOutFrame {
        get {
            return _ZOOM_OUT_FRAME;
        }
    }

    // 対象モンスターのポーズモード
    protected virtual bool m_bTargetPause {
        get {
            // false means the target monster is un-paused for the effect and paused again in _end.
            return false;
        }
    }

    public override void start() {
        base.start();
        if (!m_bTargetPause) {
            _setPauseMonster(false);
        }
        _setPhase(_PHASE_PRE_ZOOM);
    }

    public override void exit() {
        // _end does nothing once _bEnd is set, so calling exit after a normal finish only runs
        // base.exit.
        _end();
        base.exit();
    }

    protected virtual void _setPhase(int phase) {
        if (_phase != phase) {
            _phase = phase;
            switch (_phase) {
                case _PHASE_PRE_ZOOM:
                    _changePreZoom();
                    break;
                case _PHASE_ZOOM_IN:
                    _changeZoomIn();
                    break;
                case _PHASE_STAY:
                    _changeStay();
                    break;
                case _PHASE_ZOOM_OUT:
                    _changeZoomOut();
                    break;
            }
        }
    }

    protected override void _control() {
        switch (_phase) {
            case _PHASE_PRE_ZOOM:
                _controlPreZoom();
                break;
            case _PHASE_ZOOM_IN:
                _controlZoomIn();
                break;
            case _PHASE_STAY:
                _controlStay();
                break;
            case _PHASE_ZOOM_OUT:
                _controlZoomOut();
                break;
        }
    }
    
    // オフセット値を基準座標Xに変換
    protected float _bgOffset2CenterX(float offset, float scale) {
        // Turns a screen offset into the world x at the screen centre: scroll position plus
        // (offset + half the screen width) / scale. With scroll 100, scale 2 and offset 0 this
        // gives 100 + SCREEN_WIDTH / 4.
        return _battleParam.m_bgInfo.m_scrollPos + (offset + (ZnUtils.SCREEN_WIDTH/2f)) / scale;
    }
    
    // 基準座標Xをオフセット値に変換
    protected float _bgCenterX2Offset(float centerX, float scale) {
        // Reverse of _bgOffset2CenterX, held at 0 or more. Centre 100 + SCREEN_WIDTH / 4 at scale
        // 2 and scroll 100 gives (SCREEN_WIDTH / 4) * 2 - SCREEN_WIDTH / 2 = 0.
        float posX = ((centerX - _battleParam.m_bgInfo.m_scrollPos) * scale) - (ZnUtils.SCREEN_WIDTH/2f);
        posX = ZnUtils.maxNumber(posX, 0);
        return posX;
    }
    
    // バトル位置から設定を求める
    protected void _battleOffset () {
        // 現在のモンスター位置から計算する
        ArrayList aMinMax = _creatureManager.getMonsterGlobalMinMax();
        // Gap between the leftmost and rightmost monster positions; aMinMax holds the minimum at
        // index 0 and the maximum at index 1.
        float battleDist = AScomp.toFloat(aMinMax[1]) - AScomp.toFloat(aMinMax[0]);
        battleDist += 24 * 2; // モンスター位置12は足の位置なので、即ち腰の位置。大体1個程モンスターが入るように見た目を補正する。
        float displayDist = 1f / _battleParam.m_bgManager.m_nextScale * ZnUtils.SCREEN_WIDTH;
        float cx = AScomp.toFloat(aMinMax[0]) - (displayDist - battleDist) * 0.6f - 24; // 見た目が中央になるように調整。端は少し見せる。
        if (cx < 0) {
            cx = 0;
        }

        // スケールを求める
        float minWidth = ZnUtils.SCREEN_WIDTH * 0.3f;
        float maxWidth = ZnUtils.SCREEN_WIDTH * 0.9f;
        // The gap is held between 30% and 90% of the screen width and shifted so that area runs
        // from 0 to areaMax.
        float area = Mathf.Max(minWidth, Mathf.Min(maxWidth, battleDist)) - minWidth;
        int areaMax = (int)(maxWidth - minWidth);
        float ratio = Interpolate.GetF(0, areaMax, 0f, 1f, 0f, (int)area);
        // The factors multiply to 0.36 * ratio, so _nextScale runs from 1.25 for monsters bunched
        // within 30% of the screen down to 0.89 for a spread of 90% or more.
        float scale = ratio * 0.3f;
        scale *= 0.8f;
        scale *= 1.5f;
        _nextScale = 1.25f - scale;
    }
    
    protected virtual void _changePreZoom() {
        // The background's normal limits are turned off for the whole effect and turned back on in
        // _end.
        _battleParam.m_bUpdateLimit = false;
        _animFrame = 0;
    }

    protected virtual void _controlPreZoom() {
        _animFrame += ASutil.GetProgressFrame();
        // Uses a strict >, so the zoom-in starts once more than m_preZoomFrame frames have passed.
        if (_animFrame > m_preZoomFrame) {
            _setPhase(_PHASE_ZOOM_IN);
        }
    }

    protected virtual void _changeZoomIn() {
        _animFrame = 0;
        _startBgScale = _battleParam.m_bgManager.m_scale;
        // The starting scale and centre are taken when the zoom-in begins, so the move starts from
        // wherever the background is at that moment.
        _startBgCenterX = _bgOffset2CenterX(_battleParam.m_bgManager.m_offset, _startBgScale);
        BattleMonster monster = _creatureManager.getMonster(_monsUniqId);
        if (monster != null) {
            monster.m_specialDepth = 676;
        }
    }
    
    protected virtual void _controlZoomIn() {
        _animFrame += ASutil.GetProgressFrame();
        BattleMonster monster = _creatureManager.getMonster(_monsUniqId);
        if (monster != null) {
            float nowCenterX = monster.m_posX;
            // The target centre is the monster's position this frame, so the camera follows it if
            // it moves. If the monster is gone, the background is not updated but the phase still
            // moves on.
            float xf = Interpolate.GetF(0, m_zoomInFrame, _startBgCenterX, nowCenterX, (nowCenterX - _startBgCenterX) / 4, _animFrame);
            float scale = Interpolate.GetF(0, m_zoomInFrame, _startBgScale, m_zoomInScale, (m_zoomInScale - _startBgScale) / 4, _animFrame);
            // The interpolated centre is turned back into an offset at the interpolated scale,
            // because the background manager takes an offset.
            float offset = _bgCenterX2Offset(xf, scale);
            _battleParam.m_bgManager.setScaleAndOffset(scale, offset);
        }

        if (_animFrame >= m_zoomInFrame) {
            _setPhase(_PHASE_STAY);
        }
    }
    
    protected virtual void _changeStay() {
        _animFrame = 0;
    }
    
    protected virtual void _controlStay() {
        _animFrame += ASutil.GetProgressFrame();
        if (_animFrame >= m_stayFrame) {
            _setPhase(_PHASE_ZOOM_OUT);
        }
    }
    
    protected virtual void _changeZoomOut() {
        _animFrame = 0;
        // The final scale is worked out from monster positions at the start of the zoom-out.
        _battleOffset();
    }
    
    protected virtual void _controlZoomOut() {
        _animFrame += ASutil.GetProgressFrame();
        BattleMonster monster = _creatureManager.getMonster(_monsUniqId);
        if (monster != null) {
            float scale = Interpolate.GetF(0, m_zoomOutFrame, m_zoomInScale, _nextScale, (_nextScale - m_zoomInScale) / -4, _animFrame);
            float nowCenterX = monster.m_posX;
            // Both ends are offsets that centre the monster, first at the zoom-in scale and then
            // at the current scale, so the monster stays centred while the scale changes.
            float offset = Interpolate.GetF(0, m_zoomOutFrame, _bgCenterX2Offset(nowCenterX, m_zoomInScale), _bgCenterX2Offset(nowCenterX, scale), 0, _animFrame);
            _battleParam.m_bgManager.setScaleAndOffset(scale, offset);
        }

        if (_animFrame >= m_zoomOutFrame) {
            _end();
        }
    }

    protected virtual void _end() {
        if (!_bEnd) {
            // 拡大縮小スクロールを戻す
            _battleParam.m_bUpdateLimit = true;

            _battleParam.m_bgManager.m_bDirect = false;
            BattleMonster monster = _creatureManager.getMonster(_monsUniqId);
            if (monster != null) {
                // Takes away the depth set at zoom-in.
                monster.m_specialDepth = 0;
            }
            if (!m_bTargetPause) {
                _setPauseMonster(true);
            }
            _bEnd = true;
            // Phase NONE has no control case, so later _control calls do nothing.
            _setPhase(_PHASE_NONE);
        }
    }
    
    protected virtual void _setPauseMonster(bool bPause) {
        // Builds a one-item list holding only the target's id and sets the pause flag on that
        // monster if it still exists.
        ArrayList aMonster = new ArrayList(new int[] { _monsUniqId });
        foreach (int id in aMonster) {
            BattleMonster monster = _creatureManager.getMonster(id);
            if (monster != null) {
                monster.m_bPause = bPause;
            }
        }
    }
}
