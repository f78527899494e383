/*
 * Sends a base equip id, a list of augment indices to delete and an over-augment flag. On success
 * the returned equip is written back through updateEquipProfile, and gold is overwritten with the
 * server value before the shared result handling.
 */
using UnityEngine;
using System.Collections;

public class NetTaskEquipSynthesizeReset : NetTask
{
	public NetTaskEquipSynthesizeReset( ZnCallback.NetResultCallback cbRecv, int baseId, ArrayList augmentIdx, bool bOverAug )
		: base( cbRecv, true )
	{
		_param[ "baseId" ]     = baseId;
		_param[ "aDeleteIdx" ] = augmentIdx;
		_param[ "bOverAug" ]   = bOverAug;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 3301; }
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

			ProfileUser pu = ProfileSystem.m_profileUser;
			pu.m_gold = AScomp.toInt( res.data[ "gold" ] );

			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
