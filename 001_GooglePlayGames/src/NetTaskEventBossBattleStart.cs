/*
 * Starts an event boss battle through the inherited journey-start setup. Its receive is replaced
 * so a successful response runs the shared handling and then loads the whole response into the
 * quest profile.
 */
using UnityEngine;

public class NetTaskEventBossBattleStart : NetTaskJourneyStart
{
	public NetTaskEventBossBattleStart( ZnCallback.NetResultCallback cbRecv)
		: base( cbRecv )
	{
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 5500; }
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
			ProfileSystem.m_profileUser.setQuestProfile(res.data, true);
			return true;
		}

		return false;
	}
}
