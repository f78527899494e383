/*
 * Plays a short battle scene in which a monster that appears beyond the limit hops sideways into
 * place while a caption message plays. DirectQuestSplitMons is a fading direction: its constructor
 * builds and starts the message, and start() looks up the battle monster by unique id, puts it in
 * direct mode and hands it to a DirectQuestSplitMonsMove. Each _exec tick drives both the message
 * and the move. When the move reports its end, the monster's action delay starts and the fade-out
 * begins, and release() takes the monster out of direct mode. DirectQuestWalkAll scrolls the
 * carriage and the friendly monsters to the right at a fixed speed each frame.
 */
using UnityEngine;
using System.Collections;

public class DirectQuestSplitMons : DirectBaseFade
{
    public DirectQuestSplitMons(CreatureManager creatureManager, ProfileMonster splitMons, string message) : base(creatureManager)
    {
        _splitMons = splitMons;
        _bPause = true;
        // The caption movie clip is created from the first entry of getSwfPath(). The message
        // starts playing as soon as the direction is built, before start() runs.
        _effMessage = new EffectOneMcAndMessage(message, ResourceManager.getInstance().createResource("OutbreakMessageMc", getSwfPath()[0] as string), _creatureManager.m_battleParam.getPrioritySpr(113), null);
        _effMessage.playIn();
    }

    /// <summary>
    /// Hop length in frames, converted from 5 by ASutil.Calc15FrameRateTo. DirectQuestSplitMonsMove
    /// uses it both as the interpolation span and as its end test.
    /// </summary>
    public static readonly int ANIME_FRAME = ASutil.Calc15FrameRateTo(5);

    /// <summary>
    /// Resources for this direction; the constructor reads index 0 of this list.
    /// </summary>
    public static ArrayList getSwfPath()
    {
        var aPath = new ArrayList
        {
            "Caption/CaptionEncountMessage.swf",
        };

        return aPath;
    }

    protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0x00;

    protected ProfileMonster _splitMons;	// 上限を超えて出現するモンスター
    protected DirectBase _directMonster;	// 演出モンスター（分離したモンスター）
    protected EffectOneMcAndMessage _effMessage;

    public override void start()
    {
        base.start();

        // 上限を超えて突然出現するモンスターのアニメーションを含む演出
        var battleMonster = _creatureManager.getMonster(_splitMons.m_uniqId);
        // The move object records the monster's position at the moment it is built as its start
        // point.
        _directMonster = new DirectQuestSplitMonsMove(battleMonster);
        battleMonster.setDirectMode(true);
        MCMonster mc = battleMonster.m_mcMons;
        mc.setMotion("walk", false, false);

        _aIgnoreId.Add(_splitMons.m_uniqId);
    }

    public override void release()
    {
        // 演出モード解除
        var battleMonster = _creatureManager.getMonster(_splitMons.m_uniqId);
        battleMonster.setDirectMode(false);

        base.release();
    }

    protected override void _exec()
    {
        // The message runs on its own beside the move. Once it asks to be released it is dropped,
        // and later ticks skip it.
        if (_effMessage != null)
        {
            _effMessage.control();
            if (_effMessage.m_bRequestRelease == true)
            {
                _effMessage.release();
                _effMessage = null;
            }
        }

        _directMonster.control();
        // When the move ends, the monster resumes acting through startActionDelay and the fade-out
        // starts. The null check covers a monster that is no longer in the manager.
        if (_directMonster.isEnd())
        {
            // 演出モンスター終了したら
            _directMonster.release();

            BattleMonster battleMonster = _creatureManager.getMonster(_splitMons.m_uniqId);
            if (battleMonster != null)
            {
                battleMonster.startActionDelay();
            }
            _startFadeOut();
        }

        // The base _exec runs after this tick's own work, including any _startFadeOut call made
        // above.
        base._exec();
    }
}

/// <summary>
/// Moves one monster 50 units right over ANIME_FRAME frames while lifting it on a sine arc up to
/// SPLIT_JUMP_NUM high, then reports its end.
/// </summary>
public class DirectQuestSplitMonsMove : DirectBase
{
    // 上限越えで出現するときのジャンプ高さ
    protected const int SPLIT_JUMP_NUM = 64;

    public DirectQuestSplitMonsMove(BattleMonster monster)
    {
        _monster = monster;
        _startPos = monster.m_pos.clone();
        _endPos = new AsPoint(_startPos.x + 50, _startPos.y);

        // Resets the position to a copy of the start point and redraws once, so the first frame
        // shown matches the start before control runs.
        _monster.m_pos = _startPos.clone();
        _monster.controlAft();
        _monster.draw();

        _count = 0;
    }

    // ------------------------------------------------------------
    // control
    // ------------------------------------------------------------

    public override void control()
    {
        // _count advances by the elapsed frame count, so the hop keeps its length at any frame
        // rate. The count can overshoot ANIME_FRAME on the last tick.
        _count += ASutil.GetProgressFrame();

        var mc = _monster.m_mcMons;
        var pos = new AsPoint();

        pos.x = Interpolate.GetF(0, DirectQuestSplitMons.ANIME_FRAME, _startPos.x, _endPos.x, 0, _count);
        // Start and end y are equal, so the curve term (end - start) / 4 is 0 and y stays at the
        // start line. The visible lift comes from skyHeight instead.
        pos.y = Interpolate.GetF(0, DirectQuestSplitMons.ANIME_FRAME, _startPos.y, _endPos.y, (_endPos.y - _startPos.y) / 4, _count);

        // The angle runs from 0 to PI over the span, with -PI/4 as Interpolate's extra argument.
        // SPLIT_JUMP_NUM * sin turns it into an arc that is 0 at both ends and up to 64 in
        // between.
        var skyHeight = Interpolate.GetF(0, DirectQuestSplitMons.ANIME_FRAME, 0.0f, Mathf.PI, -Mathf.PI / 4.0f, _count);
        skyHeight = SPLIT_JUMP_NUM * Mathf.Sin(skyHeight);

        _monster.m_pos = pos;
        mc.x = pos.x;
        mc.y = pos.y;
        mc.m_skyHeight = skyHeight;

        if (_count >= DirectQuestSplitMons.ANIME_FRAME)
        {
            _bEnd = true;
        }
    }

    protected AsPoint _startPos;
    protected AsPoint _endPos;
    protected BattleMonster _monster;
    protected int _count;
}

/// <summary>
/// イベントクエストのみ
/// </summary>
public class DirectQuestWalkAll : DirectBase
{
    /// <summary>
    /// The scroll speed and the carriage speed are both set to SPEED so the carriage and the party
    /// move together. Only living monsters, or all monsters when _bDeadWalk is set, enter direct
    /// mode, but every friendly monster gets the walk motion.
    /// </summary>
    public DirectQuestWalkAll(CreatureManager creatureManager)
    {
        _creatureManager = creatureManager;

        _scrollSpeed = SPEED;

        // 馬車の速度。
        // ここだけ決められた速度がほしい。
        CreatureCarriage carriage = _creatureManager.getCarriage();
        carriage.m_speed = SPEED;
        carriage.changeMotion(1);

        ArrayList aMonster = _creatureManager.getCreatures(0);
        foreach (BattleMonster monster in aMonster)
        {
            if (_bDeadWalk == true || monster.m_bAlive == true)
            {
                monster.setDirectMode(true);
            }
            MCMonster mc = monster.m_mcMons;
            mc.setMotion("walk", false, false);
        }
    }

    /// <summary>
    /// Per-frame speed, converted from 6.0 by ASutil.Calc15FrameRateToFloat2.
    /// </summary>
    protected static readonly float SPEED = ASutil.Calc15FrameRateToFloat2(6.0f);

    protected override void _control()
    {
        if (_bEnd == false)
        {
            // The distance for this tick is speed times elapsed frames. The walk ends once the
            // remaining _scrollLength is shorter than one tick's distance, and that last tick
            // still moves the full distance.
            float scroll = _scrollSpeed * ASutil.GetProgressFrame();
            if (_scrollLength < scroll)
            {
                _bEnd = true;
            }
            else
            {
                _scrollLength -= scroll;
            }

            _walk(scroll, 1.0f);
        }
    }

    /// <summary>
    /// Shifts the carriage, and any friendly monster that is alive (or every one when _bDeadWalk is
    /// set), right by scroll. Alpha goes on the carriage, on every friendly monster and on living
    /// enemies only. Each position is read, shifted and assigned back through its property.
    /// </summary>
    public virtual void _walk(float scroll, float alpha)
    {
        CreatureCarriage carriage = _creatureManager.getCarriage();
        ArrayList aMonster = _creatureManager.getCreatures(0);


        AsPoint pos = carriage.m_globalPos;
        pos.x += scroll;
        carriage.m_globalPos = pos;
        carriage.getMc().alpha = alpha;

        foreach (BattleMonster monster in aMonster)
        {
            if (_bDeadWalk == true || monster.m_bAlive == true)
            {
                pos = monster.m_pos;
                pos.x += scroll;
                monster.m_pos = pos;
            }
            monster.getMc().alpha = alpha;
        }

        ArrayList aEnemy = _creatureManager.getCreatures(1);
        foreach (BattleMonster enemy in aEnemy)
        {
            if (enemy.m_bAlive == true)
            {
                enemy.getMc().alpha = alpha;
            }
        }
    }

    protected CreatureManager _creatureManager;
    protected float _scrollLength;
    protected float _scrollSpeed;
    protected bool _bDeadWalk;
}
