/*
 * Starts a lottery draw for a ticket type and a count. On success, the ticket item in the reply,
 * when present, is applied to the user's items before _receiveCommon runs; an error reply returns
 * false.
 */
using System.Collections;


public class NetTaskLotteryStart : NetTask
{
    protected LotteryManager _lotoman;

    public NetTaskLotteryStart(ZnCallback.NetResultCallback cbRecv, int ticketType, int num)
        : base(cbRecv, true)
    {
        _param["ticketType"] = ticketType;
        _param["num"] = num;
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 4201; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            // A reply without ticketItem leaves the user's items untouched.
            if (res.data["ticketItem"] != null)
            {
                ProfileSystem.m_profileUser.verifyItemByNetItemInfo(res.data["ticketItem"] as Hashtable);
            }

            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
