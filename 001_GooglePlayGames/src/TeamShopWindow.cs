/*
 * Shows the team shop. It fetches the item bid list from the server, groups it by item category
 * into a scroll list, and lets the player open a category window, view a category's detail, or
 * leave with a goodbye message from a shop character. A phase state machine drives it: _step runs
 * a phase's one-time entry method when the phase changes, and control() runs the current phase's
 * per-frame method and then updates the child views. The path is RECEIVE, OPEN, LOADING, then
 * MESSAGE into STAY. From STAY it goes to CATEGORY or DETAIL and back, and close() leads through
 * MESSAGE and CLOSE to END.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

public class TeamShopWindow : WindowInStayOut, ITeamWindowComponent
{
	// フェーズ：なんもない.
	protected const int _PHASE_NONE = 0;
	// フェーズ：レシーブ.
	protected const int _PHASE_RECEIVE = 1;
	// フェーズ：ローディング.
	protected const int _PHASE_LOADING = 2;
	// フェーズ：オープン.
	protected const int _PHASE_OPEN = 3;
	// フェーズ：留まる.
	protected const int _PHASE_STAY = 4;
	// フェーズ：カテゴリー.
	protected const int _PHASE_CATEGORY = 10;
	// フェーズ：詳細.
	protected const int _PHASE_DETAIL = 20;
	// フェーズ：メッセージ.
	protected const int _PHASE_MESSAGE = 30;
	// フェーズ：クローズ.
	protected const int _PHASE_CLOSE = 100;
	// フェーズ：終了.
	protected const int _PHASE_END = 101;
	
	// キャラID.
	protected const int _DISPLAY_CHARA_ID = 206;
	// 表示キャラID.
	protected const int _DISPLAY_CHARA_BYE_ID = 213;
	
	// フェーズ.
	protected int _phase;
	// 次のフェーズ.
	protected int _nextPhase;
	
	// メッセージウエイトフラグ.
	protected bool _bMessageWait;
	// 購入したフラグ.
	protected bool _bBought;
	
	// チームアイテムマネージャー.
	protected ProfileTeamItemManager _profTeamItemMgr;
	// 親.
	protected DisplayObjectContainer _parent;
	// ゴールドカウンター.
	protected StatusGoldCounter _goldCounter;
	// キャラクターウィンドウ.
	protected CharaWnd _charWindow;
	// カテゴリー群ウィンドウ.
	protected TeamShopCategoryWindow _categoryWindow;
	// スクロールリスト.
	protected TeamItemScrollView _scrollList;
	// エラー通知.
	protected TeamReceiveErrorNotifier _errorNotifier;
	// 購入入者ウィンドウ.
	protected WindowYesNoWindow _confirmWindow;
	// 戻るボタン.
	protected ButtonBase _backBtn;
	// アンドロイドバックキー.
	private AndroidBackKey _backkey;
	// 全ショップ.
	protected ArrayList _aBidData = new ArrayList();
	/// <summary>
	/// Set when the error notifier or the category window reports team out, and exposed through
	/// m_bTeamOut.
	/// </summary>
	protected bool _bTeamOut;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="parent">親インスタンス.</param>
	/// <param name="profTeamItemMgr">プロフィールチームマネージャー.</param>
	public TeamShopWindow(DisplayObjectContainer parent, ProfileTeamItemManager profTeamItemMgr) : base(0)
	{
		_parent = parent;
		_profTeamItemMgr = profTeamItemMgr;

		// Builds the window clip, scroll list, gold counter and title at once. The clip is added
		// to the parent later, in _procStartOpen.
		_setup();
	}

	public bool m_bTeamOut
	{
		get
		{
			return _bTeamOut;
		}
	}

	/// <summary>
	/// クローズしているか.
	/// </summary>
	public override bool m_bClosed
	{
		get
		{
			// True only in END. END is reached after the close animation, a receive error or team
			// out, not as soon as close() is called.
			return _phase == _PHASE_END;
		}
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		// Each child is released and nulled, so a second call skips it. The back button is removed
		// through ButtonManager instead of being released directly.
		if (_backkey != null)
		{
			_backkey.release();
			_backkey = null;
		}

		if (_goldCounter != null)
		{
			_goldCounter.release();
			_goldCounter = null;
		}

		if (_charWindow != null)
		{
			_charWindow.release();
			_charWindow = null;
		}

		if (_categoryWindow != null)
		{
			_categoryWindow.release();
			_categoryWindow = null;
		}

		if (_scrollList != null)
		{
			_scrollList.release();
			_scrollList = null;
		}

		if (_errorNotifier != null)
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}

		if (_confirmWindow != null)
		{
			_confirmWindow.release();
			_confirmWindow = null;
		}

		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn = null;
		}

		base.release();
	}

	/// <summary>
	/// オープン.
	/// </summary>
	public void open()
	{
		// Proceeds only while the base _bClosed flag is set, so calling open() on an open shop is
		// ignored.
		if (!_bClosed)
		{
			return;
		}

		_step(_PHASE_RECEIVE);
	}

	/// <summary>
	/// クローズ.
	/// </summary>
	public override void close()
	{
		if (_categoryWindow != null)
		{
			_categoryWindow.close();
		}
		else
		{
			enable(false);
			_showCharacterMessage(_PHASE_CLOSE, 2299, true, _DISPLAY_CHARA_BYE_ID);
		}
	}

	/// <summary>
	/// 有効化.
	/// </summary>
	/// <param name="bEnable">有効フラグ.</param>
	public void enable(bool bEnable)
	{
		// Each child is checked for null because enable runs in phases where some of them do not
		// exist, such as STAY with no category window.
		if (_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}

		if (_scrollList != null)
		{
			_scrollList.enable(bEnable);
		}

		if (_categoryWindow != null)
		{
			_categoryWindow.enable(bEnable);
		}
	}

	/// <summary>
	/// フェーズステップ
	/// </summary>
	/// <param name="phase">フェーズ.</param>
	protected void _step(int phase)
	{
		// Asking for the current phase again is ignored, so entry methods run once per change. END
		// and NONE have no entry method: stepping to END only sets the phase, which makes
		// m_bClosed true.
		if (_phase != phase)
		{
			_phase = phase;
			switch (phase)
			{
				case _PHASE_RECEIVE: _stepReceive(); break;
				case _PHASE_LOADING: _stepLoading(); break;
				case _PHASE_OPEN: _stepOpen(); break;
				case _PHASE_STAY: _stepStay(); break;
				case _PHASE_CATEGORY: _stepCategory(); break;
				case _PHASE_DETAIL: _stepDetail(); break;
				case _PHASE_MESSAGE: _stepMessage(); break;
				case _PHASE_CLOSE: _stepClose(); break;
			}
		}
	}

	/// <summary>
	/// 制御.
	/// </summary>
	public override void control()
	{
		// The phase handler runs first. The child views below are then updated in every phase for
		// as long as they exist.
		switch (_phase)
		{
			case _PHASE_RECEIVE: _controlReceive(); break;
			case _PHASE_LOADING: _controlLoading(); break;
			case _PHASE_OPEN: _controlOpen(); break;
			case _PHASE_STAY: _controlStay(); break;
			case _PHASE_CATEGORY: _controlCategory(); break;
			case _PHASE_DETAIL: _controlDetail(); break;
			case _PHASE_MESSAGE: _controlMessage(); break;
			case _PHASE_CLOSE: _controlClose(); break;
		}

		if (_goldCounter != null)
		{
			_goldCounter.update();
		}

		if (_categoryWindow != null)
		{
			_categoryWindow.control();
		}

		if (_charWindow != null)
		{
			_charWindow.control();
		}

		if (_scrollList != null)
		{
			_scrollList.control();
		}

		if (_errorNotifier != null)
		{
			_errorNotifier.control();
		}

		if (_confirmWindow != null)
		{
			_confirmWindow.control();
		}

		base.control();
	}

	/// <summary>
	/// 受信ステップ.
	/// </summary>
	protected void _stepReceive()
	{
		// Input stays off until _cbReceive turns it back on, whatever the result.
		InputManager.getInstance().inputEnable(false);
		NetMediator.getInstance().request(new NetTaskTeamGetItemList(_cbReceive));
	}

	/// <summary>
	/// 受信制御.
	/// </summary>
	protected void _controlReceive()
	{
	}

	/// <summary>
	/// 受信通信コールバック.
	/// </summary>
	/// <param name="res">通信結果データ.</param>
	protected void _cbReceive(NetResult res)
	{
		InputManager.getInstance().inputEnable(true);
		
		int result = AScomp.toInt(res.data["result"]);
		// Only result 0 parses the list, and each entry becomes a TeamItemBidData appended to
		// _aBidData.
		if (result == 0)
		{
			ArrayList a_itemList = res.data["aItemList"] as ArrayList;
			foreach (Hashtable item in a_itemList)
			{
				TeamItemBidData bidData = new TeamItemBidData();
				bidData.setData(item);
				_aBidData.Add(bidData);
			}
		}
		
		// The notifier is given the result code and reports back through _cbNotifyReceiveSuccess
		// or _cbNotifyError.
		_errorNotifier = new TeamReceiveErrorNotifier(result, _parent, _cbNotifyReceiveSuccess, _cbNotifyError, true);
		return;
	}

	/// <summary>
	/// 受信成功通知時のコールバック.
	/// </summary>
	protected void _cbNotifyReceiveSuccess()
	{
		_errorNotifier.release();
		_errorNotifier = null;

		// The list is built before OPEN so the rows exist when the window animates in.
		_setTeamItem();

		_step(_PHASE_OPEN);
	}

	/// <summary>
	/// 通知エラー時のコールバック.
	/// </summary>
	/// <param name="result">エラー番号.</param>
	protected void _cbNotifyError(int result)
	{
		// The team-out flag is copied before the notifier is released and dropped.
		_bTeamOut = _errorNotifier.m_bTeamOut;
		_errorNotifier.release();
		_errorNotifier = null;

		_step(_PHASE_END);
	}

	/// <summary>
	/// 開く時のステップ.
	/// </summary>
	protected void _stepOpen()
	{
		_openCore();
	}

	/// <summary>
	/// 開く時の制御.
	/// </summary>
	protected void _controlOpen()
	{
	}

	/// <summary>
	/// 開く時の開始時処理
	/// </summary>
	protected override void _procStartOpen()
	{
		// The window clip is attached and the back button is created just before the base open
		// handling runs.
		_parent.addChild(_wndMc);

		_createBtn();
		base._procStartOpen();
	}

	/// <summary>
	/// 開く時の終了時処理
	/// </summary>
	protected override void _procEndOpen()
	{
		// Character resources are loaded only after the open has finished.
		_step(_PHASE_LOADING);

		base._procEndOpen();
	}

	/// <summary>
	/// ローディングステップ.
	/// </summary>
	protected void _stepLoading()
	{
		// Both the shop character's and the bye character's swf are loaded here, so the goodbye
		// message can switch characters without another load. Each path comes from that
		// character's "swf" entry in the character table.
		ArrayList a_loadPath = new ArrayList
		{
			"Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[_DISPLAY_CHARA_ID] as Hashtable)["swf"],
			"Event/Chr/" + (CharaWndData.getInstance().A_CHAR_DATA[_DISPLAY_CHARA_BYE_ID] as Hashtable)["swf"]
		};
		a_loadPath.Add("UserInterface/UI_Function.swf");

		ResourceManager.getInstance().loadArray(a_loadPath);
	}

	/// <summary>
	/// ローディング時制御.
	/// </summary>
	protected void _controlLoading()
	{
		if (ResourceManager.getInstance().isLoaded(""))
		{
			// The character window is created once: showing the message steps to MESSAGE, so this
			// branch does not run again.
			_charWindow = new CharaWnd(0, _DISPLAY_CHARA_ID);
			_showCharacterMessage(_PHASE_STAY, 2296, false, _DISPLAY_CHARA_ID);
		}
	}

	/// <summary>
	/// 留まるステップ.
	/// </summary>
	protected void _stepStay()
	{
		// Cleared on every return to STAY so that the message after a category window reflects
		// only purchases made during that visit.
		_bBought = false;
		enable(true);
	}

	/// <summary>
	/// 留まる時の調査.
	/// </summary>
	protected void _controlStay()
	{
		// When the scroll list reports an expiry, the list is rebuilt, and _checkTerm inside the
		// rebuild resets bids whose time has run out.
		if (_scrollList.isExpire())
		{
			_setTeamItem();
		}
	}

	/// <summary>
	/// カテゴリーステップ.
	/// </summary>
	protected void _stepCategory()
	{
		// Everything is disabled first, then only the back button and the category window are
		// enabled again, which leaves the scroll list locked.
		enable(false);
		_backBtn.enable(true);
		_categoryWindow.enable(true);
	}

	/// <summary>
	/// カテゴリー時の制御.
	/// </summary>
	protected void _controlCategory()
	{
		if (_categoryWindow.m_bClosed)
		{
			if (_categoryWindow.m_bTeamOut)
			{
				// Team out ends the shop at once, with no message and no close animation.
				_bTeamOut = true;
				_step(_PHASE_END);
			}
			else
			{
				if (_categoryWindow.m_bVerify)
				{
					// When m_bVerify is set, the category window's bid data replaces the shop's
					// list before the rebuild.
					_aBidData = _categoryWindow.m_aBidData;
				}

				// _setTeamItem resets the scroll list, so the scroll position is saved before it
				// and restored after it.
				float scrollPos = _scrollList.m_scrollPos;
				_setTeamItem();
				_scrollList.m_scrollPos = scrollPos;

				_categoryWindow.release();
				_categoryWindow = null;
				enable(true);

				// Message 2298 follows a purchase made during this visit and 2297 is used
				// otherwise. Both lead back to STAY without waiting.
				int messageId = _bBought ? 2298 : 2297;
				_showCharacterMessage(_PHASE_STAY, messageId, false, _DISPLAY_CHARA_ID);
			}
		}
	}

	/// <summary>
	/// カテゴリーウィンドウを表示.
	/// </summary>
	/// <param name="category">カテゴリー.</param>
	/// <param name="title">タイトル.</param>
	/// <param name="iconType">アイコンタイプ.</param>
	protected void _showCategoryWindow(int category, string title, int iconType)
	{
		// The category window shares the back button and calls this lambda on a purchase, which
		// sets _bBought for the message chosen in _controlCategory.
		_categoryWindow = new TeamShopCategoryWindow(_parent, _profTeamItemMgr, _backBtn, () =>
		{
			_bBought = true;
		});

		_categoryWindow.open(_aBidData, category, title, iconType);

		_step(_PHASE_CATEGORY);
	}

	/// <summary>
	/// 詳細ステップ.
	/// </summary>
	protected void _stepDetail()
	{
		enable(false);
	}

	/// <summary>
	/// 詳細時の制御.
	/// </summary>
	protected void _controlDetail()
	{
		// Once the yes/no window has closed, it is released and the shop returns to STAY with
		// input enabled.
		if (_confirmWindow.m_bClosed)
		{
			_confirmWindow.release();
			_confirmWindow = null;
			
			enable(true);
			_step(_PHASE_STAY);
		}
	}

	/// <summary>
	/// 詳細ウィンドウを表示.
	/// </summary>
	/// <param name="profCategory">カテゴリープロフィール.</param>
	protected virtual void _showDetailWindow(ProfileTeamItemCategory profCategory)
	{
		// The panel shows the fixed subtitle 2290 plus the category's name and explanation. Only
		// the window's closing is watched, in _controlDetail.
		MovieClip mcPanel = ResourceManager.getInstance().createResource("teamSkillDetailWinMc", "Team/UI_team.swf");

		TextControl.setIdText(mcPanel.getChildByTree("subtitleMc.textDt"), 2290, false, true);
		TextControl.setText(mcPanel.getChildByTree("titleMc.textDt"), profCategory.m_name, false, true);
		TextControl.setText(mcPanel.getChildByTree("textMc.textDt"), profCategory.m_explanation, false, true);

		WindowYesNoWindowConfig yesnoConfig = new WindowYesNoWindowConfig().addParent(_parent).addImage(mcPanel).addCloseButton(10);
		_confirmWindow = new WindowYesNoWindow(yesnoConfig);

		_step(_PHASE_DETAIL);
	}

	/// <summary>
	/// メッセージステップ.
	/// </summary>
	protected void _stepMessage()
	{
	}

	/// <summary>
	/// メッセージ制御.
	/// </summary>
	protected void _controlMessage()
	{
		// Without a wait, the next phase is entered on the following control() call. With a wait,
		// _cbMessage advances the phase instead when the character window finishes.
		if (!_bMessageWait)
		{
			_step(_nextPhase);
		}
	}

	/// <summary>
	/// キャラクターメッセージ表示.
	/// </summary>
	/// <param name="nextPhase">次フェーズ.</param>
	/// <param name="messageId">メッセージID.</param>
	/// <param name="bWait">ウエイトフラグ.</param>
	/// <param name="charaId">キャラID.</param>
	protected void _showCharacterMessage(int nextPhase, int messageId, bool bWait, int charaId = _DISPLAY_CHARA_ID)
	{
		// Looks up the text for messageId and forwards it to the string overload.
		_showCharacterMessage(nextPhase, MessageManager.getInstance().getMessage(messageId), bWait, charaId);
	}

	/// <summary>
	/// キャラクターメッセージ表示.
	/// </summary>
	/// <param name="nextPhase">次フェーズ.</param>
	/// <param name="message">メッセージ内容.</param>
	/// <param name="bWait">ウエイトフラグ.</param>
	/// <param name="charaId">キャラID.</param>
	protected void _showCharacterMessage(int nextPhase, string message, bool bWait, int charaId = _DISPLAY_CHARA_ID)
	{
		// _nextPhase and _bMessageWait are read later by _controlMessage and _cbMessage.
		_nextPhase = nextPhase;
		_bMessageWait = bWait;

		if (bWait)
		{
			// Only waiting messages get the "<end>" suffix and the completion callback.
			message += "<end>";
		}

		// The text is split at each "@\n" into the parts passed to the character window.
		ArrayList aMessage = AScomp.split(message, "@\n");

		// Requires _charWindow, which exists from LOADING on. The one window is reused each time,
		// switching character and re-parenting into baseMc.charaWindowNull.
		_charWindow.changeCharacter(charaId);
		_charWindow.setParentAndPos(_wndMc.getChildByTree("baseMc.charaWindowNull") as DisplayObjectContainer, new AsPoint());
		if (bWait)
		{
			_charWindow.setMessage(aMessage, 0, _cbMessage, true);
		}
		else
		{
			_charWindow.setMessage(aMessage);
		}

		_step(_PHASE_MESSAGE);
	}

	/// <summary>
	/// メッセージコールバック.
	/// </summary>
	/// <param name="wnd">対象ウィンドウ.</param>
	protected void _cbMessage(CharaWnd wnd)
	{
		_step(_nextPhase);
	}

	/// <summary>
	/// クローズステップ.
	/// </summary>
	protected void _stepClose()
	{
		_startCloseAnim();
	}

	/// <summary>
	/// クローズ制御.
	/// </summary>
	protected void _controlClose()
	{
	}

	/// <summary>
	/// クローズ時の終了時処理.
	/// </summary>
	protected override void _procEndClose()
	{
		// Reaching END makes m_bClosed true.
		_step(_PHASE_END);

		base._procEndClose();
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	protected void _setup()
	{
		MovieClip mc = ResourceManager.getInstance().createResource("shopListMc", "Team/UI_team.swf");

		// The window clip must be set before the scroll list and gold counter are built from its
		// children.
		_setWndMc(mc);

		_scrollList = new TeamItemScrollView(_wndMc.getChildByTree("baseMc.listMc") as MovieClip);

		MovieClip mcGoldLabel = _wndMc.getChildByTree("baseMc.goldLayNull") as MovieClip;
		_goldCounter = new StatusGoldCounter(mcGoldLabel);

		TextControl.setIdText(_wndMc.getChildByTree("baseMc.titleMc.textDt"), 2177, false, true);
	}

	/// <summary>
	/// ボタン作成.
	/// </summary>
	protected void _createBtn()
	{
		DisplayObject mcBackBtn = _wndMc.getChildByTree("baseMc.backBtn");
		TextControl.setIdText(mcBackBtn.getChildByTree("textMc.textDt"), 3, false, true);
		// The back button is registered with ButtonManager and also passed to the AndroidBackKey
		// created below.
		_backBtn = new ButtonBase(mcBackBtn, _cbClickBackBtn);
		ButtonManager.getInstance().addButton(_backBtn, 0);

		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
	}

	/// <summary>
	/// チームアイテム設定.
	/// </summary>
	protected void _setTeamItem()
	{
		// Rebuilds the list from _aBidData. Expired bids are reset first, then one row is added
		// for each category that has a bid with profile data and whose first profile item is a
		// ProfileTeamItem.
		_scrollList.reset();

		_checkTerm();

		ArrayList categories = getItemCategoryList(_aBidData);
		// Categories come out of a HashSet in no defined order, so they are sorted with cbSortId
		// before rows are added.
		AScomp.sort(categories, new ZnCallback.SortCallback(cbSortId));

		foreach (ProfileTeamItemCategory profCategory in categories)
		{
			ArrayList itemDatas = _profTeamItemMgr.getItemDataListFromCategory(profCategory.m_categoryId);
			if (itemDatas.Count > 0)
			{
				ProfileTeamItem profTeamItem = itemDatas[0] as ProfileTeamItem;
				if (profTeamItem != null)
				{
					TeamCategoryItemScroll.Parameter itemParameter = _createScrollItemParameter(itemDatas, profCategory, profTeamItem);

					_scrollList.addCategoryItem(profCategory, itemParameter, _cbSelect, _cbDetail);
				}
			}
		}
	}
	
	/// <summary>
	/// Collects the distinct categories of the bids. For example, bids for items in categories 3, 3
	/// and 1 give two category entries, for 3 and 1, in set order.
	/// </summary>
	private ArrayList getItemCategoryList( ArrayList aFromBidData )
	{
		List<ProfileTeamItem> aItems = new List<ProfileTeamItem>();
		foreach (TeamItemBidData bidData in aFromBidData)
		{
			// Items with no profile data are left out, as in _getBidDataListFromCategory.
			ProfileTeamItem profItem = _profTeamItemMgr.getItemData(bidData.m_itemId);
			if (profItem != null)
			{
				aItems.Add( profItem );
			}
		}
		
		HashSet<int> hashSetCategory = new HashSet<int>();
		foreach (ProfileTeamItem item in aItems)
		{
			hashSetCategory.Add( item.m_categoryId );
		}
		
		ArrayList ret = new ArrayList();
		foreach (int i in hashSetCategory)
		{
			ret.Add( _profTeamItemMgr.getItemCategoryData(i) );
		}
		
		return ret;
	}
	
	/// <summary>
	/// Comparator for AScomp.sort that returns true when a's category id is greater than b's. For
	/// example, 5 and 3 give true, while 3 and 3 or 3 and 5 give false. Both arguments must be
	/// ProfileTeamItemCategory objects.
	/// </summary>
	public static bool cbSortId( object a, object b )
	{
		ProfileTeamItemCategory p1 = (a as ProfileTeamItemCategory);
		ProfileTeamItemCategory p2 = (b as ProfileTeamItemCategory);
		int categoryId_1 = p1.m_categoryId;
		int categoryId_2 = p2.m_categoryId;
		int ret = categoryId_1 - categoryId_2;
		return ret > 0;
	}
	
	private TeamCategoryItemScroll.Parameter _createScrollItemParameter(ArrayList aProfItem, ProfileTeamItemCategory profCategory, ProfileTeamItem profItem)
	{
		// The row's flags come from this category's bids, not from aProfItem or profItem.
		ArrayList bidDatas = _getBidDataListFromCategory(profCategory.m_categoryId);

		bool bNew = _isNewShopItem(bidDatas);
		// Sold out when every bid is complete: 3 of 3 complete gives true and 2 of 3 gives false.
		bool bSoldOut = _getSoldOutNum(bidDatas) == bidDatas.Count;
		bool bNextLevel = _isDisplayNextLevel(bidDatas, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_level);
		int nextLevelItemBuyRequireLevel = _getNextItemRequireLevel(bidDatas, ProfileSystem.m_profileUser.m_team.m_teamInfo.m_level);
		return new TeamCategoryListItemScroll.TeamCategoryItemParameter(profCategory.m_name, profCategory.m_iconType, bNew, bSoldOut, bNextLevel, nextLevelItemBuyRequireLevel);
	}

	/// <summary>
	/// 全つっこむ.
	/// </summary>
	/// <param name="category">カテゴリー.</param>
	/// <returns>取得リスト.</returns>
	private ArrayList _getBidDataListFromCategory(int category)
	{
		// Keeps, in _aBidData order, the bids whose item has profile data in the requested
		// category.
		ArrayList bidDataList = new ArrayList();
		foreach (TeamItemBidData bidData in _aBidData)
		{
			ProfileTeamItem profData = _profTeamItemMgr.getItemData(bidData.m_itemId);
			if (profData != null && profData.m_categoryId == category)
			{
				bidDataList.Add(bidData);
			}
		}
		return bidDataList;
	}

	/// <summary>
	/// 新着ショップアイテムがあるか
	/// </summary>
	private bool _isNewShopItem(ArrayList aBidData)
	{
		// True as soon as one bid's item is new for the user's team.
		bool bNewShopItem = false;
		ProfileTeamInfo profTeamInfo = ProfileSystem.m_profileUser.m_team;

		foreach (TeamItemBidData bidData in aBidData)
		{
			if (profTeamInfo.isNewShopItem(bidData.m_itemId))
			{
				bNewShopItem = true;
				break;
			}
		}
		return bNewShopItem;
	}

	/// <summary>
	/// 完売数を取得
	/// </summary>
	private int _getSoldOutNum(ArrayList aBidData)
	{
		int soldOutNum = 0;

		foreach (TeamItemBidData bidData in aBidData)
		{
			if (bidData.m_bBidComplete)
			{
				++soldOutNum;
			}
		}
		return soldOutNum;
	}

	/// <summary>
	/// 表示次アイテム
	/// </summary>
	private bool _isDisplayNextLevel(ArrayList aBidData, int currentLevel)
	{
		// True only when incomplete bids exist and every one of them needs a level above
		// currentLevel. For example, at level 10 an incomplete bid at level 12 plus a complete one
		// at level 5 gives true. Any incomplete bid at level 10 or below gives false at once, and
		// all bids complete also gives false.
		List<TeamItemBidData> bidDatas = new List<TeamItemBidData>();

		foreach (TeamItemBidData bidData in aBidData)
		{
			if (bidData.m_bBidComplete == false && bidData.m_requireLv <= currentLevel)
			{
				return false;
			}
			bidDatas.Add(bidData);
		}
		return bidDatas.Where(item => item.m_bBidComplete == false).ToList().Count > 0;
	}

	/// <summary>
	/// 次に購入可能なアイテムの必用レベル
	/// </summary>
	private int _getNextItemRequireLevel(ArrayList aBidData, int currentLevel)
	{
		// Smallest required level above currentLevel, counting complete bids too. For example, at
		// level 10 with levels 8, 15 and 12 the result is 12. With no level above, int.MaxValue is
		// returned.
		int minRequireLevel = int.MaxValue;

		foreach (TeamItemBidData bidData in aBidData)
		{
			if (currentLevel < bidData.m_requireLv)
			{
				minRequireLevel = Math.Min(minRequireLevel, bidData.m_requireLv);
			}

		}
		return minRequireLevel;
	}

	/// <summary>
	/// 選択コールバック.
	/// </summary>
	/// <param name="item">アイテム.</param>
	protected void _cbSelect(ScrollViewItemBase item)
	{
		// Input is disabled and the row is marked selected before the category window opens. The
		// item is assumed to be a TeamCategoryItemScroll.
		enable(false);
		_scrollList.selectItemEnable(item);
		TeamCategoryItemScroll cateItem = item as TeamCategoryItemScroll;
		_showCategoryWindow(cateItem.m_profCategory.m_categoryId, cateItem.m_title, cateItem.m_profCategory.m_iconType);
	}

	/// <summary>
	/// 詳細コールバック.
	/// </summary>
	/// <param name="item">アイテム.</param>
	protected void _cbDetail(ScrollViewItemBase item)
	{
		TeamCategoryItemScroll cateItem = item as TeamCategoryItemScroll;
		// Rows of any other type are ignored.
		if (cateItem != null)
		{
			_showDetailWindow(cateItem.m_profCategory);
		}
	}

	/// <summary>
	/// 戻るボタンコールバック.
	/// </summary>
	/// <param name="btn">対象ボタン.</param>
	/// <param name="pos">座標.</param>
	protected void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
	{
		// Clears the row selection and resets the button before close(), which either closes an
		// open category window or starts the goodbye.
		_scrollList.selectItemEnable(null);
		btn.reset();
		close();
	}

	/// <summary>
	/// 残り時間確認
	/// </summary>
	protected void _checkTerm()
	{
		for (int i = 0; i < _aBidData.Count; ++i)
		{
			TeamItemBidData bidData = _aBidData[i] as TeamItemBidData;
			// An expire time of 0 or less means no limit. A positive time at or before now is
			// reset.
			if (bidData.m_expireTime > 0 && ProfileSystem.getInstance().getNowEpochTime() >= bidData.m_expireTime)
			{
				bidData.resetExpireTime();
			}
		}
	}
}
