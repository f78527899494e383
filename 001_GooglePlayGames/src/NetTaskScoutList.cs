/*
 * Requests a list under protocol 3400 with no parameters. A zero errorCode passes the reply to
 * _receiveCommon and returns true; any other code returns false.
 */
using UnityEngine;

public class NetTaskScoutList : NetTask
{
	protected static Object _resultCashData = null;

	public NetTaskScoutList(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 3400;} }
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
