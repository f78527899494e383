using UnityEngine;

public class NetTaskTeamChangeFilter : NetTask
{
	/// <summary>
	/// Sends a filter type id and an optional keyword under protocol 6306. The keyword defaults to
	/// "". Success is a zero errorCode.
	/// </summary>
	public NetTaskTeamChangeFilter(ZnCallback.NetResultCallback cbRecv , int id, string keyword = "") : base(cbRecv , true )
	{
		_param["type"] = id ;
		_param["keyword"] = keyword;
	}
	public override void release()
	{
		base.release();
	}
	public override int		m_protocolId	{ get{return 6306;} }
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(this.m_protocolId, _param, cbResult, new NetSender.RetryCallback(_cbRetry));
	}
	public override bool receive(NetResult res)
	{	
		if(res.errorCode == 0)
		{
			_receiveCommon( res );
			return true;
		}
		return false;
	}
}
