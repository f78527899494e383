///＊対象モンスター死亡演出
public class DirectDeadMonster : DirectBaseFade {

    protected int _count; //カウンター

    /// <summary>
    /// Uses the finish timings; unlike the critical variants it sets no tint colour.
    /// </summary>
    public DirectDeadMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
        : base(creatureManager) {
        _inoutFrame = Config.MONSTER_FINISH_INOUT_FRAME;
        _waitFrame = Config.MONSTER_FINISH_STOP_FRAME;
        _bPause = true;
        addMonster(deadMonster, attackMonster);
    }
    
    //モンスター追加
    public void addMonster(BattleMonster deadMonster, BattleMonster attackMonster) {
        // Each id is added once, so repeat reports for the same monster are harmless.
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
        // Only the listed monsters move during the stop.
        _pauseIgnoreMonster(false);
        _count = _waitFrame;
    }
        
    //実行
    protected override void _exec () {
        // Counts down the stop, then begins the fade back; the base update runs afterwards.
        _count -= ASutil.GetProgressFrame();
        if(_count<=0){
            _startFadeOut();
        }

        base._exec();
    }

    //終了
    protected override void _end() {
        // Re-pauses the listed monsters before the base ends the effect.
        _pauseIgnoreMonster(true);
        base._end();
    }
}
