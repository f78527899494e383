/*
 * Tells the server under protocol 6326 which team NEW marker to clear, optionally for a list of
 * item categories.
 */
using UnityEngine;
using System.Collections;

public class NetTaskTeamNewIconEnd : NetTask
{
	// NEWを消す場所（newIconType、ConstDefine.TEAM_NEW_ICON_*）
	public enum TYPE
	{
		/// <summary>
		/// The only member so far, taken from the shared constant.
		/// </summary>
		SHOP = ConstDefine.TEAM_NEW_ICON_SHOP,
	}

	public NetTaskTeamNewIconEnd(ZnCallback.NetResultCallback cbRecv, int newIconType, ArrayList aCategory = null) : base(cbRecv, true)
	{
		_param["newIconType"] = newIconType;
		// aCategory defaults to null, and null is stored in the parameters as is.
		_param["aItemCategory"] = aCategory;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6326;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		// On errorCode 0 this returns true without calling _receiveCommon, unlike the other tasks
		// here.
		if(res.errorCode == 0)
		{
			return true;
		}
		return false;
	}
}
