/*
 * Shows the team menu with join, create and back buttons, and records the pressed one in
 * m_selectId as a MENU_ID value for the caller to read. While the player's team joining is
 * limited, the create button switches to a two-line layout with the remaining time, which is
 * refreshed on every control call. A separate mouse callback shows a caption popup when the
 * pointer goes down on either details button and removes it when the pointer goes up. The back
 * button and the Android back-key handler are owned here and torn down in release.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class TeamJoinMenuWindow : TeamSelectMenuWindowBase , ITeamWindowComponent
{
	public const int MENU_ID_JOIN = 0;
	public const int MENU_ID_CREATE = 1;
	public const int MENU_ID_CLOSE = 2;

	private const string _LABEL_SEARCH = "search";
	private const string _LABEL_CREATE = "make";

	protected ButtonBase _teamJoinBtn;
	protected ButtonBase _teamCreateBtn;
	protected ButtonBase _backBtn;
	protected TeamPopupCaptionWindow _popupCaptionWindow;

	private AndroidBackKey _backkey;


	//-------------------------------------------------------------------------
	/**
	 * コンストラクタ
	 */
	public TeamJoinMenuWindow(
		DisplayObjectContainer parent
		, MovieClip backBtnMc
		) 
			: base(parent, null, null)
	{
		// 戻るボタン作成
		_backBtn = new ButtonBase(
			backBtnMc
			, _cbClickBackBtn
			);
		ButtonManager.getInstance().addButton(_backBtn, 0);
		// Starts disabled and becomes usable only when enable(true) is called.
		_backBtn.enable(false);

		// 戻るキー
		_backkey = new AndroidBackKey(this, 0);
		// Registers the back button with the back-key handler so the hardware back key maps to it.
		_backkey.addBackKeyButton(_backBtn);
		
		// ポップアップ
		InputManager.getInstance().addMouseCallback(this, 0, null, null, _cbPopupUp, _cbPopupDown, 0);
	}


	/*************************************************************
	 * protected
	 *************************************************************/
	//-------------------------------------------------------------------------
	/**
	 * セットアップ
	 */
	protected override void _setup()
	{
		// _createBtn, _updateDiffTime and the popup hit tests all look up children of the clip set
		// here.
		MovieClip mc = ResourceManager.getInstance().createResource("menuMc", "Team/UI_team.swf");

		this._setWndMc(mc);
	}

	
	/**
	 * リリース
	 */
	public override void release()
	{
		// Unregistered first so the popup callbacks stop firing while the rest of the window is
		// torn down.
		InputManager.getInstance().delMouseCallback(this);

		_teamJoinBtn		= null;
		_teamCreateBtn		= null;
		if(_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn			= null;
		}

		if(_backkey != null)
		{
			_backkey.release();
			_backkey		= null;
		}

		base.release();
	}


	/**
	 * コントロール
	 */
	public override void control()
	{
		// Runs every frame so the remaining-time text on the create button stays current.
		_updateDiffTime();

		base.control();
	}


	/**
	 * 有効設定
	 */
	public void enable(bool bEnable, bool bLimited )
	{
		// The create button's final state depends only on bLimited, because this call runs after
		// the general enable.
		enable(bEnable);

		if(bLimited)
		{
			teamCreateBtnEnable(false);
		}
		else
		{
			teamCreateBtnEnable(true);
		}
	}

	/**
	 * 有効設定
	 */
	public override void enable(bool bEnable)
	{
		if(_backBtn != null)
		{
			_backBtn.enable(bEnable);
		}
		
		base.enable(bEnable);
	}

	
	/*************************************************************
	 * private
	 *************************************************************/
	//-------------------------------------------------------------------------
	/**
	 * ボタン作成
	 */
	protected override void _createBtn()
	{
		MovieClip windowMc		= _wndMc.getChildByName("windowMc") as MovieClip;

		// チーム参加
		DisplayObject menu1BtnMc= windowMc.getChildByTree("menu1Btn");
		TextControl.setIdText( menu1BtnMc.getChildByTree("textMc.textDt"), 2157);	// テキスト

		this._teamJoinBtn = this._addBtn(menu1BtnMc, _cbClickJoinTeamBtn, 0);
		// 絞込み
		ZnUtils.StopLabel( menu1BtnMc.getChildByName("iconMc"), _LABEL_SEARCH );

		// チーム作成
		DisplayObject menu2BtnMc= windowMc.getChildByTree("menu2Btn");
		TextControl.setIdText(menu2BtnMc.getChildByTree("textMc.textDt"), 2158);	// テキスト

		this._teamCreateBtn = this._addBtn(menu2BtnMc, _cbClickCreateTeamBtn, 0);
		// 作成
		ZnUtils.StopLabel(menu2BtnMc.getChildByName("iconMc"), _LABEL_CREATE );

		// The initial state of the create button follows the profile's join-limit flag at the time
		// the buttons are built.
		this.teamCreateBtnEnable(!ProfileSystem.m_profileUser.m_team.m_isTeamJoinLimited);
	}


	/**
	 * チーム作成ボタンの不可設定
	 */
	public void teamCreateBtnEnable(bool bEnable)
	{
		_updateDiffTime();

		// Needs _createBtn to have run first, since _teamCreateBtn is only assigned there.
		_teamCreateBtn.enable(bEnable);
	}


	/**
	 * 残り時間の描画　更新
	 */
	private void _updateDiffTime()
	{
		int limit = ProfileSystem.m_profileUser.m_team.m_teamLimitReleaseTime; 

		// The layout label is switched before the texts are set, and the time text is written only
		// in the limited two-line layout.
		if (ProfileSystem.m_profileUser.m_team.m_isTeamJoinLimited)
		{
			ZnUtils.StopLabel(_teamCreateBtn.movie.getChildByName("textMc"), "twoLine");
			TextControl.setIdText(_teamCreateBtn.movie.getChildByTree("textMc.textDt"), 2158);
			TextControl.setText(_teamCreateBtn.movie.getChildByTree("textMc.timeDt"), _createDiffTimeText(limit));
		}
		else
		{
			ZnUtils.StopLabel(_teamCreateBtn.movie.getChildByName("textMc"), "oneLine");
			TextControl.setIdText(_teamCreateBtn.movie.getChildByTree("textMc.textDt"), 2158);
		}
	}

	
	/**
	 * 残り時間のテキスト作成
	 */
	private string _createDiffTimeText(int limit)
	{
		string retStr = TeamUtils.getJoinLimitTimeString(limit);

		return Printf.printf( new object[]
			{
				MessageManager.getInstance().getMessage(2159),
				retStr
			}
		);
	}

	/*************************************************************
	 *
	 * コールバック
	 *
	 *************************************************************/
	
	/**
	 * チーム参加ボタン押下
	 */
	protected void _cbClickJoinTeamBtn(ButtonBase btn, AsPoint pos)
	{
		// The callbacks only record the choice; acting on m_selectId is left to whatever polls
		// this window.
		this.m_selectId = MENU_ID_JOIN;
	}


	/**
	 * チーム作成ボタン押下
	 */
	protected void _cbClickCreateTeamBtn(ButtonBase btn, AsPoint pos)
	{
		this.m_selectId = MENU_ID_CREATE;
	}


	/**
	 * 戻るボタン押下
	 */
	protected void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
	{
		this.m_selectId = MENU_ID_CLOSE;
	}


	//ポップアップ
	/**
	 * マウスダウン
	 */
	private bool _cbPopupDown(CEvent e)
	{
		AsPoint pos = InputManager.getInstance().getPoint();

		// Ignored while the window is disabled or when the press already landed on a registered
		// button.
		if (this._bEnable && !ButtonManager.getInstance().m_bOnButton)
		{
			int id = -1;

			float popupX	= 0.0f;
			float popupY	= 0.0f;

			MovieClip btn1Mc	= this._wndMc.getChildByTree("windowMc.Details1Btn") as MovieClip;
			Rectangle btn1Rect	= btn1Mc.getBounds(btn1Mc.stage);
		
			// Bounds are taken in stage coordinates so they match the global pointer position.
			if (btn1Rect.contains(pos.x, pos.y))
			{
				id		= 10;
				popupX  = btn1Rect.left;
				popupY  = btn1Rect.top;
			}

			MovieClip btn2Mc	= this._wndMc.getChildByTree("windowMc.Details2Btn") as MovieClip;
			Rectangle btn2Rect	= btn2Mc.getBounds(btn2Mc.stage);
			
			// Checked after the first button, so if both rectangles contain the point, the second
			// button's caption (11) wins.
			if (btn2Rect.contains(pos.x, pos.y))
			{
				id = 11;
				popupX  = btn2Rect.left;
				popupY  = btn2Rect.top;
			}

			if (id != -1)
			{
				// After each release by _cbPopupUp, the popup is built again on the next hit.
				if (this._popupCaptionWindow == null)
				{
					this._popupCaptionWindow = new TeamPopupCaptionWindow(ProcessMain.getInstance().getPriority(1));
				}
				// Puts the popup's right edge at the button's left edge: a button whose left is
				// 400 and a popup 150 wide give x = 250, with the tops aligned.
				popupX -= this._popupCaptionWindow.m_mc.width;
				this._popupCaptionWindow.setCaption(id);
				this._popupCaptionWindow.setPos( popupX, popupY );

				return true;
			}
		}

		return false;
	}


	/**
	 * マウスアップ
	 */
	private bool _cbPopupUp(CEvent e)
	{
		// Any pointer release dismisses the caption, wherever the pointer is.
		if(this._popupCaptionWindow != null)
		{
			this._popupCaptionWindow.release();
			this._popupCaptionWindow = null;
			
			return true;
		}
		
		return false;
	}
}
