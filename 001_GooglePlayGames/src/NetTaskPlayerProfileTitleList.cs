/// <summary>
/// Requests the title list with no parameters set. A reply with no error goes to _receiveCommon and
/// returns true; otherwise false is returned.
/// </summary>
public class NetTaskPlayerProfileTitleList : NetTask
{
	public NetTaskPlayerProfileTitleList(ZnCallback.NetResultCallback cbRecv, string userId)
		:base(cbRecv, true)
	{
	}
	
	public override void	release()
	{
		base.release();
	}

	public override int	m_protocolId { get { return 3820; } }
	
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
