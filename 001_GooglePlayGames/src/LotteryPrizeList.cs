/*
 * Shows the lottery's prize table and opens monster, equipment or item detail views from it. Each
 * of seven rank rows has an item icon, grade label, name, rate and an optional detail button. The
 * owner calls run() while idle, then control() every frame. Phases move from init, which fills the
 * texts and detail buttons, to load, which waits for the icon resources, to open, which plays "in"
 * until "stay". In main, the buttons are registered and the back button is re-enabled through the
 * supplied callback. Row and detail clicks leave main for a detail phase that returns to main when
 * its window closes. end() makes main switch to close, which deletes the buttons and plays "out";
 * at "end" the class passes through exit to done, which isDone() reports.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using Sprite = pumpkin.display.Sprite;

public class LotteryPrizeList {
	//----------------------------------------
	// 定数
	//----------------------------------------
	public const bool	_DEBUG = false;	// 0.0.2.0 本番では使わない
	public const bool _RELEASE = true;	// 0.0.2.0 本番で使用する

	/// <summary>
	/// Number of rank rows the list fills; init, load and icon creation each loop this many times.
	/// </summary>
	const int _RANK_MAX		= 7;

	const int _PHASE_INVALID			= -1	;	//使用不可フェイズ
	const int _PHASE_UNKNOWN			= -1	;	//unknownフェイズ
	const int _PHASE_IDLE				= 0		;	//IDLE
	const int _PHASE_INIT				= 1		;	// 初期処理
	const int _PHASE_LOAD				= 2		;	// 素材ロード
	const int _PHASE_OPEN				= 3		;	// オープン開始
	const int _PHASE_MAIN				= 4		;	// メイン
	const int _PHASE_MONSTER_DETAIL		= 5		;	// モンスター詳細
	const int _PHASE_EQUIP_DETAIL		= 6		;	// 装備アイテム詳細
	const int _PhASE_ITEM_DETAIL		= 7		;	// 通常アイテム詳細
	const int _PHASE_CLOSE				= 8		;	// クローズ開始
	const int _PHASE_EXIT				= 9		;	// 終了
	const int _PHASE_DONE				= 10	;
	const int _PHASE_DEBUG				= 11	;

	//----------------------------------------
	// 変数
	//----------------------------------------
	DisplayObjectContainer	_parent;

	LotteryTicketInfo		_info;
	/// <summary>
	/// Prize entries indexed by rank row. Button ids are these indices, and init reads the first
	/// _RANK_MAX of them.
	/// </summary>
	ArrayList				_aLotteryInfo;
	ArrayList				_aPrizeProfileItemData;
	Sprite					_rootEffector;
	Sprite					_balloonEffector;
	/// <summary>
	/// Container handed in by the owner for detail windows; this class never adds it to or removes
	/// it from a parent.
	/// </summary>
	Sprite					_detailEffector;

	// リソース
	MovieClip				_baseMc;
	/// <summary>
	/// Row clips found in the base clip, in the same order as the row buttons.
	/// </summary>
	ArrayList				_aButtonMc;
	ArrayList				_aButton;
	/// <summary>
	/// Holds only the detail buttons left visible in init; hidden ones are never registered with
	/// the button manager.
	/// </summary>
	ArrayList				_aInfoButton;
	LotteryInfo				_selectInfo;

	MonsterStatusWindow			_monsDetail;
	EquipItemDetail				_equipDetail;
	HoldItemListItemDetail		_itemDetail;

	/// <summary>
	/// Set by end() and checked in main to start closing; it is cleared whenever button selection
	/// begins again.
	/// </summary>
	bool					_bReturn;
	int						_phase;

	/// <summary>
	/// -1 means the display counter is idle; a positive value counts down once per main frame.
	/// </summary>
	int						_dispCount;
	
	protected AreaCampFacilitiesConversation	_messageSet;
	
	/// <summary>
	/// Owner callback that enables or disables its back button. It is turned off while this window
	/// animates in or a detail view is up.
	/// </summary>
	ZnCallback.BoolCallback		_backBtnEnableFunc;

	//----------------------------------------
	// 処理
	//----------------------------------------

	// 初期化
	public LotteryPrizeList(DisplayObjectContainer parent, DisplayObjectContainer infoParent, ZnCallback.BoolCallback backEnableFunc, AreaCampFacilitiesConversation messageSet)
	{
		_parent = parent;
		
		_backBtnEnableFunc = backEnableFunc;
		_messageSet = messageSet;
		
		// 演出用
		_rootEffector = new Sprite();
		_parent.addChild(_rootEffector);

		_balloonEffector = new Sprite();
		_parent.addChild(_balloonEffector);

		// Detail views are placed in the owner's container rather than in this class's own
		// sprites.
		_detailEffector = infoParent as Sprite;
		
		// リソースを読み込む
		_baseMc = ResourceManager.getInstance().createResource("gradeListMc", "main/fukubiki.swf");

		DebugUtil.assert(_baseMc != null, "LotteryPrizeList.as:116");
	
		_aButtonMc	= new ArrayList();
		_aButton	= new ArrayList();
		_aInfoButton = new ArrayList();
		{
			int i = 0;
			// Collects row buttons named button01Btn, button02Btn and so on, stopping at the first
			// missing name. Each button's id is its zero-based row index, later used to index
			// _aLotteryInfo. These buttons are built directly and are only registered with the
			// manager when main begins.
			while(true)
			{
				MovieClip mc = _baseMc.getChildByTree("windowMc.button0" + (i + 1) + "Btn") as MovieClip;
				if(mc == null)
					break;
				_aButtonMc.Add(mc);
				
				ButtonBase	button = new ButtonBase(mc, _clickButtonCallback);
				button.setId(i);
				_aButton.Add(button);

				++i;
			}
		}

		// 動かすべき文字列
		MovieClip	window = _baseMc.getChildByName("windowMc") as MovieClip;
		TextControl.setText(window.getChildByTree("title2Mc.textDt"), _messageSet.getMessage(35));
		TextControl.setText(window.getChildByTree("ticketMc.textDt"), "");
		TextControl.setText(window.getChildByTree("ticketMc.numDt"), "");
		TextControl.setText(window.getChildByTree("footnoteMc.textDt"), _messageSet.getMessage(37));

		_dispCount = -1;

		_bReturn = false;

		// 初期化
		_phase = _PHASE_IDLE;
	}
	
	public void		release()
	{
		_parent = null;
		
		_aLotteryInfo = null;
		_aPrizeProfileItemData = null;
		
		// ボタンを削除
		foreach(ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button, true);
		}
		
		foreach(ButtonBase button in _aInfoButton)
		{
			ButtonManager.getInstance().delButton(button, true);
		}

		// リソースを破棄する
		if(_rootEffector != null)
		{
			if(_rootEffector.parent != null)
				_rootEffector.parent.removeChild(_rootEffector);
			_rootEffector = null;
		}

		// The base clip is dropped without being detached itself; once opened it sits under
		// _rootEffector, which is detached just above.
		_baseMc = null;
		if(_balloonEffector != null && _balloonEffector.parent != null)
			_balloonEffector.parent.removeChild(_balloonEffector);
		_balloonEffector = null;

		_aButtonMc	= null;
		_aButton	= null;
		_aInfoButton = null;
	}
	
	// 実行
	public void	run(LotteryTicketInfo info, ArrayList aLotteryInfo)
	{
		// Calls made in any other phase are ignored, so a list that is already running is not
		// restarted.
		if(_phase == _PHASE_IDLE)
		{
			// 戻るボタンを無効にする。
			_backBtnEnableFunc(false);
			// コントロール稼働
			_info = info;
			_aLotteryInfo = aLotteryInfo;
			// フェイズ変更
			_changePhase(_PHASE_INIT);
		}
	}
	
	// 終了
	public void	end()
	{
		_bReturn = true;
	}
	
	public bool	isDone()
	{
		if(_phase == _PHASE_DONE)
		{
			return true;
		}
		return false;
	}
	

	// フェイズ変更
	void	_changePhase(int phase)
	{
		// Entry handlers can call _changePhase themselves (init goes straight to load, exit to
		// done), so one call may pass through several phases.
		if(_phase != phase)
		{
			_phase = phase;
			switch(_phase)
			{
				case _PHASE_INIT:
					_changePhase_INIT();
					break;

				case _PHASE_LOAD:
					_changePhase_LOAD();
					break;

				case _PHASE_OPEN:
					_changePhase_OPEN();
					break;

				case _PHASE_MAIN:
					_changePhase_MAIN();
					break;

				case _PHASE_MONSTER_DETAIL:
					_changePhase_MonsterDetail();
					break;

				case _PHASE_EQUIP_DETAIL:
					_changePhase_EquipDetail();
					break;
				
				case _PhASE_ITEM_DETAIL:
					_changePhase_ItemDetail();
					break;
				
				case _PHASE_CLOSE:
					_changePhase_CLOSE();
					break;

				case _PHASE_EXIT:
					_changePhase_EXIT();
					break;

				case _PHASE_DONE:
					_changePhase_DONE();
					break;
			}
		}
	}
	
	// 制御
	public void		control()
	{
		switch(_phase)
		{
			case _PHASE_INIT:
				_control_INIT();
				break;

			case _PHASE_LOAD:
				_control_LOAD();
				break;

			case _PHASE_OPEN:
				_control_OPEN();
				break;

			case _PHASE_MAIN:
				_control_MAIN();
				break;

			case _PHASE_MONSTER_DETAIL:
				_control_MonsterDetail();
				break;

			case _PHASE_EQUIP_DETAIL:
				_control_EquipDetail();
				break;
				
			case _PhASE_ITEM_DETAIL:
				_control_ItemDetail();
				break;

			case _PHASE_CLOSE:
				_control_CLOSE();
				break;

			case _PHASE_EXIT:
				_control_EXIT();
				break;

			case _PHASE_DONE:
				_control_DONE();
				break;
		}
		
		// The monster detail window is driven here in every phase while it exists, because its
		// phase handler is empty.
		if(_monsDetail != null)
		{
			_monsDetail.control();
		}
	}
	

	//------------------------------------------------
	// フェイズ管理
	//------------------------------------------------
	
	void	_changePhase_INIT() {
		{
			// 必要数テキスト
			string	text = _messageSet.getMessage(36);
			
			// Message 36 serves as a format string that receives the ticket count, padded to width
			// two and converted to full-width.
			text = Printf.printf(text,
				ZnUtils.str2zenkaku(Printf.printf("%2d", _info.m_num))
				);
			
			TextControl.setText(_baseMc.getChildByTree("windowMc.ticketMc.numDt"),	text);
		}
		TextControl.setText(_baseMc.getChildByTree("windowMc.ticketMc.textDt"), _info.m_name);
		
		_aPrizeProfileItemData = new ArrayList();
		// Assumes at least _RANK_MAX entries in both _aLotteryInfo and _aButtonMc; with fewer, the
		// indexing below fails.
		for(int i = 0; i < _RANK_MAX; ++i)
		{
			LotteryInfo info2 = _aLotteryInfo[i] as LotteryInfo;
			MovieClip item = _aButtonMc[i] as MovieClip;

			// アイテム情報の取得
			ProfileItemData	pItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(info2.m_item);
			DebugUtil.assert(pItemData != null, "LotteryPrizeList.as:277");
			
			// 等級と名称
			ZnUtils.StopLabel(item.getChildByName("gradeIconNullMc"), info2.m_id);
			string	text = string.Empty;
			// Rank id 1 gets its own message. Any other id shows id - 1 in full-width followed by
			// message 1331, so id 3 shows 2.
			if(info2.m_id == 1)
			{
				text = MessageManager.getInstance().getMessage(1330);
			}
			else
			{
				text = Printf.printf("%d", (info2.m_id - 1));
				text = ZnUtils.str2zenkaku(text);
				text += MessageManager.getInstance().getMessage(1331);
			}
			
			TextControl.setText(item.getChildByTree("textDt.gradeDt"), text);
			TextControl.setText(item.getChildByTree("textDt.itemNameDt"), info2.m_name);

			// 確率
			text = Printf.printf("%2.1f%", info2.m_rate);
			text = ZnUtils.str2zenkaku(text);
			TextControl.setText(item.getChildByTree("textDt.percentDt"), text);

			// 詳細ボタン
			ButtonBase button = new ButtonBase(item.getChildByTree("ItemDetailsBtn"), _clickInfoButtonCallback);
			button.setId(i);
			// Rows that pay gold, or have neither equipment nor a monster, hide the button and
			// stay out of _aInfoButton. A monster row is labelled with text 1372 and is checked
			// before equipment, which uses text 18.
			if(0 < info2.m_gold || (info2.m_equip == null && info2.m_monster == null))
			{
				// お金と通常アイテムの場合は詳細ボタンを出さない
				button.movie.visible = false;
			}
			else if(info2.m_monster != null)
			{
				TextControl.setIdText(button.movie.getChildByTree("TextMc.textDt"), 1372, false, true);
				button.movie.visible = true;
				_aInfoButton.Add(button);
			}
			else if(info2.m_equip != null)
			{
				TextControl.setIdText(button.movie.getChildByTree("TextMc.textDt"), 18, false, true);
				button.movie.visible = true;
				_aInfoButton.Add(button);
			}
			
			// アイテムの情報プロファイル
			_aPrizeProfileItemData.Add(pItemData);
		}

		_changePhase(_PHASE_LOAD);
	}
	
	void	_control_INIT()
	{
	}
	
	void	_changePhase_LOAD()
	{
		// Icon names are derived with the same arguments _control_LOAD uses, so each bitmap it
		// creates matches a requested resource.
		ArrayList	aResource = new ArrayList();
		for(int i = 0; i < _RANK_MAX; ++i)
		{
			LotteryInfo info2 = _aLotteryInfo[i] as LotteryInfo;

			// アイテム情報の取得
			ProfileItemData	pItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(info2.m_item);
			DebugUtil.assert(pItemData != null, "LotteryPrizeList.as:322");
			
			// アイコンのリソース名を取得
			string iconName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(pItemData, 0, true);
			// 取得したアイテムアイコンのリソース名を保持
			aResource.Add(iconName);
		}
		
		// アイテムアイコンを読み込む開始
		ResourceManager.getInstance().loadArray(aResource);
		
		// The equipment detail resources are queued alongside the icons before polling starts in
		// _control_LOAD.
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf");
	}
	
	void	_control_LOAD()
	{
		// Polled each frame. Icons are built only once the manager reports loading done, and then
		// the list opens.
		if(ResourceManager.getInstance().isLoaded())
		{
			// アイテムアイコンを生成
			for(int i = 0; i < _RANK_MAX; ++i)
			{
				LotteryInfo info2 = _aLotteryInfo[i] as LotteryInfo;
				
				// アイテム情報の取得
				ProfileItemData	pItemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(info2.m_item);
				DebugUtil.assert(pItemData != null, "LotteryPrizeList.as:340");
				
				// アイコンの生成
				string iconName = ProfileSystem.m_pItemDataManager.getFileNameFromItemBase(pItemData, 0, true);
				Bitmap icon = ResourceManager.getInstance().createBitmap(iconName);
				DebugUtil.assert(icon != null, "LotteryPrizeList.as:343");
				
				// アイテムアイコンをゲームUIに配置
				MovieClip mc = _aButtonMc[i] as MovieClip;
				(mc.getChildByName("iconNullMc") as DisplayObjectContainer).addChildAt(icon, 0);
			}
			// フェイズ変更
			_changePhase(_PHASE_OPEN);
		}
	}
	
	void	_changePhase_OPEN()
	{
		// 表示物をルートに登録
		_rootEffector.addChild(_baseMc);
	
		// アニメ再生
		ZnUtils.playLabel(_baseMc, "in");
	}
	
	void	_control_OPEN()
	{
		// Waits for the in animation to reach its rest label before accepting input.
		if(_baseMc.currentLabel == "stay")
		{
			_changePhase(_PHASE_MAIN);
		}
	}
	
	void	_changePhase_MAIN() {
		// The back button comes back with main, both on first opening and on every return from a
		// detail view.
		_backBtnEnableFunc(true);
		// ボタン選択開始
		_beginButtonSelect();
	}
	
	void _control_MAIN() {
		// The close request is honoured only in main, so an end() made during a detail view takes
		// effect after returning.
		if(_bReturn) {
			_changePhase(_PHASE_CLOSE);
		} else {
			// 表示用のカウンタ処理
			if(_dispCount > 0) {
				// Decrements to zero, then resets to -1 so the counter stops.
				if(--_dispCount == 0) {
					_dispCount = -1;
				}
			}
		}
	}
	
	void	_changePhase_MonsterDetail() {
		if (_selectInfo == null || _selectInfo.m_monster == null) {
			_changePhase(_PHASE_MAIN);
		}

		_backBtnEnableFunc(false);

		// Listens for the window's close event; _closeMonsterStatus then releases it and returns
		// to main.
		_monsDetail = new MonsterStatusWindow(_detailEffector);
		_monsDetail.addEventListener("APPEVENT_WND_END_CLOSE", this._closeMonsterStatus);
		_monsDetail.open(_selectInfo.m_monster, false, false, false, false, null);
	}
	
	void	_control_MonsterDetail() {
	}

	void	_changePhase_EquipDetail() {
		if(_selectInfo == null || _selectInfo.m_equip == null) {
			_changePhase(_PHASE_MAIN);
		}
		
		_backBtnEnableFunc(false);
		
		// 装備アイテム詳細ウィンドウ表示用クラス生成
		_equipDetail = new EquipItemDetail(_detailEffector, false, false, false, null);
		_equipDetail.open(_selectInfo.m_equip);
	}
	
	void	_control_EquipDetail() {
		// Polled each frame until the equipment window reports that it has finished.
		if(_equipDetail.m_bEnd) {
			// 装備アイテム詳細ウィンドウ表示用クラス解放
			_equipDetail.release();
			_equipDetail = null;
			
			_backBtnEnableFunc(true);
			
			_changePhase(_PHASE_MAIN);
		}
	}
	
	void	_changePhase_ItemDetail() {
		// Returns to main without opening anything when no item is selected.
		if(_selectInfo == null || _selectInfo.m_item == null) {
			_changePhase(_PHASE_MAIN);
			return;
		}
		
		// The back button stays off while the item view is open. The view's completion callback,
		// _cbEndItemDetail, releases it, re-enables the back button and returns to main.
		_backBtnEnableFunc(false);

		// プロファイルデータを取得
		ProfileItemData	prof = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_selectInfo.m_item);
		
		// アイテム詳細表示用クラス生成
		_itemDetail = new HoldItemListItemDetail(prof, _detailEffector, _cbEndItemDetail);
	}
	
	void	_control_ItemDetail() {
		if(_itemDetail != null) {
			_itemDetail.control();
		}
	}
	
	void _cbEndItemDetail(){
		// アイテム詳細表示用クラス解放
		_itemDetail.release();
		_itemDetail = null;

		_backBtnEnableFunc(true);
		
		_changePhase(_PHASE_MAIN);
	}

	// 閉じる
	void	_changePhase_CLOSE()
	{
		// ボタン削除
		foreach(ButtonBase button in _aButton)
		{
			// Buttons are destroyed here, and the lists are replaced with empty ones so release()
			// later finds nothing left to delete.
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton = new ArrayList();
		// ボタン削除
		foreach(ButtonBase button in _aInfoButton)
		{
			ButtonManager.getInstance().delButton(button, true);
		}
		_aInfoButton = new ArrayList();

		// アニメ再生
		ZnUtils.playLabel(_baseMc, "out");
	}
	
	void	_control_CLOSE()
	{
		if(_baseMc.currentLabel == "end")
		{
			// フェイズ変更
			_changePhase(_PHASE_EXIT);
		}
	}

	// 終了
	void	_changePhase_EXIT() {
	
		// Exit passes straight to done, so isDone turns true in the same frame the out animation
		// ends.
		_changePhase(_PHASE_DONE);	
	}
	
	void	_control_EXIT()
	{
	}
	
	// 完了
	void	_changePhase_DONE()
	{
	}
	
	void	_control_DONE()
	{
	}

	//----------------------------------------
	// 各機能制御
	//----------------------------------------

	// ボタン選択
	void	_beginButtonSelect() {
		// Clears any pending close request, then registers every row button and every visible
		// detail button.
		_bReturn = false;
		// ボタンを有効に
		foreach(ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().addButton(button, button.m_id, false);
		}
		foreach(ButtonBase button in _aInfoButton)
		{
			ButtonManager.getInstance().addButton(button, button.m_id, false);
		}
		
		//リストに登録したボタンをマウスと当たり判定取りなおし
		ButtonManager.getInstance().updateOnMouse();
	}
	/// <summary>
	/// Unregisters the buttons without destroying them, so _beginButtonSelect can add the same
	/// objects back after a detail view.
	/// </summary>
	void	_endBeginButtonSelect() {
		// ボタンを無効に
		foreach(ButtonBase button in _aButton)
		{
			//ボタンをマウスと当たり判定無効
			ButtonManager.getInstance().delButton(button, false);
		}
		foreach(ButtonBase button in _aInfoButton)
		{
			//ボタンをマウスと当たり判定無効
			ButtonManager.getInstance().delButton(button, false);
		}
	}
	
	//モンスターステータス詳細が閉じられたとき
	void _closeMonsterStatus(CEvent cevent) {
		// モンスター詳細解放
		_monsDetail.release();
		_monsDetail = null;

		_backBtnEnableFunc(true);

		_changePhase(_PHASE_MAIN);	
	}
	
	//------------------------------------------------
	// コールバック
	//------------------------------------------------

	// ボタン
	void _clickButtonCallback(ButtonBase buttonBase, AsPoint point) {
		_selectInfo = null;

		// Ids beyond the prize list are ignored.
		if((_aLotteryInfo != null) && (_aLotteryInfo.Count > buttonBase.m_id))
		{
			// Only plain item rows, with no equipment or monster, open a detail view from the row
			// itself; other rows rely on their detail button.
			_selectInfo = _aLotteryInfo[buttonBase.m_id] as LotteryInfo;
	
			//条件式 <通常アイテム>だった場合アイテム詳細
			if(_selectInfo.m_item != null && _selectInfo.m_equip == null && _selectInfo.m_monster == null)
			{
				_endBeginButtonSelect();
				_changePhase(_PhASE_ITEM_DETAIL);
			}
		}
		
		// Every click resets the button, whatever happened above.
		buttonBase.reset();
	}
	
	void _clickInfoButtonCallback(ButtonBase btn, AsPoint pos) {
		_selectInfo = null;

		if((_aLotteryInfo != null) && (_aLotteryInfo.Count > btn.m_id))
		{
			// Input is suspended before the detail phase is chosen; the monster check comes first.
			_endBeginButtonSelect();
			
			// 選択対象リストの更新
			_selectInfo = _aLotteryInfo[btn.m_id] as LotteryInfo;
			
			if(_selectInfo.m_monster != null)
				_changePhase(_PHASE_MONSTER_DETAIL);
			if(_selectInfo.m_equip != null)
				_changePhase(_PHASE_EQUIP_DETAIL);
		}
		
		btn.reset();
	}
}//EOF
