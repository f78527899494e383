/*
 * Runs the equipment synthesis screen as a phase machine driven by the per-frame control call.
 * setPhase runs a phase's entry method once on each change, and control polls the current phase's
 * exit condition; the request phases have no polling case and are advanced by network callbacks.
 * The path goes loading, setting, open, then into a message-driven menu loop. From the menu,
 * synthesis or deletion selects items, sends a request and plays the effect, then shows any new
 * title. After that comes either a detail window or, when the server reports an overflow augment,
 * an augment deletion that feeds a second request. Back leads through an end event script to a
 * wipe out and PHASE_END.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.geom;

public class EquipSynthesizeMain : ProcessBase
{
	public EquipSynthesizeMain()
	{
		_effectSpr	= new Sprite();
		_uiSpr		= new Sprite();
		_uiBaseSelectSpr	= new Sprite();
		_uiAddSelectSpr		= new Sprite();
		_detailSpr			= new Sprite();
		_grandMenuSpr		= new Sprite();

		// Children added in this order are layered bottom to top, so the grand menu sprite sits
		// above the detail windows, which sit above the selection panels.
		addChild(_effectSpr);
		addChild(_uiSpr);
		addChild(_uiBaseSelectSpr);
		addChild(_uiAddSelectSpr);
		addChild(_detailSpr);
		addChild(_grandMenuSpr);

		// The next process id is captured at construction and returned unchanged by
		// m_nextProcessId.
		_nextProcessId	= ProcessMain.getInstance().getReturnProecessId();

		_newsEnableController = new NewsEnableController();
		ProcessMain.getInstance().m_grandmenu.visible(true, null);

		// _phase starts at 0, so this setPhase is a real change and runs phaseLoading immediately.
		setPhase(PHASE_LOADING);

	}

	public override void release()
	{
		base.release();

		if(_newsEnableController != null){
			// Re-enabling news on release keeps the disabling done during a request from
			// outlasting this screen.
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}

		if(_effect != null){
			_effect.release();
		}
		_effect	= null;

		if(_syntheItemSelect != null){
			_syntheItemSelect.release();
		}
		_syntheItemSelect	= null;

		if(_menu != null){
			_menu.release();
		}
		_menu	= null;


		_effectSpr.removeAllChildren();
		_uiSpr.removeAllChildren();
		_uiBaseSelectSpr.removeAllChildren();
		_uiAddSelectSpr.removeAllChildren();
		_detailSpr.removeAllChildren();
	}

	public override int m_processId {get{ return 21;}}
	public override int m_nextProcessId {get{ return _nextProcessId;}}

    protected const int PHASE_LOADING		= 1;
    protected const int PHASE_SETTING		= 2;
    protected const int PHASE_OPEN		= 3;
    protected const int PHASE_MENU_OPEN		= 4;
    protected const int PHASE_SELECT		= 5;
    protected const int PHASE_SYNTHESIS		= 10;
    /// <summary>
    /// The RECIVE and RESUME phases have no case in control: their entry methods only send a
    /// request, and the response callback chooses the next phase.
    /// </summary>
    protected const int PHASE_SYNTHESIS_RECIVE	= 11;
    protected const int PHASE_SYNTHESIS_RESUME	= 12;
    protected const int PHASE_SYNTHESIS_DELETE	= 13;
    protected const int PHASE_DELETE		= 20;
    protected const int PHASE_DELETE_RECIVE	= 21;
    protected const int PHASE_EFFECT_PLAY		= 30;
    protected const int PHASE_DETAIL		= 40;
    protected const int PHASE_YESNO_MESSAGE	= 50;
    protected const int PHASE_MESSAGE			= 90;
    protected const int PHASE_GET_NEW_TITLE	= 95;
    protected const int PHASE_EVENT_SCRIPT	= 96;
    protected const int PHASE_END_EVENT_SCRIPT	= 97;
    protected const int PHASE_CLOSE			= 98;
    protected const int PHASE_END				= 99;

	private AndroidBackKey _backkey;
	protected int _nextProcessId;
	protected int _phase;
	protected int _prevPhase;
	/// <summary>
	/// True on the synthesis path and false on the delete path; it decides whether a response may
	/// carry an overflow augment and which detail window is shown.
	/// </summary>
	protected bool _bSynthesis;
	protected Sprite _effectSpr;
	protected Sprite _uiSpr;
	protected Sprite _uiBaseSelectSpr;
	protected Sprite _uiAddSelectSpr;
	protected Sprite _detailSpr;
	protected Sprite _grandMenuSpr;
	protected EquipSynthesisMenu _menu;
	protected EquipSynthesisEffect _effect;
	protected EquipSynthesisItemSelect _syntheItemSelect;
	protected EquipSynthesisAugmentSelect _augmentSelect;
	protected ProfileEquip _baseEquip;
	protected ProfileEquip _addEquip;
	protected ProfileEquip _newEquip;
	protected ProfileEquipAugment _newAugment;
	protected CharaWnd _charaWnd;
	protected EquipItemDetail _equipDetail;
	protected EquipSynthesisResultDetail _equipResultDetail;
	protected bool _bSynthesisOk;
	protected bool _bSynthesisDeleteOk;
	/// <summary>
	/// True while an overflow augment is going through augment deletion, whether it came from a
	/// resume or from a synthesis response.
	/// </summary>
	protected bool _bAugDelete;
	/// <summary>
	/// Stays empty when the last synthesis response had no overflow augment; controlGotTitle uses
	/// this to choose between the detail window and augment deletion.
	/// </summary>
	protected string _strOverAug;
	protected NewsEnableController _newsEnableController;
	/// <summary>
	/// Augment index chosen in EquipSynthesisAugmentSelect, sent as the only delete index.
	/// </summary>
	private int _selectIndex;
	private int _selectMsgId;
	private int _nextPhaseId;
	private int _btnType;
	private bool _bWait;
	/// <summary>
	/// Set by cbCharaWindowEnd so controlMessage can move on even before the window reports closed.
	/// </summary>
	private bool _bEnd;
	private ZnCallback.CharWndCallback _cbWnd;

    static public string fileName { get { return "main/EquipSynthesize.swf"; } }



	public override bool control()
	{
		switch(_phase)
		{
		case PHASE_LOADING:
			controlLoading();
			break;

		case PHASE_SETTING:
			controlSetting();
			break;

		case PHASE_OPEN:
			controlOpen();
			break;

		case PHASE_MENU_OPEN:
			controlMenuOpen();
			break;

		case PHASE_SELECT:
			controlSelect();
			break;

		case PHASE_SYNTHESIS:
			controlSynthesis();
			break;

		case PHASE_SYNTHESIS_DELETE:
			controlSynthesisDelete();
			break;

		case PHASE_DELETE:
			controlDelete();
			break;

		case PHASE_CLOSE:
			controlClose();
			break;

		case PHASE_EFFECT_PLAY:
			controlPlay();
			break;

		case PHASE_DETAIL:
			controlNewEquipDetail();
			break;
		case PHASE_MESSAGE:
			controlMessage();
			break;

		case PHASE_EVENT_SCRIPT:
			controlEventScript();
			break;

		case PHASE_GET_NEW_TITLE:
			controlGotTitle();
			break;

		case PHASE_END_EVENT_SCRIPT:
			controlEndScript();
			break;

		case PHASE_END:
			// Returning false only in PHASE_END tells the caller this process is finished; every
			// other phase returns true.
			return false;
		}

		// These helpers are ticked every frame regardless of phase, after the phase logic has run.
		if(_effect != null){
			_effect.control();
		}

		if(_syntheItemSelect != null){
			_syntheItemSelect.control();
		}
		if(_charaWnd != null){
			_charaWnd.control();
		}


		return true;
	}

	protected void setPhase(int phase)
	{
		// Re-entering the current phase is ignored, so an entry method runs only on an actual
		// change.
		if(_phase == phase)
		{
			return;
		}

		// controlEventScript returns to _prevPhase once a script ends.
		_prevPhase	= _phase;
		_phase		= phase;

		switch(_phase)
		{
		case PHASE_LOADING:
			phaseLoading();
			break;

		case PHASE_SETTING:
			phaseSetting();
			break;

		case PHASE_OPEN:
			phaseOpen();
			break;

		case PHASE_MENU_OPEN:
			phaseMenuOpen();
			break;

		case PHASE_SELECT:
			phaseSelect();
			break;

		case PHASE_SYNTHESIS:
			phaseSynthesis();
			break;

		case PHASE_SYNTHESIS_RECIVE:
			phaseSynthesisRecive();
			break;

		case PHASE_SYNTHESIS_RESUME:
			phaseSynthesisResume();
			break;

		case PHASE_SYNTHESIS_DELETE:
			phaseSynthrsisDelete();
			break;

		case PHASE_DELETE:
			phaseDelete();
			break;

		case PHASE_DELETE_RECIVE:
			phaseDeleteRecive();
			break;


		case PHASE_EFFECT_PLAY:
			phaseEffectPlay();
			break;

		case PHASE_DETAIL:
			phaseNewEquipDetail();
			break;

		case PHASE_MESSAGE:
			phaseMessage();
			break;

		case PHASE_EVENT_SCRIPT:
			phaseEventScript();
			break;

		case PHASE_GET_NEW_TITLE:
			phaseGetTitle();
			break;

		case PHASE_END_EVENT_SCRIPT:
			phaseEndScript();
			break;

		case PHASE_CLOSE:
			phaseClose();
			break;
		}
	}

    protected void phaseLoading()
	{
		//キャラウィンドウ用リソース
		ResourceManager.getInstance().load("Event/Chr/Hitokuibako.swf", null, null, false);
		//装備品用プロフィール
		ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf", null, null, false);
		//システムメニュー
		ResourceManager.getInstance().load("UserInterface/UI_SystemMenu.swf", null, null, false);
		//サウンドリソース
		AsSoundManager.getInstance().loadBgmResource( 6 );
		AsSoundManager.getInstance().loadSeResource( 116, false );	//装備品の強化

		ResourceManager.getInstance().load(fileName, null, null, false);


	}

	protected void controlLoading()
	{
		// Both the resource manager and the sound manager must report loaded before the UI is
		// built in PHASE_SETTING.
		if( ResourceManager.getInstance().isLoaded( string.Empty ) &&
			AsSoundManager.getInstance().isLoaded()                )
		{
			LoadingDisp.getInstance().hide();
			setPhase(PHASE_SETTING);
		}
	}


	protected void phaseSetting()
	{
		AsSoundManager.getInstance().playBgm(6, 1000);

		_effect	= new EquipSynthesisEffect(_effectSpr);

		_charaWnd = new CharaWnd(0, 315, null);
		AsPoint charaWndPos = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568f);
		_charaWnd.setParentAndPos(_uiSpr, charaWndPos);

		// The menu pulls its symbol from fileName, which phaseLoading queued, so it can only be
		// built after loading.
		_menu	= new EquipSynthesisMenu(_uiSpr);
		_menu.setEnable(false);

		_syntheItemSelect	= new EquipSynthesisItemSelect(_uiSpr, cbBackButton);
		_syntheItemSelect.setTopbarEnable(false);
		_syntheItemSelect.updateEquipList();

	}

	protected void	controlSetting()
	{
		// The wipe in waits until the item select's title reports it is staying.
		if(_syntheItemSelect.m_titleStay){
			setPhase(PHASE_OPEN);
		}
	}

	protected void	phaseOpen()
	{
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);

		// When script 600 starts, PHASE_EVENT_SCRIPT records PHASE_OPEN as the previous phase and
		// later returns to it directly, so this method does not run again.
		if(EventScriptManager.getInstance().checkStart(null, 600, cbTrriger, null)){
			setPhase(PHASE_EVENT_SCRIPT);
		}
	}

	protected void	controlOpen()
	{
		if(ProcessMain.getInstance().isWipeStop()){
			// A resume type of 16 skips the menu and sends the resume request, whose response
			// leads to augment deletion.
			if( ProfileSystem.getInstance().m_resumeType == 16){
				setPhase(PHASE_SYNTHESIS_RESUME);
			}else{
				// startMessage only stores the parameters, and the following
				// setPhase(PHASE_MESSAGE) runs phaseMessage to show them, so the two calls must
				// stay in this order.
				startMessage(2005, PHASE_MENU_OPEN, 0, cbCharaWindowEnd, true);
				setPhase(PHASE_MESSAGE);
			}
		}
	}


	protected void	phaseMenuOpen()
	{
		// A menu that is already open after a message is left as it is.
		if(_menu.m_bStop){
			_menu.open();
		}
		_syntheItemSelect.setTopbarBackButtonTextById(3);	//完了
		startMessage(2006, PHASE_SELECT, 0, cbCharaWindowEnd, false);
	}

	protected void	controlMenuOpen()
	{
		// phaseMenuOpen has already queued its message, so on the next frame the process enters
		// PHASE_MESSAGE, whose next phase is PHASE_SELECT.
		setPhase(PHASE_MESSAGE);
	}

	protected void	phaseSelect()
	{
		// Permission for each action is recomputed from the user profile every time selection
		// starts.
		_bSynthesisOk			= ProfileSystem.m_profileUser.equipSynthesis();
		_bSynthesisDeleteOk		= ProfileSystem.m_profileUser.equipSynthesisDelete();

		_syntheItemSelect.setTopbarEnable(true);
		_menu.setEnable(true);
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}

	protected void controlSelect()
	{
		if(_menu.m_selectMenu != -1)
		{
			int phase	= 0;
			if(_menu.m_selectMenu == EquipSynthesisMenu.BUTTON_SYNTHESIS && _bSynthesisOk)
			{
				phase	= PHASE_SYNTHESIS;
			}
			else if(_menu.m_selectMenu == EquipSynthesisMenu.BUTTON_DELETE && _bSynthesisDeleteOk)
			{
				phase = PHASE_DELETE;
			}
			else if(_menu.m_selectMenu == EquipSynthesisMenu.BUTTON_EXPLANATION)
			{
				startMessage(2004, PHASE_MENU_OPEN, 0, cbCharaWindowEnd, true);
				phase = PHASE_MESSAGE;
			}
			else
			{
				// Reached when synthesis or delete was pressed but is not allowed: delete with
				// _bSynthesisDeleteOk false shows 2014, synthesis shows 2013, and both return to
				// PHASE_MENU_OPEN.
				int msgId = 2013;
				if(_menu.m_selectMenu == EquipSynthesisMenu.BUTTON_DELETE)
				{
					msgId	= 2014;
				}
				startMessage(msgId, PHASE_MENU_OPEN, 0, cbCharaWindowEnd, true);
				phase = PHASE_MESSAGE;
			}

			// The chara window and menu close only when leaving for item selection; for a message
			// they stay open, since the message uses the chara window.
			if(phase != PHASE_MESSAGE)
			{
				_charaWnd.close(null);
				_menu.close();
			}

			_menu.setEnable(false);

			setPhase(phase);
		}
	}

	protected void phaseSynthesis()
	{
		_bSynthesis	= true;
		_bAugDelete	= false;
		_syntheItemSelect.open(true);
	}

	protected void controlSynthesis()
	{
		if(_syntheItemSelect != null && _syntheItemSelect.m_bEnd){
			if(_syntheItemSelect.m_bChancel){
				setPhase(PHASE_MENU_OPEN);
			}else{
				setPhase(PHASE_SYNTHESIS_RECIVE);
			}
		}
	}

	protected void	phaseSynthesisRecive()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		// Grand menu and news stay disabled while the request is pending; news returns when the
		// effect reports m_bDisplayNews, or on release.
		_newsEnableController.enableNews(false);

		_syntheItemSelect.setTopbarEnable(false);
		_newEquip	= null;

		_baseEquip	= _syntheItemSelect.m_baseEquip;
		_addEquip	= _syntheItemSelect.m_addEquip;
		NetMediator.getInstance().request(new NetTaskEquipSynthesize(cbSynthesisRecive, _baseEquip.m_uniqueId, _addEquip.m_uniqueId));
	}

	protected void phaseSynthesisResume()
	{
		// Set before the request so the later detail and deletion steps treat this as augment
		// deletion.
		_bAugDelete	= true;
		NetMediator.getInstance().request(new NetTaskResumeEquipSynthesis(cbResumeRecive));
	}

	protected void phaseSynthrsisDelete()
	{
		_augmentSelect	= new EquipSynthesisAugmentSelect(_uiSpr, _newEquip, _newAugment);

	}

	protected void controlSynthesisDelete()
	{
		if(_augmentSelect != null){
			// The augment select is ticked only here, not in control's shared block.
			_augmentSelect.control();

			if(_augmentSelect.m_bEnd){
				_selectIndex		= _augmentSelect.m_selectIndex;
				_augmentSelect.release();
				_augmentSelect		= null;
				// Clearing _bSynthesis makes the reset response skip the overflow augment check,
				// while _bAugDelete stays true. As a result, phaseDeleteRecive sends only the
				// chosen index and the detail window offers continuing.
				_bSynthesis			= false;
				setPhase(PHASE_DELETE_RECIVE);
			}
		}
	}

	protected void phaseDelete()
	{
		_bSynthesis	= false;
		_bAugDelete	= false;
		_syntheItemSelect.open(false);
	}

	protected void	controlDelete()
	{
		if(_syntheItemSelect != null && _syntheItemSelect.m_bEnd){
			if(_syntheItemSelect.m_bChancel){
				setPhase(PHASE_MENU_OPEN);
			}else{
				setPhase(PHASE_DELETE_RECIVE);
			}
		}
	}

	protected void	phaseDeleteRecive()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_syntheItemSelect.setTopbarEnable(false);
		ArrayList aDelIndex	= new ArrayList();

		// For augment deletion, the base is the equipment just made and the only index is the
		// chosen augment; otherwise both come from the item select.
		if(_bAugDelete){
			_baseEquip	= _newEquip;
			aDelIndex.Add(_selectIndex);
		}else{
			_baseEquip	= _syntheItemSelect.m_baseEquip;
			aDelIndex	= _syntheItemSelect.m_aDelIndex;
		}

		// Both are cleared before the request, so the effect later plays with only the response's
		// equipment and no added equipment.
		_newEquip	= null;
		_addEquip	= null;

		// The reset response is handled by the same cbSynthesisRecive as a synthesis.
		NetMediator.getInstance().request(new NetTaskEquipSynthesizeReset(cbSynthesisRecive, _baseEquip.m_uniqueId, aDelIndex, _bAugDelete));

	}

	protected void	cbSynthesisRecive(NetResult ret)
	{
		_newEquip	= new ProfileEquip();
		_newEquip.setProfile(ret.data["createEquip"] as Hashtable);

		_newAugment		= null;
		_strOverAug		= string.Empty;
		// An overflow augment is kept only on the synthesis path, and only when both overAugId and
		// overAugValue differ from -1. For example, an id of 3 with a value of -1 leaves
		// _strOverAug empty, and the flow goes to the detail window.
		if(_bSynthesis && AScomp.toInt(ret.data["overAugId"]) != -1 && AScomp.toFloat(ret.data["overAugValue"]) != -1)
		{
			Hashtable oAug	= new Hashtable();
			oAug["type"]	= ret.data["overAugId"];
			oAug["value"]	= ret.data["overAugValue"];
			_newAugment		= new ProfileEquipAugment();
			_newAugment.setProfile(oAug);
			_strOverAug		=  EquipCommon.statusNameAndParam(_newAugment.m_type, _newAugment.m_valaue);
			// Setting _bAugDelete here routes controlGotTitle to augment deletion, and later makes
			// phaseDeleteRecive delete a single index.
			_bAugDelete		= true;
		}
		_syntheItemSelect.updateEquipList();

		setPhase(PHASE_EFFECT_PLAY);
	}

	protected void	cbResumeRecive(NetResult ret)
	{

		// The resumed equipment is looked up in the local profile by the returned unique id, and
		// its overflow augment is rebuilt from the response.
		_newEquip		= ProfileSystem.m_profileUser.getProfileEquip(AScomp.toInt(ret.data["uniqId"]));

		Hashtable oAug	= new Hashtable();
		oAug["type"]	= ret.data["overAugId"];
		oAug["value"]	= ret.data["overAugValue"];
		_newAugment		= new ProfileEquipAugment();
		_newAugment.setProfile(oAug);
		setPhase(PHASE_SYNTHESIS_DELETE);
	}



    protected void phaseEffectPlay()
	{
		// The gold change is announced when the effect starts, after the response has arrived.
		_dispatchChangeGold();
		AsSoundManager.getInstance().playSe(116, 1f, 2, 0);

		_effect.play(_bSynthesis, _baseEquip, _addEquip, _newEquip, _newAugment);
	}

	protected void	controlPlay()
	{
		if(_effect.m_bDisplayNews){
			_newsEnableController.enableNews(true);
		}

		if(_effect.m_bEnd){
			setPhase(PHASE_GET_NEW_TITLE);
		}
	}

	protected void phaseNewEquipDetail()
	{
		// Either flag selects the result detail with a continue choice, and both flags are reset
		// to the synthesis state so that continuing runs as a normal synthesis. A plain deletion
		// from the menu has both flags false and gets the read-only detail.
		if(_bSynthesis || _bAugDelete)
		{
			_bSynthesis				= true;
			_bAugDelete				= false;

			_equipResultDetail		= new EquipSynthesisResultDetail(_detailSpr, _selectIndex);
			_equipResultDetail.open(_newEquip);
		}
		else if(!_bSynthesis)
		{
			_equipDetail	= new EquipItemDetail(_detailSpr, _bSynthesis, false, false, null);
			_equipDetail.open(_newEquip);
		}
	}

	protected void controlNewEquipDetail()
	{
		if(_equipResultDetail != null && _equipResultDetail.m_bEnd){
			bool bNext					= _equipResultDetail.m_bContinue;
			_equipResultDetail.release();
			_equipResultDetail			= null;

			if(bNext){
				// Continuing requires at least 500 gold and another equipment that can combine
				// with the new one; errorCheck returns -1 only when both hold.
				int msgId				= errorCheck(500, _newEquip);
				if(msgId == -1){
					_syntheItemSelect.continuae(_newEquip);
					// Assigning _phase directly skips phaseSynthesis and its open(true) call;
					// controlSynthesis then waits on the item select as usual.
					_phase				= PHASE_SYNTHESIS;
				}else{
					startMessage(msgId, PHASE_MENU_OPEN, 2, cbCharaWindowEnd, false);
					setPhase(PHASE_MESSAGE);
				}
			}else{
				ProcessMain.getInstance().m_grandmenu.enable(true);
				setPhase(PHASE_MENU_OPEN);
			}
		}


		if(_equipDetail != null && _equipDetail.m_bEnd){
			_equipDetail.release();
			_equipDetail		= null;
			setPhase(PHASE_MENU_OPEN);
		}
	}

	protected void startMessage(int msgId, int nextPhase = PHASE_SELECT, int buttonType = 2, ZnCallback.CharWndCallback cbWnd = null, bool bWait = false)
	{
		_selectMsgId	= msgId;
		_nextPhaseId	= nextPhase;
		_btnType		= buttonType;
		_bWait			= bWait;
		_cbWnd			= cbWnd;
		_bEnd			= false;
	}

	protected void	phaseMessage()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		_syntheItemSelect.setTopbarEnable(false);
		_menu.setEnable(false);

		string strMessage	= MessageManager.getInstance().getMessage(_selectMsgId);
		// When waiting, the "<end>" marker is appended to the message text before it is passed on.
		if(_bWait){
			strMessage	+= "<end>";
		}

		// The text is split at each "@\n" before it is handed to the chara window.
		_charaWnd.setMessage(AScomp.split(strMessage, "@\n"), _btnType, _cbWnd, _bWait);
		_selectMsgId = -1;

	}

	protected void 	controlMessage()
	{
		// Either the window reporting closed or cbCharaWindowEnd setting _bEnd moves on to the
		// phase given to startMessage.
		if(_charaWnd.isClosed() || _bEnd){
			setPhase(_nextPhaseId);
		}
	}

	private void phaseEventScript()
	{

		ProcessMain.getInstance().m_grandmenu.enable(false);
	}

	private void controlEventScript()
	{
		if(EventScriptManager.getInstance().isShutdown()){
			// Direct assignment returns to the previous phase without rerunning its entry method.
			// After the end script, that phase is PHASE_END_EVENT_SCRIPT, whose control moves on
			// to closing.
			_phase = _prevPhase;
		}
	}

	private void phaseGetTitle()
	{
		//ゲットしましたメッセージが無事始められたらマスク追加
		_newsEnableController.enableNews(true);
		//ゲットしましたはグランドメニューの上
		ProcessMain.getInstance().m_grandmenu.enable(false);
		PlayerProfileManager.getInstance().openNewTitle(this, null);
	}

	private void controlGotTitle()
	{
		if(PlayerProfileManager.getInstance().newTitleEnd()){
			// An empty _strOverAug means there was no overflow augment, so the grand menu comes
			// back and the detail window opens.
			if(_strOverAug == string.Empty){
				ProcessMain.getInstance().m_grandmenu.enable(true);
				setPhase(PHASE_DETAIL);
			}else{
				setPhase(PHASE_SYNTHESIS_DELETE);
			}
		}
	}
	private void phaseEndScript()
	{
		// If script 601 does not start, the phase stays here and controlEndScript closes on the
		// next frame.
		if(EventScriptManager.getInstance().checkStart(null, 601, cbTrriger, null)){
			setPhase(PHASE_EVENT_SCRIPT);
		}


	}

	private void controlEndScript()
	{
		setPhase(PHASE_CLOSE);
	}


	protected void	phaseClose()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _syntheItemSelect.getBackButtonCenterPos());

		AsSoundManager.getInstance().fadeOutBgm(21, false);
	}

	protected void	controlClose()
	{
		// The process ends only once the wipe is shown and the BGM fade has finished.
		if(ProcessMain.getInstance().isWipeShow() && AsSoundManager.getInstance().isFadeOutBgm()){
			setPhase(PHASE_END);
		}
	}

	/// <summary>
	/// Looks for another owned equipment of the same category, skipping the item itself, whose
	/// equip accepts profileEquip's equip id in testSyntheEquip. The gold check takes priority:
	/// with 300 gold against a requirement of 500, it returns 2011 even when a partner exists. With
	/// enough gold but no partner it returns 2012; otherwise it returns -1.
	/// </summary>
	private int errorCheck(int gold, ProfileEquip profileEquip)
	{

		int ret				= -1;
		bool bHasPartner			= false;
		ArrayList aEquip	= ProfileSystem.m_profileUser.m_aEquipItem;
		for(int i = 0; i < aEquip.Count; ++i) {
			ProfileEquip equip	= aEquip[i] as ProfileEquip;
			if(profileEquip.m_uniqueId == equip.m_uniqueId || profileEquip.m_equip.m_category != equip.m_equip.m_category){continue;}

			if(equip.m_equip.testSyntheEquip(profileEquip.m_equip.m_id)) {
				bHasPartner	= true;
				break;
			}
		}

		if(ProfileSystem.m_profileUser.m_gold < gold) {
			ret	= 2011;
		} else if(!bHasPartner) {
			ret	= 2012;
		}

		return ret;
	}

	protected virtual void _dispatchChangeGold()
	{
		dispatchEvent(new AppEvent("APPEVENT_CHANGE_GOLD", null));
	}
	protected void cbCharaWindowEnd(CharaWnd wnd){
		_bEnd	= true;
	}

	protected void cbBackButton()
	{
		_syntheItemSelect.setTopbarEnable(false);
		_menu.setEnable(false);


		// During item selection, back is passed to the item select; from any other phase it starts
		// the end sequence.
		if(_phase == PHASE_SYNTHESIS || _phase == PHASE_DELETE)
		{
			_syntheItemSelect.backButton();
		}
		else
		{
			setPhase(PHASE_END_EVENT_SCRIPT);
		}
	}

	protected bool _cbCancel()
	{
		// Back is honoured only in the menu and item selection phases, and only when the item
		// select allows it; returning true marks the key as handled.
		if(_phase == PHASE_SELECT || _phase == PHASE_SYNTHESIS || _phase == PHASE_DELETE)
		{
			if(_syntheItemSelect.isBackKeyOk())
			{
				cbBackButton();
				return true;
			}
		}
		return false;
	}

	protected bool cbTrriger(uint eventId, ArrayList aParam)
	{
		return true;
	}
	public static string[] m_aPreloadFileName
	{
		get
		{
			// A new array is built on each access; it holds the three interface files and the main
			// file loaded by phaseLoading, alongside sound and other interface files.
			return new string[] {
				"Event/Chr/Hitokuibako.swf",
				"UserInterface/UI_EquipItemDetail.swf",
				"UserInterface/UI_SystemMenu.swf",
				"bgm/BGM_ALCHEMY.akb",
				"se/SE_ALCHEMY_MA.akb",
				"main/EquipSynthesize.swf",
				"Event/howToWindow.swf",
				"UserInterface/UI_GrandMenu.swf",
			};
		}
	}
}
