/*
 * Sends a request with no parameters under protocol 4100. On a zero errorCode it hands the reply
 * to _receiveCommon and reports true; otherwise it reports false.
 */
using UnityEngine;

public class NetTaskReferenceBookGet : NetTask
{
	public NetTaskReferenceBookGet(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 4100;} }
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
