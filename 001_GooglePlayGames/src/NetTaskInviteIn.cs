/*
 * Sends an invite request with no parameters and applies only the shared result handling on
 * success. A non-zero error code returns false.
 */
using UnityEngine;

public class NetTaskInviteIn : NetTask
{
	public NetTaskInviteIn( ZnCallback.NetResultCallback cbRecv )
		: base( cbRecv, true )
	{
	}


	public override int m_protocolId
	{
		get{ return 7200; }
	}


	override public void request( NetSender.EndCallback cbResult )
	{
		NetManager.getInstance().sendProtocol( m_protocolId, _param, cbResult, _cbRetry );
	}


	override public bool receive( NetResult res )
	{
		if( res.errorCode == 0 )
		{
			_receiveCommon( res );
			return true;
		}
		return false;
	}
}
