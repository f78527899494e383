/*
 * Runs an event list battle on the parade base, where one encounter may hold a boss. _load scans
 * the first group of each area for a monster flagged as boss and keeps its unique id; if one is
 * found, BossBattleEffect resources and sounds are loaded. When an encounter includes that id, a
 * BossBattleEffect plays the entrance through a small boss phase machine stepped each frame in
 * control(). The effect then takes over the success, failure and stage-out endings, which wait for
 * both the effect and the end network response. Without a boss, every ending falls back to the
 * base behaviour.
 */
using System.Collections;

public class EventListNormalBattle : BattleParadeBase
{
    // ボス演出フェーズ
    protected const int BOSS_PHASE_ENCOUNT_START = 0x00;
    protected const int BOSS_PHASE_ENCOUNT_END = 0x01;

    /// <summary>
    /// _bossPhase is -1 until a boss encounter begins; _bossId is -1 when the journey has no boss.
    /// </summary>
    protected int _bossPhase;
    private BossBattleEffect _bossBattleEffect;
    protected int _bossId;
    protected ArrayList _aEndPartyMons;

    public EventListNormalBattle()
        : base()
    {
        // -1 matches no phase, so the first _BossStep call always runs its handler.
        _bossPhase = -1;
        _bossBattleEffect = null;
    }

    public override void release()
    {
        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.release();
            _bossBattleEffect = null;
        }

        base.release();
    }

    // ---------------------------------------
    // プロパティ
    // ---------------------------------------

    public override int m_processId
    {
        get
        {
            return 57;
        }
    }

    /// <summary>
    /// Static and shared by every instance; setNextProcessId changes it for later battles too, and
    /// it defaults to 100.
    /// </summary>
    private static int _nextProcessId = 100;

    public static void setNextProcessId(int id)
    {
        _nextProcessId = id;
    }

    public override int m_nextProcessId
    {
        get
        {
            return _nextProcessId;
        }
    }

    // ---------------------------------------
    // 着手リクエスト
    // ---------------------------------------

    protected override bool _requestNetTaskBattleStart()
    {
        ProfileSystem.getInstance().m_battleResumData.load();
        NetMediator.getInstance().request(new NetTaskEventListBossStart(_cbNetworkReceive));
        return false;
    }

    protected override void _cbNetworkReceive(NetResult res)
    {
        _battleParam.setupJourney(res.data);

        base._cbNetworkReceive(res);
    }

    protected override void _requesttNetTaskBattleEnd()
    {
        NetMediator.getInstance().request(new NetTaskEventListBossEnd(_cbRecieveBattleEnd, _createSendParam()));
    }

    protected override void _cbRecieveBattleEnd(NetResult res)
    {
        // Saved for _stepDone, which verifies the party against this list after the base done
        // step.
        this._aEndPartyMons = res.data[ "aMonsterList" ] as ArrayList ;

        base._cbRecieveBattleEnd(res);
    }

    protected override void _load()
    {
        base._load();

        // ボスアリだったらBossBattleEffectのロード
        _bossId = -1;
        var aArea = _battleParam.m_profJourney.m_aArea;
        // Only the first group of each area is checked, and break leaves just the inner loop. If
        // several areas hold a boss, the last one found wins: bosses in areas 1 and 3 leave area
        // 3's boss id.
        for (int i = 0; i < aArea.Count; i++)
        {
            var profArea = aArea[i] as ProfileJourneyArea;
            var profGroup = profArea.m_aGroup[0] as ProfileJourneyGroup;
            for (int j = 0; j < profGroup.m_aMonster.Count; j++)
            {
                var profMonster = profGroup.m_aMonster[j] as ProfileMonster;
                if (profMonster.m_bBoss == true)
                {
                    _bossId = profMonster.m_uniqId;
                    break;
                }
            }
        }

        // Boss effect resources and sounds are loaded only when a boss was found, so
        // _bossBattleEffect is created only in that case.
        if (_bossId != -1)
        {
            ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
            BossBattleEffect.loadSe();
        }
    }

    // ---------------------------------------
    // XXX_STEP
    // ---------------------------------------

    private void _BossStep(int phase)
    {
        if (_bossPhase != phase)
        {
            _bossPhase = phase;

            switch (_bossPhase)
            {
                case BOSS_PHASE_ENCOUNT_START: _stepEncountStart(); break;
                case BOSS_PHASE_ENCOUNT_END: break;
            }
        }
    }

    // ---------------------------------------
    // 制御
    // ---------------------------------------

    public override bool control()
    {
        // The boss phase is polled first, then the effect, then the base control; the value
        // returned is the base's.
        bool bMenuOpend = true;
        switch (_bossPhase)
        {
            case BOSS_PHASE_ENCOUNT_START: _controlEncountStart(); break;
        }

        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.control();
        }

        bMenuOpend = base.control();
        return bMenuOpend;
    }

    // ---------------------------------------
    // 出現演出
    // ---------------------------------------

    protected override void _checkDirectEncount(ProfileJourneyGroup profileGroup, ArrayList aEnemy, string encountName)
    {
        // An encounter counts as the boss encounter when any enemy carries the stored boss unique
        // id.
        bool bBossEncount = false;
        foreach (BattleMonster monster in aEnemy)
        {
            if (monster.m_uniqId == _bossId)
            {
                bBossEncount = true;
                break;
            }
        }

        if (bBossEncount == true)
        {
            _directEncountBossMonster(aEnemy, encountName);
        }
        else
        {
            // ボスじゃなかったら通常
            ArrayList aProfile = profileGroup.m_aMonster.Clone() as ArrayList;
            _directEncountNormal(aProfile, encountName);
        }
    }

    // ---------------------------------------
    // ボス出現演出
    // ---------------------------------------

    protected void _directEncountBossMonster(ArrayList aEnemy, string encountName)
    {
        // The UI stays disabled until the effect calls _cbWait.
        _setUiEnable(false);
        _BossStep(BOSS_PHASE_ENCOUNT_START);
    }

    private void _stepEncountStart()
    {
        _bossBattleEffect = new BossBattleEffect(_bossId,
                                                 _creatureManager,
                                                 _directManager,
                                                 _cbWait,
                                                 _calcBattleBgScaleOffset);
        _bossBattleEffect.startEncount();
    }

    private void _controlEncountStart()
    {
        // Runs every frame while the phase is ENCOUNT_START; once the entrance finishes, the phase
        // moves to ENCOUNT_END and polling stops.
        if (_bossBattleEffect.isEncountEnd() == true)
        {
            _BossStep(BOSS_PHASE_ENCOUNT_END);
        }
    }

    private void _cbWait()
    {
        _setUiEnable(true);
        _paradeRuleView.down();
    }

    // -----------------------------
    // 結果判定
    // -----------------------------

    protected override int _decideResultFlagJourney(bool bCheckScroll)
    {
        var flag = base._decideResultFlagJourney(bCheckScroll);

        // フラッグがNONEで、ボスいるのにボスが生きてればゲームオーバー
        if (flag == 0 &&
           _bossId != -1 && _isBossKilled() == false)
        {
            flag = 1;
        }

        return flag;
    }

    protected override void _changeGameEndSuccess()
    {
        // オーバーライドしとく
        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.startSuccess();
        }
        else
        {
            base._changeGameEndSuccess();
        }
    }

    protected override void _controlGameEndSuccess()
    {
        if (_bossBattleEffect != null)
        {
            if (_isResultChange() == true)
            {
                _setStep(STEP_RESULT);
            }
        }
        else
        {
            base._controlGameEndSuccess();
        }
    }

    protected override void _changeGameEndFailed()
    {
        if (_bossBattleEffect != null)
        {
            // 次のステージボタンの有効化
            var bNextStageEnabled = _isBossKilled() == false &&
                                    _creatureManager.isRetireMonsters(0) == false &&
                                    _creatureManager.getCarriage().m_bDead == false;

            _bossBattleEffect.startFailed(_nextBtnMc, _nextWnd, bNextStageEnabled, _failedStatus);
        }
        else
        {
            base._changeGameEndFailed();
        }
    }

    protected override void _controlGameEndFailed()
    {
        if (_bossBattleEffect != null)
        {
            if (_isResultChange() == true)
            {
                _setStep(STEP_RESULT);
            }
        }
        else
        {
            base._controlGameEndFailed();
        }
    }

    protected override void _changeGameEndStageOut()
    {
        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.startStageOut();
        }
        else
        {
            base._changeGameEndStageOut();
        }
    }

    protected override void _controlGameEndStageOut()
    {
        if (_bossBattleEffect != null)
        {
            if (_isResultChange() == true)
            {
                _setStep(STEP_RESULT);
            }
        }
        else
        {
            base._controlGameEndStageOut();
        }
    }

    /// <summary>
    /// The result step waits for both the effect's stage-out end and a finished end network
    /// response, in whichever order they arrive.
    /// </summary>
    private bool _isResultChange()
    {
        return (_bossBattleEffect.isStageOutEnd() == true && _bNetResultFinished == true);
    }

    protected override void _createResult()
    {
        _result = new EventListNormalResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
    }

    protected override void _stepDone()
    {
        // Runs after the base done step, using the list saved from the end response.
        base._stepDone();
        ProfileSystem.m_profileUser.verifyMonster(this._aEndPartyMons);
    }

    protected override void _initialize()
    {
        base._initialize();
        _pauseMenu.m_retireYnMessageId = 432;
    }
}

class EventListNormalResult : BattleResult
{
    public EventListNormalResult(BattleParam battleParam, ArrayList aFriendMonster, pumpkin.display.Sprite backSp)
        : base(battleParam, aFriendMonster, backSp)
    { }

    public override void release()
    {
        base.release();
    }
}
