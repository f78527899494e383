/*
 * Sends an item dealing request by category, id, count and type. It then passes each returned
 * item's count to the profile and overwrites gold with the server value.
 */
using UnityEngine;
using System.Collections;

public class NetTaskItemDealing : NetTask
{
	public NetTaskItemDealing( ZnCallback.NetResultCallback cbRecv, int categoy, int id, int num, int type )
		: base( cbRecv, true )
	{
		_param[ "category" ] = categoy;
		_param[ "id" ]       = id;
		_param[ "num" ]      = num;
		_param[ "type" ]     = type;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 2900; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			// Null entries in aDealingItem are skipped. Each of the rest passes the server's
			// category, id and num to setItemNum.
			foreach( Hashtable item in ( res.data[ "aDealingItem" ] as ArrayList ) )
			{
				if( item != null )
				{
					ProfileSystem.m_profileUser.setItemNum( AScomp.toInt( item[ "category" ] ), AScomp.toInt( item[ "id" ] ), AScomp.toInt( item[ "num" ] ) );
				}
			}

			ProfileUser pu = ProfileSystem.m_profileUser;
			pu.m_gold = AScomp.toInt( res.data[ "gold" ] );

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
