/**
 * BattleParadeBase.cs
 * バトル用パレード基底クラス
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a parade-style battle scene: resource loading, an entry sequence, a scrolling march that
/// spawns enemy encounters, battle start and end handling, a game-end presentation and the result
/// screen. The base class calls the overridden step hooks, and this class drives three separate
/// phase machines (start, game end, enemy destroyed). Each machine has a _setXxxPhase method that
/// runs a one-time change handler and a _controlXxx method that is called every frame. During
/// STEP_EXEC, _checkGameEnd sets m_resultFlag, where 0 means success, 1 failure and 2 retire, and
/// then enters STEP_GAME_END. There the end request is sent, and its callback builds the result
/// before STEP_RESULT and STEP_FADE_OUT. The flags _bBattle and _bEncount and the destroy-enemy
/// phase are shared state that hold off game-end detection, and event-script commands 200 to 245
/// are registered as callbacks that let scripts drive scroll, monsters, UI and stored values.
/// </summary>
public class BattleParadeBase : BattleBase
{
    //==========================================================
    /** キャプション. */
    protected const int ID_CAPTION_QUEST_FAILED = 0;
    protected const int ID_CAPTION_QUEST_RUNAWAY = 1;
    protected const int ID_CAPTION_WAVE_MESSAGE = 2;

    /** 陣形. */
    protected const int ID_BATTLE_FORMATION = 3;

    //==========================================================
    /** フェイズ：処理しない. */
    protected const int _START_PHASE_NONE = 0;
    /** フェイズ：会話イベント. */
    protected const int _START_PHASE_PRE_STAGE_IN = 2;
    /** フェイズ：ステージ開始. */
    protected const int _START_PHASE_STAGE_IN = 3;
    /** フェイズ：会話イベント. */
    protected const int _START_PHASE_EVENT = 5;

    //==========================================================
    /** フェイズ：処理しない. */
    protected const int _GAME_END_PHASE_NONE = 0;
    /** フェイズ：通信待ち. */
    protected const int _GAME_END_PHASE_NET_RESULT = 1;
    /** フェイズ：成功. */
    protected const int _GAME_END_PHASE_SUCCESS = 2;
    /** フェイズ：失敗. */
    protected const int _GAME_END_PHASE_FAILED = 3;
    /** フェイズ：撤退. */
    protected const int _GAME_END_PHASE_RETIRE = 4;
    /** フェイズ：次へ待ち. */
    protected const int _GAME_END_PHASE_STAGE_OUT = 5;

    //==========================================================
    /** 敵撃退フェイズ：処理しない */
    protected const int _DESTROY_ENEMY_PHASE_NONE = 0;
    /** 敵撃退フェイズ：比勝利ジングル */
    protected const int _DESTROY_ENEMY_PHASE_WIN_JINGLE = 1;
    /** 敵撃退フェイズ：レベルアップジングル */
    protected const int _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE = 2;
    /** 敵撃退フェイズ：指名手配完了表示 */
    protected const int _DESTROY_ENEMY_PHASE_WANTED_COMPLETE = 3;
    /** 敵撃退フェイズ：終了 */
    protected const int _DESTROY_ENEMY_PHASE_END = 4;
    /** 敵撃退フェイズ（名前で） */
    protected class DESTROY_ENEMY_PHASE
    {
        /// <summary>
        /// Gives the end phase a named alias; WAIT_END has the same value as
        /// _DESTROY_ENEMY_PHASE_END, which is 4.
        /// </summary>
        public const int WAIT_END = _DESTROY_ENEMY_PHASE_END;
    }

    /** 撃退ジングルの長さ */
    protected const float _DESTROY_ENEMY_WIN_JINGLE_SECOND = 1.0f;
    /** レベルアップジングルの長さ */
    protected const float _DESTROY_ENEMY_LEVELUP_JINGLE_SECOND = 1.5f;

    //==========================================================
    /** 陣形コマンド. */
    protected FormationCommand _formationCommand;
    /** チームスキルアイコン. */
    protected BattleTeamSkillIcon _teamSkillIcon;
    /** リザルト画面. */
    protected BattleResult _result;
    /** バトル中. */
    protected bool _bBattle;
    /** エンカウント演出中. */
    protected bool _bEncount;
    /** 現在のエンカウントエリア番号. */
    protected int _encountAreaIdx;
    /** スクリプトのパラメータ保存用 */
    protected Hashtable _oScriptValue;
    /** 待機用カウンタ. */
    protected int _countWait;
    /** 背景拡大オン. */
    protected bool _bBgChangeScale;
    /** エンカウント状態：特殊BGM. */
    protected Hashtable _hSpecialBattleBgmId;
    /** クエスト達成演出. */
    protected EffectBase _effectCapArrival;
    /** 移動中に発生した宝モンスターのプロファイル. */
    protected ProfileMonster _profTreasureMons;
    /** 移動中に発生した宝モンスターが出現した箱. */
    protected ItemFieldBox _treasureMonsFromBox;
    /** 敵が全滅したときのBGM待ち. */
    protected bool _bWaitMeDestoryEnemy;
    /** 敵が全滅したときに、フィールドBGMを再生するかどうか. */
    protected bool _bResumeFieldBgmDestoryEnemy;
    /** パレードルール表示. */
    protected BattleParadeRule _paradeRuleView;
    /** クエストの失敗理由. */
    protected BattleFailedCaption.FAIL_STATE _failedStatus;
    /** ニュース表示フラグ通知. */
    protected NewsEnableController _newsEnableController;

    /** ゲーム開始処理：フェイズ. */
    protected int _startPhase = _START_PHASE_NONE;
    /** ゲーム開始処理：フレーム数. */
    protected int _startFrame;
    /** ゲーム開始処理：キャプション制御フレーム. */
    protected int _captionWait;
    /** ゲーム開始処理：演出グラフィック. */
    protected EffectInStayOut _effectStartTitle;

    /** ゲーム終了処理：フェイズ. */
    protected int _gameEndPhase = _GAME_END_PHASE_NONE;
    /** ゲーム終了処理：フレーム数. */
    protected int _gameEndFrame;
    /** ゲーム終了処理：演出グラフィック. */
    protected EffectCaption _effectCaptionGameEnd;
    /** リザルト時のカーテン退場演出. */
    protected DirectQuestExit _directQuestExit;
    /** 特殊出現モンスター演出 */
    protected DirectAppearTransMonster _directAppearTransMonster;

    /** 敵撃破演出：フェイズ */
    protected int _destroyEnemyPhase = _DESTROY_ENEMY_PHASE_NONE;
    /** 敵撃破演出：基点時刻 */
    protected DateTime _destroyEnemyDate;

    /** クエスト開始演出までの待ちフレーム(int.MaxValueで無効). */
    private int _questStartEffectDelay = int.MaxValue;

    //==============================================================================================
    /// <summary>コンストラクタ</summary>
    public BattleParadeBase()
    {
        // Nothing is in battle or in an encounter at construction, so _checkGameEnd can evaluate
        // the result as soon as exec begins. _bBgScaleOff starts true and stays so until
        // _execStart clears it.
        _bBattle = false;
        _bEncount = false;
        _bBgScaleOff = true;
        _bBgChangeScale = true;
        _hSpecialBattleBgmId = new Hashtable();
        // By default, _changeDestroyEnemyEnd resumes the field's main BGM after each destroy-enemy
        // sequence; a subclass can clear this flag to keep the battle music playing.
        _bResumeFieldBgmDestoryEnemy = true;
        // Stays false until _cbRecieveBattleEnd runs. The stage-out phase and the resume-end step
        // wait on it before entering STEP_RESULT, and _cbBattleEnd saves resume data only while it
        // is still false.
        _bNetResultFinished = false;
        _newsEnableController = new NewsEnableController();
        // Resets the shared journey result when the scene is built, so that m_nextProcessId reads
        // a reset result until _cbRecieveBattleEnd replaces it with a new one filled from the
        // server response.
        ProfileSystem.m_profileJourneyResult.reset();
    }

    /// <summary>通信完了フラグ（失敗できない処理通信の終了フラグ）</summary>
    protected bool _bNetResultFinished
    {
        get;
        set;
    }

    //==============================================================================================
    /// <summary>キャプションURL</summary>
    /// <returns>取得SWF</returns>
    protected System.Collections.ArrayList _getNormalSwfPath()
    {
        // The order of this list is a contract: the ID_* constants index into it. For example,
        // _getNormalSwfPath()[ID_CAPTION_QUEST_RUNAWAY] yields "Caption/CaptionQuestRunAway.swf".
        // A new list is built on each call, so a caller that adds it to another list does not
        // share it with anyone.
        System.Collections.ArrayList aPathAry = new System.Collections.ArrayList(new string[]{
            "Caption/CaptionQuestFailed.swf",
            "Caption/CaptionQuestRunAway.swf",
            "Caption/CaptionWaveMessage.swf",
            "BattleFormation/BattleFormation.swf"
        });
        return aPathAry;
    }


    /// <summary>解放</summary>
    public override void release()
    {
        // Turns news back on during release, undoing the enableNews(false) from _stepGameEnd even
        // when the scene is torn down before the result screen enables it. Nulling the reference
        // keeps a second release from touching it.
        if (_newsEnableController != null)
        {
            _newsEnableController.enableNews(true);
            _newsEnableController = null;
        }

        if (_result != null)
        {
            _result.release();
            _result = null;
        }

        // _releaseUi also releases the team skill icon; because each path checks for null and then
        // nulls the field, whichever runs second does nothing.
        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.release();
            _teamSkillIcon = null;
        }

        // Both effects were handed to _effectManager through addEffect, so only the references are
        // dropped here, before the base release runs.
        _effectCapArrival = null;
        _effectStartTitle = null;

        base.release();
    }

    /// <summary>バトルに必要な共通情報を作成</summary>
    protected override void _createBattleParam()
    {
        base._createBattleParam();
    }

    /// <summary>現在のプロセスID</summary>
    public override int m_processId
    {
        get {
            return 7;
        }
    }

    /// <summary>次のプロセスID</summary>
    public override int m_nextProcessId
    {
        get {
            // Goes to process 10 only when the current journey result flags a scout and system
            // switch 5 is on; otherwise the base decides. The result read here is the one reset in
            // the constructor, or the one built from the server response after the end request
            // returns.
            bool bScout = ProfileSystem.m_profileJourneyResult.m_bScout;
            bool bScoutSystemSwitch = ProfileSystem.getInstance().isSystemSwitch(5);
            if (bScout && bScoutSystemSwitch)
            {
                return 10;
            }

            return base.m_nextProcessId;
        }
    }


    /** 操作. */
    public override bool control()
    {
        bool bRet = base.control();
        // Runs after the base frame update. The background scale offset is active while a battle
        // or an encounter is in progress, and _gameEnd clears _bBgChangeScale so that no further
        // scale change happens once the game ends.
        _controlBgScaleOffset(_bBattle || _bEncount, _bBgChangeScale);
        return bRet;
    }

    /** バトル開始通知. */
    protected override bool _requestNetTaskBattleStart()
    {
        // Returning false sends no battle-start request for a parade; in this class, the end
        // request from _requesttNetTaskBattleEnd is the only request sent.
        return false;
    }

    /// <summary>網通信完了のコールバック.</summary>
    protected virtual void _cbNetworkReceive(NetResult res)
    {
        // A completed network receive only moves the scene to STEP_LOADING, where the base goes on
        // to call _load.
        _setStep(STEP_LOADING);
    }

    /// <summary>ロードするべきデータを積む</summary>
    protected override void _load()
    {
        _bgLoad();

        // The result, gold and growth-popup resources are always queued. The field box, captions,
        // special-appearance directs, drops and team skill icon are added only outside tutorial
        // resource loading.
        ArrayList aArray = new ArrayList();
        aArray.AddRange(_getResultResource());
        aArray.AddRange(ItemGold2.getSwfPath());
        aArray.AddRange(BattleResultGrowPopup.getSwfPath());

        // チュートリアルバトル中はシーケンスを使用する為、読み込まない
        if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            aArray.AddRange(ItemFieldBox.getSwfPath());
            aArray.AddRange(_getNormalSwfPath());
            aArray.AddRange(DirectAppearTransMonster.getSwfPath());
            aArray.AddRange(DirectAppearTreasureMons.getSwfPath());
            aArray.Add(ItemDrop.getSwfPath());
            aArray.Add(TeamSkillIcon.SWF_RESOURCE_PATH);
        }
        // Loaded in every mode, because _createGameEndSuccessCaption builds the success caption
        // from this SWF.
        aArray.Add("Caption/CaptionParade.swf");

        // Queues everything collected above as one batch.
        ResourceManager.getInstance().loadArray(aArray);

        // 各SEロード
        AsSoundManager sndManager = AsSoundManager.getInstance();
        // Both the battle BGM and the main BGM are loaded up front, because _changeBattleBgm and
        // _changeDestroyEnemyEnd switch between them in the middle of the scene without another
        // load.
        sndManager.loadBgmResource(_battleParam.m_fieldInfo.m_bgmBattle);
        sndManager.loadBgmResource(_battleParam.m_fieldInfo.m_bgmMain);

        // チュートリアルバトル中はシーケンスを使用する為、読み込まない
        if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            // These sound effects are loaded only outside tutorial resource loading; the block
            // that follows is loaded in every mode.
            AsSoundManager.getInstance().loadSeResource(36, false);
            AsSoundManager.getInstance().loadSeResource(26, false);
            AsSoundManager.getInstance().loadSeResource(127, false);
            AsSoundManager.getInstance().loadSeResource(131, false);
            AsSoundManager.getInstance().loadSeResource(67, false);
            AsSoundManager.getInstance().loadSeResource(80, false);
            AsSoundManager.getInstance().loadSeResource(39, false);
            AsSoundManager.getInstance().loadSeResource(28, false);
            AsSoundManager.getInstance().loadSeResource(132, false);
            AsSoundManager.getInstance().loadSeResource(133, false);
            AsSoundManager.getInstance().loadSeResource(134, false);
            AsSoundManager.getInstance().loadSeResource(25, false);
            AsSoundManager.getInstance().loadSeResource(68, false);
        }

        // Loaded whether or not tutorial resource loading is active.
        AsSoundManager.getInstance().loadSeResource(65, false);
        AsSoundManager.getInstance().loadSeResource(141, false);
        AsSoundManager.getInstance().loadSeResource(38, false);
        AsSoundManager.getInstance().loadSeResource(78, false);
        AsSoundManager.getInstance().loadSeResource(53, false);
        AsSoundManager.getInstance().loadSeResource(27, false);
        AsSoundManager.getInstance().loadSeResource(35, false);
        AsSoundManager.getInstance().loadSeResource(138, false);
        AsSoundManager.getInstance().loadSeResource(30, false);
        AsSoundManager.getInstance().loadSeResource(49, false);
        AsSoundManager.getInstance().loadSeResource(32, false);
        AsSoundManager.getInstance().loadSeResource(31, false);
        AsSoundManager.getInstance().loadSeResource(118, false);

        // カーテン関連リソース.
        ResourceManager.getInstance().loadArray(CarriageBase.getRegistFileNameArray());


        // モンスターとスキル
        ArrayList aProfMonster = _battleParam.m_profJourney.getEncountAllProfMonsAry();
        // Monsters held in the journey's treasure box are added to the list, so their graphics and
        // skills are ready when _checkAppearTreasureMonster spawns one during the march. A null
        // box adds nothing.
        if (_battleParam.m_profJourney.m_treasureBox != null)
        {
            aProfMonster.AddRange(_battleParam.m_profJourney.m_treasureBox.m_aProfMons);
        }
        _loadMonsterAndSkill(aProfMonster);

        // チュートリアルバトル中はシーケンスを使用する為、読み込まない
        if (!ResourceManager.getInstance().m_bTutorialResourceLoad)
        {
            // The failure caption data is loaded only outside tutorial loading, the same as the
            // failure caption SWF in _getNormalSwfPath.
            ResourceManager.getInstance().load(BattleFailedCaption.m_xmlPath, null, null, false);
        }
    }

    /// <summary>リザルトIMGの追加</summary>
    /// <returns>リザルトSWFリスト</returns>
    protected ArrayList _getResultResource()
    {
        return BattleResultBase.getRegistFileNameArray();
    }

    /// <summary>初期化処理</summary>
    protected override void _initialize()
    {
        // The base initialisation runs first, because the creature and item managers that get
        // listeners below must exist by then.
        base._initialize();

        // イベント設定
        _creatureManager.addEventListener("BATEVENT_MONSTER_ITEM_DROP", _cbItemDrop);
        // The homete listener only sets m_bCheckHometeEvent; the matching script event is decided
        // later, in _checkEventBattleJourneyHomete during _exec.
        _creatureManager.addEventListener("BATEVENT_HOMETE", _cbHomete);

        // 宝発見イベント
        _itemManager.addEventListener("BATEVENT_APPEAR_TREASURE_MONSTER", _onAppearTreasureMonster);

        // 再開状態か？
        if (ProfileSystem.getInstance().m_battleResumData.isExistResumeData())
        {
            // 再開状態のロード
            ArrayList aMonster = _creatureManager.getCreatures(0);
            // When resume data exists, it is written back into the battle param, the player
            // monsters and the item manager. The returned index then moves the field manager to
            // that encounter, so the march continues from it.
            int iLoadIdx = ProfileSystem.getInstance().m_battleResumData.resumeData(_battleParam, aMonster, _itemManager);

            // 表示を進行しているようにする
            _fieldManager.setStartIdx(iLoadIdx);

            // 同座標調整
            aMonster.Add(_creatureManager.getCarriage());
            // The carriage is appended to the player monster list so that it is adjusted together
            // with the monsters when scroll objects are repositioned.
            _battleParam.m_bgManager.m_bgInfo.adjustScrollObject(aMonster, true);
        }

        ////////////////////////////////////////////////////////////
        // 進入直前イベント.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 100, _checkEventTriggerAlways))
        {
            // Event 100 is checked once, with a trigger that always passes, before any start
            // phase. If a script starts, event mode is turned on.
            _setEventMode(true);
        }
    }


    /// <summary>ゲーム開始処理</summary>
    protected override void _start()
    {
        _playMainBgm();

        // The formation command stays disabled through the entry sequence; _execStart turns it
        // back on through _setUiEnable(true).
        if (_formationCommand != null)
        {
            _formationCommand.setEnable(false);
        }

        // Scrolling stops during entry and starts again in _execStart.
        _battleParam.StopScroll();

        // When every encounter has already passed, as in a resumed parade, the start scene is
        // skipped and STEP_RESUME_END is used.
        if (!_fieldManager.isEncountEnd())
        {
            _setStartPhase(_START_PHASE_PRE_STAGE_IN);
        }
        else
        {
            _setStep(STEP_RESUME_END);
        }

        // 演出加速
        ASutil.GetMainBehaviour().accelerateFrame = ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
    }
    /// <summary>
    /// Overridable hook for the opening music; by default it resumes the field's main BGM.
    /// </summary>
    protected virtual void _playMainBgm()
    {
        AsSoundManager.getInstance().resumeBgm(_battleParam.m_fieldInfo.m_bgmMain, 0, false);
    }
    /// <summary>フェイズの設定</summary>
    protected void _setStartPhase(int phase)
    {
        // The change handler runs only when the phase really changes, so setting the current phase
        // again does nothing, and _START_PHASE_NONE has no handler. The field is assigned before
        // dispatch, so a handler that calls this method again, as _changeStartEvent does, sees the
        // new phase.
        if (_startPhase != phase)
        {
            _startPhase = phase;

            switch (_startPhase)
            {
            case _START_PHASE_PRE_STAGE_IN:
                _changeStartPreStageIn();
                break;

            case _START_PHASE_STAGE_IN:
                _changeStartStageIn();
                break;

            case _START_PHASE_EVENT:
                _changeStartEvent();
                break;
            }
        }
    }

    /// <summary>操作：通常</summary>
    protected override void _controlStart()
    {
        // Called every frame during the start step. _START_PHASE_NONE and any unknown value fall
        // through and do nothing.
        switch (_startPhase)
        {
        case _START_PHASE_PRE_STAGE_IN:
            _controlStartPreStageIn();
            break;

        case _START_PHASE_STAGE_IN:
            _controlStartStageIn();
            break;

        case _START_PHASE_EVENT:
            _controlStartEvent();
            break;
        }
    }

    /// <summary>フェイズ変更：会話イベント</summary>
    protected virtual void _changeStartPreStageIn()
    {
        // Resets the profile's resume type to 0 when the pre-stage-in phase is entered. The next
        // frame's control moves on to STAGE_IN.
        ProfileSystem.getInstance().m_resumeType = 0;
    }

    /// <summary>操作：会話イベント</summary>
    protected virtual void _controlStartPreStageIn()
    {
        // 次のフェイズへ
        _setStartPhase(_START_PHASE_STAGE_IN);
    }

    /// <summary>フェイズ変更：ステージ開始</summary>
    protected virtual void _changeStartStageIn()
    {
        ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);

        // キャラを進入状態にする
        _creatureManager.bEnableAI = false;

        // On a scrolling stage, the DirectQuestIn direct plays and the quest-start caption is
        // armed 15 control frames later. On a stop-scroll stage, the carriage and the player
        // monsters are set still and the delay stays at int.MaxValue, so no caption and no team
        // skill icon appear.
        if (!_battleParam.m_bgInfo.m_bStopScroll)
        {
            // 止まる時は止まる
            _directManager.addDirect(new DirectQuestIn(_creatureManager, 120));
            _questStartEffectDelay = 15;
        }
        else
        {
            // とにかく幕は止める
            _creatureManager.getCarriage().changeMotion(0);
            _creatureManager.setMotion(0, "stay");
        }

        // _captionWait counts down one per call, and _stageInCaptionEndWait fires once, on the
        // fifth call, when it reaches exactly 0. After that the counter goes negative and never
        // equals 0 again.
        _captionWait = 5;
    }

    /// <summary>操作：ステージ開始</summary>
    protected virtual void _controlStartStageIn()
    {
        // 戦闘セット後は、行動開始
        if (ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
        {
            // When armed at 15, the fifteenth call brings the delay to 0, the caption and the icon
            // are created, and the delay is parked at int.MaxValue. When it was never armed, the
            // decrement gives int.MaxValue - 1, which the <= 0 test rejects. The whole block runs
            // only while the saved encounter index is below the area count.
            _questStartEffectDelay--;
            if (_questStartEffectDelay != int.MaxValue && _questStartEffectDelay <= 0)
            {
                // チームスキルアイコン表示
                if (_battleParam.m_bTeamSkill || _battleParam.m_bSpTeamSkill)
                {
                    // The icon appears only when the normal or the special team skill flag is set.
                    // The quest-start caption's callback then calls reserveOut on the icon if it
                    // exists.
                    _teamSkillIcon = new BattleTeamSkillIcon(_priority.getPriorityMc(102), _battleParam.m_bTeamSkill, _battleParam.m_bSpTeamSkill);
                    _teamSkillIcon.startIn();
                }

                // 戦闘開始向け演出
                _effectStartTitle = new EffectCaptionQuestStart(_priority.getPriorityMc(113), new ZnCallback.DefaultCallback(() =>
                {
                    if (_teamSkillIcon != null)
                    {
                        _teamSkillIcon.reserveOut();
                    }
                }));
                _effectManager.addEffect(_effectStartTitle);
                // Parks the delay so that the caption is created only once per start sequence.
                _questStartEffectDelay = int.MaxValue;
            }
        }

        // 待ち時間終了
        _captionWait--;
        if (_captionWait == 0)
        {
            // Overridable hook that fires once, five frames into the stage-in phase; by default it
            // does nothing.
            _stageInCaptionEndWait();
        }

        // ステージ開始演出の終了
        if (!_directManager.isPlaying())
        {
            // 次のフェイズへ
            _setStartPhase(_START_PHASE_EVENT);
        }
    }

    /// <summary>ステージ開始のキャプションの終わり際</summary>
    protected virtual void _stageInCaptionEndWait()
    {
    }

    /// <summary>フェイズ変更：会話イベント</summary>
    protected virtual void _changeStartEvent()
    {
        // Event 101 is checked with a trigger that always passes. If no script is running
        // afterwards, because none started or it has already finished, exec begins in this same
        // call instead of waiting for the control phase.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 101, _checkEventTriggerAlways))
        {
            _setEventMode(true);
        }

        // 進入前にイベントを見終えて、行軍開始状態だった
        if (!EventScriptManager.getInstance().isExecute())
        {
            _setStartPhase(_START_PHASE_NONE);
            _setStep(STEP_EXEC);
        }
    }

    /// <summary>操作：会話イベント</summary>
    protected virtual void _controlStartEvent()
    {
        // 次のフェイズへ
        if (!EventScriptManager.getInstance().isExecute())
        {
            // Waits each frame until the entry script finishes, and then begins exec.
            _setStartPhase(_START_PHASE_NONE);
            _setStep(STEP_EXEC);
        }
    }



    /// <summary>ゲーム開始後、実行処理</summary>
    protected override void _execStart()
    {
        // 戦闘セット後は、行動開始
        if (ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
        {
            // 表示表示開始
            _setUiShow(true);

            // ポーズメニュー禁止解除
            _setUiEnable(true);
            // The UI is shown and pausing is allowed only while the saved encounter index is below
            // the area count.
            _setPauseAccept(true);
        }
        
        // Encounter tracking and the creatures' game start begin together. Scrolling starts next,
        // and new encounters can be triggered once setEnableEncount(true) has run.
        _fieldManager.startEncount();
        _creatureManager.procGameStart();

        _battleParam.StartScroll();

        _fieldManager.setEnableEncount(true);

        // Clears the flag that the constructor set, so the background scale offset applies from
        // now on.
        _bBgScaleOff = false;
    }

    /// <summary>戦闘の実行処理</summary>
    protected override void _exec()
    {
        // エンカウント
        _checkEventBattleJourneyScroll();
        // Per-frame order: scroll and homete event checks, the field encounter update, a possible
        // new encounter, a pending treasure monster spawn, direct cleanup and then the
        // destroy-enemy sequence. The script checks run before a new encounter is created in the
        // same frame.
        _checkEventBattleJourneyHomete();
        _fieldManager.controlEncount();

        // When the field reports an encounter, _newEncount spawns the group and sets _bEncount,
        // which holds off game-end detection until _cbBattleEnd clears it.
        if (_fieldManager.checkEncount())
        {
            _newEncount();
        }

        // 宝出現チェック
        _checkAppearTreasureMonster();

        // 演出管理
        _execDirectEncount();

        // 全滅BGM演出管理
        _controlDestroyEnemy();
    }
    /// <summary>演出の実行処理</summary>
    protected virtual void _execDirectEncount() {
        // Once the special-appearance direct has ended, the UI that _directEncountTransMonster
        // disabled is enabled again, and the direct is released and dropped, so this runs once per
        // appearance.
        if (_directAppearTransMonster != null && _directAppearTransMonster.isEnd()) {
            _setUiEnable(true);
            _directAppearTransMonster.release();
            _directAppearTransMonster = null;
        }
    }

    /// <summary>ゲーム終了処理判定</summary>
    /// <returns>true/ゲーム終了.</returns>
    protected override bool _checkPauseGameEnable()
    {
        // 死人なければポーズ可能
        return !_creatureManager.isDeadMonsters(0);
    }

    /// <summary>ゲーム終了処理判定</summary>
    protected override void _checkGameEnd()
    {
        // パレード終了状態の判定
        if (!_bBattle && !_bEncount && !_isDoingDestroyEnemy())
        {
            // The result is decided only when no battle, no encounter and no destroy-enemy
            // sequence is in progress, so the victory and level-up presentation finishes first. A
            // return of -1 leaves exec running for the next frame.
            int iEndFlag = _decideResultFlagJourney(true);
            if (iEndFlag != -1)
            {
                // The flag chosen here is later read by _changeGameEndNetResult to pick the
                // success, failure or retire phase, and it is also sent as questResult.
                _battleParam.m_resultFlag = iEndFlag;
                _setStep(STEP_GAME_END);
            }
        }
    }

    /// <summary>ボス殺害確認</summary>
    /// <returns>true/ボスを殺害済み.</returns>
    protected bool _isBossKilled()
    {
        // Scans the killed-monster list and returns true at the first boss; an empty list returns
        // false.
        foreach (ProfileMonster profMons in _battleParam.m_resultParam.getKillMonsterArray())
        {
            if (profMons.m_bBoss)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>ジャーニーのシーン終了判定</summary>
    /// <returns>勝利フラグ/敗北フラグ(-1ならそのまま)</returns>
    protected virtual int _decideResultFlagJourney(bool bCheckScroll)
    {
        // 敵撃退判定
        if (_creatureManager.isRetireMonsters(1) && !_creatureManager.isDeadMonsters(0))
        {
            // When every enemy has retired and no player monster is dead, success is returned only
            // if encounters are over and no ME is playing. Otherwise the checks below still run.
            // For example, if all enemies are retired but one player monster is dead, success is
            // skipped and annihilation is checked next.
            bool bSE = !AsSoundManager.getInstance().isPlayMe();
            if (isEncountEnd() && bSE)
            {
                return 0;
            }
        }

        // 全滅判定
        if (!_battleParam.m_bRevivalCheck && _creatureManager.isRetireMonsters(0))
        {
            // Annihilation counts as failure only when m_bRevivalCheck is off. The stored reason
            // is passed to the failure caption built in _changeGameEndFailed.
            _failedStatus = BattleFailedCaption.FAIL_STATE.ANNIHILATION;
            return 1;
        }
        // カーテン全滅判定
        if (_creatureManager.getCarriage().m_bDead)
        {
            // Checked after annihilation, so when both apply, the annihilation reason is kept.
            _failedStatus = BattleFailedCaption.FAIL_STATE.CARRIAGE_DAMEGED;
            return 1;
        }

        // スクロール終了判定
        if (_battleParam.isOverScroll())
        {
            // Scrolling past the end of the stage ends the parade as a success once none of the
            // earlier checks has returned.
            return 0;
        }

        // 条件不成立
        return -1;
    }

    /// <summary>イベント生成確認可能か</summary>
    /// <returns>true/確認可能.</returns>
    protected virtual bool isEncountEnd()
    {
        // Overridable test for whether encounters are over; by default the field manager decides.
        return _fieldManager.isEncountEnd();
    }

    //==============================================================================================
    // ゲーム終了処理
    /// <summary>撤退ボタンを押した</summary>
    private void _cbRetire()
    {
        // Retire is taken only in STEP_EXEC; presses in other steps are ignored.
        if (_phase == STEP_EXEC)
        {
            // Flag 2 makes _changeGameEndNetResult enter the retire phase.
            _battleParam.m_resultFlag = 2;
            _setStep(STEP_GAME_END);
        }
    }

    /// <summary>ゲーム終了.</summary>
    protected override void _gameEnd()
    {
        // Scrolling and the background scale change stop, and each player-side creature's skill
        // status offsets are cleared before the end request is built.
        _battleParam.StopScroll();
        _bBgChangeScale = false;

        // 行軍ステータス全てリセット
        foreach (BattleMonster creature in _creatureManager.getCreatures(0))
        {
            creature.clearSkillStatusOffset();
        }

        // Any non-zero flag, failure or retire, puts the carriage avatar into "lose" and turns off
        // its automatic return, so the pose holds through the end presentation.
        if (_battleParam.m_resultFlag != 0)
        {
            // クエスト失敗演出中は、プレイヤーキャラは敗北モーション
            _creatureManager.getCarriage().avaterMotion("lose", null);
            _creatureManager.getCarriage().m_bAvaterAutoMotionReturn = false;
        }

        // Entering NET_RESULT sends the end request and at once moves to a flag-specific phase
        // without waiting for the reply; _bNetResultFinished is checked only later, in the
        // stage-out phase.
        _setGameEndPhase(_GAME_END_PHASE_NET_RESULT);
    }

    /// <summary>フェイズの設定</summary>
    protected void _setGameEndPhase(int phase)
    {
        // Same change-only guard as the start phases. The phase is assigned before dispatch, so a
        // handler that sets the next phase from inside, as the NET_RESULT handler does, nests
        // safely.
        if (_gameEndPhase != phase)
        {
            _gameEndPhase = phase;

            switch (_gameEndPhase)
            {
            case _GAME_END_PHASE_NET_RESULT:
                _changeGameEndNetResult();
                break;

            case _GAME_END_PHASE_SUCCESS:
                _changeGameEndSuccess();
                break;

            case _GAME_END_PHASE_FAILED:
                _changeGameEndFailed();
                break;

            case _GAME_END_PHASE_RETIRE:
                _changeGameEndRetire();
                break;

            case _GAME_END_PHASE_STAGE_OUT:
                _changeGameEndStageOut();
                break;
            }
        }
    }

    /// <summary>操作：通常</summary>
    protected override void _controlGameEnd()
    {
        // Called every frame during the game-end step. NONE and unknown values do nothing.
        switch (_gameEndPhase)
        {
        case _GAME_END_PHASE_NET_RESULT:
            _controlGameEndNetResult();
            break;

        case _GAME_END_PHASE_SUCCESS:
            _controlGameEndSuccess();
            break;

        case _GAME_END_PHASE_FAILED:
            _controlGameEndFailed();
            break;

        case _GAME_END_PHASE_RETIRE:
            _controlGameEndRetire();
            break;

        case _GAME_END_PHASE_STAGE_OUT:
            _controlGameEndStageOut();
            break;
        }
    }

    /// <summary>フェイズ変更：通信待ち</summary>
    protected virtual void _changeGameEndNetResult()
    {
        // The request is sent before the phase switch. A result flag other than 0, 1 or 2 leaves
        // the phase at NET_RESULT, whose control does nothing, so the scene stays there.
        _requesttNetTaskBattleEnd();

        switch (_battleParam.m_resultFlag)
        {
        default:
            break;

        case 0:
            _setGameEndPhase(_GAME_END_PHASE_SUCCESS);
            break;

        case 1:
            _setGameEndPhase(_GAME_END_PHASE_FAILED);
            break;

        case 2:
            _setGameEndPhase(_GAME_END_PHASE_RETIRE);
            break;
        }
    }

    /// <summary>操作：通信待ち</summary>
    protected virtual void _controlGameEndNetResult()
    {
    }

    /// <summary>通信送信</summary>
    protected virtual void _requesttNetTaskBattleEnd()
    {
        // Builds the payload from _createSendParam and registers _cbRecieveBattleEnd as the
        // callback. This is used by both the normal game end and the resume end.
        NetMediator.getInstance().request(
                                new NetTaskJourneyEnd(
                                    _cbRecieveBattleEnd,
                                    _createSendParam())
                                );
    }

    /** バトル終了通信の結果を受け取る */
    protected virtual void _cbRecieveBattleEnd(NetResult res)
    {
        // 通信終了フラグの設定
        _bNetResultFinished = true;

        // profile取得
        ProfileSystem.m_profileJourneyResult = new ProfileJourneyResult();
        // A new result profile replaces the shared one and is filled from the response. Its items
        // go to the inventory, and the offline resume data is cleared because the server now holds
        // the result.
        ProfileSystem.m_profileJourneyResult.setProfile(res.data);
        ProfileSystem.m_profileJourneyResult.addItemInventory();
        ProfileSystem.getInstance().m_battleResumData.clear();
        // Expects res.data to hold a "userData" Hashtable with a "gold" entry; the user's gold is
        // overwritten with that value.
        ProfileSystem.m_profileUser.m_gold = AScomp.toInt((res.data["userData"] as Hashtable)["gold"]);

        // リザルト構築
        _createResult();
    }

    /// <summary>ネットにゲーム終了を送信するパラメータ作成</summary>
    protected virtual Hashtable _createSendParam()
    {
        // Collects the result to send: the result flag, items used, gold, per-monster status, kill
        // counts, item effects, the last encounter index, collected item ids, treasure count,
        // frame average and damage, heal, action and drag totals.
        Hashtable hSend = new Hashtable();

        // Holds the same 0, 1 or 2 flag that chose the end phase.
        hSend["questResult"] = _battleParam.m_resultFlag;                             // リザルト数値
        hSend["aUseItem"] = _battleParam.m_resultParam.m_aUseItem;                       // 使用したアイテム
        hSend["gold"] = _battleParam.m_resultParam.m_gold;		                    // 取得ゴールド
        hSend["aMonsBattleResult"] = _createMonsBattleResultAry();               // モンスターのリザルトステータス
        hSend["aMonsKillInfo"] = _battleParam.m_resultParam.getNetMonsKillInfoAry();     // モンスターの撃破数
        hSend["aItemEffect"] = _battleParam.m_resultParam.getNetCourceItemEffectAry();   // 使用効果をリザルトへ何かに使う情報
        hSend["encountIdx"] = _battleParam.m_resultParam.m_encountIdx;		    // エンカウント番号
        // Only the unique id of each collected item is sent, in collection order.
        hSend["aItem"] = new ArrayList();                                               // 得たアイテム
        foreach (ItemInfo itemInfo in _battleParam.m_resultParam.m_aItemList)
        {
            ((ArrayList)hSend["aItem"]).Add(itemInfo.m_uniqueId);
        }
        hSend["numTreature"] = _battleParam.m_resultParam.m_aFieldTreasureBox.Count;
        hSend["average"] = _battleParam.m_fps;
        DamageInfo maxDamageInfo = _battleParam.m_maxDamageInfo;
        // The "damage" key is left out entirely when no maximum damage record exists.
        if (maxDamageInfo != null)
        {
            hSend["damage"] = maxDamageInfo.getDamageInfoHashData();                         // 戦闘に使わないメタ情報
        }
        hSend["sumDamage"] = _battleParam.m_damageSum;
        hSend["sumHeal"] = _battleParam.m_healSum;
        hSend["sumAction"] = _battleParam.m_actionSum;
        hSend["sumDrag"] = _battleParam.m_dragSum;
        return hSend;
    }

    /// <summary>ネットに送信するモンスターのリザルトパラメータ作成</summary>
    /// <returns>作成したデータ</returns>
    protected virtual ArrayList _createMonsBattleResultAry()
    {
        // Only player-side creatures that are not friends are reported, one Hashtable each.
        ArrayList aData = new ArrayList();
        foreach (BattleMonster creature in _creatureManager.getCreatures(0))
        {
            if (!creature.m_bFriend)
            {
                ProfileMonster profMons = creature.m_profMons;

                Hashtable hMonster = new Hashtable();
                hMonster["id"] = profMons.m_uniqId;
                hMonster["bDead"] = profMons.m_bDead;
                // A creature at 0 HP is reported dead and is also marked dead in its profile, even
                // if the profile said alive.
                if (creature.m_hp == 0)
                {
                    hMonster["bDead"] = true;
                    profMons.m_bDead = true;
                }

                hMonster["HP"] = creature.m_hp;
                hMonster["MP"] = creature.m_mp;
                hMonster["praise"] = creature.m_numPraise;
                hMonster["numKill"] = creature.m_status.m_kill;
                hMonster["strategy"] = profMons.m_strategy;

                // The original formation position is converted with AScomp.toInt and joined onto
                // an empty string, so both coordinates are sent as strings.
                AsPoint formpos = creature.getOriginalFormationPos();
                hMonster["formationX"] = "" + AScomp.toInt(formpos.x);
                hMonster["formationY"] = "" + AScomp.toInt(formpos.y);

                hMonster["skillPermit"] = new Hashtable
                {
                    { "id", profMons.m_uniqId },
                    { "aSkillIdx", new ArrayList() },
                    { "aPermit", new ArrayList() }
                };

                // Clone でコピー
                ArrayList aMonsterSkill = profMons.m_aMonsSkill.Clone() as ArrayList;
                ArrayList aPermitSkill = profMons.m_aPermitSkill.Clone() as ArrayList;
                // The loop follows the skill count, so aSkillIdx becomes 0..n-1 and aPermit holds
                // the permission read by ASutil.GetArray at each index. For example, with three
                // skills, aSkillIdx is [0, 1, 2].
                for (int skillCount = 0; skillCount < aMonsterSkill.Count; skillCount++)
                {
                    ((ArrayList)((Hashtable)hMonster["skillPermit"])["aSkillIdx"]).Add(skillCount);
                    ((ArrayList)((Hashtable)hMonster["skillPermit"])["aPermit"]).Add(AScomp.toBoolean(ASutil.GetArray(aPermitSkill, skillCount)));
                }

                // bEnemy is true when memoryCheck is non-zero or m_bEnCh is set, and "sub" carries
                // the memoryCheck value itself.
                hMonster["bEnemy"] = (profMons.memoryCheck() != 0 || profMons.m_bEnCh);
                hMonster["sub"] = profMons.memoryCheck();

                aData.Add(hMonster);
            }
        }

        return aData;
    }

    /// <summary>クエスト達成演出グラフィックの作成</summary>
    protected virtual void _createGameEndSuccessCaption()
    {
        // Builds the success caption from CaptionParade.swf on priority layer 113, at position
        // (512, 288) with -1 as the last argument, and hands it to the effect manager.
        _effectCapArrival = new EffectCaption(
            ResourceManager.getInstance().createResource(
                "questSuccessMc",
                "Caption/CaptionParade.swf"
            ),
            _priority.getPriorityMc(113),
            new AsPoint(512, 288),
            -1
        );

        _effectManager.addEffect(_effectCapArrival);
    }

    /// <summary>フェイズ変更：成功</summary>
    protected virtual void _changeGameEndSuccess()
    {
        // Plays ME 1 and shows the success caption. The frame counter starts the 90-frame wait
        // that _controlGameEndSuccess measures.
        AsSoundManager.getInstance().playMe(1, 1.0f, false, false);
        _createGameEndSuccessCaption();

        _gameEndFrame = 0;

        // When entered from _changeGameEndNetResult, the flag is 0. A scrolling stage gets
        // DirectQuestOut; a stop-scroll stage gets DirectQuestOutStop, and the carriage and player
        // monsters are set still.
        if (_battleParam.m_resultFlag == 0)
        {
            if (!_battleParam.m_bgInfo.m_bStopScroll)
            {
                // 止まる時は止まる
                _directManager.addDirect(new DirectQuestOut(_creatureManager, _bgManager));
            }
            else
            {
                // とにかく幕は止める
                _directManager.addDirect(new DirectQuestOutStop(_creatureManager, _bgManager));
                _creatureManager.getCarriage().changeMotion(0);
                _creatureManager.setMotion(0, "stay");
            }
        }

        // Records on the user profile that the parade succeeded.
        ProfileSystem.m_profileUser.m_bParadeSuccess = true;
    }

    /// <summary>操作：成功</summary>
    protected virtual void _controlGameEndSuccess()
    {
        // Adds the frames elapsed on each call and compares with >=, so a jump past 90 still ends
        // the wait and moves to stage-out.
        _gameEndFrame += ASutil.GetProgressFrame();
        if (_gameEndFrame >= 90)
        {
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }
    }

    /// <summary>フェイズ変更：失敗</summary>
    protected virtual void _changeGameEndFailed()
    {
        // Plays ME 0. The failure caption is created stopped and hidden, and it appears only after
        // Config.QUEST_FAILED_WAIT frames in _controlGameEndFailed.
        AsSoundManager.getInstance().playMe(0, 1.0f, true, false);

        _effectCaptionGameEnd = new BattleFailedCaption(
            ResourceManager.getInstance().createResource(
                "QuestFailedMc",
                (string)_getNormalSwfPath()[ID_CAPTION_QUEST_FAILED]),
            _priority.getPriorityMc(113),
            new AsPoint(512, 288),
            -1
            , _failedStatus
        );
        _effectCaptionGameEnd.stop();
        _effectCaptionGameEnd.visible(false);

        _gameEndFrame = 0;
    }

    /// <summary>操作：失敗</summary>
    protected virtual void _controlGameEndFailed()
    {
        // _gameEndFrame is also a state marker here. While it is 0 or more, frames are counted;
        // once the next window is open, it is -1 and this block is skipped. Sequence: wait
        // QUEST_FAILED_WAIT frames, show the caption, wait for the ME to end, open the button
        // window, play the caption out on a press, then go to stage-out when the caption requests
        // release.
        if (_gameEndFrame >= 0)
        {
            if (_gameEndFrame < Config.QUEST_FAILED_WAIT)
            {
                _gameEndFrame += ASutil.GetProgressFrame();
                if (_gameEndFrame >= Config.QUEST_FAILED_WAIT)
                {
                    // 再生開始
                    _effectCaptionGameEnd.play();
                    _effectCaptionGameEnd.visible(true);
                }
            }

            // The window opens only when the wait has passed and no ME is playing, so the player
            // cannot move on while the failure jingle is still sounding.
            if (_gameEndFrame >= Config.QUEST_FAILED_WAIT && !AsSoundManager.getInstance().isPlayMe())
            {
                // The single button comes from the "AnimBtn" child of _nextBtnMc.
                ArrayList aBtnClipInfo = new ArrayList { new BtnClipInfo(0, _nextBtnMc.getChildByName("AnimBtn") as pumpkin.display.MovieClip, null) };
                _nextWnd.Open(aBtnClipInfo, new InOutWnd.CallbackFunc((InOutWnd wnd) =>
                {
                    // 幕閉め
		            _effectCaptionGameEnd.playOut();
		            wnd.Close(null);
                }));
                // Set to -1 so that the window is opened only once.
                _gameEndFrame = -1;
            }
        }

        // The window is controlled on every frame, including after it opens, so it can react to
        // the button press.
        _nextWnd.Control();

        // タッチ待ち後にキャプション消えいて終了
        if (_effectCaptionGameEnd.m_bRequestRelease)
        {
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }
    }

    /// <summary>フェイズ変更：撤退</summary>
    protected virtual void _changeGameEndRetire()
    {
        // Retire uses the same ME as failure and shows the run-away caption at the screen centre.
        // The caption loops until _controlGameEndRetire plays it out.
        AsSoundManager.getInstance().playMe(0, 1.0f, true, false);

        // capture
        pumpkin.display.Sprite spr = _priority.getPriorityMc(113);
        _effectCaptionGameEnd = new EffectCaption(
            ResourceManager.getInstance().createResource(
                "QuestRunAwayMc",
                (string)_getNormalSwfPath()[ID_CAPTION_QUEST_RUNAWAY]),
            spr,
            Config.SCREEN_CENTER_POS,
            -1
        );
        _effectCaptionGameEnd.setLoopFlag(true);

        // Calls exitChild on the direct manager as the retire phase begins.
        _directManager.exitChild();
    }

    /// <summary>操作：撤退</summary>
    protected virtual void _controlGameEndRetire()
    {
        // The looping caption plays out once the ME has finished and looping is still enabled.
        // When it requests release, the phase moves to stage-out.
        if (!AsSoundManager.getInstance().isPlayMe() && _effectCaptionGameEnd.isLoopEnable())
        {
            _effectCaptionGameEnd.playOut();
        }

        if (_effectCaptionGameEnd.m_bRequestRelease)
        {
            _setGameEndPhase(_GAME_END_PHASE_STAGE_OUT);
        }
    }


    /// <summary>フェイズ変更：ステージアウト</summary>
    protected virtual void _changeGameEndStageOut()
    {
        // Only failure or retire adds the failure exit direct; the success phase already added its
        // own exit direct.
        if (_battleParam.m_resultFlag != 0)
        {
            // 失敗演出
            _directManager.addDirect(new DirectQuestOutFailue(_creatureManager));
        }
    }

    /// <summary>操作：ステージアウト</summary>
    protected virtual void _controlGameEndStageOut()
    {
        // 通信が終わったらリザルトへ移行
        if (_bNetResultFinished)
        {
            // Stage-out waits only for the network result, not for the directs. The phase is reset
            // to NONE before the result step begins.
            _setGameEndPhase(_GAME_END_PHASE_NONE);
            _setStep(STEP_RESULT);
        }
    }

    //==============================================================================================
    // 巻戻リ処理
    /// <summary>巻戻リ後にゲーム終了処理</summary>
    protected override void _stepResumeEnd()
    {
        // Used when a resumed parade has already passed every encounter. The end request is sent
        // at once from the restored state, without the game-end presentation.
        _requesttNetTaskBattleEnd();
    }

    /// <summary>操作.</summary>
    protected override void _controlResumeEnd()
    {
        // 通信が終わったらリザルトへ移行
        if (_bNetResultFinished)
        {
            // After the response arrives, the screen wipes in and the result step begins.
            ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
            _setStep(STEP_RESULT);
        }
    }

    //==============================================================================================
    // リザルト処理
    /// <summary>リザルト開始処理</summary>
    protected override void _stepResult()
    {
        // Worked example for the FPS value: if _fps is 20, 1000 / 20 gives 50 after the floor; if
        // _fps is 16, 62.5 floors to 62.
        base._stepResult();

        // FPS記録
        _battleParam.m_fps = AScomp.toInt(Mathf.Floor(1000f / AScomp.toFloat(_fps)));

        // ログ無効化
        _logDisp.reset();

        // アイテムクリア
        _itemManager.clearItem();

        // _result is built in _cbRecieveBattleEnd. Both paths in this class that set STEP_RESULT
        // wait for _bNetResultFinished, which is set in that callback just before _createResult.
        addChild(_result);
        _result.Start();

        // Only a successful result starts the exit direct; failure and retire go to the result
        // screen without it.
        _resultDirect();
    }

    /// <summary>リザルト構築</summary>
    protected virtual void _createResult()
    {
        // The result screen is built from the battle param, the player-side creatures and the
        // captured result.
        _result = new BattleResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
    }

    /// <summary>リザルト演出開始</summary>
    protected void _resultDirect()
    {
        // The exit direct continues scrolling only on stages that are not stop-scroll.
        // _controlResultDirect then waits for it to end.
        if (_battleParam.m_resultFlag == 0)
        {
            _directQuestExit = new DirectQuestExit(_creatureManager, !_battleParam.m_bgInfo.m_bStopScroll);
            _directManager.addDirect(_directQuestExit);
        }
    }

    /// <summary>リザルト演出操作</summary>
    protected void _controlResultDirect()
    {
        // When the exit direct ends, the display objects of creatures, field objects and items are
        // taken off their parents, and depth drawing is turned off. Nulling the direct makes this
        // run once.
        if (_directQuestExit != null && _directQuestExit.isEnd())
        {
            // 表示リストからライフIMGを除去
            // フィールドも
            ArrayList aIDepthObjectList = _creatureManager.getCreatureList();
            aIDepthObjectList.AddRange(_aFieldObject);
            aIDepthObjectList.AddRange(_itemManager.getItemList());
            for (int iCountIdx = 0; iCountIdx < aIDepthObjectList.Count; iCountIdx++)
            {
                // Every entry is expected to be an IDepthObject; an object with no display clip or
                // no parent is skipped.
                IDepthObject depthObj = aIDepthObjectList[iCountIdx] as IDepthObject;
                pumpkin.display.DisplayObjectContainer cObject = depthObj.getMc();
                if (cObject != null && cObject.parent != null)
                {
                    cObject.parent.removeChild(cObject);
                }
            }

            // 奥行き描画無効化
            _battleParam.m_depthField.dispObject(false);

            _directQuestExit = null;

            _directManager.stopAll();
        }
    }


    /// <summary>リザルト操作</summary>
    protected override void _controlResult()
    {
        // リザルト演出
        _controlResultDirect();

        // ニュース表示フラグ通知
        if (_result.m_bDisplayNews)
        {
            // News is enabled once the result reports that it is showing news; this repeats each
            // frame while the flag is set.
            _newsEnableController.enableNews(true);
        }

        // When the result screen reports it is finished, the process moves on to STEP_FADE_OUT.
        if (!_result.Control())
        {
            _setStep(STEP_FADE_OUT);
        }
    }


    //==============================================================================================
    /// <summary>内部クラスの初期化</summary>
    protected override void _initializeCreature()
    {
        // The carriage is created and registered first, and its damage event is wired to
        // _cbDamageCarriage, before the party monsters are placed around it.
        CreatureCarriage creatureCarriage = new CreatureCarriage(_creatureManager);
        _creatureManager.addCreature(creatureCarriage, false);
        creatureCarriage.addEventListener("BATEVENT_CARRIAGE_DAMAGE",
            _cbDamageCarriage);

        // Only monsters flagged as carriage party members are created on the player side. After
        // that, their tactical formation is reset.
        foreach (ProfileMonster profMonster in m_aMonsterList)
        {
            if (profMonster.m_bCarriageParty)
            {
                _creatureManager.createMonster(profMonster, 0, false);
            }
        }

        _creatureManager.resetPlayerMonsterTacticalFormation(true, false);

        // 再開状態でないなら
        if (!ProfileSystem.getInstance().m_battleResumData.isExistResumeData())
        {
            // Treasure boxes are placed along the stage's scroll length only on a fresh start; on
            // a resume, the item manager state comes from the resume data instead.
            _itemManager.createFieldTreasureBox(
                _battleParam.m_profJourney.m_treasureBox,
                AScomp.toInt(_battleParam.m_bgInfo.m_scrollLength)
            );
        }
    }

    /// <summary>クエスト成功演出終了</summary>
    protected override void _stepDone()
    {
        base._stepDone();
    }


    /// <summary>ドロップ期待通知</summary>
    public void _cbItemDrop(pumpkin.events.CEvent evt)
    {
        // The drop point uses the x of the monster's bottom position and the y of its global
        // position, converted to layer space. The radius is 80% of the collision width, so a width
        // of 100 scatters drops within 80.
        BattleEvent battleEvt = evt as BattleEvent;
        BattleMonster cMonster = battleEvt.param as BattleMonster;

        // ドロップ座標設定
        AsPoint dropPos = new AsPoint(
            cMonster.m_bottomGlobalPos.x,
            cMonster.m_globalPos.y
        );
        dropPos = cMonster.globalToLayer(dropPos);

        // ドロップ半径設定
        float fRadius = cMonster.m_collisionGlobalRect.width * 0.8f;

        // アイテムドロップ
        _itemManager.addDropItemMonster(cMonster.m_profMons, dropPos, fRadius);
    }
    /// <summary>ほめる通知</summary>
    public void _cbHomete(pumpkin.events.CEvent evt)
    {
        // Only raises the flag; _checkEventBattleJourneyHomete reads it in the next _exec and
        // clears it if no script starts.
        _battleParam.m_bCheckHometeEvent = true;
    }

    /// <summary>
    /// Only records the pending treasure monster; the spawn itself happens later in _exec, through
    /// _checkAppearTreasureMonster.
    /// </summary>
    protected void _onAppearTreasureMonster(pumpkin.events.CEvent evt) {
        BattleEvent battleEvt = evt as BattleEvent;
        ProfileMonster profMons = battleEvt.param as ProfileMonster;
        ItemFieldBox itemBox = battleEvt.paramSub as ItemFieldBox;
        // Both the monster profile and the source box must be present; otherwise the event is
        // ignored and any earlier pending pair is kept.
        if (profMons != null && itemBox != null) {
            _profTreasureMons = profMons;
            _treasureMonsFromBox = itemBox;
        }
    }
    protected void _checkAppearTreasureMonster() {
        if (_profTreasureMons != null && _treasureMonsFromBox != null) {
            // While input is disabled or the pause menu is open, the spawn is put off, and the
            // pending pair stays for a later frame.
            if (!InputManager.getInstance().isEnable(0)) {
                // 入力停止中
                return;
            }
            if (_pauseMenu.m_bPauseMenu) {
                // メニュー開いてる
                return;
            }

            // The monster appears at the box's position, and the box is released so that it can no
            // longer be touched.
            _profTreasureMons.m_formationPos = _treasureMonsFromBox.m_pos;   // 登場座標

            _treasureMonsFromBox.requestReleaseBox();       // タッチ禁止

            ArrayList aProfMons = new ArrayList { _profTreasureMons };
            string encountName = _decideEncountName(aProfMons);
            // Spawns through the same encounter path as normal groups, but with false as the last
            // argument, whereas _newEncount passes true.
            _creatureManager.encount(aProfMons, encountName, false);

            // Dragging is ended and the cursor is given to the new monster before its appearance
            // direct and sound effect start; if the monster is not found, these are skipped.
            BattleMonster bmons = _creatureManager.getMonster(_profTreasureMons.m_uniqId);
            if (bmons != null) {
                _creatureManager.endDrag();
                bmons.eatCursor();
                _directManager.addDirect(new DirectAppearTreasureMons(_battleParam, _creatureManager, bmons));
                AsSoundManager.getInstance().playSe(36, 1.0f, 2);
            }
            // Scrolling stops here whether or not the stage is stop-scroll, unlike _newEncount.
            _scrollBattleStop();

            // If no encounter is in progress yet, the encounter sound plays and the battle BGM
            // starts with index -1, which skips the special-BGM lookup. _bEncount is set so that
            // game-end detection waits.
            if (!_bEncount) {
                AsSoundManager.getInstance().playSe(27, 1.0f, 2);
                _changeBattleBgm(-1);
                _bEncount = true;
            }

            // Clearing both references ensures that each recorded appearance spawns once.
            _profTreasureMons = null;
            _treasureMonsFromBox = null;
        }
    }

    /// <summary>カーテンへのダメージイベント/param=BattleMonster,paramSub=乗っていたキャラの位置[0:左/1:中/2:右].</summary>
    public void _cbDamageCarriage(pumpkin.events.CEvent evt)
    {
        BattleEvent battleEvt = evt as BattleEvent;

        // 操作禁止設定
        if (AScomp.toInt(battleEvt.paramSub) == 0)
        {
            // UI input is disabled only when the damaged rider sat at position 0.
            _setUiEnable(false);
        }

        // The damage direct receives the attacking monster and the rider position from the event.
        _directManager.addDirect(new DirectDamageCarriage(_creatureManager, battleEvt.param as BattleMonster, AScomp.toInt(battleEvt.paramSub)));
    }

    /// <summary>フォーメーションコマンドのコールバック.</summary>
    private void _cbUpdateCommand(int command)
    {
        // Forwards the formation command's value to _creatureManager.dash.
        _creatureManager.dash(command);
    }

    /// <summary>新規のエンカウント生成</summary>
    protected void _newEncount()
    {
        ProfileJourneyGroup profGroup = _fieldManager.getEncountGroup();

        // エンカウント番号設定
        _encountAreaIdx = _fieldManager.m_encountAreaIdx;
        // The encounter index is recorded in the result param, so the end request reports the last
        // encounter reached.
        _battleParam.m_resultParam.m_encountIdx = _encountAreaIdx;

        // 敵を作る
        ArrayList aProfMons = profGroup.m_aMonster.Clone() as ArrayList;
        // The cloned monster list is named and passed to encount, which returns the battle
        // monsters that are then positioned.
        string encountName = _decideEncountName(aProfMons);
        ArrayList aBattleMonster = _creatureManager.encount(aProfMons, encountName, true);

        // 戦闘参加モンスターに配置位置を設定
        _setupEnemyFormationPos(profGroup, aBattleMonster);

        // 演出
        _checkDirectEncount(profGroup, aBattleMonster, encountName);

        // スクロール停止
        if (_bgManager.m_bgInfo.m_bStopScroll)
        {
            _scrollBattleStop();
        }

        AsSoundManager.getInstance().playSe(27, 1.0f, 2);

        // BGM設定
        _changeBattleBgm(_encountAreaIdx);

        // Advances the field to the next encounter after the BGM switch. Setting _bEncount then
        // holds off game-end detection until the battle ends.
        _fieldManager.setNextEncount();

        _bEncount = true;

        // The index here is 0-based, while scripts match it 1-based, through encountAreaIdx + 1 in
        // _checkEventBattleJourneyEncount.
        _checkEventBattleJourneyEncount(_encountAreaIdx);
        _addPassiveEncountTension(0);
    }
    /// <summary>エンカウント演出チェック</summary>
    protected virtual void _checkDirectEncount(
        ProfileJourneyGroup profileGroup,
        ArrayList aEnemy,
        string encountName
    ) {
        // 特変する敵はいるかチェック
        bool found = false;
        // Only the first monster flagged m_bTrans is used. Any such monster switches the whole
        // encounter to the special-appearance direct.
        BattleMonster transMonster = null;
        foreach (BattleMonster monster in aEnemy) {
            if (monster.m_profMons.m_bTrans) {
                transMonster = monster;
                found = true;
                break;
            }
        }

        ArrayList aProfMons = profileGroup.m_aMonster.Clone() as ArrayList;
        if (found) {
            _directEncountTransMonster(aProfMons, encountName, transMonster);
        } else {
            _directEncountNormal(aProfMons, encountName);
        }
    }
    /// <summary>イベント演出生成の通常版</summary>
    protected string _directEncountNormal(ArrayList aProfMons, string encountName) {
        // Message 437 is formatted with the encounter name.
        string encountMessage = Printf.printf(
            MessageManager.getInstance().getMessage(437),
            encountName);

        // The encounter number is 1-based. For example, index 2 of a 5-area journey passes 3 and 5
        // to message 438, and the formatted text is converted to full-width.
        int encountNum = _fieldManager.m_encountAreaIdx + 1;
        int totalNum = _battleParam.m_profJourney.m_aArea.Count;
        string distance = ZnUtils.str2zenkaku(Printf.printf(
            MessageManager.getInstance().getMessage(438),
            encountNum, totalNum));

        _directManager.addDirect(new DirectParadeEncount(_battleParam, _creatureManager,
            encountMessage, distance));
        // The message is returned, but _checkDirectEncount does not use the value.
        return encountMessage;
    }
    /// <summary>特変モンスター登場の通達画面生成</summary>
    protected string _directEncountTransMonster(
        ArrayList aProfMons,
        string encountName,
        BattleMonster transMonster
    ) {
        // UI input stays disabled until _execDirectEncount sees this direct end and releases it.
        _setUiEnable(false);
        string encountMessage = Printf.printf(
            MessageManager.getInstance().getMessage(437),
            encountName);

        _directAppearTransMonster = new DirectAppearTransMonster(_battleParam, _creatureManager, transMonster);
        _directManager.addDirect(_directAppearTransMonster);
        return encountMessage;
    }
    /// <summary>ゲリラ演出生成</summary>
    protected string _directEncountOutBreak(ArrayList aProfMons, string encountName) {
        // Uses message 439. The outbreak direct receives the profile list, and scrolling stops
        // right after the sound effect.
        string encountMessage = Printf.printf(
            MessageManager.getInstance().getMessage(439), encountName);

        _directManager.addDirect(new DirectQuestOutBreak(_creatureManager, aProfMons, encountMessage));

        AsSoundManager.getInstance().playSe(36, 1.0f, 2);
        _scrollBattleStop();
        return encountMessage;
    }

    /// <summary>モンスターに配置位置を設定</summary>
    protected void _setupEnemyFormationPos(ProfileJourneyGroup profGroup, ArrayList aMonster)
    {
        // The group's call and split monster lists are stored in inherited fields for the current
        // encounter.
        _aCallMonster = profGroup.m_aCallMons;
        _aSplitMonster = profGroup.m_aSplitMons;

        // Holds a collision rectangle for each new monster, converted into the game sprite's local
        // space and keyed by unique id. It is passed on to the random layout.
        Hashtable registedShadowList = new Hashtable();
        foreach (BattleMonster creature in aMonster)
        {
            registedShadowList[creature.m_uniqId] = new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(creature.m_collisionGlobalRect, _battleParam.m_sprGame));
        }

        ArrayList aPos = null;

        // 配置パラメータ
        // 0-5/0:乱雑/1:横列/2:縦列/3:傾斜列(左上がり)/4:傾斜列(左下がり)/5:箱
        // 6-14/カスタム陣形配置
        switch (profGroup.m_encountFormation)
        {
        // Layouts 0 to 5 are computed, and 6 to 14 come from named pattern clips. Note that case 4
        // passes true to _decideEnemyPosTilt and case 3 passes false. Any unlisted value falls
        // back to the random layout.
        case 0:  aPos = _decideEnemyPosRandom(profGroup, aMonster, registedShadowList);    break;
        case 1:  aPos = _decideEnemyPosHorizontal(profGroup);                              break;
        case 2:  aPos = _decideEnemyPosVertical(profGroup);                                break;
        case 4:  aPos = _decideEnemyPosTilt(profGroup, true);                              break;
        case 3:  aPos = _decideEnemyPosTilt(profGroup, false);                             break;
        case 5:  aPos = _decideEnemyPosBox(profGroup);                                     break;
        case 6:  aPos = _decideEnemyPosResource(profGroup, "FormationSlimeMc");            break;
        case 7:  aPos = _decideEnemyPosResource(profGroup, "FormationCircleMc");           break;
        case 8:  aPos = _decideEnemyPosResource(profGroup, "FormationCrossMc");            break;
        case 9:  aPos = _decideEnemyPosResource(profGroup, "FormationArrowMc");            break;
        case 10: aPos = _decideEnemyPosResource(profGroup, "FormationDiamondMc");          break;
        case 11: aPos = _decideEnemyPosResource(profGroup, "FormationHeartMc");            break;
        case 12: aPos = _decideEnemyPosResource(profGroup, "FormationSquareMc");           break;
        case 13: aPos = _decideEnemyPosResource(profGroup, "FormationVortexMc");           break;
        case 14: aPos = _decideEnemyPosResource(profGroup, "FormationWaveMc");             break;
        // 敵の特殊登場フォーメーション化中心
        case 15:
            // Layout 15 maps each monster's own stored formation position through a rectangle that
            // starts at x 1024 with width -1024, and at y 317 with height 195.
            aPos = new ArrayList();
            pumpkin.geom.Rectangle localRect = new pumpkin.geom.Rectangle();
            localRect.x = 1024;
            localRect.y = 317;
            localRect.width = -1024;
            localRect.height = 195;
            for (int entranceIdx = 0; entranceIdx < aMonster.Count; entranceIdx++)
            {
                BattleMonster entranceMonster = aMonster[entranceIdx] as BattleMonster;
                AsPoint resultA = ProfileMonster.mapFormationPos(entranceMonster.m_profMons.m_formationPos.clone(), localRect);
                aPos.Add(resultA);
            }
            break;
        default: aPos = _decideEnemyPosRandom(profGroup, aMonster, registedShadowList);    break;
        }
       
        // Expects at least one position per battle monster. The horizontal, vertical, tilt, box
        // and pattern layouts are sized by the group's profile count, and the pattern layout also
        // relies on each pattern clip existing.
        for (int count = 0; count < aMonster.Count; count++)
        {
            BattleMonster monster = aMonster[count] as BattleMonster;

            AsPoint posFormation = (aPos[count] as AsPoint).clone();
            // Layout x is shifted by the current scroll position, while y is kept. For example, a
            // layout x of 1124 at scroll 500 gives a formation x of 1624.
            monster.m_profMons.m_formationPos = new AsPoint(posFormation.x + _battleParam.m_bgInfo.m_scrollPos, posFormation.y);

            // 一番背景後ろに設定する.
            monster.resetFormationPos(false, 1.0f);
            // The monster is placed at its formation position and given one full update and draw
            // at once, so its state matches the new position before the next frame.
            monster.m_pos = monster.m_formationPos;
            monster.controlPre();
            monster.control();
            monster.controlEmission();
            monster.controlAft();
            monster.draw();
        }
    }

    /// <summary>エンカウントエリアに応じたBGM再生を行う</summary>
    protected void _changeBattleBgm(int encountAreaIdx)
    {
        // Starts from the field's battle BGM. A special id set by command 224 replaces it for that
        // 0-based area, and an index of -1 skips the lookup.
        int bgmId = _battleParam.m_fieldInfo.m_bgmBattle;

        if (encountAreaIdx != -1)
        {
            object btlBgmId = _hSpecialBattleBgmId[encountAreaIdx];
            if (btlBgmId != null)
            {
                bgmId = AScomp.toInt(btlBgmId);
            }
        }

        AsSoundManager asSoundMng = AsSoundManager.getInstance();
        // The main BGM's position is recorded only when it is playing, so resumeBgm in
        // _changeDestroyEnemyEnd can continue it. The battle BGM is then started with 1000 as the
        // second argument.
        if (asSoundMng.isPlayBgm(_battleParam.m_fieldInfo.m_bgmMain))
        {
            asSoundMng.recordResumeBgm();
        }

        asSoundMng.playBgm(bgmId, 1000);
    }

    /// <summary>ローカルY座標の算出</summary>
    protected ArrayList _calcLocalRangeY(ProfileJourneyGroup profileGroup)
    {
        // Maps global y 317 and 512 into layer 101's local space and interpolates the group's
        // m_yMin and m_yMax fractions. For example, with no transform, yMin 0.2 and yMax 0.6 give
        // 356 and 434.
        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);

        float top = (new AsPoint(spr.globalToLocal(
            new AsPoint(0f, 317f).v)).y);
        float bottom = (new AsPoint(spr.globalToLocal(
            new AsPoint(0f, 512f).v)).y);

        float y1 = top + profileGroup.m_yMin * (bottom - top);
        float y2 = top + profileGroup.m_yMax * (bottom - top);

        return new ArrayList { y1, y2 };
    }

    //----------------------------------------------------------------------------------------------
    /// <summary>モンスター配置(乱雑)</summary>
    protected ArrayList _decideEnemyPosRandom(
        ProfileJourneyGroup profileGroup,
        ArrayList aMonster,
        Hashtable shadowList
    ) {
        ArrayList aPos = new ArrayList();

        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);
        // Global x 1024 is mapped into layer 101 and moved 100 further right; every computed
        // layout starts from this spawn x.
        AsPoint right = new AsPoint(spr.globalToLocal(
            new AsPoint(1024f, 317f).v));
        right.x += 100;

        // Monsters are split into columns of four. For example, six monsters give column 0 with
        // four and column 1 with the remaining two, which the leftover branch places.
        int lineNum = 0;

        int groupNum = aMonster.Count;
        ArrayList aList = new ArrayList();
        for (int count = 0; count < groupNum; count++)
        {
            aList.Add(aMonster[count]);

            if (aList.Count == 4)
            {
                aPos.AddRange(_decideEnemyPosRandomSub(aList, lineNum, right.x));
                aList.Clear();
                lineNum++;
            }
        }

        if (aList.Count > 0)
        {
            aPos.AddRange(_decideEnemyPosRandomSub(aList, lineNum, right.x));
        }

        return aPos;
    }

    /// <summary>モンスター配置(乱雑=>参加数に応じて縦配置変化させる)</summary>
    protected ArrayList _decideEnemyPosRandomSub(ArrayList aForm, int lineNum, float right)
    {
        ArrayList aPos = new ArrayList();
        float top = 317f;
        float step;

        // With four monsters, the band from 317 to 512 is split into 3 steps of 65, giving y 317,
        // 382, 447 and 512. With fewer, it is split into count + 1 gaps starting one step down, so
        // two monsters give 382 and 447.
        if (aForm.Count >= 4)
        {
            step = 195f / AScomp.toFloat(aForm.Count - 1);
        }
        else
        {
            step = 195f / AScomp.toFloat(aForm.Count + 1);
            top += step;
        }

        for (int count = 0; count < aForm.Count; count++)
        {
            AsPoint pos = new AsPoint(right, top);
            // x grows 128 per column and 12 per slot, plus 48 on odd slots. For example, slot 3 in
            // column 1 is offset 128 + 36 + 48 = 212.
            pos.x += 128 * lineNum + 12 * (count % 4);
            if ((count & 1) == 1) { pos.x += 48; }

            aPos.Add(pos);

            top += step;
        }

        return aPos;
    }

    /// <summary>モンスター配置(横列)</summary>
    protected ArrayList _decideEnemyPosHorizontal(ProfileJourneyGroup profileGroup)
    {
        ArrayList aPos = new ArrayList();

        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);
        AsPoint right = new AsPoint(
            spr.globalToLocal(
                new AsPoint(1024f, 317f).v));
        right.x += 100;

        ArrayList local_range = _calcLocalRangeY(profileGroup);
        float top = AScomp.toFloat(local_range[0]);
        float bottom = AScomp.toFloat(local_range[1]);

        // A single random y inside the group's range is shared by the whole row, and each monster
        // sits 128 further right than the one before.
        right.y = top + UnityEngine.Random.value * (bottom - top);

        int line = 0;
        int groupNum = profileGroup.m_aMonster.Count;
        for (int count = 0; count < groupNum; count++)
        {
            AsPoint pos = right.clone();
            pos.x += 128 * (line);

            line++;

            aPos.Add(pos);
        }

        return aPos;
    }

    /// <summary>モンスター配置(縦列)</summary>
    protected ArrayList _decideEnemyPosVertical(ProfileJourneyGroup profileGroup)
    {
        ArrayList aPos = new ArrayList();

        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);
        AsPoint right = new AsPoint(spr.globalToLocal(
            new AsPoint(1024f, 317f).v));
        right.x += 100;

        ArrayList local_range = _calcLocalRangeY(profileGroup);
        float top = AScomp.toFloat(local_range[0]), bottom = AScomp.toFloat(local_range[1]);

        int groupNum = profileGroup.m_aMonster.Count;
        for (int count = 0; count < groupNum; count++)
        {
            AsPoint pos = new AsPoint();
            pos.x = right.x;
            pos.y = top;

            if ((count & 1) == 1)
            {
                pos.x += 48;
            }

            // Monsters are spread evenly from top to bottom, and odd indexes are pushed 48 right.
            // A single monster stays at the top, because the division needs at least two.
            if (groupNum > 1)
            {
                pos.y = top + AScomp.toFloat(count) / AScomp.toFloat(groupNum - 1) * (bottom - top);
            }

            aPos.Add(pos);
        }

        return aPos;
    }

    /// <summary>モンスター配置(傾斜)</summary>
    protected ArrayList _decideEnemyPosTilt(ProfileJourneyGroup profileGroup, bool bLeftDown)
    {
        ArrayList aPos = new ArrayList();

        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);
        AsPoint right = new AsPoint(spr.globalToLocal(
            new AsPoint(1024f, 317f).v));
        right.x += 100;

        ArrayList local_range = _calcLocalRangeY(profileGroup);
        float top = AScomp.toFloat(local_range[0]), bottom = AScomp.toFloat(local_range[1]);

        int groupNum = profileGroup.m_aMonster.Count;
        // y is spread as in the vertical layout. With bLeftDown, columns count down from n - 1, so
        // for three monsters the x offsets are +256, +128 and 0 from top to bottom; otherwise they
        // are 0, +128 and +256.
        int line = bLeftDown ? (groupNum - 1) : 0;
        for (int count = 0; count < groupNum; count++)
        {
            AsPoint pos = new AsPoint();
            pos.x = right.x;
            pos.y = top;

            if (groupNum > 1)
            {
                pos.y = top + AScomp.toFloat(count) / AScomp.toFloat(groupNum - 1) * (bottom - top);
            }

            pos.x += 128 * line;

            if (bLeftDown)
            {
                line--;
            }
            else
            {
                line++;
            }

            aPos.Add(pos);
        }

        return aPos;
    }

    /// <summary>モンスター配置(箱)</summary>
    protected ArrayList _decideEnemyPosBox(ProfileJourneyGroup profileGroup)
    {
        ArrayList aPos = new ArrayList();

        pumpkin.display.Sprite spr = _priority.getPriorityMc(101);
        AsPoint right = new AsPoint(spr.globalToLocal(
            new AsPoint(1024f, 317f).v));
        right.x += 100;

        ArrayList local_range = _calcLocalRangeY(profileGroup);
        float top = AScomp.toFloat(local_range[0]), bottom = AScomp.toFloat(local_range[1]);

        int groupNum = profileGroup.m_aMonster.Count;

        // 何列か調べる
        int count;
        ProfileMonster profMons;
        // Counts runs of consecutive equal species ids, one column per run. For example, species
        // A, A, B, B, B give [2, 3], while A, B, A would give three columns of one.
        ArrayList aCnt = new ArrayList();
        int nowId = -1;
        for (count = 0; count < groupNum; count++)
        {
            profMons = profileGroup.m_aMonster[count] as ProfileMonster;
            if (nowId != profMons.m_speciesId)
            {
                nowId = profMons.m_speciesId;
                aCnt.Add(1);
            }
            else
            {
                aCnt[aCnt.Count - 1] = (AScomp.toInt(aCnt[aCnt.Count - 1]) + 1);
            }
        }

        float range = bottom - top;

        int cntId = 0;
        int line = 0;
        for (count = 0; count < groupNum; count++)
        {
            profMons = profileGroup.m_aMonster[count] as ProfileMonster;

            AsPoint pos = new AsPoint();
            // Each run forms its own column, 128 apart, with a 12 offset per slot. Its y values
            // sit at the centres of equal slices: in a three-monster column with a range of 195,
            // they are top + 32.5, 97.5 and 162.5.
            pos.x = right.x + AScomp.toFloat(line) * 128 + AScomp.toFloat(cntId) * 12;
            pos.y = top + ((AScomp.toFloat(cntId) + 0.5f) * (range / AScomp.toFloat(aCnt[line])));

            if ((count & 1) == 1) { pos.x += 48; }

            aPos.Add(pos);

            cntId++;
            if (cntId >= AScomp.toInt(aCnt[line]))
            {
                cntId = 0;
                line++;
            }
        }

        return aPos;
    }

    /// <summary>モンスター配置(パターン配置用リソース)</summary>
    protected ArrayList _decideEnemyPosResource(ProfileJourneyGroup profileGroup, string tactName)
    {
        pumpkin.display.Sprite priority = _priority.getPriorityMc(101);
        pumpkin.display.MovieClip tactMc = ResourceManager.getInstance().createResource(tactName, (string)_getNormalSwfPath()[ID_BATTLE_FORMATION]);

        // Pattern clips named "n1", "n2" and so on are read in order up to the group size. The min
        // values start at 9999 and the max at 0, so the first point found sets them.
        float minX = 9999f;
        float maxY = 0f;
        float minY = 9999f;
        ArrayList aPos = new ArrayList();

        int num = 1;
        int groupNum = profileGroup.m_aMonster.Count;
        for (int count = 0; count < groupNum; count++)
        {
            // A missing clip adds no position but still advances the name counter.
            pumpkin.display.MovieClip pattern = tactMc.getChildByName("n" + num) as pumpkin.display.MovieClip;
            if (pattern != null)
            {
                AsPoint pos = new AsPoint();
                pos.x = pattern.x;
                pos.y = pattern.y;

                // minY ends as the smallest y, maxY as the largest y, and minX as the smallest
                // x of the pattern. These normalise the shape to its own top-left corner.
                if (pos.y < minY)
                {
                    minY = pos.y;
                }
                if (pos.y > maxY)
                {
                    maxY = pos.y;
                }
                if (pos.x < minX)
                {
                    minX = pos.x;
                }

                aPos.Add(pos);
            }
            num++;
        }

        float scaleY = maxY - minY;

        AsPoint right = new AsPoint(priority.globalToLocal(
            new AsPoint(1024f, 317f).v));
        right.x += 100;
        // Moving by -minX puts the leftmost pattern point at the same spawn x as the other
        // layouts.
        right.x -= minX;

        // Each pattern point is moved to the spawn x, and its y is fitted into the band from 317
        // to 512.
        int roop = profileGroup.m_aMonster.Count;
        for (int count = 0; count < roop; count++)
        {
            AsPoint pos = aPos[count] as AsPoint;
            pos.x += right.x;

            // A pattern no taller than 195 keeps its shape, with its top at 317. A taller one is
            // scaled: with minY 10 and maxY 400, a point at 205 maps to 97.5 + 317 = 414.5.
            if ((maxY - minY) <= 195)
            {
                pos.y = pos.y - minY + 317f;
            }
            else
            {
                pos.y = (((pos.y - minY) / scaleY) * 195 + 317f);
            }
        }
        return aPos;
    }

    //----------------------------------------------------------------------------------------------
    /// <summary>戦闘開始.</summary>
    protected override void _cbBattleStart()
    {
        // At battle start, the carriage stops, its avatar takes the "pose" motion and returns to
        // that label, and scrolling halts.
        base._cbBattleStart();
        _creatureManager.getCarriage().changeMotion(0);
        _creatureManager.getCarriage().avaterMotion("pose", null);
        _creatureManager.getCarriage().setEndFrameGotoLabel("pose");

        _battleParam.StopScroll();

        // 戦闘中、可視範囲基準にはしない
        _creatureManager.enableFormationLimit(false);
        // fStopDist becomes the largest x among living enemies, starting from 0. The solid offset
        // is that value minus 341.33334; for example, a farthest enemy at 1500 gives 1158.67.
        float fStopDist = 0.0f;
        foreach (BattleMonster eCreature in _creatureManager.getAliveMonsters(1))
        {
            if (eCreature.m_posX > fStopDist)
            {
                fStopDist = eCreature.m_posX;
            }
        }
        _battleParam.m_bgManager.enableSolidOffset(true, fStopDist - 341.33334f);
        // Marks the battle as in progress, which holds off game-end detection and drives the
        // background scale offset until _cbBattleEnd clears it.
        _bBattle = true;
    }

    /// <summary>戦闘終了.</summary>
    /// <param name="status">ステータス</param>
    protected override void _cbBattleEnd(int status)
    {
        base._cbBattleEnd(status);

        // Undoes the battle-start changes: the background offsets return, the solid offset is
        // turned off and the formation limit is turned back on.
        _bgManager.returnOffset();
        _bgManager.enableSolidOffset(false, 0);

        _creatureManager.enableFormationLimit(true);

        // Remaining treasure is cleared once the field reports that encounters are over.
        if (_fieldManager.isEncountEnd())
        {
            _itemManager.clearTreasure();
        }

        // Both flags are cleared here, so _checkGameEnd can act once any destroy-enemy sequence
        // started below has finished.
        _bBattle = false;
        _bEncount = false;

        // Only status 1 starts the destroy-enemy sequence, with the defeated group's name taken
        // from this encounter's kill info; statuses 0 and 2 add nothing more.
        switch (status)
        {
        case 1:
            // バトル終了時：新規にキルしたモンスターを表示
            ArrayList aKillInfoList = _battleParam.m_aNowEncountMonsKillInfo;
            ArrayList aKilledProfMons = _monsKillInfoEncod(aKillInfoList);
            string encountName = _decideEncountName(aKilledProfMons);
            _creatureManager.m_encountName = encountName;

            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WIN_JINGLE);
            break;

        case 0:
        case 2:
            break;
        }

        // 通信までオフライン領域に記録
        if (!_bNetResultFinished)
        {
            // Until the end request has returned, each battle end saves the encounter index,
            // battle param, player creatures and items, so an interrupted parade can resume.
            ProfileSystem.getInstance().m_battleResumData.save(_fieldManager.m_encountAreaIdx, _battleParam, _creatureManager.getCreatures(0), _itemManager);
        }
    }

    //==============================================================================================
    /// <summary>敵撃破演出中か</summary>
    /// <returns>true/中.</returns>
    protected bool _isDoingDestroyEnemy()
    {
        // A non-NONE phase holds off game-end detection in _checkGameEnd.
        return !(_destroyEnemyPhase == _DESTROY_ENEMY_PHASE_NONE);
    }

    /// <summary>フェイズの設定</summary>
    protected void _setDestroyEnemyPhase(int phase)
    {
        // Follows the same change-only pattern. A handler may set the next phase from inside; for
        // example, the level-up handler can move to WANTED_COMPLETE, which moves to END, which
        // sets NONE, all in one call.
        if (_destroyEnemyPhase != phase)
        {
            _destroyEnemyPhase = phase;

            switch (_destroyEnemyPhase)
            {
            case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
                _changeDestroyEnemyWinJingle();
                break;

            case _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE:
                _changeDestroyEnemyLevelupJingle();
                break;

            case _DESTROY_ENEMY_PHASE_WANTED_COMPLETE:
                _changeDestroyEnemyWantedComplete();
                break;

            case _DESTROY_ENEMY_PHASE_END:
                _changeDestroyEnemyEnd();
                break;
            }
        }
    }

    /// <summary>操作：通常</summary>
    protected void _controlDestroyEnemy()
    {
        // While the menu pause is active, the sequence does not advance. Its timers use wall-clock
        // time, so they keep running during the pause.
        if (_battleParam.m_bMenuPause)
        {
            return;
        }

        switch (_destroyEnemyPhase)
        {
        case _DESTROY_ENEMY_PHASE_WIN_JINGLE:
            _controlDestroyEnemyWinJingle();
            break;

        case _DESTROY_ENEMY_PHASE_LEVELUP_JINGLE:
            _controlDestroyEnemyLevelupJingle();
            break;

        case _DESTROY_ENEMY_PHASE_WANTED_COMPLETE:
            _controlDestroyEnemyWantedComplete();
            break;

        case _DESTROY_ENEMY_PHASE_END:
            _controlDestroyEnemyEnd();
            break;
        }
    }

    /// <summary>フェイズ変更：勝利ジングル</summary>
    protected virtual void _changeDestroyEnemyWinJingle()
    {
        // Taking boxes is blocked, ME 13 plays, and the encounter's experience, quest check and
        // win count are applied. The timestamp then starts the wait measured in
        // _controlDestroyEnemyWinJingle.
        _battleParam.m_bEnableTakeBox = false;
        AsSoundManager.getInstance().playMe(13, 1.0f, true, false);
        _creatureManager.addExpNowEncount();
        _destroyCheckQuest();
        _battleParam.winOneEncount();

        // The time base is DateTime.Now rather than frames, so the one-second wait does not change
        // with frame acceleration.
        _destroyEnemyDate = DateTime.Now;

        // パレード立ち止まって待機
        foreach (BattleMonster bm in _creatureManager.getCreatures(0))
        {
            bm.m_bMarchStopStay = true;
        }
    }
    /// <summary>勝手にチェック</summary>
    protected virtual void _destroyCheckQuest() {
    }

    /// <summary>操作：勝利ジングル</summary>
    protected virtual void _controlDestroyEnemyWinJingle()
    {
        // The win phase may end in two ways. One is when no ME wait is flagged, nobody levelled up
        // this encounter and more than 1.0 second has passed; the other is when the ME has
        // stopped. Either way, the enemies must also have retired. With a level-up, only the end
        // of the ME counts.
        bool bIsRetire = false;
        if (!_bWaitMeDestoryEnemy)
        {
            bool bTimerStop = !_creatureManager.m_bLevelupNowEncount;
            if (bTimerStop)
            {
                double elapsedMs = (DateTime.Now - _destroyEnemyDate).TotalMilliseconds;

                if (elapsedMs > _DESTROY_ENEMY_WIN_JINGLE_SECOND * 1000.0)
                {
                    bIsRetire = true;
                }
            }
        }

        if (!AsSoundManager.getInstance().isPlayMe())
        {
            bIsRetire = true;
        }

        // Enemy monsters are released and the level-up phase begins only once the enemies report
        // that they have retired; otherwise the check repeats next frame.
        if (bIsRetire && _creatureManager.isEnemyRetire())
        {
            _creatureManager.requestReleaseEnemyMonster();
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_LEVELUP_JINGLE);
        }
    }

    /// <summary>フェイズ変更：レベルアップジングル</summary>
    protected virtual void _changeDestroyEnemyLevelupJingle()
    {
        // If nobody levelled up, the phase moves straight on to WANTED_COMPLETE, which chains to
        // END within the same call.
        bool bHasLevelup = _creatureManager.dispLevelupNowEncount();
        if (bHasLevelup)
        {
            AsSoundManager.getInstance().playMe(10, 1.0f, false, false);
            _destroyEnemyDate = DateTime.Now;
        }
        else
        {
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WANTED_COMPLETE);
            return;
        }
    }

    /// <summary>操作：レベルアップジングル</summary>
    protected virtual void _controlDestroyEnemyLevelupJingle()
    {
        // レベルアップエフェクトが再生中か
        bool bExistPlayingLevelupEffect = false;
        // The phase waits while any player-side creature still shows an EffectLevelup or the
        // level-up ME is playing.
        foreach (BattleMonster mons in _creatureManager.getCreatures(0))
        {
            bExistPlayingLevelupEffect |= mons.hasEffect(typeof(EffectLevelup));
        }
        // 全てのレベルアップエフェクト + レベルアップジングルの再生が終了したら終了
        bool bIsRetire = (!AsSoundManager.getInstance().isPlayMe() && !bExistPlayingLevelupEffect);
        if (bIsRetire)
        {
            _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_WANTED_COMPLETE);
        }
    }

    /// <summary>フェイズ変更：指名手配完了表示</summary>
     protected virtual void _changeDestroyEnemyWantedComplete()
    {
        // Moves straight to END by default; it is overridable for subclasses that show a
        // wanted-complete display.
        _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_END);
    }

    /// <summary>操作：指名手配完了表示</summary>
     protected virtual void _controlDestroyEnemyWantedComplete()
    {
    }

    /// <summary>フェイズ変更：演出終了</summary>
    protected virtual void _changeDestroyEnemyEnd()
    {
        // The field's main BGM resumes only when _bResumeFieldBgmDestoryEnemy is set.
        if (_bResumeFieldBgmDestoryEnemy)
        {
		    AsSoundManager.getInstance().resumeBgm(_battleParam.m_fieldInfo.m_bgmMain, 0, false);
        }

        // パレード復帰
        foreach (BattleMonster bm in _creatureManager.getCreatures(0))
        {
            bm.m_bMarchStopStay = false;
        }
        _battleParam.m_bEnableTakeBox = true;

        // The phase becomes NONE before the event check, so _isDoingDestroyEnemy is already false
        // while a destroy script runs.
        _setDestroyEnemyPhase(_DESTROY_ENEMY_PHASE_NONE);

        // Scrolling resumes at once when a player monster is dead, in which case the event check
        // is skipped, or when no destroy event starts. If event 104 starts,
        // _cbEndEventScriptDestroy resumes scrolling after the script ends.
        if (_creatureManager.isDeadMonsters(0) || !_checkEventBattleJourneyDestroy(_encountAreaIdx))
        {
            _procBattleEndResumeScroll();
        }
    }

    /// <summary>操作：演出終了</summary>
    protected virtual void _controlDestroyEnemyEnd()
    {
    }

    /// <summary>コンバット終了でジャーニーのスクロール再会処理.</summary>
    protected virtual void _procBattleEndResumeScroll()
    {
        // The carriage takes its walking motion only on scrolling stages, but StartScroll is
        // called either way.
        if (!_battleParam.m_bgInfo.m_bStopScroll)
        {
            _creatureManager.getCarriage().changeMotion(1);
            _creatureManager.getCarriage().avaterMotion("walk", null);
            _creatureManager.getCarriage().setEndFrameGotoLabel("walk");
        }

        _battleParam.StartScroll();
    }

    /// <summary>パレード中のアイテムを記録する</summary>
    protected override void _addItem(ItemBase item)
    {
        base._addItem(item);
    }

    /// <summary>パレード中の宝箱を記録する</summary>
    protected override void _addTreasureBox(ItemBase item)
    {
        base._addTreasureBox(item);
    }

    /// <summary>モンスターのドラッグが始まった通知.</summary>
    protected override void _cbMonsStartDrag(pumpkin.events.CEvent cevent)
    {
        base._cbMonsStartDrag(cevent);

        // The inner UI stays disabled while a monster is dragged; _landingMonster enables it again
        // after the drop.
        _setUiInnerEnable(false);
    }
    /// <summary>モンスターの着地を確認する.</summary>
    protected override void _landingMonster()
    {
        base._landingMonster();

        // The UI is enabled again only when no drag is still active, and its enabled state then
        // follows whether pickup is allowed.
        if (!_bMonsterDrag)
        {
            _setUiInnerEnable(true);
            _setUiEnable(_creatureManager.m_bEnablePickup);
        }
    }

    //==============================================================================================
    /// <summary>イベント処理管理生成</summary>
    protected override void _setupEventSystem()
    {
        base._setupEventSystem();

        // The script value store starts empty each time the event system is set up, so values from
        // command 211 last only for this scene.
        _oScriptValue = new Hashtable();

        EventScriptManager eventManager = EventScriptManager.getInstance();
        // Each command id is bound to one handler. _teardownEventSystem unregisters the same ids,
        // so the two lists must be kept in step.
        eventManager.registerExternalCommandCallBack(200,
            _eventCommandBjSetScrollEnable
        );
        eventManager.registerExternalCommandCallBack(201,
            _eventCommandBjSetTutorialBattle
        );
        eventManager.registerExternalCommandCallBack(202,
            _eventCommandBjWaitTutorialPickup
        );
        eventManager.registerExternalCommandCallBack(203,
            _eventCommandBjWaitTutorialTarget
        );
        eventManager.registerExternalCommandCallBack(204,
            _eventCommandBjEndPickup
        );
        eventManager.registerExternalCommandCallBack(205,
            _eventCommandBjIsAtsumare
        );
        eventManager.registerExternalCommandCallBack(206,
            _eventCommandBjWaitDash
        );
        eventManager.registerExternalCommandCallBack(207,
            _eventCommandBjForbidEscape
        );

        eventManager.registerExternalCommandCallBack(209,
            _eventCommandBjVisibleArrowPinchMonster
        );
        eventManager.registerExternalCommandCallBack(210,
            _eventCommandBjInvisibleArrowAllMonster
        );
        eventManager.registerExternalCommandCallBack(211,
            _eventCommandBjSetValue
        );
        eventManager.registerExternalCommandCallBack(212,
            _eventCommandBjGetValue
        );
        eventManager.registerExternalCommandCallBack(213,
            _eventCommandBjGetEncountAreaNo
        );
        eventManager.registerExternalCommandCallBack(214,
            _eventCommandBjGetPinchValue
        );
        eventManager.registerExternalCommandCallBack(215,
            _eventCommandBjSetPause
        );
        eventManager.registerExternalCommandCallBack(216,
            _eventCommandBjMcSetPosOnHappyEffect
        );
        eventManager.registerExternalCommandCallBack(217,
            _eventCommandBjMcSetPosOnHometeMonster
        );
        eventManager.registerExternalCommandCallBack(218,
            _eventCommandBjMcSetPosOnPinchMonster
        );
        eventManager.registerExternalCommandCallBack(219,
            _eventCommandBjMcSetPosOnSkyEnemy
        );
        eventManager.registerExternalCommandCallBack(223,
            _eventCommandBjMcSetPosOnResultItem
        );
        eventManager.registerExternalCommandCallBack(220,
            _eventCommandBjAtsumareLight
        );
        eventManager.registerExternalCommandCallBack(221,
            _eventCommandBjSakusenLight
        );
        eventManager.registerExternalCommandCallBack(222,
            _eventCommandBjSetHometeEnable
        );
        eventManager.registerExternalCommandCallBack(224,
            _eventCommandBjSetBattleBgm
        );
        eventManager.registerExternalCommandCallBack(225,
            _eventCommandBjSetObject
        );
        eventManager.registerExternalCommandCallBack(226,
            _eventCommandBjAddStamenMonster
        );
        eventManager.registerExternalCommandCallBack(227,
            _eventCommandBjDelStamenMonster
        );
        eventManager.registerExternalCommandCallBack(228,
            _eventCommandBjAddCondition
        );
        eventManager.registerExternalCommandCallBack(229,
            _eventCommandBjDelCondition
        );
        eventManager.registerExternalCommandCallBack(230,
            _eventCommandBjMoveMonster
        );
        eventManager.registerExternalCommandCallBack(231,
            _eventCommandBjMonsterDirectMode
        );
        eventManager.registerExternalCommandCallBack(232,
            _eventCommandBjMonsterMotion
        );
        eventManager.registerExternalCommandCallBack(233,
            _eventCommandBjMonsterSize
        );
        eventManager.registerExternalCommandCallBack(234,
            _eventCommandBjUseBlackHand
        );
        eventManager.registerExternalCommandCallBack(230,
            _eventCommandBjMoveMonster
        );
        eventManager.registerExternalCommandCallBack(235,
            _eventCommandBjMoveEnemy
        );
        eventManager.registerExternalCommandCallBack(236,
            _eventCommandBjHandInMonster
        );
        eventManager.registerExternalCommandCallBack(237,
            _eventCommandBjBgScrollMode
        );
        eventManager.registerExternalCommandCallBack(238,
            _eventCommandBjBgScroll
        );
        eventManager.registerExternalCommandCallBack(239,
            _eventCommandBjBlackHandAnime
        );
        eventManager.registerExternalCommandCallBack(240,
            _eventCommandBjBlackHandMove
        );
        eventManager.registerExternalCommandCallBack(241,
            _eventCommandBjVisibleMonster
        );
        eventManager.registerExternalCommandCallBack(243,
            _eventCommandBjWalkMotion
        );
        eventManager.registerExternalCommandCallBack(244,
            _eventCommandBjAutoCameraMode
        );
        eventManager.registerExternalCommandCallBack(245,
            _eventCommandBjSystemButtonVisible
        );
    }

    /// <summary>イベント処理管理破棄</summary>
    protected override void _teardownEventSystem()
    {
        EventScriptManager eventManager = EventScriptManager.getInstance();
        // The parade's own commands are unregistered before the base teardown runs.
        eventManager.unregisterExternalCommandCallBack(200);
        eventManager.unregisterExternalCommandCallBack(201);
        eventManager.unregisterExternalCommandCallBack(202);
        eventManager.unregisterExternalCommandCallBack(203);
        eventManager.unregisterExternalCommandCallBack(204);
        eventManager.unregisterExternalCommandCallBack(205);
        eventManager.unregisterExternalCommandCallBack(206);
        eventManager.unregisterExternalCommandCallBack(207);
        eventManager.unregisterExternalCommandCallBack(209);
        eventManager.unregisterExternalCommandCallBack(210);
        eventManager.unregisterExternalCommandCallBack(211);
        eventManager.unregisterExternalCommandCallBack(212);
        eventManager.unregisterExternalCommandCallBack(213);
        eventManager.unregisterExternalCommandCallBack(214);
        eventManager.unregisterExternalCommandCallBack(215);
        eventManager.unregisterExternalCommandCallBack(216);
        eventManager.unregisterExternalCommandCallBack(217);
        eventManager.unregisterExternalCommandCallBack(218);
        eventManager.unregisterExternalCommandCallBack(219);
        eventManager.unregisterExternalCommandCallBack(220);
        eventManager.unregisterExternalCommandCallBack(221);
        eventManager.unregisterExternalCommandCallBack(222);
        eventManager.unregisterExternalCommandCallBack(223);
        eventManager.unregisterExternalCommandCallBack(224);
        eventManager.unregisterExternalCommandCallBack(225);
        eventManager.unregisterExternalCommandCallBack(226);
        eventManager.unregisterExternalCommandCallBack(227);
        eventManager.unregisterExternalCommandCallBack(228);
        eventManager.unregisterExternalCommandCallBack(229);
        eventManager.unregisterExternalCommandCallBack(230);
        eventManager.unregisterExternalCommandCallBack(231);
        eventManager.unregisterExternalCommandCallBack(232);
        eventManager.unregisterExternalCommandCallBack(233);
        eventManager.unregisterExternalCommandCallBack(234);
        eventManager.unregisterExternalCommandCallBack(230);
        eventManager.unregisterExternalCommandCallBack(235);
        eventManager.unregisterExternalCommandCallBack(236);
        eventManager.unregisterExternalCommandCallBack(237);
        eventManager.unregisterExternalCommandCallBack(238);
        eventManager.unregisterExternalCommandCallBack(239);
        eventManager.unregisterExternalCommandCallBack(240);
        eventManager.unregisterExternalCommandCallBack(241);
        eventManager.unregisterExternalCommandCallBack(243);
        eventManager.unregisterExternalCommandCallBack(244);
        eventManager.unregisterExternalCommandCallBack(245);

        base._teardownEventSystem();
    }

    /// <summary>カーテンのスクロールイベント確認</summary>
    protected bool _checkEventBattleJourneyScroll()
    {
        // No scroll event starts during event mode or while the pause menu is open.
        if (_bEventMode)
        {
            return false;
        }
        if (_pauseMenu != null && _pauseMenu.m_bPauseMenu)
        {
            // メニューが開いている
            return false;
        }

        // Event 102 starts when the scroll position is strictly greater than the script's first
        // parameter. For example, with a parameter of 1500, a position of 1500.5 starts it and
        // exactly 1500 does not.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 102,
            (uint _eventId, ArrayList _aParam) => {
                return _battleParam.m_bgInfo.m_scrollPos > AScomp.toFloat(_aParam[0]); })) {
            _setEventMode(true);
            return true;
        }

        return false;
    }
    /// <summary>エンカウント確認</summary>
    protected bool _checkEventBattleJourneyEncount(int encountAreaIdx)
    {
        if (_bEventMode)
        {
            return false;
        }

        // Event 103 with no parameter matches any encounter; a parameter N matches the Nth
        // encounter, counted from 1. If no script starts, the sky-enemy check runs instead.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptEncount, 103,
            (uint _eventId, ArrayList _aParam) => {
                if (_aParam.Count < 1) {
                    return true;
                }
                return encountAreaIdx + 1 == AScomp.toInt(_aParam[0]);
            })) {
            _setEventMode(true);
            return true;
        }

        // The sky-enemy check is reached only when no encounter script started.
        return _checkEventBattleJourneyEncountSky();
    }
    protected void _cbEndEventScriptEncount(int value)
    {
        _cbEndEventScriptCommon(value);

        // After an encounter script ends, the sky-enemy event gets its own chance to start.
        _checkEventBattleJourneyEncountSky();
    }
    /// <summary>空敵があるかどうか</summary>
    protected bool _checkEventBattleJourneyEncountSky()
    {
        if (_bEventMode)
        {
            return false;
        }

        // Event 106 starts when any enemy-side creature has m_bTacticalSky set.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon, 106,
            (uint _eventId, ArrayList _aParam) => {
                ArrayList _aMonster = _creatureManager.getCreatures(1);
                foreach (BattleMonster _creature in _aMonster) {
                    if (_creature.m_bTacticalSky) {
                        return true;
                    }
                }
                return false;
            })) {
            _setEventMode(true);
            return true;
        }

        return false;
    }

    /// <summary>撃破した</summary>
    protected bool _checkEventBattleJourneyDestroy(int encountAreaIdx)
    {
        if (_bEventMode)
        {
            return false;
        }

        // Event 104 uses the same 1-based area matching as event 103. Its end callback resumes
        // scrolling, which _changeDestroyEnemyEnd skipped when the event started.
        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptDestroy, 104,
            (uint _eventId, ArrayList _aParam) => {
                if (_aParam.Count < 1) {
                    return true;
                }
                return encountAreaIdx + 1 == AScomp.toInt(_aParam[0]);
            })) {
            _setEventMode(true);
            return true;
        }

        return false;
    }
    protected void _cbEndEventScriptDestroy(int value)
    {
        _cbEndEventScriptCommon(value);
        _procBattleEndResumeScroll();
    }

    /// <summary>イベントチェックの無条件Trueメソッド.</summary>
    protected bool _checkEventTriggerAlways(uint eventId, ArrayList aParam)
    {
        // Trigger that always passes, for events that only need to be present to start.
        return true;
    }

    /// <summary>ほめるエフェクトが出ているモンスターがいるかどうか</summary>
    protected bool _checkEventBattleJourneyHomete()
    {
        if (_bEventMode) {
            return false;
        }
        if (_pauseMenu != null && _pauseMenu.m_bPauseMenu) {
            // メニューが開いている
            return false;
        }

        // A homete script is considered only after _cbHomete has raised the flag. While no player
        // monster yet shows the effect, the flag is kept for later frames.
        if (!_battleParam.m_bCheckHometeEvent)
        {
            return false;
        }

        bool bExistEffect = false;
        ArrayList aMonsters = _creatureManager.getCreatures(0);
        foreach(BattleMonster monster in aMonsters)
        {
            if (monster.isExistHometeEffect())
            {
                bExistEffect = true;
                break;
            }
        }
        if (!bExistEffect)
        {
            return false;
        }

        if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptCommon,
            105, _checkEventTriggerAlways)) {
            _setEventMode(true);
            return true;
        }

        // If event 105 does not start, the flag is cleared, so another _cbHomete is needed before
        // the next check.
        _battleParam.m_bCheckHometeEvent = false;

        return false;
    }

    //==============================================================================================
    /// <summary>イベント制御「200」カーテンのスクロール管理</summary>
    protected EventScriptReturnObject _eventCommandBjSetScrollEnable(ArrayList aArg)
    {
        // Sets the event-controlled scroll switch and then matches the carriage motion to whether
        // the background is now scrolling: 1 when scrolling, 0 when not.
        bool bEnable = Convert.ToBoolean(aArg[0]);
        _battleParam.m_bgInfo.m_bEventScrollEnable = bEnable;

        // モーションの管理
        CreatureCarriage carriage = _creatureManager.getCarriage();
        if (carriage != null) {
            bool bBusyScroll = _battleParam.m_bgInfo.isScroll();
            carriage.changeMotion(bBusyScroll
                                        ? 1
                                        : 0);
        }

        return null;
    }

    /// <summary>イベント制御「201」チュートリアルバトルをチェック</summary>
    protected EventScriptReturnObject _eventCommandBjSetTutorialBattle(ArrayList aArg)
    {
        // Switches the creature manager into tutorial battle mode.
        _creatureManager.m_bTutorialBattleMode = true;
        return null;
    }

    /// <summary>イベント制御「202」チュートリアルのドラッグ待ち</summary>
    protected EventScriptReturnObject _eventCommandBjWaitTutorialPickup(ArrayList aArg)
    {
        // The script sleeps after the tutorial pickup flag is set; this handler does not wake it.
        _creatureManager.m_bTutorialPickup = true;

        // スリープさせる
        EventScriptManager.getInstance().sleep();

        return null;
    }

    /// <summary>イベント制御「203」チュートリアルの狙い撃ち待ち</summary>
    protected EventScriptReturnObject _eventCommandBjWaitTutorialTarget(ArrayList aArg)
    {
        _creatureManager.m_bTutorialTarget = true;

        // スリープさせる
        EventScriptManager.getInstance().sleep();

        return null;
    }

    /// <summary>イベント制御「204」ドラッグ強制終了</summary>
    protected EventScriptReturnObject _eventCommandBjEndPickup(ArrayList aArg)
    {
        _creatureManager.endDrag();

        return null;
    }

    /// <summary>イベント制御「205」突撃ボタン点滅確認</summary>
    protected EventScriptReturnObject _eventCommandBjIsAtsumare(ArrayList aArg)
    {
        // Returns the integer form of !m_bFastDashMode.
        int state = AScomp.toInt(!_formationCommand.m_bFastDashMode);
        return EventScriptReturnObject.CreateInteger(state);
    }

    /// <summary>イベント制御「206」ダッシュ終了までスリープ</summary>
    protected EventScriptReturnObject _eventCommandBjWaitDash(ArrayList aArg)
    {
        // スリープさせる
        EventScriptManager.getInstance().sleep();

        // 突撃ボタン操作無効化
        if (_formationCommand != null)
        {
            // The script sleeps, the dash button's event mode is switched off and _cbDash is
            // registered. _cbDash reverses both steps and wakes the script when the dash happens.
            _formationCommand.setEventMode(false);
        }

        // ダッシュのコールバックを登録
        if (_formationCommand != null)
        {
            _formationCommand.setDashCallback(_cbDash);
        }

        return null;
    }

    /// <summary>ダッシュのコールバック</summary>
    protected void _cbDash()
    {
        // 突撃ボタン操作無効化解除
        if (_formationCommand != null)
        {
            // Unregistering the callback first means a later dash does not wake the script a
            // second time.
            _formationCommand.setDashCallback(null);
        }

        if (_formationCommand != null)
        {
            _formationCommand.setEventMode(true);
        }

        // スリープ解除
        EventScriptManager.getInstance().wakeup(null);
    }


    /// <summary>イベント処理「207」逃げ禁止フラグ設定</summary>
    protected EventScriptReturnObject _eventCommandBjForbidEscape(ArrayList aArg)
    {
        // The first argument is the message passed to the pause menu together with the escape ban.
        string failMessage = (string)aArg[0];
        _pauseMenu.setForbidEscape(true, failMessage);
        return null;
    }

    /// <summary>イベント処理「209:特殊モンスターエリア以上の矢印点灯切り替え」特殊モンスターエリア以上の矢印点灯有効設定</summary>
    protected EventScriptReturnObject _eventCommandBjVisibleArrowPinchMonster(ArrayList aArg)
    {
        int id = AScomp.toInt(aArg[0]);
        _creatureManager.visibleArrowPinchMonster(id);    // 0:上端 1:下端
        return null;
    }

    /// <summary>イベント処理「210:モンスター矢印全非表示」全モンスター矢印非表示</summary>
    protected EventScriptReturnObject _eventCommandBjInvisibleArrowAllMonster(ArrayList aArg)
    {
        _creatureManager.invisibleArrowAllMonster();
        return null;
    }

    /// <summary>イベント制御「211」スクリプト側に情報を保持する</summary>
    protected EventScriptReturnObject _eventCommandBjSetValue(ArrayList aArg)
    {
        // Stores an integer under a string key, overwriting any earlier value; command 212 reads
        // it back.
        string key = (string)aArg[0];
        int value = AScomp.toInt(aArg[1]);

        _oScriptValue[key] = value;

        return null;
    }

    /// <summary>イベント制御「212」スクリプト側に保持した情報を返す</summary>
    protected EventScriptReturnObject _eventCommandBjGetValue(ArrayList aArg)
    {
        string key = (string)aArg[0];

        EventScriptReturnObject ret = new EventScriptReturnObject();
        // A key that was never set gives a null value, because a Hashtable returns null for
        // missing keys.
        ret.m_value = _oScriptValue[key];

        return ret;
    }

    /// <summary>イベント制御「213」現在のエリアの数値を返す</summary>
    protected EventScriptReturnObject _eventCommandBjGetEncountAreaNo(ArrayList aArg)
    {
        EventScriptReturnObject ret = new EventScriptReturnObject();
        // Returns the 1-based area number. Before the first encounter, _encountAreaIdx is still 0,
        // so scripts read 1.
        ret.m_value = AScomp.toInt(_encountAreaIdx + 1);

        return ret;
    }
    /** イベント制御「214」ピンチモンスター */
    protected EventScriptReturnObject _eventCommandBjGetPinchValue(ArrayList aArg)
    {
        EventScriptReturnObject ret = new EventScriptReturnObject();
        ret.m_value = _creatureManager.getAllMonsterMaxHpc();

        return ret;
    }
    /** イベント制御「215」オートスクロールのポーズ設定 */
    protected EventScriptReturnObject _eventCommandBjSetPause(ArrayList aArg)
    {
        bool bPause = Convert.ToBoolean(aArg[0]);

        // Pauses or resumes, and sets the background manager's m_bDirectScript to the same value.
        _pause(bPause, false, false);

        // 擬似ポーズ
        _bgManager.m_bDirectScript = bPause;
        return null;
    }

    /// <summary>イベント制御「216」ハッピーエフェクトのモンスター位置</summary>
    protected EventScriptReturnObject _eventCommandBjMcSetPosOnHappyEffect(ArrayList aArg)
    {
        // Arguments are clip id, x offset and y offset. The clip moves to the first player-side
        // monster with a happy effect; if there is none, the position stays null and the clip is
        // not moved.
        int clipId = AScomp.toInt(aArg[0]);
        int offsetX = AScomp.toInt(aArg[1]);
        int offsetY = AScomp.toInt(aArg[2]);

        AsPoint monsPos = null;

        ArrayList monstList = _creatureManager.getCreatures(0);
        foreach (BattleMonster monster in monstList)
        {
            if (monster.isExistHappyEffect())
            {
                monsPos = monster.m_drawCenterGlobalPos;        // プライオリティエフェクトからの合わせなので、描画円からの合わせ
                break;
            }
        }

        _setScriptMcPos(clipId, monsPos, offsetX, offsetY);
        return null;
    }

    /// <summary>イベント制御「217」</summary>
    protected EventScriptReturnObject _eventCommandBjMcSetPosOnHometeMonster(ArrayList aArg)
    {
        int clipId = AScomp.toInt(aArg[0]);
        int offsetX = AScomp.toInt(aArg[1]);
        int offsetY = AScomp.toInt(aArg[2]);

        AsPoint monsPos = null;

        ArrayList monstList = _creatureManager.getCreatures(0);
        foreach (BattleMonster monster in monstList)
        {
            if (monster.isExistHometeEffect())
            {
                monsPos = monster.m_drawCenterGlobalPos;        // プライオリティエフェクトからの合わせなので、描画円からの合わせ
                break;
            }
        }
        _setScriptMcPos(clipId, monsPos, offsetX, offsetY);
        return null;
    }

    /// <summary>イベント制御「218」ピンチモンスター</summary>
    protected EventScriptReturnObject _eventCommandBjMcSetPosOnPinchMonster(ArrayList aArg)
    {
        int clipId = AScomp.toInt(aArg[0]);
        int offsetX = AScomp.toInt(aArg[1]);
        int offsetY = AScomp.toInt(aArg[2]);

        AsPoint monsPos = null;

        BattleMonster pinchMonster = null;
        // Picks the alive player monster with the highest calcHpCautition score, and the first
        // monster wins a tie. A score must exceed 0 to count, so when every score is 0, the clip
        // is not moved.
        int pinchValue = 0;

        ArrayList monstList = _creatureManager.getCreatures(0);
        foreach (BattleMonster monster in monstList)
        {
            if (monster.m_bAlive)
            {
                int cautitionScore = monster.calcHpCautition();
                if (pinchValue < cautitionScore)
                {
                    pinchValue = cautitionScore;
                    pinchMonster = monster;
                }
            }
        }

        if (pinchMonster != null)
        {
            monsPos = pinchMonster.m_drawCenterGlobalPos;        // プライオリティエフェクトからの合わせなので、描画円からの合わせ
        }

        _setScriptMcPos(clipId, monsPos, offsetX, offsetY);
        return null;
    }

    /// <summary>イベント制御「219」空敵</summary>
    protected EventScriptReturnObject _eventCommandBjMcSetPosOnSkyEnemy(ArrayList aArg)
    {
        int clipId = AScomp.toInt(aArg[0]);
        int offsetX = AScomp.toInt(aArg[1]);
        int offsetY = AScomp.toInt(aArg[2]);

        AsPoint monsPos = null;

        ArrayList monstList = _creatureManager.getCreatures(1);
        foreach (BattleMonster monster in monstList)
        {
            if (monster.m_bTacticalSky)
            {
                monsPos = monster.m_collisionGlobalPos;     // そらてきの場合は、基準を描画中心ではなく、当たり判定基準の方がEffとして合致する
                break;
            }
        }

        _setScriptMcPos(clipId, monsPos, offsetX, offsetY);
        return null;
    }
    /// <summary>イベント制御「223」</summary>
    protected EventScriptReturnObject _eventCommandBjMcSetPosOnResultItem(ArrayList aArg)
    {
        int clipId = AScomp.toInt(aArg[0]);
        int offsetX = AScomp.toInt(aArg[1]);
        int offsetY = AScomp.toInt(aArg[2]);
        // The fourth argument selects the item on the result screen. Nothing moves before the
        // result exists or when the item has no position.
        int itemId = AScomp.toInt(aArg[3]);

        if (_result != null)
        {
            AsPoint itemPos = _result.getItemPosition(itemId);
            if (itemPos != null)
            {
                _setScriptMcPos(clipId, itemPos, offsetX, offsetY);
            }
        }

        return null;
    }

    /// <summary>スクリプト用クリップの位置設定</summary>
    protected void _setScriptMcPos(int clipId, AsPoint pos, float offsetX, float offsetY)
    {
        // A null position leaves the clip where it is. Otherwise the offset is added and the
        // coordinates are converted with AScomp.toInt before moveClip.
        if (pos != null)
        {
            pos.offset(offsetX, offsetY);
            EventScriptManager.getInstance().m_clipManager.moveClip(clipId, AScomp.toInt(pos.x), AScomp.toInt(pos.y), 0, 1);
        }
    }

    /// <summary>イベント制御「220」</summary>
    protected EventScriptReturnObject _eventCommandBjAtsumareLight(ArrayList aArg)
    {
        if (_formationCommand != null)
        {
            // Any non-zero argument lights the dash button, and 0 turns it off; nothing happens
            // without a formation command.
            _formationCommand.eventDashButtonLight(!(AScomp.toInt(aArg[0]) == 0));
        }

        return null;
    }

    /// <summary>イベント制御「221」</summary>
    protected EventScriptReturnObject _eventCommandBjSakusenLight(ArrayList aArg)
    {
        // Any non-zero argument lights the pause menu button, and 0 turns it off.
        _pauseMenu.eventButtonLight(!(AScomp.toInt(aArg[0]) == 0));
        return null;
    }

    /// <summary>イベント制御「222」</summary>
    protected EventScriptReturnObject _eventCommandBjSetHometeEnable(ArrayList aArg)
    {
        bool bEnable = Convert.ToBoolean(aArg[0]);
        _creatureManager.m_bHometeEnable = bEnable;
        return null;
    }

    /// <summary>イベント制御「224」</summary>
    protected EventScriptReturnObject _eventCommandBjSetBattleBgm(ArrayList aArg)
    {
        int iEncountArea = AScomp.toInt(aArg[0]);
        int iBgmId = AScomp.toInt(aArg[1]);

        // Script area numbers are 1-based, and the table is keyed 0-based to match
        // _changeBattleBgm. For example, area 3 with BGM 40 stores key 2.
        int iArrayOffset = iEncountArea - 1;
        _hSpecialBattleBgmId[iArrayOffset] = iBgmId;

        return null;
    }

    /// <summary>イベント制御「225」</summary>
    protected EventScriptReturnObject _eventCommandBjSetObject(ArrayList aArg)
    {
        string swfName = (string)aArg[0];
        string mcName = (string)aArg[1];
        float posX = AScomp.toFloat(aArg[2]);
        float offsetY = AScomp.toFloat(aArg[3]);
        // The y argument is an offset from 317. The object joins _aFieldObject, so
        // _controlResultDirect later removes it from display.
        AsPoint pos = new AsPoint(posX, offsetY + 317f);

        FieldObject obj = new FieldObject(swfName, mcName, _battleParam.m_depthField, pos);
        _battleParam.m_sprField.addChild(obj.getMc());
        _aFieldObject.Add(obj);

        return null;
    }

    /// <summary>イベント制御「226」</summary>
    protected EventScriptReturnObject _eventCommandBjAddStamenMonster(ArrayList aArg)
    {
        int uniqueId = AScomp.toInt(aArg[0]);

        // 同じモンスターは登録しない
        if (_creatureManager.getMonster(uniqueId) != null)
        {
            return null;
        }

        // The profile comes from the user's monster list. The script sleeps while the species SWF
        // loads, and the load callback creates the monster at carriage-relative coordinates and
        // wakes the script.
        ProfileMonster profile = ProfileSystem.m_profileUser.getMonsterProfile(uniqueId);

        ResourceManager.getInstance().load(MonsterCommon.getMonsterSwfPathBySpeciesId(profile.m_speciesId), (ResourceManager.IResourceLoader swf) =>
        {
            CreatureCarriage carriage = _creatureManager.getCarriage();

            BattleMonster monster = _creatureManager.createMonster(profile, 0, false);
            monster.m_posX = AScomp.toFloat(aArg[1]) + carriage.m_posX;
            monster.m_posY = AScomp.toFloat(aArg[2]) + carriage.m_posY;

            EventScriptManager.getInstance().wakeup(null);
        });

        EventScriptManager.getInstance().sleep();    // スクリプトを停止させる

        return null;
    }

    /// <summary>イベント制御「227」</summary>
    protected EventScriptReturnObject _eventCommandBjDelStamenMonster(ArrayList aArg)
    {
        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // Carriage party members are never deleted by this command. The id is expected to name an
        // existing monster.
        if (!monster.m_profMons.m_bCarriageParty)
        {
            _creatureManager.deleteMonster(AScomp.toInt(aArg[0]));
        }

        return null;
    }

    /// <summary>イベント制御「228」</summary>
    protected EventScriptReturnObject _eventCommandBjAddCondition(ArrayList aArg)
    {
        // A first argument of -1 applies the condition to every alive player-side monster; any
        // other value names one monster by id.
        if (AScomp.toInt(aArg[0]) == -1)
        {
            foreach (BattleMonster monster in _creatureManager.getAliveMonsters(0))
            {
                monster.addCondition(AScomp.toInt(aArg[1]), false);
            }
        }
        else
        {
            BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
            monster.addCondition(AScomp.toInt(aArg[1]), false);
        }

        return null;
    }

    /// <summary>イベント制御「229」</summary>
    protected EventScriptReturnObject _eventCommandBjDelCondition(ArrayList aArg)
    {
        if (AScomp.toInt(aArg[0]) == -1)
        {
            foreach (BattleMonster monster in _creatureManager.getAliveMonsters(0))
            {
                monster.removeCondition(AScomp.toInt(aArg[1]));
            }
        }
        else
        {
            BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
            monster.removeCondition(AScomp.toInt(aArg[1]));
        }

        return null;
    }
    /// <summary>イベント制御「230」</summary>
    protected EventScriptReturnObject _eventCommandBjMoveMonster(ArrayList aArg)
    {
        CreatureCarriage carriage = _creatureManager.getCarriage();

        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // A positive fourth argument animates the move over that duration and wakes the sleeping
        // script when it ends; 0 or less moves the monster at once. Both targets are relative to
        // the carriage.
        if (AScomp.toInt(aArg[3]) > 0)	// min
        {
            DirectMoveMonster dmMonster = new DirectMoveMonster(monster,
                new AsPoint(
                AScomp.toFloat(aArg[1]) + carriage.m_posX,
                AScomp.toFloat(aArg[2]) + carriage.m_posY), AScomp.toInt(aArg[3]),
                () => { EventScriptManager.getInstance().wakeup(null); }
            );

            _directManager.addDirect(dmMonster);

            EventScriptManager.getInstance().sleep();    // スクリプトを停止させる
        }
        else
        {
            monster.m_posX = AScomp.toFloat(aArg[1]) + carriage.m_posX;
            monster.m_posY = AScomp.toFloat(aArg[2]) + carriage.m_posY;
        }

        return null;
    }

    /// <summary>イベント制御「231」</summary>
    protected EventScriptReturnObject _eventCommandBjMonsterDirectMode(ArrayList aArg)
    {
        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        // The direct mode is on only when the second argument is exactly 1.
        monster.setDirectMode(AScomp.toInt(aArg[1]) == 1);

        return null;
    }

    /// <summary>イベント制御「232」</summary>
    protected EventScriptReturnObject _eventCommandBjMonsterMotion(ArrayList aArg)
    {
        BattleMonster monster = _creatureManager.getMonster(AScomp.toInt(aArg[0]));
        monster.setMotion((string)aArg[1], true);

        return null;
    }

    /// <summary>イベント制御「233」モンスターの大きさ</summary>
    protected EventScriptReturnObject _eventCommandBjMonsterSize(ArrayList aArg)
    {
        // Unlike the other commands, the area index is used as given. The second argument indexes
        // the monsters of all the area's groups joined in order, and the third is a percentage, so
        // 150 gives a scale of 1.5.
        ProfileJourneyArea area = _battleParam.m_profJourney.m_aArea[AScomp.toInt(aArg[0])] as ProfileJourneyArea;

        ArrayList monstList = new ArrayList();
        foreach (ProfileJourneyGroup group in area.m_aGroup)
        {
            monstList.AddRange(group.m_aMonster);
        }

        ProfileMonster profMonster = monstList[AScomp.toInt(aArg[1])] as ProfileMonster;
        profMonster.setForceScale(AScomp.toFloat(aArg[2])/100f);

        return null;
    }

    /// <summary>イベント制御「234」黒い手利用</summary>
    protected EventScriptReturnObject _eventCommandBjUseBlackHand(ArrayList aArg)
    {
        // 使わない

        return null;
    }

    /// <summary>イベント制御「235」</summary>
    // 使わない
    protected EventScriptReturnObject _eventCommandBjMoveEnemy(ArrayList aArg)
    {
        return null;
    }

    /// <summary>イベント制御「236」</summary>
    // 使わない
    protected EventScriptReturnObject _eventCommandBjHandInMonster(ArrayList aArg)
    {

        return null;
    }

    /// <summary>イベント制御「237」</summary>
    protected EventScriptReturnObject _eventCommandBjBgScrollMode(ArrayList aArg)
    {
        // The background's direct flag is on only when the argument is exactly 1.
        _bgManager.m_bDirect = AScomp.toInt(aArg[0]) == 1;
        return null;
    }

    /// <summary>イベント制御「239」</summary>
    // 使わない
    protected EventScriptReturnObject _eventCommandBjBlackHandAnime(ArrayList aArg)
    {

        return null;
    }

    /// <summary>イベント制御「240」</summary>
    // 使わない
    protected EventScriptReturnObject _eventCommandBjBlackHandMove(ArrayList aArg)
    {
        return null;
    }

    /// <summary>イベント制御「241」</summary>
    protected EventScriptReturnObject _eventCommandBjVisibleMonster(ArrayList aArg)
    {
        // 敵味方
        ArrayList monstList = _creatureManager.getMonsterList();
        foreach (BattleMonster mons in monstList)
        {
            // -1 targets every monster, 0 only player-division ones and 1 only enemy-division
            // ones. A second argument of 1 shows them, and any other value hides them.
            switch (AScomp.toInt(aArg[0]))
            {
            case -1:
                mons.visible(AScomp.toInt(aArg[1]) == 1);
                break;

            case 0:
                if (mons.m_bDivPlayer)
                {
                    mons.visible(AScomp.toInt(aArg[1]) == 1);
                }
                break;

            case 1:
                if (mons.m_bDivEnemy)
                {
                    mons.visible(AScomp.toInt(aArg[1]) == 1);
                }
                break;
            }
        }

        return null;
    }

    /// <summary>イベント制御「243」</summary>
    protected EventScriptReturnObject _eventCommandBjWalkMotion(ArrayList aArg)
    {
        // 0 makes player-division monsters take "stop" and the carriage motion 0; any other value
        // gives "walk" and motion 1.
        string motionId = AScomp.toInt(aArg[0]) == 0 ? "stop" : "walk";

        ArrayList monstList = _creatureManager.getMonsterList();
        foreach (BattleMonster mons in monstList)
        {
            if (mons.m_bDivPlayer)
            {
                mons.setMotion(motionId, false);
            }
        }

        _creatureManager.getCarriage().changeMotion(AScomp.toInt(aArg[0]) == 0 ? 0 : 1);
        return null;
    }

    /// <summary>イベント制御「244」</summary>
    protected EventScriptReturnObject _eventCommandBjAutoCameraMode(ArrayList aArg)
    {
        // The automatic camera is stopped when the argument is false and released when it is true.
        _bEventCameraStop = !AScomp.toBoolean(aArg[0]);
        return null;
    }

    /// <summary>イベント制御「245」システムボタンの表示設定</summary>
    protected EventScriptReturnObject _eventCommandBjSystemButtonVisible(ArrayList aArg)
    {
        // Shows or hides the pause menu, HP command, formation command and strategy ring together;
        // an argument of 1 shows them.
        bool visible = AScomp.toInt(aArg[0]) == 1;
        _pauseMenu.m_bVisible = visible;
        _hpAlmostCommand.m_bVisible = visible;
        _formationCommand.m_bVisible = visible;
        _battleRingStrategy.m_bVisible = visible;
        return null;
    }

    /// <summary>イベント制御「238」</summary>
    protected EventScriptReturnObject _eventCommandBjBgScroll(ArrayList aArg)
    {
        // A positive second argument does nothing. Otherwise the background offset is set to the
        // first argument, keeping the current scale.
        if (AScomp.toInt(aArg[1]) > 0)  // min
        {
        }
        else
        {
            _bgManager.setScaleAndOffset(_bgManager.m_scale, AScomp.toFloat(aArg[0]));
        }

        return null;
    }

    /// <summary>ゲームで利用するUIを積む.</summary>
    protected override ArrayList _getUiRegisterFilePathAry()
    {
        // The base UI files come first, followed by the formation command's resources.
        ArrayList aUiPath = new ArrayList();
        aUiPath.AddRange(base._getUiRegisterFilePathAry());
        aUiPath.AddRange(FormationCommand.getRegistFileNameArray());
        return aUiPath;
    }

    /// <summary>UIを作成</summary>
    protected override void _createUi()
    {
        base._createUi();

        // Retire requests from the pause menu go to _cbRetire, which acts only during STEP_EXEC.
        _pauseMenu.setRetireCallback(_cbRetire);

        // The formation command is placed on layer 112 and reports to _cbUpdateCommand. The
        // strategy UI is built inside its command clip, and the parade rule view goes on layer
        // 113.
        _formationCommand = new FormationCommand(new ZnCallback.IntCallback(_cbUpdateCommand), _priority.getPriorityMc(112));
        _createStrategy(_formationCommand.m_commandMc);

        // パレードルール表示生成
        _paradeRuleView = new BattleParadeRule(_priority.getPriorityMc(113), _battleParam, _battleParam.m_paradeRule);
    }

    /// <summary>UIを破棄</summary>
    protected override void _releaseUi()
    {
        if (_formationCommand != null)
        {
            _formationCommand.release();
            _formationCommand = null;
        }

        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.release();
            _teamSkillIcon = null;
        }

        if (_paradeRuleView != null)
        {
            _paradeRuleView.release();
            _paradeRuleView = null;
        }

        base._releaseUi();
    }

    /// <summary>UIを操作</summary>
    protected override void _controlUi()
    {
        // The formation command and team skill icon are updated after the base UI, and each is
        // skipped once released.
        base._controlUi();

        if (_formationCommand != null)
        {
            _formationCommand.control();
        }

        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.control();
        }
    }

    /// <summary>UIプロセス終了処理開始</summary>
    protected override void _procUiStageOut()
    {
        base._procUiStageOut();
    }

    /// <summary>ポーズメニューの管理</summary>
    protected override void _procUiPauseMenu(bool bPause)
    {
        base._procUiPauseMenu(bPause);

        // The team skill icon follows the pause state of the menu.
        if (_teamSkillIcon != null)
        {
            _teamSkillIcon.pause(bPause);
        }
    }

    /// <summary>UIの表示・非表示を設定</summary>
    protected override void _setUiShow(bool bShow)
    {
        // Showing or hiding the UI also shows or hides the formation command and the parade rule
        // view when they exist.
        base._setUiShow(bShow);

        if (_formationCommand != null)
        {
            _formationCommand.show(bShow);
        }

        if (_paradeRuleView != null)
        {
            _paradeRuleView.show(bShow);
        }
    }

    /// <summary>操作可能設定</summary>
    protected override void _setUiEnable(bool bEnable)
    {
        // Enabling or disabling the UI also enables or disables the formation command and the
        // parade rule view when they exist.
        base._setUiEnable(bEnable);

        if (_formationCommand != null)
        {
            _formationCommand.setEnable(bEnable);
        }

        if (_paradeRuleView != null)
        {
            _paradeRuleView.setEnable(bEnable);
        }
    }
    /// <summary>操作可能設定.</summary>
    protected virtual void _setUiInnerEnable(bool bEnable)
    {
        // Disabling also returns the pause menu to its default button. The formation and HP
        // command buttons are reset to default in both directions.
        _setUiEnable(bEnable);

        if (!bEnable)
        {
            _pauseMenu.forceDefauleButton();
        }

        if (_formationCommand != null)
        {
            _formationCommand.forceDefauleButton();
        }

        _hpAlmostCommand.forceDefauleButton();
    }

    /// <summary>イベントの操作可能設定</summary>
    protected override void _setUiEventMode(bool bEventMode)
    {
        // Event mode is passed on to the formation command and the parade rule view when they
        // exist.
        base._setUiEventMode(bEventMode);

        if (_formationCommand != null)
        {
            _formationCommand.setEventMode(bEventMode);
        }

        if (_paradeRuleView != null)
        {
            _paradeRuleView.setEventMode(bEventMode);
        }
    }

    /// <summary>ゲーム終了.</summary>
    protected override void _stepGameEnd()
    {
        // News is turned off when the game ends. _controlResult turns it back on once the result
        // shows news, and release does so in any case.
        _newsEnableController.enableNews(false);
        base._stepGameEnd();
    }
}
