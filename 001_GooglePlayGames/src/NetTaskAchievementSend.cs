using System.Collections;

/// <summary>
///	通信リクエスト: ネットワーク実績獲得
/// プロトコルID	3823
/// </summary>
public class NetTaskAchievementSend : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskAchievementSend(ZnCallback.NetResultCallback cbRecv, ArrayList aAchievementId) : base(cbRecv, true)
	{
		// Shallow copy, so later adds or removes on the caller's list do not change this request.
		_param["aViewId"] = aAchievementId.Clone();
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
	public override int m_protocolId { get { return 3823; } }

	/// <summary>
	/// 要求受信
	/// </summary>
	/// <param name='res'>
	/// 1:受信可
	/// 0:受信不可
	/// </param>
	public override bool receive(NetResult res)
	{
		// State changes only on errorCode 0. Any other code returns false without touching
		// anything.
		if(res.errorCode == 0){
			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
