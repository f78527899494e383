using UnityEngine;

/// <summary>
/// Fetches team board messages for an index and a request type under protocol 6317. It then
/// refreshes board messages, reload time and team name from the reply.
/// </summary>
public class NetTaskTeamBoardList : NetTask
{
	public NetTaskTeamBoardList(ZnCallback.NetResultCallback cbRecv, TeamMessageIndex index, int requestType = 0) : base(cbRecv, true)
	{
		_param["index"] = index.getHash();
		// requestType defaults to 0. It is stored boxed as an int and cast back with (int) in
		// receive, so it must stay an int.
		_param["requestType"] = requestType;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6317;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// The same requestType that was sent tells updateBoardMessage how to apply the reply.
			ProfileSystem.m_profileUser.m_team.updateBoardMessage(res.data, (int)_param["requestType"]);
			if(AScomp.toBoolean(res.data["bTeamUpdate"]))
			{
				ProfileSystem.m_profileUser.m_team.invalidateTeamInfo();
			}
			if(res.data["bbsUpdateTime"] != null)
			{
				ProfileSystem.m_profileUser.m_team.m_bbsReloadTime		= AScomp.toInt(res.data["bbsUpdateTime"]);
			}
			else
			{
				ProfileSystem.m_profileUser.m_team.m_bbsReloadTime		= 15;
			}
			// The name is cleared first, so a reply without teamName leaves it empty instead of
			// holding an earlier name.
			ProfileSystem.m_profileUser.m_team.m_teamName				= string.Empty;
			if(res.data["teamName"] != null)
			{
				ProfileSystem.m_profileUser.m_team.m_teamName			= (string)res.data["teamName"];
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
