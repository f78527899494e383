/*
 * Asks for the current clear state with protocol 3230. On success it resets the clear flags and
 * re-applies every accepted quest in aQuestInfo before the shared handling.
 */
using System.Collections;

/// <summary>
/// 依頼クリア状態検査リクエスト
/// プロトコルID	3230
/// </summary>
public class NetTaskEQuestClearCheck : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskEQuestClearCheck(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
	{
	}
	
	/// <summary>
	/// インスタンス解放
	/// </summary>
	public override void release()
	{
		base.release();
	}
	
	
	/// <summary>
	/// プロトコルID
	/// </summary>
	public override int m_protocolId { get { return 3230; } }
	
	
	/// <summary>
	/// 要求を送信
	/// </summary>
	public override void request(NetSender.EndCallback cbResult)
	{
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, new NetSender.RetryCallback(this._cbRetry));
	}
	
	
	/// <summary>
	/// 要求受信
	/// </summary>
	/// <returns><c>true</c>受信OK<c>false</c>受信NG</returns>
	public override bool receive(NetResult res)
	{
		if(res.errorCode == 0){
			EquestManager.getInstance().resetClearFlag();
			
			//	正式受諾依頼情報(Add分)
			if(res.data["aQuestInfo"] != null){
				// Each quest table goes to updateAcceptEquest one at a time; if aQuestInfo is
				// missing, the accepted quests stay as they were after the flag reset.
				foreach(Hashtable questInfo in res.data["aQuestInfo"] as ArrayList){
					EquestManager.getInstance().updateAcceptEquest(questInfo, true);
				}
			}

			_receiveCommon(res);
			return true;
		}
		return false;
	}
}
