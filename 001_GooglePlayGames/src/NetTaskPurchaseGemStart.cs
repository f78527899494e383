/*
 * Sends an item id, a yen amount and two coin counts to the server under protocol 2921 through the
 * shared NetManager. The reply counts as a success only when its errorCode is 0. Any other code
 * returns false without running _receiveCommon.
 */
using UnityEngine;

public class NetTaskPurchaseGemStart : NetTask
{
	public NetTaskPurchaseGemStart(ZnCallback.NetResultCallback cbRecv, string itemId, int yen, int coin, int coinFree) : base(cbRecv, true)
	{
		_param["itemId"] = itemId;
		_param["yen"] = yen;
		_param["coin"] = coin;
		_param["coinFree"] = coinFree;
	}
	public override void release()
	{
		base.release();
	}
	public override int m_protocolId { get { return 2921; } }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
