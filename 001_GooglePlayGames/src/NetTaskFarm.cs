/*
 * Requests farm data, asking for the full monster list only until it has been received once. On
 * success a returned list replaces every monster profile.
 */
using UnityEngine;
using System.Collections;

public class NetTaskFarm : NetTask
{
	public NetTaskFarm( ZnCallback.NetResultCallback cbRecv )
		:base( cbRecv, true )
	{
		// Once m_bAllMonsterRecieve is set, later requests omit bAllMonster.
		if( !ProfileSystem.getInstance().m_bAllMonsterRecieve )
		{
			_param[ "bAllMonster" ] = true;
		}
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 1023; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			// The flag is set only when the list actually arrives, so a response without it leaves
			// the next request still asking.
			if( res.data[ "aMonsterList" ] != null )
			{
				ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
				ProfileSystem.m_profileUser.setMonsterProfileAll( res.data[ "aMonsterList" ] as ArrayList );
			}
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
