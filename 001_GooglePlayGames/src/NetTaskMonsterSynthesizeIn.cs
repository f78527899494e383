/**
 * モンスター強化画面に入ったときの情報の取得
 */

public class NetTaskMonsterSynthesizeIn : NetTask
{
	public NetTaskMonsterSynthesizeIn(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
		// As on the breeding screen, bAllMonster is requested only until the full list has been
		// received once.
		if(!ProfileSystem.getInstance().m_bAllMonsterRecieve)
		{
			_param["bAllMonster"] = true;
		}
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override int m_protocolId { get { return 2301; } }
	
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}
	
	public override bool receive(NetResult res)
	{
		if(res.errorCode == ERROR_CODE.ERR_NONE)
		{
			// The received flag is set only when the reply carries aMonsterList, so a reply
			// without it leaves the next visit still asking for the full list.
			if(res.data["aMonsterList"] != null)
			{
				// 全モンスター受信済み
				ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
				ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as System.Collections.ArrayList);
			}
			_receiveCommon(res);
			return true;
		}
		else
		{
			return false;
		}
	}
}
