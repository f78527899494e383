using UnityEngine;

/// <summary>
/// Sends a request with no parameters under protocol 6311. On errorCode 0 it resets the local team
/// board messages, runs _receiveCommon and returns true.
/// </summary>
public class NetTaskTeamDropOut : NetTask
{

	public NetTaskTeamDropOut(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}

	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6311;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_team.resetBoardMessage();
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
