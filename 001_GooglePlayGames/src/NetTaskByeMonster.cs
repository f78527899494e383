/*
 * Sends protocol 5905 with the unique ids of the given monsters and, on success, applies only the
 * shared reply handling.
 */
using System.Collections;
public class NetTaskByeMonster : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskByeMonster(ZnCallback.NetResultCallback cbRecv, ArrayList aMonster) : base(cbRecv, true)
	{
		// The id list keeps the order of aMonster; an empty input sends an empty list.
		_param["aSellId"] = new ArrayList();
		foreach(ProfileMonster mon in aMonster){
			(_param["aSellId"] as ArrayList).Add(mon.m_uniqId);
		}
	}

	/// <summary>
	/// 要求を送信
	/// </summary>
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, new NetSender.RetryCallback(this._cbRetry));
	}


	/// <summary>
	/// プロトコルID
	/// </summary>
	public override int m_protocolId { get { return 5905; } }


	/// <summary>
	/// 要求受信
	/// </summary>
	/// <returns><c>true</c>受信OK<c>false</c>受信NG</returns>
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0){
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
