/*
 * Sends the given invite code and applies only the shared result handling on success. Any non-zero
 * error code returns false without changes.
 */
using UnityEngine;


public class NetTaskInviteInput : NetTask
{
	public NetTaskInviteInput( ZnCallback.NetResultCallback cbRecv, string inviteCode )
		: base( cbRecv, true )
	{
		_param[ "inviteCode" ] = inviteCode;
	}


	public override int m_protocolId
	{
		get{ return 7201; }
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
