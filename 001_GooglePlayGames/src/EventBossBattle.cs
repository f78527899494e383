/*
 * Runs an event boss battle on top of BattleJourney. The start data comes from a network request,
 * the first group of the first area becomes the enemy party, and a BossBattleEffect drives the
 * boss entrance as well as the success, failure and stage-out endings. After loading, _start sets
 * up the scene and moves a start phase to TITLE. _setEbStartPhase runs the matching change handler
 * once per change, while _controlStart runs the matching control handler each tick. When the
 * entrance finishes, _endEbPhase clears the phase and moves to STEP_EXEC, where _execStart turns
 * on the UI and battle mode. _checkGameEnd decides the end, and each ending waits for the effect's
 * isStageOutEnd before STEP_RESULT.
 */
using System.Collections;

public class EventBossBattle : BattleJourney
{
    /// <summary>
    /// _ebStartPhase starts at 0, which is NONE, so nothing is dispatched until _start sets TITLE.
    /// </summary>
    protected const int _EB_START_PHASE_NONE = 0x00;
    protected const int _EB_START_PHASE_TITLE = 0x02;
    protected const int _EB_START_PHASE_EVENT = 0x03;
    protected const int _EB_START_PASSIVE = 0x04;

    private ProfileMonster _profBoss;
    private BossBattleEffect _bossBattleEffect;
    protected int _ebStartPhase;
    protected int _ebStartFrame;
    /// <summary>
    /// Set once _execStart has run; _cbWait re-enables the UI only after that.
    /// </summary>
    private bool _bExecStarted;
    /// <summary>
    /// Encounter name given to the creature manager in _start; filled in by _initializeCreature.
    /// </summary>
    protected string _winName = string.Empty;

    public EventBossBattle() : base()
    {
        _bossBattleEffect = null;
        _bWaitMeDestoryEnemy = true ;
        _bResumeFieldBgmDestoryEnemy = false ;
    }

    public override void release()
    {
        // The effect is released before the base so it is gone before the battle's own objects are
        // torn down.
        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.release();
        }
        _bossBattleEffect = null;

        base.release();
    }

    // ---------------------------------------
    // 制御
    // ---------------------------------------

    public override bool control()
    {
        // The boss effect is driven after the base control on every frame, whatever the current
        // step, until release clears it.
        bool bMenuOpend = base.control(); ;

        if (_bossBattleEffect != null)
        {
            _bossBattleEffect.control();
        }
        return bMenuOpend;
    }

    // ---------------------------------------
    // プロパティ
    // ---------------------------------------

    public override int m_processId
    {
        get
        {
            return 32;
        }
    }

    // ---------------------------------------
    // 着手
    // ---------------------------------------

    protected override bool _requestNetTaskBattleStart()
    {
        NetMediator.getInstance().request(new NetTaskEventBossBattleStart(_cbNetworkReceiveEventBossBattleStart));
        // Returns false because the battle start carries on only from the network callback, which
        // moves to STEP_LOADING.
        return false;
    }

    protected void _cbNetworkReceiveEventBossBattleStart(NetResult res)
    {
        // setupJourney fills m_profJourney from the response. _initialize and _initializeCreature
        // read its first area later, so STEP_LOADING is set only after this call.
        _battleParam.setupJourney(res.data);
        _setStep(STEP_LOADING);
    }

    protected override void _load()
    {
        base._load();

        // Resources for the boss effect and two sound effects are loaded with the battle, ready
        // for _changeEbStartTitle to create the effect.
        ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
        AsSoundManager.getInstance().loadSeResource(39, false);
        AsSoundManager.getInstance().loadSeResource(27, false);
    }

    protected override void _initialize()
    {
        base._initialize();

        // 敵取得
        var aArea = _battleParam.m_profJourney.m_aArea;
        // Picks the boss as the first monster with m_bBoss in the first group of the first area.
        // If none is flagged, the group's first monster is used, so _profBoss is set whenever the
        // group has at least one monster.
        var profArea = aArea[0] as ProfileJourneyArea;
        var profGroup = profArea.m_aGroup[0] as ProfileJourneyGroup;
        var aMonster = profGroup.m_aMonster;
        _profBoss = null;
        for (int i = 0; i < aMonster.Count; i++)
        {
            ProfileMonster prof = aMonster[i] as ProfileMonster;
            if (prof.m_bBoss == true)
            {
                _profBoss = prof;
                break;
            }
        }

        // ヌルでごめんなさい。
        if (_profBoss == null)
        {
            _profBoss = profGroup.m_aMonster[0] as ProfileMonster;
        }
    }

    // クリーチャーマネージャの初期化
    protected override void _initializeCreature()
    {
        base._initializeCreature();

        // Encounters in this battle are fixed to area 0.
        _encountAreaIdx = 0;

        // 敵取得
        var aArea = _battleParam.m_profJourney.m_aArea;
        var profArea = aArea[0] as ProfileJourneyArea;
        var profGroup = profArea.m_aGroup[0] as ProfileJourneyGroup;
        var aMonster = new ArrayList();

        // Every monster of the group is created as an enemy. _winName ends up as the nick of the
        // last monster in the list, and a group of two or more replaces it with a message from the
        // message table.
        foreach (ProfileMonster prof in profGroup.m_aMonster)
        {
            _winName = prof.m_nick;
            aMonster.Add(_creatureManager.createMonster(prof, 1, false));
        }
        // 複数種族のダンジョンボスなら
        if (profGroup.m_aMonster.Count > 1)
        {
            _winName = MessageManager.getInstance().getMessage(434);
        }

        // モンスターの座標設定
        _setupEnemyFormationPos(profGroup, aMonster);

        _creatureManager.m_aiManager.setConfigSearchCarriage(1, false);

        // デッドロケットは始動しない（当たるとむかつくだろう）
        _creatureManager.m_bDeadRocketEnable = false;
    }

    protected override void _start()
    {
        // 開始を出したい
        ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);

        // BGM
        AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmBattle, 1000);

        // メンバー設定系コマンドを禁止
        _formationCommand.setEnable(false);

        // スクロール停止
        _battleParam.StopScroll();

        // 馬車の演出開始
        _creatureManager.getCarriage().changeMotion(0);

        // モンスター名設定
        _creatureManager.m_encountName = _winName;

        // BG停止
        _bgManager.m_bDirect = true;
        // Keeps the current scale and sets the background offset to 256.
        _bgManager.setScaleAndOffset(_bgManager.m_scale, 256f);

        // AIの正しきセットアップは禁止。
        _creatureManager.bEnableAI = false;

        // 登場メッセージ
        _setEbStartPhase(_EB_START_PHASE_TITLE);
    }

    /// <summary>
    /// Stores the phase and runs its change handler only when the phase actually changes. Setting
    /// NONE runs no handler.
    /// </summary>
    protected void _setEbStartPhase(int phase)
    {
        if (_ebStartPhase != phase)
        {
            _ebStartPhase = phase;

            switch (_ebStartPhase)
            {
                case _EB_START_PHASE_TITLE: _changeEbStartTitle(); break;
                case _EB_START_PHASE_EVENT: _changeEbStartEvent(); break;
                case _EB_START_PASSIVE: _changeEbPassive(); break;
            }
        }
    }

    /// <summary>
    /// Called every frame of the start step; with phase NONE it does nothing.
    /// </summary>
    protected override void _controlStart()
    {
        switch (_ebStartPhase)
        {
            case _EB_START_PHASE_TITLE: _controlEbStartTitle(); break;
            case _EB_START_PHASE_EVENT: _controlEbStartEvent(); break;
            case _EB_START_PASSIVE: _controlEbPassive(); break;
        }
    }

    protected void _changeEbStartTitle()
    {
        _setUiEnable(false);

        _bEncount = true;
        // The effect is built for the boss's unique id. _cbWait and _calcBattleBgScaleOffset are
        // handed over as callbacks for the effect to call during its sequence.
        _bossBattleEffect = new BossBattleEffect(_profBoss.m_uniqId,
                                                 _creatureManager,
                                                 _directManager,
                                                 _cbWait,
                                                 _calcBattleBgScaleOffset);
        _bossBattleEffect.startEncount();
    }

    protected void _controlEbStartTitle()
    {
        // Polled every frame until the entrance effect reports its end; then the start phase
        // closes and the battle moves to STEP_EXEC.
        if (_bossBattleEffect.isEncountEnd() == true)
        {
            // ボス演出終わり
            _endEbPhase();
        }
    }

    protected void _changeEbStartEvent()
    {
        // Event mode is entered only when checkStart reports that the script started. Otherwise
        // the phase stays EVENT and the control handler finds no running script on its next tick.
        if (EventScriptManager.getInstance().checkStart(this._cbEndEventScriptCommon, 101, this._checkEventTriggerAlways, null) == true)
        {
            _setEventMode(true);
        }
    }

    protected void _controlEbStartEvent()
    {
        // Runs once no script is executing, which happens at once if none started. It adds the
        // omen tension, then either moves to PASSIVE, whose change handler ends the phase, or ends
        // the phase directly.
        if (EventScriptManager.getInstance().isExecute() == false)
        {
            // 予兆テンション追加計算
            _addPassiveEncountTension(0);

            if (_battleParam.m_bEnablePassiveSkill == true)
            {
                // パッシブスキル追加
                _setEbStartPhase(_EB_START_PASSIVE);
            }
            else
            {
                // ボス演出終わり
                _endEbPhase();
            }
        }
    }

    /// <summary>
    /// Called back by BossBattleEffect. Before _execStart has run the UI stays disabled; the parade
    /// rule view is lowered either way.
    /// </summary>
    private void _cbWait()
    {
        if (_bExecStarted == true)
        {
            _setUiEnable(true);
        }
        _paradeRuleView.down();
    }

    protected void _changeEbPassive()
    {
        _endEbPhase();
    }

    /// <summary>
    /// Empty, because _changeEbPassive ends the phase right away and the phase is back to NONE
    /// before any control tick.
    /// </summary>
    protected void _controlEbPassive()
    {

    }

    /// <summary>
    /// NONE is set first so _controlStart stops dispatching, then control passes to the exec step.
    /// </summary>
    protected void _endEbPhase()
    {
        _setEbStartPhase(_EB_START_PHASE_NONE);
        _setStep(STEP_EXEC);
    }

    protected override void _execStart()
    {
        _setUiShow(true);
        _setUiEnable(true);

        // そろそろ全体メニューが開けても良いだろう
        _setPauseAccept(true);

        _creatureManager.procGameStart();
        _bgManager.m_bDirect = false;

        _bEncount = true;
        _bBattle = true;

        _creatureManager.changeBattleMode();

        _bBgScaleOff = false;

        // Set last, after the UI is enabled, so later _cbWait calls from the effect may enable the
        // UI again.
        _bExecStarted = true;
    }

    protected override void _exec()
    {
        _checkEventBattleJourneyHomete();
        _controlDestroyEnemy();
    }

    protected override bool _checkPauseGameEnable()
    {
        // The pause game is allowed only while neither side, friends (0) nor enemies (1), is
        // wholly dead.
        var bEnable = (_creatureManager.isDeadMonsters(0) == false &&
                       _creatureManager.isDeadMonsters(1) == false);
        return bEnable;
    }

    protected override void _checkGameEnd()
    {
        // A result is decided only when the battle and encounter flags are both down and no enemy
        // destruction is in progress. _decideResultFlagJourney returns -1 when there is no result
        // yet, and the step then stays.
        bool bDeadMonster = this._isDoingDestroyEnemy();

        if (_bBattle == false && _bEncount == false && bDeadMonster == false)
        {
            int resultFlag = _decideResultFlagJourney(false);
            if (resultFlag != -1)
            {
                _battleParam.m_resultFlag = resultFlag;
                _setStep(STEP_GAME_END);
            }
        }
    }

    protected override void _changeGameEndSuccess()
    {
        _bossBattleEffect.startSuccess();
    }

    protected override void _controlGameEndSuccess()
    {
        // エフェクト処理が終わったら
        if (_bossBattleEffect.isStageOutEnd() == true)
        {
            _setStep(STEP_RESULT);
        }
    }

    protected override void _changeGameEndFailed()
    {
        // 次のステージボタンの有効化
        var bNextStageEnabled = _isBossKilled() == false &&
                                _creatureManager.isRetireMonsters(0) == false &&
                                _creatureManager.getCarriage().m_bDead == false;

        _bossBattleEffect.startFailed(_nextBtnMc, _nextWnd, bNextStageEnabled, _failedStatus);
    }

    protected override void _controlGameEndFailed()
    {
        // エフェクト処理が終わったら
        if (_bossBattleEffect.isStageOutEnd() == true)
        {
            _setStep(STEP_RESULT);
        }
    }

    protected override void _changeGameEndStageOut()
    {
        // Stage-out falls back to the base behaviour when no boss effect exists, and the control
        // handler below checks the same way.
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
            // エフェクト処理が終わったら
            if (_bossBattleEffect.isStageOutEnd() == true)
            {
                _setStep(STEP_RESULT);
            }
        }
        else
        {
            base._controlGameEndStageOut();
        }
    }

    // ---------------------------------------
    // 結果
    // ---------------------------------------

    protected override void _createResult()
    {
        // The result is built from the friendly side's creatures (side 0).
        _result = new EventBossResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
    }

    // ---------------------------------------
    // UI
    // ---------------------------------------

    protected override void _createUi()
    {
        base._createUi();
        // Escaping from the pause menu is forbidden, and a message from the message table is given
        // for it.
        _pauseMenu.setForbidEscape( true , MessageManager.getInstance().getMessage( 1376 ) ) ;
    }

    // ---------------------------------------
    // サーバー通信
    // ---------------------------------------

    protected override void _requesttNetTaskBattleEnd()
    {
        NetMediator.getInstance().request(new NetTaskEventBossBattleEnd(this._cbRecieveBattleEnd, _createSendParam()));
    }

    protected override void _cbRecieveBattleEnd(NetResult res)
    {
        base._cbRecieveBattleEnd(res);
    }

    /// <summary>
    /// Creates the group's monsters through encount, naming the encounter after the species of the
    /// first monster, then places them in formation. The group must hold at least one monster,
    /// since index 0 is read.
    /// </summary>
    protected void _createBossMonster(ProfileJourneyGroup group)
    {
        // モンスターループじゃねー
        var species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData((group.m_aMonster[0] as ProfileMonster).m_speciesId);
        var name = species.m_name;
        var aBattleMonster = _creatureManager.encount(group.m_aMonster, name, true);

        // モンスターの座標設定
        _setupEnemyFormationPos(group, aBattleMonster);
    }

    /// <summary>
    /// Always true for this battle. The boss entrance is tracked separately through
    /// _bossBattleEffect.isEncountEnd in the start phase.
    /// </summary>
    protected override bool isEncountEnd()
    {
        return true;
    }

    // 中ボス出現テキストパス
    protected string get_capMiddleBossNameSwfPath() { return "boss/CaptionMiddleBossName.swf"; }

    // 中ボス予兆テキストパス
    protected string get_capMiddleBossTitleSwfPath() { return "boss/CaptionMiddleBossTitle.swf"; }

    // ボス討伐テキストパス
    protected string get_capBossVictorySwfPath() { return "boss/CaptionBossVictory.swf"; }

    // ボス敗北テキストパス
    protected string get_capBossDefeatSwfPath() { return "boss/CaptionBossDefeat.swf"; }
}

/// <summary>
/// Result for this battle: identical to BattleResult, except that _playResultBgm is overridden to
/// play nothing.
/// </summary>
public class EventBossResult : BattleResult
{
    public EventBossResult(BattleParam battleParam, ArrayList aFriendMonster, pumpkin.display.Sprite backSp) : base(battleParam, aFriendMonster, backSp)
    { }

    public override void release()
    {
        base.release();
    }

    protected override void _playResultBgm()
    {
    }
}
