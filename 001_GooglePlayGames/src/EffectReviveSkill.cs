/*
 * Plays a two-stage revive skill at a monster's feet. It first creates the "action" clip set. When
 * the frame counter reaches the "hit" label frame, it creates the "wrap" clip set. Both stages are
 * placed at the monster's bottom position on every unpaused frame.
 */
using UnityEngine;
using pumpkin.display;

public class EffectReviveSkill: EffectFbg{
    // ---------------------------------
    protected int _frameCount;
    protected int _hitFrame;
    protected BattleMonster _mons;

    // ---------------------------------
    // 生成・破棄
    public EffectReviveSkill(BattleMonster mons):
        base(true){
        _mons = mons;

        _createClip("action");

        // The hit frame is clamped to at least 1, so a label found at 0 or below still waits one
        // frame. m_nextFrame exposes this value.
        _hitFrame = Mathf.Max(_searchLabelFbg("hit"), 1);
        _frameCount = 0;
    }
    //ファイルパスを取得
	public static string getSwfPath() {
		return "Skill/Skill_zaoriku.swf";
	}
    public override void release()
    {
        _mons = null;
        base.release();
    }
    public int m_nextFrame {get{return _hitFrame;}}
    // -----------------------------------------------
    /// 更新
    public override void control() {
        if(_pauseCount > 0) {
            return;
        }

        // -1 marks the wrap stage as already created, so the counter stops and "wrap" is built
        // only once.
        if (_frameCount != -1)
        {
            _frameCount += ASutil.GetProgressFrame();
            if (_hitFrame <= _frameCount)
            {
                // With a hit frame of 4 at one progress frame per call, "wrap" is created on the
                // fourth call.
                _frameCount = -1;
                _createClip("wrap");

            }
        }
        // The effect follows the monster's bottom position in both stages, including after the
        // wrap stage has started.
        setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
    // アクション用クリップ生成
    private void _createClip(string key)
    {
        MCMonster mcMons = _mons.m_mcMons;
        // Monsters in tactical sky use their own ground sprite; others use the battle's shared
        // ground sprite. Both stages get the same uniform scale from calcBottomPosScale.
        DisplayObjectContainer parentG = _mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
        _createFbgClip(getSwfPath(), key, mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, parentG);
        // スケール
        AsPoint scale = new AsPoint();
        scale.x = scale.y = AScomp.toFloat(mcMons.calcBottomPosScale(parentG).scale);
        setScaleFgb(scale);
    }
}
