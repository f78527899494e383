/*
 * Starts an event list boss fight from the stored encounter area index. On success it schedules or
 * cancels local notification 1, depending on the move count the server reports, then loads the
 * response into the quest profile.
 */
using UnityEngine;
using System.Collections;
using System;

public class NetTaskEventListBossStart : NetTask
{
	public NetTaskEventListBossStart( ZnCallback.NetResultCallback cbRecv)
		: base( cbRecv, true )
	{
		_param[ "startIdx"]	= ProfileSystem.getInstance().m_battleResumData.m_encountAreaIdx;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 2101; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			_receiveCommon(res);
			Hashtable data = res.data;
			
			int movenum = 0;
			int recoverTime = 0;

			// Both keys are optional; a missing move or moveRecoverTime is treated as 0.
			if(data.ContainsKey("moveRecoverTime"))recoverTime = AScomp.toInt(data["moveRecoverTime"]) ;
			if(data.ContainsKey("move"))movenum = AScomp.toInt(data ["move"]);
			
			ProfileUser user = ProfileSystem.m_profileUser;
			// When the limit is above the reported moves (for example limit 5, move 3), a
			// notification is registered for the recovery time. Otherwise any registered one is
			// removed.
			if (user.m_limitMove > movenum) {		// 行動回数を使う

				string title = MessageManager.getInstance().getMessage(2127);
				string body  = MessageManager.getInstance().getMessage(2126);
				
				AsDate date = ZnUtils.unixTime2Date(recoverTime);
				
				// The AsDate month is shifted by one here because DateTime takes months 1 to 12.
				PushNotificationPlugin.RegistLocalPushNotification(1,
																   new DateTime(date.fullYear, date.month + 1 , date.date, date.hours, date.minutes ,date.seconds),
					                                               title, body);
				
			} else {

				if (PushNotificationPlugin.IsRegisteredLocalPushNotification(1))PushNotificationPlugin.UnregistLocalPushNotification(1);
			}


			ProfileSystem.m_profileUser.setQuestProfile(res.data, true);
			return true;
		}

		return false;
	}
}
