using UnityEngine;

/// <summary>
/// Sends a new team name under protocol 6303 via NetManager. Only errorCode 0 triggers
/// _receiveCommon and returns true.
/// </summary>
public class NetTaskTeamChangeName : NetTask
{
	public NetTaskTeamChangeName(ZnCallback.NetResultCallback cbRecv , string name) : base(cbRecv , true )
	{
		_param["name"] = name ;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6303;} }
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
