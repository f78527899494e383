/*
 * Moves and scales a clip along a jump arc over a fixed number of frames, using ASWait's per-frame
 * loop. start fills in the start position and scale from the clip when none were given, and shows
 * the clip. Each frame, _procFrame interpolates x, y and scale, with only y given a curve offset.
 */
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class ASJumpClip : ASWait {
    protected MovieClip _mc;
    protected AsPoint _posS;
    protected AsPoint _posE;
    protected float _scaleS;
    protected float _scaleE;
    protected float _height;
    protected bool _bEndInvisible;
    protected bool _bDispStartEnd;

    //!< コンストラクタ
    //!<@param	mc	対象のクリップ
    //!<@param	frame	移動・拡大のフレーム数
    //!<@param	posS	移動前の座標 null=クリップの座標
    //!<@param	posE	移動後の座標
    //!<@param	scaleS	移動前の拡大率 -1=クリップのスケール
    //!<@param	scaleE	移動後の拡大率 -1=クリップのスケール
    //!<@param	height	ジャンプ高さ(画面のヒ=544シー単位
    //!<@param	bEndInvisible	最後のフレームでvisibleをfalseにする
    //!<@param	bDispStartEnd	開始、終了時にvisibleをtrueにする
    public ASJumpClip(MovieClip mc, int frame, AsPoint posS, 
        AsPoint posE, float scaleS, float scaleE, float height,
        bool bEndInvisible = false,
        bool bDispStartEnd = false)
        : base(frame) {
        _mc = mc;
        _posS = (posS != null) ? posS.clone() : null;
        // posE is cloned without a check, so it must not be null; posS may be null.
        _posE = posE.clone();
        _scaleS = scaleS;
        _scaleE = scaleE;
        _height = height;
        _bEndInvisible = bEndInvisible;
        _bDispStartEnd = bDispStartEnd;
    }
    //!<解放
    public override void release() {
        base.release();
    }
    //!<開始
    public override void start() {
        if (_posS != null) {
            _mc.x = _posS.x;
            _mc.y = _posS.y;
        } else {
            // The start position is read when the step starts, not when it is built.
            _posS = new AsPoint(_mc.x, _mc.y);
        }
        if (_scaleS > 0) {
            _mc.scaleX = _mc.scaleY = _scaleS;
        } else {
            _scaleS = _mc.scaleX;
        }
        // An end scale of 0 or less keeps the start scale, so the clip moves without resizing.
        if (_scaleE <= 0) {
            _scaleE = _scaleS;
        }
        _mc.visible = true;

        base.start();
    }
    protected override void _procFrame() {
        int startFrame = 0;
        int endFrame = _endFrame;

        // Narrows the interpolation window by one frame at each end. For example, with 10 frames
        // the motion runs between frames 1 and 9.
        if (_bDispStartEnd == true) {
            startFrame++;
            endFrame--;
        }

        // 放物線計算
        float heightNow = AScomp.toFloat(Mathf.Abs(AScomp.toFloat(_posE.y - _posS.y)) * -0.5 - _height);
        _mc.x = Interpolate.GetF(startFrame, endFrame, _posS.x, _posE.x, 0, _nowFrame);
        _mc.y = Interpolate.GetF(startFrame, endFrame, _posS.y, _posE.y, heightNow, _nowFrame);
        float scaleNow = Interpolate.GetF(startFrame, endFrame, _scaleS, _scaleE, 0, _nowFrame);
        _mc.scaleX = _mc.scaleY = scaleNow;
    }
    protected override void _endScene() {
        if (_bEndInvisible == true) {
            _mc.visible = false;
        }

        base._endScene();
    }
}
