/*
 * Sends an event hash and a value, then on success syncs local state from the reply. After
 * _receiveCommon, it refreshes system switches, updates or adds changed monsters, removes deleted
 * ones and overwrites accepted equests. It then replaces the passenger list, subtracts consumed
 * items and sets the tutorial resource flag from system switch 5. aVerifyMons and aDelMons must be
 * present, since their counts are read without a null check; the other lists are optional.
 */
using System.Collections;


public class NetTaskPairingEvent : NetTask
{
    public NetTaskPairingEvent(ZnCallback.NetResultCallback cbRecv, uint eventId, int value)
        : base(cbRecv, true)
    {
        _param["hash"] = eventId;
        _param["value"] = value;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 3000; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            _receiveCommon(res);
            ProfileSystem.getInstance().varifySystemSwitch(res.data["aSystemSwitch"] as ArrayList);

            if ((res.data["aVerifyMons"] as ArrayList).Count > 0)
            {
                // Each entry is matched to a held monster by comparing its id with m_uniqId. A
                // match is updated in place, and an id with no match is added as a new monster.
                foreach (Hashtable monsInfo in res.data["aVerifyMons"] as ArrayList)
                {
                    ProfileMonster monster = null;
                    foreach (ProfileMonster monTmp in ProfileSystem.m_profileUser.m_aMonsterList)
                    {
                        if (AScomp.toInt(monsInfo["id"]) == monTmp.m_uniqId)
                        {
                            monTmp.setProfile(monsInfo);
                            monster = monTmp;
                            break;
                        }
                    }

                    if (monster == null)
                    {
                        ProfileSystem.m_profileUser.addMonster(monsInfo);
                    }
                }
            }

            if ((res.data["aDelMons"] as ArrayList).Count > 0)
            {
                // Each entry must be a boxed int, since the loop casts it to int.
                foreach (int monsId in res.data["aDelMons"] as ArrayList)
                {
                    ProfileSystem.m_profileUser.removeMonster(monsId);
                }
            }

            if (res.data["aAddQuestInfo"] != null && (res.data["aAddQuestInfo"] as ArrayList).Count > 0 )
            {
                foreach (Hashtable addQuest in res.data["aAddQuestInfo"] as ArrayList)
                {
                    EquestManager.getInstance().overwriteAcceptEquest(addQuest);
                }
            }

			if (res.data["aPassenger"] != null)
			{
				ProfileSystem.m_profileUser.m_aPassenger = res.data["aPassenger"] as ArrayList;
			}

            if (res.data["aDecrementItem"] != null)
            {
                foreach (Hashtable item in res.data["aDecrementItem"] as ArrayList)
                {
                    int iCount = AScomp.toInt(item["num"]);
                    if (iCount > 0) {
                        // This rewrites the reply's own entry: a num of 3 becomes -3 before it is
                        // passed to addItemProfile. Entries with num 0 or less are skipped.
                        item["num"] = -AScomp.toInt(item["num"]);
                        ProfileSystem.m_profileUser.addItemProfile(item);
                    }
                }
            }

            ResourceManager.getInstance().m_bTutorialResourceLoad = ProfileSystem.getInstance().isSystemSwitch(5);

            return true;
        }
        else
        {
            return false;
        }
    }
}
