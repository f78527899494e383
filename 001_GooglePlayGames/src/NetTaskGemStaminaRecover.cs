using UnityEngine;

/// <summary>
/// Sends a price for stamina recovery. On success it cancels local notification 1, if registered,
/// before the shared handling.
/// </summary>
public class NetTaskGemStaminaRecover : NetTask
{
	public NetTaskGemStaminaRecover(ZnCallback.NetResultCallback cbRecv, int price)
		: base(cbRecv, true)
	{
		_param[ "price" ] = price;
		
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get
		{
			return 7000;
		}
	}


	override public void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}


	override public bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			// This is the same notification slot the event list boss start schedules for move
			// recovery, so a successful recovery clears that pending reminder.
			if (PushNotificationPlugin.IsRegisteredLocalPushNotification(1))PushNotificationPlugin.UnregistLocalPushNotification(1);
			_receiveCommon(res);
			return true;
		}

		return false;
	}
}
