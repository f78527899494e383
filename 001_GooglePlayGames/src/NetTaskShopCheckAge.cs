/*
 * Queries protocol 2915 with no parameters. On errorCode 0 it copies the reply's age value into
 * the user profile before the common handling runs.
 */
using UnityEngine;

public class NetTaskShopCheckAge : NetTask
{
	public NetTaskShopCheckAge(ZnCallback.NetResultCallback cbRecv) : base(cbRecv,true)
	{}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 2915;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.m_age		= AScomp.toInt(res.data["age"]);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
