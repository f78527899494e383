/*
 * Starts a team member battle under protocol 5411 for an inquiry id. On success it replaces the
 * user's monster profiles with the aMonsterList from the reply.
 */
using UnityEngine;
using System.Collections;

public class NetTaskTeamMemberBattleStart : NetTask
{
	public NetTaskTeamMemberBattleStart(ZnCallback.NetResultCallback cbRecv,uint inquiryId) : base(cbRecv, true)
	{
		// The uint id goes through AScomp.toInt before it is stored in the parameters.
		_param["inquiryId"] = AScomp.toInt(inquiryId);
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 5411;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		DebugUtil.printf("----- NetTaskTeamMemberBattleStart.request");
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		DebugUtil.printf("----- NetTaskTeamMemberBattleStart.receive");
		if(res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as ArrayList);
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
