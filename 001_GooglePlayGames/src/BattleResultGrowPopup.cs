/*
 * Shows the post-battle growth popup: one slot per carriage-party monster with name, level, rank,
 * HP/MP and experience bar, plus level-up effects. Construction runs the whole setup
 * synchronously: the INIT step builds the close button and shortcut menu, fills the slots through
 * _monsInit, then calls Start, which moves the popup into the OPEN in-animation. The owner calls
 * Control every frame; most phase changes come from callbacks (animation end, event script end,
 * close click, out-animation end). A click on a slot opens the shortcut menu, and its detail
 * choice opens the status window until that window closes. STEP_END sets m_bEnd, and release then
 * frees everything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class BattleResultGrowPopup : MovieClip
{
	// IDの順番はswfのChildrenの順番を参照
	protected const int ID_UI_MONS_GROW_LIST = 0;

	// step
	protected const int STEP_NONE = 0;
	protected const int STEP_INIT = 1;
	protected const int STEP_OPEN = 2;
	/// <summary>
	/// No _step or Control case handles this value, so the popup sits idle here until
	/// _cbEndGrowEventScript moves it to STEP_MAIN.
	/// </summary>
	protected const int STEP_EVENT = 3;
	protected const int STEP_MAIN = 4;
	protected const int STEP_INFO = 5;
	protected const int STEP_CLOSE = 7;
	protected const int STEP_END = 8;
	private const int ICON_SIZE = 120;

	//エンドフラグ
	public bool m_bEnd = false;

	/// <summary>
	/// Starts at STEP_NONE, so the constructor's _step(STEP_INIT) passes the same-phase check in
	/// _step.
	/// </summary>
	protected int		_phase									= 0;

	// 画面要素
	protected MovieClip			_GrowListMc = null;
	protected InStayOutClip		_GrowListClip = null;
	protected ButtonBase		_closeBtn = null;
	

	// var
	protected ArrayList		_aMonsterList         = new ArrayList();
	/// <summary>
	/// Holds only the params that were given a screen slot; _aMonsterList holds those first and
	/// then every other param.
	/// </summary>
	protected ArrayList		_aScreenMonsterList   = new ArrayList();
	protected ArrayList		_aLevelupProfile      = null;
	protected ArrayList		_aMonster             = null;
	protected ArrayList		_aLevelupEffect       = null;
	/// <summary>
	/// Set by _cbMouseDown when a slot's hit area is clicked, cleared by a cancel in
	/// _cbMonsterMenu, and read by _stepInfo to pick the profile to open.
	/// </summary>
	private MonsterLevelupParam _selectMonster      = null;    // タッチしたモンスター情報
	private MonsterStatusWindow _statusWnd          = null;    // モンスターステータス画面
	protected MonsterShortCutMenu	_shortCutMenu    = null;

	//--------------------------------------------------
	public BattleResultGrowPopup(ArrayList aMonster)
	{
		// Takes the first path that getSwfPath returns as the swf to build this popup's movie clip
		// from.
		_GrowListMc = ResourceManager.getInstance().createResource("MonsGrowListPopup", (string)getSwfPath()[0]);
		this.addChild(_GrowListMc);
		

		
					
		_GrowListClip = null;
		_closeBtn = null;
		_selectMonster = null;
		_statusWnd = null;

		_aMonsterList = new ArrayList();
		_aScreenMonsterList = new ArrayList();
		_aLevelupProfile = new ArrayList();
		_aMonster = aMonster;

		// Returns only after INIT has run, _monsInit has filled the slots and Start has switched
		// to STEP_OPEN.
		_step(STEP_INIT);
	}

	/**
	 * 初期化用のswfパスの取得
	 */
	public static ArrayList getSwfPath()
	{
		ArrayList aPath = new ArrayList(new string[] {
			"UserInterface/UI_MonsGrowList.swf",
		});
		
		return aPath;
	}

	//-------------------------------------------------------------------------
	// リリース
	//-------------------------------------------------------------------------
	public void release()
	{
		// ボタン解放
		ButtonManager.getInstance().delButton(_closeBtn, true);
		// _closeBtn is dereferenced without a null check, so release must not run before _stepInit
		// has created the button.
		_closeBtn.release();
		_closeBtn = null;

		// _aScreenMonsterList解放
		AScomp.splice(_aScreenMonsterList, 0, -1, null);
		_aScreenMonsterList = null;

		// _aMonsterList解放
		foreach (MonsterLevelupParam param in _aMonsterList) {
			// _pListIcon解放
			if (param.m_pListIcon != null) {
				param.m_pListIcon.release();
				param.m_pListIcon = null;
			}
			// Every param gets m_icon2, but only carriage-party params have an m_pListIcon, which
			// is why only the list icon is null-checked.
			param.m_icon2.release();
			param.m_icon2 = null;
		}
		AScomp.splice(_aMonsterList, 0, -1, null);
		_aMonsterList = null;

		// _aLevelupProfile解放
		_aLevelupProfile = null;
		
		// _selectMonster解放
		_selectMonster = null;
		
		// クラス変数解放
		_statusWnd = null;

		// エフェクト解放
		foreach (EffectLevelupInStayOut levelupEffect in _aLevelupEffect) {
			levelupEffect.release();
		}
		_aLevelupEffect = null;

		if (_GrowListClip != null)
		{
			_GrowListClip.release();
		}
		_GrowListClip = null;
		this.removeChild(_GrowListMc);
		
		// Removes the mouse-down callback that _stepInit registered.
		InputManager.getInstance().delMouseCallback(this);
	}

	/**
	 * フェーズ開始
	 */
	protected void _step(int phase)
	{
		// A repeated request for the current phase is ignored. _phase is assigned before the
		// switch, so a step method can call _step itself: _stepInit calls Start, which switches to
		// STEP_OPEN before INIT returns.
		if (_phase != phase)
		{
			// フェーズ変更
			_phase = phase;
			
			// 初期化
			switch( _phase )
			{
			case STEP_INIT:		_stepInit();	break;
			case STEP_OPEN:		_stepOpen();	break;
			case STEP_MAIN:		_stepMain();	break;
			case STEP_INFO:		_stepInfo();	break;
			case STEP_CLOSE:	_stepClose();	break;
			case STEP_END:		_stepEnd();		break;
			}
		}
	}

	/**
	 * コントロール
	 */
	public bool Control()
	{
		// Most per-phase control methods are empty; the popup advances through callbacks rather
		// than polling here.
		switch (_phase)
		{
		case STEP_INIT:  _controlInit();	break;
		case STEP_OPEN:  _controlOpen();	break;
		case STEP_MAIN:  _controlMain();	break;
		case STEP_INFO:  _controlInfo();	break;
		case STEP_CLOSE: _controlClose();	break;
		case STEP_END:   _controlEnd();		break;
		}

		// The monster params, level-up effects, status window and shortcut menu are updated every
		// frame in every phase. This needs _aLevelupEffect to exist, and _monsInit creates it.
		foreach (MonsterLevelupParam param2 in _aMonsterList)
		{
			param2.Control();
		}
		
		foreach (EffectLevelupInStayOut obj in this._aLevelupEffect)
		{
			obj.control();
		}
		
		if (_statusWnd != null)
		{
			_statusWnd.control();
		}
		
		if (_shortCutMenu != null)
		{
			_shortCutMenu.control();
		}
		
		// Always returns true, whatever the phase.
		return true;
	}
	
	/**
	 * 再生開始
	 */
	public void Start()
	{
		// The team board is disabled first and then started again through start(...).show(true)
		// with the parade-result display type.
		ProcessMain.getInstance().m_teamBBS.enable(false);
		// This push is undone by the pop in _stepEnd, so the close button is registered on its own
		// button layer.
		ButtonManager.getInstance().push();
		ButtonManager.getInstance().addButton(_closeBtn, ID_UI_MONS_GROW_LIST, false);
		m_bEnd = false;

		// チーム掲示板
		ProcessMain.getInstance().m_teamBBS.start(
			this,
			ButtonManager.getInstance(),
			ProcessMain.TeamBBSAdapter.DISP_TYPE.PARADE_RESULT,
			delegate(bool bOpened) {
				// 何もしない
			}
		).show(true);
		_step(STEP_OPEN);
	}
	
	/*
	 * スキップはしない
	 */
	public bool Skip()
	{
		switch (_phase)
		{
		case STEP_OPEN:
			// During the in-animation this only sets the clip's m_bStay flag; in every phase the
			// method reports false.
			_GrowListClip.m_bStay = true;
			return false;
		}
		return false;
	}

	//-------------------------------------------------------------------------
	// フェーズ:初期表示
	//-------------------------------------------------------------------------
	protected void _stepInit()
	{
		// 入退場ムービークリップ
		_GrowListClip = new InStayOutClip(_GrowListMc, false);
		
		// 閉じるボタン設定
		MovieClip btnMc = _GrowListMc.getChildByTree("monsGrowListMc.closeBtn") as MovieClip;
		// A click runs _cbClickClose. The button stays disabled until _stepMain, so it cannot
		// close the popup during the in-animation.
		_closeBtn = new ButtonBase(
			btnMc,
			_cbClickClose,
			null,
			null,
			null);
		_closeBtn.enable(false);

		//閉じるテキスト
		TextControl.setIdText(btnMc.getChildByTree("textMc.textDt"), 10);

		// リスト名前
		TextControl.setIdText(_GrowListMc.getChildByTree("monsGrowListMc.detailTextMc.textMc.textDt"), 724);

		//ショートカットメニュー
		_shortCutMenu = new MonsterShortCutMenu();

		// マウスボタンチェック
		InputManager.getInstance().addMouseCallback(this, 0, null, null, null, _cbMouseDown, 0);
		
		// モンスター関連の初期化
		_monsInit();

		// 初期化終了
		Start();
	}
	
	protected void _controlInit()
	{

	}
	
	/**
	 * モンスター初期化
	 */
	protected void _monsInit()
	{
		_aMonsterList = new ArrayList();

		// 更新対象のモンスタープロフィールを取得
		_aLevelupProfile = ProfileSystem.m_profileJourneyResult.m_aLevelUpMonster;

		ArrayList aMonsList = new ArrayList();
		_aLevelupEffect = new ArrayList();
		int index = 0;
		foreach (ProfileMonsterLevelup proLv in _aLevelupProfile)
		{
			ProfileMonster prof = null;
			// Finds the full monster profile with the same unique id by a linear search through
			// the list given to the constructor.
			foreach (ProfileMonster pMon in _aMonster)
			{
				if (pMon.m_uniqId == proLv.monsUniqId) {
					prof = pMon;
					break;
				}
			}

			// 設定
			prof.m_profLvup = proLv;

			// 経験値 =< 現レベルの最小値の場合は現レベルの最小値を設定
			if (prof.m_nowExp <= AScomp.toInt(proLv.aExpNext[0]))
			{
				prof.m_nowExp = AScomp.toInt(proLv.aExpNext[0]);
			}

			MonsterLevelupParam param = new MonsterLevelupParam();
			param.m_pLevelupProfile = proLv;
			param.m_pMonsterProfile = prof;
			param.m_icon2 = new MonsterIcon(prof.m_speciesId, prof.m_bDead);
			param.m_icon2.m_iconSize = ICON_SIZE;

			// 馬車番成分有無設定
			param.m_bCartParty = prof.m_bCarriageParty;

			// 馬車番格納有りのモンスター
			if (prof.m_bCarriageParty)
			{
				// モンスター枠MC設定
				MovieClip targetMc = _GrowListMc.getChildByTree("monsGrowListMc.monsters.monster" + Printf.printf("%02d",index)) as MovieClip;

				// MonsterLevelupParamの設定
				// MonsterIcon
				param.m_pListIcon = new MonsterIcon(prof.m_speciesId, prof.m_bDead);
				param.m_pListIcon.setMotion("stay");
				// The list icon is sized to 80% of the placeholder's width, and the placeholder is
				// then hidden so the icon shows in its place.
				param.m_pListIcon.m_iconSize = targetMc.getChildByName("monsters").width * 0.8f;
				param.m_pListIcon.setParent(targetMc.getChildByName("monsterMc") as DisplayObjectContainer);
				targetMc.getChildByName("monsters").visible = false;

				// 名前
				TextControl.setText(targetMc.getChildByTree("MonsLvNameMc.TextDt"), prof.m_nick);

				// レベル
				string levelColor = MonsterCommon.getStatusCapColor(prof.m_level, prof.m_levelMax, 9999);
				TextControl.setText(targetMc.getChildByTree("levelMc.TextDt"), levelColor+prof.m_level);

				// 経験値表示
				int nNRank = proLv.aExpNext.Count - 1;  // 経験値の領域番号
				// The bar uses the last two thresholds: if aExpNext holds 3 entries, nNRank is 2
				// and the bar runs from aExpNext[1] to aExpNext[2].
				SetExpBar(targetMc, AScomp.toInt(prof.m_nowExp), AScomp.toInt(proLv.aExpNext[nNRank-1]), AScomp.toInt(proLv.aExpNext[nNRank]));

				// HPMP
				MonsterCommon.initializeHpMpMc(targetMc.getChildByName("HpMpBarMc"));
				MonsterCommon.updateHpMpMc(targetMc.getChildByName("HpMpBarMc"), prof.m_nowHp, prof.m_totalHp, prof.m_nowMp, prof.m_totalMp);

				// 表示場所をNext（MC）に保存
				param.m_nextPt.x = _GrowListMc.getChildByTree("monsGrowListMc.monsters.monster" + Printf.printf("%02d",index)).x;
				param.m_nextPt.y = _GrowListMc.getChildByTree("monsGrowListMc.monsters.monster" + Printf.printf("%02d",index)).y;

				// Rank
				targetMc.getChildByName("rankMc").StopLabel(MonsterCommon.A_LABEL_RANK[prof.m_rank]);

				// CapRank
				MonsterCommon.setupTextCapRank(targetMc.getChildByName("rankMc"), prof.m_capRank);

				param.m_mc = targetMc;
				// Initialize is called only after m_mc and the profiles are set.
				param.Initialize();
				
				// レベルアップ
				if (param.m_bCartParty && param.m_pLevelupProfile.ofsLevel > 0)
				{
					string levelColor2 = MonsterCommon.getStatusCapColor(param.m_pMonsterProfile.m_level, param.m_pMonsterProfile.m_levelMax, 9999);
					TextControl.setText(param.m_mc.getChildByTree("levelMc.TextDt"), levelColor2+param.m_pMonsterProfile.m_level);
					EffectLevelupInStayOut levelupEffect = new EffectLevelupInStayOut(param.m_mc.getChildByTree("levelupMc") as MovieClip);
					levelupEffect.startIn(param.m_pLevelupProfile.ofsLevel, param.m_pMonsterProfile.m_level == param.m_pMonsterProfile.m_levelMax);
					_aLevelupEffect.Add(levelupEffect);
					param.m_mc.getChildByName("LvupEffMc").playLabel("in");
					param.m_bLevelup = true;
				}
							
				// skipAnimation runs for every on-screen param, whether or not it levelled up.
				param.skipAnimation();
				
				_aMonsterList.Add(param);
				_aScreenMonsterList.Add(param);
				index++;
			}
			else
			{
				param.m_mc = null;
				aMonsList.Add(param);
			}
		}

		// 残りのモンスター
		foreach (MonsterLevelupParam param in aMonsList)
		{
			_aMonsterList.Add(param);
		}

		// パーティにいないモンスターは非表示
		for (; index < 15; index++)
		{
			MovieClip mc = _GrowListMc.getChildByTree("monsGrowListMc.monsters.monster"+Printf.printf("%02d", index))as MovieClip;
			if (mc != null)
				mc.visible = false; // 非表示
		}
	}

	// モンスターの経験値
	protected void SetExpBar(MovieClip mc, int sNow, int sStart, int sEnd)
	{
		// The bar frame is the floored percentage through the current range: now 150, start 100,
		// end 200 gives 50 / 100 * 100 = 50, so the meter stops on frame 50.
		float fNowGraph = sNow - sStart;
		float fNext = Mathf.Floor(fNowGraph / (float)(sEnd - sStart)*100);
		mc.getChildByName("ExpMater").StopLabel((int)fNext);
	}

	//-------------------------------------------------------------------------
	// フェーズ:IN表示
	//-------------------------------------------------------------------------
	protected void _stepOpen()
	{
		_GrowListClip.startIn(null);
	}
	
	/// <summary>
	/// Waits for the in-animation to end, then either hands control to an event script or enters
	/// the main phase.
	/// </summary>
	protected void _controlOpen()
	{
		// IN完了後は待機
		if (_GrowListClip.m_bAnim == false)
		{
			// イベントの確認
			if (EventScriptManager.getInstance().checkStart(_cbEndGrowEventScript, EventTriggerID.BATTLE_RESULT_GROW, delegate(uint eventId, ArrayList aArg){ return true; }))
			{
				_step(STEP_EVENT);
			}
			else
			{
				_step(STEP_MAIN);
			}
		}
	}

	/**
	 * スクリプト終了コールバック
	 */
	protected void _cbEndGrowEventScript(int value)
	{
		_step(STEP_MAIN);
	}
	
	//-------------------------------------------------------------------------
	// フェーズ:メイン
	//-------------------------------------------------------------------------
	protected void _stepMain()
	{
		// 閉じるボタンを有効にする
		_closeBtn.enable(true);
	}
	
	protected void _controlMain()
	{
	}
	
	//-------------------------------------------------------------------------
	// フェーズ:INFO
	//-------------------------------------------------------------------------
	protected void _stepInfo()
	{

		// This push is undone by the pop in _onEndCloseStatusWnd when the status window closes.
		ButtonManager.getInstance().push();

		// 馬車番格納モンスターのProfileMonster情報を取得
		List<ProfileMonster> fillter = new System.Collections.Generic.List<ProfileMonster>();
		foreach (MonsterLevelupParam param in _aMonsterList)
		{
			if (param.m_mc != null)
			{
				// The slots are hidden while the status window is open and shown again in
				// _onEndCloseStatusWnd.
				param.m_mc.visible = false;
			}
			if (param.m_pMonsterProfile.m_bCarriageParty)
			{
				fillter.Add(param.m_pMonsterProfile);
			}
		}

		_statusWnd = new MonsterStatusWindow(this);
		_statusWnd.addEventListener("APPEVENT_WND_END_CLOSE", _onEndCloseStatusWnd);
		// Needs _selectMonster, which _cbMonsterMenu checks before it switches to STEP_INFO. The
		// filter list holds the carriage-party profiles in _aMonsterList order.
		_statusWnd.open(_selectMonster.m_pMonsterProfile, false,false, false, false, fillter);
	}
	
	protected void _controlInfo()
	{
	}

	private void _onEndCloseStatusWnd(CEvent cevent)
	{
		// Restores the button layer that was active before _stepInfo pushed a new one, then
		// re-enables closing and shows the slots again.
		ButtonManager.getInstance().pop();
		_closeBtn.enable(true);

		foreach (MonsterLevelupParam param in _aMonsterList)
		{
			if (param.m_mc != null)
			{
				param.m_mc.visible = true;
			}
		}
		_step (STEP_MAIN);
	}

	//-------------------------------------------------------------------------
	// フェーズ:OUT表示
	//-------------------------------------------------------------------------
	protected void _stepClose()
	{
		// Disabling closes off a second click while the out-animation plays; _cbStartOut moves on
		// to STEP_END when it finishes.
		_closeBtn.enable(false);
		_GrowListClip.startOut(_cbStartOut, false);
	}

	protected void _controlClose()
	{

	}

	protected void _stepEnd()
	{
		// m_bEnd is the public completion flag; Start resets it to false.
		m_bEnd = true;
		_closeBtn.reset();
		ButtonManager.getInstance().delButton(_closeBtn, true);
		ButtonManager.getInstance().pop();
	}

	protected void _controlEnd()
	{

	}

	//-------------------------------------------------------------------------
	// ボタン
	//-------------------------------------------------------------------------
	/**
	 * 閉じるボタン選択コールバック
	 */
	protected void _cbClickClose(ButtonBase buttonMc, AsPoint pt)
	{
		_step(STEP_CLOSE);
	}

	/**
	 * 退場コールバック
	 */
	protected void _cbStartOut(InStayOutClip wnd)
	{
		_step(STEP_END);
	}

	/**
	 * マウスクリック
	 */
	protected bool _cbMouseDown(CEvent cevent)
	{
		// Clicks count only in the main phase, so they are ignored during the in-animation, while
		// the status window is open and while closing.
		if (_phase != STEP_MAIN) {
			return false;
		}
		
		//画面座標の取得
		AsPoint globalPt = InputManager.getInstance().getPoint();
		
		// モンスターのあたり判定
		for (int i=0; i<_aMonsterList.Count; i++)
		{
			// List position i is tested against slot i's menuColl hit area; the first hit wins.
			MovieClip menuColl = _GrowListMc.getChildByTree("monsGrowListMc.monsters.monster"+Printf.printf("%02d",i) +".menuColl") as MovieClip;
			MonsterLevelupParam a_param = _aMonsterList[i] as MonsterLevelupParam;
			// メニュー位置以外はクリックは無反応
			if ((a_param != null) && (menuColl != null) && (menuColl.hitTestPoint(globalPt.x, globalPt.y) == true))
			{
				_selectMonster = a_param;
				// _cbMonsterMenu receives the menu choice.
				_shortCutMenu.open (ProcessMain.getInstance().getPriority(1),_cbMonsterMenu,true,1);
				break;
			}
		}
		// Reports false whether or not a monster was hit.
		return false;
	}
	
	/*
	 * ボタンから応答
	 */
	protected void _cbMonsterMenu(int select)
	{
		switch (select)
		{
		//詳細
		case 2:
			// Opening the info phase needs a selected monster; the close button is disabled first
			// and re-enabled when the status window closes.
			if (_selectMonster != null)
			{
				_closeBtn.enable(false);
				_step(STEP_INFO);
			}
			break;
		//キャンセル
		default:
			_selectMonster = null;
			break;
		}
	}
}
