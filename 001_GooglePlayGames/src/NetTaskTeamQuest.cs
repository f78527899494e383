/// <summary>
/// Requests the team quest list with no parameters; on success the reply is left to the shared
/// _receiveCommon handling and true is returned, otherwise false, so no quest data is stored by
/// this class itself.
/// </summary>
public class NetTaskTeamQuest : NetTask
{
	public				NetTaskTeamQuest( ZnCallback.NetResultCallback cbRecv ) : base( cbRecv, true ) {
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_TEAM_GET_QUEST_LIST; }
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
