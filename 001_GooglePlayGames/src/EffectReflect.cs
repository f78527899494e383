/*
 * Shows a reflect or counter effect at a monster's feet, split into front, back and ground clips.
 * The type index picks the symbol, and the scale comes from the monster's bottom-position scale,
 * mirrored when the monster is flipped. A "HitEffectPlusMc" child is attached inside the
 * state-change clip's "nullMc" slot and held on its "reject" label. Each control call keeps the
 * effect at the monster's bottom position until the monster requests release.
 */
using System.Collections;
using pumpkin.swf;
using pumpkin.display;

public class EffectReflect : EffectFbg{
    // ---------------------------------
    // 定数

    protected const int ID_EFFECT_STATE_CHANGE = 0;

    // ---------------------------------
    // 変数

    protected int _nextFrame;
    protected BattleMonster _mons;
    /// <summary>
    /// Indexed by the constructor's type argument, so only 0 to 2 are valid. Any other value makes
    /// the ArrayList indexer throw.
    /// </summary>
    protected System.Collections.ArrayList _aSymbol = new System.Collections.ArrayList(new string[] {
        "normalreflect",
        "attackcounter",
        "magiccounter"
    });
    protected MovieClip _plusMc;

    // ---------------------------------
    // 生成・破棄
    public EffectReflect(BattleMonster mons, int type):
        base(true){
        _mons = mons;
        MCMonster mcMons = _mons.m_mcMons;
        // Monsters in tactical sky use their own ground sprite; all others use the battle's shared
        // ground sprite.
        DisplayObjectContainer parentG = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        // 読み込み
        _createFbgClip(getSwfPath()[0] as string, _aSymbol[type] as string, mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, parentG);
        // スケール
        AsPoint scale = new AsPoint();
        // The same value is used for both axes. Only x is negated for a flipped monster, so a
        // scale of 0.8 becomes (-0.8, 0.8).
        float scaleTemp = scale.x = scale.y = AScomp.toFloat(mcMons.calcBottomPosScale(parentG).scale);
        if (_mons.m_mcMons.m_bFlipX) {
            scale.x *= -1;
        }
        setScaleFgb(scale);
        // 反射タイミング
        _nextFrame = _searchLabelFbg("next");

        // The plus clip is created in all cases but is attached only when the state-change clip
        // has a "nullMc" child.
        _plusMc = ResourceManager.getInstance().createResource("HitEffectPlusMc", "Effect/ParadeEffect.swf");

        if (_aEffectMc[ID_EFFECT_STATE_CHANGE] != null &&
            (_aEffectMc[ID_EFFECT_STATE_CHANGE] as MovieClip).getChildByName("nullMc") != null)
        {
            // The plus clip gets the inverse of the effect's y scale, so 0.5 gives 2. A zero scale
            // falls back to 1 to avoid dividing by zero.
            _plusMc.scaleY = _plusMc.scaleX = (scale.y == 0) ? 1 : 1 / scale.y;

            if (_mons.m_mcMons.m_bFlipX)
            {
                _plusMc.scaleX *= -1;
            }
            ((_aEffectMc[ID_EFFECT_STATE_CHANGE] as MovieClip).getChildByName("nullMc") as DisplayObjectContainer).addChild(_plusMc);
            ZnUtils.StopLabel((_plusMc.getChildByName("typeMc") as MovieClip), "reject");
        }

    }

    //ファイルパスを取得
    public static System.Collections.ArrayList getSwfPath()
    {
        System.Collections.ArrayList ret = new System.Collections.ArrayList(new string[] {
            "Effect/StateChange.swf"
        });
        return ret;
    }

    public override void release() {
        _mons = null;
        _plusMc = null;
        base.release();
    }
    /// <summary>
    /// Release is requested either when the monster asks for it or when the fbg clips have
    /// finished.
    /// </summary>
    public override bool m_bRequestRelease { get {return _mons.m_bRequestRelease || isEndFbg();}}
    public int m_nextFrame { get { return _nextFrame; } }

    // -----------------------------------------------
    /// 更新
    public override void control() {
        if(_pauseCount > 0) {
            return;
        }
        // Once the monster requests release, control stops updating the position and no longer
        // holds the plus clip's label.
        if(_mons.m_bRequestRelease) {
            return;
        }
        setGlobalPosFgb(_mons.m_bottomGlobalPos);

        // If typeMc has moved off "reject", it is stopped back on that label each frame, so the
        // plus clip stays on it.
        if (_plusMc != null && _plusMc.getChildByName("typeMc") != null
            && (_plusMc.getChildByName("typeMc") as MovieClip).currentLabel != "reject")
        {
            ZnUtils.StopLabel((_plusMc.getChildByName("typeMc") as MovieClip), "reject");
        }
    }
}
