using UnityEngine;

/// <summary>
/// Sends a request with no parameters under protocol 6332. A zero errorCode passes the reply to
/// _receiveCommon and returns true; other codes return false.
/// </summary>
public class NetTaskTeamLotteryIn : NetTask
{
	public NetTaskTeamLotteryIn(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}

	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6332;} }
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
