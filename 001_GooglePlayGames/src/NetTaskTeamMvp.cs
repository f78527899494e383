/*
 * Fetches team MVP data under protocol 6325. On success it stores the detail list when present and
 * sets the announced flag from the reply's result code.
 */
using UnityEngine;
using System.Collections;

public class NetTaskTeamMvp : NetTask
{
	public NetTaskTeamMvp(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}

	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6325;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			if(res.data["aTeamMvpInfoDetail"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamMvpInfoDetail(res.data["aTeamMvpInfoDetail"] as ArrayList);
			}

			// A result of 21 clears m_bAnnouncedMvp; any other value, including a missing one
			// converted by toInt, sets it.
			int result = AScomp.toInt(res.data["result"]);
			if(result == 21)
			{
				ProfileSystem.m_profileUser.m_team.m_bAnnouncedMvp = false;
			}
			else
			{
				ProfileSystem.m_profileUser.m_team.m_bAnnouncedMvp = true;
			}

			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
