/*
 * Sends the current formation. The constructor collects formation objects for monsters marked for
 * the carriage party, and the response gets only the shared handling.
 */
using UnityEngine;
using System.Collections;

public class NetTaskFormationSend : NetTask
{
	public NetTaskFormationSend( ZnCallback.NetResultCallback cbRecv )
		:base( cbRecv, true )
	{
		_param[ "aMonster" ] = new ArrayList();
		foreach( ProfileMonster pm in ProfileSystem.m_profileUser.m_aMonsterList )
		{
			if( pm.m_bCarriageParty )
			{
				(_param[ "aMonster" ] as ArrayList).Add( pm.getFormationObject() );
			}
			// Every monster's update flag is cleared when the task is built, not when the server
			// confirms, including monsters left out of the list.
			pm.resetUpdateFlag();
		}
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	public override int m_protocolId
	{
		get{ return 1021; }
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
