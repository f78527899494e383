/*
 * Ends an event boss battle using the journey-end handling it inherits; only the protocol id
 * differs. A successful receive runs the journey-end update, then the shared result handling.
 */
using UnityEngine;
using System.Collections;

public class NetTaskEventBossBattleEnd : NetTaskJourneyEnd
{
	/// <summary>
	/// The as cast passes null to the base when sendObj is not a Hashtable.
	/// </summary>
	public NetTaskEventBossBattleEnd( ZnCallback.NetResultCallback cbRecv, object sendObj )
		: base( cbRecv, sendObj as Hashtable )
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 5501; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			_recieveCommonJoureneyEnd(res);

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
