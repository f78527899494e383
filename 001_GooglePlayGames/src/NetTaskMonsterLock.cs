/// <summary>
/// Locks or unlocks one monster by id, depending on bLock. A reply with no error goes to
/// _receiveCommon and returns true, while an error returns false and leaves local state as it was.
/// </summary>
public class NetTaskMonsterLock : NetTask
{
	public NetTaskMonsterLock(ZnCallback.NetResultCallback cbRecv, int id, bool bLock)
		: base(cbRecv, true)
	{
		_param["id"]	= id;
		_param["bLock"] = bLock;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 5903; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
	
	public override bool receive(NetResult res)
	{
		if(res.errorCode == ERROR_CODE.ERR_NONE)
		{
			_receiveCommon(res);
			return true;
		}
		else
		{
			return false;
		}
	}
}
