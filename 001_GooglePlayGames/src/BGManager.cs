/*
 * Builds and runs a scrolling, multi-layer battle background. The constructor registers
 * performance-config callbacks, and loadInfo asks BGInfo to load a map. Its callback,
 * _cdLoadedInfo, then builds one sprite and slice list per layer plus an optional animated layer,
 * attaches them to priority containers and switches to the load step. control() runs each frame:
 * it calls _controllFunction, which moves from _controlNone to _controlLoad (waits for resources
 * and links slices) to _controlExec (eases offset and scale, then scrolls slices and other
 * containers), and then applies the combined color transform. Targets given to setOffset and
 * setScale are approached over several frames unless direct mode is on.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

public class BGManager
{
    //========================================================================//
    //=[ CT優先度 ]
    public const int CT_PRIORITY_VIEWER = 1000;     // 最背面側 映像機[COMパッチ]
    public const int CT_PRIORITY_DIRECT = 100;      // 直接指定したBG(演出折れ線用)
    public const int CT_PRIORITY_EFFECT = 0;        // 画面エフェクト
    //========================================================================//
    //=[ 定数 ]
    const int BG_SLICE = 8;                         // BGスライスの数
    const float BG_DEFAULT_SCALE = 1.0f;            // 背景のスケールの初期値
    const float BG_MAX_SCALE = 1.1f;                // 背景の最大スケール（ユーザー指定が大きい場合はこっちに矯正）
    const float BACK_SCALE_ADD = 0.1f;              // 背景のスケール加算値
    const float BACK_Y_MOVE_ADD = 30.0f;            // 背景のY移動加算値
    const float MAX_BGSCREEN_WIDTH = 1433.6F;       // 背景の可視範囲（ユーザー指定が大きい場合はこっちに矯正）
    //========================================================================//
    //=[ 優先度MC ]
    const int MC_BACK_HALF = 0;
    const int MC_BACK_ROAD = 1;
    /// <summary>
    /// Indices passed to _priority.getPriorityMc to pick display containers; _controlExec shifts
    /// every container from MC_SCROLL_TOP to MC_CUTIN_BASE inclusive (3 through 8), plus
    /// MC_SLICE_LANE, by the scroll position each frame.
    /// </summary>
    const int MC_SCROLL_TOP = 3;
    const int MC_CUTIN_BASE = 8;
    const int MC_SLICE_LANE = 13;
    const int MC_BACK_MASK_FILTER = 14;
    /// <summary>
    /// Container whose matrix _setScale sets from the screen matrix shifted left by _offset;
    /// getCenterRoad converts a stage point into its coordinates.
    /// </summary>
    const int MC_SLICE_SUBBG = 101;
    //========================================================================//
    //=[ パフォーマンス設定 ]
    const int PC_PRIO_BGMC_FRONT = 0;
    /// <summary>
    /// Keys into PerformanceConfig, one per layer type; _updatePrioVisible keeps a layer attached
    /// only when its key's value equals PC_PRIO_VALUE_ON and detaches it otherwise.
    /// </summary>
    const int PC_PRIO_BGMC_ROAD = 1;
    const int PC_PRIO_BGMC_HALF = 2;
    const int PC_PRIO_BGMC_BACK = 3;
    const int PC_PRIO_VALUE_ON = 1;
    //========================================================================//
    //=[ Class定義 ]
    private delegate void ControlFunc();
    //========================================================================//
    //=[ メンバ ]
    ArrayList   _aBGParam;
    /// <summary>
    /// Optional animated layer built from the first slice of m_bgAnimeData; it stays null when that
    /// list is empty, and each use checks for null.
    /// </summary>
    BGParam     _bgAnimeParam;
    /// <summary>
    /// Target scale that _calcScale eases m_screenScale toward each frame.
    /// </summary>
    float       _nextScale;
    /// <summary>
    /// Set by _loading once the resource manager reports loaded; _bLoadStart is set earlier, after
    /// _cdLoadedInfo has built the layers.
    /// </summary>
    bool        _bLoaded;
    bool        _bLoadStart;
    BGInfo _bgInfo;
    //========================================================================//
    string      _path;
    PriorityBattle _priority;
    /// <summary>
    /// Current per-frame step: starts as _controlNone, becomes _controlLoad in _cdLoadedInfo and
    /// _controlExec once loading is done; no shown code sets it back.
    /// </summary>
    ControlFunc _controllFunction;
    ArrayList   _abScrollOption;
    //========================================================================//
    //=[ BG部品 ]
    Sprite      _sprBack;
    /// <summary>
    /// Wrapper sprites for the back and half layers, created in _cdLoadedInfo; _setScale rescales
    /// and repositions them.
    /// </summary>
    Sprite      _sprHalf;
    //========================================================================//
    //=[ ColorTransform ]
    ColorTransContainer _ctContainer;
    //========================================================================//
    //=[ オブジェクト ]
    MovieClip _scoutChanceFilter;
    MovieClip _scoutChanceAnime;
    //========================================================================//
    bool _bReturn;
    /// <summary>
    /// Current horizontal offset, subtracted from the sub-BG matrix in _setScale and passed to
    /// every slice; _nextOffset is its target and _accelOffset the per-frame velocity toward it.
    /// </summary>
    float _offset;
    float _nextOffset;
    float _accelOffset;
    /// <summary>
    /// When on, setScaleAndOffset writes offset and scale at once, and _calcOffset and _calcScale
    /// stop easing; _bDirctScript stops easing the same way.
    /// </summary>
    bool _bDirct;
    bool _bDirctScript;
    /// <summary>
    /// When on, setOffset caps each new target at _solidOffset, which enableSolidOffset keeps at
    /// 512 or more.
    /// </summary>
    bool _bSolidOffset;
    float _solidOffset;

    /// <summary>
    /// Extra acceleration added in _calcOffset while _moveSpeedOffsetFrame counts down; it reads as
    /// 0 through m_moveSpeedOffset in direct mode.
    /// </summary>
    float _moveSpeedOffset;
    float _moveSpeedOffsetFrame;
    //========================================================================//
    public BGManager(PriorityBattle priority, BGInfo bgInfo)
    {
        _bLoaded = false;
        _bLoadStart = false;
        _abScrollOption = new ArrayList();
        _aBGParam = null;
        _accelOffset = 0f;
        _nextOffset = 0f;
        _offset = 0f;
        // The target starts equal to the current scale, so _calcScale does nothing until setScale
        // gives a different value.
        _nextScale = bgInfo.m_screenScale;
        _bDirctScript = false;
        _priority = priority;
        _bgInfo = bgInfo;
        // Nothing runs per frame until _cdLoadedInfo installs _controlLoad.
        _controllFunction = _controlNone;
        _ctContainer = new ColorTransContainer();

        // Callbacks are registered at construction; release() has to be called to unregister them.
        _setupConfigCollback();
    }
    //========================================================================//
    // 外部参照用
    public BGInfo m_bgInfo { get { return _bgInfo;  } }
    public PriorityBattle m_priority { get { return _priority; } }
    public bool m_bDirect { get { return _bDirct; } set { _bDirct = value; } }
    public bool m_bDirectScript { get { return _bDirctScript; } set { _bDirctScript = value; } }
    //=======================================================================================//
    public void loadInfo(string mapPath)
    {
        _path = mapPath;
        // BGInfo.Load is given _cdLoadedInfo as its completion callback, and the sprite tree is
        // built there.
        _bgInfo.Load(_path, _cdLoadedInfo);
    }
    //=======================================================================================//
    void _cdLoadedInfo()
    {
        _sprBack = new Sprite();
        _sprHalf = new Sprite();

        BGParamSlice paramSlice;
        string path = "map/slice/";
        _aBGParam = new ArrayList();
        {
            // One BGParam per layer data entry, in list order; _abScrollOption gets one entry per
            // layer so _controlExec can index both lists with the same counter.
            foreach (BGParamData paramData in _bgInfo.m_aBgDataList)
            {
                Sprite priorSpr = new Sprite();
                ArrayList aBgSlice = new ArrayList();
                switch (paramData.m_type)
                {
                    case BGParamInfo.TYPE_BACK:
                        _sprBack.addChild(priorSpr);
                        // The wrapper moves down 288 and its inner sprite moves up 288, so the
                        // content stays in place while the wrapper's origin, around which
                        // _setScale scales, sits 288 lower.
                        _sprBack.y       += 288.0f;
                        priorSpr.y -= 288.0f;
                        _priority.getPriorityMc(CT_PRIORITY_DIRECT).addChild(_sprBack);
                        break;
                    case BGParamInfo.TYPE_HALF:
                        _sprHalf.addChild(priorSpr);
                        // Same pairing as for the back layer: the half wrapper moves down and its
                        // child moves up by the same 288.
                        _sprHalf.y += 288.0f;
                        priorSpr.y -= 288.0f;
                        _priority.getPriorityMc(MC_BACK_HALF).addChild(_sprHalf);
                        break;
                    case BGParamInfo.TYPE_FIELD:
                        _priority.getPriorityMc(MC_BACK_ROAD).addChild(priorSpr);
                        break;
                    case BGParamInfo.TYPE_FRONT:
                        // FRONTは最前面
                        _priority.getPriorityMc(MC_BACK_MASK_FILTER).addChild(priorSpr);
                        break;
                }

                int bgCount = paramData.m_aSlice.Count;
                for (int j = 0; j < bgCount; j++)
                {
                    paramSlice = paramData.m_aSlice[j] as BGParamSlice;
                    string filename = paramSlice.m_filename;
                    // Slices whose file name is "NULL" get no BGSlice2, so aBgSlice can hold fewer
                    // entries than m_aSlice.
                    if (filename != "NULL")
                    {
                        path = paramSlice.m_type == BGParamSlice.TYPE_PNG ? "map/slice/" : "map/slice/";
                        BGSlice2 bgSlice = new BGSlice2(path + filename, paramSlice);
                        aBgSlice.Add(bgSlice);
                    }
                }
                _abScrollOption.Add(true);

                // BGParam stores its own copy of the list, so later changes to aBgSlice do not
                // reach it.
                _aBGParam.Add(new BGParam(paramData.m_type, priorSpr, aBgSlice, paramData.m_width));
            }
        }

        //=[ BGアニメーション作成
        paramSlice = _bgInfo.m_bgAnimeData.m_aSlice.Count > 0 ? _bgInfo.m_bgAnimeData.m_aSlice[0] as BGParamSlice : null;
        // Only the first slice of the animation data is used; its display object goes into the
        // road container, the same one field layers use.
        if (paramSlice != null) {
            path = paramSlice.m_type == BGParamSlice.TYPE_PNG ? "map/slice/" : "map/slice/";
            BGAnime bgAnime = new BGAnime(path + paramSlice.m_filename, paramSlice);
            Sprite priorSpr = _priority.getPriorityMc(MC_BACK_ROAD);
            priorSpr.addChild(bgAnime.m_bg);
            _bgAnimeParam = new BGParam(BGParamInfo.TYPE_ANIME, priorSpr, new ArrayList() { bgAnime }, 0);
        }

        // Applies the current performance settings before the first frame, so some layers may be
        // detached from the start.
        _updatePrioVisible();

        _bLoadStart = true;
        // From the next control() call, _controlLoad polls for resources.
        _controllFunction = _controlLoad;
        // Needs _sprHalf and _sprBack, which exist only from this point on.
        _setScale();
    }
    //----------------------------------------------------------
    void _updatePrioVisible()
    {
        // 各優先度の表示非表示を設定.
        foreach(BGParam param in _aBGParam)
        {
            // kind stays -1 for any type not listed, and val then stays ON, so such a layer is
            // shown.
            int kind  = -1;
            Sprite pr = null;
            switch (param.m_type)
            {
                case BGParamInfo.TYPE_HALF:  kind = PC_PRIO_BGMC_HALF;  pr = _sprHalf; break;
                case BGParamInfo.TYPE_FIELD: kind = PC_PRIO_BGMC_ROAD;  pr = _priority.getPriorityMc(MC_BACK_ROAD);  break;
                case BGParamInfo.TYPE_FRONT: kind = PC_PRIO_BGMC_FRONT; pr = _priority.getPriorityMc(MC_BACK_MASK_FILTER); break;
                case BGParamInfo.TYPE_BACK: kind = PC_PRIO_BGMC_BACK; pr = _sprBack;  break;
            }
            int val = PC_PRIO_VALUE_ON;
            if (kind != -1)
            {
                val = PerformanceConfig.getInstance().getConfigValue(kind);
            }

            // 見せる
            if (val == PC_PRIO_VALUE_ON) {
                if (param.m_prioSpr.parent == null) {
                    // Re-adding appends the sprite as the last child, so its stacking order among
                    // siblings can differ from the order _cdLoadedInfo built.
                    pr.addChild(param.m_prioSpr);
                }
            }else {
                // 削除
                if (param.m_prioSpr.parent != null) {
                    param.m_prioSpr.parent.removeChild(param.m_prioSpr);
                }
            }
        }
    }
    //=======================================================================================//
    void _loading()
    {
        // Polled every frame by _controlLoad; until the resource manager reports loaded, nothing
        // changes and _bLoaded stays false.
        if (ResourceManager.getInstance().isLoaded(string.Empty))
        {
            ArrayList oldProps = new ArrayList();
            foreach (BGParam param in _aBGParam)
            {
                ArrayList aPublBgSlice = param.m_aBgSlice;
                ColorTransform ct = null;
                if (oldProps.Count > param.m_type && oldProps[param.m_type] != null)
                {
                    MovieClip mc = (oldProps[param.m_type] as MovieClip).getChildByName("base") as MovieClip;
                    if (mc != null)
                    {
                        ct = ASutil.NewColorTransform(mc.colorTransform);
                    }
                }
                int count = aPublBgSlice.Count;
                for (int j = 0; j < count; j++)
                {
                    BGSlice2 sliceBase = aPublBgSlice[j] as BGSlice2;
                    // Links each slice to the same-speed slice that starts where it ends; e.g. a
                    // slice at index 0 with width 512 links to the same-speed slice at index 512.
                    float    nextIndex = sliceBase.m_index + sliceBase.m_width;
                    BGSlice2 sliceNext = null;
                    if (sliceBase.m_param.m_type == BGParamSlice.TYPE_SWF) {
                        continue;   // アニメスライドはとりあえずスキップ
                    }
                    for (int k = 0; k < count; k++)
                    {
                        BGSlice2 sliceTmp = aPublBgSlice[k] as BGSlice2;
                        if (sliceBase.m_speed == sliceTmp.m_speed && sliceTmp.m_index == nextIndex)
                        {
                            sliceNext = sliceTmp;
                            break;
                        }
                    }
                    // With no such slice, as for the last one, the link wraps to the first slice
                    // in the list, closing the chain into a loop.
                    if (sliceNext == null)
                    {
                        sliceNext = aPublBgSlice[0] as BGSlice2;
                    }
                    sliceBase.setNextSlice(sliceNext, ct);
                }
            }
            _bLoaded = true;
        }
    }
    //=======================================================================================//
    public bool isLoaded() { return _bLoaded; }
    //=======================================================================================//
    public void setScaleAndOffset(float scale, float offset)
    {
        // Ignored unless direct mode is on; values apply at once without easing, and _calcScale
        // then returns true every frame, so _setScale reapplies them.
        if (_bDirct == true)
        {
            // ダイレクトで強制指定する
            _offset = offset;
            _bgInfo.m_screenScale = scale;
        }
    }
    //=======================================================================================//
    public float m_scale
    {
        get
        {
            return _bgInfo.m_screenScale;
        }
    }
    //=======================================================================================//
    public float m_offset
    {
        get
        {
            return _offset;
        }
    }
    //=======================================================================================//
    public void setScale(float scale)
    {
        _nextScale = scale;
    }
    //=======================================================================================//
    public float m_nextScale
    {
        get
        {
            return _nextScale;
        }
    }
    //=======================================================================================//
    public void setOffset(float offset)
    {
        // Clears velocity whose sign points away from the previous target; e.g. _offset 0, old
        // target 100 and _accelOffset -24 (set by returnOffset) give 0.
        if (_nextOffset > _offset && _accelOffset < 0 || _nextOffset < _offset && _accelOffset > 0)
        {
            _accelOffset = 0f;
        }
        // _bReturn is set when a positive target is replaced by 0, and cleared when a non-positive
        // target is replaced by a positive one; while it is set, _calcScale steps scale by a fixed
        // 0.016.
        if (_nextOffset > 0f)
        {
            if (offset == 0f)
            {
                _bReturn = true;
            }
        }
        else if (offset > 0f)
        {
            _bReturn = false;
        }
        _nextOffset = offset;
        // With solid offset on, the target is capped at _solidOffset, and on a non-looping map
        // also at the distance left to m_scrollLength; e.g. scrollPos 900, length 1000, offset 300
        // and cap 512 give 100.
        if (_bSolidOffset)
        {
            if (_nextOffset > _solidOffset)
            {
                _nextOffset = _solidOffset;
            }
            if (!_bgInfo.m_bLoop && _bgInfo.m_scrollPos + _nextOffset >= _bgInfo.m_scrollLength)
            {
                _nextOffset = _bgInfo.m_scrollLength - _bgInfo.m_scrollPos;
            }
        }
    }
    public void     enableSolidOffset(bool bEnable, float offset = 0)
    {
        if (bEnable)
        {
            _solidOffset = offset;
            // Caps below 512 are raised to 512, so calling with the default 0 yields 512.
            if (_solidOffset < 512f)
            {
                _solidOffset = 512f;
            }
            _bSolidOffset = true;
        }
        else
        {
            _bSolidOffset = false;
        }
    }
    //=======================================================================================//
    public float    m_solidOffset
    {
        get
        {
            // Farthest absolute position: scrollPos plus the cap when solid offset is on,
            // otherwise the map length for a non-looping map, or scrollPos plus 1024 for a looping
            // one.
            return _bSolidOffset ? _solidOffset + _bgInfo.m_scrollPos : (_bgInfo.m_bLoop == false ? _bgInfo.m_scrollLength : _bgInfo.m_scrollPos + 1024f);
        }
    }
    //=======================================================================================//
    public void returnOffset()
    {
        // Starts movement toward smaller offsets at speed 24; _calcOffset keeps moving while the
        // velocity is 1 or more in size, even when the gap is under 32.
        _accelOffset = -24f;
    }
    //=======================================================================================//
    public void setLocal(Matrix matrix)
    {
        // Stores a clone of the caller's matrix, then reapplies _setScale.
        _bgInfo.m_localMatrix = matrix.clone();
        _setScale();
    }
    //=======================================================================================//
    void _setScale()
    {
        Sprite battleBgMc = _priority.getPriorityMc(MC_SLICE_SUBBG);

        Matrix matrix = _bgInfo.m_screenMatrix.clone();
        // Shifts the sub-BG container left by the current offset, on top of the screen matrix.
        matrix.tx -= _offset;
        battleBgMc.setMatrix(matrix);

        // nowInc maps scale 0.7 to 0 and 1.25 to 1, and goes past those ends for scales outside
        // that range; at scale 1.0, nowInc is about 0.545, half scale about 0.992, half y about
        // 285.3, back scale 1 and back y about 293.5.
        float nowInc = (_bgInfo.m_screenScale - 0.7f) / (1.25f - 0.7f);
        _sprHalf.scaleX = (-0.18f * nowInc) + 1.09f;
        _sprHalf.scaleY = _sprHalf.scaleX;
        _sprHalf.y = (288f) - (5f * nowInc);    // 気持ち画面上部に寄せる
        _sprBack.scaleX = 0.0f * nowInc + 1.0f;
        _sprBack.scaleY = _sprBack.scaleX;
        _sprBack.y = (288f) - (-10f * nowInc);    // 気持ち画面上部に寄せる
    }
    //=======================================================================================//
    public float getCenterRoad()
    {
        Sprite battleBgMc = _priority.getPriorityMc(MC_SLICE_SUBBG);
        // Converts stage x 563.2 into the sub-BG container's coordinates, then subtracts _offset.
        return battleBgMc.globalToLocal(new Vector2(563.2f, 0f)).x - _offset;
    }
    //=======================================================================================//
    public void release() 
    {
        // Callbacks are unregistered first, so _cbChangeConfig cannot run on released layers;
        // _ctContainer becomes null, which _controlColorTransform checks.
        _teardownConfigCollback();
        _ctContainer.release();
        _ctContainer = null;
        if (_bgAnimeParam != null) {
            _bgAnimeParam.release();
            _bgAnimeParam = null;
        }
        if (_aBGParam != null) {
            foreach(BGParam param in _aBGParam)
            {
                param.release();
            }
        }
        // The layer list is replaced by an empty one, so later reset or control calls loop over
        // nothing instead of released layers.
        _aBGParam = new ArrayList();
    }
    //=======================================================================================//
    public void reset()
    {
        foreach (BGParam param in _aBGParam)
        {
            // Back layers are skipped; for the others, each slice is reset and its display object
            // re-added to the layer sprite, and the layer's scale goes back to 1.
            if (param.m_type != BGParamInfo.TYPE_BACK)
            {
                Sprite priorSpr = param.m_prioSpr;
                foreach (BGSlice2 aBG in param.m_aBgSlice)
                {
                    aBG.reset();
                    // リセット時に背景スプライト内に突っ込む
                    priorSpr.addChild(aBG.m_bg);
                }
                priorSpr.scaleX = 1f;
                priorSpr.scaleY = 1f;
            }
        }
        if (_bgAnimeParam != null)
        {
            (_bgAnimeParam.m_aBgSlice[0] as BGSlice2).reset();
        }
        _setScale();
    }
    //=======================================================================================//
    public void control()
    {
        // The color transform is applied after the state step on every call, whatever the state.
        _controllFunction();
        _controlColorTransform();
    }
    //=======================================================================================//
    public void setColorTransform(object key,ColorTransform ct,int priority)
    {
        // Stores the transform under key with a priority; _controlColorTransform combines all
        // stored entries each frame.
        _ctContainer.setColorTrans(key, ct, priority);
    }
    //=======================================================================================//
    void _controlColorTransform()
    {
        // _aBGParam is null before loading and _ctContainer is null after release, so both are
        // checked; the combined transform goes to each layer sprite and to the animation sprite.
        if (_aBGParam != null && _ctContainer != null)
        {
            ColorTransform colTrans =  _ctContainer.concatAllColorTrans();
            foreach (BGParam param in _aBGParam)
            {
                ASutil.TransformColor(param.m_prioSpr, colTrans);
            }
            if (_bgAnimeParam != null)
            {
                ASutil.TransformColor(_bgAnimeParam.m_prioSpr, colTrans);
            }
        }
    }
    //=======================================================================================//
    //=[ 再生静止用コントロールパス
    //=======================================================================================//
    void _controlNone() {}
    //=======================================================================================//
    //=[ BGロード中のコントロールパス
    //=======================================================================================//
    void _controlLoad()
    {
        // Calls _loading until it sets _bLoaded; then lays out every layer once at scroll 0,
        // updates the animation at the current scroll position, and switches to _controlExec from
        // the next frame.
        if (_bLoadStart == true && _bLoaded == false)
        {
            _loading();
        }
        if (_bLoaded)
        {
            foreach(BGParam param in _aBGParam)
            {
                _dispBg(param, 0f);
            }
            if (_bgAnimeParam != null)
            {
                (_bgAnimeParam.m_aBgSlice[0] as BGAnime).control(_bgInfo.m_scrollPos);
            }
            _controllFunction = _controlExec;
        }
    }
    //=======================================================================================//
    //=[ BG再生用のコントロールパス
    //=======================================================================================//
    private void _controlExec()
    {
        int i = 0;
        // Offset easing runs first, so this frame's slice layout and _setScale use the updated
        // _offset.
        bool bOffsetChanged = _calcOffset();
        foreach(BGParam param in _aBGParam)
        {
            if (_abScrollOption[i] != null)
            {
                _dispBg(param, _bgInfo.m_scrollPos);
            }
            i++;
        }
        if (_bgAnimeParam != null)
        {
            (_bgAnimeParam.m_aBgSlice[0] as BGAnime).control(_bgInfo.m_scrollPos);
        }

        // 背景の他、別のスプライトも動かす
        // 動かさないと、背景スクロール量もレーンもずれてしまう...
        for(int p = MC_SCROLL_TOP; p <= MC_CUTIN_BASE; p++) {
            Sprite s = _priority.getPriorityMc(p);
            s.x = -(_bgInfo.m_scrollPos);
        }
        Sprite f = _priority.getPriorityMc(MC_SLICE_LANE);
        f.x = -(_bgInfo.m_scrollPos);

        // The speed bonus counts down only after _calcOffset has used it for this frame.
        _controlMoveSpeedOffset();
        // _setScale runs when scale eased, when offset moved, or on every frame in direct mode.
        if (_calcScale() || bOffsetChanged)
        {
            _setScale();
        }
    }
    //=======================================================================================//
    bool _calcOffset()
    {
        // Eases _offset toward _nextOffset unless a direct mode is on; from rest, movement starts
        // only once the gap reaches 32, so smaller target changes leave _offset where it is.
        if (_offset != _nextOffset && _bDirct == false && _bDirctScript == false)
        {
            float num = Mathf.Abs((_offset - _nextOffset));
            if (Mathf.Abs(_accelOffset) >= 1f || (num >= 32f))
            {
                // Acceleration from Interpolate.GetF for the current gap, scaled by
                // ASutil.GetProgressFrame; m_moveSpeedOffset is added on top.
                float accel = Interpolate.GetF(32, 132, 0.05f, 0.6f, 0.0f, (int) num) * ASutil.GetProgressFrame();
                var moveOffset = (m_moveSpeedOffset);
                if (_nextOffset > _offset)
                {
                    _accelOffset += (accel + moveOffset);
                    // Forward velocity is capped at 32 and backward at -48; overshooting snaps to
                    // the target and stops, e.g. offset 90, target 100 and velocity 32 give 100
                    // with velocity 0.
                    if (Mathf.Abs(_accelOffset) > 32f)
                    {
                        _accelOffset = 32f;
                    }
                    _offset += _accelOffset;
                    if (_nextOffset < _offset)
                    {
                        _offset = _nextOffset;
                        _accelOffset = 0f;
                    }
                }
                else
                {
                    _accelOffset -=  (accel + moveOffset);
                    if (Mathf.Abs(_accelOffset) > 48f)
                    {
                        _accelOffset = -48f;
                    }
                    _offset += _accelOffset;
                    if (_nextOffset > _offset)
                    {
                        _offset = _nextOffset;
                        _accelOffset = 0f;
                    }
                }
                // Returns true whenever it moved, so _controlExec reapplies _setScale.
                return true;
            }
        }
        return false;
    }
    //=======================================================================================//
    private bool _calcScale()
    {
        // In direct mode it returns true without changing the scale, so _setScale runs each frame
        // with the scale set by setScaleAndOffset.
        if ((_bDirct == true) || _bDirctScript)
        {
            return true;
        }
        float num = _bgInfo.m_screenScale;
        if (num != _nextScale)
        {
            float num2 = _nextScale - num;
            float num3 = Mathf.Abs(num2);
            // A large gap closes by a tenth per frame; within 0.02, or while _bReturn is set, it
            // steps 0.016 per frame and snaps once 0.016 or less remains, which also clears
            // _bReturn. E.g. 1.0 toward 1.2 gives 1.02, then 1.038.
            if (num3 < 0.02f || _bReturn)
            {
                if (num3 > 0.016f)
                {
                    num += num > _nextScale ? -0.016f : 0.016f;
                }
                else
                {
                    num = _nextScale;
                    _bReturn = false;
                }
            }
            else
            {
                num += (num2 / 10f);
            }
            _bgInfo.m_screenScale = num;
            return true;
        }
        return false;
    }
    //=======================================================================================//
    private void _dispBg(BGParam bgParam, float scroll)
    {
        // When the map stops scrolling, every layer is laid out as if at scroll 0.
        if (_bgInfo.m_bStopScroll)
        {
            scroll = 0f;
        }
        ArrayList aBgSlice = bgParam.m_aBgSlice;
        int j = 0;
        int num2 = aBgSlice.Count;
        while (j < num2)
        {
            BGSlice2 slice = aBgSlice[j] as BGSlice2;
            // Each slice positions itself in the layer sprite from scroll, the layer width, the
            // current offset and the scale.
            slice.calcScrollPosition(bgParam.m_prioSpr, scroll, bgParam.m_maxWidth, _offset, m_scale);
            j++;
        }
    }
    //=======================================================================================//
    private void _setupConfigCollback()
    {
        // The same handler is registered for all four layer keys; it re-evaluates every layer
        // whichever setting changed.
        PerformanceConfig pc = PerformanceConfig.getInstance();
        pc.setCallback(PC_PRIO_BGMC_HALF,  _cbChangeConfig, false);
        pc.setCallback(PC_PRIO_BGMC_ROAD,  _cbChangeConfig, false);
        pc.setCallback(PC_PRIO_BGMC_FRONT, _cbChangeConfig, false);
        pc.setCallback(PC_PRIO_BGMC_BACK,  _cbChangeConfig, false);
    }
    //=======================================================================================//
    private void _teardownConfigCollback()
    {
        PerformanceConfig pc = PerformanceConfig.getInstance();
        // Passing null clears the four registrations made in the constructor.
        pc.setCallback(PC_PRIO_BGMC_HALF,  null, false);
        pc.setCallback(PC_PRIO_BGMC_ROAD,  null, false);
        pc.setCallback(PC_PRIO_BGMC_FRONT, null, false);
        pc.setCallback(PC_PRIO_BGMC_BACK,  null, false);
    }
    //=======================================================================================//
    private void _cbChangeConfig(int val)
    {
        _updatePrioVisible();
    }
    //=======================================================================================//
    //=[ 外部機能
    //=======================================================================================//
    public void forceDispOuterPicture() {
        // Passes the current scroll position to each slice's forceDispOuterPicture for every
        // layer; the animation layer is not included.
        foreach (BGParam param in _aBGParam) {
            ArrayList aBgSlice = param.m_aBgSlice;
            int i = 0;
            int num2 = aBgSlice.Count;
            while (i < num2) {
                BGSlice2 slice = aBgSlice[i] as BGSlice2;
                slice.forceDispOuterPicture(param.m_prioSpr, _bgInfo.m_scrollPos);
                i++;
            }
        }
    }
    //=======================================================================================//
    public void setupAccelOffset(float accelOffset) {
        // Sets the velocity directly; its sign gives the direction, and _calcOffset keeps moving
        // while its size is 1 or more.
        _accelOffset = accelOffset;
    }

    //=======================================================================================//
    float m_moveSpeedOffset { get { return m_bDirect ? 0f : _moveSpeedOffset; }}
    /// <summary>
    /// The bonus lasts while the frame count stays at 0 or above; with frame 2 and a progress of 1
    /// per call, it is used in three _calcOffset calls, and a negative count clears it at the next
    /// _controlExec.
    /// </summary>
    public void changeMoveSpeedOffset(float moveSpeedOffset, int frame) {
        _moveSpeedOffset      = moveSpeedOffset;
        _moveSpeedOffsetFrame = frame;
    }
    //=======================================================================================//
    void _controlMoveSpeedOffset() {
        // The count drops only while it is 0 or more; once it is below 0, the bonus is reset to 0.
        if (0f <= _moveSpeedOffsetFrame) {
            _moveSpeedOffsetFrame -= ASutil.GetProgressFrame();
        }
        if (_moveSpeedOffsetFrame < 0f) {
            _moveSpeedOffset = 0f;
        }
    }
}
