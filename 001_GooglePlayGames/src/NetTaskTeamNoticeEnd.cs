/// <summary>
/// Sends the team notice-end request with no parameters and, on a successful reply, records the
/// server's join wait time in the user's team profile before the shared handling runs; any other
/// error code returns false.
/// </summary>
public class NetTaskTeamNoticeEnd : NetTask
{
	public				NetTaskTeamNoticeEnd( ZnCallback.NetResultCallback cbRecv ) : base( cbRecv, true ) {
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_NOTICE_END; }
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
			// Overwrites the stored release time on every success, converting joinWaitTime with
			// AScomp.toInt.
			ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime = AScomp.toInt(res.data["joinWaitTime"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
