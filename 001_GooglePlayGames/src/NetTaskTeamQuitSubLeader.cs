/// <summary>
/// Sends the team authority-return request and, when the server reports success with result 0, sets
/// the local user's own leader authority to the member type so the profile matches the server.
/// </summary>
public class NetTaskTeamQuitSubLeader : NetTask
{
	public				NetTaskTeamQuitSubLeader( ZnCallback.NetResultCallback cbRecv ) : base( cbRecv, true ) {
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_AUTHORITY_RETURN; }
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
			if (result == 0)
			{
				// Only result 0 changes the local authority; any other result keeps the current
				// authority but still returns true.
				ProfileSystem.m_profileUser.m_team.setMyLeaderAuth(ConstDefine.TEAM_LEADER_AUTH_TYPE_MEMBER);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
