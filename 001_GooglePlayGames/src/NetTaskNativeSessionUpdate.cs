/// <summary>
/// Refreshes the native session. request reads NetManager's current native session id at send time
/// and sends it. A reply with no error sets the user's new-game flag from newGame before
/// _receiveCommon runs; Convert.ToBoolean gives false for a missing value.
/// </summary>
public class NetTaskNativeSessionUpdate : NetTask
{
    public NetTaskNativeSessionUpdate(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1009; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        _param["nativeSessionId"] = NetManager.getInstance().m_nativeSessionId;
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            ProfileSystem.m_profileUser.m_bNewGame = System.Convert.ToBoolean(res.data["newGame"]);
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
