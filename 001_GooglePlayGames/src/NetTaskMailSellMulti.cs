/*
 * Sells the mails whose ids the caller passes in, sending that list as given. On success the
 * user's gold is set to the reply's gold value before _receiveCommon runs.
 */
using System.Collections;


public class NetTaskMailSellMulti : NetTask
{
    public NetTaskMailSellMulti(ZnCallback.NetResultCallback cbRecv, ArrayList aMialId)
        : base(cbRecv, true)
    {
        _param["aMailIdx"] = aMialId;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 4006; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            int gold = AScomp.toInt(res.data["gold"]);

            // The gold is overwritten with the server's value, not added to.
            ProfileSystem.m_profileUser.m_gold = gold;

            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
