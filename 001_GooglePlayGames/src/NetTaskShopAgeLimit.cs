/*
 * Sends a request with no parameters under protocol 2917. On errorCode 0 the reply goes through
 * _receiveCommon and true is returned; otherwise false.
 */
using UnityEngine;

public class NetTaskShopAgeLimit : NetTask
{
	public NetTaskShopAgeLimit(ZnCallback.NetResultCallback cbRecv) : base(cbRecv,true)
	{}

	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 2917;} }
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
