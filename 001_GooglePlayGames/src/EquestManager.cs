/*
 * Holds the player's quests as the server sends them and tracks their progress during play, as a
 * single shared instance. Accepted quests sit in one list and not-yet-accepted ones in a table
 * keyed by place id as a string; lookups by id search the accepted list first, then the table.
 * Gameplay events such as kills, item pickups and arrivals lower progress counters and raise clear
 * and update flags, which the result and request builders later read back into hashtables for the
 * server. Item and gold bookkeeping lists collect what a clear consumes or grants, and quest spec
 * files load asynchronously with a completion callback. initialize must run before anything
 * touches the quest collections, and resetClearFlag must run before anything touches the
 * bookkeeping lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//
// EquestManager
// 依頼管理クラス
//
//	参照 :
//		EquestData EquestData (レコードセット)
//		EquestPhaseData EquestPhaseData (レコードセット)
//		EquestAttainData EquestAttainData
//		EquestRewardData EquestRewardData
//		ItemSpecNum EquestItemData (アイテムセット)
//		Equest Equest (依頼)
//		PlaceSpec PlaceSpec in ProfileSystem (場所定義)
//		FieldSpec FieldSpec in ProfileSystem (フィールド)
//
// スコープ : このゲーム内の全体
//
// 依頼管理用のクラス。サーバから受け取った依頼情報を保持し、依頼の
// 進行を追跡する。
//

public class EquestManager {
	/// <summary>
	/// Lazily created shared instance; getInstance does not call initialize, so the collections
	/// stay null until initialize runs.
	/// </summary>
	private static EquestManager _inscance = null;
	public static EquestManager getInstance(){
		if(_inscance==null){
			_inscance = new EquestManager(new Blocker());
		}
		return _inscance;
	}
	/// <summary>
	/// Creates the three quest collections; the constructor does not, so every method that reads
	/// them depends on this having been called.
	/// </summary>
	public void initialize(){
		_aAcceptEquest = new ArrayList();
		_aEquestData = new ArrayList();
		_aDishonorEquest = new Dictionary<string, ArrayList>();
	}
	
	/***
	 * サーバとインタフェース
	 * 
	 ***/
	
	// コールバック関数デリゲート定義
	public delegate void EquestManagerCallback(EquestManager a) ;
	
	// 依頼情報ロード完了コールバック
	protected EquestManager.EquestManagerCallback _cbEndLoadEquestData;
	
	// 依頼データ保管 (Serverから受信して設定する)
	protected System.Collections.ArrayList _aEquestData;
	// 受諾済みの依頼一覧
	protected System.Collections.ArrayList _aAcceptEquest;
	// 未受諾の依頼一覧 (場所ID毎)
	protected Dictionary<string, System.Collections.ArrayList> _aDishonorEquest;

	/*
	 * 依頼データの管理
	 */
	
	// サーバから依頼情報一式が送られてきた
	public void setEquestAll( System.Collections.ArrayList aEquestInfo) {
		// とりあえず現状の受諾済みの依頼リストを記録しておく
		System.Collections.ArrayList aOldEquest = _aAcceptEquest;
		// 新しい依頼リストを作っておく
		System.Collections.ArrayList aAcceptEquest = new ArrayList();
		
		// The unaccepted table is emptied before the loop, so findEquest below can reuse only
		// objects from the old accepted list, or ones already placed in the new table earlier in
		// this same pass.
		_aDishonorEquest.Clear() ;

		// 依頼情報からの依頼情報登録
		foreach ( System.Collections.Hashtable oneEqInfo in aEquestInfo) {
			// 新規かは関係無く探してくる。同じIDの依頼無いしを新規登録する
			// ID番号で依頼を探す
			Equest eq = findEquest( AScomp.toInt(oneEqInfo["id"]));
			// An id matched by neither collection gets a fresh Equest; a matched one is updated in
			// place, so references held elsewhere see the new server data.
			if(eq==null){
				eq = new Equest();
			}
			// 新しい依頼を設定
			eq.setEquestInfo(oneEqInfo);
			eq.applyPhase();
			// Each quest goes into exactly one of the two new collections, according to its accept
			// flag after the server info is applied.
			if(!eq.m_bAccept) {
				string key = AScomp.toString( eq.m_placeSpec.m_placeId ) ;
				if(!_aDishonorEquest.ContainsKey( key )){
					_aDishonorEquest.Add(key, new ArrayList()) ;
				}
				_aDishonorEquest[key].Add(eq) ;
			}
			else {
				// Accepted quests go to a separate new list rather than the live one, so
				// findEquest keeps searching the old accepted list for the whole loop.
				aAcceptEquest.Add(eq);
			}
		}
		
		// 現状の最新情報リストに変える
		_aAcceptEquest = aAcceptEquest;

		// 古い依頼からこっちのリストに無い物を消す
		foreach ( Equest eq in aOldEquest ) {
			// Old accepted quests that were not reused in either new table are released. Reused
			// ones stay in a table and are kept alive.
			int index = AScomp.indexOf( _aAcceptEquest, eq );
			if ( index == -1 && findDishonorEquest( eq.m_id ) != eq ) {
				eq.release();
			}
		}
		
		aOldEquest = null;				// push GC ( not require )
	}
	/// <summary>
	/// An id already in the unaccepted table is ignored, so a duplicate notice neither replaces nor
	/// re-applies the existing entry; the accepted list is not checked.
	/// </summary>
	public void addDishonorEquest( System.Collections.Hashtable equestInfo ) {
		Equest eq = findDishonorEquest( AScomp.toInt(equestInfo["id"]) ) ;
		if ( eq == null ) {
			eq = new Equest() ;
			eq.setEquestInfo( equestInfo ) ;
			eq.applyPhase() ;
			
			string key = AScomp.toString( eq.m_placeSpec.m_placeId ) ;
			if ( ! _aDishonorEquest.ContainsKey( key ) ) {
				_aDishonorEquest.Add( key, new ArrayList() ) ;
			}
			_aDishonorEquest[key].Add( eq ) ;
		}
	}
	/// <summary>
	/// Clears the new mark on unaccepted quests at the player's current place only, but on every
	/// accepted quest regardless of place.
	/// </summary>
	public void updateDishonorEquest() {
		PlaceSpec ps = ProfileSystem.m_profileUser.m_placeSpec ;
		if ( _aDishonorEquest.ContainsKey( AScomp.toString( ps.m_placeId ) ) ) {
			foreach ( Equest eq in _aDishonorEquest[ AScomp.toString( ps.m_placeId ) ] ) {
				eq.m_isNew = false ;
			}
		}
		foreach ( Equest eq in _aAcceptEquest ) {
			eq.m_isNew = false ;
		}
	}
	/// <summary>
	/// The target is looked up before the table is rebuilt, because afterwards it can no longer be
	/// found and so could not be released.
	/// </summary>
	public void removeDishonorEquest( int equestId ) {
		Equest removeEqTarget = findDishonorEquest( equestId ) ;
		// 新しいハッシュを作り直す
		// 指定したIDの依頼だけ削除する
		Dictionary<string, ArrayList> newDict = new Dictionary<string, ArrayList>() ;
		// Every place key is kept even when its list ends up empty, and null entries are dropped
		// along the way.
		foreach ( KeyValuePair<string, ArrayList> kv in _aDishonorEquest ) {
			if ( ! newDict.ContainsKey( kv.Key ) ) {
				newDict[ kv.Key ] = new ArrayList() ;
			}
			foreach ( Equest eq in kv.Value ) {
				if ( eq != null ) {
					if ( eq.m_id != equestId ) {
						newDict[ kv.Key ].Add( eq ) ;	// 以前のハッシュから引き継ぐ
					}
				}
			}
		}
		_aDishonorEquest = newDict ;

		// 依頼自体を削除する
		if ( removeEqTarget != null ) {
			removeEqTarget.release() ;
		}
	}
	// 指定 ID の依頼を information で置換します。
	// この関数は、依頼の詳細情報を取得したときのみ呼んでください。
	// 依頼詳細情報が無ければこの関数は呼んではいけません。
	public void overwriteAcceptEquest( System.Collections.Hashtable equestInfo ) {
		// Unlike addAcceptEquest, this does not remove the id from the unaccepted table; it only
		// updates or appends on the accepted side.
		Equest eq = findAcceptEquest( AScomp.toInt(equestInfo["id"]) );
		if(eq == null){
			eq = new Equest();
			_aAcceptEquest.Add(eq);
		}
		eq.setEquestInfo(equestInfo);
		eq.applyPhase();
		// The clear flag is recomputed from the freshly applied data instead of being kept from
		// before.
		eq.m_clearFlag = eq.isCleared() ;
	}
	public void addAcceptEquest( System.Collections.Hashtable equestInfo ) {
		// Moving a quest to the accepted side first removes and releases its unaccepted entry, so
		// one id is never held in both collections by this path.
		if ( findDishonorEquest( AScomp.toInt(equestInfo["id"]) ) != null ) {
			removeDishonorEquest( AScomp.toInt(equestInfo["id"]) ) ;
		}
		Equest eq = findAcceptEquest( AScomp.toInt(equestInfo["id"]) ) ;
		if ( eq == null ) {
			eq = new Equest() ;
			_aAcceptEquest.Add( eq ) ;
		}
		// 新しい依頼を設定
		eq.setEquestInfo( equestInfo ) ;
		eq.applyPhase() ;
	}
	/// <summary>
	/// Builds a new list instead of removing in place; since the field is reassigned, callers
	/// enumerating the old list, such as checkExpireEquest and cancelEquest, keep a valid
	/// enumerator.
	/// </summary>
	public void removeAcceptEquest( int equestId ) {
		Equest equest = findAcceptEquest( equestId ) ;
		// 新しいリストを作り直す
		// 指定したIDの依頼だけ削除する
		System.Collections.ArrayList ary = new System.Collections.ArrayList() ;
		foreach( Equest eq in _aAcceptEquest ) {
			if( eq.m_id != equestId ) {
				ary.Add( eq ) ;
			}
		}
		_aAcceptEquest = ary ;

		// 依頼自体を削除する
		if ( equest != null ) {
			equest.release() ;
		}
	}
	// 依頼状態情報を取得した
	public void updateAcceptEquest( System.Collections.Hashtable equestInfo, bool cleared = false ) {
		// Equestを探して置き換える
		Equest eq = findAcceptEquest(AScomp.toInt(equestInfo["id"]));
		// Ids not in the accepted list are ignored; phases are not re-applied, and the clear flag
		// is overwritten with the argument, which defaults to false.
		if(eq != null){
			eq.setEquestInfo(equestInfo);
			eq.m_clearFlag = cleared ;
		}
	}
	
	// サーバから依頼キャンセルの情報が送られてきた、その整理
	public void cancelEquest( System.Collections.ArrayList aEquestInfo) {
		// A null list is a no-op; cleared quests are kept even if the server lists them as
		// cancelled.
		if(aEquestInfo != null) {
			foreach ( System.Collections.Hashtable oneEqInfo in aEquestInfo) {
				Equest eq = findAcceptEquest( AScomp.toInt(oneEqInfo["id"]) );

				if(eq != null) {
					if(eq.isCleared() == false) {			// フラグが立っていない依頼でを対象とする
						DebugUtil.printf("----- EquestManager cancelEquest%d", oneEqInfo["id"]) ;
						removeAcceptEquest( AScomp.toInt(oneEqInfo["id"]) ) ;
					}
				}
			}
		}
	}
	
	// 期限切れ依頼を受け入れ状態からキャンセルにする
	public void checkExpireEquest() {
		DebugUtil.printf("----- EquestManager.checkExpireEquest") ;
		
		// Quests with an expire date of zero or less never expire. For example, an expire date of
		// 1000 is removed when now is 1000 or later.
		Int32 now_date = ProfileSystem.getInstance().getNowEpochTime();	
		foreach( Equest eq in _aAcceptEquest ) {
			if(eq.isCleared() == false && eq.m_expireDate > 0 ) {	// フラグが立ってなくて、日付情報が入ってる
				if(now_date >= eq.m_expireDate) {					// 自分の時間が期限切れかどうか？
					DebugUtil.printf("----- EquestManager ExpireEquest%d Now%d Over%d", eq.m_id, now_date, eq.m_expireDate) ;
					removeAcceptEquest( eq.m_id ) ;
				}
			}
		}
	}
	
	// 受諾済みの依頼認証時に使用する
	public System.Collections.ArrayList getAcceptEquestAry(int equestType = -1) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		foreach( Equest eq in _aAcceptEquest){
			// A type of -1 returns every accepted quest; any other type excludes quests whose data
			// is still null.
			if(equestType == -1 
			|| (eq.m_data != null && eq.m_data.m_type == equestType)) 
			{
				ary.Add(eq);
			}
		}
		
		return ary;
	}
	/// <summary>
	/// Lists uncleared ordinary quests whose current goal can be finished by going to the given
	/// area: move goals at that place, plain delivery goals whose destination is there, and
	/// hunted-drop delivery goals whose hunting field is there and whose held count already equals
	/// the required count.
	/// </summary>
	public System.Collections.ArrayList getAcceptMoveQuest(PlaceSpec areaSpec) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		foreach( Equest eq in _aAcceptEquest){
			if(eq.isCleared()){continue;}
			
			if(eq.m_data != null && eq.m_data.m_type == ConstEquest.EQUEST_TYPE_ORDINARY) {
				EquestPhaseData phase = eq.m_currentPhaseData;
				if(phase != null){
					EquestAttainData attain = phase.m_attainData;
					switch(attain.m_attainType){
					case ConstEquest.EQUEST_ATTAIN_MOVE :
						EquestAttainMoveData atm = attain as EquestAttainMoveData;
						if( atm.m_placeSpec.isArea(areaSpec) ) {
							ary.Add(eq);
						}
						break;
					case ConstEquest.EQUEST_ATTAIN_DELIVERY :
						EquestAttainDeliveryData atd = attain as EquestAttainDeliveryData;
						if( atd.m_bHunt ) {
							foreach( FieldSpec fs in atd.m_aHuntField ){
								if(fs.isArea(areaSpec)){
									int num = ProfileSystem.m_profileUser.getItemNum(atd.m_dropItem.m_category, atd.m_dropItem.m_id);
									// Paired with getAcceptHuntQuest for hunted drops: with 5
									// required, holding 3 lists the quest only there, holding 5
									// lists it only here, and holding 6 lists it in neither.
									if ( num == atd.m_numItem) {	// 持ち込み達成していたら
										ary.Add(eq);
									}
									break;
								}
							}
						} else if(atd.m_placeSpec.isArea(areaSpec)){
							ary.Add(eq);
						}
						break;
					}
				}
			}
		}
		return ary;
	}
	/// <summary>
	/// Lists uncleared ordinary quests that still need fighting in the given area: hunt goals with
	/// any field in it, and hunted-drop delivery goals in it while fewer items are held than
	/// required.
	/// </summary>
	public System.Collections.ArrayList getAcceptHuntQuest(PlaceSpec areaSpec) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		foreach( Equest eq in _aAcceptEquest){
			if(eq.isCleared()){continue;}
			
			if(eq.m_data != null && eq.m_data.m_type == ConstEquest.EQUEST_TYPE_ORDINARY) {
				EquestPhaseData phase = eq.m_currentPhaseData;
				if(phase != null){
					EquestAttainData attain = phase.m_attainData;
					switch(attain.m_attainType){
					case ConstEquest.EQUEST_ATTAIN_HUNT :
						EquestAttainHuntData ath = attain as EquestAttainHuntData;
						foreach( FieldSpec fs in ath.m_aFieldSpec ){
							if(fs.isArea(areaSpec)){
								ary.Add(eq);
								// The inner break stops at the first matching field, so a quest is
								// added at most once even if several of its fields lie in the
								// area.
								break;
							}
						}
						break;
					case ConstEquest.EQUEST_ATTAIN_DELIVERY :
						EquestAttainDeliveryData atd = attain as EquestAttainDeliveryData;
						if( atd.m_bHunt ) {
							foreach( FieldSpec fs in atd.m_aHuntField ){
								if(fs.isArea(areaSpec)){
									int num = ProfileSystem.m_profileUser.getItemNum(atd.m_dropItem.m_category, atd.m_dropItem.m_id);
									if(num < atd.m_numItem){
										ary.Add(eq);
									}
									break;
								}
							}
						}
						break;
					}
				}
			}
		}
		return ary;
	}
	/// <summary>
	/// Returns the first field of the current hunt goal, or the first hunting field of a delivery
	/// goal; other goal types, non-ordinary quests and a missing phase give null.
	/// </summary>
	public FieldSpec getFieldSpec(Equest equest) {
		if(equest.m_data != null && equest.m_data.m_type == ConstEquest.EQUEST_TYPE_ORDINARY) {
			EquestPhaseData phase = equest.m_currentPhaseData;
			if(phase != null){
				EquestAttainData attain = phase.m_attainData;
				switch(attain.m_attainType){
				case ConstEquest.EQUEST_ATTAIN_HUNT :
					EquestAttainHuntData ath = attain as EquestAttainHuntData;
					return ath.m_aFieldSpec[0] as FieldSpec;
				case ConstEquest.EQUEST_ATTAIN_DELIVERY :
					EquestAttainDeliveryData atd = attain as EquestAttainDeliveryData;
					return atd.m_aHuntField[0];
				}
			}
		}
		return null;
	}
	
	// 指定したモンスターが依頼内容に含まれるか調べる
	public System.Collections.ArrayList checkEnemyHunt( int monsterid ,int num ,bool realtime ) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		EquestPhaseData phase;
		EquestAttainData attain;
		// 今見てるゲームステージの情報
		int nW = ProfileSystem.m_profileUser.m_worldId;
		int nA = ProfileSystem.m_profileUser.m_areaId;
		int nH = ProfileSystem.m_profileUser.m_baseId;
		int nV = ProfileSystem.m_profileUser.m_toBaseId;
		foreach( Equest eq in _aAcceptEquest ){
			phase = eq.m_currentPhaseData;
			if ( phase != null ) {
				attain = phase.m_attainData;
				if ( attain != null ) {
					// 討伐部分
					switch ( attain.m_attainType ) {
					case ConstEquest.EQUEST_ATTAIN_HUNT :
						EquestAttainHuntData huntData =  attain as EquestAttainHuntData ;
						// This continue skips to the next quest, because a continue inside a
						// switch within a loop applies to the loop.
						if ( ! huntData.isValidField( nW, nA, nH, nV ) ) continue ;
						if ( huntData.m_monsId == monsterid ) {
							if ( realtime == true ) {
								// リアルタイムクリアー
								int pnow = eq.m_phaseProgressNow;
								// For example, a live count of 3 and 2 kills leaves 1, and the
								// quest is still returned; 5 kills clamp it to 0. A count already
								// at 0 is neither changed nor returned.
								if ( pnow > 0 ) {
									pnow -= num;
									if ( pnow <= 0 ) {
										pnow = 0;
									}
									// 何かクリアーしました
									ary.Add(eq);
									// 書き変え
									eq.m_phaseProgressNow = pnow;
								}
							} else {
								// リザルト用クリアー
								eq.m_updateFlag = true;
		
								// For example, a stored progress of 5 and 5 kills gives 0, so the
								// quest is flagged cleared and returned; every matching quest gets
								// the update flag even if it does not clear.
								int p = eq.m_phaseProgress;
								p -= num;
		
								// クリア条件送信して来る
								if ( ! attainEQuest( eq.m_id ) )
									p = 1;
		
								// When attainEQuest fails, p was forced to 1 just above, so this
								// never clears the quest whatever the kill count.
								if(p <= 0){
									p = 0;
									setClearFlag(eq);
									// 何かクリアーしました
									ary.Add(eq);
								}
								
								eq.m_phaseProgress = p;
							}
						}
						break;
					}
				}
			}
		}
		return ary;
	}
	
	// 指定したのがアイテム配布依頼に含まれているか調べる
	public System.Collections.ArrayList checkDeliveryHunt( int itemCategory ,int itemId ,int gotNum ,bool realtime ) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		EquestPhaseData phase;
		EquestAttainData attain;
		// 今見てるゲームステージの情報
		int nW = ProfileSystem.m_profileUser.m_worldId;
		int nA = ProfileSystem.m_profileUser.m_areaId;
		int nH = ProfileSystem.m_profileUser.m_baseId;
		int nV = ProfileSystem.m_profileUser.m_toBaseId;
		foreach( Equest eq in _aAcceptEquest ){
			phase = eq.m_currentPhaseData;
			if (phase != null) {
				attain = phase.m_attainData;
				if (attain != null) {
					switch (attain.m_attainType) {
					case ConstEquest.EQUEST_ATTAIN_DELIVERY :
						EquestAttainDeliveryData delData = attain as EquestAttainDeliveryData ; // 強制変換
						int p = 0 ;
						// Skips to the next quest when the player's current place is not valid for
						// this delivery goal.
						if ( ! delData.isValidField( nW, nA, nH, nV ) ) continue ;
						// 指定 IDのアイテムが見つかるか？
						if ( delData.m_dropItem.m_category == itemCategory && delData.m_dropItem.m_id == itemId ) {
							if ( realtime == true ) {
								// リアルタイムクリアー
								int pnow = eq.m_phaseProgressNow;
								if ( pnow > 0 ) {
									pnow -= gotNum;
									if ( pnow <= 0 ) {
										pnow = 0;
									}
									// 何かクリアーしました
									ary.Add(eq);
									// 書き変え
									eq.m_phaseProgressNow = pnow;
								}
							} else {
								// リザルト用クリアー
								eq.m_updateFlag = true;
		
								p = eq.m_phaseProgress;
								p -= gotNum;
		
								if (!attainEQuest(eq.m_id)){	// クリア条件送信して来る
									p = 1;
								}
		
								if(p <= 0){
									p = 0;
									setClearFlag(eq);
									// 何かクリアーしました
									ary.Add(eq);
								}
								
								eq.m_phaseProgress = p;
							}
						}
						break;
					}
				}
			}
		}
		return ary;
	}
	
	// 現在地から達成できる依頼の内容を返します。
	// 討伐、配達クエストに対応
	// 依頼一覧の表示に使用します。
	public System.Collections.ArrayList getCurrentCourseWanted() {		// 名前は以前の物を引き継ぐ
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		EquestPhaseData phase;
		EquestAttainData attain;
		int nW = ProfileSystem.m_profileUser.m_worldId;
		int nA = ProfileSystem.m_profileUser.m_areaId;
		int nH = ProfileSystem.m_profileUser.m_baseId;
		int nV = ProfileSystem.m_profileUser.m_toBaseId;
		foreach( Equest eq in _aAcceptEquest ){
			if(eq.isCleared()){continue;}
			
			phase = eq.m_currentPhaseData;
			if(phase != null){
				attain = phase.m_attainData;
				if(attain != null){
					switch( attain.m_attainType ){
					case ConstEquest.EQUEST_ATTAIN_HUNT :
						EquestAttainHuntData huntData = attain as EquestAttainHuntData ; // 強制変換
						if ( ! huntData.isValidField( nW, nA, nH, nV ) ) continue ;
						ary.Add(eq);
						break;
					case ConstEquest.EQUEST_ATTAIN_DELIVERY :
						EquestAttainDeliveryData deliveryData = attain as EquestAttainDeliveryData ; // 強制変換
						if ( ! deliveryData.isValidField( nW, nA, nH, nV ) ) continue ;
						ary.Add(eq);
						break;
					default:
						break;
					}
				}
			}
		}
		return ary;
	}
	
	// エリアフラグに到着済みフラグをセット(搬入、移動用)
	// @return 該当するのがあったらtrue
	public bool checkAreaArrived( int worldid=-1, int areaid=-1 ,int baseid=-1 ) {
		bool bFound = false;
		PlaceSpec place;
		int nW = worldid;
		int nA = areaid;
		int nH = baseid;
		if ( nW < 0 ) { nW = ProfileSystem.m_profileUser.m_worldId; }
		if ( nA < 0 ) { nA = ProfileSystem.m_profileUser.m_areaId; }
		if ( nH < 0 ) { nH = ProfileSystem.m_profileUser.m_baseId; }
		place = new PlaceSpec(nW, nA, nH);
		foreach( Equest eq in _aAcceptEquest){
			if(eq.isCleared()){continue;}
			
			EquestPhaseData phase = eq.m_currentPhaseData;
			if(phase != null){
				EquestAttainData attain = phase.m_attainData;
				if(attain != null){
					switch( attain.m_attainType ){
					case ConstEquest.EQUEST_ATTAIN_MOVE :
						EquestAttainMoveData atMove = attain as EquestAttainMoveData;
						if(place.isEqual(atMove.m_placeSpec)){
							setClearFlag(eq);
							bFound = true;
						}
						break;
					case ConstEquest.EQUEST_ATTAIN_DELIVERY :
						EquestAttainDeliveryData atDel = attain as EquestAttainDeliveryData;
						if(place.isEqual(atDel.m_placeSpec)){
							setClearFlag(eq);
							bFound = true;
						}
						break;
					case ConstEquest.EQUEST_ATTAIN_HUNT :
						// monster
						break;
					case ConstEquest.EQUEST_ATTAIN_NONE :
						// none...
						break;
					default:
						break;
					}
				}
			}
		}
		
		return bFound;
	}
	
	/*
	 * 15-09 受諾用アイテム操作
	 */
	
	// 受諾に必要なアイテムセットを作成する
	// equest = Equest
	// return = 15-09受諾で必要なアイテム置き場 Hashtable
	public System.Collections.Hashtable prepareAcceptEQuestItem(Equest equest) {
		EquestPhaseData phase = equest.m_currentPhaseData;
		if(phase != null){
			ItemSpecNum isInfo = phase.m_borrowItem;
			if(isInfo != null){
				System.Collections.Hashtable h = new System.Collections.Hashtable();
				h["category"] = isInfo.item.m_category;
				h["id"] = isInfo.item.m_id;
				h["num"] = isInfo.num;
				return h;
			}
		}
		return null;
	}
	// 依頼受注で借りたアイテムを置く
	// aItems = Array of Hashtable
	public void addAcceptEQuestItems( System.Collections.ArrayList aItems) {
		foreach ( System.Collections.Hashtable oneItem in aItems) {
			ProfileSystem.m_profileUser.addItemProfile(oneItem);
		}
	}
	// 依頼達成で渡した物体を抹消する
	// aItems = Array of Hashtable
	public void subAcceptEQuestItems( System.Collections.ArrayList aItems ) {
		foreach ( System.Collections.Hashtable oneItem in aItems) {
			subAcceptEQuestItemFromInfo(oneItem);
		}
	}
	/// <summary>
	/// Negates num in the caller's own table before adding it, so the table is changed: a num of 3
	/// becomes -3, and passing the same table twice adds +3 the second time.
	/// </summary>
	public void subAcceptEQuestItemFromInfo( System.Collections.Hashtable item ) {
		if(item == null){return;}
		item["num"] = -(AScomp.toInt(item["num"]));	// 減算にして渡す
		ProfileSystem.m_profileUser.addItemProfile(item);
	}
	// 依頼達成で報酬の物体をくれてやる
	public void addAcceptEQuestReward( System.Collections.ArrayList aItems) {
		foreach ( System.Collections.Hashtable oneItem in aItems) {
			addAcceptEQuestRewardFromInfo(oneItem);
		}
	}
	/// <summary>
	/// A gold value of -1 means no gold entry, which matches what makeEQuestRewardObject writes for
	/// item-only entries.
	/// </summary>
	public void addAcceptEQuestRewardFromInfo( System.Collections.Hashtable item ) {
		if(item == null){return;}
		if(AScomp.toInt(item["gold"]) != -1){
			ProfileSystem.m_profileUser.m_gold += AScomp.toInt(item["gold"]);
		}
		if(item["item"] != null){
			ProfileSystem.m_profileUser.addItemProfile(item["item"] as Hashtable);
		}
		if(item["mons"] != null){
		}
	}
	
	/*
	 * フェイズ攻略依頼用
	 */
	// フェイズ攻略依頼GO
	public bool attainEQuest( int id ) {
		Equest eq = findEquest(id);						// 依頼情報
		if ( eq == null ) return false;
		EquestPhaseData phData = eq.m_previousPhaseData ;	// 現在
		if ( phData != null ) {
			EquestAttainData atData = phData.m_attainData;			// 達成条件
			if ( atData != null && atData.m_attainType == ConstEquest.EQUEST_ATTAIN_DELIVERY ) {
				EquestAttainDeliveryData delData = atData as EquestAttainDeliveryData;
				ItemSpecNum isn = delData.getItemData(0);
				int numitem = ProfileSystem.m_profileUser.getItemNum( isn.item.m_category , isn.item.m_id ) ;
				// For example, holding 4 of an item with 5 required gives -1 and returns false;
				// holding 5 gives 0 and passes.
				numitem -= isn.num;
				if ( numitem < 0 ) {
					return false;
				}
				addDebugItemInfo( isn, true );								// 消す用リスト作成
			}
		}
		return true;
	}
	// フェイズ攻略 報酬受け取り
	public void applyEQuestReward( Equest equest ) {
		EquestRewardData red = equest.m_data.m_rewardFirst;		// 今はまだ報酬は一つしかない
		if ( red == null ) return;

		int type = equest.m_data.m_rewardFirst.m_rewardType;	// 報酬タイプ
		switch ( type ) {
		case ConstEquest.EQUEST_REWARD_ITEM:				// 報酬タイプ：アイテム
			EquestRewardItemData rItem = red as EquestRewardItemData;
			ItemSpecNum isn = rItem.m_itemData;
			addDebugItemInfo( isn );								// もらう(debug)
			break;
		case ConstEquest.EQUEST_REWARD_GOLD:				// 報酬タイプ：ゴールドアイテム
			EquestRewardGoldData rGold = red as EquestRewardGoldData;
			_debugGold += rGold.m_gold;
			break;
		case ConstEquest.EQUEST_REWARD_EXP:				// 報酬タイプ：経験値
			break;
		case ConstEquest.EQUEST_REWARD_USER:				// データ報酬(その他)
			break;
		case ConstEquest.EQUEST_REWARD_NONE:				// 報酬無し
			break;
		}
	}

	/*
	 * 内部情報復元系
	 */
	// 自分の全ての依頼のフェイズ情報を更新する
	// サーバ接続で取得した時に行う
	public void applyPhaseAll() {
		foreach( Equest eEquest in _aAcceptEquest){	// 依頼ループ
			if(!eEquest.isCleared()){
				eEquest.applyPhase();	// フェイズ更新
			}
		}
	}
	// 依頼クリアフラグをリセットしてテストデータを削除する
	// サーバ接続で取得した時に行う
	public void resetClearFlag() {
		foreach( Equest eEquest in _aAcceptEquest){	// 依頼ループ
			eEquest.m_clearFlag = false ;			// クリアフラグリセット
			eEquest.m_updateFlag = false ;			// 更新フラグリセット
			eEquest.applyPhase();					// フェイズ更新
		}
		_aDebugItemInfo = new ArrayList();
		_aDebugItemDecInfo = new ArrayList(); 
		_debugGold = 0;
	}
	
	/*
	 * クリアフラグ操作
	 */
	public void setClearFlag(Equest equest) {
		equest.m_clearFlag = true;
		equest.m_updateFlag = true;
	}
	
	//_/_/_/_/_/_/_/_/_/_/_/_/_/_/
	// 15-21 依頼達成リクエスト
	// 15-30 依頼認証リクエスト
	//
	
	// 依頼達成リクエスト用
	// クリアした依頼情報を更新する (フラグが立っている依頼、課題管理用)
	// 15-21用の情報を変更する
	// 依頼情報のオブジェクト作成 (progress:フェイズ進める)
	// @param equest = Equest
	// @param progress = bool
	public Hashtable makeEQuestInfoObject( Equest equest ,bool progress ) {
		int now = 0;
		// sendするオブジェクト作成
		Hashtable hash = new Hashtable();
		hash["id"] = equest.m_id;
		hash["fileName"] = equest.m_fileName;
		hash["state"] = equest.m_state;
		hash["phase"] = equest.m_phase;
		hash["phaseProgress"] = equest.m_phaseProgress;		// 今のフェイズ進行状況
		hash["isNew"] = equest.m_isNew;
		hash["symbol"] = equest.m_symbol;
		hash["clearNum"] = 0;
		hash["startDate"] = equest.m_startDate;
		hash["endDate"] = equest.m_endDate;
		// The clear count and expire date always go out as 0 and -1, whatever the quest holds.
		hash["expireDate"] = -1;
		
		if(progress == false){			// フェイズを進めない指定の時は、返す
			return hash;
		}

		now = equest.m_phase;			// フェイズを進める
		now++;
		if(now >= equest.m_data.m_numPhase ){
			// 最後まで行った
			hash["endDate"] = ProfileSystem.getInstance().getNowEpochTime();
			hash["state"] = ConstEquest.STATE_END;		// 依頼終了
		}else{
			// NEXTフェイズゴーゴー
			hash["phase"] = now;				// 新しいフェイズ
			// This also writes the next phase's monster count into the quest's own progress field
			// before it is copied, and only when that phase is a hunt goal.
			if(updateEQuestAttainHunt( equest, now )){
				hash["phaseProgress"] = equest.m_phaseProgress;		// 新しい討伐数
			}
		}
		return hash;
	}
	
	// 依頼認証リクエスト用
	// 15-30用の情報を変更する
	// 依頼報酬情報のオブジェクト作成
	public System.Collections.ArrayList makeEQuestRentalItemInfoObject() {
		// Returns the live decrement list filled by attainEQuest, not a copy.
		return _aDebugItemDecInfo;
	}
	/// <summary>
	/// Wraps each recorded reward item in its own entry, then adds one gold entry only when the
	/// gold total is nonzero, using the same item, gold and mons keys that
	/// addAcceptEQuestRewardFromInfo reads.
	/// </summary>
	public System.Collections.ArrayList makeEQuestRewardObject() {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		
		foreach ( Hashtable oneItem in _aDebugItemInfo ) {
			Hashtable item = new Hashtable();
			item["mons"] = null;
			item["item"] = oneItem;
			item["gold"] = -1;
			ary.Add(item);
		}
		
		if( _debugGold != 0 ) {
			Hashtable item = new Hashtable();
			item["mons"] = null;
			item["item"] = null;
			item["gold"] = _debugGold;
			ary.Add(item);
		}
		
		return ary;
	}

	
	// フラグ立ってるやつの配列
	// これで、Resultの失敗成功を判定する/取得する
	public System.Collections.ArrayList getFinishedEquestAry() {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		if(_aAcceptEquest.Count > 0){
			foreach( Equest eq in _aAcceptEquest){
				if(eq.m_clearFlag == true){
					ary.Add(eq);
				}
			}
		}
		return ary;
	}
	/// <summary>
	/// The update flag is also set for stored-progress kills and pickups that did not clear the
	/// quest, so this can hold more quests than getFinishedEquestAry.
	/// </summary>
	public System.Collections.ArrayList getUpdatedEquestAry() {
		System.Collections.ArrayList ary = new System.Collections.ArrayList();
		if(_aAcceptEquest.Count > 0){
			foreach( Equest eq in _aAcceptEquest){
				if(eq.m_updateFlag == true){
					ary.Add(eq);
				}
			}
		}
		return ary;
	}

	/*
	 * ケアレスミス防止  
	 */
	// true : 依頼受け付け時に、持ってなければダメにする
	// false : 依頼受け付け時に、持ってなくてもＯＫ
	public bool m_bCheckEquestFinishDelivery {
		private get;
		set;
	}
	
	// サーバに渡せる状態か調べる
	public bool canEquestFinishDelivery( int questid ) {
		Equest eequest = findEquest(questid);
		if ( eequest == null ) return false;
		// Ended or cleared quests pass at once; besides the done state, every other state returns
		// false.
		if ( eequest.m_state == ConstEquest.STATE_END || eequest.m_state == ConstEquest.STATE_CLEAR ){		// すでに達成してたらＯＫ
			return true;
		}
		if ( eequest.m_state == ConstEquest.STATE_DONE ){		// まだ未達成
			EquestPhaseData pdata = eequest.m_previousPhaseData;
			if ( pdata == null ) return false;
			EquestAttainData adata = pdata.m_attainData;
			if ( adata == null ) return false;
			// A done quest whose previous phase is not a delivery passes without any item check.
			if ( adata.m_attainType != ConstEquest.EQUEST_ATTAIN_DELIVERY ) {
				return true;
			} else {
				if ( m_bCheckEquestFinishDelivery == true ) {
					EquestAttainDeliveryData datAts = adata as EquestAttainDeliveryData ;
					ItemSpecNum isn = datAts.getItemData(0);
					int nowHave = ProfileSystem.m_profileUser.getItemNum( isn.item.m_category , isn.item.m_id ) ;
					// For example, 2 held against 3 required returns false.
					if ( nowHave < isn.num ) {
						return false;
					}
					return true;
				}
			}
		}
		
		// ダメだったら
		return false;
	}
	// 依頼納品リクエスト
	// クリアリクエスト送信
	public void sendFinishDelivery( int questid ) {
		// The done flag is lowered before the request and raised by _cbEquestClearProtocol, so
		// poll isEndFinishDelivery after calling this.
		_bEquestClearEnd = false;
		NetMediator.getInstance().request(
			new NetTaskEQuestClear( new ZnCallback.NetResultCallback(_cbEquestClearProtocol) , questid )
		);
	}
	// 依頼納品クリアプロトコル終了判定
	public bool isEndFinishDelivery() {
		return _bEquestClearEnd;
	}
	
	// お金消費を行う
	public void checkEQuestCharge( int questid ) {
		Equest eequest = findEquest(questid);
		if ( eequest == null ) return;
		EquestData edata = eequest.m_data;
		if ( edata == null ) return;
		int charge = edata.m_charge;
		if ( charge == 0 ) { return; }		// 金取る設定になっていない
		int kane = ProfileSystem.m_profileUser.m_gold;
		
		kane -= charge;
		if ( kane < 0 ) {
			kane = 0;
		}
		
		ProfileSystem.m_profileUser.m_gold = kane;
	}
	
	/*
	 * 依頼情報分解アクセサ
	 */
	
	// 討伐依頼の討伐数を入れる
	public bool updateEQuestAttainHunt( Equest equest, int phasenum ) {
		if( equest == null ) return false;
		EquestData equestdata = equest.m_data;
		if( equestdata == null ) return false;
		EquestPhaseData eqPhaseData = equestdata.getPhaseData( phasenum );
		if( eqPhaseData == null ) return false;
		EquestAttainData eqAttainData = eqPhaseData.m_attainData;
		if( eqAttainData == null ) return false;
		if( eqAttainData.m_attainType != ConstEquest.EQUEST_ATTAIN_HUNT ) return false;
		// 強制変換
		EquestAttainHuntData attainHuntData = eqAttainData as EquestAttainHuntData ;
		int monsnum = attainHuntData.m_numMons;
		equest.m_phaseProgress = monsnum;
		return true;
	}

	/*
	 * 情報が正しいかチェックする
	 */
	// 討伐依頼の討伐数と同じならtrue
	public bool checkEQuestAttainHunt(Hashtable questinfo) {
		Equest equest = findEquest(AScomp.toInt(questinfo["id"]));
		if ( equest == null ) return false;
		EquestData equestdata = equest.m_data;
		if( equestdata == null ) return false;
		if ( AScomp.toInt(questinfo["phaseProgress"]) == 0 ) return true;
		if ( AScomp.toInt(questinfo["phase"]) == 0 ) return false;
		EquestPhaseData eqPhaseData = equestdata.getPhaseData( AScomp.toInt(questinfo["phase"]) );
		if( eqPhaseData == null ) return false;
		EquestAttainData eqAttainData = eqPhaseData.m_attainData;
		if( eqAttainData == null ) return false;
		if( eqAttainData.m_attainType != ConstEquest.EQUEST_ATTAIN_HUNT ) return false;
		// 強制変換
		EquestAttainHuntData attainHuntData = eqAttainData as EquestAttainHuntData ;
		int monsnum = attainHuntData.m_numMons;
		if ( AScomp.toInt(questinfo["phaseProgress"]) == monsnum ) return true;
		return false;
	}
	// 特殊依頼
	public void updateSystemEquest( int questid ,int upflag ) {
		Equest edata = findEquest(questid);
		if ( edata == null ) return;
		EquestPhaseData phaseData = edata.m_currentPhaseData ;

		if ( phaseData != null ) {
			EquestAttainData attainData = phaseData.m_attainData ;
			if ( attainData != null && attainData.m_attainType == ConstEquest.EQUEST_ATTAIN_SYSTEM ) {
				edata.applyPhase() ;
				switch ( upflag ) {
				case 0:
					edata.m_state = ConstEquest.STATE_DONE ;
					break;
				case 1:
					edata.m_state = ConstEquest.STATE_END ;
					edata.m_endDate = ProfileSystem.getInstance().getNowEpochTime() ;
					edata.m_clearFlag = true ;
					break;
				case 2:
					edata.m_state = ConstEquest.STATE_DONE ;
					edata.m_phase = edata.m_phase + 1 ;
					edata.m_clearFlag = true ;
					break;
				}
			}
		}
	}
	
	
	
   // 依頼クリアプロトコル終了
    private void _cbEquestClearProtocol( NetResult res )
    {
        // Set whatever the NetResult holds, so this signals that the request finished, not that it
        // succeeded.
        _bEquestClearEnd = true ;
    }

	/*
	 * 依頼情報リストから指定IDを取得する
	 */
	// id:依頼ID
	public Equest findAcceptEquest(int id) {
		// Returns the first match; ids are expected to be unique within the list.
		foreach( Equest eq in _aAcceptEquest) {
			if(eq.m_id == id){
				return eq;
			}
		}
		return null;
	}
	/// <summary>
	/// Searches every place's list and skips null entries.
	/// </summary>
	public Equest findDishonorEquest( int id ) {
		foreach ( KeyValuePair<string, ArrayList> kv in _aDishonorEquest ) {
			foreach ( Equest eq in kv.Value ) {
				if(eq != null){
					if(eq.m_id == id){
						return eq;
					}
				}
			}
		}
		return null ;
	}
	// 受け入れ済み/未受け入れを問わず指定IDのEquestを検索します。
	public Equest findEquest(int id) {
		// The accepted list wins when an id appears in both collections.
		Equest eq = findAcceptEquest(id);
		if(eq == null){
			eq = findDishonorEquest(id) ;
		}
		return ( eq != null ) ? eq : null ;
	}
	// 依頼の進行を取得する、依頼番号が無い時は-1
	public int getEquestStatus( int id ) {
		Equest eq = findEquest( id ) ;
		// -1 means the id is in neither collection.
		return ( eq != null ) ? eq.m_state : -1 ;
	}
	
	/*
	 * 外部から提供されるインタフェース
	 */
	// 指定した場所の依頼を返す
	public System.Collections.ArrayList getEquestList( PlaceSpec place ) {	// 名前は以前の物を引き継ぐ
		System.Collections.ArrayList ary = new System.Collections.ArrayList() ;
		if( _aDishonorEquest.ContainsKey( AScomp.toString( place.m_placeId ) ) ) {
			// The clone is shallow, so callers may add to or reorder the result without changing
			// the table, but they share the Equest objects.
			ary = _aDishonorEquest[AScomp.toString( place.m_placeId )].Clone() as System.Collections.ArrayList ;
		}
		foreach ( Equest eq in _aAcceptEquest ) {
			if ( eq.m_placeSpec.isEqual(place) ) {
				ary.Add(eq);
				// The break stops after the first accepted quest at this exact place, so at most
				// one accepted quest is appended.
				break ;
			}
		}
		return ary;
	}
	public System.Collections.ArrayList getDishonorEquestList( PlaceSpec placeSpec ) {
		System.Collections.ArrayList ary = new System.Collections.ArrayList() ;
		if( _aDishonorEquest.ContainsKey( AScomp.toString( placeSpec.m_placeId ) ) ) {
			ary = _aDishonorEquest[AScomp.toString( placeSpec.m_placeId )].Clone() as System.Collections.ArrayList ;
		}
		return ary ;
	}

	// Debugアイテム追加用
	public void addDebugItemInfo( ItemSpecNum items ,bool subflag = false ) {
		Hashtable item = new Hashtable();
		item["category"] = items.item.m_category ;
		item["id"] = items.item.m_id ;
		item["num"] = items.num ;
		
		if ( subflag == true ) {
			_aDebugItemDecInfo.Add(item);
		} else {
			_aDebugItemInfo.Add(item);
		}
	}
	public System.Collections.ArrayList m_aDebugItemInfo {
		get {
			// Shallow copy, so callers cannot add to or remove from the internal list.
			return _aDebugItemInfo.Clone() as System.Collections.ArrayList;
		}
	}
	public System.Collections.ArrayList m_aDebugItemDecInfo {
		get {
			return _aDebugItemDecInfo.Clone() as System.Collections.ArrayList;
		}
	}
	public int m_debugGold {
		get {
			return _debugGold;
		}
	}

	// 依頼仕様書から依頼データを検索して返す
	// 見つからない時はnull
	public EquestData findEquestData(int id) {
		foreach( EquestData eqdata in _aEquestData) {
			if(eqdata.m_id == id){
				return eqdata;
			}
		}
		return null;
	}
	
	// 依頼仕様書をロードする
	public void loadEquestData( EquestManager.EquestManagerCallback cbEndLoad = null ) {
		_cbEndLoadEquestData = cbEndLoad;
		
		string pathBase = "quest/";
		// ロード中のデータ
		_aLoadingData = new ArrayList();
		PlaceSpec placeSpec = ProfileSystem.m_profileUser.m_placeSpec;
		System.Collections.ArrayList listAccept = _aAcceptEquest.Clone() as System.Collections.ArrayList;
		// The accepted list is cloned before adding, so the AddRange does not change
		// _aAcceptEquest itself.
		listAccept.AddRange( getInstance().getDishonorEquestList( placeSpec ) ) ;
		foreach( Equest aEquest in listAccept ) {
			if(aEquest.m_data != null && aEquest.m_data.m_aPhaseData == null){
				aEquest.release();
			}
			if(aEquest.m_data == null ){
				// 依頼IDから依頼データを引っ張ってきてデータを登録する、無かったらダウンロード
				EquestData refData = findEquestData( aEquest.m_id );
				if ( refData != null ) {
					aEquest.setData( refData );		// 使い回すよ
				}else{
				// 依頼仕様書のロード
					refData = new EquestData( aEquest.m_id );
					refData.loadFile( pathBase + aEquest.m_fileName, _cbEndLoadOneData );
					aEquest.setData( refData );
					_aLoadingData.Add( refData );
					_aEquestData.Add( refData );
				}			
			}
		}
		
		// Handles the case where nothing needed loading: the list is already empty, so the
		// callback fires before this method returns.
		_checkEquestDataLoadEnd();
	}
	// 依頼ロード終了判定
	public bool isEndLoadEquestData() {
		// Also true before any load has started, because the loading list only exists between a
		// load call and its completion.
		return ( _aLoadingData == null ) ? true : false ;
	}
	
	/// <summary>
	/// Counts every loaded spec whose type is not the system type, whether or not the player holds
	/// that quest.
	/// </summary>
	public int getEquestListMax() {	// システム用依頼はカウントしない
		int ret = 0 ;
		foreach ( EquestData eq in _aEquestData ) {
			if ( eq.m_type != ConstEquest.EQUEST_TYPE_SYSTEM ) {
				ret++ ;
			}
		}
		return ret ;
	}
	// 受けれる受けてない全部の依頼をカウントする（依頼ボードじゃない）
	public int getEquestNoneClearNum() {
		int ret = 0 ;
		foreach ( Equest eq in _aAcceptEquest ) {
			if ( eq.m_data.m_type != ConstEquest.EQUEST_TYPE_SYSTEM ) {	// システム依頼はカウントしない
				if(eq.m_state != ConstEquest.STATE_END){		// クリアしてるのはカウントしない
					ret++ ;
				}
			}
		}
		foreach ( KeyValuePair<string, ArrayList> kv in _aDishonorEquest ) {
			ret += kv.Value.Count ;
		}

		return ret;
	}
	

	
/****
 * 以下、メンバ変数と、内部関数
 */
	protected bool _bEquestClearEnd ;
	
	// 内部処理用
	public class Blocker{}
	/// <summary>
	/// Only the nested Blocker type can be passed, which getInstance does. The constructor only
	/// turns on the delivery check.
	/// </summary>
	public EquestManager(Blocker a){
		m_bCheckEquestFinishDelivery = true;
	}
	
	// オブジェクト情報データ
	protected int _debugGold ;
	protected int _debugGem ;
	protected ArrayList _aDebugItemInfo ;
	protected ArrayList _aDebugItemDecInfo ;
	
	
	/*
	 * 仕様書読み込みコールバック
	 * 
	 */
	//////////////////////////
	// 依頼仕様書のロード
	protected void _cbEndLoadOneData( EquestData eqData ) {
		// Removes the finished spec by its position in the loading list, then checks whether all
		// specs are done.
		int nIdx = AScomp.indexOf( _aLoadingData, eqData );
		_aLoadingData.RemoveAt( nIdx );										// 削除
		_checkEquestDataLoadEnd();
	}
	protected void _checkEquestDataLoadEnd() {
		if ( _aLoadingData.Count == 0 ) {
			// A null _aLoadingData is the "all loaded" signal that isEndLoadEquestData reads, so
			// it is set before the callback runs.
			_aLoadingData = null;
			// すべて読み込んだのでコールバック
			if ( _cbEndLoadEquestData != null ) {
				// The stored callback is cleared before it runs, so a callback that starts another
				// load can register its own callback without it being cleared afterwards.
				EquestManager.EquestManagerCallback cb = _cbEndLoadEquestData;
				_cbEndLoadEquestData = null;
				cb( this );
			}
		}
	}
	
	// 依頼情報ロード中データ
	protected ArrayList _aLoadingData;
}
