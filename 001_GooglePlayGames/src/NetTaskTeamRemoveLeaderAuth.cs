/// <summary>
/// Sends an authority-removal request for the member given by inquiryId; the successful reply goes
/// only to the shared _receiveCommon handling, so no local authority field is changed here, and
/// other error codes return false.
/// </summary>
public class NetTaskTeamRemoveLeaderAuth : NetTask
{
	public				NetTaskTeamRemoveLeaderAuth( ZnCallback.NetResultCallback cbRecv, int inquiryId ) : base( cbRecv, true ) {
		_param["inquiryId"] = inquiryId;
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_AUTHORITY_REMOVE; }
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
