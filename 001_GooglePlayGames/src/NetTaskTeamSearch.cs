/// <summary>
/// Runs a team search in one of three modes and, on success, stores the returned joinWaitTime as
/// the team's limit release time before common handling. Each short constructor forwards to the
/// four-argument one, filling the unused fields with -1 or an empty string.
/// </summary>
public class NetTaskTeamSearch : NetTask
{
	/// <summary>
	/// Pick-up search: slogan -1 and an empty teamId.
	/// </summary>
	public				NetTaskTeamSearch( ZnCallback.NetResultCallback cbRecv ) : this( cbRecv, ConstDefine.TEAM_SEARCH_TYPE_PICKUP, -1, string.Empty ) {
	}
	/// <summary>
	/// Search for one team by its id; slogan is sent as -1.
	/// </summary>
	public				NetTaskTeamSearch( ZnCallback.NetResultCallback cbRecv, string teamId ) : this( cbRecv, ConstDefine.TEAM_SEARCH_TYPE_UNIQUE, -1, teamId ) {
	}
	/// <summary>
	/// Search by slogan; teamId is sent empty.
	/// </summary>
	public				NetTaskTeamSearch( ZnCallback.NetResultCallback cbRecv, int slogan ) : this( cbRecv, ConstDefine.TEAM_SEARCH_TYPE_NORMAL, slogan, string.Empty ) {
	}

	public				NetTaskTeamSearch( ZnCallback.NetResultCallback cbRecv, int type, int slogan, string teamId ) : base( cbRecv, true ) {
		// All three keys are written in every mode, so the server always receives type, slogan and
		// teamId.
		_param["type"] = type;
		_param["slogan"] = slogan;
		_param["teamId"] = teamId;
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_SEARCH; }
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
			ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime = AScomp.toInt(res.data["joinWaitTime"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
