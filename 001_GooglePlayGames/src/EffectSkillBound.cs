/*
 * Base class for the area markers shown when a skill is triggered. The parameterless constructor
 * lets subclasses choose a clip first and then call construct, which attaches the clip through the
 * base class and stores the user, the skill and the target id. The area-effect swf is the only
 * path getSwfPath returns.
 */
using System.Collections;
using pumpkin.display;

public class EffectSkillBound : EffectOneMc{
    // ---------------------------------
    // 定数

    protected const int ID_EFFECT_SKILL_AREA = 0;

    // ---------------------------------
    // スキル発生時に出てくるエフェクト

    // ---------------------------------
    // 変数
    protected BattleMonster _mons;
    protected SkillParam _skillParam;
    protected int _targetId;

    // ---------------------------------
    // 生成・破棄
    public EffectSkillBound(){}
    public EffectSkillBound(BattleMonster mons, MovieClip mc, DisplayObjectContainer parent, SkillParam skillParam, int targetId){
        construct(mons, mc, parent, skillParam, targetId);
    }
    //ファイルパスを取得
    public static System.Collections.ArrayList getSwfPath() {
        System.Collections.ArrayList ret = new System.Collections.ArrayList(new string[] {
            "Effect/SkillAreaEffect.swf"
        });
        return ret;
    }
    /// <summary>
    /// The clip is attached through the base class before the fields are set. Subclasses rely on
    /// _mons and _skillParam being set once this returns.
    /// </summary>
    public void construct(BattleMonster mons, MovieClip mc, DisplayObjectContainer parent, SkillParam skillParam, int targetId){
        base.construct(mc, parent);
        _mons = mons;
        _skillParam = skillParam;
        _targetId = targetId;
    }

    public override void release() {
        _mons = null;
        _skillParam = null;
        base.release();
    }
}
