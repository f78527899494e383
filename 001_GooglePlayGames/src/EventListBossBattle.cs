/*
 * Boss battle variant for an event list, with its own start and end network tasks and a static
 * next process id. Both the start and the end response carry the party's monster list under
 * "aMonsterList", which is kept in _aEndPartyMons. After the base done step, the user profile
 * verifies those monsters. AI pattern settings are not loaded, and the retire confirmation uses
 * its own message id.
 */
using System.Collections;
using static ZnCallback;

public class EventListBossBattle : BossBattle
{
    /// <summary>
    /// Static, so a value given to setNextProcessId is shared by every instance and stays until it
    /// is set again; it defaults to 100.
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

    protected ArrayList _aEndPartyMons ;
    // ---------------------------------------
    // コンストラクタ
    // ---------------------------------------

    public EventListBossBattle()
        : base()
    {

    }

    // ---------------------------------------
    // 着手
    // ---------------------------------------

    protected override bool _requestNetTaskBattleStart()
    {
        NetMediator.getInstance().request(new NetTaskEventListBossStart(_cbNetworkReceive));
        return false;
    }

    protected override void _cbNetworkReceive(NetResult res)
    {
        // Saved before the base handler runs. The end response later overwrites it, so _stepDone
        // verifies the list from the end response.
        _aEndPartyMons = res.data[ "aMonsterList" ] as ArrayList ;
        base._cbNetworkReceive(res);

    }

    protected override void _requesttNetTaskBattleEnd()
    {
        NetMediator.getInstance().request(new NetTaskEventListBossEnd(this._cbRecieveBattleEnd, _createSendParam()));
    }

    protected override void _cbRecieveBattleEnd(NetResult res)
    {
        _aEndPartyMons = res.data[ "aMonsterList" ] as ArrayList ;
        base._cbRecieveBattleEnd(res);
    }

    protected override void _setAiConfig()
    {
        // AIパターン設定読み込みしない
    }

    protected override void _createResult()
    {
        _result = new EventListBossResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
    }

    protected override void _stepDone()
    {
        base._stepDone();
        // This runs after the base has finished its done step, using the list saved from the end
        // response.
        ProfileSystem.m_profileUser.verifyMonster(this._aEndPartyMons);
    }
    protected override void _initialize()
    {
        base._initialize();
        _pauseMenu.m_retireYnMessageId = 432;
    }
}

/// <summary>
/// Result for this battle, with no behaviour beyond BattleResult.
/// </summary>
public class EventListBossResult : BattleResult
{
    public EventListBossResult(BattleParam battleParam, ArrayList aFriendMonster, pumpkin.display.Sprite backSp) : base(battleParam, aFriendMonster, backSp)
    { }

    public override void release()
    {
        base.release();
    }
}
