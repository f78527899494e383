using UnityEngine;

/// <summary>
/// Sends a request with no parameters under protocol 6301. Only errorCode 0 runs _receiveCommon and
/// returns true; other codes return false.
/// </summary>
public class NetTaskTeamBreakUp : NetTask
{
	public NetTaskTeamBreakUp(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{ return 6301; } }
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
