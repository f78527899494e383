/*
 * Requests breeding of two monsters, sending both ids, the inherited trait ids and the resulting
 * level. A reply with no error goes to _receiveCommon.
 */
using System.Collections;

public class NetTaskMonsterCouple : NetTask
{
	public NetTaskMonsterCouple(ZnCallback.NetResultCallback cbRecv, int femaleId, int maleId, int sex, ArrayList aTrait, int level)
		: base(cbRecv, true)
	{
		_param["breedId1"]		= femaleId;
		_param["breedId2"]		= maleId;
		// 見た目の都合で外見はbaseIdのものにする
		_param["baseId"]		= (sex == 0 ? femaleId : maleId);
		_param["aInheritTraitId"] = aTrait;
		_param["afterLevel"] = level;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 5900; } }
	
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
