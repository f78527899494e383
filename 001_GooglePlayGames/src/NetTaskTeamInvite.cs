using UnityEngine;

/// <summary>
/// Sends an inquiry id under protocol 6307. Only a zero errorCode runs _receiveCommon and returns
/// true.
/// </summary>
public class NetTaskTeamInvite : NetTask
{
	public NetTaskTeamInvite(ZnCallback.NetResultCallback cbRecv,int inquiryId) : base(cbRecv, true)
	{
		_param["inquiryId"] = inquiryId;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6307;} }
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
