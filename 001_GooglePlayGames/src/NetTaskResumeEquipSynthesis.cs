/*
 * Sends a request with no parameters under protocol 3302 and treats only errorCode 0 as success.
 */
using UnityEngine;

public class NetTaskResumeEquipSynthesis : NetTask
{
	public NetTaskResumeEquipSynthesis(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 3302;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
		// m_resumeType is zeroed right after the send call and before any reply arrives, so it
		// stays zero even when the reply later fails.
		ProfileSystem.getInstance().m_resumeType = 0;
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
