using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;

using Sprite = pumpkin.display.Sprite;

/// <summary>
/// 怪獣配合プロセス.
/// </summary>
public class MonsterCoupleProcess : ProcessBase {
	//--------------------------------------------------------
	// 定数
	//--------------------------------------------------------
	/// <summary>
	/// フェーズ.初期値.
	/// </summary>
	private const int PHASE_NONE = 0;
	/// <summary>
	/// フェーズ.受信.
	/// </summary>
	private const int PHASE_RECIEVE = 1;
	/// <summary>
	/// フェーズ.ローディング
	/// </summary>
	private const int PHASE_LOADING = 2;
	/// <summary>
	/// フェーズ.開始.
	/// </summary>
	private const int PHASE_IN = 3;
	/// <summary>
	/// フェーズ.タイトル.
	/// </summary>
	private const int PHASE_TITLE = 4;
	/// <summary>
	/// フェーズ.スタート
	/// </summary>
	private const int PHASE_START = 5;
	/// <summary>
	/// フェーズ.設定
	/// </summary>
	private const int PHASE_MENU = 6;
	/// <summary>
	/// フェーズ.選択開始
	/// </summary>
	private const int PHASE_SELECT_START = 10;
	/// <summary>
	/// フェーズ.選択ベース
	/// </summary>
	private const int PHASE_SELECT_BASE = 11;
	/// <summary>
	/// フェーズ.性別選択
	/// </summary>
	private const int PHASE_SEX_SELECT = 13;
	/// <summary>
	/// フェーズ.事前特性選択
	/// </summary>
	private const int PHASE_PRE_TRAIT_SELECT = 15;
	/// <summary>
	/// フェーズ.確認.
	/// </summary>
	private const int PHASE_COUPLE_YESNO = 16;
	/// <summary>
	/// フェーズ.コイン減のアニメ.
	/// </summary>
	private const int PHASE_DECIDE_OUT = 17;
	/// <summary>
	/// フェーズ.配合受信
	/// </summary>
	private const int PHASE_COUPLE_RECIEVE = 18;
	/// <summary>
	/// フェーズ.配合中ローディング
	/// </summary>
	private const int PHASE_COUPLE_LOADING = 19;
	/// <summary>
	/// フェーズ.配合アニメ.
	/// </summary>
	private const int PHASE_COUPLE_ANIME = 20;
	/// <summary>
	/// フェーズ.配合結果
	/// </summary>
	private const int PHASE_SUCCESS_MESSAGE = 21;
	/// <summary>
	/// フェーズ.性格・特性の取得.
	/// </summary>
	private const int PHASE_TRAIT_GET = 24;
	/// <summary>
	/// フェーズ.性格・特性の選択.
	/// </summary>
	private const int PHASE_TRAIT_SELECT = 25;
	/// <summary>
	/// フェーズ.性格・特性の継承.
	/// </summary>
	private const int PHASE_TRAIT_SELECT_YN = 26;
	/// <summary>
	/// フェーズ.性格・特性の選択
	/// </summary>
	private const int PHASE_TRAIT_CLOSE = 27;
	/// <summary>
	/// フェーズ.続けて怪獣のステータス
	/// </summary>
	private const int PHASE_EXIST_STATUS = 28;
	/// <summary>
	/// フェーズ.続けて怪獣の退場
	/// </summary>
	private const int PHASE_EXIST_EXIT = 29;
	/// <summary>
	/// フェーズ.続けて怪獣の帰り
	/// </summary>
	private const int PHASE_EXIST = 30;
	/// <summary>
	/// フェーズ.親特性の取得.
	/// </summary>
	private const int PHASE_FIX_TRAIT_GET = 42;
	/// <summary>
	/// フェーズ.終了.銅鑼.
	/// </summary>
	private const int PHASE_END_SCRIPT = 50;
	/// <summary>
	/// フェーズ.終了.
	/// </summary>
	private const int PHASE_OUT = 51;
	/// <summary>
	/// フェーズ.終わり.
	/// </summary>
	private const int PHASE_EXIT = 52;
	/// <summary>
	/// フェーズ.待ち.
	/// </summary>
	private const int PHASE_WAIT = 53;
	/// <summary>
	/// フェーズ.リスト開始.
	/// </summary>
	private const int PHASE_LIST_IN = 60;
	/// <summary>
	/// フェーズ.リスト終了.
	/// </summary>
	private const int PHASE_LIST_OUT = 61;
	/// <summary>
	/// フェーズ.ステータス.
	/// </summary>
	private const int PHASE_STATUS = 62;
	/// <summary>
	/// フェーズ.配合に失敗した(最大レベルアップ??)
	/// </summary>
	private const int PHASE_COUPLE_CHECK_WARNING = 63;
	/// <summary>
	/// フェーズ.途中復帰のローディング中
	/// </summary>
	private const int PHASE_RESUME_LOADING = 70;
	/// <summary>
	/// フェーズ.途中復帰
	/// </summary>
	private const int PHASE_RESUME = 71;
	/// <summary>
	/// フェーズ.装備の受取
	/// </summary>
	private const int PHASE_EQUIP_REMOVE = 80;
	/// <summary>
	/// フェーズ.イベント.
	/// </summary>
	private const int PHASE_EVENT_SCRIPT = 90;
	/// <summary>
	/// フェーズ.図鑑チェック.
	/// </summary>
	private const int PHASE_MAIL_BOX = 100;
	/// <summary>
	/// フェーズ.称号.
	/// </summary>
	private const int PHASE_NEW_TITLE = 110;
	/// <summary>
	/// フェーズ.リスト
	/// </summary>
	private const int PHASE_MONSTER_LIST = 120;
	/// <summary>
	/// フェーズ.ローディング.
	/// </summary>
	private const int PHASE_MONSTER_LOADING = 121;
	/// <summary>
	/// フェーズ.選択怪獣登場
	/// </summary>
	private const int PHASE_MONSTER_ENTRY = 122;
	/// <summary>
	/// フェーズ.選択怪獣退場
	/// </summary>
	private const int PHASE_MONSTER_EXIT = 123;
	/// <summary>
	/// 怪獣メニュー X座標.
	/// </summary>
	private const float _WND_MENU_X = 23.0f;
	/// <summary>
	/// 怪獣メニュー Y座標.
	/// </summary>
	private const float _WND_MENU_Y = 74.0f;
	/// <summary>
	/// 怪獣メニュー 選択 Y座標.
	/// </summary>
	private const float _WND_MENU_Y_SEL = -26.0f;

	/// <summary>
	/// 木.アタフタ用.X座標.
	/// </summary>
	protected const float _WHOM_MENU_X = 23.0f;
	/// <summary>
	/// 木.アタフタ用.Y座標.
	/// </summary>
	protected const float _WHOM_MENU_Y = -26.0f;

	/// <summary>
	/// 木.アタフタ用.左右最大値.
	/// </summary>
	protected const float _MAIL_POS_X = 0.0f;
	/// <summary>
	/// 木.アタフタ用.上最大値.
	/// </summary>
	protected const float _MAIL_POS_Y = 180.0f;

	//--- メニュー ---
	/// <summary>
	/// メニュー.スタート
	/// </summary>
	protected const int _MENU_START = 0;
	/// <summary>
	/// メニュー.ヘルプ
	/// </summary>
	protected const int _MENU_HELP = 1;
	/// <summary>
	/// メニュー.終わり
	/// </summary>
	protected const int _MENU_EXIT = 2;
	/// <summary>
	/// メニュー.ステータス
	/// </summary>
	protected const int _MENU_STATUS = 3;
	/// <summary>
	/// メニュー.戻る
	/// </summary>
	protected const int _MENU_RETURN = 4;

	/// <summary>
	/// メニュー.ヘルプ1
	/// </summary>
	protected const int _MENU_HELP1 = 10;
	/// <summary>
	/// メニュー.ヘルプ2
	/// </summary>
	protected const int _MENU_HELP2 = 11;
	/// <summary>
	/// メニュー.ヘルプ3
	/// </summary>
	protected const int _MENU_HELP3 = 12;
	/// <summary>
	/// メニュー.ヘルプ4
	/// </summary>
	protected const int _MENU_HELP4 = 13;
	/// <summary>
	/// メニュー.ヘルプ5
	/// </summary>
	protected const int _MENU_HELP5 = 14;

	/// <summary>
	/// 登場前Y座標.
	/// </summary>
	private const	float ENTRY_POS_Y	=  -600f;
	/// <summary>
	/// 退場移動量.
	/// </summary>
	private const	float EXIT_MOVE		=  25f;

	/// <summary>
	/// 選択怪獣の表示Y座標.
	/// </summary>
	private const float _DETAIL_POS_Y		=  +60f;

	/// <summary>
	/// 怪獣アイコンY座標.
	/// </summary>
	public const	float MONSTER_LIST_POS_Y = 100f;
	private const	int LIST_MONS_SIZE = 100;

	/// <summary>
	/// 怪獣配合引数.ファイル名.
	/// </summary>
	public const string FILE = "MonsterCouple.swf";
	/// <summary>
	/// 演出FPS変換値.
	/// </summary>
	static readonly int ENTRY_FRAME     = ASutil.Calc15FrameRateTo( 8 );
	/// <summary>
	/// 演出FPS変換値.
	/// </summary>
	static readonly int EXIT_FRAME      = ASutil.Calc15FrameRateTo(10 );
	/// <summary>
	/// 演出FPS変換値.
	/// </summary>
	static readonly int ZOOM_OUT_FRAME  = ASutil.Calc15FrameRateTo(15 );
	/// <summary>
	/// テロップ時間.
	/// </summary>
	static readonly int TELOP_TIME = 300;
	/// <summary>
	/// テロップの待ち時間.
	/// </summary>
	static readonly int TELOP_WAIT = 150;
	/// <summary>
	/// キラキラ演出の数.
	/// </summary>
	private static int KIRA_NUM = 1;
	/// <summary>
	/// キラキラ演出の位置のばらつき.
	/// </summary>
	private static int KIRA_POS_SIZE = 48;

	//--------------------------------------------------------
	// メンバー
	//--------------------------------------------------------
	/// <summary>
	/// 現在の状態.
	/// </summary>
	private int _phase;
	/// <summary>
	/// 次のフェーズ
	/// </summary>
	private int _nextPhase;

	/// <summary>
	/// 基準ムービークリップ.
	/// </summary>
	private MovieClip _baseMc;
	/// <summary>
	/// タイトルムービークリップ.
	/// </summary>
	private MovieClip _titleMc;

	/// <summary>
	/// オス親怪獣管理クラス.
	/// </summary>
	private MonsterCoupleParam _maleMonsterParam;
	/// <summary>
	/// オス親怪獣選択中ムービークリップ.
	/// </summary>
	private MovieClip _maleEffMc;
	/// <summary>
	/// メス親怪獣管理クラス.
	/// </summary>
	private MonsterCoupleParam _femaleMonsterParam;
	/// <summary>
	/// メス親怪獣選択中ムービークリップ.
	/// </summary>
	private MovieClip _femaleEffMc;

	/// <summary>
	/// 表示している怪獣
	/// </summary>
	private MonsterIconProf	_dispMonster = null;

	/// <summary>
	/// 合成のキャラクター表示ウインドウ.
	/// </summary>
	private CharaWnd _charWnd;
	/// <summary>
	/// メニューウインドウ
	/// </summary>
	private MonsterStatusWindow _statusWindow;
	/// <summary>
	/// 特性詳細ウインドウ
	/// </summary>
	private MonsterAbilityDetailWindow _abilityWindow;
	/// <summary>
	/// 怪獣ショートカットメニュー.
	/// </summary>
	private	MonsterShortCutMenu	_monsterMenu;
	/// <summary>
	/// 怪獣一覧ウインドウ.
	/// </summary>
	private MonsterCoupleSelectWindow _monsterList;
	/// <summary>
	/// 怪獣選択ボタン.
	/// </summary>
	private ButtonBase _selectButton;
	/// <summary>
	/// 配合開始ボタン.
	/// </summary>
	private ButtonBase _decideButton;
	/// <summary>
	/// 戻るボタン.
	/// </summary>
	private ButtonBase _backButton;
	/// <summary>
	/// ショートカットメニュー有効.
	/// </summary>
	private	bool _bEnableMonsterMenu = false;
	/// <summary>
	/// 怪獣メニュー.
	/// </summary>
	private MonsterCoupleMenu _menuWindow;
	/// <summary>
	/// カウンタ.
	/// </summary>
	private	int	_count;
	/// <summary>
	/// 配合開始のスケール
	/// </summary>
	private float _outScale;
	/// <summary>
	/// 配合終了のスケール
	/// </summary>
	private float _inScale;
	/// <summary>
	/// テロップパオレーション
	/// </summary>
	private bool _bTelopWarning;
	/// <summary>
	/// テロップパオレーション。元の位置
	/// </summary>
	private float _telopWarningOrgPos;
	/// <summary>
	/// テロップパオレーション。開始位置
	/// </summary>
	private float _telopWarningPos;
	/// <summary>
	/// テロップパオレーション、透明度
	/// </summary>
	private int _telopAlpha;
	/// <summary>
	/// テロップパオレーション。カウンタ
	/// </summary>
	private int _telopCount;

	/// <summary>
	/// 怪獣の優先度.
	/// </summary>
	private Sprite _prioMonster;
	/// <summary>
	/// UIの優先度.
	/// </summary>
	private Sprite _prioUI;
	/// <summary>
	/// メッセージの優先度.
	/// </summary>
	private Sprite _prioMes;
	/// <summary>
	/// メインメニューのレイヤ.
	/// </summary>
	private Sprite _mainmenuLayer;

	/// <summary>
	/// 外す装備idのリスト.
	/// </summary>
	private List<int> _aEquipRemoveId;

	/// <summary>
	/// 装備はずし実行クラス.
	/// </summary>
	private EquipRemoveList _equipRemoveList;

	/*------------------------------------*/
	/// <summary>
	/// NEWSダウンロード可能設定クラス.
	/// </summary>
	private	NewsEnableController		_newsEnableController;

	/// <summary>
	/// Created in _setup with the back button registered on it, then released and cleared in
	/// release.
	/// </summary>
	private AndroidBackKey _backkey = null;

	/// <summary>
	/// 生成する怪獣の情報.
	/// </summary>
	private MonsterCoupleDecideData _newMonsterData;
	/// <summary>
	/// 計算された新しいレベル.
	/// </summary>
	private	int _newLevel  = 0;

	/// <summary>
	/// 途中復帰データ.
	/// </summary>
	private System.Collections.Hashtable _resumeObject;

	/// <summary>
	/// 選んだメス怪獣の情報.
	/// </summary>
	private	ProfileMonster _loadFemaleMonster;
	/// <summary>
	/// 選んだオス怪獣の情報.
	/// </summary>
	private	ProfileMonster _loadMaleMonster;
	/// <summary>
	/// 性別選択ウインドウ.
	/// </summary>
	private	MonsterSexSelect _sexSelect;
	/// <summary>
	/// 選んだ性別.
	/// </summary>
	private	int	_selectSex;
	/// <summary>
	/// 特性事前選択ウインドウ.
	/// </summary>
	private	MonsterPreTraitSelect _traitPreSelect;
	/// <summary>
	/// 選んだ特性リスト.
	/// </summary>
	private	System.Collections.ArrayList _aSelectTrait;

	/// <summary>
	/// 配合決定表示.
	/// </summary>
	private MonsterCoupleDecideInfo _decideInfo;
	/// <summary>
	/// 演出ムービークリップ.
	/// </summary>
	private MovieClip _animeMc;
	/// <summary>
	/// 合成果怪獣アイコン.
	/// </summary>
	private	MonsterCoupleIcon _newMonster;
	/// <summary>
	/// 親Aの演出の基準座標.
	/// </summary>
	private AsPoint	_femaleAnimePos;
	/// <summary>
	/// 親Bの演出の基準座標.
	/// </summary>
	private AsPoint	_maleAnimePos;

	/// <summary>
	/// 特性取得ムービークリップ.
	/// </summary>
	private MovieClip _traitGetMc;
	/// <summary>
	/// 特性取得詳細ボタンリスト.
	/// </summary>
	private	System.Collections.ArrayList	_aTraitDetailBtn;
	/// <summary>
	/// 特性選択ウインドウ.
	/// </summary>
	private	MonsterTraitSelect _traitSelect;
	/// <summary>
	/// 特性選択中かどうか.
	/// </summary>
	private	bool _bTraitSelect;

	/// <summary>
	/// レベル上限解放ムービークリップ.
	/// </summary>
	private MovieClip _levelCapOpenMc;
	/// <summary>
	/// 以前の最大レベル.
	/// </summary>
	private	int	_coupledLastMaxLevel = 0;

	/// <summary>
	/// 開始X座標.
	/// </summary>
	private float _startX;
	/// <summary>
	/// 目標X座標.
	/// </summary>
	private float _targetX;

	/// <summary>
	/// ステータス表示用の怪獣.
	/// </summary>
	private	MonsterIconProf	_statusMonster;

	/// <summary>
	/// Telopメッセージ表示ID.
	/// </summary>
	private	int				_telopMessageId;

	/// <summary>
	/// 次へ遷移するIDの保存用.
	/// </summary>
	private int _nextProcessId;
	//--------------------------------------------------------

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public MonsterCoupleProcess() : base() {
		// Created first because _cbCoupleSend appends equipment ids to it and _stepEquipRemove
		// reads its count; it is cleared only after the equipment removal list finishes.
		_aEquipRemoveId = new List<int>();

		// マウスイベント登録
		InputManager.getInstance().addMouseCallback(this, 0, null,
			_cbMouseClick, _cbMouseUp, _cbMouseDown, 0);

		// Must exist before the first network request, because _stepCoupleRecieve,
		// _stepTraitSelect and release all call it.
		_newsEnableController = new NewsEnableController();

		// Starts the machine. _phase starts at 0 (PHASE_NONE), so this step is not skipped as a
		// repeat, and _stepRecieve sends the entry request at once. Nothing else happens until its
		// callback moves on to PHASE_LOADING.
		_step(PHASE_RECIEVE);
	}
	//--------------------------------------------------------
	/// <summary>
	/// 使用画像アセットバンドル.
	/// </summary>
	/// <returns>ディレクトリ名の一覧</returns>
	public static System.Collections.ArrayList getRegistFileNameArray() {
		// Entry 0 must stay the screen's own swf, because _setup and every createResource call in
		// this class read index 0 of this list.
		var aResult = new ArrayList();

		// The second path is the character swf stored in CharaWndData under index
		// PHASE_MONSTER_ENTRY, the same number this class passes as character id to the character
		// window.
		ArrayList aFile = new ArrayList(new string[]{
			"main/" + FILE
			,"Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[PHASE_MONSTER_ENTRY] as Hashtable)[ "swf" ]
		});

		aResult.AddRange( aFile );

		return aResult;
	}

	/// <summary>
	/// プロセスの IDを返す.
	/// </summary>
	/// <returns>プロセスの ID</returns>
	public override int m_processId {
		get {
			// Fixed id of this process.
			return 46;
		}
	}

	/// <summary>
	/// レベル増加確認.
	/// </summary>
	/// <returns>上限レベルが上がる場合は <c>true</c></returns>
	/// <param name='female'>メス親.</param>
	/// <param name='male'>オス親.</param>
	internal static bool testMaxLevelUp( ProfileMonster female, ProfileMonster male ){
		// The new cap starts from the higher rank cap of the two parents and adds the higher breed
		// count plus one. For example, rank caps of 50 and 60 with breed counts 3 and 5 give 60 +
		// 5 + 1 = 66.
		int maxLevel = ZnUtils.max( MonsterCommon.A_RANK_MAX_LEVEL[female.m_rank], MonsterCommon.A_RANK_MAX_LEVEL[male.m_rank] );
		maxLevel += ZnUtils.max( female.m_numCouple, male.m_numCouple ) + 1;
		
		// Returns true while the raised cap stays at or below 99, and false once it would pass 99.
		if( maxLevel <= 99 ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 後始末.
	/// </summary>
	public override void release() {
		// Input callbacks are dropped before anything else is released, so no mouse event reaches
		// a half-released process.
		InputManager.getInstance().delMouseCallback( this );

		if( _backkey != null ){
			_backkey.release();
		}
		_backkey = null;

		// The level cap clip is created once and reused across breeds, so it is detached only
		// here.
		_levelCapOpenMc = ZnUtils.removeParent( _levelCapOpenMc );

		if( _newsEnableController != null ) {
			// News is switched off during the couple request and switched on again later;
			// switching it on here also covers a process that ends before then.
			_newsEnableController.enableNews( true );
		}
		_newsEnableController = null;

		_dispMonster = null;

		_newMonsterData = null;

		if( _equipRemoveList != null ) {
			_equipRemoveList.release();
		}
		_equipRemoveList = null;

		if( _monsterList != null ) {
			_monsterList.release();
		}
		_monsterList = null;

		if( _femaleMonsterParam != null ) {
			_femaleMonsterParam.release();
		}
		_femaleMonsterParam = null;

		if( _maleMonsterParam != null ) {
			_maleMonsterParam.release();
		}
		_maleMonsterParam = null;

		if( _charWnd != null ) {
			_charWnd.release();
		}
		_charWnd = null;

		if( _selectButton != null ) {
			ButtonManager.getInstance().delButton( _selectButton, true );
		}
		_selectButton = null;

		if( _backButton != null ) {
			ButtonManager.getInstance().delButton( _backButton, true );
		}
		_backButton = null;

		if( _menuWindow != null ) {
			_menuWindow.release();
		}
		_menuWindow = null;

		if( _monsterMenu != null ){
			_monsterMenu.release();
		}
		_monsterMenu = null;

		if( _statusWindow != null ){
			_statusWindow.release();
		}
		_statusWindow = null;

		if( _abilityWindow != null ){
			_abilityWindow.release();
		}
		_abilityWindow = null;

		// Display containers are removed from their parents before their references are dropped.
		if( _animeMc != null && _animeMc.parent != null ){
			_animeMc.parent.removeChild( _animeMc );
		}
		_animeMc = null;

		if( _prioMonster != null && _prioMonster.parent != null ){
			_prioMonster.parent.removeChild( _prioMonster );
		}
		_prioMonster = null;

		if( _prioUI != null && _prioUI.parent != null ){
			_prioUI.parent.removeChild( _prioUI );
		}
		_prioUI = null;

		if( _prioMes != null && _prioMes.parent != null ){
			_prioMes.parent.removeChild( _prioMes );
		}
		_prioMes = null;

		if( _mainmenuLayer != null && _mainmenuLayer.parent != null ){
			_mainmenuLayer.parent.removeChild( _mainmenuLayer );
		}
		_mainmenuLayer = null;

		// Detail buttons are still registered here only if the trait reveal ended before its
		// decide handler deleted them.
		if( _aTraitDetailBtn != null ){
			foreach( ButtonBase btn in _aTraitDetailBtn ){
				ButtonManager.getInstance().delButton( btn, true );
			}
			_aTraitDetailBtn = null;
		}

		if( _sexSelect != null ) {
			_sexSelect.release();
		}
		_sexSelect = null;

		if( _traitPreSelect != null ) {
			_traitPreSelect.release();
		}
		_traitPreSelect = null;

		if( _decideInfo != null ) {
			_decideInfo.release();
		}
		_decideInfo = null;

		if( _traitSelect != null ) {
			_traitSelect.release();
		}
		_traitSelect = null;

		if( _equipRemoveList != null ) {
			_equipRemoveList.release();
		}
		_equipRemoveList = null;

		// The process removes itself from its parent before base.release, which always runs last.
		if( parent != null ) {
			parent.removeChild( this );
		}
		
		base.release();
	}
	//--------------------------------------------------------
	/// <summary>
	/// フェーズ変更.
	/// </summary>
	/// <param name="phase">フェーズ.</param>
	private void _step( int phase ) {
		// Stepping to the phase that is already current does nothing, so a setup function never
		// runs twice in a row. Phases without a case below, such as PHASE_WAIT and PHASE_EXIT,
		// only change _phase.
		if( _phase != phase ) {
			// Assigned before the setup function runs, so a setup function that calls _step again,
			// as _stepMenu and _stepSelectStart do, leaves the later phase in place.
			_phase	= phase;

			switch( phase ){
				case PHASE_RECIEVE: _stepRecieve();		break;
				case PHASE_LOADING:	_stepLoading();		break;
				case PHASE_IN:		_stepIn();			break;
				case PHASE_TITLE:	_stepTitle();		break;
				case PHASE_START:	_stepStart();		break;
				case PHASE_MENU:	_stepMenu();		break;
				case PHASE_SELECT_START:	_stepSelectStart();		break;
				case PHASE_SELECT_BASE:		_stepSelectBase();		break;
				case PHASE_SEX_SELECT:		_stepSexSelect();		break;
				case PHASE_PRE_TRAIT_SELECT:	_stepPreTraitSelect();		break;
				case PHASE_COUPLE_YESNO:	_stepCoupleYesNo();		break;
				case PHASE_DECIDE_OUT:		_stepDecideOut();		break;
				case PHASE_COUPLE_RECIEVE:	_stepCoupleRecieve();	break;
				case PHASE_COUPLE_CHECK_WARNING:	_stepCoupleCheckWarning();	break;
				case PHASE_COUPLE_LOADING:	_stepCoupleLoading();	break;
				case PHASE_COUPLE_ANIME:	_stepCoupleAnime();	break;
				case PHASE_SUCCESS_MESSAGE:	_stepSuccessMessage();	break;
				case PHASE_TRAIT_GET:	_stepTraitGet();		break;
				case PHASE_TRAIT_SELECT:	_stepTraitSelect();		break;
				case PHASE_TRAIT_SELECT_YN:	_stepTraitSelectYn();	break;
				case PHASE_TRAIT_CLOSE:		_stepTraitOut();		break;
				case PHASE_EXIST_STATUS:	_stepExistStatus();		break;
				case PHASE_EQUIP_REMOVE:	_stepEquipRemove();		break;
				case PHASE_EXIST_EXIT:		_stepExistExit();		break;
				case PHASE_EXIST:			_stepExist();			break;
				case PHASE_FIX_TRAIT_GET:	_stepFixTraitGet();		break;
				case PHASE_END_SCRIPT:		_stepEndScript();		break;
				case PHASE_OUT:				_stepOut();				break;
				case PHASE_LIST_IN:			_stepListIn();			break;
				case PHASE_LIST_OUT:		_stepListOut();			break;
				case PHASE_STATUS:			_stepStatus();			break;
				case PHASE_RESUME_LOADING:	_stepResumeLoading();	break;
				case PHASE_RESUME:			_stepResume();			break;
				case PHASE_EVENT_SCRIPT:	_stepEventScript();		break;
				case PHASE_NEW_TITLE:		_stepNewTitle();		break;
				case PHASE_MONSTER_LIST:	_stepMonsterList();		break;
				case PHASE_MONSTER_LOADING:	_stepMonsterLoading();	break;
				case PHASE_MONSTER_ENTRY:	_stepMonsterEntry();	break;
				case PHASE_MONSTER_EXIT:	_stepMonsterExit();		break;
			}
		}
	}
	//--------------------------------------------------------
	/// <summary>
	/// 制御.
	/// </summary>
	/// <returns>継続する場合は <c>true</c></returns>
	public override bool control() {
		// Runs the per-frame handler of the current phase. PHASE_WAIT has no case, so it idles
		// until a network callback moves it on.
		switch( _phase ) {
			case PHASE_RECIEVE:	_controlRecieve();	break;
			case PHASE_LOADING:	_controlLoading();	break;
			case PHASE_IN:		_controlIn();		break;
			case PHASE_TITLE:	_controlTitle();	break;
			case PHASE_START:	_controlStart();	break;
			case PHASE_MENU:	_controlMenu();		break;
			case PHASE_SELECT_START:	_controlSelectStart();	break;
			case PHASE_SELECT_BASE:		_controlSelectBase();	break;
			case PHASE_SEX_SELECT:		_controlSexSelect();	break;
			case PHASE_PRE_TRAIT_SELECT:	_controlPreTraitSelect();	break;
			case PHASE_COUPLE_YESNO:	_controlCoupleYesNo();	break;
			case PHASE_DECIDE_OUT:		_controlDecideOut();	break;
			case PHASE_COUPLE_RECIEVE:	_controlCoupleRecieve();	break;
			case PHASE_COUPLE_LOADING:	_controlCoupleLoading();	break;
			case PHASE_COUPLE_ANIME:	_controlCoupleAnime();	break;
			case PHASE_SUCCESS_MESSAGE:	_controlSuccessMessage();	break;
			case PHASE_TRAIT_GET:	_controlTraitGet();		break;
			case PHASE_TRAIT_SELECT:	_controlTraitSelect();		break;
			case PHASE_TRAIT_SELECT_YN:	_controlTraitSelectYn();	break;
			case PHASE_TRAIT_CLOSE:		_controlTraitOut();			break;
			case PHASE_EXIST_STATUS:	_controlExistStatus();		break;
			case PHASE_EQUIP_REMOVE:	_controlEquipRemove();		break;
			case PHASE_EXIST_EXIT:		_controlExistExit();		break;
			case PHASE_EXIST:			_controlExist();			break;
			case PHASE_FIX_TRAIT_GET:	_controlFixTraitGet();		break;
			case PHASE_END_SCRIPT:		_controlEndScript();		break;
			case PHASE_OUT:				_controlOut();				break;
			case PHASE_LIST_IN:			_controlListIn();			break;
			case PHASE_LIST_OUT:		_controlListOut();			break;
			case PHASE_STATUS:			_controlStatus();			break;
			case PHASE_RESUME_LOADING:	_controlResumeLoading();	break;
			case PHASE_RESUME:			_controlResume();			break;
			case PHASE_EVENT_SCRIPT:	_controlEventScript();		break;
			case PHASE_NEW_TITLE:		_controlNewTitle();			break;
			case PHASE_MONSTER_LIST:	_controlMonsterList();		break;
			case PHASE_MONSTER_LOADING:	_controlMonsterLoading();	break;
			case PHASE_MONSTER_ENTRY:	_controlMonsterEntry();		break;
			case PHASE_MONSTER_EXIT:	_controlMonsterExit();		break;
			// Returning false ends the process; the shared updates below are skipped on that
			// frame.
			case PHASE_EXIT:	return false;
		}

		// Shared widgets are updated on every frame whatever the phase, after the phase handler,
		// so they see that handler's changes on the same frame.
		if( _monsterList != null ){
			_monsterList.control();
		}

		if( _femaleMonsterParam != null ) {
			_femaleMonsterParam.control();
		}
		if( _maleMonsterParam != null ) {
			_maleMonsterParam.control();
		}

		if( _monsterMenu != null ){
			_monsterMenu.control();
		}

		// Selection effect clips are dropped once their timeline reaches the end label;
		// _stepMonsterList also drops them early when the list opens.
		if( ( _femaleEffMc != null ) && ( _femaleEffMc.currentLabel == "end" ) ) {
			if( _femaleEffMc.parent != null ) {
				_femaleEffMc.parent.removeChild( _femaleEffMc );
			}
			_femaleEffMc	= null;
		}
		if( ( _maleEffMc != null ) && ( _maleEffMc.currentLabel == "end" ) ) {
			if( _maleEffMc.parent != null ) {
				_maleEffMc.parent.removeChild( _maleEffMc );
			}
			_maleEffMc	= null;
		}

		if( _menuWindow != null ) {
			_menuWindow.control();
		}

		if( _charWnd != null ) {
			_charWnd.control();
		}

		if( _equipRemoveList != null ) {
			_equipRemoveList.control();
		}

		// The telop scrolls on every frame, but only moves while _bTelopWarning is set.
		_controlTelopWarning();

		return true;
	}
	
	// 受信
	private void _stepRecieve() {

		// The reply arrives in _cbNetTaskMonsterCoupleIn; _controlRecieve does nothing in the
		// meantime.
		NetMediator.getInstance().request( new NetTaskMonsterCoupleIn( _cbNetTaskMonsterCoupleIn ) );
	}
	private void _controlRecieve() {
		// DO NOTHING
	}
	
	/// <summary>
	/// 配合開始通信コールバック.
	/// </summary>
	/// <param name="cevent">通信結果.</param>
	private void _cbNetTaskMonsterCoupleIn( NetResult cevent ) {
		_resumeObject = null;
		// When the profile's resume type is 8, the reply's aResumeInfo table is cloned into
		// _resumeObject for _stepResumeLoading, and its lastMaxLevel is kept for the level cap
		// check in _stepTraitSelect. Otherwise _resumeObject stays null.
		if( ProfileSystem.getInstance().m_resumeType == 8 ) {
			// 途中復帰情報
			var hash = cevent.data[ "aResumeInfo" ];
			_resumeObject = ZnUtils.clone( hash ) as System.Collections.Hashtable;

			_coupledLastMaxLevel = AScomp.toInt( _resumeObject[ "lastMaxLevel" ] );
		}
		_step(PHASE_LOADING);
	}
	
	/// <summary>
	/// 選択のローディング開始.
	/// </summary>
	private void _stepLoading() {
		// ローディング開始

		LoadingDisp.getInstance().show( true, true, 0 );

		// Everything the first screen needs is queued at once. _controlLoading polls
		// ResourceManager.isLoaded on each frame and only then builds the display tree, since
		// _setup creates its clips from these swfs.
		ResourceManager.getInstance().loadArray( getRegistFileNameArray() );
		ResourceManager.getInstance().loadArray( MCMonsterIconProf.getSwfPath() );
		ResourceManager.getInstance().load( MonsterSelectListBase.SWF_NAME, null );
		ResourceManager.getInstance().load( MonsterCommon.getCoffinSwfPath(), null );
		ResourceManager.getInstance().load( EffectMystify.getSwfPath(), null );

		// BGM 6 and the sound effects loaded here are the ones played later by the entry, landing
		// and breeding steps.
		AsSoundManager.getInstance().loadBgmResource( 6 );

		AsSoundManager.getInstance().loadSeResource( 115, false );
		AsSoundManager.getInstance().loadSeResource( 34, false );
		AsSoundManager.getInstance().loadSeResource( 35, false );
	}
	
	/// <summary>
	/// 選択のローディング制御.
	/// </summary>
	private void _controlLoading() {
		// ローディング制御
		if( ResourceManager.getInstance().isLoaded() ) {
			// 読み込みが完了した
			// ローディング装飾を隠蔽する
			LoadingDisp.getInstance().hide();
			
			// _setup runs after loading and before either branch, because both the intro and the
			// resume path use the clips it creates.
			_setup();

			// Uses the same resume type check as the entry callback; _stepResume later resets the
			// type to 0, so the resume path runs only once.
			if( ProfileSystem.getInstance().m_resumeType == 8 ) {
				// 続き
				_step( PHASE_RESUME_LOADING );
			} else {
				_step(PHASE_IN);
			}
		}
	}
	
	/// <summary>
	/// 開始.
	/// </summary>
	private void _stepIn() {
		// The base clip is placed at y 0 before the wipe reveals it.
		_baseMc.y = 0.0f;
		AsSoundManager.getInstance().playBgm( 6 );
		ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
	}
	
	/// <summary>
	/// 開始制御.
	/// </summary>
	private void _controlIn() {
		// The title starts only after the wipe has stopped.
		if( ProcessMain.getInstance().isWipeStop() ) {
			_step(PHASE_TITLE);
		}
	}

	/// <summary>
	/// タイトルアニメーションの開始.
	/// </summary>
	private void _stepTitle() {
		// This push is paired with the pop in _controlTitle once the title reaches its stay label.
		ButtonManager.getInstance().push();

		ZnUtils.playLabel( _titleMc, "in" );
	}
	
	/// <summary>
	/// タイトルアニメーション制御.
	/// </summary>
	private void _controlTitle() {
		// Polled on each frame. Reaching stay restores the buttons and hands over to PHASE_START.
		if( _titleMc.currentFrameLabel() == "stay" ) {
			ButtonManager.getInstance().pop();
			_step(PHASE_START);
		}
	}
	
	/// <summary>
	/// Cbs skip title.
	/// </summary>
	/// <param name="btn">ボタン.</param>
	/// <param name="pt">点.</param>
	private void _cbSkipTitle( ButtonBase btn, AsPoint pt ){
		// Skipping jumps the title to its stay label and runs the title check at once, so the pop
		// and the step to PHASE_START happen in the same call.
		ZnUtils.StopLabel( _titleMc, "stay" );
		_controlTitle();
	}
	
	/// <summary>
	/// 始める.
	/// </summary>
	private void _stepStart() {
		// The trigger callback accepts every event, so checkStart alone decides whether an entry
		// script starts.
		EventScriptManager.TriggerCallbackFunc cbfTrigger =	delegate( uint eventId, ArrayList aParam ) {
			return true;
		};

		bool ret = EventScriptManager.getInstance().checkStart( null, EventTriggerID.MONSTER_COUPLE_IN, cbfTrigger, null );

		// A started script holds the process in PHASE_EVENT_SCRIPT until the script manager shuts
		// down; _exitEventScript then restarts the menu. Without a script, the menu opens at once.
		if( ret ){
			_step(PHASE_EVENT_SCRIPT);

		} else {
			_step(PHASE_MENU);
		}
	}
	
	/// <summary>
	/// 始める制御.
	/// </summary>
	private void _controlStart() {
		// DO NOTHING
	}
	
	/// <summary>
	/// もう一度始める.
	/// </summary>
	private void _restartMenu () {
		_step(PHASE_MENU);
	}
	
	/// <summary>
	/// メニュー開始.
	/// </summary>
	private void _stepMenu() {
		// Menu setup runs as one call chain. MENU opens the menu window, SELECT_START enables the
		// select button, and SELECT_BASE shows the parent slots, so the first two phases never get
		// a control frame.
		ProcessMain.getInstance().m_grandmenu.enable( true );

		_backButton.enable( true );

		_openWindowMenu();

		_step(PHASE_SELECT_START);
	}
	
	/// <summary>
	/// メニュー制御.
	/// </summary>
	private void _controlMenu() {
		// DO NOTHING
	}
	
	/// <summary>
	/// 始める選択.
	/// </summary>
	private void _stepSelectStart() {
		_enableSelectButton( true );
		_step(PHASE_SELECT_BASE);
		
	}
	/// <summary>
	/// 始める選択の制御.
	/// </summary>
	private void _controlSelectStart() {
		// DO NOTHING
	}

	/// <summary>
	/// 始める選択ベース.
	/// </summary>
	private void _stepSelectBase() {
		// Turns on the shortcut menu taps that _cbMouseDown checks.
		_bEnableMonsterMenu = true;

		_menuWindow.setMenuEnable( true );

		// _executeInfo shows the breeding preview only when both parents are set.
		_executeInfo();

		_visibleTelopWarning( true );
		_enableSelectButton( true );

		_backButton.enable( true );
		_selectButton.visible( true );

		_femaleMonsterParam.visibleInfo( true );
		_maleMonsterParam.visibleInfo( true );

		_femaleMonsterParam.visiblePlus( true );
		_maleMonsterParam.visiblePlus( true );
	}
	
	/// <summary>
	/// 始める選択ベースの制御.
	/// </summary>
	private void _controlSelectBase() {
		// DO NOTHING
	}
	
	/// <summary>
	/// 怪獣一覧開始.
	/// </summary>
	private void _stepMonsterList() {
		// Shortcut menu taps are off while the list is open, and the pending load targets are
		// cleared so that only the list's new choices get loaded.
		_bEnableMonsterMenu = false;

		_loadFemaleMonster = null;
		_loadMaleMonster = null;

		if( _maleEffMc != null ) {
			if( _maleEffMc.parent != null ) {
				_maleEffMc.parent.removeChild( _maleEffMc );
			}
			_maleEffMc = null;
		}
		if( _femaleEffMc != null ) {
			if( _femaleEffMc.parent != null ) {
				_femaleEffMc.parent.removeChild( _femaleEffMc );
			}
			_femaleEffMc = null;
		}
	}
	
	/// <summary>
	/// 怪獣一覧制御.
	/// </summary>
	private void _controlMonsterList() {
		// Waits for the list to close, then compares each slot's current unique id with the list's
		// choice, using -1 for an empty side. If the female slot holds id 5 and the list now holds
		// 7, the old icon is released with its swf and 7 is queued for loading. If the list holds
		// none, the slot is emptied and nothing loads. If both ids match, the slot is left alone.
		if( _monsterList.m_bClose ) {
			_prioMonster.visible = true;
			bool bLoad = false;
			int femaleUniqueId = ( _femaleMonsterParam.m_monster != null )? _femaleMonsterParam.m_monster.m_profMons.m_uniqId : -1;
			int maleUniqueId = ( _maleMonsterParam.m_monster != null )? _maleMonsterParam.m_monster.m_profMons.m_uniqId : -1;
			int femaleUniqueId2 = ( _monsterList.m_femaleMonster != null )? _monsterList.m_femaleMonster.m_uniqId : -1;
			int maleUniqueId2 = ( _monsterList.m_maleMonster != null )? _monsterList.m_maleMonster.m_uniqId : -1;

			if( femaleUniqueId != femaleUniqueId2 ) {
				MonsterCoupleIcon _del = _femaleMonsterParam.m_monster;
				if( _del != null ) {
					_femaleMonsterParam.visibleInfo( false );
					_femaleMonsterParam.setMonster( null );

					_releaseMonster( _del );
				}

				_loadFemaleMonster = _monsterList.m_femaleMonster;
				if( _loadFemaleMonster != null ) {
					bLoad = true;
				}
			}
			if( maleUniqueId != maleUniqueId2 ) {
				MonsterCoupleIcon _del = _maleMonsterParam.m_monster;
				if( _del != null ) {
					_maleMonsterParam.visibleInfo( false );
					_maleMonsterParam.setMonster( null );
					_releaseMonster( _del );
				}

				_loadMaleMonster = _monsterList.m_maleMonster;
				if( _loadMaleMonster != null ) {
					bLoad = true;
				}
			}

			_visibleTelopWarning( false );

			// Only newly chosen monsters go through loading and the entry animation; otherwise the
			// screen returns straight to selection.
			if( bLoad ) {
				_step( PHASE_MONSTER_LOADING );

			} else {
				_step( PHASE_SELECT_BASE );
			}
		}
	}
	
	/// <summary>
	/// 怪獣一覧を開く.
	/// </summary>
	private void _openMonsterList() {
		_executeInfo( false );

		// After a breed, _newMonsterData is still set, so the list opens with the newborn's
		// profile through continuaeOpen. It is then cleared, so later openings use the plain open.
		if( _newMonsterData == null ) {
			_monsterList.open();

		} else {
			_monsterList.continuaeOpen( _newMonsterData.m_profile );
		}
		_newMonsterData = null;

		// Monster icons are hidden while the list covers the screen; _controlMonsterList shows
		// them again once the list closes.
		_prioMonster.visible = false;

		_step( PHASE_MONSTER_LIST );
	}
	
	/// <summary>
	/// 開始怪獣ローディング.
	/// </summary>
	private void _stepMonsterLoading() {
		// Only the species swf of a side that changed is loaded; an unchanged side has a null load
		// target.
		if( _loadFemaleMonster != null ) {
			ResourceManager.getInstance().load( MonsterCommon.getMonsterSwfPathBySpeciesId( _loadFemaleMonster.m_speciesId ), null );
		}
		if( _loadMaleMonster != null ) {
			ResourceManager.getInstance().load( MonsterCommon.getMonsterSwfPathBySpeciesId( _loadMaleMonster.m_speciesId ), null );
		}
	}
	
	/// <summary>
	/// 怪獣制御ローディング.
	/// </summary>
	private void _controlMonsterLoading() {
		if( ResourceManager.getInstance().isLoaded() ) {
			_step( PHASE_MONSTER_ENTRY );
		}
	}
	
	/// <summary>
	/// 怪獣登場のスタート.
	/// </summary>
	private void _stepMonsterEntry() {
		// New icons start at their circle's x and at ENTRY_POS_Y (-600), with the rank info hidden
		// until they land.
		_count = 0;

		// 判定
		if( _loadFemaleMonster != null ) {
			MonsterCoupleIcon addMons = _addMonster( _loadFemaleMonster );
			addMons.m_pos = new AsPoint( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x, ENTRY_POS_Y );
			_femaleMonsterParam.setMonster( addMons );
			_femaleMonsterParam.visibleInfo( false );	// ランク
		}
		if( _loadMaleMonster != null ) {
			MonsterCoupleIcon baseMons = _addMonster( _loadMaleMonster );
			baseMons.m_pos = new AsPoint( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).x, ENTRY_POS_Y );
			_maleMonsterParam.setMonster( baseMons );
			_maleMonsterParam.visibleInfo( false );	// ランク
		}

		_visibleTelopWarning( true );
	}
	
	/// <summary>
	/// 怪獣登場制御.
	/// </summary>
	private void _controlMonsterEntry() {
		
		// 瞬間登場移動.
		if( _loadFemaleMonster != null ) {
			float basePosY	= _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).y;
			// On each frame the y is interpolated from ENTRY_POS_Y to the circle's y over
			// ENTRY_FRAME frames; the fifth argument is a quarter of that distance, negated.
			_femaleMonsterParam.m_monster.m_posY	= Interpolate.GetF( 0, ENTRY_FRAME, ENTRY_POS_Y,basePosY, -( ( basePosY - ENTRY_POS_Y ) / 4 ), _count );
		}
		if( _loadMaleMonster != null ) {
			float basePosY	= _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).y;
			_maleMonsterParam.m_monster.m_posY		= Interpolate.GetF( 0, ENTRY_FRAME, ENTRY_POS_Y,basePosY, -( ( basePosY - ENTRY_POS_Y ) / 4 ), _count );
		}
		
		// _count grows by the frames that have passed, not by one. Once it exceeds ENTRY_FRAME,
		// each icon is snapped exactly onto its circle, plays its landing motion and shows its
		// rank, and a single sound plays for both.
		_count += ASutil.GetProgressFrame();
		if( _count > ENTRY_FRAME ) {
			if( _loadFemaleMonster != null ) {
			MonsterCoupleIcon _icon	= _femaleMonsterParam.m_monster;
				_icon.m_posY 	= _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).y;
				_icon.landingMotion();
				_femaleMonsterParam.visibleInfo( true );	// ランク
			}
			if( _loadMaleMonster != null ) {
				MonsterCoupleIcon _icon	= _maleMonsterParam.m_monster;
				_icon.m_posY	= _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).y;
				_icon.landingMotion();
				_maleMonsterParam.visibleInfo( true );	// ランク
			}

			AsSoundManager.getInstance().playSe( 35 );

			_step( PHASE_SELECT_BASE );
		}
	}
	
	/// <summary>
	/// 怪獣退場の始め.
	/// </summary>
	private void _stepMonsterExit() {
		// _controlMonsterExit empties both slots on its first frame and restarts the menu, so this
		// phase lasts only one frame.
		_monsterList.resetSelectMonster();
	}
	
	/// <summary>
	/// 怪獣退場制御.
	/// </summary>
	private void _controlMonsterExit() {
		MonsterCoupleIcon _monster = _femaleMonsterParam.m_monster;
		if( _monster != null ) {
			_femaleMonsterParam.visibleInfo( false );
			_femaleMonsterParam.setMonster( null );
			_releaseMonster( _monster );
		}

		_monster = _maleMonsterParam.m_monster;
		if( _monster != null ) {
			_maleMonsterParam.visibleInfo( false );
			_maleMonsterParam.setMonster( null );
			_releaseMonster( _monster );
		}

		_restartMenu();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 選択ボタンの有効切替.
	/// </summary>
	/// <param name="bEnable">有効にする場合は <c>true</c></param>
	private void _enableSelectButton( bool bEnable ) {
		// The decide button is added to ButtonManager only while both parents are set and enabling
		// is requested. Whenever this runs with a slot empty or with enabling off, the button is
		// removed and hidden. The select button simply follows bEnable.
		if( _isMonsterSelected() && bEnable ) {
			ButtonManager.getInstance().addButton( _decideButton, ButtonManager.PRIORITY_BUTTON );
			_decideButton.enable( true );
			_decideButton.visible( true );

		} else {
			ButtonManager.getInstance().delButton( _decideButton );
			_decideButton.enable( false );
			_decideButton.visible( false );
		}

		_selectButton.enable( bEnable );
	}

	/// <summary>
	/// ボタンコールバック.
	/// </summary>
	/// <param name="button">ボタン.</param>
	/// <param name="pt">点.</param>
	private void _cbSelect( ButtonBase button, AsPoint pt ) {
		// Locks the back button, the selection buttons and the menu before the list opens.
		_backButton.enable( false );
		_enableSelectButton( false );
		_menuWindow.setMenuEnable( false );

		_openMonsterList();
	}

	/// <summary>
	/// ボタンコールバック.
	/// </summary>
	/// <param name="button">ボタン.</param>
	/// <param name="pt">点.</param>
	private void _cbDecideGo( ButtonBase button, AsPoint pt ) {
		// Locks the selection UI, clears the selected marks on both icons and closes the menu
		// window. It then goes through PHASE_LIST_OUT, whose control moves to PHASE_SEX_SELECT on
		// the next frame.
		_bEnableMonsterMenu = false;

		_enableSelectButton( false );
		_selectButton.visible( false );

		_femaleMonsterParam.visiblePlus( false );
		_maleMonsterParam.visiblePlus( false );

		_femaleMonsterParam.m_monster.m_bSelected = false;
		_maleMonsterParam.m_monster.m_bSelected = false;

		_executeInfo( false );

		_closeWindowMenu();

		_backButton.enable( false );
		_visibleTelopWarning( false );

		_nextPhase = PHASE_SEX_SELECT;
		_step( PHASE_LIST_OUT );
	}
	
	/// <summary>
	/// 性別選択開始.
	/// </summary>
	private void _stepSexSelect() {
		// The sex chooser is created only after the player confirms message 1508; until then
		// _sexSelect is null and _controlSexSelect does nothing.
		_openCharacterWindowId( 1508, CharaWnd.B_OK, new ZnCallback.CharWndCallback( ( CharaWnd charWnd ) => {
			// メッセージの決定を選択すると終了する
			charWnd.close( null );
			
			// コールバック処理
			ProfileMonster	female = _femaleMonsterParam.m_monster.m_profMons;
			ProfileMonster	male = _maleMonsterParam.m_monster.m_profMons;
			
			_sexSelect = new MonsterSexSelect( _prioUI, female, male );
			
		}), false, PHASE_MONSTER_ENTRY );
	}
	/// <summary>
	/// 性別選択制御.
	/// </summary>
	private void _controlSexSelect() {
		if( _sexSelect != null ) {
			_sexSelect.control();

			// A choice stores the sex and moves on to trait preselection; a cancel returns to
			// selection through PHASE_LIST_IN. In both cases the chooser is released.
			if( _sexSelect.bEnd ) {
				if( _sexSelect.bSelect ) {
					_selectSex = _sexSelect.getSelect();

					_step( PHASE_PRE_TRAIT_SELECT );

				} else {
					_nextPhase = PHASE_SELECT_BASE;
					_step( PHASE_LIST_IN );
				}

				_sexSelect.release();
				_sexSelect = null;
			}
		}
	}

	/// <summary>
	/// 事前特性選択開始.
	/// </summary>
	private void _stepPreTraitSelect() {
		ProfileMonster	female = _femaleMonsterParam.m_monster.m_profMons;
		ProfileMonster	male = _maleMonsterParam.m_monster.m_profMons;

		// 特性持ちはいない
		if( (female.m_aTraitParam.Count + male.m_aTraitParam.Count) == 0 ) {
			_aSelectTrait = new ArrayList();

			_step( PHASE_COUPLE_YESNO );

		} else {
			string mes = MessageManager.getInstance().getMessage( 1534 );

			// The preselect window gets the higher-rank parent (the male on a tie) and
			// _cbPreTraitSelectWarning for its confirmation.
			_openCharacterWindow( mes, CharaWnd.B_OK, new ZnCallback.CharWndCallback( ( CharaWnd charWnd ) => {
				// メッセージの決定を選択すると終了する
				charWnd.close( null );
				
				// コールバック処理
				_traitPreSelect = new MonsterPreTraitSelect( _prioUI, female, male, ((female.m_rank > male.m_rank)? female : male), _cbPreTraitSelectWarning );

			}), false, PHASE_MONSTER_ENTRY );
		}
	}
	
	/// <summary>
	/// 事前特性選択制御.
	/// </summary>
	private void _controlPreTraitSelect() {
		if( _traitPreSelect != null ) {
			_traitPreSelect.control();

			// Same pattern as the sex chooser: a choice stores the traits and moves on to
			// confirmation, a cancel returns to selection, and the window is released either way.
			if( _traitPreSelect.bEnd ) {
				if( _traitPreSelect.bSelect ) {
					_aSelectTrait = _traitPreSelect.getSelectTrait();

					_step( PHASE_COUPLE_YESNO );

				} else {
					_nextPhase = PHASE_SELECT_BASE;
					_step( PHASE_LIST_IN );
				}

				_traitPreSelect.release();
				_traitPreSelect = null;
			}
		}
	}

	/// <summary>
	/// 遺伝警告.
	/// </summary>
	private void _cbPreTraitSelectWarning() {
		// Opens a yes/no window with message 1572 and passes to decide whether the selected button
		// id was nonzero; _cbTraitSelectWarning uses the same pattern.
		_openCharacterWindowId( 1572, CharaWnd.B_YESNO, new ZnCallback.CharWndCallback( ( CharaWnd charWnd ) => {
			// メッセージの決定を選択すると終了する
			charWnd.close( null );
			
			// コールバック処理
			_traitPreSelect.decide( ( _charWnd.selectedBtnId != 0 ) );
			
		}), false, PHASE_MONSTER_ENTRY );
	}
	
	/// <summary>
	/// 配合確認開始.
	/// </summary>
	private void _stepCoupleYesNo() {
		// 確認できる
		ProfileMonster	female = _femaleMonsterParam.m_monster.m_profMons;
		ProfileMonster	male = _maleMonsterParam.m_monster.m_profMons;

		System.Collections.ArrayList aSkill = female.m_aMonsSkill.Clone() as System.Collections.ArrayList;
		aSkill.AddRange( male.m_aMonsSkill );

		// A _selectSex of 0 makes the female profile the one shown in the confirmation; any other
		// value shows the male.
		ProfileMonster basyo = ( _selectSex==0 ? female : male );

		// Message 1536 is used when either parent has m_bSlarin set, and 1535 otherwise.
		int mesId = ( female.m_bSlarin || male.m_bSlarin )? 1536 : 1535;

		// The confirmation panel also shows whether the level cap will rise, using the same test
		// as the preview.
		_decideInfo = new MonsterCoupleDecideInfo( _prioUI, basyo, _aSelectTrait, MonsterCoupleProcess.testMaxLevelUp( female,male ));

		// The window uses the no-decide yes/no type, and its callback only animates the panel's
		// buttons. The answer is read from _decideInfo in _controlCoupleYesNo, not from the
		// window.
		_openCharacterWindowId( mesId, CharaWnd.B_YESNO_NODECIDE, _cbMessageWindowDecideConfirm, false, PHASE_MONSTER_ENTRY );
	}
	
	/// <summary>
	/// 配合確認制御.
	/// </summary>
	private void _controlCoupleYesNo() {
		// Yes hides ranks and info, disables the grand menu and targets the couple request; no
		// targets selection. Both first close the panel through PHASE_DECIDE_OUT.
		if( _decideInfo.m_bSelected ){
			_charWnd.close( null );
			if( _decideInfo.m_bWasYes ){
				ProcessMain.getInstance().m_grandmenu.enable( false );
				_visibleTelopWarning( false );
				
				_maleMonsterParam.visibleInfo( false );
				_femaleMonsterParam.visibleInfo( false );
				
				_maleMonsterParam.m_monster.m_bDispRank = false;
				_femaleMonsterParam.m_monster.m_bDispRank = false;
				
				_nextPhase = PHASE_COUPLE_RECIEVE;
			} else {
				_nextPhase = PHASE_SELECT_BASE;
			}
			
			_step( PHASE_DECIDE_OUT );
		}
	}
	
	/// <summary>
	/// 配合確認ウインドウコールバック.
	/// </summary>
	/// <param name="charWnd">Char WND.</param>
	private void _cbMessageWindowDecideConfirm( CharaWnd charWnd ) {
		// 決定メッセージボックスのボタンアニメーション
		_decideInfo.setButton();
	}
	
	/// <summary>
	/// 配合決定ウインドウコールバック.
	/// </summary>
	/// <param name="charWnd">Char WND.</param>
	private void _cbMessageWindowDecide( CharaWnd charWnd ) {
		_charWnd.close( null );
	}
	
	/// <summary>
	/// 決定退場開始.
	/// </summary>
	private void _stepDecideOut() {
		_decideInfo.close();
	}
	
	/// <summary>
	/// 決定退場制御.
	/// </summary>
	private void _controlDecideOut() {
		_decideInfo.control();

		// After the close animation the panel is released. A return to selection goes through
		// PHASE_LIST_IN; any other target is stepped to directly.
		if( ! _decideInfo.m_bOpen ) {
			_decideInfo.release();
			_decideInfo = null;

			if( _nextPhase == PHASE_SELECT_BASE ) {
				_nextPhase = PHASE_SELECT_BASE;
				_step( PHASE_LIST_IN );

			} else {
				_step( _nextPhase );
			}
		}
	}
	
	/// <summary>
	/// 配合受信開始.
	/// </summary>
	private void _stepCoupleRecieve() {
		// News stays off during the request; the level warning path and _stepTraitSelect switch it
		// back on.
		_newsEnableController.enableNews( false );	// NEWSません
		
		// 特性の抽出
		System.Collections.ArrayList aTrait = new System.Collections.ArrayList();
		// Fixed traits are left out, so only the ids of the other preselected traits are sent.
		// _newLevel is the value _executeInfo last computed, the higher of the two parents'
		// levels.
		foreach( ProfileMonsterTrait trait in _aSelectTrait ) {
			if( trait.m_type != ProfileMonsterTrait.TYPE_FIXED ) {
				aTrait.Add( trait.m_id );
			}
		}
		
		NetMediator.getInstance().request( new NetTaskMonsterCouple(
			_cbCoupleSend,
			_femaleMonsterParam.m_monster.m_profMons.m_uniqId,
			_maleMonsterParam.m_monster.m_profMons.m_uniqId,
			_selectSex,
			aTrait, _newLevel ) );
	}
	
	/// <summary>
	/// 配合受信制御.
	/// </summary>
	private void _controlCoupleRecieve() {
		// DO NOTHING
	}

	/// <summary>
	/// 配合失敗からの選択復帰.
	/// </summary>
	private void _stepCoupleCheckWarning() {
		// Undoes what the yes branch of the confirmation locked: news, grand menu and rank
		// display.
		_newsEnableController.enableNews( true );
		ProcessMain.getInstance().m_grandmenu.enable( true );

		_maleMonsterParam.m_monster.m_bDispRank = true;
		_femaleMonsterParam.m_monster.m_bDispRank = true;

		_nextPhase = PHASE_SELECT_BASE;
		_step( PHASE_LIST_IN );
	}
	
	/// <summary>
	/// 配合送信コールバック.
	/// </summary>
	/// <param name="res">res結果.</param>
	private void _cbCoupleSend( NetResult res ) {
		// The server's bAfterLevelValid flag decides whether the breed went through. When it is
		// false, nothing is removed and the warning phase restores the selection screen.
		if( ! Convert.ToBoolean( res.data[ "bAfterLevelValid" ] ) ){
			_step( PHASE_COUPLE_CHECK_WARNING );
			return;
		}

		// Parent data is copied from both profiles before the parents are removed from the user
		// profile, because MonsterCoupleDecideData needs it for the result.
		ProfileMonster tempF = _femaleMonsterParam.m_monster.m_profMons;
		ProfileMonster tempM = _maleMonsterParam.m_monster.m_profMons;
		MonsterCoupleParentData coupleF = new MonsterCoupleParentData();
		coupleF.setProfile( tempF );
		MonsterCoupleParentData coupleM = new MonsterCoupleParentData();
		coupleM.setProfile( tempM );

		ProfileSystem.m_profileUser.removeMonster( tempM.m_uniqId );
		ProfileSystem.m_profileUser.removeMonster( tempF.m_uniqId );
		
		System.Collections.ArrayList aEquip = res.data["aEquip"] as System.Collections.ArrayList;
		// Equipment ids returned by the server, except -1 entries, are queued for the removal list
		// shown after the status screen.
		foreach( int equipId in aEquip ){
			if( equipId != -1 ){
				_aEquipRemoveId.Add( equipId );
			}
		}

		_newMonsterData = new MonsterCoupleDecideData( res.data, coupleF, coupleM );

		// If the newborn's equipment id is above -1, that equipment is marked as equipped in the
		// user profile.
		if( _newMonsterData.m_profile.m_equipUniqueId > -1 ) {
			ProfileSystem.m_profileUser.setEquippedId( _newMonsterData.m_profile.m_equipUniqueId, true );
		}

		// The previous max level is kept for the level cap comparison in _stepTraitSelect.
		_coupledLastMaxLevel = AScomp.toInt( res.data[ "lastMaxLevel" ] );

		_step( PHASE_COUPLE_LOADING );
	}
	
	/// <summary>
	/// 配合ローディング開始.
	/// </summary>
	private void _stepCoupleLoading() {
		// Only the newborn's species swf is loaded; the parents' swfs are already in memory.
		ResourceManager.getInstance().load( MonsterCommon.getMonsterSwfPathBySpeciesId( _newMonsterData.m_profile.m_speciesId ), null );
	}
	
	/// <summary>
	/// 演出制御ローディング.
	/// </summary>
	private void _controlCoupleLoading() {
		if( ResourceManager.getInstance().isLoaded() ) {
			_step( PHASE_COUPLE_ANIME ); // 演出
		}
	}
	
	/// <summary>
	/// 演出開始.
	/// </summary>
	private void _stepCoupleAnime() {
		// The breeding animation is created from the main swf and placed in _prioUI, drawn 100
		// units above the stage's origin.
		_animeMc = ResourceManager.getInstance().createResource( "haigouMovieMc", getRegistFileNameArray()[0] as string );
		_animeMc.y = -100.0f;
		_prioUI.addChild( _animeMc );

		// Both parent icons take the background's scale and run one control to apply it. They are
		// then reparented into the animation's null clips, so they follow its motion.
		_femaleMonsterParam.m_monster.m_baseScale = _baseMc.getChildByName( "bgTopMc" ).scaleX;
		_maleMonsterParam.m_monster.m_baseScale = _baseMc.getChildByName( "bgTopMc" ).scaleX;

		_femaleMonsterParam.m_monster.control();
		_maleMonsterParam.m_monster.control();
		
		// 座標を保存
		_femaleMonsterParam.m_monster.setParent( _animeMc.getChildByName( "monsNull1Mc" ) );
		_maleMonsterParam.m_monster.setParent( _animeMc.getChildByName( "monsNull2Mc" ) );
		
		// The null clips' start positions are stored so that _controlCoupleAnime spawns sparkles
		// only on frames where a null moved.
		_femaleAnimePos = new AsPoint( _animeMc.getChildByName( "monsNull1Mc" ).x, _animeMc.getChildByName( "monsNull1Mc" ).y );
		_maleAnimePos = new AsPoint( _animeMc.getChildByName( "monsNull2Mc" ).x, _animeMc.getChildByName( "monsNull2Mc" ).y );

		// 新しい怪獣のアイコン
		_createBornMonster();

		// スキップボタン
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton( new ButtonBase( _animeMc.getChildByName( "skipBtn" ), _cbSkipCoupleAnime, null, null, null ), ButtonManager.PRIORITY_BUTTON );
		TextControl.setIdText( _animeMc.getChildByTree( "skipBtn.textMc.textDt" ), 7 );
		// The skip button is shifted down by MONSTER_LIST_POS_Y, which is 100 units.
		_animeMc.getChildByName( "skipBtn" ).y += MONSTER_LIST_POS_Y;

		ZnUtils.playLabel( _animeMc, "in" );
		AsSoundManager.getInstance().playSe( 115 );
		AsSoundManager.getInstance().fadeOutBgm();
	}
	
	/// <summary>
	/// 演出制御.
	/// </summary>
	private void _controlCoupleAnime() {
		_checkAnimeMoveMonster( _animeMc.getChildByName( "monsNull1Mc" ), _femaleAnimePos );
		_checkAnimeMoveMonster( _animeMc.getChildByName( "monsNull2Mc" ), _maleAnimePos );

		// At the stay label the newborn is revealed, the out segment starts, and both parents are
		// released with their swfs while the list selection is reset. At the end label the button
		// stack is popped, the clip removed and the flow moves to the success phase.
		if( _animeMc.currentFrameLabel() == "stay" ) {
			_newMonster.m_bVisible = true;
			ZnUtils.playLabel( _animeMc, "out" );

			MonsterCoupleIcon _maleMonster	= _maleMonsterParam.m_monster;
			MonsterCoupleIcon _femaleMonster	= _femaleMonsterParam.m_monster;

			_maleMonsterParam.setMonster( null );
			_releaseMonster( _maleMonster );

			_femaleMonsterParam.setMonster( null );
			_releaseMonster( _femaleMonster );

			_monsterList.resetSelectMonster();

		} else if( _animeMc.currentFrameLabel() == "end" ) {
			ButtonManager.getInstance().pop();
			_animeMc.parent.removeChild( _animeMc );
			_step( PHASE_SUCCESS_MESSAGE );
		}
	}

	/// <summary>
	/// Cbs skip couple anime.
	/// </summary>
	/// <param name="button">ボタン.</param>
	/// <param name="point">点.</param>
	private void _cbSkipCoupleAnime( ButtonBase button, AsPoint point ){
		// If the stay label has not been reached (the newborn is still hidden), the animation
		// jumps there first and the control runs, so the parents are released and the newborn
		// shown. It then jumps to end and runs the control again, so the whole animation finishes
		// within this one call.
		AsSoundManager.getInstance().stopSe( 115 );

		if( ! _newMonster.m_bVisible ){
			ZnUtils.StopLabel( _animeMc, "stay" );
			_controlCoupleAnime();
		}

		ZnUtils.StopLabel( _animeMc, "end" );
		_controlCoupleAnime();
	}

	/// <summary>
	/// Animes the move monster チェックしてください.
	/// </summary>
	/// <param name="mc">Mc.</param>
	/// <param name="pos">位置.</param>
	private void _checkAnimeMoveMonster( DisplayObject mc, AsPoint pos ) {
		// Sparkles appear only when a null clip moved since the last check. Each of the KIRA_NUM
		// sparkles is placed by Interpolate.GetF at step i+1 of KIRA_NUM+1 between the old and new
		// position; with KIRA_NUM 1 that is one sparkle at step 1 of 2.
		if( mc.x != pos.x || mc.y != pos.y ) {
			for( int i = 0; i < KIRA_NUM; ++i ) {
				float x	=  Interpolate.GetF( 0, KIRA_NUM+1, pos.x, mc.x, 0.0f, i+1 );
				float y	=  Interpolate.GetF( 0, KIRA_NUM+1, pos.y, mc.y, 0.0f, i+1 );

				// Each coordinate is shifted by getRange16(0, 48) minus 24, which spreads the
				// sparkles around the interpolated point.
				x	+=  ZnRandom.globalInstance().getRange16( 0, KIRA_POS_SIZE ) - (KIRA_POS_SIZE>>1);
				y	+=  ZnRandom.globalInstance().getRange16( 0, KIRA_POS_SIZE ) - (KIRA_POS_SIZE>>1);

				MovieClip kirakiraMc = ResourceManager.getInstance().createResource( "kirakiraEffMc", getRegistFileNameArray()[0] as string );
				kirakiraMc.x = x;
				kirakiraMc.y = y;
				// Sparkle scale is 0.5 plus up to 0.2 from Random.value.
				kirakiraMc.scaleX = kirakiraMc.scaleY = 0.5f + UnityEngine.Random.value * 0.2f;
				_animeMc.addChild( kirakiraMc );
			}

			// The current position is written back into pos, so the next frame compares against
			// it.
			pos.x = mc.x;
			pos.y = mc.y;
		}
	}
	
	/// <summary>
	/// RemoveArray.
	/// </summary>
	/// <returns>The array.</returns>
	/// <param name="aMonster">モンスター像.</param>
	/// <param name="monster">モンスター.</param>
	public ArrayList _removeArray( ArrayList aMonster, MonsterIconProf monster ) {
		// Builds a new list holding every entry of aMonster whose unique id differs from
		// monster's; the input list is left unchanged.
		ArrayList aIconRet	= new ArrayList();

		foreach( MonsterIconProf old in aMonster ) {
			if( old.m_profMons.m_uniqId != monster.m_profMons.m_uniqId ) {
				aIconRet.Add( old );
			}
		}

		return aIconRet;
	}

	/// <summary>
	/// 新しい怪獣の作成.
	/// </summary>
	private void _createBornMonster() {
		// The newborn stands midway between the two circles, on the base circle's y, drawn full
		// size rather than as an icon, and stays hidden until the animation's stay label or the
		// resume step shows it. For example, circles at x 300 and 700 place it at x 500.
		MonsterCoupleIcon icon = _addMonster( _newMonsterData.m_profile );
		AsPoint pos = new AsPoint();
		pos.x = ( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).x + _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x ) / 2.0f;
		pos.y = _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).y;
		icon.m_pos = pos;
		icon.m_bIcon = false;
		icon.control();
		icon.m_bVisible = false;

		_newMonster = icon;
	}

	/// <summary>
	/// 成功開始.
	/// </summary>
	private void _stepSuccessMessage() {
	}
	/// <summary>
	/// 成功の制御.
	/// </summary>
	private void _controlSuccessMessage() {
		// 特性取得確認への移送.
		_step( PHASE_FIX_TRAIT_GET );
	}

	/// <summary>
	/// 特性取得済の.
	/// </summary>
	private void _stepTraitGet() {
		// The reveal runs only when the server reported new traits; otherwise the flow moves
		// straight to trait selection.
		if( _newMonsterData.m_aNewTrait.Count > 0 ) {
			_traitGetMc = ResourceManager.getInstance().createResource( "traitGetMc", getRegistFileNameArray()[0] as string );
			// Centered on a 1024 by 576 area, with the decide button hidden until the jingle ends.
			_traitGetMc.x = 1024 / 2f;
			_traitGetMc.y = 576 / 2f;
			_traitGetMc.getChildByName( "decideBtn" ).visible = false;
			TextControl.setIdText( _traitGetMc.getChildByTree( "decideBtn.textMc.textDt" ), _MENU_HELP5, false, true );
			
			// 特性詳細確認ボタンの作成
			_aTraitDetailBtn = new ArrayList();
			
			// The reveal clip has two slots. Slot ii shows the ii-th new trait and gets a hidden
			// details button carrying the trait id; a slot without a trait is hidden. With one new
			// trait, slot 1 shows it and slot 2 is hidden; traits beyond the second get no slot.
			for( int ii = 1; ii <= 2; ++ii ) {
				MovieClip _mc = _traitGetMc.getChildByTree( "traitMc.trait" + ii + "Mc" ) as MovieClip;
				TextField _text = _mc.getChildByName( "textDt" ) as TextField;
				
				if( _newMonsterData.m_aNewTrait.Count >= ii ) {
					int		trait = AScomp.toInt( _newMonsterData.m_aNewTrait[ ii - 1 ] );
			
					TraitParam _traitParam	= SkillManager.getInstance().getTraitParam( trait );

					TextControl.setText( _text, _traitParam.m_name, false, true );

					ButtonBase _btn = new ButtonBase( _mc.getChildByName( "DetailsBtnMc" ) );
					_btn.setId( trait );
					_btn.visible( false );
					_aTraitDetailBtn.Add( _btn );
				} else {
					_mc.visible = false;
				}
				
				
			}
			
			_prioUI.addChild( _traitGetMc );
			ZnUtils.playLabel( _traitGetMc, "in" );
			// _controlTraitGet waits for this jingle to finish before it shows the buttons.
			AsSoundManager.getInstance().playMe( 7 );

		} else {
			_step( PHASE_TRAIT_SELECT );
		}
	}
	
	/// <summary>
	/// 特性取得コントロール済.
	/// </summary>
	private void _controlTraitGet() {
		// Nothing happens while the window label plays. Once the jingle has stopped and the decide
		// button is still hidden, the clip moves to its window label (unless it is already at
		// stay), the decide and detail buttons appear, and a decide handler is added. Showing the
		// decide button keeps this block from running twice.
		if( _traitGetMc.currentFrameLabel() != "window" ) {
			if( ! AsSoundManager.getInstance().isPlayMe() && ! _traitGetMc.getChildByName( "decideBtn" ).visible ) {
				if( _traitGetMc.currentFrameLabel() != "stay" ) {
					ZnUtils.playLabel( _traitGetMc, "window" );
				}
				_traitGetMc.getChildByName( "decideBtn" ).visible = true;

				for( int i = 0; i < _aTraitDetailBtn.Count; ++i ) {
					ButtonBase _btn = _aTraitDetailBtn[ i ] as ButtonBase;
					_btn.visible( true );
				}

				// Pressing decide hides the trait list, plays out, and deletes this button and the
				// detail buttons. Clearing _aTraitDetailBtn also stops detail taps in
				// _cbMouseDown.
				ButtonManager.getInstance().addButton( new ButtonBase( _traitGetMc.getChildByName( "decideBtn" ), ( ButtonBase button, AsPoint pt ) => {
					_traitGetMc.getChildByName( "traitMc" ).visible = false;
					ZnUtils.playLabel( _traitGetMc, "out" );
					
					ButtonManager.getInstance().delButton( button, true );

					foreach( ButtonBase btn in _aTraitDetailBtn ) {
						ButtonManager.getInstance().delButton( btn, true );
					}
					_aTraitDetailBtn = null;
				} ), ButtonManager.PRIORITY_BUTTON );

			} else if( _traitGetMc.currentFrameLabel() == "end" ) {
				// At the end label the clip is removed and trait selection starts.
				_traitGetMc.parent.removeChild( _traitGetMc );
				_traitGetMc = null;
				_step( PHASE_TRAIT_SELECT );
			}
		}
	}

	/// <summary>
	/// 特性の選択の開始.
	/// </summary>
	private void _stepTraitSelect() {
		// When the newborn's max level is above the last max level the server reported, the level
		// cap clip plays at the newborn's caption and a level-up profile is built for the
		// difference. For example, a last max of 60 and a new max of 63 give a gain of 3.
		if( _coupledLastMaxLevel < _newMonster.m_profMons.m_levelMax ) {
			// The clip is created once and reused on later breeds in the same visit; release
			// removes it.
			if( _levelCapOpenMc == null ) {
				_levelCapOpenMc = ResourceManager.getInstance().createResource( "levelCapOpenMc", getRegistFileNameArray()[0] as string );
			}
			_prioUI.addChild( _levelCapOpenMc );
			_levelCapOpenMc.x = _newMonster.m_captionGlobalPos.x;
			_levelCapOpenMc.y = _newMonster.m_captionGlobalPos.y;

			ZnUtils.playLabel( _levelCapOpenMc, "in" );

			_newMonster.m_profMons.m_profLvup = ProfileMonsterLevelup.genMaxLevelUp( _newMonster.m_profMons, _newMonster.m_profMons.m_levelMax - _coupledLastMaxLevel );
		}

		// The breeding steps are over here, so news and the screen's BGM resume.
		_newsEnableController.enableNews( true );	// NEWSら
		AsSoundManager.getInstance().playBgm( 6 );

		// With no new trait and no new fixed trait there is nothing to choose. After message 1562,
		// the newborn's current non-fixed trait ids are sent unchanged, and the reply goes to
		// _cbNetTaskTraitSend as on the normal path.
		if( (_newMonsterData.m_aNewTrait.Count == 0) && (!_newMonsterData.m_bNewFixTrait) ) {
			System.Collections.ArrayList aTrait	= new System.Collections.ArrayList();
			foreach( ProfileMonsterTrait trait in _newMonster.m_profMons.m_aTrait ) {
				if( trait.m_type != ProfileMonsterTrait.TYPE_FIXED ) {
					aTrait.Add( trait.m_id );
				}
			}
			string mes = Printf.printf( MessageManager.getInstance().getMessage( 1562 ) );
			_openCharacterWindow( mes, CharaWnd.B_OK, ( CharaWnd charWnd ) => {
				// メッセージの決定を選択すると終了する
				NetMediator.getInstance().request( new NetTaskMonsterCoupleTrait(
					( NetResult res ) => {
						charWnd.close( null );
						_cbNetTaskTraitSend( res );
						
					}, _newMonster.m_profMons.m_uniqId, aTrait ) );
				
			}, false, PHASE_MONSTER_ENTRY );

		} else {
			// Otherwise the message shows how many traits are on offer, inherited plus new, capped
			// at 4; for example, 3 inherited and 2 new show 4.
			string mes = Printf.printf( MessageManager.getInstance().getMessage( 1560 ), Mathf.Min( (_newMonsterData.m_aInheritTrait.Count + _newMonsterData.m_aNewTrait.Count), 4 ) );

			_openCharacterWindow( mes, CharaWnd.B_OK, ( CharaWnd charWnd ) => {
				// メッセージの決定を選択すると終了する
				charWnd.close( null );
				
				// コールバック処理
				_traitSelect = new MonsterTraitSelect( _prioUI,
                                                       _newMonsterData.m_aInheritTrait, _newMonsterData.m_aNewTrait, _newMonsterData.m_bNewFixTrait,
                                                       _newMonster, _newMonsterData.m_profile,  _cbTraitSelectWarning );

			}, false, PHASE_MONSTER_ENTRY );
		}
	}

	/// <summary>
	/// 特性選択制御.
	/// </summary>
	private void _controlTraitSelect() {
		if( _traitSelect != null ) {
			_traitSelect.control();

			// Polled on each frame until the selector reports a choice.
			if( _traitSelect.bSelect ) {
				_step(PHASE_TRAIT_SELECT_YN);
			}
		}
	}
	
	/// <summary>
	/// 遺伝警告.
	/// </summary>
	private void _cbTraitSelectWarning() {
		// Same confirmation as _cbPreTraitSelectWarning, here deciding for the post-breed
		// selector.
		_openCharacterWindowId( 1572, CharaWnd.B_YESNO, ( CharaWnd charWnd ) => {
			// メッセージの決定を選択すると終了する
			charWnd.close( null );
			
			// コールバック処理
			_traitSelect.decide( ( _charWnd.selectedBtnId != 0 ) );
			
		}, false, PHASE_MONSTER_ENTRY );
	}

	/// <summary>
	/// 特性選択確認開始.
	/// </summary>
	private void _stepTraitSelectYn() {
		// When something was chosen, a yes/no window confirms it and _controlTraitSelectYn reads
		// the answer. With nothing chosen, an OK window appears and closing it goes to the close
		// phase.
		if( ! _traitSelect.m_bNoneSelect ){
			_openCharacterWindowId( 1561, CharaWnd.B_YESNO, _cbMessageWindowDecideTrait, false, PHASE_MONSTER_ENTRY );
		} else {
			_openCharacterWindowId( 1563, CharaWnd.B_OK, ( CharaWnd charWnd ) => {
				charWnd.close( null );
				
				_step( PHASE_TRAIT_CLOSE );

			}, false, PHASE_MONSTER_ENTRY );
		}
	}
	
	/// <summary>
	/// 特性制御YN.
	/// </summary>
	private void _controlTraitSelectYn() {
		// Button id 0 moves on to the close phase. Any other id writes _phase directly instead of
		// calling _step, so _stepTraitSelect, which would open the intro message again, is not
		// rerun, and the selector restarts in place.
		if( _charWnd.isClosed() ) {
			if( _charWnd.selectedBtnId == 0 ) {
				_step( PHASE_TRAIT_CLOSE );
				
			} else {
				_phase = PHASE_TRAIT_SELECT;
				
				_traitSelect.restart();
			}
		}
	}

	/// <summary>
	/// 特性決定ウインドウコールバック.
	/// </summary>
	/// <param name="charWnd">Char WND.</param>
	private void _cbMessageWindowDecideTrait( CharaWnd charWnd ) {
		charWnd.close( null );
	}
	
	/// <summary>
	/// 特性選択終了開始.
	/// </summary>
	private void _stepTraitOut() {
		// Starts the selector's close animation; _controlTraitOut keeps updating it until it ends.
		_traitSelect.close();
	}
	/// <summary>
	/// 特性の制御の選択.
	/// </summary>
	private void _controlTraitOut() {
		_traitSelect.control();

		// When the selector has finished closing, the non-fixed ids of the chosen traits are sent,
		// the menu window is closed and the selector released. PHASE_WAIT then idles until the
		// reply.
		if( _traitSelect.bEnd ) {
			// 特性をサーバーに送る
			System.Collections.ArrayList aTrait	= _traitSelect.getSelectTrait();
			
			// 特性の抽出
			System.Collections.ArrayList aSkillTrait	= new System.Collections.ArrayList();
			foreach( ProfileMonsterTrait trait in aTrait ) {
				if( trait.m_type != ProfileMonsterTrait.TYPE_FIXED ) {
					aSkillTrait.Add( trait.m_id );
				}
			}

			NetMediator.getInstance().request( new NetTaskMonsterCoupleTrait(
				_cbNetTaskTraitSend,
				_newMonster.m_profMons.m_uniqId, aSkillTrait ) );

			_closeWindowMenu();

			_traitSelect.release();
			_traitSelect = null;

			_step(PHASE_WAIT);
		}
	}

	/// <summary>
	/// Cbs net task trait send.
	/// </summary>
	/// <param name="res">res結果.</param>
	private void _cbNetTaskTraitSend( NetResult res ) {
		// The reply's mons table updates the newborn's profile and is checked into the user
		// profile. The status screen then opens and returns to PHASE_EXIST_STATUS when closed.
		Hashtable objSec = res.data;
		
		// 現在のスステースを更新
		_newMonster.m_profMons.setProfile( objSec["mons"] as Hashtable );

		ProfileSystem.m_profileUser.verifyMonster( new System.Collections.ArrayList(new System.Collections.Hashtable[] { objSec["mons"] as Hashtable }) );
		_startStatus( _newMonster, PHASE_EXIST_STATUS );
	}


	/// <summary>
	/// 親特性の取得.
	/// </summary>
	private void _stepFixTraitGet() {
		// Shown only when the server reported a new fixed trait; otherwise the normal trait reveal
		// follows.
		if( _newMonsterData.m_bNewFixTrait ) {
			_traitGetMc = ResourceManager.getInstance().createResource( "abilityOpenMc", getRegistFileNameArray()[0] as string );
			_traitGetMc.x = 1024 / 2f;
			_traitGetMc.y = 576 / 2f;
			_traitGetMc.getChildByName( "decideBtn" ).visible = false;
			TextControl.setIdText( _traitGetMc.getChildByTree( "decideBtn.textMc.textDt" ), _MENU_HELP5, false, true );
			
			// Both slots start hidden, and only slot 1 is used, for the first fixed trait in the
			// newborn's profile.
			MovieClip _mc = _traitGetMc.getChildByTree( "traitMc.trait1Mc" ) as MovieClip;
			_mc.visible = false;
			MovieClip _mc2 = _traitGetMc.getChildByTree( "traitMc.trait2Mc" ) as MovieClip;
			_mc2.visible = false;
			TextField _text = _mc.getChildByName( "textDt" ) as TextField;

			// The id stays -1 if no fixed trait is found. If getTraitParam returns null, the slot
			// stays hidden and no details button is made, so the button list stays empty.
			int	trait = -1;
			foreach( ProfileMonsterTrait pro in _newMonsterData.m_profile.m_aTrait ) {
				if( pro.m_type == ProfileMonsterTrait.TYPE_FIXED ) {
					trait = pro.m_id;
					break;
				}
			}
			
			// 特性詳細確認ボタンの作成
			_aTraitDetailBtn = new ArrayList();
			
			TraitParam _traitParam	=  SkillManager.getInstance().getTraitParam( trait );

			if( _traitParam != null ) {
				_mc.visible = true;
				TextControl.setText( _text, _traitParam.m_name, false, true );

				ButtonBase _btn = new ButtonBase( _mc.getChildByName( "DetailsBtnMc" ) );
				_btn.setId( trait );
				_btn.visible( false );
				_aTraitDetailBtn.Add( _btn );
			}

			_prioUI.addChild( _traitGetMc );
			ZnUtils.playLabel( _traitGetMc, "in" );
			// _controlFixTraitGet waits for this jingle to finish before it shows the buttons.
			AsSoundManager.getInstance().playMe( 8 );

		} else {
			_step( PHASE_TRAIT_GET );
		}
	}
	
	/// <summary>
	/// 親特性取得制御.
	/// </summary>
	private void _controlFixTraitGet() {
		// Same reveal pattern as _controlTraitGet, but it ends in PHASE_TRAIT_GET, so a new fixed
		// trait is shown before the other new traits.
		if( _traitGetMc.currentFrameLabel() != "window" ) {
			if( ! AsSoundManager.getInstance().isPlayMe() && ! _traitGetMc.getChildByName( "decideBtn" ).visible ) {
				if( _traitGetMc.currentFrameLabel() != "stay" ) {
					ZnUtils.playLabel( _traitGetMc, "window" );
				}
				_traitGetMc.getChildByName( "decideBtn" ).visible = true;

				for( int i = 0; i < _aTraitDetailBtn.Count; ++i ) {
					ButtonBase _btn = _aTraitDetailBtn[ i ] as ButtonBase;
					_btn.visible( true );
				}


				ButtonManager.getInstance().addButton( new ButtonBase( _traitGetMc.getChildByName( "decideBtn" ), ( ButtonBase button, AsPoint pt ) => {
					_traitGetMc.getChildByName( "traitMc" ).visible = false;
					ZnUtils.playLabel( _traitGetMc, "out" );
					
					ButtonManager.getInstance().delButton( button, true );

					foreach( ButtonBase btn in _aTraitDetailBtn ) {
						ButtonManager.getInstance().delButton( btn, true );
					}
					_aTraitDetailBtn = null;
				} ), ButtonManager.PRIORITY_BUTTON );
				
			} else if( _traitGetMc.currentFrameLabel() == "end" ) {
				_traitGetMc.parent.removeChild( _traitGetMc );
				_traitGetMc = null;
				
				_step( PHASE_TRAIT_GET );
			}
		}
	}
	
	/// <summary>
	/// 続けて怪獣のステータス開始.
	/// </summary>
	public void _stepExistStatus() {
	}
	
	/// <summary>
	/// 続けて怪獣のステータス制御.
	/// </summary>
	public void _controlExistStatus() {
		// A one-frame pass-through to equipment removal.
		_step( PHASE_EQUIP_REMOVE );
	}

	/// <summary>
	/// 装備外し、開始.
	/// </summary>
	public void _stepEquipRemove() {
		// With no equipment to return, the title check comes next. Otherwise EquipRemoveList runs,
		// updated by control, until its m_bEnd is set.
		if( _aEquipRemoveId.Count == 0 ) {
			_step( PHASE_NEW_TITLE );
			
		} else {
			_equipRemoveList = new EquipRemoveList( this, _aEquipRemoveId.ToArray() );
		}
	}
	/// <summary>
	/// 装備外し型.
	/// </summary>
	public void _controlEquipRemove() {
		if( _equipRemoveList != null && _equipRemoveList.m_bEnd ) {
			_equipRemoveList.release();
			_equipRemoveList = null;

			// The queue is cleared so that the next breed in the same visit starts empty.
			_aEquipRemoveId.Clear();
			_step( PHASE_NEW_TITLE );
		}
	}

	/// <summary>
	/// 続けて退場開始.
	/// </summary>
	private void _stepExistExit() {
		// The newborn walks, flipped, from the midpoint between the circles toward the female-side
		// circle.
		_startX = ( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).x + _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x ) / 2.0f;
		_targetX = _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x;

		_newMonster.m_bFlipX = true;
		_newMonster.setMotion( MonsterCommon.LABEL_WALK, false, false );
		_count = 0;
	}

	/// <summary>
	/// 続けて退場の制御.
	/// </summary>
	private void _controlExistExit() {
		if( _newMonster != null ) {
			_newMonster.control();
			_count += ASutil.GetProgressFrame();

			// While walking and while its x is above _targetX, it is moved by interpolation over
			// EXIT_FRAME frames. Once at or past the target, its level-up data is cleared and it
			// is released, then rebuilt as a normal icon on that circle in the female slot so it
			// can be bred again.
			if( _newMonster.m_motionLabel == MonsterCommon.LABEL_WALK ) {
				if( _newMonster.m_posX > _targetX ) {
					_newMonster.m_posX = Interpolate.GetF( 0, EXIT_FRAME, _startX, _targetX, ( _targetX / EXIT_MOVE ), _count );
				}

				if( _newMonster.m_posX <= _targetX ) {
					_newMonster.m_profMons.m_profLvup = null;

					_newMonster.release();
					_newMonster = null;

					// もう一度作りやがれ
					MonsterCoupleIcon addMons = _addMonster( _newMonsterData.m_profile );
					addMons.m_pos = new AsPoint( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x, _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).y );
					_femaleMonsterParam.setMonster( addMons );
					_femaleMonsterParam.visibleInfo( true );

					_step( PHASE_EXIST );
				}
			}
		}
	}

	/// <summary>
	/// 続けて怪獣の帰り開始.
	/// </summary>
	private void _stepExist() {
		// The grand menu is usable again once the newborn is back.
		ProcessMain.getInstance().m_grandmenu.enable( true );
		
		_monsterList.resetSelectMonster();
		// The list is refreshed from the user profile, so it drops the parents and shows the
		// newborn.
		_monsterList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
		_monsterList.updateMonsterNum();

		_count = 0;
		// The zoom starts from the background's current scale.
		_inScale = _baseMc.getChildByName( "bgTopMc" ).scaleX;
	}

	/// <summary>
	/// 続けて怪獣の帰り制御.
	/// </summary>
	private void _controlExist() {
		_count += ASutil.GetProgressFrame();

		// On each frame the background's distance from the stage center is halved: 200 right of
		// center becomes 100, then 50. Meanwhile its scale is interpolated from _inScale back to
		// _outScale, the scale saved in _setup, over ZOOM_OUT_FRAME frames.
		_baseMc.getChildByName( "bgTopMc" ).x = ( _baseMc.getChildByName( "bgTopMc" ).x - Config.DEFAULT_STAGE_W/2 ) / 2 + Config.DEFAULT_STAGE_W/2;
		if( _inScale != _outScale ) {
			DisplayObject _mc = _baseMc.getChildByName( "bgTopMc" );
			float _s	= Interpolate.GetF( 0, ZOOM_OUT_FRAME, _inScale, _outScale, ( _outScale - 1.0f ) / 4, _count );
			_baseMc.getChildByName( "bgTopMc" ).scaleY = _s;
			_mc.scaleX	= _s;
		}

		// After the zoom, selection resumes through PHASE_LIST_IN, which reopens the menu.
		if( _count >= ZOOM_OUT_FRAME ) {
			_backButton.enable( true );

			_nextPhase = PHASE_SELECT_START;
			_step( PHASE_LIST_IN );
		}
	}
	
	/// <summary>
	/// 始める_銅鑼.
	/// </summary>
	private void _stepEndScript() {
		// DO NOTHING
	}
	/// <summary>
	/// 始める_銅鑼.
	/// </summary>
	private void _controlEndScript() {
		// END
		_step( PHASE_OUT );
	}
	
	/// <summary>
	/// 終了開始.
	/// </summary>
	private void _stepOut() {
		// The wipe is centered on the back button: its top-left global point plus half its width
		// and height.
		AsPoint pt = new AsPoint( _backButton.getMc().localToGlobal( new Vector2() ) );
		pt.x += _backButton.getMc().width / 2;
		pt.y += _backButton.getMc().height/ 2;
		ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME, pt );

		// The BGM fades out alongside the wipe.
		AsSoundManager.getInstance().fadeOutBgm( 21 );
	}

	/// <summary>
	/// 制御.
	/// </summary>
	private void _controlOut() {
		// When the wipe stops, PHASE_EXIT makes control return false.
		if( ProcessMain.getInstance().isWipeStop() ) {
			_step(PHASE_EXIT);
		}
	}
	
	/// <summary>
	/// リスト開始.
	/// </summary>
	private void _stepListIn() {
		// The menu window is created only if it is closed. Control then steps to _nextPhase on the
		// next frame, so every caller must set _nextPhase before stepping here.
		_count	= 0;

		_openWindowMenu();
	}
	
	/// <summary>
	/// リストコントロール.
	/// </summary>
	private void _controlListIn() {
		_step( _nextPhase );
	}
	
	/// <summary>
	/// リスト退出アウト.
	/// </summary>
	private void _stepListOut() {
		// Like PHASE_LIST_IN, this phase only waits one frame before control steps to _nextPhase.
		_count	= 0;
	}
	
	/// <summary>
	/// リストの制御アウト.
	/// </summary>
	private void _controlListOut() {
		// Uses whatever _nextPhase the caller set before entering PHASE_LIST_OUT.
		_step( _nextPhase );
	}
	
	/// <summary>
	/// ステータス開始.
	/// </summary>
	private void _stepStatus() {
		// Buttons are pushed while the status window is open and popped again in _cbStatusExit.
		ButtonManager.getInstance().push();

		_statusWindow = new MonsterStatusWindow( this );
		_statusWindow.open( _statusMonster.m_profMons, false, true, false, false, null, false, false, true );

		// Closing the window raises this event, which ends the status phase.
		_statusWindow.addEventListener( "APPEVENT_WND_END_CLOSE", _cbStatusExit );

		AsSoundManager.getInstance().resumeBgm( 6 );
	}
	
	// 制御
	private void _controlStatus() {
		// The status window handles its own input until it closes.
		_statusWindow.control();
	}

	/// <summary>
	/// ステータス開始.
	/// </summary>
	/// <param name="monster">モンスター.</param>
	/// <param name="nextPhase">次フェーズ.</param>
	private void _startStatus( MonsterIconProf monster, int nextPhase ) {
		// Stores the monster and the phase to return to; the window's close event leads to
		// _cbStatusExit, which steps to that phase.
		_statusMonster = monster;
		_nextPhase = nextPhase;

		_step( PHASE_STATUS );
	}


	/// <summary>
	/// ステータス終了コールバック.
	/// </summary>
	/// <param name="cevent">イベント.</param>
	private void _cbStatusExit( CEvent cevent ) {
		// Restores the buttons, releases the window and returns to the stored phase.
		ButtonManager.getInstance().pop();

		_statusMonster = null;

		_statusWindow.release();
		_statusWindow = null;
		
		_step( _nextPhase );
	}
	/// <summary>
	/// 再開するローディング.
	/// </summary>
	private void _stepResumeLoading() {
		// リソースロード
		_newMonsterData = new MonsterCoupleDecideData( _resumeObject, null, null );					// 遺伝はなし
		// Resume data is built from the saved server table with null parent data, and the
		// newborn's swf is loaded.
		ResourceManager.getInstance().load( MonsterCommon.getMonsterSwfPathBySpeciesId( _newMonsterData.m_profile.m_speciesId ), null );
	}
	/// <summary>
	/// リスームローディングコントロールする.
	/// </summary>
	private void _controlResumeLoading() {
		if( ResourceManager.getInstance().isLoaded() ) {
			_step( PHASE_RESUME );
		}
	}

	/// <summary>
	/// 再開開始.
	/// </summary>
	private void _stepResume() {
		// The grand menu and the select button stay off while the resumed newborn goes through the
		// trait steps.
		ProcessMain.getInstance().m_grandmenu.enable( false );

		_enableSelectButton( false );

		// The newborn is shown at once, since there is no breeding animation on this path.
		_createBornMonster();
		_newMonster.m_bVisible = true;

		// The title is stopped at stay so that its intro does not play.
		ZnUtils.StopLabel( _titleMc, "stay" );

		AsSoundManager.getInstance().playBgm( 6 );
		ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );

		// The resume type is reset so that later visits take the normal path.
		ProfileSystem.getInstance().m_resumeType = 0;
	}

	/// <summary>
	/// 再開制御.
	/// </summary>
	private void _controlResume() {
		if( ProcessMain.getInstance().isWipeStop() ) {
			// Joins the normal post-breed flow at the success phase, which leads to the fixed
			// trait check.
			_step(PHASE_SUCCESS_MESSAGE);
		}
	}
	
	/// <summary>
	/// イベントの開始.
	/// </summary>
	private void _stepEventScript() {
		// DO NOTHING
	}
	
	/// <summary>
	/// イベント制御.
	/// </summary>
	private void _controlEventScript() {
		// Polled on each frame until the script manager reports shutdown.
		if( EventScriptManager.getInstance().isShutdown() ) {
			_exitEventScript();
		}
	}
	
	/// <summary>
	/// イベントの終了.
	/// </summary>
	private void _exitEventScript() {
		_restartMenu();
	}
	
	/// <summary>
	/// イベント初期化.
	/// </summary>
	protected override void _initEvent() {
		base._initEvent();
		// The handler for this external command is registered here and unregistered in
		// _releaseEvent.
		EventScriptManager.getInstance().registerExternalCommandCallBack( ScriptCommand.CMD_FMRETURNAREAMAP, _cbReturnAreaMap );
	}
	
	/// <summary>
	/// イベント解放.
	/// </summary>
	protected override void _releaseEvent() {
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( ScriptCommand.CMD_FMRETURNAREAMAP );
		base._releaseEvent();
	}

	/// <summary>
	/// エリアマップへ戻るコールバック.
	/// </summary>
	/// <param name="aParam">Aパラム.</param>
	private EventScriptReturnObject _cbReturnAreaMap( ArrayList aParam ) {
		EventScriptReturnObject ret = null;
		
		return ret;
	}

	/// <summary>
	/// 新しい称号開始.
	/// </summary>
	protected void _stepNewTitle() {
		// Opens the new title display; _controlNewTitle waits for it to end.
		PlayerProfileManager.getInstance().openNewTitle( this, null );
	}

	/// <summary>
	/// 新しい称号制御.
	/// </summary>
	protected void _controlNewTitle() {
		// When the title display ends, the newborn walks out.
		if( PlayerProfileManager.getInstance().newTitleEnd() ) {
			_step( PHASE_EXIST_EXIT ); // 退場
		}
	}
	
	/// <summary>
	/// 次のプロセスID.
	/// </summary>
	public override int m_nextProcessId {
		get {
			// Holds the id _exitOut stored, which is the back button's return process.
			return _nextProcessId;
		}
	}


	/// <summary>
	/// 設定.
	/// </summary>
	private void _setup() {
		// The three sprites set the draw order. _prioMonster is placed inside the background's
		// monster clip, while _prioUI and _prioMes are added after _baseMc and _titleMc, so UI and
		// messages sit above the screen and the title.
		_prioMonster = new Sprite();
		_prioUI = new Sprite();
		_prioMes = new Sprite();
		
		// 基礎ムービークリップ
		_baseMc	= ResourceManager.getInstance().createResource( "SynthesizeMc", getRegistFileNameArray()[0] as string );
		addChild( _baseMc );
		
		// タイトルムービークリップ
		_titleMc	= ResourceManager.getInstance().createResource( "titlePartsMc", getRegistFileNameArray()[0] as string );
		TextControl.setIdText( _titleMc.getChildByTree( "titleBarMc.titleMc.textDt" ), 1481 );
		// The preview panel starts at its end label, so the first hide request from _executeInfo
		// is skipped and its first show plays from hidden.
		ZnUtils.StopLabel( _titleMc.getChildByName( "haigouMonsTopMc" ), "end" );
		
		// 戻るボタンの設定
		_backButton = new ButtonBase( _titleMc.getChildByTree( "titleBarMc.backBtn" ), _cbBack, null, null, null );
		// The back button is registered but stays disabled until _stepMenu.
		ButtonManager.getInstance().addButton( _backButton, ButtonManager.PRIORITY_BUTTON );
		_backButton.enable( false );
		TextControl.setIdText( _titleMc.getChildByTree( "titleBarMc.backBtn.textMc.textDt" ), 3 );

		addChild( _titleMc );

		addChild( _prioUI );
		addChild( _prioMes );

		// 怪獣の優先度.
		DisplayObjectContainer baseMonsterMc = _baseMc.getChildByTree("bgTopMc.monsterMc") as DisplayObjectContainer;
		baseMonsterMc.addChild( _prioMonster );
		
		// デバイスステータス視覚化
		ProcessMain.getInstance().visibleDeviceStatus( true );
		ProcessMain.getInstance().m_grandmenu.visible( true, null );
		ProcessMain.getInstance().m_grandmenu.enable( false );


		// The width is fixed to 1024 and the y scale matched to x so that the background keeps its
		// proportions. This scale is saved as _outScale, the scale _controlExist zooms back to.
		_baseMc.getChildByName( "bgTopMc" ).width = 1024f;

		float _s = _baseMc.getChildByName( "bgTopMc" ).scaleX;
		_baseMc.getChildByName( "bgTopMc" ).scaleY = _s;
		_outScale = _s;

		{	// テロップのマスク設定.
			// The telop's starting x is saved as the base for its scrolling, and the telop is
			// masked by the maskMonster clip.
			MovieClip _mc = _baseMc.getChildByName( "baybayTextMc" ) as MovieClip;
			_telopWarningOrgPos = _mc.x;
			MovieClip _maskMc = _baseMc.getChildByName( "maskMonster" ) as MovieClip;
			_mc.setMask( _maskMc );
		}

		// 選択ボタンの設定.
		_selectButton = new ButtonBase( _baseMc.getChildByName( "setMonsterBtn" ), _cbSelect, null, null, null );
		ButtonManager.getInstance().addButton( _selectButton, ButtonManager.PRIORITY_BUTTON );
		_selectButton.enable( false );
		_selectButton.visible(false);
		TextControl.setIdText( _selectButton.getMc().getChildByTree( "textMc.textDt" ), 1480 );

		// 配合確認ボタンの設定
		_decideButton = new ButtonBase( _baseMc.getChildByName( "fixBtn" ), _cbDecideGo, null, null, null );
		_decideButton.visible( false );

		// 合成のキャラクター表示ウインドウ.
		_charWnd = new CharaWnd(0,745);
		_charWnd.changeCharacter(PHASE_MONSTER_ENTRY);
		_charWnd.changeWindow(0);
		AsPoint charPos	= new AsPoint( CharaWnd.LARGE_R_CENTER_W, 568.0f );
		_charWnd.setParentAndPos( _prioMes, charPos );

		// 怪獣パラメータ
		_femaleMonsterParam = new MonsterCoupleParam(
			_baseMc.getChildByName( "addMonsterMc" ),
			_baseMc.getChildByName( "bgTopMc" ).getChildByName( "addCircleMc" ) );
		// The female slot uses the add clip and circle and the male slot the base ones; only the
		// male side is reversed.
		_femaleMonsterParam.m_bReverse = false;

		_maleMonsterParam = new MonsterCoupleParam(
			_baseMc.getChildByName( "baseMonsterMc" ),
			_baseMc.getChildByName( "bgTopMc" ).getChildByName( "baseCircleMc" ) );
		_maleMonsterParam.m_bReverse = true;

		// 怪獣リスト.
		_monsterList = new MonsterCoupleSelectWindow( _titleMc.getChildByTree( "titleBarMc.monsListNull" ) as DisplayObjectContainer );
		// The list starts filled from the user profile; _stepExist and the walk-out skip refill it
		// after each breed.
		_monsterList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
		_monsterList.updateMonsterNum();

		_monsterMenu = new MonsterShortCutMenu();

		//--------------------------
		_mainmenuLayer	= new Sprite();
		(_baseMc.getChildByName("menuMc") as DisplayObjectContainer).addChild( _mainmenuLayer );

		// The telop text id starts at 1503, the same id _updateTelopText uses while a slot is
		// empty.
		_telopMessageId	= 1503;

		// The Android back key is bound to the same back button.
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( _backButton );
	}
	
	/// <summary>
	/// 怪獣の追加.
	/// </summary>
	/// <returns>プロフ.</returns>
	/// <param name="profile">プロフ.</param>
	protected MonsterCoupleIcon _addMonster( ProfileMonster profile ) {
		// Every icon on this screen is made here: idle motion, parented to _prioMonster so it
		// moves and scales with the background, and icon mode at size MONSTER_LIST_POS_Y (100).
		MonsterCoupleIcon _monster = new MonsterCoupleIcon( profile );
		_monster.setMotion( "stay", false, false );
		_monster.setParent( _prioMonster );
		_monster.m_landingMotion = "stay";
		
		_monster.m_bExtraTitleIcon = true;
		_monster.m_bIcon = true;
		_monster.m_iconSize = MONSTER_LIST_POS_Y;
		
		return _monster;
	}
	
	/// <summary>
	/// 怪獣の解放.
	/// </summary>
	/// <param name="icon">アイコン.</param>
	private void _releaseMonster( MonsterCoupleIcon icon ) {
		// The swf path is read from the icon's profile before release, and the species swf is
		// unloaded afterwards.
		string path = MonsterCommon.getMonsterSwfPathBySpeciesId( icon.m_profMons.m_speciesId );

		icon.release();

		ResourceManager.getInstance().unload( path );
	}


	/// <summary>
	/// 怪獣メニュー.
	/// </summary>
	private void _openWindowMenu() {
		// Reused if it is already open, so entering PHASE_LIST_IN repeatedly does not stack menus.
		if( _menuWindow == null ) {
			_menuWindow = new MonsterCoupleMenu( _mainmenuLayer, _backButton, _charWnd, _cbSubStart );
		}
	}

	/// <summary>
	/// 怪獣メニュー・全体.
	/// </summary>
	private void _closeWindowMenu() {
		if( _menuWindow != null ) {
			_menuWindow.release();
			_menuWindow = null;
		}
	}

	/// <summary>
	/// サブメニュー開始コールバック.
	/// </summary>
	/// <param name="bEnable">サブメニューを開く場合は <c>true</c>.</param>
	private void _cbSubStart( bool bEnable ) {
		// Opening a submenu hides the preview, the select button and the telop; closing it
		// restores them.
		_executeInfo( ! bEnable );

		_enableSelectButton( !bEnable );
		_selectButton.visible( ! bEnable );

		_visibleTelopWarning( ! bEnable );
	}
	
	private void _menuReturn() {
		// Closes the menu, hides the selection UI and goes to PHASE_MONSTER_EXIT, which empties
		// both slots and reopens the menu.
		_closeWindowMenu();

		_executeInfo( false );
		
		_enableSelectButton( false );
		_selectButton.visible(false);

		_visibleTelopWarning( false );
		
		_step( PHASE_MONSTER_EXIT );
	}

	/// <summary>
	/// 終了.
	/// </summary>
	/// <param name="processId">プロセスID.</param>
	private void _exitOut( int processId ) {
		// Level-up data of all monsters is cleared before leaving, and the next process id is
		// stored for m_nextProcessId; PHASE_END_SCRIPT then moves on to the wipe-out.
		ProcessMain.getInstance().m_grandmenu.enable( false );

		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();
		
		// 次のプロセスを判別
		_nextProcessId = processId;
		
		_step( PHASE_END_SCRIPT ); // 退出
	}

	/// <summary>
	/// ウインドウ追加.
	/// </summary>
	/// <param name="mesId">メッセージID.</param>
	/// <param name="btnType">ボタンタイプ.</param>
	/// <param name="_cbFunc">コールバック.</param>
	/// <param name="bKeyWait">Is key wait.</param>
	/// <param name="charId">キャラID.</param>
	private void _openCharacterWindowId( int mesId, int btnType, ZnCallback.CharWndCallback _cbFunc, bool bKeyWait = false, int charId = PHASE_MONSTER_ENTRY ) {
		// Looks up the message text by id and passes everything else through.
		_openCharacterWindow( MessageManager.getInstance().getMessage( mesId ), btnType, _cbFunc, bKeyWait, charId );
	}
	
	/// <summary>
	/// ウインドウ追加.
	/// </summary>
	/// <param name="mes">メッセージ.</param>
	/// <param name="btnType">ボタンタイプ.</param>
	/// <param name="_cbFunc">コールバック.</param>
	/// <param name="bKeyWait">Is key wait.</param>
	/// <param name="charId">キャラID.</param>
	private void _openCharacterWindow( string mes, int btnType, ZnCallback.CharWndCallback _cbFunc, bool bKeyWait = false, int charId = PHASE_MONSTER_ENTRY ) {
		
		// Character, window type and position are reset for every message, so an earlier call with
		// another charId does not carry over.
		_charWnd.changeCharacter(charId);
		_charWnd.changeWindow(0);
		AsPoint charPos	= new AsPoint( CharaWnd.LARGE_R_CENTER_W, 568.0f );
		_charWnd.setParentAndPos( _prioMes, charPos );
		
		// The message is split on MessageDefine.SPLIT_STRING and the parts are passed as a list.
		ArrayList messages = AScomp.split( mes, MessageDefine.SPLIT_STRING );
		
		_charWnd.setMessage( messages, btnType, _cbFunc, bKeyWait );
	}

	/// <summary>
	/// 部品のスケールの変更.
	/// </summary>
	private void _updateScalePosition() {
		if( _baseMc != null ) {
			// Converts each circle's origin to _baseMc coordinates through global space and places
			// the matching slot clip there, so the slot info sits over its circle at any
			// background scale.
			AsPoint pti = new AsPoint( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).localToGlobal( new AsPoint().v ) );
			pti = new AsPoint( _baseMc.globalToLocal( pti.v ) );
			_baseMc.getChildByName( "baseMonsterMc" ).x = pti.x;
			_baseMc.getChildByName( "baseMonsterMc" ).y = pti.y;

			pti = new AsPoint( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).localToGlobal( new AsPoint().v ) );
			pti = new AsPoint( _baseMc.globalToLocal( pti.v ) );
			_baseMc.getChildByName( "addMonsterMc" ).x = pti.x;
			_baseMc.getChildByName( "addMonsterMc" ).y = pti.y;
		}
	}

	/// <summary>
	/// テロップの表示切替.
	/// </summary>
	/// <param name="bVisible">表示する場合は <c>true</c>.</param>
	private void _visibleTelopWarning( bool bVisible ) {
		// Acts only on a change. Each switch resets the scroll and picks the text. Showing sets
		// the count to TELOP_TIME + TELOP_WAIT (450) and alpha 0, at x _telopWarningOrgPos - 650,
		// so the first pass fades in there and then scrolls on.
		if( _bTelopWarning != bVisible ) {
			_baseMc.getChildByName( "baybayTextMc" ).visible = bVisible;

			_bTelopWarning = bVisible;
			_telopWarningPos = _telopWarningOrgPos - 650f;
			_telopCount = 0;

			_updateTelopText();

			if( bVisible ) {
				_telopCount = TELOP_TIME + TELOP_WAIT;
				_telopAlpha = 0;
				_baseMc.getChildByName( "baybayTextMc" ).alpha = 0.0f;
				_baseMc.getChildByName( "baybayTextMc" ).x = _telopWarningPos;
			}
		}
	}
	
	/// <summary>
	/// テロップ制御.
	/// </summary>
	private void _controlTelopWarning() {
		// Alpha rises by one per call up to 25, and the opacity is full from 10. After that the
		// count grows by the frames that have passed. Above 450 the text moves from
		// _telopWarningPos toward a point 1000 further left on a 450-to-900 scale, and past 750
		// the text is refreshed and the count reset to 0. From 0 to 450 it moves from its original
		// x toward _telopWarningPos on a 0-to-300 scale.
		if( _bTelopWarning ) {
			if( _telopAlpha < 25 ) {
				_telopAlpha++;
				_baseMc.getChildByName( "baybayTextMc" ).alpha = Mathf.Min( 1f, _telopAlpha/10.0f );

			} else {
				_telopCount += ASutil.GetProgressFrame();
				if( _telopCount > TELOP_TIME + TELOP_WAIT ) {
					_baseMc.getChildByName( "baybayTextMc" ).x	= Interpolate.GetF( TELOP_TIME + TELOP_WAIT, TELOP_TIME*2 + TELOP_TIME, _telopWarningPos, _telopWarningPos-1000.0f, 0.0f, _telopCount );

					if( _telopCount > TELOP_TIME * 2 + TELOP_WAIT ) {
						_updateTelopText();
						_telopCount = 0;
					}

				} else {
					_baseMc.getChildByName( "baybayTextMc" ).x = Interpolate.GetF( 0, TELOP_TIME, _telopWarningOrgPos, _telopWarningPos, 0.0f, _telopCount );
				}
			}
		}
	}

	/// <summary>
	/// テロップテキストの更新.
	/// </summary>
	private void _updateTelopText() {
		// Text id 1504 while both slots are filled, and 1503 otherwise.
		if( _femaleMonsterParam.m_monster != null && _maleMonsterParam.m_monster != null ) {
			_telopMessageId	= 1504;
		} else {
			_telopMessageId	= 1503;
		}
		string mes = MessageManager.getInstance().getMessage( _telopMessageId );

		TextControl.setText( _baseMc.getChildByTree( "baybayTextMc.textDt" ), mes, false, true );
	}
	
	/// <summary>
	/// 配合情報の表示.
	/// </summary>
	private void _executeInfo( bool bEnable = true ) {
		// The preview shows only when enabled and when both slots are set; _newLevel becomes the
		// higher parent level and is later sent with the couple request.
		if( bEnable && _isMonsterSelected() ) {
			MonsterCoupleIcon female = _femaleMonsterParam.m_monster;
			MonsterCoupleIcon male = _maleMonsterParam.m_monster;

			_newLevel		= ZnUtils.max( female.m_profMons.m_level, male.m_profMons.m_level );

			bool bMaxLevelUp= MonsterCoupleProcess.testMaxLevelUp( female.m_profMons, male.m_profMons );

			// The cost starts from the default cost of the monster in `female` and subtracts both
			// parents' reductions from their species defaults. For example, with defaults 100 and
			// 80 and current costs 90 and 70, the result is 100 - (10 + 10) = 80.
			int cost = female.m_profMons.m_profSpecies.m_defaultCost
				- (female.m_profMons.m_profSpecies.m_defaultCost - female.m_profMons.m_cost
					+ (male.m_profMons.m_profSpecies.m_defaultCost - male.m_profMons.m_cost) );
			// The shown profile is the higher-rank parent (the male on a tie), and rank is read
			// from it before the overrides. An egg female or an m_bSlarin male shows the male;
			// otherwise an egg male or an m_bSlarin female shows the female. For example, female
			// rank 3 and male rank 2 give rank 3 even if the flags then show the male.
			ProfileMonster	basyo	= ( female.m_profMons.m_rank > male.m_profMons.m_rank ) ? female.m_profMons : male.m_profMons;
			int rank = basyo.m_rank;

			if( female.m_profMons.m_bEggMons || male.m_profMons.m_bSlarin ) {
				basyo	= male.m_profMons;
			} else if( male.m_profMons.m_bEggMons || female.m_profMons.m_bSlarin ) {
				basyo	= female.m_profMons;
			}

			// The panel plays in on every call with both parents set.
			ZnUtils.playLabel( _titleMc.getChildByName( "haigouMonsTopMc" ), "in" );
			_setMonsterCoupleInfo( basyo, cost, rank, _newLevel, bMaxLevelUp );

		} else {
			// Hiding plays out only if the panel is not already at end or out, so repeated calls
			// do not restart it.
			if( _titleMc.getChildByName( "haigouMonsTopMc" ).currentFrameLabel() != "end" && _titleMc.getChildByName( "haigouMonsTopMc" ).currentFrameLabel() != "out" ) {
				ZnUtils.playLabel( _titleMc.getChildByName( "haigouMonsTopMc" ), "out" );
			}
			_decideButton.visible( false );
		}
	}
	
	/// <summary>
	/// 配合情報の設定.
	/// </summary>
	/// <param name="profile">プロフ.</param>
	/// <param name="cost">費用.</param>
	/// <param name="rank">ランク.</param>
	/// <param name="level">レベル.</param>
	/// <param name="bMaxLevelUp">上限レベルが上がるか.</param>
	private void _setMonsterCoupleInfo( ProfileMonster profile, int cost, int rank, int level, bool bMaxLevelUp ) {
		// Fills the preview panel. The rank clip stops on frame rank + 1, so rank 0 uses frame 1.
		MovieClip _infoMc = _titleMc.getChildByTree( "haigouMonsTopMc.haigouMonsMc.infoMc" ) as MovieClip;

		// 上限レベルが上がる場合は表示する
		_titleMc.getChildByTree( "haigouMonsTopMc.haigouMonsMc.levelCapTextMc" ).visible = bMaxLevelUp;

		// Title text 1545 for an m_bSlarin profile and 1544 otherwise. The name is the nickname in
		// the first case and the species name in the second, and the level is formatted with
		// ZnUtils.int2zen.
		TextControl.setIdText( _titleMc.getChildByTree( "haigouMonsTopMc.haigouMonsMc.titleDt" ), (profile.m_bSlarin ? 1545 : 1544 ) );

		// ▼ 名前を発表する.
		string name = ( profile.m_bSlarin ? profile.m_nick : profile.m_profSpecies.m_name );
		string mes = Printf.printf( MessageManager.getInstance().getMessage( 1542 ), name, ZnUtils.int2zen( level ) );
		TextControl.setText( _infoMc.getChildByTree( "nameMc.nameDt" ), mes, false, true );

		// ランクの表示
		ZnUtils.StopLabel( _infoMc.getChildByTree( "rankMc.baseMc" ), rank + 1 );

		// ランクと名前を中央に配置
		float basePosX = _infoMc.getChildByName( "rectMc" ).x + (_infoMc.getChildByName( "rectMc" ).width - _infoMc.getChildByName( "rankMc" ).width - _infoMc.getChildByName( "nameMc" ).getChildByName( "nameDt_trc" ).width ) / 2;
		// Centers rank and name together in rectMc. With rect x 100, width 400, rank width 40 and
		// name width 200: basePosX = 100 + (400 - 40 - 200) / 2 = 180, the rank is placed by its
		// center at 180 + 20 = 200, and the name at 220.
		_infoMc.getChildByName( "rankMc" ).x = basePosX + _infoMc.getChildByName( "rankMc" ).width / 2;
		_infoMc.getChildByName( "nameMc" ).x = basePosX + _infoMc.getChildByName( "rankMc" ).width;
	}
	
	/// <summary>
	/// 怪獣が選択されているか.
	/// </summary>
	/// <returns><c>true</c>, if monster was selected, <c>false</c> otherwise.</returns>
	private bool _isMonsterSelected() {
		// Both slots must hold a monster.
		if( _maleMonsterParam.m_monster == null || _femaleMonsterParam.m_monster == null ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// マウスダウン.
	/// </summary>
	/// <param name="cevent">イベント.</param>
	private bool _cbMouseDown( CEvent cevent ){
		// Returning true consumes the press.
		AsPoint point = InputManager.getInstance().getPoint();

		// During selection with the shortcut menu on, a press on a parent icon or its circle opens
		// the shortcut menu and stores that parent in _dispMonster for the status choice. The
		// female side is tested first, and a circle counts only while its slot holds a monster.
		if( _phase == PHASE_SELECT_BASE && _bEnableMonsterMenu ) {
			if( _femaleMonsterParam.m_monster != null ) {
				MovieClip tempMc = _femaleMonsterParam.m_monster.getMc();
				if( AScomp.hitTestPoint( tempMc, point.x, point.y ) ) {
					_monsterMenu.open( ProcessMain.getInstance().getPriority( ProcessMain.WND_NUM_MONS_COUPLE ), ( int select ) => {
						_cbMonsterMenu( select );
					}, true );
					
					_dispMonster	= _femaleMonsterParam.m_monster;
					return true;
				}
				
				MovieClip addMc = _baseMc.getChildByTree( "bgTopMc.addCircleMc" ) as MovieClip;
				if( AScomp.hitTestPoint( addMc, point.x, point.y ) ) {
					_monsterMenu.open( ProcessMain.getInstance().getPriority( ProcessMain.WND_NUM_MONS_COUPLE ), ( int select ) => {
						_cbMonsterMenu( select );
					}, true );
					
					_dispMonster	= _femaleMonsterParam.m_monster;
					return true;
				}
			}

			if( _maleMonsterParam.m_monster != null ) {
				MovieClip tempMc = _maleMonsterParam.m_monster.getMc();
				if( AScomp.hitTestPoint( tempMc, point.x, point.y ) ) {
					_monsterMenu.open( ProcessMain.getInstance().getPriority( ProcessMain.WND_NUM_MONS_COUPLE ), ( int select ) => {
						_cbMonsterMenu( select );
					}, true );
					
					_dispMonster	= _maleMonsterParam.m_monster;
					return true;
				}
				
				MovieClip baseMc = _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ) as MovieClip;
				if( AScomp.hitTestPoint( baseMc, point.x, point.y ) ) {
					_monsterMenu.open( ProcessMain.getInstance().getPriority( ProcessMain.WND_NUM_MONS_COUPLE ), ( int select ) => {
						_cbMonsterMenu( select );
					}, true );
					
					_dispMonster	= _maleMonsterParam.m_monster;
					return true;
				}
			}
		}

		// Trait detail lookups run only while _count is 0, in the two reveal phases, while detail
		// buttons exist and no detail window is open. Each button's stage bounds are tested and
		// the last hit wins; -1 means no button was hit.
		if( _count == 0 ) {
			if( _phase == PHASE_TRAIT_GET || _phase == PHASE_FIX_TRAIT_GET ) {
				if( _aTraitDetailBtn != null ) {
					if( _abilityWindow == null ){
						int traitId	= -1;
						foreach( ButtonBase btn in _aTraitDetailBtn ) {
							MovieClip _mc = btn.getMc();
							Rectangle trc	= _mc.getBounds( _mc.stage );
							if( trc.contains( point.x, point.y ) ) {
								traitId	= btn.m_id;
							}
						}
						
						if( traitId != -1 ) {
							if( _abilityWindow != null ){
								_abilityWindow.release();
							}
							_abilityWindow	= new MonsterAbilityDetailWindow(
								ProcessMain.getInstance().getPriority( ProcessMain.WND_NUM_MONS_COUPLE ),
								new AsPoint(),
								_cbTraitSetPosition
								);
							// The trait is typed as fixed in the fixed reveal and as inherited in
							// the normal one. The window stays open only while the press lasts,
							// because _cbMouseUp releases it.
							_abilityWindow.setTrait( new ProfileMonsterTrait( traitId, (( _phase == PHASE_FIX_TRAIT_GET )? ProfileMonsterTrait.TYPE_FIXED : ProfileMonsterTrait.TYPE_INHERIT ) ) );
							
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// 特性詳細の位置.
	/// </summary>
	/// <returns>The set position.</returns>
	/// <param name="pos">位置.</param>
	/// <param name="mc">Mc.</param>
	private AsPoint _cbTraitSetPosition( AsPoint pos, MovieClip mc ) {
		// Centers the window horizontally and places its bottom _DETAIL_POS_Y (60) below the
		// stage's middle. With a 1024 by 576 stage and a 400 by 200 window: x = 512 - 200 = 312
		// and y = 288 - 200 + 60 = 148.
		AsPoint retPos	= pos.clone();
		retPos.x	= Config.DEFAULT_STAGE_W/2 - mc.width / 2;
		retPos.y	= Config.DEFAULT_STAGE_H/2 - mc.height + _DETAIL_POS_Y;
		
		return retPos;
	}
	
	
	/// <summary>
	/// クリック
	/// </summary>
	/// <param name="cevent">イベント.</param>
	private bool _cbMouseClick( CEvent cevent ) {
		// A click while the newborn walks out skips the walk. The same rebuild into the female
		// slot happens at once, the list is refreshed, the back button enabled, and selection
		// resumes through PHASE_LIST_IN without the zoom of PHASE_EXIST.
		if( _phase == PHASE_EXIST_EXIT && _newMonster != null ) {
			ProcessMain.getInstance().m_grandmenu.enable( true );
			
			_newMonster.release();
			_newMonster = null;
			
			// モンスターが帰ってきたら、退場状態から復活させる
			MonsterCoupleIcon addMons = _addMonster( _newMonsterData.m_profile );
			addMons.m_pos = new AsPoint( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).x, _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).y );
			_femaleMonsterParam.setMonster( addMons );
			_femaleMonsterParam.visibleInfo( true );
			
			_backButton.enable( true );
			
			_monsterList.resetSelectMonster();
			_monsterList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
			_monsterList.updateMonsterNum();
			
			_nextPhase = PHASE_SELECT_START;
			_step( PHASE_LIST_IN );
			
			return true;
		}
		return false;
	}

	/// <summary>
	/// マウスアップ.
	/// </summary>
	/// <param name="cevent">イベント.</param>
	private bool _cbMouseUp( CEvent cevent ){
		// Any release closes an open trait detail window and consumes the event.
		if( _abilityWindow != null ){
			_abilityWindow.release();
			_abilityWindow = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// コールバック怪獣メニュー.
	/// </summary>
	/// <param name="select">セレクトメニュー選択オプション</param>
	protected void _cbMonsterMenu( int select ) {
		// Only value 2 is handled; it opens status for _dispMonster and returns to the current
		// phase. Since _phase is PHASE_STATUS at that point, stepping back reruns that phase's
		// setup function, such as _stepSelectBase.
		switch( select ) {
			case 2: {	// ステータス
				_startStatus( _dispMonster, _phase );
			}break;
		}
	}

	/// <summary>
	/// 戻るボタンコールバック.
	/// </summary>
	/// <param name="button">ボタン.</param>
	/// <param name="pt">点.</param>
	private void _cbBack( ButtonBase button, AsPoint pt ) {
		// The menu is locked so nothing else starts during the exit.
		if( _menuWindow != null ) {
			_menuWindow.setMenuEnable( false );
		}

		// The process to return to comes from ProcessMain and is kept for m_nextProcessId through
		// _exitOut.
		int processId	= ProcessMain.getInstance().getReturnProecessId();

		_exitOut( processId );
	}
}
