/*
 * Requests expedition top information with no parameters. A successful response gets only the
 * shared result handling, and a non-zero error code returns false.
 */
using UnityEngine;

public class NetTaskExpeditionTopInfo : NetTask
{
	public NetTaskExpeditionTopInfo( ZnCallback.NetResultCallback cbRecv)
		: base( cbRecv, true )
	{
	}


	public override int m_protocolId
	{
		get{ return 5202; }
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
