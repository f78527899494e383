/*
 * Builds the other-menu screen from the OtherMenu SWF: a background, a title bar with a back
 * button, and a scroll list with one entry per enabled menu. Clicking an entry records the next
 * phase and the SWFs to load; the NEXT_LIST phase then starts loading them and plays the list's
 * out animation. control(), called each frame, moves to the chosen phase once both have finished.
 * Each sub-screen phase creates its window on entry. When that window reports closed, the phase
 * releases it and calls itemClose, which replays the in animation and returns to _PHASE_NONE. The
 * owner calls open() to populate and show the list, and release() to tear down every live window.
 */
using System.Collections;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.display;
using pumpkin.events;

//================================================================================
// メニュー.
//================================================================================
public class OtherScrollMenu : ScrollViewBase
{
	//================================================================================
	// 定数 / static.
	//================================================================================
	public static string FILE_PATH { get { return "OtherMenu/UI_OtherMenu.swf"; } }

	//================================================================================
	// public.
	//================================================================================
	/**
	 * コンストラクタ.
	 */
	public OtherScrollMenu(Sprite parent, ZnCallback.DefaultCallback cbFunction)
	{
		//背景
		_parent = parent;
		// The background is added to the parent before the base, so it draws beneath the list.
		_bgMc = ResourceManager.getInstance().createResource("OtherBgMc", FILE_PATH);
		_parent.addChild(_bgMc);

		//ベース.
		_baseMc      = ResourceManager.getInstance().createResource("otherMenuListBtntMc", FILE_PATH);
		// The in/stay/out clip's m_bStay, m_bEnd and m_bOn flags gate clicks, phase changes, bOpen
		// and bClose.
		_isoMc       = new InStayOutClip(_baseMc, false);
		_parent.addChild(_baseMc);

		// Stored before the button exists; cbBackButton reads it only at press time and does
		// nothing if it is null.
		_cbBackButton = cbFunction;
		
		//バックボタン.
		_backBtn     = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("titleBarMc.backBtn") as MovieClip,
		                                                        cbBackButton);
		TextControl.setIdText((_baseMc.getChildByTree("titleBarMc.backBtn.textMc.textDt") as TextField),
		                      (int)Constant.TextList.CommonTextId.SHORTCUT_CANCEL_ID,
		                      false,
		                      true);
		TextControl.setIdText((_baseMc.getChildByTree("titleBarMc.titleMc.textDt") as TextField),
		                      (int)Constant.TextList.SystemmenuText.SYSTEMMENU_TEXT_ID,
		                      false,
		                      true);
		
		//Android
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);

		//コンストラクタ.
		construct(_baseMc.getChildByName("menuListMc") as DisplayObjectContainer, 
		          new CallbackFunc(cbItemClick),
		          null,
		          null);
	}

	//種類分け用
	static int[] _OTHER_MENU_NAME = {
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_HOWTOPLAY,
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_ITEM, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_QUEST, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_HELP, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_INVITATION, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_GIFTCODE, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_OPTION, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_CONTACT, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_WRITELIST, 
			(int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_DATA_MIGRATION
	};

	/**
	 * 解放.
	 */
	public override void release()
	{
		// Each sub-window is released only if it is still held, then nulled, so the null checks
		// elsewhere see it as gone.
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey     = null;
		if (_howToPlay != null)
		{
			_howToPlay.release();
		}
		_howToPlay   = null;
		if (_writeList != null)
		{
			_writeList.release();
		}
		_writeList = null;
		if (_itemList != null)
		{
			_itemList.release();
		}
		_itemList = null;
		if (_helpList != null)
		{
			_helpList.release();
		}
		_helpList = null;
		if (_option != null)
		{
			_option.release();
		}
		_option = null;
		if (_questList != null)
		{
			_questList.release();
		}
		_questList = null;
		if (_invitaion != null)
		{
			_invitaion.release();
		}
		_invitaion = null;
		if (_contact != null)
		{
			_contact.release();
		}
		_contact = null;
		if (_backBtn != null)
		{
			// The back button is removed from ButtonManager before its own release.
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn.release();
		}
		_backBtn = null;
		if (_giftCode != null)
		{
			_giftCode.release();
		}
		_giftCode = null;
		
		if (_backup != null)
		{
			_backup.release();
		}
		_backup = null;
		if (_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc = null;
		
		// Clips are detached from the display list, and base.release() runs last, after every
		// window this class owns is freed.
		ZnUtils.removeParent(_bgMc);
		_bgMc = null;
		ZnUtils.removeParent(_baseMc);
		_baseMc = null;
		
		_parent = null;
		
		_cbBackButton = null;

		base.release();
	}

	/**
	 * 制御. 
	 */
	public override void control()
	{
		// The base scroll view updates first, then the current phase polls its window, then the
		// open sub-windows below get their per-frame control().
		base.control();
		
		switch (_phase)
		{
		case _PHASE_NEXT_LIST:
			controlNextList();
			break;
		case _PHASE_ITEM:
			controlItem();
			break;
		case _PHASE_HELP:
			controlHelp();
			break;
		case _PHASE_GIFT_CODE:
			controlGiftcode();
			break;
		case _PHASE_PLAYER_INFO:
			controlPlayerInfo();
			break;
		case _PHASE_OPTION:
			controlOption();
			break;
		case _PHASE_CONTACT:
			controlContact();
			break;
		case _PHASE_WRITE_LIST:
			controlWriteList();
			break;
		case _PHASE_BACKUP:
			controlBackup();
			break;
		case _PHASE_QUEST_LIST:
			controlQuestList();
			break;
		case _PHASE_INVITAION:
			controlInvitaion();
			break;
		case _PHASE_HOW_TO_PLAY:
			controlHowToPlay();
			break;
		}
		
		// Only the item, gift code, document, quest, invitation and how-to-play windows are driven
		// from here; help, option, contact and backup are not ticked by this method.
		if (_itemList != null)
		{
			_itemList.control();
		}
		if (_giftCode != null)
		{
			_giftCode.control();
		}
		if (_writeList != null)
		{
			_writeList.control();
		}
		if (_questList != null)
		{
			_questList.control();
		}
		if (_invitaion != null)
		{
			_invitaion.control();
		}

		if (_howToPlay != null)
		{
			_howToPlay.control();
		}
	}
	
	/**
	 * 画面を開く.
	 */
	public void open()
	{
		// Items are built each time open() runs, and then the in animation starts.
		createScrollItem();
		_isoMc.startIn(null, false);
	}

	public bool bOpen { get { return _isoMc.m_bOn; } }
	public bool bClose { get { return _isoMc.m_bEnd; } }

	public void setEnable(bool bEnable)
	{
		// Disables or enables the list, each item and the back button together.
		enable(bEnable);

		foreach (ScrollViewItemBase item in _aItem)
		{
			item.enable(bEnable);
		}

		backButtonEnable(bEnable);
	}
	
	public AsPoint getBackButtonCenterPos()
	{
		// Converts the button's local origin to global and adds half its size: an origin at (100,
		// 200) with an 80x40 button gives (140, 220).
		AsPoint centerPos = new AsPoint(_backBtn.getMc().localToGlobal(UnityEngine.Vector2.zero));
		centerPos.x += _backBtn.getMc().width  / 2.0f;
		centerPos.y += _backBtn.getMc().height / 2.0f;

		return centerPos;
	}

	//================================================================================
	// private.
	//================================================================================
	private AndroidBackKey       _backkey;
	private Sprite            _parent;
	
	//フェーズ.
	private const int _PHASE_NONE              = 0;	//初期化
	private const int _PHASE_NEXT_LIST         = 1;	//次のリストへ.
	private const int _PHASE_ITEM              = 2;	//アイテムリスト.
	private const int _PHASE_HELP              = 3;	//ヘルプ
	private const int _PHASE_GIFT_CODE         = 4;	//ギフトコード.
	private const int _PHASE_PLAYER_INFO       = 5;	//プレイヤー情報.
	private const int _PHASE_OPTION            = 6;	//オプション.
	private const int _PHASE_CONTACT           = 7;	//問い合わせメニュー.
	private const int _PHASE_WRITE_LIST        = 8;	//書類.
	private const int _PHASE_BACKUP            = 9;	//データ移行.
	private const int _PHASE_QUEST_LIST        = 10;//クエストリスト.
	private const int _PHASE_INVITAION         = 11;//友達招待
	private const int _PHASE_HOW_TO_PLAY       = 12;//遊び方
	/// <summary>
	/// Starts at 0, which is _PHASE_NONE, so a new menu dispatches no phase work.
	/// </summary>
	protected   int           _phase;		//フェーズ.
	
	//メニュー.
	private MovieClip            _bgMc;			//背景.
	protected InStayOutClip _isoMc;			//アニメ.
	protected ButtonBase _backBtn;			//バック.
	
	protected OtherScrollItem     _selectItem;	//現在選ばれてるメニュー.
	protected int                 _nextPhase;	//次フェイズ.
	protected OtherWriteList      _writeList;	//書類.
	protected HoldItemListMain   _itemList;	//アイテム.
	
	protected OtherHelpList       _helpList;		//help.
	protected OptionWindow       _option;		//option.
	protected OtherGiftCodeList   _giftCode;		//ギフトコード.
	protected OtherBackup         _backup;			//backup.
	protected OtherQuestList      _questList;		//クエストリスト.
	protected OtherInvitation     _invitaion;		//友達招待
	protected OtherHowToPlay      _howToPlay;		//遊び方
	protected OtherContact       _contact;		//問い合わせメニュー
	
	protected ArrayList              _aLoadFileName;	//ロードするファイル.
	protected ZnCallback.DefaultCallback _cbBackButton;			//Back ボタンが押された時の処理.

	/**
	 * バックボタンの有効切り替え.
	 */
	private void backButtonEnable(bool bVal)
	{
		if (_backBtn != null)
		{
			_backBtn.enable(bVal);
		}
	}

	/**
	 * スクロールアイテムの作成.
	 */
	private void createScrollItem()
	{
		// Items follow _OTHER_MENU_NAME order, and each id is used both as the label's text id and
		// as the m_id tested in cbItemClick.
		for (int i = 0; i < _OTHER_MENU_NAME.Length; i++)
		{
			// Invitation, gift code and help are skipped when game settings 0, 1 and 4 are off, so
			// the list holds between 7 and 10 entries.
			if (false == checkListOn(0) && _OTHER_MENU_NAME[i] == (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_INVITATION)     continue;
			if (false == checkListOn(1) && _OTHER_MENU_NAME[i] == (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_GIFTCODE)       continue;
			if (false == checkListOn(4) && _OTHER_MENU_NAME[i] == (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_HELP)           continue;

			MovieClip mc = ResourceManager.getInstance().createResource("menuListTitleBtn", FILE_PATH);
			OtherScrollItem item = new OtherScrollItem(mc, true);
			item.setId(_OTHER_MENU_NAME[i]);
			_addItem(item);

			TextField textMC = mc.getChildByTree("menuListTitleMc.textDt") as TextField;
			TextControl.setIdText(textMC, _OTHER_MENU_NAME[i], false, true);
		}
	}

	private bool checkListOn(int index)
	{
		return ProfileSystem.m_profileUser.getGameSetting(index);
	}
	/**
	 * フェイズ変更.
	 */
	private void setPhase(int phase)
	{
		// Entry work runs only when the phase actually changes, so setting the current phase again
		// does not rebuild its window; _PHASE_NONE has no case and just idles.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case _PHASE_NEXT_LIST:
				phaseNextList();
				break;
			case _PHASE_ITEM:
				phaseItem();
				break;
			case _PHASE_HELP:
				phaseHelp();
				break;
			case _PHASE_GIFT_CODE:
				phaseGiftcode();
				break;
			case _PHASE_PLAYER_INFO:
				phasePlayerInfo();
				break;
			case _PHASE_OPTION:
				phaseOption();
				break;
			case _PHASE_CONTACT:
				phaseContact();
				break;
			case _PHASE_WRITE_LIST:
				phaseWriteList();
				break;
			case _PHASE_BACKUP:
				phaseBackup();
				break;
			case _PHASE_QUEST_LIST:
				phaseQuestList();
				break;
			case _PHASE_INVITAION:
				phaseInvitation();
				break;
			case _PHASE_HOW_TO_PLAY:
				phaseHowToPlay();
				break;
			}
		}
	}
	
	//================================
	// 画面.
	//================================
	/**
	 * フェイズ：次リスト.
	 */
	private void phaseNextList()
	{
		// Starts loading the files chosen in cbItemClick (the list may be empty) while the menu
		// animates out.
		ResourceManager.getInstance().loadArray(_aLoadFileName);
		_isoMc.startOut(null, false);
	}
	
	/**
	 * 制御：次リスト.
	 */
	private void controlNextList()
	{
		// Both the load and the out animation must finish before the chosen phase starts, so its
		// window opens only after the list has left the screen.
		if (ResourceManager.getInstance().isLoaded(string.Empty) == true)
		{
			if (_isoMc.m_bEnd == true)
			{
				setPhase(_nextPhase);
			}
		}
	}
	
	/**
	 * フェイズ：アイテム.
	 */
	private void phaseItem()
	{
		// Only the item phase disables this scroll view while its window is open; controlItem
		// re-enables it before itemClose.
		enable(false);
		
		//ホールドアイテムリストを開く.
		_itemList = new HoldItemListMain(_parent, true, null);
	}
	
	/**
	 * 制御：アイテム.
	 */
	private void controlItem()
	{
		// When the window reports closed, it is released and nulled before itemClose returns to
		// _PHASE_NONE, so control() stops polling it; the other control methods follow the same
		// pattern.
		if (_itemList.m_bClose == true)
		{
			_itemList.release();
			_itemList = null;
			enable(true);
			itemClose();
		}
	}
	
	/**
	 * フェイズ：ヘルプ.
	 */
	private void phaseHelp()
	{
		_helpList = new OtherHelpList(_parent);
		_helpList.open();
	}
	/**
	 * 制御：ヘルプ.
	 */
	private void controlHelp()
	{
		if (_helpList.m_bClose == true)
		{
			_helpList.release();
			_helpList = null;
			itemClose();
		}
	}
	
	/**
	 * フェイズ：ギフトコード.
	 */
	private void phaseGiftcode()
	{
		_giftCode = new OtherGiftCodeList(_parent);
		_giftCode.open();
	}
	/**
	 * 制御：ギフトコード.
	 */
	private void controlGiftcode()
	{
		if (_giftCode.m_bClose == true)
		{
			_giftCode.release();
			_giftCode = null;
			itemClose();
		}
	}
	
	/**
	 * フェイズ：プレイヤー情報.
	 */
	private void phasePlayerInfo()
	{
		// Opens the profile for the current user's id; no window object is kept, so
		// controlPlayerInfo polls PlayerProfileManager instead.
		PlayerProfileManager.getInstance().Open(ProfileSystem.m_profileUser.m_userId);
	}

	/**
	 * 制御プレイヤー情報.
	 */
	private void controlPlayerInfo()
	{
		if (PlayerProfileManager.getInstance().m_isProfileEnd)
		{
			itemClose();
		}
	}

	/**
	 * フェイズ：option.
	 */
	private void phaseOption()
	{
		_option = new OptionWindow(_parent, 0);
		_option.open();
	}
	/**
	 * 制御：option.
	 */
	private void controlOption()
	{
		if (_option.m_bClose == true)
		{
			_option.release();
			_option = null;
			itemClose();
		}
	}

	/**
	 * フェイズ：問い合わせメニュー.
	 */
	private void phaseContact()
	{
		_contact = new OtherContact(_parent);
		_contact.open();
	}
	/**
	 * 制御：問い合わせメニュー.
	 */
	private void controlContact()
	{
		if (_contact.m_bClose == true)
		{
			_contact.release();
			_contact = null;
			itemClose();
		}
	}

	/**
	 * フェイズ：書類.
	 */
	private void phaseWriteList()
	{
		_writeList = new OtherWriteList(_parent);
		_writeList.open();
	}

	/**
	 * 制御：書類.
	 */
	private void controlWriteList()
	{
		if (_writeList.m_bClose == true)
		{
			_writeList.release();
			_writeList = null;
			itemClose();
		}
	}

	/**
	 * フェイズ：バックアップ.
	 */
	private void phaseBackup()
	{
		_backup = new OtherBackup(_parent);
		_backup.open();
	}

	/**
	 * 制御：バックアップ.
	 */
	private void controlBackup()
	{
		if (_backup.m_bClose == true)
		{
			_backup.release();
			_backup = null;
			itemClose();
		}
	}

	/**
	 * フェイズ：クエストリスト.
	 */
	private void phaseQuestList()
	{
		_questList = new OtherQuestList(_parent);
		_questList.open();
	}
	
	/**
	 * 制御：クエストリスト.
	 */
	private void controlQuestList()
	{
		if (_questList.m_bClose == true)
		{
			_questList.release();
			_questList = null;
			itemClose();
		}
	}


	/**
	 * フェイズ：友達招待
	 */
	private void phaseInvitation()
	{
		_invitaion = new OtherInvitation(_parent);
		_invitaion.open();
	}
	
	/**
	 * 制御：友達招待
	 */
	private void controlInvitaion()
	{
		if (_invitaion.m_bClose == true)
		{
			_invitaion.release();
			_invitaion = null;
			itemClose();
		}
	}

	/**
	 * フェイズ：遊び方
	 */
	private void phaseHowToPlay()
	{
		// Unlike the other phases, no open() call follows construction here.
		_howToPlay = new OtherHowToPlay(_parent);
	}
	
	/**
	 * 制御：遊び方
	 */
	private void controlHowToPlay()
	{
		if (_howToPlay.m_bClose == true)
		{
			_howToPlay.release();
			_howToPlay = null;
			itemClose();
		}
	}
	
	/**
	 * アイテム終了
	 */
	private void itemClose()
	{
		// The list was played out in NEXT_LIST, so its end flag is normally set and this brings it
		// back in.
		if (_isoMc.m_bEnd == true)
		{
			_isoMc.startIn(null, false);
		}
		_selectItem.closeItem();
		// Re-enables the grand menu and the back button, which cbItemClick disabled, and then
		// idles in _PHASE_NONE until the next click.
		ProcessMain.getInstance().m_grandmenu.enable(true);

		backButtonEnable(true);
		
		setPhase(_PHASE_NONE);
	}

	//================================
	// コールバック.
	//================================
	/**
	 * メニューアイテムクリックコールバック
	 */
	private void cbItemClick(ScrollViewItemBase itemBase)
	{
		OtherScrollItem scrollItem = itemBase as OtherScrollItem;
		// Clicks during the in or out animation are rejected, and the item's selected state is
		// undone.
		if (!_isoMc.m_bStay)
		{
			scrollItem.closeItem();
			return;
		}

		_selectItem = scrollItem;
		backButtonEnable(false);

		//検索.
		_aLoadFileName = new ArrayList();
		// Every id that createScrollItem can add has a case here, so any list click sets
		// _nextPhase.
		switch (_selectItem.m_id)
		{
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_OPTION:			//設定.
			_aLoadFileName.Add("OtherMenu/UI_Other_Option.swf");
			_nextPhase = _PHASE_OPTION;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_CONTACT:		//問い合わせ.
			_nextPhase = _PHASE_CONTACT;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_GIFTCODE:		//ギフトコード.
			_nextPhase = _PHASE_GIFT_CODE;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_WRITELIST:		//書類.
			_nextPhase = _PHASE_WRITE_LIST;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_DATA_MIGRATION:	//データ移行.
			_nextPhase = _PHASE_BACKUP;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_QUEST:			//クエスト一覧
			_aLoadFileName.Add("map/miniAreaMap/w01_minimap.swf");
			_aLoadFileName.Add("main/UI_QuestList.swf");
			_aLoadFileName.Add("map/miniAreaMap/minimapBase.swf");
			_aLoadFileName.Add("UserInterface/UI_SystemMenu.swf");
			_nextPhase = _PHASE_QUEST_LIST;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_INVITATION:		//友達招待.
			_aLoadFileName.Add("OtherMenu/UI_Other_Invitation.swf");
			_nextPhase = _PHASE_INVITAION;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_HOWTOPLAY:		//遊び方
			_aLoadFileName.Add("OtherMenu/UI_OtherHowToPlay.swf");
			_nextPhase = _PHASE_HOW_TO_PLAY;

			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_ITEM:			//アイテム.
			_nextPhase = _PHASE_ITEM;
			break;
		case (int)Constant.TextList.OtherMenu.OTHER_TEXT_ID_HELP:			//ヘルプ.
			_nextPhase = _PHASE_HELP;
			break;
		}
		
		// Entering NEXT_LIST starts the load and the out animation; control() takes over from
		// there.
		setPhase(_PHASE_NEXT_LIST);
	}

	/**
	 * [×]ボタンを押した時の処理.
	 */
	private void cbBackButton( ButtonBase btn, AsPoint pos )
	{
		if (_cbBackButton == null) {
			return;
		}
		
		// The button is disabled before the owner's callback runs, so further presses do nothing
		// until setEnable or itemClose enables it again.
		_backBtn.enable( false );
		_cbBackButton();
	}
}
