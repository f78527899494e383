/*
 * Sends an equipment dealing request with id, count, unique ids and a type. On success it updates
 * the profile's equipment according to that type and overwrites gold with the server value before
 * the shared handling.
 */
using UnityEngine;
using System.Collections;

public class NetTaskEquipDealing : NetTask
{
	private int		_type = 0;
	private ArrayList	_aUniqId = null;

	public NetTaskEquipDealing( ZnCallback.NetResultCallback cbRecv, int id, int num, ArrayList aUniqId, int type )
		: base( cbRecv, true )
	{
		_param[ "id" ]      = id;
		_param[ "num" ]     = num;
		_param[ "aUniqId" ] = aUniqId;
		_param[ "type" ]    = type;

		_type   = type;
		// A copy is kept so receive removes exactly the ids given at construction, even if the
		// caller later changes its list; the request itself still sends the caller's list.
		_aUniqId= aUniqId.Clone() as ArrayList;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 2901; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			// Type 0 adds every returned equip, and type 1 removes the stored ids. Any other type
			// changes only gold.
			if( _type == 0 )
			{
				ArrayList aDealing= res.data[ "aDealingEquip" ] as ArrayList;
				foreach( Hashtable hEquip in aDealing )
				{
					ProfileSystem.m_profileUser.addEquipProfile( hEquip, true );
				}
			}
			if( _type == 1 )
			{
				foreach( int uniqId in _aUniqId )
				{
					ProfileSystem.m_profileUser.removeEquipProfile( uniqId );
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
