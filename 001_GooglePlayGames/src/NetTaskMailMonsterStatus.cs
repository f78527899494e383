/// <summary>
/// Requests status for one mail by sending its id as mailIdx. A reply with no error runs
/// _receiveCommon and returns true; otherwise it returns false and does nothing else.
/// </summary>
public class NetTaskMailMonsterStatus : NetTask
{
    public NetTaskMailMonsterStatus(ZnCallback.NetResultCallback cbRecv, int mailid)
        : base(cbRecv, true)
    {
        _param["mailIdx"] = mailid;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 4005; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
