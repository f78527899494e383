using UnityEngine;
using System.Collections;

/// <summary>
/// Requests team item lists under protocol 6322. On success it forwards the new shop items and new
/// bought items to the team profile.
/// </summary>
public class NetTaskTeamGetItemList : NetTask
{
	public NetTaskTeamGetItemList(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6322;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0)
		{
			// Each list is applied only when present. The "as ArrayList" cast yields null for a
			// value of another type.
			if(res.data["aNewShopItem"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamNewShopItem(res.data["aNewShopItem"] as ArrayList);
			}

			if(res.data["aNewBoughtItem"] != null)
			{
				ProfileSystem.m_profileUser.m_team.receiveTeamNewBoughtItem(res.data["aNewBoughtItem"] as ArrayList);
			}
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
