/*
 * Reports the end of a journey. The constructor copies the caller's result table into the request
 * parameters and clears the equest clear flag, and request sends those parameters under this
 * task's protocol id. On a reply with no error, receive first applies the journey-specific updates
 * and then runs _receiveCommon. Those updates refresh stamina, keep the stamina-filled local
 * notification in line with it, and pass the returned quest info, quest rewards and rental items
 * to EquestManager. An error reply returns false and changes nothing.
 */
using System.Collections;

public class NetTaskJourneyEnd : NetTask
{
    protected ArrayList _aItemEffect;

    public NetTaskJourneyEnd(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj)
        : base(cbRecv, true)
    {
        // Each key is read from sendObj by name, and a key missing from the Hashtable reads as
        // null and is sent as a null entry. The treasure count is the one renamed field: it is
        // read as numTreature and sent as getTreasureNum.
        _param["questResult"] = sendObj["questResult"];
        _param["aMonsBattleResult"] = sendObj["aMonsBattleResult"];
        _param["aItem"] = sendObj["aItem"];
        _param["getTreasureNum"] = sendObj["numTreature"];
        _param["gold"] = sendObj["gold"];
        _param["aUseItem"] = sendObj["aUseItem"];
        _param["aMonsKillInfo"] = sendObj["aMonsKillInfo"];
        _param["aItemEffect"] = sendObj["aItemEffect"];
        _param["encountIdx"] = sendObj["encountIdx"];
        _param["average"] = sendObj["average"];
        _param["damage"] = sendObj["damage"];
        _param["sumDamage"] = sendObj["sumDamage"];
        _param["sumHeal"] = sendObj["sumHeal"];
        _param["sumAction"] = sendObj["sumAction"];
        _param["sumDrag"] = sendObj["sumDrag"];
        _aItemEffect = (ArrayList)sendObj["aItemEffect"];

        EquestManager.getInstance().resetClearFlag();
    }
    
    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1011; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            _recieveCommonJoureneyEnd(res);
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }

    protected void _recieveCommonJoureneyEnd(NetResult res)
    {
        Hashtable userData = res.data["userData"] as Hashtable;
		ProfileSystem.m_profileUser.verifyStamina(userData);

        ProfileUser user = ProfileSystem.m_profileUser;
        // While moves are below the limit, a notification is scheduled for m_moveRecoverTime; once
        // moves reach the limit, any registered one is removed.
        if (user.m_limitMove > user.m_move)
        {
            string title = MessageManager.getInstance().getMessage(2127);
            string body = MessageManager.getInstance().getMessage(2126);

            AsDate fillTimeLast = ZnUtils.unixTime2Date(user.m_moveRecoverTime);
            // The AsDate month is raised by one when building the System.DateTime, whose months
            // run from 1 to 12.
            PushNotificationPlugin.RegistLocalPushNotification(PUSH_TYPEID.STAMINA_FILLED, new System.DateTime(fillTimeLast.fullYear, fillTimeLast.month + 1, fillTimeLast.date, fillTimeLast.hours, fillTimeLast.minutes, fillTimeLast.seconds), title, body);
        }
        else
        {
            if (PushNotificationPlugin.IsRegisteredLocalPushNotification(PUSH_TYPEID.STAMINA_FILLED))
            {
                PushNotificationPlugin.UnregistLocalPushNotification(PUSH_TYPEID.STAMINA_FILLED);
            }
        }

        // EQuest
        EquestManager.getInstance().resetClearFlag();
        if (res.data["aQuestInfo"] != null)
        {
            // For each quest entry, the hunt check runs first and its result is passed into
            // updateAcceptEquest.
            foreach (Hashtable quest in res.data["aQuestInfo"] as ArrayList)
            {
                bool isAttainHunt = EquestManager.getInstance().checkEQuestAttainHunt(quest);
                EquestManager.getInstance().updateAcceptEquest(quest, isAttainHunt);
            }
        }

		if (res.data["aQuestReward"] != null)
		{
            EquestManager.getInstance().addAcceptEQuestReward(res.data["aQuestReward"] as ArrayList);
		}

		if (res.data["aRentalItem"] != null)
		{
            EquestManager.getInstance().subAcceptEQuestItems(res.data["aRentalItem"] as ArrayList);
		}
    }
}
