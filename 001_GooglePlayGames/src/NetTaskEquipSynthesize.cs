/*
 * Sends base and added equipment ids for synthesis. On success the returned equip updates the base
 * entry, and the added equip is removed from both the equipment list and any monster holding it.
 * Gold is then set to the server value.
 */
using UnityEngine;
using System.Collections;

public class NetTaskEquipSynthesize : NetTask
{
	/// <summary>
	/// Kept so receive can remove the consumed equip by id without reading it back from the
	/// response.
	/// </summary>
	private int _addId = 0;
	public NetTaskEquipSynthesize( ZnCallback.NetResultCallback cbRecv, int baseId, int addId )
		: base( cbRecv, true )
	{
		_param[ "baseId" ] = baseId;
		_param[ "addId"  ] = addId;
		_addId = addId;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 3300; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			ProfileSystem.m_profileUser.updateEquipProfile( res.data[ "createEquip" ] as Hashtable, true );
			ProfileSystem.m_profileUser.removeEquipProfile( _addId );
			ProfileSystem.m_profileUser.removeMonsterEquip( _addId );

			ProfileUser pu = ProfileSystem.m_profileUser;
			pu.m_gold = AScomp.toInt( res.data[ "gold" ] );

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
