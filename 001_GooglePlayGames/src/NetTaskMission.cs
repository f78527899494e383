/// <summary>
/// Requests the mission data with no parameters. A reply with no error goes to _receiveCommon and
/// returns true, and an error reply returns false; nothing else in local state is changed here.
/// </summary>
public class NetTaskMission : NetTask
{
    protected LotteryManager _lotoman;

    public NetTaskMission(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1060; } }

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
