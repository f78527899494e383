/// <summary>
/// Starts a journey. The constructor captures the user's toBaseId and the encounter area index from
/// the battle resume data, so later changes to them do not reach this request. On success, receive
/// runs _receiveCommon and then passes the reply to setQuestProfile with true; an error returns
/// false.
/// </summary>
public class NetTaskJourneyStart : NetTask
{
    public NetTaskJourneyStart(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
        _param["toBaseId"] = ProfileSystem.m_profileUser.m_toBaseId;
        _param["startIdx"] = ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx;
    }
    
    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1010; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            _receiveCommon(res);
            ProfileSystem.m_profileUser.setQuestProfile(res.data, true);
            return true;
        }
        else
        {
            return false;
        }
    }

}
