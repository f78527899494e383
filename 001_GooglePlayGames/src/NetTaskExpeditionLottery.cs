/*
 * Requests an expedition lottery with the expedition info, a repeat flag and a campaign id. On
 * success gold is overwritten and the gem value goes through verifyGem before the shared handling.
 */
using UnityEngine;

public class NetTaskExpeditionLottery : NetTask
{
	public NetTaskExpeditionLottery(ZnCallback.NetResultCallback cbRecv, ExpeditionInfoParam expeditionInfo, bool bRepeat,int useCampaignId)
		: base( cbRecv, true )
	{
		_param[ "expeditionInfo" ]	= expeditionInfo.toConnectObject();
		_param[ "bRepeat" ]			= bRepeat;
		// The free and coupon flags are read from the expedition profile at construction, so they
		// must be set before the task is created.
		_param[ "bFree" ]			= ProfileSystem.getInstance().m_profileExpedition.m_bFree;
		_param[ "bUseCoupon" ]		= ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon;
		_param[ "campaignId" ]		= useCampaignId;
	}


	public override int m_protocolId
	{
		get { return 5201; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			ProfileSystem.m_profileUser.m_gold		= AScomp.toInt( res.data[ "gold" ] );
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt( res.data[ "gem" ] ));
			_receiveCommon( res );
			return true;
		}

		return false;
	}
}
