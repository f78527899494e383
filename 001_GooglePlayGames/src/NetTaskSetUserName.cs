/*
 * Sends a user name under protocol 1001 through NetManager with the retry hook. Only a zero
 * errorCode runs _receiveCommon and yields true.
 */
using UnityEngine;

public class NetTaskSetUserName : NetTask
{
	public NetTaskSetUserName(ZnCallback.NetResultCallback cbRecv, string name) : base(cbRecv, true)
	{
		_param["name"] = name;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 1001;} }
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
