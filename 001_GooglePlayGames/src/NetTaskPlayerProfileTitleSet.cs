/// <summary>
/// Sets the player's title by id. On success, the id is written into the reply data as titleId
/// before _receiveCommon runs, so the reply carries the chosen title onward.
/// </summary>
public class NetTaskPlayerProfileTitleSet : NetTask
{
	int _titleId;//応答エラーの際のメッセージ用

	public NetTaskPlayerProfileTitleSet(ZnCallback.NetResultCallback cbRecv, int titleId)
		:base(cbRecv, true)
	{
		_titleId	= titleId;
		_param["titleId"]= titleId;
	}
	
	public override void	release()
	{
		base.release();
	}

	public override int	m_protocolId { get { return 3821; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if (res.errorCode == ERROR_CODE.ERR_NONE)
		{
			res.data["titleId"]=_titleId;
			_receiveCommon(res);

			return true;
		}

		return false;
	}
}
