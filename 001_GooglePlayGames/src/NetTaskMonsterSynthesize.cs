/*
 * Requests strengthening of a base monster with one or more added monsters, and sends event, team
 * and great-success ratios with it. On success only _receiveCommon runs.
 */
using System.Collections;

public class NetTaskMonsterSynthesize : NetTask
{
	public NetTaskMonsterSynthesize(ZnCallback.NetResultCallback cbRecv, int baseId, ArrayList aAddId, double eventRatio, double teamRatio, double teamGreatSuccessAddProb, Hashtable debugInfo)
		: base(cbRecv, true)
	{
		_param["baseId"]	= baseId;
		// aAddId must hold at least one id, or indexing 0 throws. The first id is also sent on its
		// own as addId.
		_param["addId"]		= aAddId[0]; // Backword compatibility to old server API.
		// This is a shallow copy, so later changes to the caller's list do not alter the list
		// sent.
		_param["aAddId"]	= aAddId.Clone(); 
		_param["eventRatio"] = eventRatio;
		_param["teamRatio"] = teamRatio;     // チーム募金情報
		_param["teamGreatSuccessProb"] = teamGreatSuccessAddProb;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 2300; } }
	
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
