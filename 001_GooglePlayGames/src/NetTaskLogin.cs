/*
 * Logs in with a token, which is the only parameter. A reply with no error updates the resume type
 * and system switches, clears all registered event script infos, and then runs _receiveCommon; an
 * error returns false.
 */
using System.Collections;


public class NetTaskLogin : NetTask
{
    public NetTaskLogin(ZnCallback.NetResultCallback cbRecv, string token)
        : base(cbRecv, true)
    {
        _param["token"] = token;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 1000; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
			// Convert.ToInt32 turns a missing resumeType, which reads as null, into 0.
			ProfileSystem.getInstance().m_resumeType = System.Convert.ToInt32(res.data["resumeType"]);

            ProfileSystem.getInstance().varifySystemSwitch(res.data["aSystemSwitch"] as ArrayList);
            EventScriptManager.getInstance().allUnregisterInfos();
            
			_receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
