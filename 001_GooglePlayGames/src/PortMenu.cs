/// <summary>
/// Runs the port facility screen as a phase machine driven by control() each frame. _setPhase calls
/// a _changeX handler once when the phase changes, and control() calls the matching _controlX
/// handler on every frame. The flow loads resources, opens the background and title bar, lists the
/// destinations the user may reach, then moves through messages, a menu and a yes/no prompt before
/// closing. Messages go through _startMessage, which parks the phase to resume in _msgNextPhase
/// until _procEndDispMessage runs. A confirmed choice leaves an AreaMoveProfile for the caller,
/// read through m_bMove and m_areaMoveProfile once m_bEnd is true.
/// </summary>
public class PortMenu : CampFacilities
{
	public	const	string				DEFAULT_BACK_SWF	= "EventBG_Bar001.swf";
	public	const	string				DEFAULT_CHAR_SWF	= "Arakure.swf";
	private	const	float				_CHAR_X				= 792.0f;
	private	const	int					_BACKCHAR_FADE_FRAME= 6;
	/// <summary>
	/// Phase ids that _setPhase and control() switch on; _PHASE_NONE and _PHASE_END have no handler
	/// in either switch.
	/// </summary>
	private	const	int					_PHASE_NONE			= 0;
	private	const	int					_PHASE_LOAD			= 1;
	private	const	int					_PHASE_OPEN			= 2;
	private	const	int					_PHASE_MESSAGE		= 3;
	private	const	int					_PHASE_MENU			= 4;
	private	const	int					_PHASE_YES_NO		= 5;
	private	const	int					_PHASE_LIMIT_DAY	= 6;
	private	const	int					_PHASE_CLOSE		= 7;
	private	const	int					_PHASE_FINAL_TIMEUP_CHECK = 8;
	private	const	int					_PHASE_END			= 9;
	
	private	pumpkin.display.DisplayObjectContainer	_parent;
	protected	pumpkin.display.Sprite		_parentSystemMenu;
	private	pumpkin.display.Sprite			_parentBackChar;
	private pumpkin.display.Sprite			_parentMesWnd;
	private pumpkin.display.Sprite			_parentYnWnd;
	private pumpkin.display.Sprite			_parentTitleBar;
	
	private	WindowYesNoWindow					_ynWnd;
	
	protected pumpkin.display.MovieClip	_titleBarMc;
	protected pumpkin.display.MovieClip	_menuMc;
	
	/// <summary>
	/// _aMenuTitle and _aMenuMove are filled together in _controlOpen, so index i of one matches
	/// index i of the other.
	/// </summary>
	protected System.Collections.ArrayList	_aMenuTitle;
	private	System.Collections.ArrayList	_aMenuMove;
	protected	System.Collections.ArrayList	_aMenuButton;
	protected ButtonBase					_backBtn;
	
	
	private	int							_phase;
	/// <summary>
	/// Phase entered when the current message finishes; set by _startMessage.
	/// </summary>
	private	int							_msgNextPhase;
	/// <summary>
	/// Destination table chosen in _cbMenuButton; its "title" entry feeds the keyword replacement
	/// in messages.
	/// </summary>
	private	System.Collections.Hashtable	_selectedMoveTarget;
	
	/// <summary>
	/// Stays null unless the player answers Yes; m_bMove reports whether it is set.
	/// </summary>
	private AreaMoveProfile				_areaMoveProfile;
	private AndroidBackKey				_backkey;

#region コンストラクタ
	/**
	 * コンストラクタ
	 * 
	 * @param	parent	親DisplayObjectContainer
	 * 
	 * @return	なし
	 */
	public PortMenu(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;
		_phase = _PHASE_NONE;
		
		_parentBackChar		= new pumpkin.display.Sprite();
		_parentMesWnd		= new pumpkin.display.Sprite();
		_parentYnWnd		= new pumpkin.display.Sprite();
		_parentSystemMenu	= new pumpkin.display.Sprite();
		_parentTitleBar		= new pumpkin.display.Sprite();
		
		// The layers are added in this order, so the yes/no layer gets a higher child index than
		// the menu layer and the title bar gets the highest.
		_parent.addChild(_parentBackChar);
		_parent.addChild(_parentMesWnd);
		_parent.addChild(_parentSystemMenu);
		_parent.addChild(_parentYnWnd);
		_parent.addChild(_parentTitleBar);
		
		// Both helpers draw into their own layers created above.
		_backChar = new BackAndChar(_parentBackChar);
		_mesWnd = new MessageWindow2(_parentMesWnd);
	}
#endregion
#region メソッド
	public	static	string		FILE_PATH	= "map/AreaMap/areamap_Port.swf";

	/**
	 * 開放
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	public override void release()
	{
		// Releases the back key, buttons and windows first, then detaches the layer sprites and
		// calls base.release().
		if( _backkey != null ){
			_backkey.release();
		}
		_backkey = null;
		
		foreach( ButtonBase btn in _aMenuButton ){
			ButtonManager.getInstance().delButton(btn, true);
		}	
		
		if( _backBtn != null ){
			ButtonManager.getInstance().delButton(_backBtn, true);
		}
		
		if( _ynWnd != null ){
			_ynWnd.release();
		}
			_ynWnd = null;

	  	if(_mesWnd!= null){
			_mesWnd.release();
			_mesWnd = null;
		}
		
		if(_backChar != null){
			_backChar.release();
			_backChar = null;
		}

		if(_parent != null){
			_parent.removeChild(_parentBackChar);
			_parent.removeChild(_parentMesWnd);
			_parent.removeChild(_parentYnWnd);
			_parent.removeChild(_parentSystemMenu);
			_parent.removeChild(_parentTitleBar);
			_parent = null;
		}
		
		base.release();
	}
	
	/**
	 * 制御
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	public override void control()
	{
		// Only the current phase's handler runs. FINAL_TIMEUP_CHECK needs no case because its
		// change handler always moves straight on to MESSAGE or CLOSE.
		switch( _phase ){
		case _PHASE_LOAD:	_controlLoad();		break;
		case _PHASE_OPEN:	_controlOpen();		break;
		case _PHASE_MESSAGE:_controlMessage();	break;
		case _PHASE_MENU:	_controlMenu();		break;
		case _PHASE_YES_NO:	_controlYesNo();	break;
		case _PHASE_LIMIT_DAY:	_controlLimitDay();	break;
		case _PHASE_CLOSE:	_controlClose();	break;
		}
		
		// The helper objects are driven after the phase handler, so an object that handler
		// released and nulled in this frame is skipped.
		if( _backChar != null ){
			_backChar.control();
		}
		
		if( _mesWnd != null ){
			_mesWnd.control();
		}
		
		if( _ynWnd != null ){
			_ynWnd.control();
		}
	}
#endregion
#region プロパティ / メソッド
	/**
	 * 事前取得が必要なファイル名配列の取得
	 * 
	 * @param	profFac	キャンプ用施設プロファイル
	 * 
	 * @return	取得対象ファイル名の配列
	 */
	public	static	System.Collections.ArrayList	getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		// Example: a profile gives its back and char SWF names followed by BackAndChar's own list;
		// a null profile gives an empty list.
		if( profFac != null ){
			System.Collections.ArrayList	aFileName = new System.Collections.ArrayList(new string[] { profFac.m_backSwf, profFac.m_charSwf });
			aFileName.AddRange(BackAndChar.getRegistFileNameArray());
			return(aFileName);
		}
		
		return new System.Collections.ArrayList();
	}
	
	/**
	 * フェーズ設定
	 * 
	 * @param	phase	フェーズ
	 * 
	 * @return	なし
	 */
	protected	void	_setPhase(int phase)
	{
		// Setting the current phase again does nothing. _phase is assigned before the handler
		// runs, so a handler that calls _setPhase itself, as _changeFinalTimeupCheck does, ends in
		// the newer phase.
		if( _phase != phase ){
			_phase = phase;
			switch( _phase ){
			case _PHASE_LOAD:	_changeLoad();			break;
			case _PHASE_OPEN:	_changeOpen();			break;
			case _PHASE_MESSAGE: _changeMessage();		break;
			case _PHASE_MENU:	_changeMenu();			break;
			case _PHASE_YES_NO:	_changeYesNo();			break;
			case _PHASE_LIMIT_DAY: _changeLimitDay();	break;
			case _PHASE_CLOSE:	_changeClose();			break;
			case _PHASE_FINAL_TIMEUP_CHECK: _changeFinalTimeupCheck(); break;
			}
		}
	}
	
	/**
	 * 開始
	 * 
	 * @param	profFac	キャンプ用施設プロファイル
	 * 
	 * @return	なし
	 */
	public override void start(AreaCampFacilitiesProfile profFac)
	{
		_profFac		= profFac;
		// The menu lists are rebuilt here and refilled in _controlOpen.
		_aMenuTitle		= new System.Collections.ArrayList();
		_aMenuMove		= new System.Collections.ArrayList();
		_setPhase(_PHASE_LOAD);
	}
	
	public override bool		m_bEnd{ get{ return _phase == _PHASE_END; } }
	public		bool			m_bMove{ get{ return _areaMoveProfile != null; } }
	public		AreaMoveProfile	m_areaMoveProfile{ get{ return _areaMoveProfile; } }
#endregion
#region メッセージラベル作成
	protected	System.Collections.ArrayList	_createMessageLabelAryByMsgId(int msgId, string label)
	{
		// Every match of the "target" pattern is replaced by the selected destination's title
		// through _cbReplTarget.
		System.Collections.ArrayList	aMessageReplaceInfo = new System.Collections.ArrayList(new MessageReplaceInfo[] {
			new MessageReplaceInfo(new RegexPack("/target/", "g"), _cbReplTarget)
		});
	
		string	message = _messageSet.getMessage(msgId);
				message = MessageUtil.keywordReplace(message, aMessageReplaceInfo);
		System.Collections.ArrayList	aMessageLabel = MessageUtil.createMessageLabelAry(message, label);

		return aMessageLabel;
	}
	
	protected	System.Collections.ArrayList	_createMessageLabelAryByText(string text, string label)
	{
		System.Collections.ArrayList	aMessageReplaceInfo = new System.Collections.ArrayList(new MessageReplaceInfo[] {
			new MessageReplaceInfo(new RegexPack("/target/", "g"), _cbReplTarget)
		});
	
		string	message = AScomp.toString(text);
				message = MessageUtil.keywordReplace(message, aMessageReplaceInfo);
		System.Collections.ArrayList	aMessageLabel = MessageUtil.createMessageLabelAry(message, label);

		return aMessageLabel;
	}
	
	protected	string	_cbReplTarget()
	{
		// Reads the chosen destination's title, so a message containing the keyword must be built
		// only after _cbMenuButton has set _selectedMoveTarget.
		return (string)_selectedMoveTarget["title"];
	}
	
	protected	void	_startMessage(System.Collections.ArrayList aML, bool bWaitKey, int nextPhase)
	{
		// Hands the labels to the base message setup together with the facility's character name
		// and message sound; bWaitKey is passed on unchanged.
		_setMessageParam( aML, bWaitKey, _profFac.m_charName, _profFac.m_seMessage );
		// Stored before the phase switch so _procEndDispMessage knows where to go when the message
		// ends.
		_msgNextPhase = nextPhase;
		_setPhase(_PHASE_MESSAGE);
	}
	
	protected	override	void	_procEndDispMessage()
	{
		_setPhase(_msgNextPhase);
	}
#endregion
#region 開始処理
	/**
	 * ロード開始
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_changeLoad()
	{
		// The indicator stays up until _controlLoad sees that all queued resources have loaded.
		CommonIndicator.getInstance().show();
		_loadMessage("msg_port_jpn.xml");

		// Queues the background, character and shared files, then the port SWF that holds the
		// title bar and menu clips.
		ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));
		ResourceManager.getInstance().load(FILE_PATH, null, null, false);
	}

	
	/**
	 * ロード状況チェック
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_controlLoad()
	{
		if( ResourceManager.getInstance().isLoaded() ){
			CommonIndicator.getInstance().hide();
			_setPhase(_PHASE_OPEN);
		}
	}
	
	/**
	 * 演出開始
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_changeOpen()
	{
		AsPoint	pos = new AsPoint(_CHAR_X, 288.0f);
		_backChar.setBack(_profFac.m_backSwf);
		_backChar.setChar(_profFac.m_charSwf, pos );
		_backChar.startFadeIn( _BACKCHAR_FADE_FRAME, null );
		
		// The title bar plays its "in" label; _controlOpen waits for it to reach "stay".
		_titleBarMc = ResourceManager.getInstance().createResource("TopBarMcMc", FILE_PATH);
		_parentTitleBar.addChild(_titleBarMc );
		
		TextControl.setText(_titleBarMc.getChildByTree("titleBarMc.titleMc.textDt"), _commonMessage.getMessage(0), false, true );
		ZnUtils.playLabel(_titleBarMc, "in" );

		_backBtn = ButtonManager.getInstance().createButton(_titleBarMc.getChildByTree("titleBarMc.backBtn"), cbBackButton);
		// The back button stays disabled through the opening and the first message; _changeMenu
		// enables it.
		_backBtn.enable(false);
		TextControl.setIdText(_titleBarMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 16, false);

		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
	}

	
	/**
	 * 演出開始チェック
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_controlOpen()
	{
		// Runs once, because _startMessage at the end leaves this phase.
		if( _titleBarMc.currentLabel == "stay" ){
			for( int i=0; i<_profFac.m_aMove.Count; ++i ){
				System.Collections.Hashtable moveData = _profFac.m_aMove[i] as System.Collections.Hashtable;
				int	periodPlaceId = AScomp.toInt(moveData["periodPlaceId"]);
				// A periodPlaceId of -1 skips the check; any other id keeps the entry out while
				// the user's profile does not enable that place.
				if( periodPlaceId != -1 && !ProfileSystem.m_profileUser.isEnableArea( PlaceSpec.getSpecFromId(periodPlaceId) ) ){
					continue;
				}
				
				// Menu text is the destination title followed by message 6 of the loaded set.
				_aMenuTitle.Add( (_profFac.m_aMove[i] as System.Collections.Hashtable)["title"] + _messageSet.getMessage(6) );
				_aMenuMove.Add( moveData );
			}
			System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(0, "");
			_startMessage(aMessageLabel, false, _PHASE_MENU);
		}
	}
	
	/**
	 * メッセージ表示演出開始
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_changeMessage()
	{
		// _controlMessage does nothing, so this phase ends only when _procEndDispMessage switches
		// to _msgNextPhase.
		_startDispMessage();
	}
	
	/**
	 * メッセージ表示演出制御
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	private	void	_controlMessage()
	{
	}
#endregion
#region 終了処理
	/// <summary>
	/// 演出開始
	/// </summary>
	/// <returns></returns>
	private void _changeMenu()
	{
		// The menu is built on the first entry only; later returns to MENU reuse it and just
		// re-enable the buttons.
		if( _menuMc == null ){
			createMenu();
		}
		_backBtn.enable(true);
		setEnableMenuButton(true);
		
		// The "in" animation replays only when the clip sits at its "stop" label.
		if( _menuMc.currentLabel == "stop" ){
			ZnUtils.playLabel(_menuMc, "in");
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	private void _controlMenu()
	{
	}
	
	private	bool	_isEnableMoveArea( System.Collections.Hashtable selectedMoveTarget )
	{
		// Same test as the filter in _controlOpen, repeated at selection time and again in
		// _changeFinalTimeupCheck.
		int	periodPlaceId = AScomp.toInt(selectedMoveTarget["periodPlaceId"]);
		if( periodPlaceId != -1 && !ProfileSystem.m_profileUser.isEnableArea( PlaceSpec.getSpecFromId(periodPlaceId) ) ){
			return false;
		}
		
		return true;
	}
	
	private void createMenu(){
		_aMenuButton = new System.Collections.ArrayList();
		// The layout is chosen by entry count: 1, 2 or 3 entries pick the clip with that many
		// buttons, e.g. 2 titles give "SelectMenuMc_2Btn"; 0 maps to the empty label that the
		// assert rejects.
		System.Collections.ArrayList	aLabel = new System.Collections.ArrayList(new string[] { "", "SelectMenuMc_1Btn", "SelectMenuMc_2Btn", "SelectMenuMc_3Btn" });
		string	label = AScomp.toString(aLabel[ _aMenuTitle.Count ]);
		DebugUtil.assert( label != "", "無効なラベルが指定されました。 PortMenu.cs createMenu" );
		_menuMc = ResourceManager.getInstance().createResource(label, FILE_PATH);
		
		for( int i=0; i<_aMenuTitle.Count; ++i ){
			string title = AScomp.toString(_aMenuTitle[i]);
			
			pumpkin.display.MovieClip	mc;
			// Button i is the child SelectBtn(i+1), and the id i set on it is what _cbMenuButton
			// uses as an index.
			mc = (_menuMc.getChildByName("menuMc").getChildByName("SelectBtn"+(i+1))) as pumpkin.display.MovieClip;
			TextControl.setText(mc.getChildByTree("textMc.textDt"), title, false, true );
			ButtonBase btn = ButtonManager.getInstance().createButton(mc, _cbMenuButton);
			btn.setId(i);
			_aMenuButton.Add(btn);
		}

		_parentSystemMenu.addChild (_menuMc);
		// Buttons start disabled; _changeMenu enables them right after creating the menu.
		setEnableMenuButton(false);
	}
	
	
	private void _cbMenuButton(ButtonBase btn, AsPoint pos)
	{
		// All input is disabled first, so no further tap can start another flow while the messages
		// run.
		_backBtn.enable(false);
		setEnableMenuButton(false);

		// btn.m_id indexes the filtered list, so it is looked up in _aMenuMove, which was built
		// alongside _aMenuTitle.
		_selectedMoveTarget = _aMenuMove[btn.m_id] as System.Collections.Hashtable;
		
		// A destination that is no longer enabled shows message 7, waits for a key and closes
		// without creating a move profile.
		if( !_isEnableMoveArea(_selectedMoveTarget) ){
			System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(7, "");
			_startMessage(aMessageLabel, true, _PHASE_CLOSE);
			return;
		}
		
		System.Collections.ArrayList	aMessageLabel2 = _createMessageLabelAryByMsgId(2, "");
		_startMessage(aMessageLabel2, false, _PHASE_YES_NO);
	}

	private	void	setEnableMenuButton( bool bEnable )
	{
		if( _aMenuButton == null ){
			return;
		}
		foreach( ButtonBase btn in _aMenuButton ){
			btn.enable(bEnable);
		}
	}
#endregion

	private bool _changeYesNo()
	{
		_ynWnd = new WindowYesNoWindow(
			(new WindowYesNoWindowConfig())
			.addAutoClose(true)
			.addYesNoButton(
				1,
				2
			)
		);
		
		// _cbYesNo only closes the window; _controlYesNo polls for the result.
		_ynWnd.addEventListener("APPEVENT_WND_END_CLOSE", _cbYesNo);

		// _setPhase ignores this return value.
		return(false);
	}
	
	
	
	private void _controlYesNo(){
		// Polled each frame until the window reports closed; the answer is read before the window
		// is released and nulled.
		if( _ynWnd.m_bClosed ){
			if( _ynWnd.m_bWasYes ){
				// Only a Yes creates the move profile, which the caller then sees through m_bMove.
				_areaMoveProfile = new AreaMoveProfile();
				_areaMoveProfile.setProfile(_selectedMoveTarget);
				System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(3, "_yes");
				_startMessage(aMessageLabel, true, _PHASE_FINAL_TIMEUP_CHECK);
			} else {
				System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(1, "");
				// No returns to the menu, whose buttons _changeMenu re-enables.
				_startMessage(aMessageLabel, false, _PHASE_MENU);
			}
			
			_ynWnd.release();
			_ynWnd = null;
		}
	}
	
	protected void _cbYesNo(pumpkin.events.CEvent cevent)
	{
		// The listener is removed first, then the window is told to close.
		_ynWnd.removeEventListener("APPEVENT_WND_END_CLOSE", _cbYesNo);
		
		_ynWnd.close();
	}

	/// <summary>
	/// ファイナルタイムアップチェックに入る前の性自動
	/// </summary>
	/// <returns></returns>
	protected	void	_changeLimitDay()
	{
		// Shows message 1 and returns to the menu; _controlLimitDay has nothing to poll.
		System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(1, "");
		_startMessage(aMessageLabel, false, _PHASE_MENU);
	}
		
	/// <summary>
	/// ファイナルタイムアップチェックに入る前の性自動制御
	/// </summary>
	/// <returns></returns>
	protected	void	_controlLimitDay()
	{
	}

	
	/**
	 * 演出期間後
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	protected	void	_changeClose()
	{
		// Starts every exit animation at once; _controlClose waits for all of them.
		ZnUtils.playLabel( _menuMc, "out" );
		ZnUtils.playLabel( _titleBarMc, "out" );
		_backChar.startFadeOut( _BACKCHAR_FADE_FRAME, null );
		_mesWnd.close(null);
	}

	/**
	 * 制御
	 * 
	 * @param	なし
	 * 
	 * @return	なし
	 */
	protected	void	_controlClose()
	{
		// END is reached only when the message window is shut, the fade-out has ended and both
		// clips sit on their "end" labels.
		if( !_mesWnd.isOpen() && _backChar.m_bEnd && _menuMc.currentLabel == "end" && _titleBarMc.currentLabel == "end" ){
			_setPhase(_PHASE_END);
		}
	}
	
	protected	void	_changeFinalTimeupCheck()
	{
		// Checked again after the confirmation message. If the area is no longer enabled, the
		// profile is dropped so m_bMove turns false, and message 7 is shown before closing.
		if( !_isEnableMoveArea( _selectedMoveTarget ) ){
			_areaMoveProfile = null;
			System.Collections.ArrayList	aMessageLabel = _createMessageLabelAryByMsgId(7, "");
			_startMessage(aMessageLabel, true, _PHASE_CLOSE);
			return;
		}
		
		_setPhase(_PHASE_CLOSE);
	}
	
	protected	void	_controlFinalTimeupCheck()
	{
	}

	protected	void	cbBackButton( ButtonBase btn, AsPoint pos )
	{
		// Closes the screen directly; this path creates no move profile.
		_backBtn.enable(false);
		setEnableMenuButton(false);
		_setPhase(_PHASE_CLOSE);
	}
}
