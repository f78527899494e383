/// <summary>
/// Sends the player's introduction text. A reply with no error is handed to _receiveCommon and true
/// is returned, while any error code returns false.
/// </summary>
public class NetTaskProfileIntroduction : NetTask
{
	public NetTaskProfileIntroduction(ZnCallback.NetResultCallback cbRecv, string introduction)
		:base(cbRecv, true)
	{
		_param["introduction"]= introduction;
	}
	
	public override void	release()
	{
		base.release();
	}

	public override int	m_protocolId { get { return 3801; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == ERROR_CODE.ERR_NONE)
		{
			_receiveCommon(res);

			return true;
		}

		return false;
	}
}
