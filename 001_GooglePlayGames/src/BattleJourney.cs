/*
 * Runs the journey battle on top of the parade battle base, and tracks quests that are advanced by
 * kills and by delivered items. Those quests go into the queue _aDispHuntEquest. control drains
 * the queue one entry per effect, playing a destroy-complete effect only for hunt-type quests. The
 * wanted info panel is created while UI paths are collected, and every panel call is skipped when
 * no wanted quests exist. Resume data is loaded before the start request, so _initialize can queue
 * quests reached by restored items and kills.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleJourney : BattleParadeBase
{
	public const float SCALE = 1.3f;
	protected const float ENCOUNT_TIME = 3.0f;
	/// <summary>
	/// 33 divided by 1000, i.e. 0.033.
	/// </summary>
	protected static float _SECONDPF = AScomp.toFloat(33) / AScomp.toFloat(1000);

	protected const int BOSS_END_WAIT = 20;

	protected BattleWantedInfo _wantedInfo = null;
	protected ArrayList _aDispHuntEquest = null;
	protected EffectDestroyComplete _effDestroyComplete = null;

	public BattleJourney()
	{
		_aDispHuntEquest = new ArrayList();
		_bWaitMeDestoryEnemy = false;
		_wantedInfo = null;
		_battleParam.m_bRevivalCheck = true;
	}
	
	//! 開放
	public override void release()
	{
		if (_wantedInfo != null) {
			_wantedInfo.release();
		}
		_wantedInfo = null;
		base.release();
	}

	//! 制御
	public override bool control()
	{
		// The quest queue and panel advance before the base control each frame.
		_controlDestroyCaption();
		bool ret = base.control();
		if(_wantedInfo != null) {
			_wantedInfo.draw();
		}
		return ret;
	}

	//! ネットワーク戦闘開始
	protected override bool _requestNetTaskBattleStart()
	{
		// Loaded here so the resume check in _initialize sees the data.
		ProfileSystem.getInstance().m_battleResumData.load();
		NetMediator.getInstance().request(new NetTaskJourneyStart(_cbNetworkReceive));
		return false; 
	}

	//! バトル開始支持受信
	protected override void _cbNetworkReceive(NetResult res)
	{
		// Journey data from the response is set up before the base handler processes it.
		_battleParam.setupJourney(res.data);

		base._cbNetworkReceive(res);
	}

	//! バトル終了信号送信
	protected override void _requesttNetTaskBattleEnd()
	{
		base._requesttNetTaskBattleEnd();
	}

	//! 戦闘終了信号受信
	protected override void _cbRecieveBattleEnd(NetResult res)
	{
		base._cbRecieveBattleEnd(res);
	}

	//! リソースロード
	protected override void _load()
	{
		base._load();

		// The destroy-complete effect files load only when the tutorial resource set is not
		// loaded.
		if (!ResourceManager.getInstance().m_bTutorialResourceLoad) {
			ArrayList aPath = new ArrayList();
			aPath.AddRange(EffectDestroyComplete.getSwfPath());
			ResourceManager.getInstance().loadArray(aPath);
		}
	}

	//! 初期化
	protected override void _initialize()
	{
		base._initialize();
		if (ProfileSystem.getInstance().m_battleResumData.isExistResumeData()) {
			_checkResumeEquestHunt();
		}
	}

	//! バトル前演出終了後の待ち
	protected override void _stageInCaptionEndWait()
	{
		_showWantedInfo();
	}

	//! デリバリー追跡画面作成
	protected void _createWantedInfo()
	{
		// 追跡中のエクエストを探してwantedInfoに渡す
		if (_wantedInfo != null) {
			return;
		}

		ArrayList aQuest = EquestManager.getInstance().getCurrentCourseWanted();
		// With no wanted quests on the course, _wantedInfo stays null.
		if (aQuest.Count > 0) {
			_wantedInfo = new BattleWantedInfo(_priority.getPriorityMc(PARADE_PRIORITY.MAP), aQuest);
		}
	}

	//! デリバリー追跡画面を破棄
	protected void _releaseWantedInfo()
	{
		if (_wantedInfo != null) {
			_wantedInfo.release();
		}
		_wantedInfo = null;
	}

	//! wantedinfo表示
	protected void _showWantedInfo()
	{
		if (_wantedInfo != null) {
			_wantedInfo.start();
		}
	}
	
	protected override void _destroyCheckQuest()
	{
		_checkEquestHunt();
	}
	
	private void _checkEquestHunt()
	{
		// An empty spec list yields an empty list, which then collects the hunt results.
		ArrayList aDispHunt = _checkEquestDelivery(new List<ItemSpec>());
		//狩猟
		Dictionary<int, int> monsterKillCountList = new Dictionary<int, int>();
		// Counts kills per species, e.g. three kills of species 12 and one of 40 give {12:3,
		// 40:1}, and checkEnemyHunt runs once per species.
		foreach(BjMonsKillInfo x in _battleParam.m_aNowEncountMonsKillInfo){
			int speciesId = x.m_profMons.m_speciesId;
			if(!monsterKillCountList.ContainsKey(speciesId)){
				monsterKillCountList.Add(speciesId, 0);
			}
			monsterKillCountList[speciesId]++;
		}
		foreach(int killKey in monsterKillCountList.Keys) {
			aDispHunt.AddRange(EquestManager.getInstance().checkEnemyHunt(killKey, monsterKillCountList[killKey],true));
		}
		
		// Orders the found quests by m_phaseProgressNow before they join the queue.
		ZnCallback.SortCallback cbCompChaseParam =
			(object a, object b) => {
			return (a as Equest).m_phaseProgressNow>(b as Equest).m_phaseProgressNow;
		};
		AScomp.sort(aDispHunt, cbCompChaseParam);
		_aDispHuntEquest.AddRange(aDispHunt);
		if (_wantedInfo != null) {
			// The panel is refreshed with the whole queue, not just the new entries.
			_wantedInfo.update(_aDispHuntEquest);
		}
	}

	private void _checkResumeEquestHunt()
	{
		ArrayList aDispHunt = new ArrayList();

		//配送
		Dictionary<int, int> itemSpecCountList = new Dictionary<int, int>();
		// Counts collected items per item id for the delivery check.
		foreach (ItemInfo item in _battleParam.m_resultParam.m_aItemList) {
			if (itemSpecCountList.ContainsKey(item.m_spec.m_itemId)) {
				itemSpecCountList[item.m_spec.m_itemId]++;
			} else {
				itemSpecCountList.Add(item.m_spec.m_itemId, 1);
			}
		}
		foreach(int itemSpecKey in itemSpecCountList.Keys) {
			ItemSpec spec = ItemSpec.getSpecFromId(itemSpecKey);
			aDispHunt.AddRange(EquestManager.getInstance().checkDeliveryHunt(spec.m_category, spec.m_id, itemSpecCountList[itemSpecKey],true));
		}

		//狩猟
		Dictionary<int,int> monsterKillCountList = new Dictionary<int,int>();
		// Uses the kills restored from resume data, not the current encounter's kills.
		foreach(BjMonsKillInfo x in ProfileSystem.getInstance().m_battleResumData.m_aEncountMonsKillInfo){
			int speciesId = x.m_profMons.m_speciesId;
			if(!monsterKillCountList.ContainsKey(speciesId)){
				monsterKillCountList.Add(speciesId, 0);
			}
			monsterKillCountList[speciesId]++;
		}
		foreach(int killKey in monsterKillCountList.Keys) {
			aDispHunt.AddRange(EquestManager.getInstance().checkEnemyHunt(killKey, monsterKillCountList[killKey],true));
		}
		
		_aDispHuntEquest.AddRange(aDispHunt);
	}

	private void _controlDestroyCaption()
	{
		if (_wantedInfo != null) {
			_wantedInfo.control();
		}
		// While the effect is still playing this returns, so only one quest is shown at a time.
		// When it ends, the head entry is removed and the panel closed.
		if (_effDestroyComplete != null) {
			//再生中
			if (!_effectManager.isExist(_effDestroyComplete)) {
				_effDestroyComplete.release();
				_effDestroyComplete = null;
				//表示が終わったのでデータ削除
				_aDispHuntEquest.RemoveAt(0);
				if (_wantedInfo != null) {
					_wantedInfo.close();
				}
			} else {
				return;
			}
		}
		Equest target = null;
		// Drops leading entries whose m_phaseProgressNow is not 0; the first entry with 0 stays at
		// the head.
		while (0 < _aDispHuntEquest.Count) {
			target = _aDispHuntEquest[0] as Equest;
			if (target.m_phaseProgressNow == 0) {
				break;
			}
			target = null;
			_aDispHuntEquest.RemoveAt(0);
		}

		if (_aDispHuntEquest.Count == 0) {
			return;
		}

		target = _aDispHuntEquest[0] as Equest;
		
		// Only monster-hunting targets play the destroy effect; other types are removed from
		// the queue.
		if(target.m_currentPhaseData.m_attainData.m_attainType == ConstEquest.EQUEST_ATTAIN_HUNT){
			//再生
			_effDestroyComplete = new EffectDestroyComplete(_priority.getPriorityMc(PARADE_PRIORITY.INFO_TOP), target);
			_effectManager.addEffect(_effDestroyComplete);
		} else {
			// A non-hunt quest is dropped without an effect; the next entry is handled on a later
			// call.
			_aDispHuntEquest.RemoveAt(0);
		}
	}

	//! UI登録ファイルパス一覧取得
	protected override ArrayList _getUiRegisterFilePathAry()
	{
		// Created here so the panel's files are included in the UI registration list.
		_createWantedInfo();
		ArrayList aPath = base._getUiRegisterFilePathAry();
		if(_wantedInfo != null) {
			aPath.AddRange(_wantedInfo.aRegistFileName);
		}
		return aPath;
	}

	//! UI作成
	protected override void _createUi()
	{
		base._createUi();
	}
	
	//! UI開放
	protected override void _releaseUi()
	{
		base._releaseUi();
	}
	
	//! UI制御
	protected override void _controlUi()
	{
		base._controlUi();
	}

	//! UIステージアウト演出
	protected override void _procUiStageOut()
	{
		base._procUiStageOut();
	}
	
	//! UI表示
	protected override void _setUiShow(bool bShow)
	{
		base._setUiShow(bShow);
		if (_wantedInfo == null) {
			return;
		}
		// The panel opens and closes with the UI's visibility.
		if(bShow) {
			_wantedInfo.start();
		} else {
			_wantedInfo.close();
		}
	}
	
	//! UI有効
	protected override void _setUiEnable(bool bEnable)
	{
		base._setUiEnable(bEnable);
	}

	//! 最後の敵倒したときの演出を飛ばす
	protected override void _changeDestroyEnemyWantedComplete()
	{

	}
	
	//! 最後の敵倒したときの演出待ち
	protected override void _controlDestroyEnemyWantedComplete()
	{
		// deliveryで複数あるときは一つの終了を夜停める
		if (_aDispHuntEquest.Count == 0) {
			// The phase waits until every queued quest has been shown.
			_setDestroyEnemyPhase(DESTROY_ENEMY_PHASE.WAIT_END);
		}
	}

	//! アイテムと衝突
	protected override void _addItem(ItemBase item)
	{
		base._addItem(item);
		if (_wantedInfo != null) {
			ArrayList aDispData = new ArrayList();
			// The display list combines the queue and the deliveries matched by this item, but the
			// matches are not added to the queue.
			aDispData.AddRange(_aDispHuntEquest);
			aDispData.AddRange(_checkEquestDelivery(new List<ItemSpec>() { item.m_info.m_spec }));
			_wantedInfo.update(aDispData);
		}
	}


	/// <summary>
	/// 配送を阻止
	/// </summary>
	private ArrayList _checkEquestDelivery(List<ItemSpec> itemSpecList)
	{
		ArrayList ret = new ArrayList();
		//配送
		Dictionary<int, int> itemSpecCountList = new Dictionary<int, int>();
		// Duplicate specs are counted, so the same item twice gives a count of 2.
		foreach (var spec in itemSpecList) {
			if (itemSpecCountList.ContainsKey(spec.m_itemId)) {
				itemSpecCountList[spec.m_itemId]++;
			} else {
				itemSpecCountList.Add(spec.m_itemId, 1);
			}
		}
			foreach (int itemSpecKey in itemSpecCountList.Keys) {
			ItemSpec spec = ItemSpec.getSpecFromId(itemSpecKey);
			ret.AddRange(EquestManager.getInstance().checkDeliveryHunt(spec.m_category, spec.m_id, itemSpecCountList[itemSpecKey],true));
		}
		return ret;
	}
}
