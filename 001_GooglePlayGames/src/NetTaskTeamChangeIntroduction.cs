using UnityEngine;

/// <summary>
/// Sends team introduction text under protocol 6304. The parameter key is message, not
/// introduction. Success is a zero errorCode.
/// </summary>
public class NetTaskTeamChangeIntroduction : NetTask
{
	public NetTaskTeamChangeIntroduction(ZnCallback.NetResultCallback cbRecv , string introduction) : base(cbRecv , true )
	{
		_param["message"] = introduction ;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6304;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			_receiveCommon( res );
			return true;
		}
		return false;
	}
}
