/*
 * Fetches the event lists. On a reply with no error, aEventList and aPreEventList are passed
 * together to FestivalBanner.normalizeEventBanner before _receiveCommon runs; an error reply
 * returns false.
 */
using System.Collections;
using UnityEngine;


public class NetTaskParadeEventList : NetTask
{
    protected static Object _resultCashData = null;

    public NetTaskParadeEventList(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, true)
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 2100; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
    }

    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            // Either list is passed as null when it is missing or is not an ArrayList.
            FestivalBanner.normalizeEventBanner(res.data["aEventList"] as ArrayList, res.data["aPreEventList"] as ArrayList);
            _receiveCommon(res);
            return true;
        }
        else
        {
            return false;
        }
    }
}
