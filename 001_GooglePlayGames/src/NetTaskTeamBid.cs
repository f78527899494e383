/*
 * Sends an item id and a gold amount under protocol 6323. On success it takes the user's gold from
 * the reply.
 */
using UnityEngine;

public class NetTaskTeamBid : NetTask
{
	public NetTaskTeamBid(ZnCallback.NetResultCallback cbRecv, int itemId, int gold) : base(cbRecv, true)
	{
		_param["itemId"] = itemId;
		_param["gold"] = gold;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6323;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// Gold is overwritten only when the reply carries a gold value; otherwise the local
			// value is kept.
			if(null != res.data["gold"])
			{
				ProfileSystem.m_profileUser.m_gold					= AScomp.toInt(res.data["gold"]);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
