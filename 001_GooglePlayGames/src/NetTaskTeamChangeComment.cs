using UnityEngine;

/// <summary>
/// Sends a team comment string under protocol 6330. A zero errorCode passes the reply to
/// _receiveCommon and returns true.
/// </summary>
public class NetTaskTeamChangeComment : NetTask
{
	public NetTaskTeamChangeComment(ZnCallback.NetResultCallback cbRecv , string comment) : base(cbRecv , true )
	{
		_param["comment"] = comment ;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6330;} }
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
