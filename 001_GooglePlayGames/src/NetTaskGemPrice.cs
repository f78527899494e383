using UnityEngine;

/// <summary>
/// Requests price data with no parameters. On success it applies only the shared result handling;
/// otherwise it returns false.
/// </summary>
public class NetTaskGemPrice : NetTask
{
	public NetTaskGemPrice(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get
		{
			return 7100;
		}
	}


	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}


	override public bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}

		return false;
	}
}
