using System;
using System.Collections.Generic;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;


//--------------------------------------------------------
// バトルリザルト基底クラス
//--------------------------------------------------------
public class BattleResultBase : MovieClip {
	public const int STEP_NONE = 0;						// 何もない状態
	public const int STEP_LOADING = 2;						// ロード待ち
	public const int STEP_ITEM_LOADING = 3;						// アイテムなどロード待ち
	public const int STEP_OPEN = 4;						// オープンアニメ
	public const int STEP_DEAD_MONSTER = 5;						// 倒した敵の表示

	public const int STEP_DEAD_AFT = 6;
	public const int STEP_ITEM_LIST = 7;

	public const int STEP_ITEM_GET_EVENT = 10;						// 猫商人イベントを判定

	public const int STEP_ADDED_AFT = 12;
	public const int STEP_NEW_TITLE = 13;						// 新しい称号を入手したら表示
	/// <summary>
	/// Neither _step nor Control has a case for this value, so entering it goes to
	/// _stepAdd/_controlAdd. The base class stays parked here until Start moves it to STEP_OPEN.
	/// </summary>
	public const int STEP_OPEN_WAIT = 14;						// open開始待ち
	public const int STEP_RESULT_EVENT = 20;						// リザルト時発生イベントを判定
	public const int STEP_BUTTON_WAIT = 21;						// ボタン押下待ち
	public const int STEP_TURN = 22;						// ターン
	public const int STEP_CARRIAGE_LEVELUP = 23;						// 馬車レベルアップ表示
	public const int STEP_SCOUT = 24;						// 救助待機
	public const int STEP_EXIT = 90;						// 終了
	public const int STEP_LOADED = 91;

	/// <summary>
	/// Subclass phases numbered from here miss every case in _step and Control, so they reach the
	/// _stepAdd/_controlAdd hooks.
	/// </summary>
	public const int STEP_ADD_START = 100;						// 派生クラスのstepで使うフェーズオフセット

	/// <summary>
	/// Divisor in _controlDeadIconList: the number of revealed icons is the accumulated frame count
	/// divided by this value.
	/// </summary>
	static protected readonly int ICON_DEAD_DISP_FRAME = ASutil.Calc15FrameRateTo(3);
	protected const float ICON_DEAD_SCALE = 0.8f;
	protected const int ICON_SIZE = 64;
	protected const int ICON_WIDTH = 62;
	protected const int ICON_DISP_MAX = 12;
	protected const int ICON_SCROLL_WAIT = 3;				// X frame毎にスクロール

	/// <summary>
	/// Minimum frames _controlDeadIconList waits after the last icon is shown before leaving the
	/// phase.
	/// </summary>
	static protected readonly int WAIT_FRAME = ASutil.Calc15FrameRateTo(15);

	protected const int DEAD_POSITION_X = 260;
	protected const int DEAD_POSITION_Y = 300;
	protected const int ITEM_DISP_MAX = 8;

	public const int ID_TREASURE_BOX = 0;

	protected	BattleParam		_battleParam;
	protected	Sprite			_backSp;						// 背景スプライト
	protected	MovieClip		_resultBaseMc = null;						// バトルリザルト
	protected	MovieClip		_dialogMc;						// パネル
	protected	MovieClip		_numKillMc;						// 各スタンプ
	protected	ButtonBase		_btNext;						// NEXTボタン
	protected	ButtonBase		_btList;						// LISTボタン
	/// <summary>
	/// Holds BattleResultMonster objects built in _createMonster. _releaseMonster sets it to null,
	/// so code running after STEP_TURN must not read it.
	/// </summary>
	protected 	ArrayList		_aMonsterDead;					// やっつけた敵情報
	protected	MovieClip		_itemIconMc;					// アイテムアイコンのMC
	/// <summary>
	/// Frames accumulated since the icon phase began; divided by ICON_DEAD_DISP_FRAME it gives how
	/// many icons should be shown.
	/// </summary>
	protected	int				_monsterCount = 0;				// 敵の表示カウント
	protected	int				_waitCount = 0;					// loopの開始位置
	/// <summary>
	/// Index of the last revealed icon; -1 means none are shown yet.
	/// </summary>
	protected	int				_dispNum;						// 表示数

	protected	int				_itemCount;						// アイテムのカウント
	/// <summary>
	/// Shared counter: the post-icon wait in the dead-monster phase uses it, and STEP_TURN resets
	/// it to count frames.
	/// </summary>
	protected	int				_count = 0;						// 汎用カウント
	/// <summary>
	/// Starts at STEP_NONE (0), so the constructor's _step(STEP_LOADING) passes the change check in
	/// _step.
	/// </summary>
	protected	int				_phase;							// 処理フェーズ
	/// <summary>
	/// Set by Start. Once loading ends, _controlItemLoading reads it to pick STEP_OPEN or
	/// STEP_OPEN_WAIT.
	/// </summary>
	protected	bool			_bStart = false;				// startが呼ばれた

	protected	float			_itemScale;						// 表示アイテムのスケール
	protected	BattleResultCarriageLvup	_carriageLvup = null;
	protected	ScoutMain				_scoutMain = null;
	BattleResultGrowPopup _growPop;
	protected	MovieClip		_pScoutAnime = null;

	protected	ArrayList		_aMonsters;
	protected	BattleResultItem	_battleResultItem = null;
	protected	DirectEventScore		_directEventScore = null;
	/// <summary>
	/// Cursor over item categories for the event checks. It is kept across event callbacks so that
	/// each category is tried at most once.
	/// </summary>
	protected	int			_eventTrigerItemCategory = 0;
	/// <summary>
	/// Event ids already evaluated by the second event check in _stepItemGetEvent; recreated each
	/// time the item list finishes.
	/// </summary>
	protected	ArrayList			_aItemGetEventId;
	// チームスキル
	protected List<TeamSkillIcon> _aTeamSkillIcon = new List<TeamSkillIcon>();

	protected	static	AsPoint			_CHARA_WND_POS = new AsPoint(910, 420);
					/// <summary>
					/// Becomes true when the button-wait phase begins and is never reset in this
					/// class.
					/// </summary>
					public	bool	m_bDisplayNews { get; protected set; }

	//--------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------
	public BattleResultBase(BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp) {
		// _initialize must run before _step(STEP_LOADING): it creates the result clip, the buttons
		// and the carriage level-up object that later phases use without null checks.
		_battleParam = battleParam;
		_backSp = backSp;
		_bStart = false;
		_carriageLvup = null;
		_scoutMain = null;
		_aMonsters = aFriendMonster;
		_aMonsterDead = new ArrayList();
		_eventTrigerItemCategory = 0;
		_initialize();
		_step(STEP_LOADING);
	}

	//--------------------------------------------------------
	// 使用している画像を返す
	//--------------------------------------------------------
	public static ArrayList getRegistFileNameArray() {
		ArrayList	aFileNames = new ArrayList();

		if (!ResourceManager.getInstance().m_bTutorialResourceLoad) {
			aFileNames.AddRange(BattleResultItem.getRegistFileNameArray());
		}

		aFileNames.Add("UserInterface/UI_result.swf");

		return aFileNames;
	}

	//--------------------------------------------------------
	// アクセサ
	//--------------------------------------------------------
	public	MovieClip		m_resultBaseMc {
		get { return _resultBaseMc; }
		set { _resultBaseMc = value; }
	}

	// 開放
	public virtual	void	release() {
		// Each button is unregistered from ButtonManager before it is released. Both buttons are
		// used without null checks, so this runs once on a constructed instance.
		ButtonManager.getInstance().delButton(_btNext, true);
		_btNext.release();
		_btNext = null;
		ButtonManager.getInstance().delButton(_btList, true);
		_btList.release();
		_btList = null;
		_dialogMc = null;
		_numKillMc = null;

		if (_battleResultItem != null) {
			_battleResultItem.release();
			_battleResultItem = null;
		}

		// 馬車レベルアップモーション
		if (_carriageLvup != null) {
			_carriageLvup.release();
			this.removeChild(_carriageLvup);
			_carriageLvup = null;
		}
		if (_scoutMain != null) {
			_scoutMain.release();
			_scoutMain = null;
		}

		if (_growPop != null) {
			if (_growPop.parent != null) {
				_growPop.parent.removeChild(_growPop);
			}
			_growPop.release();
			_growPop = null;
		}

		// After this the list is empty, so the per-frame ForEach in Control has nothing left to
		// update.
		_aTeamSkillIcon.ForEach(p => { p.release(); });
		_aTeamSkillIcon.Clear();

		_releaseMonster();
		_aMonsterDead = null;
		if (_resultBaseMc != null) {
			if (_resultBaseMc.parent != null) {
				_resultBaseMc.parent.removeChild(_resultBaseMc);
			}
		}
		_resultBaseMc = null;
		// Removes the skip callback that _stepOpen registered.
		InputManager.getInstance().delMouseCallback(this);
		if (this.parent != null) {
			this.parent.removeChild(this);
		}
	}

	/// <summary>
	/// The null check makes repeat calls do nothing. This matters because both _stepTurn and
	/// release call it, and setting the list to null marks the dead monsters as gone.
	/// </summary>
	protected	virtual void	_releaseMonster() {
		if (_aMonsterDead == null) {
			return;
		}

		foreach (BattleResultMonster monster in _aMonsterDead) {
			monster.release();
		}
		_aMonsterDead = null;
	}

	// スタート
	public virtual	void	Start() {
		// The flag covers both orders of events. If loading has already parked the machine in
		// STEP_OPEN_WAIT, opening starts now; otherwise _controlItemLoading sees the flag later
		// and goes straight to STEP_OPEN.
		_bStart = true;
		if (_phase == STEP_OPEN_WAIT) {
			_step(STEP_OPEN);
		}
	}

	//--------------------------------------------------------------------------------
	// phaseを変更する
	//--------------------------------------------------------------------------------
	protected	virtual void _step(int phase) {
		// Setup only runs when the phase actually changes, so asking for the current phase again
		// does nothing.
		if (_phase != phase) {
			// _phase is set before the handler runs. A handler that steps again ends on the later
			// phase: _stepDeadAft calls _nextStepDeadAft, which leaves _phase at STEP_ITEM_LIST.
			_phase = phase;
			switch (phase) {
			case STEP_LOADING:
				_stepLoading();
				break;
			case STEP_ITEM_LOADING:
				_stepItemLoading();
				break;
			case STEP_OPEN:					// バトルリザルト開始
				_stepOpen();
				break;
			case STEP_DEAD_MONSTER:			// 倒した敵アイコンを表示
				_stepDeadIconList();
				break;
			case STEP_DEAD_AFT:				// 倒した敵アイコン更新後の処理
				_stepDeadAft();
				break;
			case STEP_ITEM_LIST:			// 入手アイテム更新一覧表示
				_stepItemList();
				break;
			case STEP_ITEM_GET_EVENT:		// 入手したアイテムにより猫商人イベントを判定
				_stepItemGetEvent();
				break;
			case STEP_ADDED_AFT:			// 入手アイテムを加えたあと
				_stepAddedAft();
				break;
			case STEP_NEW_TITLE:			// 称号を表示する
				_stepNewTitle();
				break;
			case STEP_RESULT_EVENT:			// リザルト時発生イベント
				_stepResultEvent();
				break;
			case STEP_BUTTON_WAIT:			// ボタン押下待ち
				_stepButtonWait();
				break;
			case STEP_TURN:					// ターン
				_stepTurn();
				break;
			case STEP_CARRIAGE_LEVELUP:		// 馬車レベルアップ
				_stepCarriageLevelUp();
				break;
			case STEP_SCOUT:				// 救助待機
				_stepScout();
				break;
			case STEP_EXIT:					// やめる
				_stepExit();
				break;
			default:
				// Reached by STEP_OPEN_WAIT and by any subclass phase.
				_stepAdd(_phase);
				break;
			}
		}
	}
	protected	virtual void	_stepAdd(int phase) {}

	//--------------------------------------------------------------------------------
	// 処理コントロール
	//--------------------------------------------------------------------------------
	public	virtual bool Control() {
		// Called once per frame. It returns false only in STEP_EXIT, and that early return also
		// skips the team skill icon update at the end.
		switch (_phase) {
		case STEP_LOADING:
			_controlLoading();
			break;
		case STEP_ITEM_LOADING:
			_controlItemLoading();
			break;
		case STEP_OPEN:					// バトルリザルト開始中
			_controlOpen();
			break;
		case STEP_DEAD_MONSTER:			// 倒した敵アイコンを表示
			_controlDeadIconList();
			break;
		case STEP_DEAD_AFT:				// 倒した敵アイコン更新後の処理
			_controlDeadAft();
			break;
		case STEP_ITEM_LIST:			// 入手アイテム更新一覧表示
			_controlItemList();
			break;
		case STEP_ITEM_GET_EVENT:		// 入手したアイテムにより猫商人イベントを判定
			_controlItemGetEvent();
			break;
		case STEP_ADDED_AFT:			// 入手アイテムを加えたあと
			_controlAddedAft();
			break;
		case STEP_NEW_TITLE:			// 称号を表示する
			_controlNewTitle();
			break;
		case STEP_RESULT_EVENT:			// 称号が上がらなかったら、リザルト時発生イベント判定
			_controlResultEvent();	
			break;
		case STEP_BUTTON_WAIT:			// ボタン押下待ち
			_controlButtonWait();
			break;
		case STEP_TURN:					// ターン
			_controlTurn();
			break;
		case STEP_CARRIAGE_LEVELUP:		// 馬車レベルアップ
			_controlCarriageLevelUp();
			break;
		case STEP_SCOUT:				// 救助待機
			_controlScout();
			break;
		case STEP_EXIT:					// やめる
			return false;
		default:
			_controlAdd(_phase);
			break;
		}
		_aTeamSkillIcon.ForEach(p => { p.control(); });
		return true;
	}
	protected	virtual void	_controlAdd(int phase) {}

	// 画像ロード開始
	protected	virtual void	_stepLoading() {
		// 馬車画像
		ArrayList	aFiles = new ArrayList();
		// Queues the carriage images plus one image per treasure and one per obtained item, all
		// loaded in one batch.
		aFiles.AddRange(CarriageBase.getRegistFileNameArray());

		// 本日の宝物
		foreach(ProfileItem profileItem in ProfileSystem.m_profileJourneyResult.m_aTreasure) {
			aFiles.Add(ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(profileItem, 0, true));
		}

		// 発生したアイテム
		foreach(ProfileItem profileItem in ProfileSystem.m_profileJourneyResult.m_aGetItem) {
			aFiles.Add(ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(profileItem, 0, true));
		}

		ResourceManager.getInstance().loadArray(aFiles);

		AsSoundManager.getInstance().loadBgmResource(_battleParam.m_fieldInfo.m_bgmMain);
		// Two sound effects are loaded only outside tutorial mode. Effect 52 is always loaded
		// because _controlTurn plays it.
		if (!ResourceManager.getInstance().m_bTutorialResourceLoad) {
			AsSoundManager.getInstance().loadSeResource(28, false);
			AsSoundManager.getInstance().loadSeResource(139, false);
		}
		AsSoundManager.getInstance().loadSeResource(52, false);
	}

	protected virtual void _controlLoading() {
		// Polled each frame until ResourceManager reports the batch loaded; then item loading
		// builds the dead-monster objects.
		if (ResourceManager.getInstance().isLoaded(string.Empty)) {
			_step(STEP_ITEM_LOADING);
		}
	}

	//--------------------------------------------------------------------------------
	// 画像ロード待ち
	//--------------------------------------------------------------------------------
	protected	virtual void	_stepItemLoading() {
		// Dead-monster objects are created only after the resources queued in _stepLoading are
		// ready.
		_createMonster();
	}

	//--------------------------------------------------------
	// ロード完了待ち
	//--------------------------------------------------------
	protected	virtual void	_controlItemLoading() {
		// Moves on one frame after _createMonster. If Start has not been called yet, the machine
		// waits in STEP_OPEN_WAIT.
		_step(_bStart ? STEP_OPEN : STEP_OPEN_WAIT);
	}

	//--------------------------------------------------------------------------------
	// バトルリザルトをオープン
	//--------------------------------------------------------------------------------
	public	virtual void	_stepOpen() {
		// バトルリザルトアニメ開始
		ZnUtils.playLabel(_resultBaseMc, "start");
		addChild(_resultBaseMc);

		// ボタン押下可能
		ButtonManager.getInstance().addButton(_btNext, 0, false);
		ButtonManager.getInstance().addButton(_btList, 0, false);

		// リザルトになったらクリックを飛ばす
		InputManager.getInstance().addMouseCallback(this,
			0, null, _cbMouseSkip);
		_startBBS();
	}

	//--------------------------------------------------------------------------------
	// 倒したモンスターアイコンを順番に表示する(マスク以上だったら非表示にする)
	//--------------------------------------------------------------------------------
	protected	virtual void	_stepDeadIconList() {
		MovieClip	resultParentMc = _resultBaseMc.getChildByName("result") as MovieClip;							// resultレイヤのMC
		MovieClip	titleMC = resultParentMc.getChildByName("killTitle")  as MovieClip;
		ZnUtils.playLabel(titleMC, "loop");

		// 非表示にしておく
		foreach (BattleResultMonster monster in _aMonsterDead) {
			monster.m_bVisible = false;
		}

		_monsterCount = 0;
		_count = 0;
		_dispNum = -1;
	}
	protected	virtual void	_controlDeadIconList() {
		_monsterCount += ASutil.GetProgressFrame();
		// Example: if ICON_DEAD_DISP_FRAME is 6 and 13 frames have built up, dispNumber is 2. Only
		// one icon is revealed per call even when dispNumber jumps ahead, so a slow frame delays
		// later icons rather than skipping them.
		int dispNumber = _monsterCount / ICON_DEAD_DISP_FRAME;
		// With an empty list, Count-1 is -1, which is not greater than _dispNum, so the phase goes
		// straight to the wait branch.
		if (_dispNum < _aMonsterDead.Count - 1) {
			if (dispNumber > _dispNum) {
				_dispNum++;
				BattleResultMonster	monster = _aMonsterDead[_dispNum] as BattleResultMonster;
				// 表示
				monster.setMotion("stop", false);
				monster.enableAccel(true, true);
				monster.m_bVisible = true;
				// 数を更新
				if (_numKillMc != null) {
					TextControl.setText(_numKillMc.getChildByName("textDt")as TextField, AScomp.toString(_dispNum+1));
				}
			}
		} else {
			_count += ASutil.GetProgressFrame();
			// Leaving the phase needs both the minimum wait and the event score animation to have
			// ended.
			if (_count >= WAIT_FRAME && _directEventScore.m_bEnd) {
				MovieClip titleMC = _resultBaseMc.getChildByTree("result.killTitle") as MovieClip;
				ZnUtils.playLabel(titleMC, "end");
				_step(STEP_DEAD_AFT);
			}
		}

		bool bDrop = true;
		if (_aMonsterDead != null) {
			foreach (BattleResultMonster monster in _aMonsterDead) {
				// controlAccel is evaluated before && bDrop, so every monster is still updated
				// after one has returned false. bDrop stays true only if all returned true, or if
				// the list is empty.
				bDrop = monster.controlAccel(_aMonsterDead) && bDrop;
				monster.control();
			}
		}
		_directEventScore.control();

		// When every icon reports true and an enabled event score has finished, the phase ends
		// through the same path as a skip.
		if (bDrop && _directEventScore.m_bEnable && _directEventScore.m_bEnd) {
			_skipDeadMonster();
		}
	}
	// 倒した敵のスキップ
	protected	virtual bool	_skipDeadMonster() {
		// 全部表示して終わる
		_directEventScore.forceEnd();
		foreach (BattleResultMonster monster in _aMonsterDead) {
			monster.enableAccel(true, true);
			monster.m_bVisible = true;
			monster.skip();
		}

		MovieClip titleMC = _resultBaseMc.getChildByTree("result.killTitle") as MovieClip;
		ZnUtils.playLabel(titleMC, "end");

		// 数を更新
		if (_numKillMc != null) {
			TextControl.setText(_numKillMc.getChildByName("textDt"), AScomp.toString(_aMonsterDead.Count));
		}

		_step(STEP_DEAD_AFT);
		return	false;
	}
	protected	virtual void	_stepDeadAft() {
		// The base class moves on at once; subclasses can override _nextStepDeadAft to hold this
		// phase while their own animation runs.
		_nextStepDeadAft();
	}
	protected	virtual void	_controlDeadAft() {}

	// 倒した敵のアニメ完了後にスキップしたときの生成
	protected	virtual bool	_skipDeadAft() { return	false; }

	// 倒した敵のアニメ完了後、まわりアイコンを移動して終わったあとにステップ移行
	protected	virtual void	_nextStepDeadAft() {
		_step(STEP_ITEM_LIST);
	}

	//--------------------------------------------------------------------------------
	// 入手アイテムを表示
	//--------------------------------------------------------------------------------
	protected	virtual void	_stepItemList() {
		// Builds the item display from the journey result's obtained items, treasures and treasure
		// effects, inside the masked item area set up in _initKillMc.
		MovieClip	resultParentMc = _resultBaseMc.getChildByName("result") as MovieClip;							// resultレイヤのMC
		MovieClip	itemTitleMc = resultParentMc.getChildByTree("itemTitle") as MovieClip;
		MovieClip	itemListMaskMc = resultParentMc.getChildByTree("itemNull_mask2Mc") as MovieClip;
		_battleResultItem = new BattleResultItem(this, itemTitleMc, itemListMaskMc, ProfileSystem.m_profileJourneyResult.m_aGetItem,
				ProfileSystem.m_profileJourneyResult.m_aTreasure, ProfileSystem.m_profileJourneyResult.m_aTreasureEffect);
	}

	protected	virtual void	_controlItemList() {
		_battleResultItem.control();
		// A fresh id list each time means the second event check in _stepItemGetEvent starts with
		// nothing recorded.
		if (_battleResultItem.isEnd()) {
			_aItemGetEventId = new ArrayList();
			_step(STEP_ITEM_GET_EVENT);
		}
	}

	// アイテムが存在する場合に番号を更新する
	protected	virtual void	_ItemExist(BattleResultTreasureParam pItem) {
		// Looks up the item's data and shows its name in the item's name label.
		ProfileItemData	pItemData = ProfileSystem.m_pItemDataManager.getItemObject(pItem.m_profile);
		TextControl.setText(pItem.m_mcItemName.getChildByName("textDt"), pItemData.m_name);
		pItem.m_mcItemName.visible = true;
	}

	/// <summary>
	/// Does nothing until _stepItemList has created the item list.
	/// </summary>
	protected	virtual void	_itemHelpEnable(bool enable) {
		if (_battleResultItem != null) {
			_battleResultItem.enableOnCursorHelp(enable);
		}
	}

	// イベントトリガーになるアイテムかどうか
	protected	virtual void	_stepItemGetEvent() {
		// カテゴリ順に
		while (_eventTrigerItemCategory < ConstDefine.NUM_ITEM_CATEGORY) {
			if (_battleResultItem.isExistCategoryInTreasure(_eventTrigerItemCategory)) {
				if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptGetItem, 151,
					_checkEventTriggerGetItem, null)) {

					// イベントが発生する場合は、他のアイテムはヘルプを出さない
					_itemHelpEnable(false);
					return;
				}
			}
			_eventTrigerItemCategory++;
		}
		// もし、報告が出来るアイテムが入手できていたら、イベントを判定
		if (EventScriptManager.getInstance().checkStart(_cbEndEventScriptGetItem, 154,
			(uint eventId, ArrayList aParam)=> {
				// 重複の場合はfalse
				if (AScomp.indexOf(_aItemGetEventId, eventId) != -1) {
					return	false;
				}
				_aItemGetEventId.Add(eventId);
				foreach (int itemId in aParam) {
					if (_battleResultItem.isExistItemInTreasure(itemId)) {
						return	true;
					}
				}
				return	false;
				}, null)) {
			// イベントが発生する場合は、他のアイテムはヘルプを出さない
			_itemHelpEnable(false);
			return;
		}
		// Reached only when neither pass starts an event.
		_step(STEP_ADDED_AFT);
	}
	protected	virtual void	_controlItemGetEvent() {}
	// 指定条件によるイベント
	protected	virtual bool	_checkEventTriggerGetItem(uint eventId, ArrayList aParam) {
		// The event's first parameter must equal the category currently being scanned.
		return	AScomp.toInt(aParam[0]) == _eventTrigerItemCategory;
	}

	// アイテム入手イベント後
	protected	virtual void	_cbEndEventScriptGetItem(int value) {
		// たまたまアイテムGetイベントが発生してないかどうかをもう一度判定
		_itemHelpEnable(true);
		++_eventTrigerItemCategory;
		_stepItemGetEvent();
	}

	//--------------------------------------------------------------------------------
	// 入手アイテム反映後の処理
	//--------------------------------------------------------------------------------
	protected virtual void _stepAddedAft() {
		// Base class passes straight through; subclasses can hold here by overriding
		// _nextStepAddedAft.
		_nextStepAddedAft();
	}

	protected virtual void _controlAddedAft() { }

	/// 入手アイテムを加えたあとのスキップ
	protected virtual bool _skipAddedAft() {
		// The base class has nothing here to fast-forward.
		return false;
	}

	/// 以後の表示に遷移する処理
	protected virtual void _nextStepAddedAft() {
		_step(STEP_CARRIAGE_LEVELUP);	// 馬車レベルアップ表示
	}

	//--------------------------------------------------------------------------------
	// 称号を表示
	//--------------------------------------------------------------------------------
	protected virtual void _stepNewTitle() {
		// Opens the new-title display; _controlNewTitle polls until newTitleEnd reports it closed.
		PlayerProfileManager.getInstance().openNewTitle(this, null);

	}

	protected virtual void _controlNewTitle() {
		// 閉じていたら遷移
		if (PlayerProfileManager.getInstance().newTitleEnd()) {
			// 次表示に処理を遷移
			_step(STEP_RESULT_EVENT);
		}
	}

	//--------------------------------------------------------------------------------
	// リザルト時発生イベント（報告関係)
	//--------------------------------------------------------------------------------
	protected virtual void _stepResultEvent() {
		// 成功したイベントを取得する
		if (EventScriptManager.getInstance().checkStart(_cbEndEventScript, 150,
			(uint eventId, ArrayList aArg)=> {
				return	true;
			}, null)) {
			// イベントが発生する場合は、他のアイテムはヘルプを出さない
			_itemHelpEnable(false);
			return;
		}

		_step(STEP_BUTTON_WAIT);
	}

	protected virtual void _controlResultEvent() { }

	protected virtual void _cbEndEventScript(int value) {
		_step(STEP_BUTTON_WAIT);
	}

	//--------------------------------------------------------------------------------
	// ボタン押下待ち
	//--------------------------------------------------------------------------------
	bool _bMeCheck;

	protected virtual void _stepButtonWait() {
		// Help is switched back on and team skill icons are added according to the battle's flags:
		// special first, then normal.
		m_bDisplayNews = true;
		_bMeCheck = false;
		_itemHelpEnable(true);
		// 特殊チームスキル
		if (_battleParam.m_bSpTeamSkill) {
			_aTeamSkillIcon.Add(new TeamSpecialSkillIcon(this, "result"));
		}
		// 通常チームスキル
		if (_battleParam.m_bTeamSkill) {
			_aTeamSkillIcon.Add(new TeamSkillIcon(this, "result"));
		}
		_aTeamSkillIcon.ForEach(p => { p.show(true); });
	}
	
	protected virtual void _controlButtonWait() {
		// Button enabling waits until isPlayMe reports false.
		if(!_bMeCheck && !AsSoundManager.getInstance().isPlayMe())
		{
			_bMeCheck = true;
			_nextBtnEnable(true);			// ボタン押下を有効化
		}
		// The popup created by LIST is driven here. When it ends and is still attached, it is
		// detached, the buttons come back and BBS restarts. The parent check keeps that to once
		// per showing, and the object is kept so _cbClickList can reuse it.
		if (_growPop != null) {
			_growPop.Control();
			if (_growPop.m_bEnd) {
				if (_growPop.parent != null) {
					_growPop.parent.removeChild(_growPop);
					_nextBtnEnable(true);			// ボタン押下を有効化
					_startBBS();
				}
			}
		}
	}

	//--------------------------------------------------------
	// ターン
	//--------------------------------------------------------
	protected	virtual void	_stepTurn() {
		// _count is reset so _controlTurn can time the sound effect from the start of this phase.
		_count = 0;
		ZnUtils.playLabel(_resultBaseMc, "turn");
		_itemHelpEnable(false);
		// Dead-monster displays are released here, which sets _aMonsterDead to null; later phases
		// and release rely on its null check.
		_releaseMonster();
		AsSoundManager.getInstance().stopTalkSe();
		_aTeamSkillIcon.ForEach(p => { p.closeImmediate(); });
		ProcessMain.getInstance().m_teamBBS.enable(false).show(false);
	}
	protected	virtual void	_controlTurn() {
		// Sound effect 52 plays exactly once, on the second frame of the turn phase.
		if(++_count == 2) {
			AsSoundManager.getInstance().playSe(52, 1, 2);
		}
		// The scout phase starts when the turn timeline reaches "end2".
		if(_resultBaseMc.currentLabel == "end2") {
			_step(STEP_SCOUT);
		}
	}

	//--------------------------------------------------------
	// 救助
	//--------------------------------------------------------
	protected	virtual void	_stepScout() {
		// A fresh container is added on top of this clip for ScoutMain, which also gets the result
		// clip.
		MovieClip	mcScout = new MovieClip();
		this.addChild(mcScout);
		_scoutMain = new ScoutMain(mcScout, _resultBaseMc);
	}
	protected	virtual void	_controlScout() {
		_scoutMain.control();
		if(_scoutMain.m_bEnd) {
			_step(STEP_EXIT);
		}
	}

	//--------------------------------------------------------------------------------
	// 馬車レベルアップ
	//--------------------------------------------------------------------------------
	protected virtual void _stepCarriageLevelUp() { }
	protected	virtual void	_controlCarriageLevelUp() {
		// Starts the animation only once. With a level-up it waits until isPlayMe reports false;
		// without one it starts at once.
		if (!_carriageLvup.isAlreadyStarted()) {
			if (!_carriageLvup.isLevelup() || !AsSoundManager.getInstance().isPlayMe()) {
				_carriageLvup.start();
			}
		}
		// The carriage object's Control returns false when it is done, and that moves the flow to
		// the new title.
		if (!_carriageLvup.Control()) {
			_step(STEP_NEW_TITLE);
		}
	}
	protected	virtual bool	_skipCarriageLevelup() {
		// A mouse skip during this phase returns whatever the carriage object's Skip reports.
		return	_carriageLvup.Skip();
	}

	//--------------------------------------------------------
	// 終了
	//--------------------------------------------------------
	protected	virtual void	_stepExit() {
		// After this, Control returns false on every call, telling the caller the result screen is
		// finished.
		ProcessMain.getInstance().m_teamBBS.enable(false);

		// 味方モンスターのレベルアップフラグを初期化
		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();
	}


	//--------------------------------------------------------
	// 初期化
	//--------------------------------------------------------
	protected	virtual void	_initialize() {
		// 初期化
		_resultBaseMc = ResourceManager.getInstance().createResource("ResultMc", "UserInterface/UI_result.swf");

		// イベントスコアを取得する
		ProfileJourneyResult.EventParadeScore	eventParadeScore = ProfileSystem.m_profileJourneyResult.m_eventParadeScore;
		_directEventScore = new DirectEventScore(_resultBaseMc.getChildByTree("result.eventResultMc") as MovieClip, eventParadeScore);
		// キル数
		_initKillMc();
		// アイテムタイトル
		TextControl.setIdText(_resultBaseMc.getChildByTree("result.itemTitle.itemTitle.textMc.textDt"), 712/*TID_3key_159515_HASIRU_MEMBOR_L*/);

		// NEXTボタン
		TextControl.setIdText(_dialogMc.getChildByTree("endBtn.textMc.textDt"), 14/*TID_3key_0003_NEXT_00308795*/);
		// NEXT is bound to endBtn and LIST to nextBtn.
		_btNext	= new ButtonBase(_dialogMc.getChildByName("endBtn") as MovieClip,
				_cbClickNext, null, null, null);
		TextControl.setIdText(_dialogMc.getChildByTree("nextBtn.textMc.textDt"), 17/*TID_3key_0759_021_00341642*/);
		_btList	= new ButtonBase(_dialogMc.getChildByName("nextBtn") as MovieClip,
				_cbClickList, null, null, null);

		// スキル解放観測
		foreach (BattleMonster battleMonster in _aMonsters) {
			battleMonster.m_profMons.captureMonsSkill();
		}

		// ボタン押下がおせたくないので
		_nextBtnEnable(false);


		// 馬車レベルアップモーション新規作成
		_carriageLvup = new BattleResultCarriageLvup(_resultBaseMc.getChildByName("result") as MovieClip);
	}

	// キル数にMCを取得する
	protected virtual void _initKillMc() {
		// 表示は、スコアリングにある場合は、スコアだけを表示する。それ以外は、たおした敵の数を
		_dialogMc = _resultBaseMc.getChildByName("result") as MovieClip;
		MovieClip nextMc = _dialogMc.getChildByName("sealingwax") as MovieClip;
		if (nextMc != null) {
			nextMc.visible = false;
		}
		// Without an event score, the kill counter starts at "0" with its labels. With one, the
		// counter texts are blanked and _numKillMc stays null, so the counter updates check for
		// null.
		if (!_directEventScore.m_bEnable) {
			_numKillMc = _dialogMc.getChildByName("killnum") as MovieClip;
			TextControl.setText(_numKillMc.getChildByName("textDt"), "0");

			TextControl.setIdText(_dialogMc.getChildByTree("killTitle.textMc.textDt"), 710/*TID_3key_159515_HASIRU_MEMBOR_R*/);
			TextControl.setIdText(_dialogMc.getChildByName("numGuideDt"), 110/*TID_3key_0003_PHOTORESULT_000110*/);
		} else {
			TextControl.setText(_resultBaseMc.getChildByTree("result.killTitle.textMc.textDt") as TextField, string.Empty);
			TextControl.setText(_resultBaseMc.getChildByTree("result.numGuideDt") as TextField, string.Empty);
			TextControl.setText(_resultBaseMc.getChildByTree("result.killnum.textDt") as TextField, string.Empty);
		}


		// マスク
		MovieClip	deadMask1 = _resultBaseMc.getChildByTree("result.deadMonsters_mask1Mc") as MovieClip;
		deadMask1.setMask(_resultBaseMc.getChildByTree("result.mask1Mc"));
		MovieClip	itemMask1 = _resultBaseMc.getChildByTree("result.itemNull_mask2Mc") as MovieClip;
		itemMask1.setMask(_resultBaseMc.getChildByTree("result.mask2Mc"));
	}

	//--------------------------------------------------------
	// オープン
	//--------------------------------------------------------
	protected	virtual void	_controlOpen() {
		// When the open timeline reaches "end", the BGM loaded in _stepLoading starts and the icon
		// phase begins.
		if (_resultBaseMc.currentLabel == "end") {
			_playResultBgm();
			_step(STEP_DEAD_MONSTER);

			// リスト表示
			ProcessMain.getInstance().m_teamBBS.enable(true);
		}
	}

	protected	virtual void	_playResultBgm() {
		AsSoundManager.getInstance().playBgm(_battleParam.m_fieldInfo.m_bgmMain, 1000);
	}

	//--------------------------------------------------------
	// 倒した敵を生成
	//--------------------------------------------------------
	protected	virtual void	_createMonster() {
		// Creates one result monster per dead monster in the journey result, alternating the flip:
		// the first is flipped, the second is not, the third is flipped, and so on.
		BattleResultMonster	monster = null;
		bool	bFlipX = true;
		// 死亡したモンスターアイコンの表示に必要なデータを生成して配列に格納する
		foreach (BattleMonsterInfo battleMonsterInfo in ProfileSystem.m_profileJourneyResult.m_deadMonster) {
			monster = new BattleResultMonster(battleMonsterInfo.m_speciesId);						// バトルリザルト用モンスター
			monster.m_bIcon = false;
			monster.setDeadScale(ICON_DEAD_SCALE);
			monster.m_bFlipX = bFlipX;
			_aMonsterDead.Add(monster);
			bFlipX = !bFlipX;
		}

		// プレイヤー、モンスター
		_addChildMonster();
	}
	// 影を表示したり、mask内のレイヤに入れたり
	protected	virtual void	_addChildMonster() {
		MovieClip resultParentMc = _resultBaseMc.getChildByName("result") as MovieClip;							// resultレイヤのMC
		// Monsters are placed into slots Mons01, Mons02 and so on, two-digit numbered. When a slot
		// number is missing, placement wraps to Mons01. Example: with slots 01 to 05 and seven
		// monsters, the sixth goes to Mons01 and the seventh to Mons02.
		int monsterNo = 1;
		foreach (BattleResultMonster monster in _aMonsterDead) {
			MovieClip		monsterRootMc = resultParentMc.getChildByTree("deadMonsters_mask1Mc.Mons"+Printf.printf("%02d", monsterNo)) as MovieClip;									// モンスターを格納するルートのMC
			if (monsterRootMc == null) {
				monsterNo = 1;
				monsterRootMc = resultParentMc.getChildByTree("deadMonsters_mask1Mc.Mons"+Printf.printf("%02d", monsterNo)) as MovieClip;									// モンスターを格納するルートのMC
			}
			monster.setParent(monsterRootMc);
			++monsterNo;
		}
	}
	// モンスターをレイヤーから削除する(viewも外す）
	protected	virtual void	_removeChildMonster() {
		// Sets each monster's parent to null.
		foreach (BattleResultMonster monster in _aMonsterDead) {
			monster.setParent(null);
		}
	}

	//--------------------------------------------------------------------------------
	// ボタン押下を許可・不許可
	//--------------------------------------------------------------------------------
	protected	virtual void	_nextBtnEnable(bool enable) {
		// The btn_effect child is shown exactly while NEXT is enabled. The null checks make this
		// do nothing once release has cleared the buttons.
		if (_btNext != null) {
			_btNext.enable(enable);
			_dialogMc.getChildByName("btn_effect").visible = enable;
		}
		if (_btList != null) {
			_btList.enable(enable);
		}
	}

	//--------------------------------------------------------------------------------
	// ボタン押下
	//--------------------------------------------------------------------------------
	protected	virtual void	_cbClickNext(ButtonBase buttonMc, AsPoint pt) {
		// ボタン押下できないように
		_nextBtnEnable(false);
		// ボタンをはずす
		ButtonManager.getInstance().delButton(_btNext, true);

		// 救助
		if(ProfileSystem.m_profileJourneyResult.m_bScout) {
			// ターンへ
			_step(STEP_TURN);
		} else {
			_step(STEP_EXIT);
		}
	}

	//--------------------------------------------------------------------------------
	// ボタン押下2(リストボタン)
	//--------------------------------------------------------------------------------
	protected	virtual void	_cbClickList(ButtonBase buttonMc, AsPoint pt) {
		// ボタン押下できないように
		_nextBtnEnable(false);

		// The first press builds the popup from each friendly monster's profile. Later presses
		// re-attach the same popup and restart it.
		if (_growPop == null) {
			ArrayList		aMonsters = new ArrayList();
			foreach (BattleMonster battleMonster in _aMonsters) {
				aMonsters.Add(battleMonster.m_profMons);
			}
			_growPop = new BattleResultGrowPopup(aMonsters);
			this.addChild(_growPop);
		} else {
			this.addChild(_growPop);
			_growPop.Start();
		}
	}

	//--------------------------------------------------------
	// マウス入力でのスキップ受付
	//--------------------------------------------------------
	protected	virtual bool	_cbMouseSkip(CEvent e) {
		// 演出飛ばし処理
		switch (_phase) {
		case STEP_DEAD_MONSTER:			// 倒したモンスターアイコンの表示
			if (_skipDeadMonster()) {
				return	_skipDeadAft();
			}
			return	true;
		case STEP_DEAD_AFT:				// 倒したモンスターアイコンの表示後
			return	_skipDeadAft();
		case STEP_ADDED_AFT:			// 入手アイテム反映後
			return	_skipAddedAft();
		case STEP_CARRIAGE_LEVELUP:		// 馬車レベルアップ
			return	_skipCarriageLevelup();
		}
		return	false;
	}

	//--------------------------------------------------------------------------------
	// 入手アイテムの位置を取得
	//--------------------------------------------------------------------------------
	public	virtual AsPoint	getItemPosition(int itemCategory) {
		// Delegates to the item list, which exists only from STEP_ITEM_LIST onward.
		return	_battleResultItem.getItemPosition(itemCategory);
	}

	protected	virtual void	_startBBS() {
		// Starts and shows the team board in the parade-result layout with a callback that does
		// nothing. It is called at open and again each time the grow popup closes.
		ProcessMain.getInstance().m_teamBBS
			.start(this, ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE_RESULT, (bool bOpened) => { }).show(true);
	}
}
