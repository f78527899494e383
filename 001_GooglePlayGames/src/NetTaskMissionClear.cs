/// <summary>
/// Reports a mission by its id, which is the only parameter. A reply with no error is passed to
/// _receiveCommon and true is returned; any error code returns false without further work.
/// </summary>
public class NetTaskMissionClear : NetTask
{
    protected LotteryManager _lotoman;

	public NetTaskMissionClear(ZnCallback.NetResultCallback cbRecv, int id)
        : base(cbRecv, true)
    {
        _param["id"] = id;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1061; } }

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
