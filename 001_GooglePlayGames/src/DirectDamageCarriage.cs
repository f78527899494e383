/*
 * Plays the carriage losing HP. start() dims the scene around the given monster and the carriage
 * and un-pauses both. _exec then runs a step machine: it slides the HP display from _startPos to
 * _dispPos, counts the shown number down in steps, holds, slides back and asks for the fade.
 * _count is shared by these steps, as a frame counter in some and as the shown HP in the counting
 * ones. _end writes the target HP into the battle parameters and pauses the monster and carriage
 * again.
 */
using pumpkin.display;
using pumpkin.geom;

///＊荷車－ＨＰ減少
public class DirectDamageCarriage : DirectBaseFade {
    protected static readonly int _FADE_FRAME_LOCAL = ASutil.Calc15FrameRateTo(10);
    protected static readonly int _MOVE_FRAME = ASutil.Calc15FrameRateTo(6);
    protected static readonly int _WAIT_FRAME = ASutil.Calc15FrameRateTo(15);

    /// <summary>
    /// Step values for _execPhase, run in this order; -1 after CD_END matches no case and leaves
    /// _exec idle.
    /// </summary>
    protected const int CD_START = 0;
    protected const int CD_DAMAGE_COUNT = 1;
    protected const int CD_DAMAGE_COUNT_END = 2;
    protected const int CD_WAIT = 3;
    protected const int CD_END = 4;

    protected int _execPhase; //実行フェーズ

    protected BattleMonster _monster; //モンスター
    /// <summary>
    /// Target HP; the count stops at or below it and _end stores it as the carriage HP.
    /// </summary>
    protected int _nextHp; //次のＨＰ

    protected MovieClip _hitPointMc; //ＨＰＭＣ
    protected MCNumeric _numHitPoint; //ダメージ数

    protected int _count;

    protected AsPoint _startPos = new AsPoint(); //開始位置
    protected AsPoint _dispPos = new AsPoint(); //BG位置

    public DirectDamageCarriage(CreatureManager creatureManager, BattleMonster monster, int hp) : base(creatureManager) {
        _monster = monster;
        _nextHp = hp;
        _hitPointMc = null;

        _fadeFrame = _FADE_FRAME_LOCAL;
        _inoutFrame = _FADE_FRAME_LOCAL;
        _waitFrame = _FADE_FRAME_LOCAL;
        // Where the HP display rests while counting; _startPos is where it slides from and back
        // to.
        _dispPos = new AsPoint(256, 192);
        _bPause = true;
    }

    //開始
    public override void start() {
        base.start();
        // The monster and the carriage keep running while the rest of the battle stays paused.
        _aIgnoreId.Add(_monster.m_uniqId);

        _monster.m_bPause = false;
        _creatureManager.getCarriage().m_bPause = false;
        _startFadeOut();
    }

    //実行
    protected override void _exec() {
        switch (_execPhase) {
            case CD_START:
                _count += ASutil.GetProgressFrame();
                _hitPointMc.x = Interpolate.GetF(0, _MOVE_FRAME, _startPos.x, _dispPos.x, 0f, _count);
                _hitPointMc.y = Interpolate.GetF(0, _MOVE_FRAME, _startPos.y, _dispPos.y, 0f, _count);
                if (_count >= _MOVE_FRAME) {
                    // The frame counter is swapped for the number now shown, so the next steps
                    // count HP instead of frames.
                    _count = AScomp.toInt(_numHitPoint.GetNumeric());
                    _execPhase = CD_DAMAGE_COUNT;
                }
                break;
            case CD_DAMAGE_COUNT:
                // Each pass takes off as many points as frames have passed, then replays the
                // display's damage and HP_point "in" animations.
                _count -= ASutil.GetProgressFrame();
                _numHitPoint.SetNumeric(_count);
                ZnUtils.playLabel(_hitPointMc, "damage");
                ZnUtils.playLabel(_hitPointMc.getChildByName("HP_point"), "in");


                _execPhase = CD_DAMAGE_COUNT_END;
                break;
            case CD_DAMAGE_COUNT_END:
                // Waits for the HP_point animation to reach its "end" label before the next
                // decrement. From a shown 10 with _nextHp 7 and one frame per pass, the shown
                // value goes 9, 8, 7 and then moves on to the hold.
                if (AScomp.currentFrameLabel(_hitPointMc.getChildByName("HP_point")) == "end") {
                    ZnUtils.playLabel(_hitPointMc.getChildByName("HP_point"), "stop");
                    if (_count <= _nextHp || _count <= 0) {
                        _execPhase = CD_WAIT;
                        // _count goes back to being a frame counter for the hold.
                        _count = 0;
                    } else {
                        _execPhase = CD_DAMAGE_COUNT;
                    }
                }
                break;
            case CD_WAIT:
                _count += ASutil.GetProgressFrame();
                if (_count >= _WAIT_FRAME) {
                    _execPhase = CD_END;
                    _count = 0;
                }
                break;
            case CD_END:
                _count += ASutil.GetProgressFrame();
                _hitPointMc.x = Interpolate.GetF(0, _MOVE_FRAME, _dispPos.x, _startPos.x, 0f, _count);
                _hitPointMc.y = Interpolate.GetF(0, _MOVE_FRAME, _dispPos.y, _startPos.y, 0f, _count);
                if (_count >= _MOVE_FRAME) {
                    // -1 is outside every case, so the display stays put while the fade-out runs.
                    _execPhase = -1;
                    _startFadeOut();
                }
                break;
        }
        base._exec();
    }

    //フェード
    protected override void _fade(ColorRGBA color) {
        base._fade(color);
        // After the base fade tints the scene, the carriage gets a plain colour transform so it is
        // not darkened with the rest.
        _creatureManager.getCarriage().setColorTransform(new ColorTransform());
    }

    //終了
    protected override void _end() {
        // The carriage HP is only set here, so the battle state changes when the effect ends and
        // not while the number counts down.
        _creatureManager.m_battleParam.m_hp_carriage = _nextHp;
        _monster.setDirectQue();
        _monster.m_bPause = true;
        _creatureManager.getCarriage().m_bPause = true;
        base._end();
    }
}
