/*
 * Base for a monster-selection window that wraps the list from MonsterSelectListBase in an
 * open/close animation and reports the outcome through flags. open() clears the flags and enters
 * the open phase. control() then polls the InStayOutClip each frame, moving from open to phase 2
 * and later from close back to phase 0. close(), reached from the back or decide buttons, only
 * takes effect in phase 2. Callers read m_bCancel, m_bClose and m_bClosed to learn how and when it
 * ended, and m_bStay while a sort or status sub-window is up. The phase steps dereference
 * _wndIsoc, which only _setup creates.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using static ZnCallback;

public class MonsterSelectWindowBase : MonsterSelectListBase
{
	#region define

	// 位相
	protected const int _PHASE_OPEN = 30;
	/// <summary>
	/// The window also uses phases 0 and 2 as literals: 0 is where construct leaves it and where
	/// _controlClose returns it, and 2 is entered from _controlOpen.
	/// </summary>
	protected const int _PHASE_CLOSE = 40;
	
	protected const int _BUTTON_BACK = 1;
	protected const int _BUTTON_DECIDE = 2;
	
	#endregion

	#region parameter

	/// <summary>
	/// Set by _back, cleared by _decide and open. It stays set even when close() does nothing
	/// because the window is not yet in phase 2.
	/// </summary>
	protected bool _bCancel;    // キャンセルフラグ
	/// <summary>
	/// _bClose turns true as soon as the close animation starts, and _bClosed only when it has
	/// finished and phase 0 is reached. Both start true, so a freshly built window counts as
	/// closed.
	/// </summary>
	protected bool _bClose;     // 処理完了フラグ
	protected bool _bClosed;    // クローズ完了フラグ
	/// <summary>
	/// True from opening the sort or status sub-window until the base has finished closing it.
	/// </summary>
	protected bool _bStay;      // 他ウィンドウ管理によるアクティブフラグ


	/// <summary>
	/// Created in _setup over _wndMc. The open and close steps read its m_bStay and m_bEnd, so
	/// those phases need _setup to have run.
	/// </summary>
	protected InStayOutClip _wndIsoc;       // ウィンドウ演出

	// ボタン
	protected string _decideBtnInstanceName;
	/// <summary>
	/// Paths inside _wndMc for the two buttons, to be set before _setup. A null or empty name means
	/// that button is not built; for the back name this also means no Android back-key binding.
	/// </summary>
	protected string _backBtnInstanceName;
	protected pumpkin.text.TextField _tfBackBtn;
	/// <summary>
	/// Taken from the back button's movie in _setup. setBackBtnTestById does nothing while this is
	/// null.
	/// </summary>
	protected MovieClip _backBtnMc;
	
	// 戻るボタン
	private AndroidBackKey _backkey;

	#endregion

	#region property

	/*===========================================================================*/
	public bool m_bCancel
	{
		get{ return _bCancel; }
	}
	/*===========================================================================*/
	public bool m_bClose
	{
		get{ return _bClose; }
	}
	/*===========================================================================*/
	public bool m_bClosed
	{
		get{ return _bClosed; }
	}
	/*===========================================================================*/
	public bool m_bStay
	{
		get{ return _bStay; }
	}

	#endregion

	#region public method

	/*===========================================================================*/
	public MonsterSelectWindowBase(){}
	/*===========================================================================*/
	public MonsterSelectWindowBase(DisplayObjectContainer parent, int cbtType=0)
	{
		construct(parent, cbtType);
	}
	/*===========================================================================*/
	public virtual void construct(DisplayObjectContainer parent, int cbtType=0)
	{
		// Passes _cbSelectMonster as the list's selection callback, then leaves the window in
		// phase 0 with both close flags true, which is the state open() starts from.
		base.construct(parent, new DefaultCallback(_cbSelectMonster), cbtType);
		
		_bCancel = false;
		_bClose  = true;
		_bClosed = true;
		_bStay   = false;
		
		_phase   = 0;
		enable(false);
	}
	/*===========================================================================*/
	public override void release()
	{
		// The back key and the animation are released before the base, and nulled so that a second
		// release skips them.
		if(_backkey != null){ _backkey.release(); }
		_backkey = null;
		
		if(_wndIsoc != null){ _wndIsoc.release(); }
		_wndIsoc = null;
		base.release();
	}
	/*===========================================================================*/
	public virtual void open()
	{
		_bCancel = false;
		_bClose  = false;
		_bClosed = false; 
		_bStay   = false;

		// Flags are reset on every call, but the open phase only starts from phase 0. Calling open
		// while opening, open or closing only clears the flags.
		if(_phase == 0){ _setPhase(_PHASE_OPEN); }
	}
	/*===========================================================================*/
	public virtual void close()
	{
		// Only phase 2 can close. During the open animation or after closing, this call changes
		// nothing.
		if(_phase == 2)
		{
			_bClose = true;
			_setPhase(_PHASE_CLOSE);
		}
	}
	/*===========================================================================*/
	public void setBackBtnTestById(int msgId)
	{
		if(_backBtnMc != null)
		{
			// Relabels the text field inside the back button; _setup passes message id 3.
			DisplayObject tfTarget = _backBtnMc.getChildByTree("textMc.textDt");
			TextControl.setIdText(tfTarget, msgId, false, auto_Reduction:true);
		}
	}
	public virtual void updateMonsterNum() {
		//	文言取得
		string setstr;
		// Fills message 782 with the owned and maximum monster counts. Each count is formatted
		// with %3d, so 7 becomes two spaces then 7. It is passed through ZnUtils.str2zenkaku and
		// substituted for every match of its pattern, because of the g flag.
		string base_text = MessageManager.getInstance().getMessage(782);
		//	数字置き換え。
		setstr = ZnUtils.str2zenkaku(Printf.printf("%3d", ProfileSystem.m_profileUser.m_totalMonster));
		base_text = AScomp.replace(base_text, new RegexPack("/num/", "g"), setstr);
		//	数字置き換え。
		setstr = ZnUtils.str2zenkaku(Printf.printf("%3d", ProfileSystem.m_profileUser.m_monsterMax));
		base_text = AScomp.replace(base_text, new RegexPack("/max/", "g"), setstr);
		//	設定。
		TextControl.setText(_wndMc.getChildByTree("baseMc.monsNum02Mc.titleDt"), base_text, false, auto_Reduction:true);
	}

	#endregion

	#region private method

	/*===========================================================================*/
	protected override void _setPhase(int phase)
	{
		// A repeat of the current phase is ignored. The step hook runs before base._setPhase, so
		// inside _stepOpen or _stepClose, _phase still holds the previous value.
		if(_phase != phase)
		{
			switch(phase)
			{
			case _PHASE_OPEN  : _stepOpen();  break;
			case _PHASE_CLOSE : _stepClose(); break;
			}

			base._setPhase(phase);
		}
	}
	/*===========================================================================*/
	public override void control()
	{
		// Runs this class's phase polling before the base control each frame; other phases are
		// left to the base alone.
		switch(_phase)
		{
		case _PHASE_OPEN  : _controlOpen();  break;
		case _PHASE_CLOSE : _controlClose(); break;
		}
		base.control();
	}
	
	/*===========================================================================*/
	protected virtual void _stepOpen()
	{
		// 位置初期化
		_calcTouchScroll.m_scrollPos = 0;
		// The list scroll position is reset to 0 before the window animates in.
		_wndIsoc.startIn(null);
	}
	/*===========================================================================*/
	protected virtual void _controlOpen()
	{
		// Leaves the open phase for phase 2 once the in-animation reaches its stay state; from
		// then on close() can act.
		if(_wndIsoc.m_bStay){ _setPhase(2); }
	}

	/*===========================================================================*/
	protected void _stepClose()
	{
		// Input is disabled before the out-animation starts, so the window takes no further taps
		// while leaving.
		enable(false);
		_wndIsoc.startOut(null);
	}
	/*===========================================================================*/
	protected void _controlClose()
	{
		// _bClosed is set only when the out-animation ends, so a caller polling the flags sees
		// m_bClose first and m_bClosed later.
		if(_wndIsoc.m_bEnd)
		{
			_bClosed = true;
			_setPhase(0);
		}
	}

	/*===========================================================================*/
	protected virtual void _cbSelectMonster()
	{
		// オーバーライドして使用
	}

	/*===========================================================================*/
	protected void _cbBatkBtn(ButtonBase btn, AsPoint pos)
	{
		// The back button and the Android back key both end up here.
		_back();
	}
	/*===========================================================================*/
	protected virtual void _back()
	{
		// _back and _decide differ only in the cancel flag they leave. Both go through close(), so
		// both share its phase-2 guard.
		_bCancel = true;
		close();
	}
	/*===========================================================================*/
	protected void _cbDecideBtn(ButtonBase btn, AsPoint pos)
	{
		// 決定
		_decide();
	}
	/*===========================================================================*/
	protected virtual void _decide()
	{
		_bCancel = false;
		close();
	}
	
	/*===========================================================================*/
	protected override void _setup()
	{
		// The base setup runs first, and _wndMc is used right after it to build the animation and
		// find the buttons.
		base._setup();
		
		// ダイアログのアニメーション
		_wndIsoc = new InStayOutClip(_wndMc);

		// ボタン一覧
		ButtonBase button = null;

		// 戻る
		if(_backBtnInstanceName != null && _backBtnInstanceName.Length > 0)
		{
			// The back button is registered with ButtonManager and kept in _aButton. Its movie is
			// stored in _backBtnMc so its label can be changed later.
			button = new ButtonBase(_wndMc.getChildByTree(_backBtnInstanceName),
				                    new ButtonCallback(_cbBatkBtn));
			ButtonManager.getInstance().addButton(button);
			
			_backBtnMc = button.movie;
			setBackBtnTestById(3);
			
			_aButton.Add(button);
		}

		// 決定
		if(_decideBtnInstanceName != null && _decideBtnInstanceName.Length > 0)
		{
			// The decide button gets message 9 as its label and is registered the same way, but it
			// is not bound to the back key.
			ButtonBase decideButton = new ButtonBase(_wndMc.getChildByTree(_decideBtnInstanceName),
				                    new ButtonCallback(_cbDecideBtn));
			
			DisplayObject tfTarget = decideButton.getMc().getChildByTree("textMc.textDt");
			TextControl.setIdText(tfTarget, 9, false, auto_Reduction:true);
			
			ButtonManager.getInstance().addButton(decideButton);
			
			_aButton.Add(decideButton);
		}

		// モンスター所持数表記
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.monsNum01Mc.titleDt"), 781, false, auto_Reduction:true);

		// 戻るボタンがある場合はAndroid対応
		if(button != null)
		{
			// button still holds the back button here, so the Android back key is bound only when
			// a back button was built, using the cbtType given to construct.
			_backkey = new AndroidBackKey(this, _cbtType);
			_backkey.addBackKeyButton(button);
		}
	}

	/*===========================================================================*/
	protected virtual void _setMonsterIcon(MovieClip infoMc, MonsterImageIcon icon, ProfileMonster profMons)
	{
		// 初期化
		infoMc.visible = false;

		// 設定済み?
		if(icon != null && profMons != null)
		{
			// 表示
			infoMc.visible = true;
			
			// 配置物
			MovieClip monsters = infoMc.getChildByName("monsters") as MovieClip;
			// The monsters clip only marks where the icon goes, so it is hidden and the icon takes
			// its place.
			monsters.visible = false;
			
			// アイコン
			icon.m_x = monsters.x;
			icon.m_y = monsters.y;
			// The icon copies the placeholder's position and uses its width as the icon size. It
			// is inserted at the placeholder's child index to keep the same draw order.
			icon.setIconSize(AScomp.toInt(monsters.width));
			icon.setParent(infoMc, infoMc.getChildIndex(monsters));
			
			_setStatus(infoMc, profMons);
		}
	}

	/*===========================================================================*/
	protected virtual void _setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		// The level text is message 32 and m_dispLevel joined by a full-width colon. The rank clip
		// stops on the label A_LABEL_RANK gives for m_rank, and the party and lock marks follow
		// their flags.
		TextControl.setText(infoMc.getChildByTree("MonsLvMc.TextMc"),    Printf.printf("%s：%s", MessageManager.getInstance().getMessage(32), profMons.m_dispLevel),       false, auto_Reduction:true);
		TextControl.setText(infoMc.getChildByTree("MonsNameMc.TextMc"),  profMons.m_nick, false, auto_Reduction:true);
		ZnUtils.StopLabel(infoMc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[profMons.m_rank]);
		infoMc.getChildByName("stamemMc").visible = profMons.m_bCarriageParty;
		infoMc.getChildByName("KeyiconMc").visible = profMons.m_bLock;
		
		DisplayObject sortInfoMc = infoMc.getChildByName("sortInfo");
		// sortInfo is optional in the info clip, so it is only hidden when present.
		if(sortInfoMc != null){ sortInfoMc.visible = false; }
	}

	/*===========================================================================*/
	protected override void _openSortWindow()
	{
		// _bStay is raised before the sort window opens and dropped in _endCloseSortWnd after the
		// base has closed it.
		_bStay = true;
		base._openSortWindow ();
	}

	/*===========================================================================*/
	protected override void _endCloseSortWnd()
	{
		base._endCloseSortWnd();
		_bStay = false;
	}

	/*===========================================================================*/
	protected override void _openStatusWindow(ProfileMonster profMons)
	{
		// The status window is refused once closing has started or after the window has closed.
		if(_bClose || _bClosed){ return; }
		_bStay = true;
		base._openStatusWindow(profMons);
	}

	/*===========================================================================*/
	protected override void _onEndCloseStatusWnd(CEvent cevent)
	{
		base._onEndCloseStatusWnd(cevent);
		_bStay = false;
	}
	#endregion
}
