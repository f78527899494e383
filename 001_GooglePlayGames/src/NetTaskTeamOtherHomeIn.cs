/*
 * Asks the server for another player's team home, sending the inquiry id list; on success with
 * result 0 it builds a TeamOtherPlayerProfile from the returned userData and treasureStatus and
 * stores it as the team's current other-home profile.
 */
using System.Collections;


public class NetTaskTeamOtherHomeIn : NetTask
{
	public				NetTaskTeamOtherHomeIn( ZnCallback.NetResultCallback cbRecv, ArrayList aInquiryId ) : base( cbRecv, true ) {
		// The list is put into the parameter table by reference under aInquiryId.
		_param["aInquiryId"] = aInquiryId;
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_OTHER_HOME_IN; }
	}


	public override void			request( NetSender.EndCallback cbResult ) {
		NetManager.getInstance().sendProtocol(
			m_protocolId,
			_param,
			cbResult,
			new NetSender.RetryCallback( _cbRetry ) );
	}


	public override bool			receive( NetResult res ) {
		if (res.errorCode == (int)NetTask.ERROR.SUCCESS)
		{
			int result = AScomp.toInt(res.data["result"]);
			// A non-zero result leaves the previous m_otherHomeIn in place, yet the call still
			// counts as a success and returns true.
			if (result == 0)
			{
				TeamOtherPlayerProfile profile = new TeamOtherPlayerProfile();
				profile.setProfile(res.data["userData"] as Hashtable);
				profile.m_treasureStatus = AScomp.toInt(res.data["treasureStatus"]);

				ProfileSystem.m_profileUser.m_team.m_otherHomeIn = profile;
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
