/// <summary>
/// Sends the team treasure-box open request with an empty parameter table through NetManager, with
/// _cbRetry as the retry hook; a successful reply goes to the shared _receiveCommon handling and
/// returns true, while any other error code returns false.
/// </summary>
public class NetTaskTeamOpenTreasureBox : NetTask
{
	public				NetTaskTeamOpenTreasureBox( ZnCallback.NetResultCallback cbRecv ) : base( cbRecv, true ) {
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_OPEN_TREASURE; }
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
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
