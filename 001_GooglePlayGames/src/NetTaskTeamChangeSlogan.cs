using UnityEngine;

/// <summary>
/// Sends a slogan id under protocol 6305. A zero errorCode passes the reply to _receiveCommon and
/// returns true; other codes return false.
/// </summary>
public class NetTaskTeamChangeSlogan : NetTask
{
	public NetTaskTeamChangeSlogan(ZnCallback.NetResultCallback cbRecv , int id) : base(cbRecv , true )
	{
		_param["id"] = id ;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6305;} }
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
