/*
 * Ends an event list boss fight with the same flow as the event boss battle end. The inherited
 * journey-end update runs, then the shared handling; failure returns false with no changes.
 */
using UnityEngine;
using System.Collections;

public class NetTaskEventListBossEnd : NetTaskJourneyEnd
{
	/// <summary>
	/// A sendObj that is not a Hashtable reaches the base as null.
	/// </summary>
	public NetTaskEventListBossEnd( ZnCallback.NetResultCallback cbRecv, object sendObj)
		: base( cbRecv, sendObj as Hashtable )
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 2102; }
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
