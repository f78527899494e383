using UnityEngine;

/// <summary>
/// Sends a request with no parameters under protocol 2918. Only errorCode 0 runs _receiveCommon and
/// returns true.
/// </summary>
public class NetTaskShopGetDepositList : NetTask
{
	public NetTaskShopGetDepositList(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{}

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override int	m_protocolId { get { return 2918; } }
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
