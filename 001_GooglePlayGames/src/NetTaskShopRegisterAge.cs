/*
 * Sends a birth year-month string under protocol 2916. On errorCode 0 it stores the age value from
 * the reply in the user profile, then runs the common handling.
 */
using UnityEngine;

public class NetTaskShopRegisterAge : NetTask
{
	public NetTaskShopRegisterAge(ZnCallback.NetResultCallback cbRecv,string birth) : base(cbRecv,true)
	{
		_param["birthYearMonth"] = birth;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 2916;} }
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
