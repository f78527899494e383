///＊クリティカルキル＆モンスム対象演出
public class DirectCriticalDeadMonster : DirectBaseFade {

    protected int _count; //カウンター

    public DirectCriticalDeadMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
        : base(creatureManager) {
        // Timings come from the critical-hit settings. _bPause marks this as an effect that holds
        // other directs back in DirectManager.
        _inoutFrame = Config.MONSTER_CRITICAL_INOUT_FRAME;
        _waitFrame = Config.MONSTER_CRITICAL_STOP_FRAME;
        _bPause = true;
        // Only one channel of the base colour is set: blue when the attacker is on the player
        // side, red otherwise.
        if (attackMonster.m_bDivPlayer) {
            _colorBase.b = 1f;
        } else {
            _colorBase.r = 1f;
        }
        _startAlpha = 0.1f;
        _endAlpha = 0.3f;
        addMonster(deadMonster, attackMonster);
    }
    
    //モンスター追加
    public void addMonster(BattleMonster deadMonster, BattleMonster attackMonster) {
        // Ids go into the ignore list only once, so calling addMonster again with the same pair
        // adds nothing twice.
        if (AScomp.indexOf(_aIgnoreId, deadMonster.m_uniqId) == -1) {
            _aIgnoreId.Add(deadMonster.m_uniqId);
        }
        if (AScomp.indexOf(_aIgnoreId, attackMonster.m_uniqId) == -1) {
            _aIgnoreId.Add(attackMonster.m_uniqId);
        }
    }

    //開始
    public override void start() {
        base.start();
        // The ignore-listed monsters are un-paused for the effect, and _end pauses them again.
        _pauseIgnoreMonster(false);
        _count = _waitFrame;
    }
    
    //実行
    protected override void _exec() {
        // Counts the hold time down; from then on every frame calls _startFadeOut.
        _count -= ASutil.GetProgressFrame();
        if (_count <= 0) {
            _startFadeOut();
        }

        base._exec ();
    }

    //終了
    protected override void _end() {
        _pauseIgnoreMonster(true);
        base._end();
    }
}
