/*
 * Sends an order-entry request carrying a quest id and an update flag. On success it passes the
 * returned rental items and quest record to EquestManager, then runs the shared result handling. A
 * non-zero error code leaves local state untouched and returns false.
 */
using UnityEngine;
using System.Collections;
using System;

public class NetTaskEQuestOrderEntry : NetTask
{
	public NetTaskEQuestOrderEntry( ZnCallback.NetResultCallback cbRecv, int questId, bool updateFlag = true )
		: base( cbRecv, true )
	{
		_param[ "questId" ] = questId;
		_param[ "bUpdate" ] = updateFlag;		
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 3200; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			// Convert.ToBoolean returns false for null, so a missing bItemFull counts as having
			// room. Rental items are added only when aRentalItem is also present.
			if(Convert.ToBoolean(res.data["bItemFull"]) == false && res.data["aRentalItem"] != null) {

				// アイテム枠に空き
				EquestManager.getInstance().addAcceptEQuestItems(res.data["aRentalItem"] as ArrayList);
			}
			
			if(res.data["equest"] != null){
				
				EquestManager.getInstance().addAcceptEquest(res.data["equest"] as Hashtable);
				EquestManager.getInstance().checkEQuestCharge(AScomp.toInt((res.data["equest"] as Hashtable)["id"]));
			}


			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
