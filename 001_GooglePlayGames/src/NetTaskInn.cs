/*
 * Requests inn data. When the response carries a monster list, it passes the list to verifyMonster
 * before the shared handling; without that key the monster profiles are left as they are.
 */
using UnityEngine;
using System.Collections;

public class NetTaskInn : NetTask
{
	public NetTaskInn( ZnCallback.NetResultCallback cbRecv )
		:base( cbRecv, true )
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 1800; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{

			if (res.data.ContainsKey("aMonsterList")) {
				ProfileSystem.m_profileUser.verifyMonster(res.data["aMonsterList"] as ArrayList);
			}

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
