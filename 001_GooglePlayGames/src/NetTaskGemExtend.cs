using UnityEngine;

/// <summary>
/// Sends an extend type and a price. A successful response gets only the shared result handling,
/// and a non-zero error code returns false without changes.
/// </summary>
public class NetTaskGemExtend : NetTask
{
	public NetTaskGemExtend(ZnCallback.NetResultCallback cbRecv, int extendType, int price)
		: base(cbRecv, true)
	{
		_param[ "extendType" ] = extendType;
		_param[ "price" ] = price;
		
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get
		{
			return 7001;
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
