using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the player's team state under protocol 6302. On errorCode 0 it writes the join wait time,
/// the team info, the level difference, MVP data, new icons and parade grade into the team profile.
/// Every field except the join wait time is optional.
/// </summary>
public class NetTaskTeamIn : NetTask
{
	public NetTaskTeamIn(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}

	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6302;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// joinWaitTime is read without the null check that guards the other keys.
			ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime = AScomp.toInt(res.data["joinWaitTime"]);
			// A missing myTeamInfo resets the local team info instead of leaving earlier data in
			// place.
			if(res.data["myTeamInfo"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamInfo(res.data["myTeamInfo"] as Hashtable);
			}
			else
			{
				ProfileSystem.m_profileUser.m_team.resetTeamInfo();
			}
			// The remaining keys are applied independently, each only when present.
			if(res.data["levelDiff"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receieveLevelDiff(AScomp.toInt(res.data["levelDiff"]));
			}
			if(res.data["myTeamMvpInfo"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamMvpInfoTeamIn(res.data["myTeamMvpInfo"] as Hashtable);
			}
			if(res.data["aNewIconType"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamNewIcon(res.data["aNewIconType"] as ArrayList);
			}
			if(res.data["aTeamMemberMvpInfo"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveMemberMvpInfo(res.data["aTeamMemberMvpInfo"] as ArrayList);
			}
			if(res.data["eventParadeGrade"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveEventParadeGrade(res.data["eventParadeGrade"] as Hashtable);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
