/*
 * Reports a team member battle result under protocol 5412, with debug prints around sending and
 * receiving. Success is errorCode 0.
 */
using UnityEngine;
using System.Collections;

public class NetTaskTeamMemberBattleEnd : NetTask
{
	public NetTaskTeamMemberBattleEnd(ZnCallback.NetResultCallback cbRecv, Hashtable sendObj ) : base(cbRecv, true)
	{
		// Only the result entry of sendObj is sent; its other keys are ignored.
		_param["result"] = sendObj["result"];
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 5412;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		DebugUtil.printf("----- NetTaskTeamMemberBattleEnd.request");
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		DebugUtil.printf("----- NetTaskTeamMemberBattleEnd.receive");
		if(res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
