/*
 * Sends a monster id with a list of trait ids to fix. On success only _receiveCommon runs, and an
 * error returns false without touching local state.
 */
using System.Collections;

public class NetTaskMonsterCoupleTrait : NetTask
{
	public NetTaskMonsterCoupleTrait(ZnCallback.NetResultCallback cbRecv, int monsId, ArrayList aFixTraitId)
		: base(cbRecv, true)
	{
		_param["monsId"]	= monsId; 
		_param["aFixTraitId"]	= aFixTraitId;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 5902; } }
	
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
