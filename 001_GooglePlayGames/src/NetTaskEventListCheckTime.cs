/*
 * Sends the event id and level from an event briefing and, on success, applies only the shared
 * result handling; failure returns false.
 */
using UnityEngine;

public class NetTaskEventListCheckTime : NetTask
{
	public NetTaskEventListCheckTime(ZnCallback.NetResultCallback cbRecv, ProfileEventBriefing eventBriefing)
		: base(cbRecv, true)
	{
		// Both values are read when the task is built, so later changes to the briefing are not
		// sent.
		_param["eventId"] = eventBriefing.m_eventId;
		_param["level"] = eventBriefing.m_level;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get
		{
			return 2103;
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
			_receiveCommon(res);
			return true;
		}

		return false;
	}
}
