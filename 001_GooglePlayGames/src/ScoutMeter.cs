/*
 * Drives an on-screen meter whose number, fill frame and color follow a percentage held as an int,
 * which the scout code supplies at ten times its float value, so 999 stands for 99.9. _orgPercent
 * is the base that the difference display measures from, and _percent is the target. The setters
 * only store values and raise _bUpdate, so nothing animates until control runs each frame. control
 * counts the shown number from its current value toward the target, then _update recolors and
 * refills the meter from that shown number.
 */
using UnityEngine;


/**
 * スカウトメーター.
 */
public class ScoutMeter {
    private pumpkin.display.MovieClip _baseMc;  // ベースMC.
    private pumpkin.display.MovieClip _meterMc; // スカウトメーターMC.

    /// <summary>
    /// Base for the plus/minus difference display; it is changed through m_basePer, and resetPer
    /// copies it back into _percent.
    /// </summary>
    private int _orgPercent;    // 計算する前の値.
    /// <summary>
    /// Target that the shown number animates toward; it may go above 999, but control caps the
    /// animation target at 999.
    /// </summary>
    private int _percent;       // 計算後の値.

    private MCNumeric _numPercent = null;
    private int _plus;

    /// <summary>
    /// Length of each count animation passed to AddAnimation; it is static, so every meter shares
    /// it.
    /// </summary>
    public static int METER_ANIME_FRAME = 3;


    // .ctor.
    // _orgPercent: 計算する前の値.
    public ScoutMeter(pumpkin.display.MovieClip baseMc, float per ) {
        _baseMc = baseMc;
        _meterMc = _baseMc.getChildByName( "scoutmeterAnimMc" ) as pumpkin.display.MovieClip;

        // 値の設定.
        _orgPercent = _percent = AScomp.toInt( per );

        // パーセント数値表示.
        _numPercent = new MCNumeric( _meterMc.getChildByName("percentNumMc"), _percent );
        _numPercent.SetShowZero( 3 );

        // Second numeric that shows the difference from the base; it starts hidden and is shown
        // only by the plus and minus methods.
        _plusPercent = new MCNumeric( _meterMc.getChildByName("percentPlusMc"), 0 );
        _plusPercent.SetShowZero( 3 );


        _meterMc.getChildByName("percentPlusMc").visible = false;

        // Syncs the color label and meter frame with the starting number before the first control
        // call.
        _update();
    }


    // ---------------------------
    // property.
    // ---------------------------
    // 現在のPer取得.
    public int m_per {
        get { return _percent; }
    }

    // 基本のPer取得.
    public int m_basePer {
        get { return _orgPercent; }
        set { _orgPercent = value; }
    }

    // Release処理.
    public void release() {
    }

    // 表示のON・OFF.
    public void visible(bool bVisible) {
        if ( bVisible ) {
            ZnUtils.playLabel(_baseMc, "in");
        } else {
            ZnUtils.playLabel(_baseMc, "out");
        }
    }


    // メーターの設定.
    public void setMeter(float per ) {
        // Only flags the change; the displayed number starts moving on the next control call.
        _bUpdate = true;
        _percent = AScomp.toInt( per );
    }


    // メーターのスケール.
    public void setScale(float scale ) {
        _baseMc.scaleX = _baseMc.scaleY = scale;   
    }


    // 数値アニメの更新.
    private bool _bUpdate = false;
    public void control() {

        if ( _bUpdate ) {
            _numPercent.ResetAnimation();
            int target = Mathf.Min( 999, _percent );
            // Starting from the number now on screen, not from the old target, lets a new target
            // interrupt a running count without a jump.
            _numPercent.AddAnimation( AScomp.toInt(_numPercent.GetNumeric()), target, METER_ANIME_FRAME );
            _bUpdate = false;
        }

        _numPercent.control();
        // Runs on every call, so color and fill follow each step of the count, not just its end.
        _update();
    }


    // 増  表示のリセット.
    public void resetPer() {
        _meterMc.getChildByName("percentPlusMc").visible = false;
                      // Returns the target to the base, so the number counts back to it on the
                      // next control call.
                      _percent = _orgPercent;
        _bUpdate = true;
    }


    // 増  表示のリセット.
    public void dispReset() {
        // Hides the difference only; base and target stay as they are.
        _meterMc.getChildByName("percentPlusMc").visible = false;
    }


    // 増  差分表示.
    public void dispPlus(int percent) {

        _meterMc.getChildByName("percentPlusMc").visible = true;
        ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"), "plus" );
        // Shows percent minus base without touching the target: with base 400 and a preview of
        // 455, it shows 55 with the plus label.
        _plusPercent.SetNumeric( percent - _orgPercent );
    }


    // 減  差分表示.
    public void dispMinus(int percent) {
        // A preview of zero or less hides the difference instead of showing the whole base as a
        // drop.
        if ( percent > 0 ) {
            _meterMc.getChildByName("percentPlusMc").visible = true;
            ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"), "minus" );
            _plusPercent.SetNumeric( _orgPercent - percent );
        } else {
            _meterMc.getChildByName("percentPlusMc").visible = false;
        }
    }


    // 増  差分表示＆数値の更新.
    public void setPlus(int percent) {

        _meterMc.getChildByName("percentPlusMc").visible = true;
        ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"), "plus" );
        _plusPercent.SetNumeric( percent - _orgPercent );

	        // Unlike dispPlus, this also moves the target, so the number counts to the new value.
	        _percent = percent;
       _bUpdate = true;
    }



    // 減  差分表示＆数値の更新.
    public void setMinus(int percent) {

        if ( percent > 0 ) {
            _meterMc.getChildByName("percentPlusMc").visible = true;
            ZnUtils.StopLabel( _meterMc.getChildByTree("percentPlusMc.typeMc"), "minus" );
            _plusPercent.SetNumeric( _orgPercent - percent );

            _percent = percent;
        } else {
            // A result of zero or less falls back to the base and hides the difference.
            resetPer();
        }

        _bUpdate = true;
    }


    // ---------------------------
    // private.
    // ---------------------------
    private void _update() {

        // Color and fill come from the animated number on screen, not from _percent, so they
        // change step by step.
        int per = AScomp.toInt( _numPercent.GetNumeric() );

        // 色の変更.
        if ( per < 250 ) {
            ZnUtils.StopLabel( _meterMc, "color_blue" );
        }
        else if ( per < 500 ) {
            ZnUtils.StopLabel( _meterMc, "color_cyan" );
        }
        else if ( per < 750 ) {
            ZnUtils.StopLabel( _meterMc, "color_green" );
        } 
        else if ( per < 999 ) {
            ZnUtils.StopLabel( _meterMc, "color_orenge" );
        } 
        else if ( _meterMc.currentLabel != "color_red" ) {
            ZnUtils.playLabel( _meterMc, "color_red" );
        }

        // Maps 0 to 999 onto the meter's frames, 1-based, with integer division: with 100 frames,
        // 500 gives 50000/1000+1 = 51, 999 gives 100 and 0 gives 1.
        int frame = (per * (_meterMc.getChildByName("meterMc") as pumpkin.display.MovieClip).totalFrames) / 1000 + 1;
        ZnUtils.StopLabel(_meterMc.getChildByName("meterMc"), frame );
    }

    private MCNumeric _plusPercent = null;
}
