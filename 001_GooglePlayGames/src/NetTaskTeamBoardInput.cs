using UnityEngine;

/// <summary>
/// Posts a message to the team board under protocol 6318. On success it refreshes the board
/// messages, the reload time and the input time from the reply, and invalidates team info if
/// bTeamUpdate is set.
/// </summary>
public class NetTaskTeamBoardInput : NetTask
{
	public NetTaskTeamBoardInput(ZnCallback.NetResultCallback cbRecv, string message) : base(cbRecv, true)
	{
		_param["message"] = message;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6318;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// Passes 0 as the request type, the same value NetTaskTeamBoardList uses by default.
			ProfileSystem.m_profileUser.m_team.updateBoardMessage(res.data, 0);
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
			// A reply without bbsInputTime sets the input time to 1, just as a missing
			// bbsUpdateTime sets the reload time to 15.
			if(res.data["bbsInputTime"] != null)
			{
				ProfileSystem.m_profileUser.m_team.m_bbsInputTime		= AScomp.toInt(res.data["bbsInputTime"]);
			}
			else
			{
				ProfileSystem.m_profileUser.m_team.m_bbsInputTime		= 1;
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
