/*
 * Asks the server, under protocol 2902, to put an equip id on a monster. The change is written
 * into the local user profile only after the reply's errorCode is 0.
 */
using UnityEngine;

public class NetTaskSetEquip : NetTask
{
	private int _monsId;
	private int _equipId;

	public NetTaskSetEquip( ZnCallback.NetResultCallback cbRecv, int monsId, int equipId ) : base(cbRecv,true)
	{
		_param["monsId"] = monsId;
		_param["equipId"] = equipId;
		// These typed copies are the values receive later passes to setMonsterEquip.
		_monsId = monsId;
		_equipId = equipId;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 2902;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			ProfileSystem.m_profileUser.setMonsterEquip(_monsId , _equipId , false );
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
