/*
 * Runs the login sequence as a phase machine that ProcessMain ticks through control() until it
 * returns false. The constructor picks the first phase. From then on, network and payment
 * callbacks and the per-frame control handlers call _setPhase, which runs the matching _change*
 * entry handler once per change. The phases chain the prelogin and session requests, the login
 * request, the patch check, the InitialLoader master-data pass, profile setup, an in-app purchase
 * recovery pass and finally ResumeChecker. The login response is held in _netLoginResult from its
 * callback until profile setup. m_nextProcessId reports where to go once the phase reaches END.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class LoginProcess : ProcessBase
{
	//============================================================
	// define.
	//============================================================
	private const int _PHASE_NONE = 0;
	/// <summary>
	/// Phases 1 to 3 run only when NetManager asks for a prelogin. Each one's request callback
	/// moves straight to the next without reading the response, and phase 3 leads into the login
	/// phase 4.
	/// </summary>
	private const int _PHASE_NET_PRELOGIN = 1;
	private const int _PHASE_NET_SESSION_CREATE = 2;
	private const int _PHASE_NET_SESSION_UPDATE = 3;
	private const int _PHASE_NET_LOGIN = 4;
	/// <summary>
	/// The patch phase leads to loading (7) when no patch is needed or patching succeeded, and to
	/// the purchase check (20) when patching fails.
	/// </summary>
	private const int _PHASE_PATCH = 5;
	private const int _PHASE_RESUME = 6;
	private const int _PHASE_GAME_START_LOADING = 7;
	private const int _PHASE_GAME_START_INIT_PROFILE = 8;
	private const int _PHASE_DEBUG_LOADING = 9;
	private const int _PHASE_END = 10;
	/// <summary>
	/// Phases 20 to 24 form the purchase-recovery chain. 21, 22 and 24 wait on callbacks, 23 polls
	/// with a 3000 ms timeout, and the chain leads to _PHASE_RESUME.
	/// </summary>
	private const int _PHASE_INCOMPLETE_PURCHASE_CHECK = 20;		///< レシート処理が未完了の課金があるかチェック
	private const int _PHASE_INIT_IAP = 21;							///< InAppPayment初期化
	private const int _PHASE_GET_PRODUCT_ID = 22;					///< プロダクトIDを受信
	private const int _PHASE_WAIT_TRANSACTION = 23;					///< ストアからのトランザクション更新を待つ
	private const int _PHASE_RESTORE_PURCHASE = 24;					///< ストアで処理が完了している課金分のレシート処理を行う

	//============================================================
	// member.
	//============================================================
	private int _phase;
	
	/// <summary>
	/// Login response kept from _cbRecieveLogin until _initilizeProfiles reads it and sets it back
	/// to null; while it is null, profile setup does nothing.
	/// </summary>
	private NetResult _netLoginResult = null;

	private InitialLoader _initialLoader = null;
	private PatcherMain _patcherMain = null;

	/// <summary>
	/// Time.time in seconds when _PHASE_WAIT_TRANSACTION was entered; _controlWaitTransaction
	/// measures its timeout from this.
	/// </summary>
	private float _prevTime;		///< スタート時の時間保持用

	/// <summary>
	/// Process to switch to after END. It is TITLE unless ResumeChecker picks another, and
	/// m_nextProcessId can override it.
	/// </summary>
	private int _nextProcessId;

	/// <summary>
	/// Non-null from entering _PHASE_RESUME until the checker finishes or release() runs.
	/// </summary>
	private ResumeChecker _resumeChecker;
	//============================================================
	// constructor.
	//============================================================
	public LoginProcess()
	{
		// News is switched off for the whole login and switched back on in release(). _phase
		// starts at 0, so the _setPhase call below always runs the first phase's entry handler.
		NewsManager.getInstance().enable(false); // ニュース切らないと危なそう
		ProcessMain.getInstance().visibleDeviceStatus(true);
		_nextProcessId = (int)ProcessMain.PROCESS_ID.TITLE;
		if (NetManager.getInstance().m_bNeedPrelogin) {
			_setPhase(_PHASE_NET_PRELOGIN);
		}
		else {
			_setPhase(_PHASE_NET_LOGIN);
		}
	}
	/// <summary>
	/// Undoes the constructor's side effects and frees any helper still owned, whichever phase the
	/// process stopped in. The payment SDK is uninitialised only if still initialised, since
	/// _cbRestorePurchase may already have done so.
	/// </summary>
	public override void release() {
		NewsManager.getInstance().enable(true);
		// チーム招待デバッグ
		ProcessMain.getInstance().m_teamInviteTester.m_bLogined = true;

		// InappPurchaseSDKのリスナを解除
		if(InAppPaymentWrapper.getInstance().IsInitialized())
		{
			InAppPaymentWrapper.getInstance().Uninit();
		}

		if(_resumeChecker != null)
		{
			_resumeChecker.release();
		}
		_resumeChecker = null;
		if(_initialLoader != null) {
			_initialLoader.release();
		}
		_initialLoader = null;
		if(_patcherMain != null) {
			_patcherMain.release();
			_patcherMain = null;
		}
		if(parent != null) {
			parent.removeChild(this);
		}
		base.release();
		TargetCursor.getInstance().setCharCursorVisible(false, 0);
	}
	public override int m_processId {
		get {
			return (int)ProcessMain.PROCESS_ID.LOGIN;
		}
	}
	/// <summary>
	/// The checks run in order. A patcher that exists but did not succeed sends the game to
	/// LOGINWAITING. Otherwise a set m_bInitialize (taken from the login response) sends it to
	/// INITIALIZE. Otherwise the id chosen during the resume phase is used.
	/// </summary>
	public override int m_nextProcessId {
		get {
			if(_patcherMain != null) {
				if(!_patcherMain.m_bSuccessed) {
					return (int)ProcessMain.PROCESS_ID.LOGINWAITING;
				}
			}
			if(ProfileSystem.getInstance().m_bInitialize) {
				return (int)ProcessMain.PROCESS_ID.INITIALIZE;
			}
			return _nextProcessId;
		}
	}
	/// <summary>
	/// Only phases that need polling do work here; the rest wait for a network or SDK callback to
	/// call _setPhase. Returns false only once the phase is END, which ends this process.
	/// </summary>
	public override bool control() {
		switch(_phase) {
			case _PHASE_NET_LOGIN:
				_controlNetLogin();
				break;
			case _PHASE_PATCH:
				_controlPatch();
				break;
			case _PHASE_GAME_START_LOADING:
				_controlLoading();
				break;
			case _PHASE_GAME_START_INIT_PROFILE:
				break;
			case _PHASE_INCOMPLETE_PURCHASE_CHECK:
				break;
			case _PHASE_INIT_IAP:
				break;
			case _PHASE_GET_PRODUCT_ID:
				break;
			case _PHASE_WAIT_TRANSACTION:
				_controlWaitTransaction();
				break;
			case _PHASE_RESTORE_PURCHASE:
				break;
			case _PHASE_RESUME:
				_controlResume();
				break;
			case _PHASE_DEBUG_LOADING:
				_controlDebugLoading();
				break;
			case _PHASE_END:
				return false;
		}
		return true;
	}

	//============================================================
	// base function.
	//============================================================
	public void _setPhase(int phase) {
		// Entry handlers run only on a real change, so setting the current phase again does
		// nothing. _phase is assigned before the handler because many handlers call _setPhase
		// again synchronously. For example, INIT_PROFILE moves straight on to
		// INCOMPLETE_PURCHASE_CHECK, and the phase left by the innermost call is the one that
		// stays.
		if(_phase != phase) {
			_phase = phase;
			switch(phase) {
				case _PHASE_NET_PRELOGIN:
					_changeNetPrelogin();
					break;
				case _PHASE_NET_SESSION_CREATE:
					_changeNetSessionCreate();
					break;
				case _PHASE_NET_SESSION_UPDATE:
					_changeNetSessionUpdate();
					break;
				case _PHASE_NET_LOGIN:
					_changeNetLogin();
					break;
				case _PHASE_PATCH:
					_changePatch();
					break;
				case _PHASE_GAME_START_LOADING:
					_changeLoading();
					break;
				case _PHASE_GAME_START_INIT_PROFILE:
					_changeInitProfile();
					break;
				case _PHASE_INCOMPLETE_PURCHASE_CHECK:
					_changeIncompletePurchaseCheck();
					break;
				case _PHASE_INIT_IAP:
					_changeInitInAppPayment();
					break;
				case _PHASE_GET_PRODUCT_ID:
					_changeGetProductId();
					break;
				case _PHASE_WAIT_TRANSACTION:
					_changeWaitTransaction();
					break;
				case _PHASE_RESTORE_PURCHASE:
					_changeRestorePurchase();
					break;
				case _PHASE_RESUME:
					_changeResume();
					break;
				case _PHASE_DEBUG_LOADING:
					_changeDebugLoading();
					break;
				case _PHASE_END:
					_changeEnd();
					break;
			}
		}
	}
	//============================================================
	// phase function 
	//============================================================

	//------------------------------------------------------------
	// プレログイン.
	//------------------------------------------------------------
	private void _changeNetPrelogin() {
		// Cleared before the request, so a later LoginProcess starts directly at the login phase.
		NetManager.getInstance().m_bNeedPrelogin = false;
		NetTaskPrelogin task = new NetTaskPrelogin(new ZnCallback.NetResultCallback(
			(NetResult res) => {
				_setPhase(_PHASE_NET_SESSION_CREATE);
			}
		));
		NetMediator.getInstance().request(task);
	}
	//------------------------------------------------------------
	// sessionCreate.
	//------------------------------------------------------------
	private void _changeNetSessionCreate() {
		NetTaskNativeSessionCreate task = new NetTaskNativeSessionCreate(new ZnCallback.NetResultCallback(
			(NetResult res) => {
				_setPhase(_PHASE_NET_SESSION_UPDATE);
			}
		));
		NetMediator.getInstance().request(task);
	}
	//------------------------------------------------------------
	// sessionUpdate.
	//------------------------------------------------------------
	private void _changeNetSessionUpdate() {
		NetTaskNativeSessionUpdate task = new NetTaskNativeSessionUpdate(new ZnCallback.NetResultCallback(
			(NetResult res) => {
				_setPhase(_PHASE_NET_LOGIN);
			}
		));
		NetMediator.getInstance().request(task);
	}
	//------------------------------------------------------------
	// ネットワークログイン.
	//------------------------------------------------------------
	private void _changeNetLogin() {
		Preference.getInstance().safeSaveUUID();

		// An empty or unset push token is sent as null rather than as an empty string.
		string deviceToken = string.IsNullOrEmpty(PushNotificationPlugin.m_deviceToken) ? null : PushNotificationPlugin.m_deviceToken;
		NetTaskLogin task = new NetTaskLogin(new ZnCallback.NetResultCallback(_cbRecieveLogin), deviceToken);
		NetMediator.getInstance().request(task);
	}
	private void _controlNetLogin() {
	}
	/// <summary>
	/// Applies the login fields needed before patching, stores the whole response for
	/// _initilizeProfiles, then enters _PHASE_PATCH. Values read with "as" become null when a key
	/// is absent, while resourceVersion is applied only when the key exists.
	/// </summary>
	private void _cbRecieveLogin(NetResult res) {
		_netLoginResult = res;
		
		// システムスイッチ.
		ProfileSystem.getInstance().varifySystemSwitch(
			res.data["aSystemSwitch"] as ArrayList);

		//SmartbeatにuserIdをセットする
		SmartBeat.SmartBeat.setUserId( res.data["userId"] as string );

		// 新規フラグ.
		ProfileSystem.m_profileUser.m_bNewGame = false;
		
		// イクエスト
		EquestManager.getInstance().setEquestAll(res.data["aEquest"] as ArrayList);
		
		// パッチバージョン.
		if(res.data.ContainsKey("resourceVersion")) {
			// The version is stored and registered with the patcher here. _changePatch and
			// _changeLoading register a version again afterwards when system switch 5 is on.
			int patchVersion = (int)res.data["resourceVersion"];
			ProfileSystem.getInstance().m_patchVersion = patchVersion;
			ResourceManager.getInstance().m_patcher.insertPatchInfo(ProfileSystem.getInstance().m_patchVersion);
		}
		ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(res.data["gem"]));

		// ホーム画面再読み込み時刻更新(マイフレンド).
		ProfileSystem.m_profileUser.m_homeReloadTime = 0;

		// urlスキーム起動でアプリを起動した場合
		ProfileSystem.getInstance().m_urlSchemeLauncherUrl = res.data["urlSchemeLauncherUrl"] as string;
		// Normalised so later readers get an empty string, not null, when the response carries no
		// launcher URL.
		if( ProfileSystem.getInstance().m_urlSchemeLauncherUrl == null ){
			ProfileSystem.getInstance().m_urlSchemeLauncherUrl = string.Empty;
		}
		if(res.data["teamId"] != null) {
			ProfileSystem.m_profileUser.m_team.setTeamId(res.data["teamId"] as string);
		}
		_setPhase(_PHASE_PATCH);
	}

	//------------------------------------------------------------
	// ロード.
	//------------------------------------------------------------
	private void _changeLoading() {
		// Creating the loader starts its first step at once; _controlLoading polls it from the
		// next tick.
		_initialLoader = new InitialLoader();
		if(ProfileSystem.getInstance().isSystemSwitch(5)) {
			ResourceManager.getInstance().m_patcher.insertPatchInfo(ProfileSystem.getInstance().m_patchVersion);
		}
	}
	private void _controlLoading() {
		_initialLoader.control();
		if(_initialLoader.m_bEnd) {
			_setPhase(_PHASE_GAME_START_INIT_PROFILE);
		}
	}

	//------------------------------------------------------------
	// パッチファイル判定.
	//------------------------------------------------------------
	private void _changePatch() {
		// With system switch 5 on, the first patch version is registered before asking the patcher
		// whether an update is needed.
		if(ProfileSystem.getInstance().isSystemSwitch(5)) {
			ResourceManager.getInstance().m_patcher.insertPatchInfo(ProfileSystem.getInstance().m_firstPatchVersion);
		}
		// PatcherMain is created only when an update is needed. Otherwise the phase moves to
		// loading inside this call, so _controlPatch never runs with a null _patcherMain.
		if(ResourceManager.getInstance().m_patcher.isUpdate()) {
			LoadingDisp.getInstance().hide();
			_patcherMain = new PatcherMain(true);
		}
		else {
			_setPhase(_PHASE_GAME_START_LOADING);
		}
	}
	private void _controlPatch() {
		// PatcherMain.control() returning false means patching has finished. On failure, loading
		// and profile setup are skipped and the purchase check runs; the remaining _patcherMain
		// then makes m_nextProcessId report LOGINWAITING.
		if(!_patcherMain.control()) {
			_setPhase(_patcherMain.m_bSuccessed ? _PHASE_GAME_START_LOADING : _PHASE_INCOMPLETE_PURCHASE_CHECK);
		}
	}


	//------------------------------------------------------------
	// 終了.
	//------------------------------------------------------------
	private void _changeEnd() {

	}

	/// プロフィール取得関連の処理
	private void _changeInitProfile()
	{
		// Profile setup runs synchronously and the phase moves on within this same call.
		_initilizeProfiles();
		_setPhase(_PHASE_INCOMPLETE_PURCHASE_CHECK);
		// 次のPhaseを投げる
	}
	//------------------------------------------------------------
	// デバッグロード.
	//------------------------------------------------------------
	private void _changeDebugLoading() {
		// Loads the same master data as the game-start loading phase, but _controlDebugLoading
		// then goes to the login request instead of profile setup.
		_initialLoader = new InitialLoader();
	}
	private void _controlDebugLoading() {
		_initialLoader.control();
		if(_initialLoader.m_bEnd) {
			_setPhase(_PHASE_NET_LOGIN);
		}
	}
	/// <summary>
	/// Copies the stored login response into ProfileSystem and related managers, and clears it at
	/// the end. Returns at once when no response is stored.
	/// </summary>
	private void _initilizeProfiles() {
		if(_netLoginResult == null) {
			return;
		}
		
		NetResult res = _netLoginResult;
		
		// 初めからかどうかチェック.
		ProfileSystem.getInstance().m_bInitialize = System.Convert.ToBoolean(res.data["bInitialize"]);
		
		// プロフィール.
		ProfileSystem.m_profileUser.setProfile(res.data);
		ProfileSystem.m_profileUser.addWingMove(res.data["aWingMove"] as ArrayList);
		
		// contact data
		ProfileSystem.getInstance().m_tagName = res.data["bid"] as string;
		ProfileSystem.getInstance().m_inquiryId = AScomp.toUint(res.data["inquiryId"]);
		ProfileSystem.getInstance().saveTempData();
		
		// 期間ワールドエリア
		ProfileSystem.m_profileUser.addPeriodWorldArea(res.data["aPeriodWorldArea"] as ArrayList);
		
		// システムスイッチ.
		ProfileSystem.getInstance().varifySystemSwitch(
			res.data["aSystemSwitch"] as ArrayList);
		
		// タッチ.
		TargetCursor.getInstance().setHand(
			ProfileSystem.getInstance().isSystemSwitch(3),
			false
		);
		
		// エリア移動許可フラグ.
		ProfileSystem.getInstance().m_bAreaMove = true;
		
		// バトルオプション.
		ProfileSystem.m_profileBattle.setSpeed(AScomp.toInt(res.data["battleOptionSpeed"]));
		ProfileSystem.m_profileBattle.setMpFull(System.Convert.ToBoolean(res.data["bBattleOptionMp"]));
		
		// ミッション達成判定.
		if(res.data["aUpdateMission"] != null) {
			// Mission updates are applied only when the response contains them.
			ProfileSystem.getInstance().varifyMission(res.data["aUpdateMission"] as ArrayList);
		}

		// ログインボーナス.
		ProfileSystem.getInstance().setLoginBonus(res.data["loginBonus"] as Hashtable);
		// Information data is set only when the login bonus reports a change.
		if(ProfileSystem.getInstance().m_profileLoginBonus.m_bChange) {
			ProfileSystem.getInstance().setInformation(res.data);
		}
		
		// ショップURL.
		ProfileSystem.getInstance().m_shopUrl = (string)res.data["shopUrl"];
		
		// 戦闘材質ロード判定.
		ResourceManager.getInstance().m_bTutorialResourceLoad = ProfileSystem.getInstance().isSystemSwitch(5);
		
		// ローカルプッシュ
		{
			// A MOVE_MAX local notification is registered, to fire at m_moveRecoverTime, only when
			// m_move differs from m_limitMove and none with that id is registered yet.
			ProfileUser profile = ProfileSystem.m_profileUser;
			if(
				profile.m_limitMove != profile.m_move &&
				!PushNotificationPlugin.IsRegisteredLocalPushNotification(
					(int)PushNotificationPlugin.LOCAL_PUSH_NOTIFICATION_ID.MOVE_MAX
				)
			) {
				string mes = MessageManager.getInstance().getMessage(2126);
				AsDate date = ZnUtils.unixTime2Date(profile.m_moveRecoverTime);
				// month + 1 treats AsDate.month as zero-based and maps it to DateTime's 1 to 12
				// range; for example, 0 becomes January.
				PushNotificationPlugin.RegistLocalPushNotification(
					(int)PushNotificationPlugin.LOCAL_PUSH_NOTIFICATION_ID.MOVE_MAX,
					new System.DateTime(date.fullYear, date.month + 1, date.date, date.hours, date.minutes, date.seconds),
					string.Empty,
					mes
				);
			}
		}

		_netLoginResult = null;
	}

	#region レシート処理
	/// 未出荷の課金があるかチェックしてあったらInitialziejump違うならResumeへ
	protected void _changeIncompletePurchaseCheck()
	{
		// With an unfinished store purchase the SDK is initialised and recovery runs. Otherwise
		// purchase handling is skipped and the resume check starts.
		if(InAppPaymentWrapper.getInstance().HasIncompletePurchase())
		{
			_setPhase(_PHASE_INIT_IAP);
		}else
		{
			_setPhase(_PHASE_RESUME);
		}
	}

	protected void _changeInitInAppPayment() {
		// InAppPaymentを初期化
		InAppPaymentWrapper.getInstance().Init(new InAppPaymentWrapper.ResultCallback(_cbInitInAppPayment));
	}

	/// <summary>
	/// The init result is not inspected; the chain always moves on to fetching product ids.
	/// </summary>
	protected void _cbInitInAppPayment(InAppPaymentResult a)
	{
		_setPhase(_PHASE_GET_PRODUCT_ID);
	}

	/// 課金商品一覧取得
	protected void _changeGetProductId()
	{

		NetTaskShopGetDepositList task = new NetTaskShopGetDepositList(new ZnCallback.NetResultCallback(_cbGetProductIdReceive));

		NetMediator.getInstance().request(task);
	}
	/// <summary>
	/// Registers products from the server's deposit list with the payment wrapper, then asks the
	/// store for item information; that callback starts the restore. Entries that are not
	/// Hashtables are skipped, and only entries with deviceType 2 are registered.
	/// </summary>
	protected void _cbGetProductIdReceive(NetResult res)
	{
		ArrayList depositInfoList = res.data["aDepositInfo"] as ArrayList;
		for(int i = 0; i < depositInfoList.Count; i++)
		{
			Hashtable depositInfo = depositInfoList[i] as Hashtable;

			if(depositInfo == null)
			{
				continue;
			}

			// deviceType == 2のiosのチート対策データの場合
			if(AScomp.toInt(depositInfo["deviceType"]) == 2)
			{
				InAppPaymentItemGem itemGem = new InAppPaymentItemGem(depositInfo);
				InAppPaymentWrapper.getInstance().SetProductId(depositInfo["itemId"] as string, itemGem);
			}
		}

		//------------------------------------------------
		// ネットワークと情報の取得
		//------------------------------------------------
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos( true, new InAppPaymentWrapper.ResultCallback(_cbGetPaymentItemInfosReceive) );
	}
	/// 情報取得のコールバック。画面遷移直前に購入していたアイテムのレシート排出する
	protected void _cbGetPaymentItemInfosReceive(InAppPaymentResult r)
	{
		// リストア・レシートロード処理へ移行。
		_setPhase(_PHASE_RESTORE_PURCHASE);
	}

	/// トランザクションアップデートで購入確定するまで処理するための待ち時間処理
	protected void _changeWaitTransaction()
	{
		// Starts the clock used for the timeout in _controlWaitTransaction.
		_prevTime = Time.time;
	}
	protected void _controlWaitTransaction()
	{
		// トランザクションアップデートが来たら購入処理題は終
		if(InAppPaymentWrapper.getInstance().IsCalledTransactionUpdateEvent() == true)
		{
			_setPhase(_PHASE_RESTORE_PURCHASE);
			return;
		}else
		{
			// デバイスによってはトランザクションアップデートが呼ばれない場合があるので時間でも管理
			float diff = (Time.time - _prevTime) * 1000.0f; // [ms]
			if(diff >= 3000.0f)
			{
				_setPhase(_PHASE_RESTORE_PURCHASE);
				return;
			}
		}
	}

	/// 購入処理中のアイテムをコンシュームするために発行するためのメソッド
	protected void _changeRestorePurchase()
	{
		// _cbRestorePurchase runs when the wrapper finishes and uninitialises the SDK before the
		// resume check.
		InAppPaymentWrapper.getInstance().RestorePurchase(new InAppPaymentWrapper.ResultCallback(_cbRestorePurchase));
	}
	/// 課金アイテムのコンシューム処理コールバック
	protected void _cbRestorePurchase(InAppPaymentResult a)
	{
		// 処理が正常に終了したら持ち魔法石の取得
		if(a.data["gem"] != null)
		{
			// The gem count is updated only when the restore result carries one.
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(a.data["gem"]));
		}

		// InAppPaymentのSDKを切る
		InAppPaymentWrapper.getInstance().Uninit();

		_setPhase(_PHASE_RESUME);
	}

	#endregion
	//------------------------------------------------------------
	// レジューム.
	//------------------------------------------------------------
	private void _changeResume() {
		// TITLE stays the default unless the checker picks another process.
		_nextProcessId = (int)ProcessMain.PROCESS_ID.TITLE;
		// The checker may finish inside its constructor when there is nothing to resume;
		// _controlResume then sees it done on the first tick.
		_resumeChecker = new ResumeChecker();
	}
	private void _controlResume() {
		// When the checker is done, its choice becomes the next process and the checker is
		// released. The phase goes to END, so control() returns false on the following tick.
		if(_resumeChecker.control()) {
			_nextProcessId = _resumeChecker.m_resumeProcessId;
			_resumeChecker.release();
			_resumeChecker = null;
			_setPhase(_PHASE_END);
		}
	}



	//============================================================
	// inner class.
	//============================================================
	//------------------------------------------------------------
	// ロードクラス.
	//------------------------------------------------------------
	private class InitialLoader
	{
		/// <summary>
		/// Loading uses paired lists: entry i of _stepTaskList starts a load and entry i of
		/// _controlTaskList reports when it has finished, so both lists must keep the same order
		/// and length.
		/// </summary>
		private delegate void _StepDelegate();
		private delegate bool _ControlDelegate();

		private List<_StepDelegate> _stepTaskList = new List<_StepDelegate>();
		private List<_ControlDelegate> _controlTaskList = new List<_ControlDelegate>();
		
		//============================================================
		// constructor
		//============================================================
		public InitialLoader() {
			_stepTaskList.Add(new _StepDelegate(_stepAreaMap));
			_stepTaskList.Add(new _StepDelegate(_stepSkilll));
			_stepTaskList.Add(new _StepDelegate(_stepSpecies));
			_stepTaskList.Add(new _StepDelegate(_stepIcon));
			_stepTaskList.Add(new _StepDelegate(_stepPlayerProfile));
			_stepTaskList.Add(new _StepDelegate(_stepEquest));
			_stepTaskList.Add(new _StepDelegate(_stepSoundMe));
			_stepTaskList.Add(new _StepDelegate(_stepAIConfig));
			
			_controlTaskList.Add(new _ControlDelegate(_controlAreaMap));
			_controlTaskList.Add(new _ControlDelegate(_controlSkill));
			_controlTaskList.Add(new _ControlDelegate(_controlSpecies));
			_controlTaskList.Add(new _ControlDelegate(_controlIcon));
			_controlTaskList.Add(new _ControlDelegate(_controlPlayerProfile));
			_controlTaskList.Add(new _ControlDelegate(_controlEquest));
			_controlTaskList.Add(new _ControlDelegate(_controlSoundMe));
			_controlTaskList.Add(new _ControlDelegate(_controlAIConfig));
			
			// The first step starts here; each later step starts in _next once the previous check
			// passes.
			_stepTaskList[0]();
		}
		public void release() {

		}
		/// <summary>
		/// Only the head check is polled on each call, so the load groups run one at a time in list
		/// order.
		/// </summary>
		public void control() {
			if(_controlTaskList.Count == 0) {
				return;
			}
			if(_controlTaskList[0]()) {
				_next();
			}
		}
		
		/// <summary>
		/// True once every step has completed and the lists are empty. With eight steps, at least
		/// eight control() calls that see a passing check are needed.
		/// </summary>
		public bool m_bEnd {
			get {
				return _stepTaskList.Count == 0;
			}
		}
		/// <summary>
		/// Drops the completed head pair and starts the next step at once, so a group's loads begin
		/// in the same call that saw the previous group finish.
		/// </summary>
		private void _next() {
			if(_stepTaskList.Count == 0) {
				return;
			}
			_stepTaskList.Remove(_stepTaskList[0]);
			_controlTaskList.Remove(_controlTaskList[0]);
			if(_stepTaskList.Count == 0) {
				return;
			}
			_stepTaskList[0]();
		}
		
		/// <summary>
		/// Its check waits only on the camp list and the messages, not on the area-map flags.
		/// </summary>
		private void _stepAreaMap() {
			MessageManager.getInstance().reinitialize();
			ProfileSystem.getInstance().m_areaCampList.load();
			AreaMapFlagManager.getInstance().initialize();
		}
		private bool _controlAreaMap() {
			return 
				ProfileSystem.getInstance().m_areaCampList.isLoaded() &&
				MessageManager.getInstance().Isloaded();
		}
		
		private void _stepSkilll() {
			SkillManager.getInstance().loadData();
			PassiveSkillManager.getInstance().load();
			ProfileSystem.m_pItemDataManager.loadData();
		}
		private bool _controlSkill() {
			if(
				SkillManager.getInstance().m_bEndLoad &&
				ProfileSystem.m_pItemDataManager.m_bEndLoad &&
				PassiveSkillManager.getInstance().m_bLoadFinished
			) {
				return true;
			}else{
				return false;
			}
		}

		private void _stepSpecies()
		{
			ProfileMonsterSpeciesManager.getInstance().loadData();
		}

		private bool _controlSpecies() {
			if(
				ProfileMonsterSpeciesManager.getInstance().m_bEndLoad
			)
			{
				return true;
			}else{
				return false;
			}
		}


		private void _stepIcon() {
			CharacterIconTable characterIconTable = new CharacterIconTable();
			characterIconTable.LoadData();
			CharaWndData.getInstance().load();
		}
		private bool _controlIcon() {
			if(
				CharacterIconTable.m_isEnd &&
				CharaWndData.getInstance().isLoaded()
			) {
				return true;
			}
			return false;
		}
		
		private void _stepPlayerProfile() {
			PlayerProfileManager.getInstance().loadData();
		}
		private bool _controlPlayerProfile() {
			if(PlayerProfileManager.getInstance().m_bEndLoad) {
				return true;
			}
			return false;
		}
		
		private void _stepEquest() {
			EquestManager.getInstance().loadEquestData(null);
		}
		private bool _controlEquest() {
			if(EquestManager.getInstance().isEndLoadEquestData()) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// The first seven tracks are always requested. With system switch 5 on, the step returns
		/// early and the remaining nine are not requested; _controlSoundMe waits on the sound
		/// manager's overall loaded state either way.
		/// </summary>
		private void _stepSoundMe() {
			// ロードが完了したら少しでも速くキューすると遅延を避けられるが
			// ロード中はロード終了・開始の2つの処理に追われるのでキューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.BATTLE_BOSS, true);		// キューするい何れにしてもロードは走る
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.BRAVE, true);			// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.FIAL, true);			// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.FIELD, true);			// ■ BGMのストリーム再生
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.FIELD_ON, true);		// ■ BGMのストリーム再生
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.GAMEOVER, true);		// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.STORY, true);			// ストーリーのSEかBGMか

			if(ProfileSystem.getInstance().isSystemSwitch(5))
			{
				return;
			}

			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.BATTLE, true);			// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.BATTLE_EVENT, true);		// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.BATTLE_LAST_BOSS, true);	// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.EXTRAQUEST_WORLD, true);	// 最終的に無くなると思ってキューしてない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.FIELD_BOSS, true);		// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.GACHA, true);			// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.HOME, true);			// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.HOME_EVENT, true);		// キューしない
			AsSoundManager.getInstance().loadMeResource((int)AsSoundManager.BGM.NATURALEVENT, true);	// キューしない
		}
		private bool _controlSoundMe() {
			if(AsSoundManager.getInstance().isLoaded()) {
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Last step: after its check passes, both lists are empty and m_bEnd becomes true.
		/// </summary>
		private void _stepAIConfig() {
			AIConfigData.load();
		}
		private bool _controlAIConfig() {
			return AIConfigData.isLoaded();
		}
	}

	/// <summary>
	/// Decides where play continues after login. From the stored resume type and system switches 10
	/// and 11, it sets m_resumeProcessId and may show a message, with or without a yes/no
	/// confirmation. control() returning true signals it is done; the caller then reads
	/// m_resumeProcessId and calls release().
	/// </summary>
	public class ResumeChecker
	{
		/// <summary>
		/// Container from ProcessMain.getPriority(12); both windows are created under it.
		/// </summary>
		private DisplayObjectContainer _parent = ProcessMain.getInstance().getPriority(12);
		private MessageWindow2 _mesWnd;
		private WindowYesNoWindow _confirmWnd;
		/// <summary>
		/// Input type level started while the confirmation is shown; _bInputLevelChanged records
		/// that it was started, so release() ends it only then.
		/// </summary>
		private int _inputLevel = 7;
		private bool _bInputLevelChanged;

		private bool _bEnd;
		
		public
		ResumeChecker()
		{
			// If the stored resume data fails to initialise, it is cleared and the decision below
			// goes on without it.
			try {
				ProfileSystem.getInstance().m_battleResumData.initialize();
			}catch(System.Exception) {
				ProfileSystem.getInstance().m_battleResumData.clear();
			}
			m_resumeProcessId = (int)ProcessMain.PROCESS_ID.TITLE;
			// With nothing to resume, the checker ends here with TITLE and no windows, and its
			// first control() call returns true.
			if(!_isResume()) {
				_end();
			}
			if(_bEnd) {
				return;
			}
			startup();
		}
		public void
		release()
		{
			if(_bInputLevelChanged) {
				InputManager.getInstance().endTypeLevel(_inputLevel);
			}
			if(_confirmWnd != null) {
				_confirmWnd.release();
			}
			_confirmWnd = null;
			if(_mesWnd != null) {
				_mesWnd.release();
			}
			_mesWnd = null;
		}
		public bool
		control()
		{
			// Ticks whichever windows exist; completion is signalled only by _end, which is called
			// from their callbacks or a network response.
			if(_confirmWnd != null) {
				_confirmWnd.control();
			}
			if(_mesWnd != null) {
				_mesWnd.control();
			}
			return _bEnd;
		}

		private bool
		_isResume()
		{
			// Resumable when a resume type is stored or either system switch 11 or 10 is on.
			if (ProfileSystem.getInstance().m_resumeType != 0 ||
				ProfileSystem.getInstance().isSystemSwitch(11) || ProfileSystem.getInstance().isSystemSwitch(10)) {
				return true;
			}
			return false;
		}

		private void
		startup()
		{
			// bConfirm selects a yes/no prompt or a plain message that ends by itself. For resume
			// types with no case below, mesId stays -1, the target stays TITLE and the prompt path
			// is taken.
			bool bConfirm = true;
			int mesId = -1;
			// Switch 11 takes precedence over the stored resume type. With switch 10 also on the
			// target is PARADE, otherwise GUEST, and neither asks for confirmation.
			if (ProfileSystem.getInstance().isSystemSwitch(11)) {
				if(ProfileSystem.getInstance().isSystemSwitch(10)) {
					mesId = 1379;	// 「クエストが終了しています」に戻る
					m_resumeProcessId = (int)ProcessMain.PROCESS_ID.PARADE;
				}
				else {
					mesId = 1402;	// ゲスト
					m_resumeProcessId = (int)ProcessMain.PROCESS_ID.GUEST;
				}
				bConfirm = false;
			}
			else {
				switch(ProfileSystem.getInstance().m_resumeType) {
					case 1:
					m_resumeProcessId = (int)ProcessMain.PROCESS_ID.BATTLE;
						mesId = 1381;	// 「バトルがの途中です」に戻る
						break;
					case 2:
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.ANIMA;
						mesId = 1382;	// 「アニマゲスト進行中に戻る」
						break;
					case 3:
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.PARADE;
						mesId = 1383;	// 「クエストが終了しています」に戻る
						break;
					case 8:
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.EXTRA_QUEST;
						mesId = 1571;
						bConfirm = false;
						break;
					case 12:
						mesId = 1381;
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.BATTLE_TUTORIAL;
						break;
					case 13:
						mesId = 1382;
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.ANIMA_TUTORIAL;
						break;
					case 16:
						mesId = 1387;
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.RESUME_CHARGE_RECOVERY;
						bConfirm = false;
						break;
					// Type 14 goes straight to INPUT_BTID and ends immediately, with no message
					// and without showing the pause display below.
					case 14:
						m_resumeProcessId = (int)ProcessMain.PROCESS_ID.INPUT_BTID;
						_end();
						return;
				}
			}
			// Prompt path: a message plus a yes/no window, with the input level started until
			// release(); the answer arrives in _cbConfirm.
			if(bConfirm) {
				string mes = MessageManager.getInstance().getMessage(mesId);
				_mesWnd = new MessageWindow2(_parent);
				_mesWnd.startMessage(new AsPoint(), false, string.Empty, new ArrayList{mes},
					56, false, null);
				_confirmWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig()
					.addParent(_parent)
					.addYesNoButton(1, 2)
					.addClickedCallback(_cbConfirm));
				InputManager.getInstance().startTypeLevel(_inputLevel);
				_bInputLevelChanged = true;
			}
			else {
				// Without confirmation, the text is suffixed with <end> and the window calls
				// _cbMessageEnd when it finishes. That ends the checker with the target chosen
				// above.
				string mes = MessageManager.getInstance().getMessage(mesId) + "<end>";
				_mesWnd = new MessageWindow2(_parent);
				_mesWnd.startMessage(new AsPoint(), false, string.Empty, new ArrayList{mes},
					56, true, _cbMessageEnd);
			}
			
			// The pause display shown here is hidden again in _end.
			LoadingDisp.getInstance().showPause(true);
		}
		
		public int m_resumeProcessId {
			get;
			set;
		}

		private void _controlMessage() {
			_mesWnd.control();
			if(_confirmWnd != null) {
				_confirmWnd.control();
			}
		}
		private void _cbMessageEnd() {
			_end();
		}
		
		/// <summary>
		/// Answering No abandons the resume: the type is reset to 0, the target becomes HOME, and
		/// the checker ends only when the resume-clear request's callback runs. Any other answer
		/// keeps the target chosen in startup.
		/// </summary>
		private void _cbConfirm(WindowYesNoWindow window) {
			if(window.m_bWasNo) {
				ProfileSystem.getInstance().m_resumeType = 0;
				m_resumeProcessId = (int)ProcessMain.PROCESS_ID.HOME;
				NetTaskResumeBattleClear task = new NetTaskResumeBattleClear(new ZnCallback.NetResultCallback((NetResult res) => {
					_end();
				}));
				NetMediator.getInstance().request(task);
			}else {
				_end();
			}
		}
		private void _end() {
			// Resume data is kept only when isParadeResume holds for the current type; after a No
			// answer, the type is already 0 here.
			if(!ProfileSystem.getInstance().m_battleResumData.isParadeResume(ProfileSystem.getInstance().m_resumeType)) {
				ProfileSystem.getInstance().m_battleResumData.clear();
			}
			_bEnd = true;
			LoadingDisp.getInstance().showPause(false);
		}
	}
}
