/*
 * Sends a seed-use request naming a monster and the item category, id and count, and on success
 * reconciles the user's item holdings with the usedItem table from the reply before common
 * handling.
 */
using System.Collections;


public class NetTaskUseSeed : NetTask
{
	public				NetTaskUseSeed( ZnCallback.NetResultCallback cbRecv, int monsId, int itemCategory, int itemId, int itemNum ) : base( cbRecv, true ) {
		// All four values go into the parameter table as given; nothing is checked on the client,
		// so a zero or negative itemNum reaches the server unchanged.
		_param["monsId"] = monsId;
		_param["itemCategory"] = itemCategory;
		_param["itemId"] = itemId;
		_param["itemNum"] = itemNum;
	}

	public override void			release() {
		base.release();
	}

	public override int				m_protocolId {
		get { return ConstDefine.P_USE_SEED; }
	}


	public override void			request( NetSender.EndCallback cbResult ) {
		NetManager.getInstance().sendProtocol(
			m_protocolId,
			_param,
			cbResult,
			new NetSender.RetryCallback( _cbRetry ) );
	}


	public override bool			receive( NetResult res ) {
		if (res.errorCode == (int)NetTask.ERROR.SUCCESS)
		{
			ProfileSystem.m_profileUser.verifyItemByNetItemInfo(res.data["usedItem"] as Hashtable);

			_receiveCommon( res );
			return true;
		}
		return false;
	}
}
