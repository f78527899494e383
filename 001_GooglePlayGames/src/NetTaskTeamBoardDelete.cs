/*
 * Sends a board message index under protocol 6319. On errorCode 0 it refreshes the team's board
 * messages and the reload time from the reply, and drops cached team info when the reply flags a
 * team change.
 */
using UnityEngine;

public class NetTaskTeamBoardDelete : NetTask
{
	public NetTaskTeamBoardDelete(ZnCallback.NetResultCallback cbRecv, TeamMessageIndex index) : base(cbRecv, true)
	{
		_param["index"] = index.getHash();
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6319;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// Passes 0 in the slot where NetTaskTeamBoardList passes its requestType.
			ProfileSystem.m_profileUser.m_team.updateBoardMessage(res.data, 0);
			if(AScomp.toBoolean(res.data["bTeamUpdate"]))
			{
				ProfileSystem.m_profileUser.m_team.invalidateTeamInfo();
			}
			// When bbsUpdateTime is absent, the reload time falls back to 15.
			if(res.data["bbsUpdateTime"] != null)
			{
				ProfileSystem.m_profileUser.m_team.m_bbsReloadTime		= AScomp.toInt(res.data["bbsUpdateTime"]);
			}
			else
			{
				ProfileSystem.m_profileUser.m_team.m_bbsReloadTime		= 15;
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
