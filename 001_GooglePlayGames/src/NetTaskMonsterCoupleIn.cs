/**
 * モンスター交配画面に入ったときの情報の取得
 */

public class NetTaskMonsterCoupleIn : NetTask
{
	public NetTaskMonsterCoupleIn(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, true)
	{
		// bAllMonster is sent only while the full monster list has not yet been received;
		// otherwise the key is left out.
		if(!ProfileSystem.getInstance().m_bAllMonsterRecieve)
		{
			_param["bAllMonster"] = true;
		}
	}
	
	public override void release()
	{
		base.release();
	}

	public override int m_protocolId { get { return 5901; } }

	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, _cbRetry);
	}

	public override bool receive(NetResult res)
	{
		if(res.errorCode == ERROR_CODE.ERR_NONE)
		{
			// 全モンスター受信済み
			ProfileSystem.getInstance().m_bAllMonsterRecieve = true;
			// The received flag is set and the list is replaced whether or not the reply carries
			// aMonsterList. A missing list is passed on as null.
			ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as System.Collections.ArrayList);
			ProfileSystem.m_profileUser.m_totalMonster = AScomp.toInt(res.data["totalMonster"]);
			_receiveCommon(res);
			return true;
		}
		else
		{
			return false;
		}
	}
}
