/*
 * Requests protocol 1100 with a flag saying whether the social service is signed in. On success it
 * rebuilds the user's map-side profile from the reply, then runs the shared handling.
 */
using System;
using System.Collections;

/// <summary>
/// エリアマップ情報(チャレンジクリアイグ用情報も含め)
/// プロトコルID	1100
/// </summary>
public class NetTaskAreaMap : NetTask
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetTaskAreaMap(ZnCallback.NetResultCallback cbRecv) : base(cbRecv, true)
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
	public override int m_protocolId { get { return 1100; } }


	/// <summary>
	/// 要求を送信
	/// </summary>
	public override void request(NetSender.EndCallback cbResult)
	{
		// Set at send time, so the flag reflects the sign-in state when the request goes out.
		_param["bAchievementOn"] = SocialWrapper.getInstance().isAuthenticated;
		NetManager.getInstance().sendProtocol(m_protocolId, _param, cbResult, new NetSender.RetryCallback(this._cbRetry));
	}


	/// <summary>
	/// 要求受信
	/// </summary>
	/// <returns><c>true</c>受信OK<c>false</c>受信NG</returns>
	public override bool receive(NetResult res)
	{

		// userData, aWingMove, miniMap and aRecovery are passed on even when they are absent,
		// while aMonsterList and aPassenger are applied only when present.
		if(res.errorCode == 0){
			//	ユーザーデータ
			ProfileSystem.m_profileUser.setCarriageProfile(res.data["userData"] as System.Collections.Hashtable);
			//	ワープ移動先情報
			ProfileSystem.m_profileUser.addWingMove(res.data["aWingMove"] as System.Collections.ArrayList);
			//	ミニマップ
			ProfileSystem.m_profileUser.m_miniMap.verifyProfile(res.data["miniMap"] as System.Collections.Hashtable);
			//	モンスター治療情報
			ProfileSystem.m_profileUser.setRecovery(res.data["aRecovery"] as System.Collections.ArrayList);
			//	モンスターリスト
			if(res.data["aMonsterList"] != null){
				ProfileSystem.m_profileUser.setMonsterProfileAll(res.data["aMonsterList"] as System.Collections.ArrayList);
			}
			if(res.data["aPassenger"] != null){
				ProfileSystem.m_profileUser.m_aPassenger = res.data["aPassenger"] as System.Collections.ArrayList;
			}
			//	新着メール
			ProfileSystem.m_profileUser.m_bNewMail = System.Convert.ToBoolean(res.data["bNewMail"]);

			EquestManager.getInstance().resetClearFlag();

			//	正式受諾依頼情報(Add分)
			if(res.data["aQuestInfo"] != null){
				foreach(Hashtable questInfo in res.data["aQuestInfo"] as ArrayList){
					EquestManager.getInstance().updateAcceptEquest(questInfo, true);
				}
			}

			// Runs after the task-specific fields, so bUpdateNewMail in the shared handling can
			// set m_bNewMail back to true after a missing bNewMail cleared it.
			_receiveCommon(res);
			return true;

		}
		return false;
	}


}
