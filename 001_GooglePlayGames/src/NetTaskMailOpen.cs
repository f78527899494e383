/// <summary>
/// Opens a single mail by sending its id as mailIdx. A reply with no error is handed to
/// _receiveCommon and true is returned, while an error reply returns false with no other change.
/// </summary>
public class NetTaskMailOpen : NetTask
{
    protected MailboxManager _mailman;

    public NetTaskMailOpen(ZnCallback.NetResultCallback cbRecv, int mailid, MailboxManager mailman)
        : base(cbRecv, true)
    {
        _mailman = mailman;
        _param["mailIdx"] = mailid;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 4002; } }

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
