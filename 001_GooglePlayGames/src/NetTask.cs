/*
 * Base class for requests that each use a single protocol: a subclass sets its protocol id, fills
 * _param in its constructor, sends it through NetManager.sendProtocol in request and applies the
 * reply in receive. The constructor takes a fresh parameter table from NetManager unless create is
 * false, in which case _param stays null. _cbRetry routes transport failures to the retry dialog,
 * and _receiveCommon copies the fields that many replies share into the global profile and manager
 * objects.
 */
using System.Collections;

public class NetTask
{
	// 通信結果（NetResult.errorCode）
	public enum ERROR
	{
		/// <summary>
		/// Matches the errorCode 0 that the receive overrides check before they apply any data.
		/// </summary>
		SUCCESS = 0,
	}

	protected ZnCallback.NetResultCallback	_cbRecv;
	protected System.Collections.Hashtable	_param;

	public NetTask(ZnCallback.NetResultCallback cbRecv, bool create=true)
	{
		_cbRecv = cbRecv;

		if (create) {
			_param = NetManager.getInstance().createParam();
		}
	}

	public virtual void release()
	{
		_cbRecv = null;
		_param = null;
	}

	/// <summary>
	/// The base value 0 is used unless a subclass overrides it.
	/// </summary>
	public virtual int m_protocolId { get { return 0; } }

	public virtual int m_cashValidSec { get { return 0; } }

	/// <summary>
	/// サーバ接続エラー時のダイアログ表示の有無
	/// </summary>
	public virtual bool m_bDispAccess { get { return true; } }

	/// <summary>
	/// エラー発生時に即受信処理へ移行するかどうか
	/// </summary>
	public virtual bool m_bSendInError { get { return false; } }


	/// <summary>
	/// 要求を送信
	/// </summary>
	public virtual void request(NetSender.EndCallback cbResult)
	{
	}

	/// <summary>
	/// 要求受信
	/// </summary>
	/// <param name='res'>
	/// 1:受信可
	/// 0:受信不可
	/// </param>
	public virtual bool receive(NetResult res)
	{
		// The base rejects every reply; the subclasses return true only when errorCode is 0.
		return false;
	}

	public virtual void callCbRecv(NetResult res)
	{
		// Does nothing after release, because release clears _cbRecv.
		if (_cbRecv != null) {
			_cbRecv(res);
		}
	}

	protected virtual void _cbRetry(ZnCallback.DefaultCallback retryProc, ZnCallback.DefaultCallback endProc)
	{
		// Passed as the RetryCallback in each request, so a network failure shows the retry dialog
		// with NetSender's retry and give-up actions.
		ProcessMain.getInstance().dispNetRetryDialog(retryProc, endProc);
	}

	public virtual void _receiveCommon(NetResult res){
		
		// Each block depends on an optional field, so a reply changes only the state for the
		// fields it carries; null data skips all of it.
		if(res.data != null){
			
			ASutil.HashLog("NetResult",res.data);

			//	スクリプトイベント構造情報
			System.Collections.Hashtable scriptEv = res.data["scriptEv"] as System.Collections.Hashtable;
			
			if(scriptEv != null){
				//	スクリプトイベント構造情報
				if(scriptEv["aEventInfo"] != null){
					
					// Registrations from aEventInfo happen before the removals from aEndId, so an
					// id that appears in both ends up unregistered.
					ArrayList aEvent = new ArrayList();
					
					foreach(Hashtable eventInfo in scriptEv["aEventInfo"] as ArrayList){
					    aEvent.Add(new EventScriptInfo(AScomp.toUint(eventInfo["id"]), AScomp.toInt(eventInfo["trigger"]), (ArrayList)eventInfo["aParam"]));
					}

					//	スクリプト構造情報登録
                    EventScriptManager.getInstance().registerInfo(aEvent);
				}
				
				//	スクリプトイベント構造情報(終了時)
				if(scriptEv["aEndId"] != null){

					foreach(int endId in scriptEv["aEndId"] as ArrayList){
                        EventScriptManager.getInstance().unregisterInfo(AScomp.toUint(endId));
					}
				}

				//	Tempスクリプト構造情報
				if(scriptEv["aEventInfoTmp"] != null){

					ArrayList aEvent = new ArrayList();

					foreach(Hashtable eventInfo in scriptEv["aEventInfoTmp"] as ArrayList){
	                    aEvent.Add(new EventScriptInfo(AScomp.toUint(eventInfo["id"]), AScomp.toInt(eventInfo["trigger"]), (ArrayList)eventInfo["aParam"]));
					}
					
					//	スクリプト構造情報登録
                    EventScriptManager.getInstance().registerTemporaryInfos(aEvent);
				}
				
				//	Tempスクリプトイベント構造情報(終了時)
				if(scriptEv["aEndIdTmp"] != null){

					foreach(int endId in scriptEv["aEndIdTmp"] as ArrayList){
	                    EventScriptManager.getInstance().unregisterTemporaryInfo(AScomp.toUint(endId));
					}
				}
			}

			//	スクリプトアイテム
			if(res.data["aScriptItem"] != null){
				foreach(Hashtable itemInfo in res.data["aScriptItem"] as ArrayList){

					// Null entries in the item list are skipped.
					if(itemInfo != null){
						ProfileSystem.m_profileUser.setItemNum(AScomp.toInt(itemInfo["category"]), AScomp.toInt(itemInfo["id"]), AScomp.toInt(itemInfo["num"]));
					}
				}
			}

			//	フラグデータ
			if(res.data["aFlagData"] != null){
				EventScriptManager.getInstance().recieveFlagData((ArrayList)res.data["aFlagData"]);
			}
			
			//	フラグデータ
			if(res.data["aAreaMapFlagData"] != null){
				AreaMapFlagManager.getInstance().setFlagDataFromObj((ArrayList)res.data["aAreaMapFlagData"]);
			}

			//	不名誉クエスト発生
			if(res.data["aAddEquest"] != null){
				foreach(Hashtable equestInfo in res.data["aAddEquest"] as ArrayList){
					EquestManager.getInstance().addDishonorEquest(equestInfo);
				}
			}
			
			//	依頼クリア不正のため依頼撤去
			if(res.data["aCancelQuestInfo"] != null){
				EquestManager.getInstance().cancelEquest((ArrayList)res.data["aCancelQuestInfo"]);
			}

			//	メールが新着あり
			if(AScomp.toBoolean(res.data["bUpdateNewMail"])){
				// This only ever sets the flag; a false or missing value leaves an earlier true in
				// place.
				ProfileSystem.m_profileUser.m_bNewMail = true;
			}

			//	同盟内メール未読数
			if(res.data["updateMailUnreadNum"] != null){
				ProfileSystem.m_profileUser.m_mailBoxUnreadCount = AScomp.toInt(res.data["updateMailUnreadNum"]);
			}

			//	称号
			if(res.data["aNewTitle"] != null){
				PlayerProfileManager.getInstance().updateNewTitle((ArrayList)res.data["aNewTitle"]);
			}

			//	称号(キャラバンレベルアップ)
			if(res.data["aNewTitleCaravanLevelUp"] != null){
				PlayerProfileManager.getInstance().updateNewTitleCaravanLevelUp((ArrayList)res.data["aNewTitleCaravanLevelUp"]);
			}
			
			//	実績
			if(SocialWrapper.getInstance().isAuthenticated && res.data["aAchievement"] != null){
				PlayerProfileManager.getInstance().updateNewAchievement((ArrayList)res.data["aAchievement"]);
			}

			//	お知らせ
			if(res.data["aNewsInfo"] != null){
				NewsManager.getInstance().registerNews((ArrayList)res.data["aNewsInfo"]);
			}
			
			//	イベントバナー
			if(res.data["aEventBanner"] != null){
				FestivalBanner.setEventBanner(res.data["aEventBanner"] as ArrayList);
			}
			
			//	同盟伝言
			if(res.data["aTeamNotice"] != null){
				ProfileSystem.m_profileUser.m_team.addTeamNotice(res.data["aTeamNotice"] as ArrayList);
			}
			
			//	バージョンチェック
			bool bAnnounceOK = ProfileSystem.getInstance().isSystemSwitch(5);
			// Set on every reply that has data, based only on system switch 5: the switch on gives
			// false and the switch off gives true.
			NetMediator.getInstance().m_bCheckVersion = bAnnounceOK ? false : true;	// true: OTAアナウンスチェックを行わない　false: 行う

			//	ログインボーナス
			if(res.data["loginBonus"] != null){
				ProfileSystem.getInstance().setLoginBonus(res.data["loginBonus"] as System.Collections.Hashtable);
			}
			
			//	グランドメニュー
			if(res.data["grandMenu"] != null){
				ProfileSystem.getInstance().m_profileGrandMenu.setProfile(res.data["grandMenu"] as System.Collections.Hashtable);
			}
			
			//	交易所
			if(res.data["expedition"] != null){
				ProfileSystem.getInstance().m_profileExpedition.setProfile(res.data["expedition"] as System.Collections.Hashtable);
			}

			//	ミッション
			if(res.data["aUpdateMission"] != null) {
				ProfileSystem.getInstance().varifyMission(res.data["aUpdateMission"] as ArrayList);
			}
		}
	}
}
