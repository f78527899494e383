/*
 * Requests formation data, asking for all monsters until the full list has arrived once. On
 * success it replaces every monster profile with the returned list.
 */
using UnityEngine;
using System.Collections;

public class NetTaskFormation : NetTask
{
	public NetTaskFormation( ZnCallback.NetResultCallback cbRecv )
		:base( cbRecv, true )
	{
		if( !ProfileSystem.getInstance().m_bAllMonsterRecieve )
		{
			_param[ "bAllMonster" ] = true;
		}
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	public override int m_protocolId
	{
		get{ return 1020; }
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			// Unlike the farm task, the flag is set on any success, whether or not aMonsterList is
			// present.
			ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
			_receiveCommon( res );
			ProfileSystem.m_profileUser.setMonsterProfileAll( res.data[ "aMonsterList" ] as ArrayList );
			return true;
		}

		return false;
	}
}
