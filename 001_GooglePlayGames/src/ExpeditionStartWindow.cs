/*
 * Builds the confirmation window shown before an expedition starts, and fills in the price, the
 * label, the message and the ticket count. The values depend on the expedition id (2 or 1), on a
 * single or repeat selection, and on the profile's m_bFree and m_bUseCoupon flags. The filled clip
 * is handed to a WindowYesNoWindow as its image. The owner calls control() every frame and polls
 * m_bSelect and m_bEnd. close() only raises a flag, and control() acts on it once the window
 * reports that it has opened.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class ExpeditionStartWindow {
	//--------------------------------------------------------------------------
	//	定数
	//--------------------------------------------------------------------------
	
	//--------------------------------------------------------------------------
	//	変数
	//--------------------------------------------------------------------------
	private pumpkin.display.MovieClip _mc;

	private WindowYesNoWindow _window;

	private bool _bSelect;
	private bool _bClose;

	//--------------------------------------------------------------------------
	//	セッター/ゲッター
	//--------------------------------------------------------------------------
	public bool m_bSelect {get{return _bSelect;}}

	//--------------------------------------------------------------------------
	//	クラス定義
	//--------------------------------------------------------------------------

	//----------------------------------------
	//	基本
	//----------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ExpeditionStartWindow (ExpeditionInfoParam expeditionInfo, int selectScout) {
		_mc = ResourceManager.getInstance().createResource("startWindowMc", "Expedition/UI_Expedition.swf");

		// スキル発見できるモンスター数
		int monsNum = 1;
		// The count goes into the message twice: 1 for a single selection, 10 for a repeat.
		if (selectScout == ExpeditionProcess.SELECT_SCOUT_REPEAT) {
			monsNum = 10;
		}

		// 必要ジェム＆モンスター数
		string strJem = string.Empty;
		// This is the label text id used by id 2; id 1 replaces it with 1435. Any other id keeps
		// it, along with an empty price and an empty message.
		int strId = 1436;
		string content = string.Empty;

		bool bTicket = false;

		// 期限切れはリセット
		ProfileSystem.getInstance().m_profileExpedition.checkNexyDay();
			
		// 探検の種類
		switch (expeditionInfo.m_id) {
		case 2:
			// ゴールド探検
			(((DisplayObjectContainer)_mc).getChildByName("iconGold") as MovieClip).visible = false;
			// With no free run and no coupon, the full price of the chosen selection is shown.
			if (!ProfileSystem.getInstance().m_profileExpedition.m_bFree && !ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon) {
				strJem = string.Empty + ((selectScout==ExpeditionProcess.SELECT_SCOUT_ONE) ? expeditionInfo.m_price : expeditionInfo.m_priceRepeat);
				content = Printf.printf(MessageManager.getInstance().getMessage(1439),monsNum,monsNum);
			} else if (ProfileSystem.getInstance().m_profileExpedition.m_bFree && ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon && selectScout != ExpeditionProcess.SELECT_SCOUT_ONE) {
				// This branch is only reached for a repeat, so the ternary always takes
				// m_priceRepeat. The price is m_priceRepeat minus twice m_price: with a price of
				// 100 and a repeat price of 900, it shows 700.
				strJem = string.Empty + (((selectScout==ExpeditionProcess.SELECT_SCOUT_ONE) ? expeditionInfo.m_price : expeditionInfo.m_priceRepeat) - (expeditionInfo.m_price * 2));
				content = MessageManager.getInstance().getMessage(1444);
			} else if (selectScout == ExpeditionProcess.SELECT_SCOUT_ONE) {
				// A single selection that is free or uses a coupon costs 0. The message is 1440
				// when free, otherwise 1441.
				strJem = "0";
				content = MessageManager.getInstance().getMessage(ProfileSystem.getInstance().m_profileExpedition.m_bFree ? 1440 : 1441);
			} else {
				// A repeat with exactly one of free or coupon costs one single price less. With
				// 900 and 100, it shows 800.
				strJem = string.Empty + ((expeditionInfo.m_priceRepeat - expeditionInfo.m_price));
				content = MessageManager.getInstance().getMessage(!ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? 1442 : 1443);
			}
			// The ticket block appears whenever a coupon is in use, except for a free single
			// selection.
			bTicket = ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon && !(ProfileSystem.getInstance().m_profileExpedition.m_bFree && selectScout == ExpeditionProcess.SELECT_SCOUT_ONE);
			((DisplayObjectContainer)_mc).getChildByName("onceFreeIconMc").visible = ProfileSystem.getInstance().m_profileExpedition.m_bFree && selectScout == ExpeditionProcess.SELECT_SCOUT_ONE;
			break;
		case 1:
			// ジェム探検
			strId = 1435;
			// The gem expedition ignores the free and coupon flags and always shows the plain
			// price.
			strJem = string.Empty + (selectScout==ExpeditionProcess.SELECT_SCOUT_ONE ? expeditionInfo.m_price : expeditionInfo.m_priceRepeat);
			(((DisplayObjectContainer)_mc).getChildByName("iconJem") as MovieClip).visible = false;
			content = Printf.printf(MessageManager.getInstance().getMessage(1445),monsNum,monsNum);
			((DisplayObjectContainer)_mc).getChildByName("onceFreeIconMc").visible = false;
			break;
		}

		// 探検チケット
		if (bTicket) {
			// The label is "useTicket1" when the message fits on one line and "useTicket" when it
			// contains a newline.
			ZnUtils.StopLabel(_mc, "useTicket" + ((content.IndexOf("\n") == -1) ? "1" : string.Empty));
			TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("ticketTextMc.textDt"), 1437);
			
			int haveTicket = ProfileSystem.getInstance().m_profileExpedition.m_numCoupon;
			// Message 1438 receives the current ticket count and that count minus one.
			TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("ticketNumMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1438), haveTicket, haveTicket-1));
		}
		
		// 探検に必要なジェム数
		TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("jemTextMc.textDt"), strId);
		TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("jemNumMc.textDt"), strJem);
		
		// スキル発見できるモンスター数
		TextControl.setText(((DisplayObjectContainer)_mc).getChildByTree("monsterTextMc.textDt"),ZnUtils.str2zenkaku(content));
		TextControl.setFieldCenter(((DisplayObjectContainer)_mc).getChildByTree("monsterTextMc.textDt"));			

		// ウインドウ
		WindowYesNoWindowConfig windowConfig = new WindowYesNoWindowConfig();
		// The window gets close-button text 1431 and a closed callback, and shows the filled clip
		// as its image.
		windowConfig.addCloseButton(1431);
		windowConfig.addClosedCallback(_cbYesNoClose);
		windowConfig.addInputLevel(0);
		windowConfig.addButtonPush(false);
		windowConfig.addImage(_mc);
		_window = new WindowYesNoWindow(windowConfig);
	}

	/// <summary>
	/// This is true after release, when the window is gone, or once the window reports closed.
	/// </summary>
	public bool m_bEnd {get{return _window == null || _window.m_bClosed;}}

	/// <summary>
	/// 解放
	/// </summary>
	public void release () {
		// The clip is detached from its parent before the window is released.
		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
		
		if (_window != null) {
			_window.release();
		}
		_window = null;
	}

	/// <summary>
	/// コントロール
	/// </summary>
	public void control () {
		// The close request stays pending across frames until the window has opened, and is then
		// applied once.
		if (_bClose && _window.m_bOpened) {
			_bClose = false;
			_window.close();
		}
		if (_window != null) {
			_window.control();
		}
	}
	public void close () {
		_bClose = true;
	}

	//----------------------------------------
	//	コールバック
	//----------------------------------------
	private void _cbYesNoClose (WindowYesNoWindow wnd) {
		// 選択した
		_bSelect = true;
	}
}
