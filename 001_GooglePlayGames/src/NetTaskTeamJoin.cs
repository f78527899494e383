using UnityEngine;

/// <summary>
/// Sends a team id, a mail id and a keyword under protocol 6308. On errorCode 0 it clears the local
/// team board messages before the common handling.
/// </summary>
public class NetTaskTeamJoin : NetTask
{
	public NetTaskTeamJoin(ZnCallback.NetResultCallback cbRecv,string teamId, int mailId, string keyword) : base(cbRecv, true)
	{
		_param["teamId"] = teamId;
		_param["mailId"] = mailId;
		_param["keyword"] = keyword;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6308;} }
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
