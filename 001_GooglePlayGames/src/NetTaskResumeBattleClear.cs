/*
 * Sends a request with no parameters under protocol 1018, with _cbRetry as its retry hook. Only
 * errorCode 0 runs _receiveCommon and returns true.
 */
using UnityEngine;

public class NetTaskResumeBattleClear : NetTask
{
	public NetTaskResumeBattleClear(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 1018;} }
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
