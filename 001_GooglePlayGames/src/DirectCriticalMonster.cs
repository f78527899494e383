///＊クリティカルキル対象演出
public class DirectCriticalMonster : DirectBaseFade {
    protected int _count; //カウンター

    public DirectCriticalMonster(CreatureManager creatureManager, BattleMonster deadMonster, BattleMonster attackMonster)
        : base(creatureManager) {
        // Same colour and timing set-up as the critical-dead effect, but this constructor adds no
        // ids to _aIgnoreId itself.
        _inoutFrame = Config.MONSTER_CRITICAL_INOUT_FRAME;
        _waitFrame = Config.MONSTER_CRITICAL_STOP_FRAME;
        _bPause = true;
        if (attackMonster.m_bDivPlayer) {
            _colorBase.b = 1f;
        } else {
            _colorBase.r = 1f;
        }
        _startAlpha = 0.1f;
        _endAlpha = 0.3f;
    }

    //開始
    public override void start() {
        base.start();
        // Acts only on ids already in _aIgnoreId.
        _pauseIgnoreMonster(false);
        _count = _waitFrame;
    }

    //実行
    protected override void _exec() {
        // Counts the hold time down by elapsed frames and asks for the fade-out once it runs out.
        _count -= ASutil.GetProgressFrame();
        if (_count <= 0) {
            _startFadeOut();
        }

        base._exec();
    }

    //終了
    protected override void _end() {
        // Puts the ignore-listed monsters back into pause before the base class finishes.
        _pauseIgnoreMonster(true);
        base._end();
    }
}
