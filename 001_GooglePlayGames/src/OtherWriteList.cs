/*
 * Shows a documents window whose entries each open a web page, taken from ProfileSystem, in a
 * WindowWebViewScreen. The constructor builds the window with its close button and list disabled;
 * open() enables them and plays the in animation. Touching an entry looks up its URL and opens the
 * web view. The web view's close callback re-enables the close button and sets a flag, and the
 * next control() call releases the view. The close button plays the out animation, and m_bClose
 * reports when it has ended so the owner can release this object.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/**
 * 書類メニュー.
 */
public class OtherWriteList : ScrollViewBase
{
	//メニュー項目.
	//契約
	protected const int _MENU_ITEM_AGREEMENT   = 1;
	//使用許諾
	protected const int _MENU_ITEM_LICENSE     = 2;
	//クレジット
	protected const int _MENU_ITEM_CREDIT      = 3;
	//収支
	protected const int _MENU_ITEM_FUNDS	   = 4;
	//特商法
	protected const int _MENU_ITEM_DEALINGS    = 5;

	private AndroidBackKey          _backkey;
	protected DisplayObjectContainer _parent;
	protected InStayOutClip     _isoMc;
	protected WindowWebViewScreen _webView;
	protected ButtonBase       _closeBtn;
	protected OtherScrollItem        _selectItem;
	/// <summary>
	/// Set when the web view closes, so that control() releases the view on its next call rather
	/// than inside the view's own close callback.
	/// </summary>
	protected bool                  _bWebViewClosed;

	//================================
	// メソッド.
	//================================
	/**
	 * 初期化.
	 *
	 * @param   parent 親.
	 */
	public OtherWriteList(Sprite parent)
	{
		MovieClip base1 = ResourceManager.getInstance().
			createResource("WriteListWinMc", OtherScrollMenu.FILE_PATH);
		construct(base1.getChildByTree("WriteListMc.listMc") as DisplayObjectContainer, 
		          new CallbackFunc(cbTachMenu),
		          null,
		          null);
		
		parent.addChild(base1);
		
		_parent       = parent;
		_isoMc        = new InStayOutClip(base1, false);
		_webView      = null;
		_closeBtn     = ButtonManager.getInstance().createButton(base1.getChildByTree("TitleBarMc.backBtn") as MovieClip,
		                                                         cbCloseButtonClick);
		// The button and the list stay off until open(), so nothing reacts before the owner shows
		// the window.
		_closeBtn.enable(false);

		TextControl.setIdText((base1.getChildByTree("TitleBarMc.backBtn.textMc.textDt") as TextField),
		                      (int)Constant.TextList.CommonTextId.SHORTCUT_CANCEL_ID,
		                      false,
		                      true);
		TextControl.setIdText((base1.getChildByTree("TitleBarMc.titleMc.textDt") as TextField),
		                      (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_WRITELIST,
		                      false,
		                      true);

		createMenuItem();
		enable(false);

		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_closeBtn);
	}

	protected static int[] _OTHER_MENU_NAME = {
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_AGREEMENT, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_LICENSE, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_COPYRIGHT, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_RSETTLEMENT, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_LEGALLY
	};
	/**
	 * 解放.
	 *
	 * @param   void 無.
	 * @return  void 無.
	 */
	public override void release()
	{
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey     = null;
		if (_webView != null)
		{
			_webView.release();
		}
		_webView = null;
		if (_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc = null;
		
		_parent       = null;
		
		base.release();
	}
	
	/**
	 * 開く.
	 *
	 * @param   void 無.
	 * @return  void 無.
	 */
	public void open()
	{
		 _closeBtn.enable(true);
		 enable(true);
		 _isoMc.startIn(null, false);
	}
	
	/**
	 * 有効化チェック
	 */
	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
		
		// Passes the flag on to each item as well as to the list itself.
		int max = _aItem.Count;
		for (int i = 0; i < max; i++)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.enable(bEnable);
		}
	}

	/**
	 * メインCtrl.
	 *
	 * @param   void 無.
	 * @return  void 無.
	 */
	public override void control()
	{
		// Completes the deferred release flagged by cbCloseWebViewScreen, before the base scroll
		// view updates.
		if (_bWebViewClosed && _webView != null)
		{
			_webView.release();
			_webView = null;
		}
		
		base.control();
	}
	
	/**
	 * 情報メニュー終了チェック.
	 *
	 * @param   void 無.
	 * @return  bool チェック結果.
	 */
	public bool m_bClose
	{
		// Becomes true once the out animation started by the close button has ended.
		get{ return _isoMc.m_bEnd;}
	}
	
	//================================
	// プライベートメソッド.
	//================================
	/**
	 * メニューアイテム作成.
	 *
	 * @param   void 無.
	 * @return  void 無.
	 */
	protected void createMenuItem()
	{
		//アイテム作成.
		for (int i = 0; i < _OTHER_MENU_NAME.Length; i++)
		{
			// Ids are index + 1, matching the _MENU_ITEM constants; license (id 2) and credit (id
			// 3) are left out when game settings 2 and 3 are off, so with both off the list holds
			// ids 1, 4 and 5.
			if (i + 1 == _MENU_ITEM_LICENSE && !ProfileSystem.m_profileUser.getGameSetting(2)) {continue;}
			if (i + 1 == _MENU_ITEM_CREDIT && !ProfileSystem.m_profileUser.getGameSetting(3)) {continue;}

			MovieClip mc = ResourceManager.getInstance().createResource("ListBordBtn", OtherScrollMenu.FILE_PATH);
			OtherScrollItem item = new OtherScrollItem(mc, true);
			item.setId(i + 1);
			_addItem(item);

			TextField textMC = mc.getChildByTree("HeaderTextMc.textDt") as TextField;
			TextControl.setIdText(textMC, _OTHER_MENU_NAME[i], false, true);
		}
	}

	/**
	 * [×]ボタンを押した時の処理.
	 *
	 * @param   btn          押されたボタン.
	 * @param   pos          ボタン位置.
	 */
	protected void cbCloseButtonClick(ButtonBase btn, AsPoint pos)
	{
		// Ignored unless the window is fully shown, so a press during the in or out animation does
		// nothing.
		if (_isoMc != null && !_isoMc.m_bStay) { return; }

		_closeBtn.enable(false);
		_isoMc.startOut(null, false);
	}
	
	/**
	 * Webビュー画面を閉じた時の処理.
	 */
	protected void cbCloseWebViewScreen(WindowWebViewScreen wnd)
	{
		ProcessMain.getInstance().m_grandmenu.enable(true);
		// With no selected item, only the grand menu is re-enabled.
		if (_selectItem != null)
		{
			_closeBtn.enable(true);
			_selectItem.closeItem();
			_bWebViewClosed = true;
		}
	}

	/**
	 * メニューアイテムクリック
	 */
	protected void cbTachMenu(ScrollViewItemBase a)
	{
		OtherScrollItem item = a as OtherScrollItem;
		// Touches during the animation are rejected, and the item is reset.
		if (!_isoMc.m_bStay)
		{
			item.closeItem();
			return;
		}
		
		_closeBtn.enable(false);
		_selectItem = item;
		string url = string.Empty;
		switch (_selectItem.m_id)
		{
		case _MENU_ITEM_AGREEMENT:	//契約
			url = ProfileSystem.getInstance().m_agreeUrl;
			break;
		case _MENU_ITEM_LICENSE:	//使用許諾
			url = ProfileSystem.getInstance().m_licenseUrl;
			break;
		case _MENU_ITEM_CREDIT:		//クレジット
			url = ProfileSystem.getInstance().m_creditUrl;
			break;
		case _MENU_ITEM_FUNDS:		//収支
			url = ProfileSystem.getInstance().m_rsettlementUrl;
			break;

		case _MENU_ITEM_DEALINGS:	//特商法
			url = ProfileSystem.getInstance().m_legallyUrl;
			break;
		}
		
		// Empty when the id matched no case or the profile holds no URL for it; the close button
		// is then re-enabled and the item reset without opening anything.
		if (url != string.Empty)
		{
			ProcessMain.getInstance().m_grandmenu.enable(false);
			// Any previous web view is released before the new one replaces it.
			if (_webView != null)
			{
				_webView.release();
			}
			_webView = new WindowWebViewScreen(_parent, cbCloseWebViewScreen, null);
			_webView.open(url);
			// Cleared so that control() keeps the new view instead of releasing it.
			_bWebViewClosed = false;
		}
		else
		{
			_closeBtn.enable(true);
			item.closeItem();
		}
	}
}
