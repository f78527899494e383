/*
 * Sends a price for the expedition coupon request. Success only runs the shared result handling,
 * and failure returns false.
 */
using UnityEngine;

public class NetTaskGemExpeditionCoupon : NetTask
{
	public NetTaskGemExpeditionCoupon(ZnCallback.NetResultCallback cbRecv, int price)
		: base(cbRecv, true)
	{
		_param[ "price" ] = price;
		
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get
		{
			return 7002;
		}
	}


	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}


	override public bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			_receiveCommon(res);

			return true;
		}

		return false;
	}
}
