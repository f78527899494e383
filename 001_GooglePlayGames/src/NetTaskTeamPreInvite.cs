/// <summary>
/// Sends a team pre-invitation request carrying one inquiryId; a successful reply goes to the
/// shared _receiveCommon handling and returns true, and any other error code returns false without
/// touching the profile.
/// </summary>
public class NetTaskTeamPreInvite : NetTask
{
	public				NetTaskTeamPreInvite( ZnCallback.NetResultCallback cbRecv, int inquiryId ) : base( cbRecv, true ) {
		_param["inquiryId"] = inquiryId;
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_PRE_INVITATION; }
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
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
