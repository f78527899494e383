/// <summary>
/// Sends the tutorial-off protocol with no parameters; a successful reply goes to _receiveCommon
/// and returns true, any other error code returns false, and nothing in the profile is set directly
/// here.
/// </summary>
public class NetTaskTutorialOff : NetTask
{
	public				NetTaskTutorialOff( ZnCallback.NetResultCallback cbRecv ) : base( cbRecv, true ) {
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_SEND_TUTORIAL_OFF; }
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
