/// <summary>
/// Fetches another player's profile.
/// </summary>
public class NetTaskPlayerProfile : NetTask
{
	private string _profileUserId;

	public NetTaskPlayerProfile(ZnCallback.NetResultCallback cbRecv, string userId)
		:base(cbRecv, true)
	{
		_profileUserId = userId;
		_param["profileUserId"] = userId;
	}
	
	public override void	release()
	{
		base.release();
	}

	public override int	m_protocolId { get { return 3800; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == ERROR_CODE.ERR_NONE)
		{
			// The requested user id, sent as a parameter, is also added to the reply so callbacks
			// know whose profile it is.
			res.data["profileUserId"] = _profileUserId;
			_receiveCommon(res);

			return true;
		}

		return false;
	}
}
