/*
 * Gathers the status objects of the flagged monsters in the user profile and sends them as
 * aMonster under protocol 1051. Success is errorCode 0.
 */
using UnityEngine;
using System.Collections;

public class NetTaskStatusUpdate : NetTask
{
	public NetTaskStatusUpdate(ZnCallback.NetResultCallback cbRecv) : base(cbRecv , true )
	{
		ArrayList arr = new ArrayList() ; 
		foreach( ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			if( mons.m_bUpdateStatus )arr.Add(mons.getUpdateStatusObject()) ;
			// Each monster's flag is reset here, whether it was flagged or not, while the task is
			// built and before any reply arrives. When no monster is flagged, an empty list is
			// sent.
			mons.resetUpdateFlag();
		}
		_param["aMonster"] = arr ;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 1051;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
