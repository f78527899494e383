/*
 * Requests one page of information by page number. The response goes only to the shared result
 * handling, and a non-zero error code returns false.
 */
using UnityEngine;

public class NetTaskInformation : NetTask
{
	public NetTaskInformation( ZnCallback.NetResultCallback cbRecv, int page)
		: base( cbRecv, true )
	{
		_param[ "pageNo" ] = page;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 1031; }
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
