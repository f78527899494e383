/*
 * Runs the pre-login step with no parameters. A reply with no error sets the system profile, the
 * login waiting seconds, the session id, the native token and the first resource version, and sets
 * the network timeout when one is given. It then runs _receiveCommon.
 */
using System.Collections;


public class NetTaskPrelogin : NetTask
{
    public NetTaskPrelogin(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1005; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            ProfileSystem.getInstance().setSystemProfile(res.data["systemStatus"] as Hashtable);
            ProfileSystem.getInstance().setLoginWaitingSec(AScomp.toInt(res.data["waitingSec"]));
            NetManager.getInstance().setSessionId(AScomp.toUint(res.data["sessionId"]));
            NetManager.getInstance().setNativeToken((string)res.data["nativeToken"]);
            ProfileSystem.getInstance().m_firstPatchVersion = AScomp.toInt(res.data["firstResourceVer"]);

            // netTimeOutSec must be a boxed int for the cast, and a value of 30 becomes 30000
            // milliseconds. Without the key, the timeout is left as it was.
            if (res.data.ContainsKey("netTimeOutSec")) { NetManager.getInstance().m_netTimeOutMiliSec = (int)res.data["netTimeOutSec"]*1000; }

            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
