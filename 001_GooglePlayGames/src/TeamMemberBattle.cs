/*
 * Runs a team-member battle on top of CaravanBattle. The start request's reply sets up the
 * encounter, the party and the win, streak and total counts, then moves to the start step; the VS
 * effect and end caption show those counts. At the end the result flag is sent, and the reply
 * refreshes the counts. Two extra end phases follow: a one-second wait, then a caption whose next
 * button leads to stage-out once the music effect finishes. A join-status callback, registered in
 * the constructor and removed in release, records leaving the team, which changes the next process
 * and clears the other-home cache.
 */
using System.Collections;
using pumpkin.display;

public class TeamMemberBattle : CaravanBattle
{
    /// <summary>
    /// Extra end phases handled by _changeGameEndOption and _controlGameEndOption; WAIT is entered
    /// from the end reply and ALL_RESULT from WAIT.
    /// </summary>
    protected const int _GAME_END_PHASE_WAIT = 8;
    protected const int _GAME_END_PHASE_ALL_RESULT = 9;
    // 進行（BattleBase.STEP_*）と終了演出（_GAME_END_PHASE_*）の名前
    protected static class PHASE
    {
        public const int START = STEP_LOADING;     // the start data received: load, then initialize and start
        public const int RESULT = STEP_RESULT;
        public const int GAME_END_2 = _GAME_END_PHASE_STAGE_OUT;    // 結果表示のあと：退場
    }

    protected ArrayList _aPartyMons;
    /// <summary>
    /// Set once the join-status callback reports leaving the team; never cleared.
    /// </summary>
    private bool _bTeamOut;
    /// <summary>
    /// Win count, current streak and total battles as sent by the server at start and end.
    /// </summary>
    protected int _winCount, _continuousWin, _battleTotal;
    private MovieClip _strategyMc;
    /// <summary>
    /// Records whether the strategy clip was last shown, so in or out is played only on a change.
    /// </summary>
    private bool _bStrategyShow;

    public TeamMemberBattle()
        : base()
    {
        _bUseTimer = false;

        _aPartyMons = new ArrayList();
        _winCount = 0;
        _continuousWin = 0;
        _battleTotal = 0;
        ProfileSystem.m_profileUser.m_team.addJoinStatusCallback(_cbJoinStatus);
    }
    public override int m_processId { get { return PROCESS_ID.TEAM_MEMBER_BATTLE; } }
    /// <summary>
    /// After leaving the team, the battle returns to the process given by ProcessMain instead of
    /// the team member list.
    /// </summary>
    public override int m_nextProcessId { get { return _bTeamOut ? ProcessMain.getInstance().getReturnProecessId() : PROCESS_ID.TEAM_MEMBER_LIST; } }

    protected override bool _requestNetTaskBattleStart()
    {
        // The opponent comes from the cached other-home inquiry id; the reply arrives in
        // _cbNetworkReceiveStart.
        NetMediator.getInstance().request(new NetTaskTeamMemberBattleStart(_cbNetworkReceiveStart, ProfileSystem.m_profileUser.m_team.m_otherHomeIn.m_otherInquiryId));
        return false;
    }
    public override void release()
    {
        // The other-home cache is cleared only when the team was left during the battle.
        if (_bTeamOut)
            ProfileSystem.m_profileUser.m_team.resetOtherHomeCache();
        ProfileSystem.m_profileUser.m_team.removeJoinStatusCallback(_cbJoinStatus);
        base.release();
    }
    /// <summary>
    /// Fills a counts panel. With a streak above zero it stops on "winningStreak" and writes the
    /// streak; otherwise it stops on "noWin". The total and win line is always written, and texts
    /// are converted to full-width characters.
    /// </summary>
    public static void setVictoryCount(MovieClip mc, int win, int continuous, int total)
    {
        string str = string.Empty;
        if (continuous > 0)
        {
            ZnUtils.StopLabel(mc, "winningStreak");
            str = Printf.printf(MessageManager.getInstance().getMessage(2388), continuous);
            TextControl.setText(mc.getChildByTree("winningStreakTextMc.textDt"), ZnUtils.str2zenkaku(str));
        }
        else
        {
            ZnUtils.StopLabel(mc, "noWin");
        }
        str = Printf.printf(MessageManager.getInstance().getMessage(2387), total, win);
        TextControl.setText(mc.getChildByTree("battleNumTextMc.textDt"), ZnUtils.str2zenkaku(str));
    }
    protected override ArrayList m_aCarriageMons { get { return _aPartyMons; } }

    protected override int _getMapScrollX() { return 0; }

    protected void _cbNetworkReceiveStart(NetResult res)
    {
        _battleParam.setupCaravanEncount(1, res.data);
        _aPartyMons = _battleParam.m_profCaravanEncount.m_aPlayerMons;
        _enemyCaravanData = _battleParam.m_profCaravanEncount.m_status;
        _winCount = AScomp.toInt(res.data["win"]);
        _continuousWin = AScomp.toInt(res.data["continuousWin"]);
        _battleTotal = AScomp.toInt(res.data["battleTotal"]);
        // Moving to START only after the counts are stored lets the VS effect read them.
        _setStep(PHASE.START);
    }
    protected override void _load()
    {
        // Win and lose sounds are loaded before the base load.
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SE_ID.BATTLE_W);
        AsSoundManager.getInstance().loadSeResource(AsSoundManager.SE_ID.BATTLE_L);
        base._load();
    }
    protected override void _initialize()
    {
        base._initialize();
        _battleParam.m_bgManager.enableSolidOffset(true);
    }
    protected override void _createUi()
    {
        base._createUi();
        _strategyMc = ResourceManager.getInstance().createResource("CommandBtnFBattleMc", "UserInterface/UI_ParadeMenu.swf");
        _createStrategy(_strategyMc);
        _priority.getPriorityMc(DepthPriority.DEPTH_WND_STRATEGY).addChild(_strategyMc);
    }
    protected override void _setUiShow(bool bShow)
    {
        base._setUiShow(bShow);
        // The flag starts false, so a first hide call does nothing and a first show plays "in".
        if (_bStrategyShow != bShow)
        {
            _bStrategyShow = bShow;
            if (_bStrategyShow)
                ZnUtils.playLabel(_strategyMc, "in");
            else
                ZnUtils.playLabel(_strategyMc, "out");
        }
    }
    protected override int m_walkFrame { get { return 30; } }
    protected override void _playSeGameEndWin()
    {
        AsSoundManager.getInstance().playSe(AsSoundManager.SE_ID.BATTLE_W, 1f, AsSoundManager.DEACTIVE_LOCATION);
    }
    protected override void _playSeGameEndLose()
    {
        // Losing fades out the MG_GHOST BGM before the lose sound; destroying the enemy fades it
        // without a sound.
        AsSoundManager.getInstance().fadeOutBgm(AsSoundManager.BGM_ID.MG_GHOST);
        AsSoundManager.getInstance().playSe(AsSoundManager.SE_ID.BATTLE_L, 1f, AsSoundManager.DEACTIVE_LOCATION);
    }
    protected override void _playSeDestroyEnemy()
    {
        AsSoundManager.getInstance().fadeOutBgm(AsSoundManager.BGM_ID.MG_GHOST);
    }
    protected override void _changeStartVs()
    {
        Sprite parent = _priority.getPriorityMc(DepthPriority.DEPTH_EFFECT_WND);
        // The VS effect receives the party and the counts from the start reply.
        _effectVs = new EffectGhostEncountVs(parent, _battleParam.m_profCaravanEncount, m_aCarriageMons, _cbVsCancel, _winCount, _continuousWin, _battleTotal);
        _effectManager.addEffect(_effectVs);
    }
    protected override void _changeGameEndOption(int phase)
    {
        _gameEndPhase = phase;
        // Stores the phase and sets up only the two phases defined here.
        switch (_gameEndPhase)
        {
            case _GAME_END_PHASE_WAIT:
                _changeGameEndWait();
                break;
            case _GAME_END_PHASE_ALL_RESULT:
                _changeGameEndCaption();
                break;
        }
    }
    protected override void _controlGameEndOption(int phas)
    {
        // Dispatches on the stored _gameEndPhase; the phas argument is not read.
        switch (_gameEndPhase)
        {
            case _GAME_END_PHASE_WAIT:
                _controlGameEndWait();
                break;
            case _GAME_END_PHASE_ALL_RESULT:
                _controlGameEndCaption();
                break;
        }
    }
    protected override void _changeGameEndNet()
    {
        Hashtable ht = new Hashtable();
        // Only the result flag is sent; the reply comes back in _cbNetworkReceiveEnd.
        ht["result"] = _battleParam.m_resultFlag;
        NetMediator.getInstance().request(new NetTaskTeamMemberBattleEnd(_cbNetworkReceiveEnd, ht));
    }
    protected void _cbNetworkReceiveEnd(NetResult res)
    {
        _winCount = AScomp.toInt(res.data["win"]);
        _continuousWin = AScomp.toInt(res.data["continuousWin"]);
        _battleTotal = AScomp.toInt(res.data["battleTotal"]);
        // Counts are replaced with the post-battle values before the wait phase, so the caption
        // shows the updated numbers.
        _setGameEndPhase(_GAME_END_PHASE_WAIT);
    }
    protected void _changeGameEndWait()
    {
        _gameEndFrame = 0;
    }
    protected void _controlGameEndWait()
    {
        _gameEndFrame += ASutil.GetProgressFrame();
        // Frames advance by the elapsed amount; after more than one second's worth, the log
        // display is cleared and the caption phase starts.
        if (_gameEndFrame > ASutil.CalcSecondToFrame(1.0f))
        {
            _logDisp.reset();
            _setGameEndPhase(_GAME_END_PHASE_ALL_RESULT);
        }
    }
    protected void _changeGameEndCaption()
    {
        int captionKind = 0;
        // UNKNOWN plays the win sound with caption 0; BOARD plays the lose sound with caption 2;
        // DEAD plays the lose sound and calls exitChild with caption 4. Other flags keep caption 0
        // with no sound.
        switch (_battleParam.m_resultFlag)
        {
            case HUMAN_DOWN_TYPE.UNKNOWN:
                _playSeGameEndWin();
                captionKind = 0;
                break;
            case HUMAN_DOWN_TYPE.BOARD:
                _playSeGameEndLose();
                captionKind = 2;
                break;
            case HUMAN_DOWN_TYPE.DEAD:
                _playSeGameEndLose();
                _directManager.exitChild();
                captionKind = 4;
                break;
        }
        MovieClip mcEffect = ResourceManager.getInstance().createResource(_captionName(captionKind), _captionSwfPath);
        Sprite parent = _battleParam.getPrioritySpr(DepthPriority.DEPTH_EFFECT_WND);
        _effectCaptionGameEnd = new EffectCaptionTeamMemberBattle(mcEffect, parent, _enemyCaravanData.m_otherName, _winCount, _continuousWin, _battleTotal);
        _effectManager.addEffect(_effectCaptionGameEnd);
        // Zero marks the caption as still waiting; _controlGameEndCaption sets it to -1 once the
        // button is up.
        _gameEndFrame = 0;
    }
    protected void _controlGameEndCaption()
    {
        //攻略ボタンを表示するため未終了
        if (_gameEndFrame >= 0)
        {
            _gameEndFrame += ASutil.GetProgressFrame();
            // Waits until the music effect stops before starting the count animation and opening
            // the next window at the btnPos marker.
            if (!AsSoundManager.getInstance().isPlayMe())
            {
                (_effectCaptionGameEnd as EffectCaptionTeamMemberBattle).startVictoryCount();
                _nextWndOpenWithPosMc(
                    ((MovieClip)_effectCaptionGameEnd.m_mcEffect).getChildByName("btnPos"),
                    delegate ()
                    {
                        // Pressing next ends the caption loop and moves to the stage-out phase.
                        _effectCaptionGameEnd.endLoop();
                        _setGameEndPhase(PHASE.GAME_END_2);
                    }
                );
                // -1 stops this block from running again.
                _gameEndFrame = -1;
            }
        }
        // Called every frame, including after the button is open.
        _nextWnd.Control();
    }
    protected override void _stepResult()
    {
        // Items are cleared before the result step.
        _itemManager.clearItem();
        _setStep(PHASE.RESULT);    // result no movie
    }
    private void _cbJoinStatus(bool bJoin)
    {
        // チーム脱退
        if (!bJoin)
        {
            // Only leaving is recorded; rejoining does not reset the flag.
            _bTeamOut = true;
        }
    }
}
