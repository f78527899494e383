/*
 * Runs the lottery result screen as a phase machine that is polled each frame: the owner calls
 * start() once, then control() every frame until isDone() returns true. _step runs a phase's
 * one-time entry method, and control() runs that phase's per-frame method. Phases advance either
 * by polling (resource loading, frame labels of the main clip, window end flags) or from button,
 * window and network callbacks. The manager's rewards fill a scroll list whose check buttons pick
 * what to sell, and a confirmation window then sends one bulk mail-sell request and refreshes
 * gold. Monster, equipment and item detail views open from the list, and closing them returns to
 * the main phase.
 */
using System.Collections;
/**
 * ジャンボくじ結果画面
 */
public class LotteryResult
{
	// ==============================================================
	// ■ローカル定数
	// ==============================================================
	private const int	_PHASE_INVALID				= -1;	// 不正値
	/// <summary>
	/// IDLE has no entry or per-frame method, so nothing phase-specific runs in it; the screen uses
	/// it both before start() and while waiting for the sell response.
	/// </summary>
	private const int	_PHASE_IDLE					= 0;	// 待機
	private const int	_PHASE_LOAD					= 1;	// ロード
	private const int	_PHASE_INIT					= 2;	// 初期化
	private const int	_PHASE_FADE_IN				= 3;	// フェードイン
	private const int	_PHASE_MAIN					= 4;	// メイン
	private const int	_PHASE_SELL_YN				= 5;	// 売却確認
	private const int	_PHASE_SELL					= 6;	// 売却
	private const int	_PHASE_MONSTER_DETAIL		= 7;	// モンスター詳細
	private const int	_PHASE_EQUIP_DETAIL			= 8;	// 装備品詳細
	private const int	_PHASE_ITEM_DETAIL			= 9;	// アイテム詳細
	private const int	_PHASE_FADE_OUT				= 10;	// フェードアウト
	private const int	_PHASE_EXIT					= 11;	// 終了
	private const int	_PHASE_DONE					= 12;	// 終了

	// ==============================================================
	// ■ローカル変数
	// ==============================================================
	// 表示ツリー
	private pumpkin.display.DisplayObjectContainer	_parent			= null;		// 親
	/// <summary>
	/// Hosts the sell confirmation window, the monster status window and _detailSpr.
	/// </summary>
	private pumpkin.display.DisplayObjectContainer	_sellParent		= null;		// 売却親
	private pumpkin.display.Sprite					_uiSpr			= null;		// UIスプライト
	/// <summary>
	/// Added under _sellParent rather than _parent; the equipment and item detail views are built
	/// on it.
	/// </summary>
	private pumpkin.display.Sprite					_detailSpr		= null;		// 詳細用スプライト
	/// <summary>
	/// Created in INIT; its frame labels "in", "stay", "out" and "end" drive the fade phases.
	/// </summary>
	private pumpkin.display.MovieClip				_mainMc			= null;		// アイテムMC

	// フェーズ管理
	private int
		_phase						= 0;		// 内部フェーズ

	/// <summary>
	/// Created in INIT and released and nulled either in FADE_OUT or when a sale is confirmed;
	/// control() stops ticking it once it is null.
	/// </summary>
	private LotteryResultList	_scrollList = null;
	private ButtonBase			_sellButton = null;
	private LotterySellWindow	_sellWindow = null;

	private LotteryManager		_lotManager = null; //!< リザルトのIDのリストがそのマネージャーからもらえる
	/// <summary>
	/// Taken from the manager's m_aResultInfo; every loop in this class reads its elements as
	/// LotteryResultInfo.
	/// </summary>
	private ArrayList			_aInfo = null; // 報酬結果
	/// <summary>
	/// Set by the row callbacks before a detail phase is entered; each detail entry method falls
	/// back to MAIN when the field it needs is null.
	/// </summary>
	private LotteryInfo			_selectInfo = null; // 詳細の対象となるアイテム
	private CharaWnd			_charWnd = null;
	private MonsterStatusWindow	_monsDetail = null;
	private EquipItemDetail		_equipDetail = null;
	private HoldItemListItemDetail _itemDetail = null;

	/// <summary>
	/// Called with false at construction and on entering MAIN and SELL_YN; this class never passes
	/// true.
	/// </summary>
	private ZnCallback.BoolCallback _backBtnEnableFunc = null;		// 戻るボタン制御
	/// <summary>
	/// Invoked when a sale completes so the displayed gold can be refreshed.
	/// </summary>
	private ZnCallback.DefaultCallback _goldFunc = null;
	/// <summary>
	/// Supplies message texts by number for the window, the list rows and the character lines.
	/// </summary>
	protected AreaCampFacilitiesConversation _messageSet = null;
	// キャラウィンドウの位置
	protected static AsPoint _CHAR_WND_POS = new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W),
														AScomp.toFloat(576) - 8.0f);

	/// <summary>
	/// Filled when a sale is confirmed and kept until the response arrives, when the same IDs are
	/// handed to the manager.
	/// </summary>
	private ArrayList			_aMailId = null; // 売却のためにIDを保存しておく

	// ===================================================================
	/**
	 * 
	 * @param	parent		親
	 */
	// -------------------------------------------------------------------
	public LotteryResult(pumpkin.display.DisplayObjectContainer	parent,
							pumpkin.display.DisplayObjectContainer sellParent,
							LotteryManager lotManager,
							ZnCallback.BoolCallback backEnableFunc,
							ZnCallback.DefaultCallback goldFunc,
							AreaCampFacilitiesConversation messageSet)
	{
		// ローカル変数の要素を初期化
		_parent = parent;
		_sellParent = sellParent;
		_lotManager = lotManager;
		_aInfo = lotManager.m_aResultInfo;
		_messageSet = messageSet;
		_scrollList = null;
		_sellButton = null;

		// 表示オブジェクトツリー構築
		_uiSpr = new pumpkin.display.Sprite();
		// The UI sprite goes under the main parent and the detail sprite under the sell parent, so
		// the detail views appear in the sell layer.
		_parent.addChild(_uiSpr);

		_detailSpr = new pumpkin.display.Sprite();
		_sellParent.addChild(_detailSpr);

		_backBtnEnableFunc = backEnableFunc;
		_goldFunc = goldFunc;

		// A null callback is allowed; when one is given, the back button starts disabled.
		if(_backBtnEnableFunc != null) {
			_backBtnEnableFunc(false);
		}

		// Nothing else happens until start() is called.
		_phase = _PHASE_IDLE;
	}

	// ===================================================================
	/**
	 * 解放処理
	 */
	// -------------------------------------------------------------------
	public void release()
	{
		// MAIN registers the sell button with the ButtonManager, so it is unregistered there
		// before the reference is dropped.
		if(_sellButton != null) {
			ButtonManager.getInstance().delButton(_sellButton, true);
			_sellButton = null;
		}
		if(_sellWindow != null) {
			_sellWindow.release();
		}
		_sellWindow = null;
		if(_scrollList != null) {
			_scrollList.release();
		}
		_scrollList = null;
		// 親オブジェクトがあったら削除
		if(_mainMc != null && _mainMc.parent != null ) {
			// The list and the window clip sit inside the main clip, so detaching it takes them
			// off the display tree as well.
			_mainMc.parent.removeChild(_mainMc);
		}
		// 参照解除
		_parent = null;
		_uiSpr = null;
		_detailSpr = null;
		_mainMc = null;
		_backBtnEnableFunc = null;
	}

	// ===================================================================
	/**
	 * 
	 * @return
	 */
	// -------------------------------------------------------------------
	public void start()
	{
		// Only acts in IDLE; because the wait for the sell response also uses IDLE, a call at that
		// point would begin LOAD again.
		if(_phase == _PHASE_IDLE)	{ _step(_PHASE_LOAD); }
	}

	// ===================================================================
	/**
	 * 終了確認
	 * @return
	 */
	// -------------------------------------------------------------------
	public bool isDone()
	{
		// 次の状態に遷移してよい場合
		if(_phase == _PHASE_DONE)	{ return true; }
		return false;
	}

	// -------------------------------------------------------------------
	/**
	 * フェーズ切り替え
	 * @param	phase
	 */
	// -------------------------------------------------------------------
	private void _step(int phase)
	{
		// Asking for the phase already current does nothing. Entry methods may call _step
		// themselves, as INIT and EXIT do, which nests the switch and leaves _phase at the last
		// phase requested.
		if(_phase != phase) {
			_phase = phase;
			switch(_phase) {
			case _PHASE_LOAD:		_stepLOAD();		break;
			case _PHASE_INIT:		_stepINIT();		break;
			case _PHASE_FADE_IN:	_stepFADE_IN();		break;
			case _PHASE_MAIN:		_stepMAIN();		break;
			case _PHASE_SELL_YN:	_stepSELL_YN();		break;
			case _PHASE_SELL:		_stepSELL();		break;
			case _PHASE_MONSTER_DETAIL: _stepMonsterDetail(); break;
			case _PHASE_EQUIP_DETAIL: _stepEquipDetail(); break;
			case _PHASE_ITEM_DETAIL: _stepItemDetail(); break;
			case _PHASE_FADE_OUT:	_stepFADE_OUT();	break;
			case _PHASE_EXIT:		_stepEXIT();		break;
			case _PHASE_DONE:		_stepDONE();		break;
			}
		}
	}

	// -------------------------------------------------------------------
	/**
	 * フェーズ制御
	 */
	// -------------------------------------------------------------------
	public void control()
	{
		switch(_phase) {
		case _PHASE_LOAD:		_controlLOAD();			break;
		case _PHASE_INIT:		_controlINIT();			break;
		case _PHASE_FADE_IN:	_controlFADE_IN();		break;
		case _PHASE_MAIN:		_controlMAIN();			break;
		case _PHASE_SELL_YN:	_controlSELL_YN();		break;
		case _PHASE_SELL:		_controlSELL();			break;
		case _PHASE_MONSTER_DETAIL: _controlMonsterDetail(); break;
		case _PHASE_EQUIP_DETAIL: _controlEquipDetail(); break;
		case _PHASE_ITEM_DETAIL: _controlItemDetail(); break;
		case _PHASE_FADE_OUT:	_controlFADE_OUT();		break;
		case _PHASE_EXIT:		_controlEXIT();			break;
		case _PHASE_DONE:		_controlDONE();			break;
		}
		// Shared widgets are ticked after the phase method in any phase, as long as they exist;
		// the equipment detail is not ticked here and is polled in its own phase.
		if(_scrollList != null) { _scrollList.control(); }
		if(_charWnd != null) { _charWnd.control(); }
		if(_monsDetail != null) { _monsDetail.control(); }
		if(_itemDetail != null) { _itemDetail.control(); }
	}

	// ============================================================
	/**
	 * ロード実行
	 */
	// ------------------------------------------------------------
	private void _stepLOAD()
	{
		// アイテム画像のロード
		foreach (LotteryResultInfo info in _aInfo) {
			// Each reward's item icon is queued for loading, and the detail SWF after them;
			// completion is polled in _controlLOAD.
			ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(info.m_info.m_item);
			DebugUtil.assert(item != null, "ないアイテムじゃん");
			string iconFile = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(item, 0, true);
			ResourceManager.getInstance().load(iconFile, null, null, false);
		}
		// 詳細画面のロード
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf", null, null, false);
	}

	// ============================================================
	/**
	 * ロード完了確認
	 */
	// ------------------------------------------------------------
	private void _controlLOAD()
	{
		// 読み込みが終了した時点で終了
		if(ResourceManager.getInstance().isLoaded(string.Empty)) {
			// Moves on only after the ResourceManager reports loading finished.
			_step(_PHASE_INIT);
		}
	}

	// ============================================================
	/**
	 * 初期化開始
	 */
	// ------------------------------------------------------------
	private void _stepINIT()
	{
		//　リソース生成
		_mainMc = ResourceManager.getInstance().createResource("resultMc", "main/fukubiki.swf");
		// The main clip comes from main/fukubiki.swf and is attached to _uiSpr; the list, the sell
		// button and the texts are all found under its "windowMc" child.
		_uiSpr.addChild(_mainMc);

		var win = _mainMc.getChildByName("windowMc") as pumpkin.display.MovieClip;

		// Touches on a row body go to _cbTouchItem, while _changeList wires each row's detail
		// button to _cbClickDetailBtn.
		_scrollList = new LotteryResultList(win.getChildByName("listMc"), _cbTouchItem);
		_changeList();

		// Starts disabled; MAIN registers it with the ButtonManager and enables it.
		_sellButton = new ButtonBase(win.getChildByName("getBtn"), _cbSell, null, null, null);
		_sellButton.enable(false);

		// 全部売却のテキスト
		TextControl.setIdText(win.getChildByTree("getBtn.textMc.textDt"), 9, false, true);

		// 説明のテキスト
		TextControl.setText(win.getChildByTree("exMc.exDt"), _messageSet.getMessage(49), false, true);

		// 結果タイトルのテキスト
		TextControl.setText(win.getChildByTree("titleMc.titleMc.textDt"), _messageSet.getMessage(50), false, true);

		// キャラウィンドウを作る
		_charWnd = new CharaWnd( 0, 745, null );

		// INIT passes to FADE_IN within this same call, so _controlINIT never gets a frame.
		_step(_PHASE_FADE_IN);
	}

	// ============================================================
	/**
	 * 初期化状態制御
	 */
	// ------------------------------------------------------------
	private void _controlINIT()
	{
	}

	// -------------------------------------------------------------------
	// データからリストへ入れる
	// -------------------------------------------------------------------
	private void _changeList()
	{
		// 大量にリストが増えていた場合は捨てて入れ直す
		_scrollList.reset();
		// One row per reward, in _aInfo order.
		foreach(LotteryResultInfo resultInfo in _aInfo) {
			_scrollList.setItem(resultInfo, _messageSet, _cbClickDetailBtn);
		}
		// リストを押せないように
		_scrollList.setEnable(false);
	}

	// ============================================================
	/**
	 * 初期化アニメーション開始
	 */
	// ------------------------------------------------------------
	private void _stepFADE_IN()
	{
		// 表示開始
		var win = _mainMc.getChildByName("windowMc") as pumpkin.display.MovieClip;
		// The window is shown before the "in" animation starts.
		win.visible = true;
		// フェードイン開始
		ZnUtils.playLabel(_mainMc, "in");
		// 売却可能の有無でボタンOFF
		bool bHasCanSell = false;
		// The sell button stays visible only if at least one reward can be sold; for example,
		// rewards with m_bSell false then true set the flag on the second and stop the loop. Check
		// buttons stay off while fading in.
		foreach (LotteryResultInfo info in _aInfo) {
			if(info.m_bSell) {
				bHasCanSell = true;
				break;
			}
		}
		// 全部授受ボタンの判定を追加
		_scrollList.setCheckBtnEnable(false);
		_sellButton.visible(bHasCanSell);
	}

	// ============================================================
	/**
	 * フェードイン状態制御
	 */
	// ------------------------------------------------------------
	private void _controlFADE_IN()
	{
		// フェードイン終わりまで待機
		if(AScomp.currentFrameLabel(_mainMc) == "stay") {
			// The "stay" label marks the end of the fade-in.
			_step(_PHASE_MAIN);
		}
	}

	// -------------------------------------------------------------------
	// メイン表示
	// -------------------------------------------------------------------
	private void _stepMAIN()
	{
		// Re-entered after each detail view closes and after a cancelled sale, so the row check
		// buttons and the sell button are registered with the ButtonManager again each time.
		if(_backBtnEnableFunc != null) {
			_backBtnEnableFunc(false);
		}
		// ボタンを押すようにする
		foreach(LotteryResultListItem listItem in _scrollList.m_aListItem) {
			ButtonManager.getInstance().addButton(listItem.m_button, 0, false);
		}
		// 全部授受ボタンも押せるように
		ButtonManager.getInstance().addButton(_sellButton, 0, false);
		// Enabled here; _cbSell and the detail phases disable it again.
		_sellButton.enable(true);
		_sellButton.visible(true);
		// リストも選択できるように
		_scrollList.setCheckBtnEnable(true);
		_scrollList.setEnable(true);
	}

	private void _controlMAIN()
	{
	}

	// 一括授受ボタン押下
	private void _cbSell(ButtonBase button, AsPoint pt)
	{
		// 一旦押せないようにする
		_sellButton.enable(false);
		// Row check buttons are unregistered so the checks cannot change while the confirmation is
		// open; MAIN registers them again if the sale is cancelled.
		foreach(LotteryResultListItem item in _scrollList.m_aListItem) {
			ButtonManager.getInstance().delButton(item.m_button, true);
		}
		// 売却へ行く
		_step(_PHASE_SELL_YN);
	}

	private void _stepSELL_YN()
	{
		if(_backBtnEnableFunc != null) {
			_backBtnEnableFunc(false);
		}
		// チェックが入っている物だけ取り出す
		ArrayList hasCheckArr = new ArrayList();
		// With nothing checked, this phase sets the user's new-mail flag and goes straight to
		// FADE_OUT, ending the screen without a sale.
		bool bHasCheck = false;
		// Sum of the checked rows' m_price; for example, checked rows worth 150 and 40 give 190.
		int price = 0;
		int count = 1;
		foreach(LotteryResultListItem item in _scrollList.m_aListItem) {
			if(item.m_bCheck) {
				hasCheckArr.Add(item);
				bHasCheck = true;
				price += item.m_info.m_price;
			}
			count ++;
		}
		// リスト無効化
		_scrollList.setEnable(false);

		// 説明セリフ
		_charWnd.setParentAndPos(_uiSpr, _CHAR_WND_POS);

		// チェック入っていたら出す
		if(bHasCheck) {
			// Opens on _sellParent with the checked rows and their total; pressing yes calls
			// _cbSellYes.
			_sellWindow = new LotterySellWindow(_sellParent, hasCheckArr, price, _cbSellYes, _messageSet);

			// 売却値段ボタン無効化
			_sellButton.enable(false);
		} else {
			// チェックが入っていないときは手紙のボタンを押せるようにする
			ProfileSystem.m_profileUser.m_bNewMail = true;
			// チェックがついていなかったらこのチェックはもうない
			_step(_PHASE_FADE_OUT);
		}
	}

	/// <summary>
	/// Polls the confirmation window; if there is no window, the screen moves to FADE_OUT.
	/// </summary>
	private void _controlSELL_YN()
	{
		if(_sellWindow != null) {
			_sellWindow.control();

			// 終了したら削除
			if(_sellWindow.m_bEnd) {
				// On a confirmed sale, the mail IDs of every checked row go into _aMailId, the
				// list is released, and one NetTaskMailSellMulti request is sent. The screen then
				// waits in IDLE until _cbRecieve. A cancel returns to MAIN.
				if(!_sellWindow.m_bCancel) {
					// このページ通信が完了したら次にスクロールを変えるために
					// 売却後のリストを作っておく(今回あったらチェック外すのと売却ボタンなくすとこ)
					ArrayList afterList = new ArrayList();
					// A new list is made for each confirmation, so IDs from an earlier request are
					// not sent again.
					_aMailId = new ArrayList();
					foreach(LotteryResultListItem item in _scrollList.m_aListItem) {
						if(item.m_bCheck) {
							_aMailId.AddRange(item.m_info.m_aMailId);
						} else {
							afterList.Add(item.m_info);
						}
					}
					// 古いリストを破棄と入れちゃう
					
					_scrollList.release();
					_scrollList = null;
					
					// 通信してやっちゃいます
					NetMediator.getInstance().request(new NetTaskMailSellMulti(_cbRecieve, _aMailId));

					// 売却更新更新更新
					_step(_PHASE_IDLE);
				} else {
					// 売却値段ボタン有効化
					_step(_PHASE_MAIN);
				}
				// The window is released after the phase change, whichever branch ran.
				_sellWindow.release();
				_sellWindow = null;
			}
		} else {
			_step(_PHASE_FADE_OUT);
		}
	}

	// 売却はい押下時
	private void _cbSellYes()
	{
		// フェードアウト開始
		ZnUtils.playLabel(_mainMc, "out");
	}

	// 売却通信完了時
	private void _cbRecieve(NetResult res)
	{
		// 取得結果の売却に成功したことをマネージャーに伝えます
		_lotManager.sellItem(_aMailId);

		// SELL leads to EXIT and DONE without passing through FADE_OUT, because the list was
		// already released when the sale was confirmed.
		_step(_PHASE_SELL);
	}

	/// <summary>
	/// Refreshes gold, then shows message 46 in the character window; the message's closing
	/// callback closes the window, and _controlSELL waits for that.
	/// </summary>
	private void _stepSELL()
	{
		// ゴールド更新
		if(_goldFunc != null) {
			_goldFunc();
		}
		// チャット生成
		_charWnd.setMessage(new ArrayList(new string[]{_messageSet.getMessage(46)}),
							2,
							( CharaWnd wnd ) => {
								_charWnd.close(null);
							},
							false );
	}
	private void _controlSELL()
	{
		// Needs both the character window closed and the fade-out started by _cbSellYes at "end";
		// either one may finish first.
		if(_charWnd.isClosed() && AScomp.currentFrameLabel(_mainMc) == "end") {
			_step(_PHASE_EXIT);
		}
	}

	// ============================================================
	/**
	 * モンスター詳細
	 */
	// ------------------------------------------------------------
	private void _stepMonsterDetail() {
		// Without a selected monster, the screen returns to MAIN at once.
		if(_selectInfo == null
		|| _selectInfo.m_monster == null) {
			_step(_PHASE_MAIN);
			return;
		}
		// ボタンを全て切る
		_scrollList.enable(false);
		_sellButton.enable(false);
		// Built on _sellParent; closing it raises APPEVENT_WND_END_CLOSE, which _endMonsterStatus
		// handles.
		_monsDetail = new MonsterStatusWindow(_sellParent);
		_monsDetail.addEventListener("APPEVENT_WND_END_CLOSE", _endMonsterStatus);
		_monsDetail.open(_selectInfo.m_monster, false, false, false, false, null, false, false, true);
	}
	/// <summary>
	/// Closing is reported by an event, so there is nothing to poll.
	/// </summary>
	private void _controlMonsterDetail() {
	}
	// モンスターステータス閉じた通知
	private void _endMonsterStatus(pumpkin.events.CEvent cevent) {
		// Releasing the window before stepping keeps control() from ticking a closed window.
		_monsDetail.release();
		_monsDetail = null;
		_step(_PHASE_MAIN);
	}

	// ============================================================
	/**
	 * 装備品詳細
	 */
	private void _stepEquipDetail() {
		// Without selected equipment, the screen returns to MAIN at once.
		if(_selectInfo == null
		|| _selectInfo.m_equip == null) {
			_step(_PHASE_MAIN);
			return;
		}
		// ボタンを全て切る
		_scrollList.enable(false);
		_sellButton.enable(false);
		// Built on _detailSpr with no callback; its m_bEnd flag is polled in _controlEquipDetail.
		_equipDetail = new EquipItemDetail(_detailSpr, false, false, false, null);
		_equipDetail.open(_selectInfo.m_equip);
	}
	private void _controlEquipDetail() {
		// Once the view reports its end, it is released and the screen returns to MAIN.
		if(_equipDetail.m_bEnd) {
			_equipDetail.release();
			_equipDetail = null;
			_step(_PHASE_MAIN);
		}
	}

	// アイテム詳細
	private void _stepItemDetail()
	{
		if(_selectInfo == null
		|| _selectInfo.m_item == null) {
			_step(_PHASE_MAIN);
			return;
		}
		// ボタンを全て切る
		_scrollList.enable(false);
		_sellButton.enable(false);

		ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_selectInfo.m_item);
		
		// Built on _detailSpr; it reports closing through _cbEndItemDetail.
		_itemDetail = new HoldItemListItemDetail(item, _detailSpr, _cbEndItemDetail);
	}
	private void _controlItemDetail() {
	}
	/// <summary>
	/// Released before stepping, so control() stops ticking it.
	/// </summary>
	private void _cbEndItemDetail() {
		_itemDetail.release();
		_itemDetail = null;
		_step(_PHASE_MAIN);
	}

	/// <summary>
	/// Reached when no rows were checked; the list is released before the "out" animation plays.
	/// </summary>
	private void _stepFADE_OUT()
	{
		// 終了時はリザルトのリストのみ解放する
		_scrollList.release();
		_scrollList = null;
		// フェードアウト開始
		ZnUtils.playLabel(_mainMc, "out");
	}
	private void _controlFADE_OUT()
	{
		// フェードアウト終わりまで待機
		if(AScomp.currentFrameLabel(_mainMc) == "end") {
			// The "end" label marks the end of the fade-out.
			_step(_PHASE_EXIT);
		}
	}

	private void _stepEXIT()
	{
		// EXIT turns into DONE within the same call, so isDone() becomes true on the frame the
		// fade-out ends.
		_step(_PHASE_DONE);
	}
	private void _controlEXIT()
	{
	}
	
	private void _stepDONE()
	{
	}
	private void _controlDONE()
	{
	}

	// -------------------------------------------------------------------
	// リザルトリストを押したとき
	// -------------------------------------------------------------------
	private void _cbClickDetailBtn(ScrollViewItemBase itemBase)
	{
		// Called from a row's detail button; the row's touch is ended first, before the reward is
		// looked up.
		LotteryResultListItem item = itemBase as LotteryResultListItem;
		item.touchEnd();
		// The row's LotteryResultInfo, then the LotteryInfo it wraps.
		_selectInfo = item.m_info.m_info;
		if(_selectInfo == null) {
			return;
		}

		// モンスター
		if(_selectInfo.m_monster != null) {
			// The monster and equipment checks are separate ifs, tested in that order.
			_step(_PHASE_MONSTER_DETAIL);
		}

		// 装備品
		if(_selectInfo.m_equip != null) {
			_step(_PHASE_EQUIP_DETAIL);
		}
	}

	// -------------------------------------------------------------------
	// リザルトアイテムを押したとき
	// -------------------------------------------------------------------
	private void _cbTouchItem(ScrollViewItemBase itemBase)
	{
		// Called when a row body is touched; only plain items with no monster or equipment open a
		// detail here, since those two use the detail button.
		LotteryResultListItem item = itemBase as LotteryResultListItem;
		item.touchEnd();
		_selectInfo = item.m_info.m_info;
		if(_selectInfo == null) {
			return;
		}

		// そのほか
		if(_selectInfo.m_item != null
		&& _selectInfo.m_equip == null
		&& _selectInfo.m_monster == null) {
			_step(_PHASE_ITEM_DETAIL);
		}
	}
}
