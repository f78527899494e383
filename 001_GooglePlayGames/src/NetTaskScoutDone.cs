/*
 * Sends a scout id and an item list under protocol 3410. Each inventory entry is flattened into a
 * Hashtable of category, id and num before sending, and success is errorCode 0.
 */
using UnityEngine;
using System.Collections;

public class NetTaskScoutDone : NetTask
{
	protected static Object _resultCashData = null;

	public NetTaskScoutDone( ZnCallback.NetResultCallback cbRecv, int id, ArrayList aItem) : base(cbRecv, true)
	{
		_param["id"] = id;

		_param["aItem"] = new ArrayList();
		// The foreach casts each element to ProfileItemInventory, so another element type throws
		// InvalidCastException. A null aItem throws NullReferenceException.
		foreach( ProfileItemInventory item in aItem ){
			Hashtable nowItem = new Hashtable();
			nowItem["category"] = item.m_category;
			nowItem["id"] = item.m_id;
			nowItem["num"] = item.m_num;
			(_param["aItem"] as ArrayList).Add( nowItem );
		}
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 3410;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
