/*
 * Sends a monster id and a new nickname under protocol 1015. It updates the local monster's nick
 * only when the reply allows it.
 */
using UnityEngine;
using System;

public class NetTaskSetMonsterNick : NetTask
{
	public NetTaskSetMonsterNick(ZnCallback.NetResultCallback cbRecv, int monsId, string nick) : base(cbRecv, true)
	{
		_param["monsId"] = monsId;
		_param["nick"] = nick;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 1015;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		// Code 7001 is handled exactly like 0: both run the nickname step and _receiveCommon and
		// return true.
		if(res.errorCode == 0 || res.errorCode == 7001)
		{
			// Convert.ToBoolean(0) is false, so the nick is written only when bResult is false. A
			// monster id missing from the profile is skipped.
			if(Convert.ToBoolean(res.data["bResult"]) == Convert.ToBoolean(0))
			{
				ProfileMonster monster = ProfileSystem.m_profileUser.getMonsterProfile(((int)_param["monsId"]));
				if(null != monster)
				{
					monster.m_nick = (string)_param["nick"];
				}
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
