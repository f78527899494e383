/*
 * Reports the clear of one quest with protocol 3250. On success it updates the accepted quest from
 * questInfo and removes the rented and delivered items listed in the reply, then runs the shared
 * handling.
 */
using System.Collections;

/// <summary>
/// 依頼クリアリクエスト
/// プロトコルID	3250
/// @param	questId			クリア依頼ID
/// </summary>
public class NetTaskEQuestClear : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskEQuestClear(ZnCallback.NetResultCallback cbRecv, int questId) : base(cbRecv, true)
	{
		_param["questId"] = questId;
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
	public override int m_protocolId { get { return 3250; } }
	
	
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
			// Clear flags are reset before any quest data in the reply is applied.
			EquestManager.getInstance().resetClearFlag();

			//	の更新(新規および上書き分)
			if(res.data["questInfo"] != null){
				EquestManager.getInstance().updateAcceptEquest(res.data["questInfo"] as System.Collections.Hashtable, true);
			}

			//	借りたアイテム情報(削除情報)
			if(res.data["aRentalItem"] != null){
				// Rented items and delivered items go through the same subtraction call, and each
				// list is applied only when present.
				EquestManager.getInstance().subAcceptEQuestItems(res.data["aRentalItem"] as ArrayList);
			}
			
			//	渡したアイテム情報(削除情報)
			if(res.data["aDeliveryItem"] != null){
				EquestManager.getInstance().subAcceptEQuestItems(res.data["aDeliveryItem"] as ArrayList);
			}

			_receiveCommon(res);
			return true;
		}
		return false;
	}

}
