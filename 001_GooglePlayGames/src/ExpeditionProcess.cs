/*
 * Runs one screen as a phase-driven state machine: _setphase stores the new phase and runs that
 * phase's one-time entry step, and control() runs that phase's per-frame step before ticking
 * whichever child widgets currently exist. From the constructor the flow fetches top info from the
 * server, loads resources once, may run an event script, and shows the top list. A selection then
 * goes through a send screen, a money and box check, a local deduction, a lottery request, monster
 * resource loading, a result animation and a result screen before returning to the top. Network
 * and popup callbacks advance the phase themselves, and release() tears down every child still
 * alive.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;






public class ExpeditionProcess : ProcessBase
{
	/// <summary>
	/// Phase ids are stored in _phase and matched in both _setphase and control; the shown code
	/// never compares them by size, so the gaps between groups only group them by purpose.
	/// </summary>
	private const int	_PHASE_TOP_CONNECTION				= 1;
	private const int	_PHASE_RESOURCE_INIT				= 2;
	private const int	_PHASE_SCRIPT						= 3;
	private const int	_PHASE_TOP							= 10;
	private const int	_PHASE_TOP_RETURN_START				= 11;
	private const int	_PHASE_TOP_RETURN_RESULT			= 12;
	private const int	_PHASE_TOP_MONSTER_INFO				= 15;
	private const int	_PHASE_EXPEDITION_IN				= 20;
	private const int	_PHASE_EXPEDITION_USE_MONEY			= 23;
	private const int	_PHASE_EXPEDITION_INPUT				= 24;
	private const int	_PHASE_LOTTERY_CONNECTI				= 30;
	private const int	_PHASE_LOTTERY_RESOURCE_LOAD		= 31;
	private const int	_PHASE_SCOUT_DIRECT					= 40;
	private const int	_PHASE_SCOUT_RESULT					= 41;
	private const int	_PHASE_SCOUT_END					= 42;
	private const int	_PHASE_BOX_FULL						= 50;
	private const int	_PHASE_NO_MONEY						= 51;
	private const int	_PHASE_GEM_BUY						= 60;
	private const int	_PHASE_ADD_CARRIAGE					= 61;
	private const int	_PHASE_ERROR_EXPEDITION				= 70;
	private const int	_PHASE_CLOSE						= 100;
	private const int	_PHASE_END							= 101;

	
	public	const string	EXPEDITION_PATH					= "Expedition/UI_Expedition.swf";
	public	const string	ENTRANCE_PATH					= "Expedition/Entrance.swf";

	public	const string	MEAT_ICON_GOLD_PATH				= "item/Icon/meat_001s.png";
	public	const string	MEAT_ICON_GEM_PATH				= "item/Icon/meat_003s.png";
	/// <summary>
	/// Compared by value against _selectScout; REPEAT switches the price to m_priceRepeat and sets
	/// the repeat flag of the lottery request, and NON is the reset value.
	/// </summary>
	public static int		SELECT_SCOUT_NON					= 0;
	public static int		SELECT_SCOUT_ONE					= 1;
	public static int		SELECT_SCOUT_REPEAT					= 2;
	public	const string	MONSTER_ICON_PATH				= "Monster/Slime.swf";

	private int		_phase;
	/// <summary>
	/// -1 means no destination was chosen; m_nextProcessId then reports 100.
	/// </summary>
	private int		_nextProcessId	= -1;
	
	
	/// <summary>
	/// Cleared by the first _phaseTop so the script phase is entered at most once per screen;
	/// _bScriptBool stays true while a started event script is running and _controlScript waits on
	/// it.
	/// </summary>
	private bool						_bFirstScriptCheck;
	private bool						_bScriptBool;
	/// <summary>
	/// Result codes from the lottery response; both must be 0 for the success path, and any other
	/// value leads to _PHASE_ERROR_EXPEDITION.
	/// </summary>
	private	int							_expeditionResultId;
	private	int							_bridgeResultId;
	private	ExpeditionBackGround		_expeditionBg;
	private	ExpeditionStatsuBar			_expeditionStatusBar;
	//top
	private	ExpeditionTop				_expeditionTop;
	//main
	private	ExpeditionMainField			_expeditionMainStart;
	private	ExpeditionMainField			_expeditionMainEnd;
	private	ExpeditionSendControler		_expeditionSendControl;
	private	ExpeditionReturnControler	_expeditionReturnControler;
	private ExpeditionDirect			_expeditionDirect;
	private	ExpeditionResultBase		_expeditionResult;
	private	ExpeditionProbSheet			_monsterInfoList;
	//datas
	private List<ExpeditionInfoParam>	_aExpeditionInfpParam;
	//UI
	private	PriorityExpedition			_priority;
	private List<BannerInfo>	_aBannerInfo;

	private	int									_selectId;
	private	int									_selectScout;
	private	int 								_useCampaignId;
	/// <summary>
	/// Filled by _cbLottery and then read by the resource load, the result animation, the result
	/// screen and the end screen, in that order.
	/// </summary>
	private	List<ExpeditionScoutData>			_aScout			= new List<ExpeditionScoutData>();
	/// <summary>
	/// Swf paths of the drawn monsters, kept so _controlScoutEnd can unload exactly what
	/// _phaseLotteryResourceLoad queued.
	/// </summary>
	private	ArrayList							_aSwfName;
	private	MovieClip							_mcDirect;
	
	private	WindowYesNoWindow					_infoWindowError;
	private	HasMonsterFullWindow				_monsterFullWindow;
	private	WindowYesNoWindow					_infoWindowMoneyNotEnough;
	
	/// <summary>
	/// Set once the first resource load completes, so a later refetch of top info after an error
	/// goes straight to the top screen without loading again.
	/// </summary>
	private	bool                                    _bResourceInit;
	private int                                     _selectMonsterInforId;
	
	private GemPurchaseRequest						_gemRequestBase;
	
	private Fade                                    _fade;
	
	protected			bool						_bExpeditionTutorial;
	private				NewsEnableController		_newsEnableController;
	
	// 拡張カートの説明
	private GemRequestExtend							_addCarriage;
	
	
	/// <summary>
	/// Falls back to 100 while _nextProcessId is still -1.
	/// </summary>
	public override int	m_nextProcessId	{get{return _nextProcessId == -1 ? 100 : _nextProcessId;}}
	public override int	m_processId		{get{return 54;}}


	//=========================================================================================================
	//	コンストラクタ
	//=========================================================================================================
	public ExpeditionProcess()
	{
		// Starts with no expedition, scout mode or info popup selected, so the -1 sentinels are in
		// place before any phase reads them.
		resetSelect();

		_aBannerInfo			= new List<BannerInfo>();
		_aExpeditionInfpParam	= new List<ExpeditionInfoParam>();
		
		_newsEnableController	= new NewsEnableController();
		
		
		
		_bResourceInit			= false;
		_bFirstScriptCheck		= true;
		_bScriptBool			= false;

		ProcessMain.getInstance().m_grandmenu.visible(true);
		
		// Sends the top-info request at once; control() does nothing in this phase, so the screen
		// waits until _cbRecieveTopInfo moves it on.
		_setphase(_PHASE_TOP_CONNECTION);
	}



	//=========================================================================================================
	//	リソース解放
	//=========================================================================================================
	private void resetSelect()
	{
		// -1 marks "no selection"; _controlTop treats a monster info id other than -1 as a request
		// to open the info popup.
		_selectId			= -1;
		_selectScout		= SELECT_SCOUT_NON;
		_selectMonsterInforId = -1;
	}

	/// <summary>
	/// Undoes the skipProcessUnload(true) set in _phaseResourceInit before unloading that swf, and
	/// turns news back on because _phaseLotteryConnect may have turned it off. Every child is
	/// released only when present and then nulled, so calling this in any phase is tolerated by the
	/// code shown.
	/// </summary>
	public override void release()
	{
		string monsterPath = "Monster/" + ProfileMonsterSpeciesManager.getInstance().getSpeciesData(445).m_swfName;
		ResourceManager.getInstance().skipProcessUnload(monsterPath, false);
		ResourceManager.getInstance().unload(monsterPath);
		
		if (_newsEnableController != null){
			_newsEnableController.enableNews(true);
		}
		_newsEnableController   = null;
		
		if(_fade != null)
		{
			_fade.release();
		}
		_fade = null;

		//拡張の説明
		if (_addCarriage != null)
		{
			_addCarriage.release();
		}
		_addCarriage = null;

		if (_gemRequestBase != null)
		{
			_gemRequestBase.release();
		}
		_gemRequestBase = null;

		if (_expeditionDirect != null)
		{
			_expeditionDirect.release();
		}
		_expeditionDirect = null;

		if (_infoWindowMoneyNotEnough != null)
		{
			_infoWindowMoneyNotEnough.release();
		}
		_infoWindowMoneyNotEnough = null;

		if (_monsterFullWindow != null)
		{
			_monsterFullWindow.release();
		}
		_monsterFullWindow = null;

		if (_infoWindowError != null)
		{
			_infoWindowError.release();
		}
		_infoWindowError = null;

		if (_expeditionResult != null)
		{
			_expeditionResult.release();
		}
		_expeditionResult = null;

		if (_expeditionSendControl != null)
		{
			_expeditionSendControl.release();
		}
		_expeditionSendControl = null;

		if (_expeditionReturnControler != null)
		{
			_expeditionReturnControler.release();
		}
		_expeditionReturnControler = null;

		if (_expeditionTop != null)
		{
			_expeditionTop.release();
		}
		_expeditionTop = null;

		if (_expeditionMainStart != null)
		{
			_expeditionMainStart.release();
		}
		_expeditionMainStart = null;

		if (_expeditionMainEnd != null)
		{
			_expeditionMainEnd.release();
		}
		_expeditionMainEnd = null;
		
		if (_monsterInfoList != null)
		{
			_monsterInfoList.release();
		}
		_monsterInfoList = null;

		if (_expeditionBg != null)
		{
			_expeditionBg.release();
		}
		_expeditionBg = null;
		
		if (_expeditionStatusBar != null)
		{
			_expeditionStatusBar.release();
		}
		_expeditionStatusBar = null;
		
		// The direct clip is detached only when it is still attached to a parent.
		if (_mcDirect != null && _mcDirect.parent != null)
		{
			_mcDirect.parent.removeChild(_mcDirect);
		}
		_mcDirect = null;
		
		if (_priority != null)
		{
			_priority.release();
		}
		_priority = null;
		
		// Runs after all children are released.
		base.release();
	}
	
	
	
	//=========================================================================================================
	//	共通制御
	//=========================================================================================================
	private void _setphase(int phase)
	{
		//遷移後のフェーズを設置セット
		_phase	= phase;
		switch(_phase)
		{
		case _PHASE_TOP_CONNECTION:			_phaseTopConnection();					break;
		case _PHASE_RESOURCE_INIT:			_phaseResourceInit();					break;
		case _PHASE_SCRIPT:					_phaseScript();							break;

		case _PHASE_TOP:						_phaseTop();							break;
		case _PHASE_TOP_RETURN_START:			_phaseTopReturnStart();					break;
		case _PHASE_TOP_RETURN_RESULT:			_phaseTopReturnResult();				break;
		case _PHASE_TOP_MONSTER_INFO:			_phaseTopMonsterInfo();					break;

		case _PHASE_CLOSE:					_phaseClose();							break;
		case _PHASE_END:					_phaseEnd();							break;
		
		case _PHASE_EXPEDITION_IN:			_phaseExpeditionIn();					break;
		case _PHASE_EXPEDITION_USE_MONEY:	_phaseExpeditionUseMoney();				break;
		case _PHASE_EXPEDITION_INPUT:		_phaseExpeditionInput();				break;
		

		case _PHASE_LOTTERY_CONNECTI:		_phaseLotteryConnect();					break;
		case _PHASE_LOTTERY_RESOURCE_LOAD:	_phaseLotteryResourceLoad();			break;	
		
		case _PHASE_SCOUT_DIRECT:			_phaseScoutDirect();					break;
		case _PHASE_SCOUT_RESULT:			_phaseScoutResult();					break;
		case _PHASE_SCOUT_END:				_phaseScoutEnd();						break;
		case _PHASE_BOX_FULL:				_phaseBoxFull();						break;
		case _PHASE_NO_MONEY:				_phaseNoMoney();						break;
		case _PHASE_GEM_BUY:				_phaseGemBuy();							break;
		case _PHASE_ADD_CARRIAGE:			_stepAddCarriage();						break;

		case _PHASE_ERROR_EXPEDITION:		_phaseErrorExpedition();				break;
		}
	}
	/// <summary>
	/// Returns false only once _PHASE_END is reached and true in every other phase. The top list,
	/// info popup, gem purchase and carriage widgets are ticked by their own phase handlers; the
	/// widgets below are ticked every frame whenever they exist.
	/// </summary>
	public override bool control()
	{
		switch(_phase)
		{
		// Both connection phases have no per-frame work; the network callback advances the phase.
		case _PHASE_TOP_CONNECTION:			break;
		case _PHASE_RESOURCE_INIT:			_controlResourceInit();					break;
		case _PHASE_TOP						:_controlTop();							break;
		case _PHASE_SCRIPT					:_controlScript();						break;
		case _PHASE_TOP_RETURN_START		:_controlTopReturnStart();				break;
		case _PHASE_TOP_RETURN_RESULT		:_controlTopReturnResult();				break;
		case _PHASE_TOP_MONSTER_INFO		:_controlTopMonsterInfo();				break;
		case _PHASE_CLOSE					:_controlClose();						break;
		case _PHASE_END						:return false;
		
		case _PHASE_EXPEDITION_IN			:_controlExpeditionIn();				break;
		case _PHASE_EXPEDITION_USE_MONEY	:_controlExpeditionUseMoney();			break;
		case _PHASE_EXPEDITION_INPUT		:_controlExpeditionInput();				break;
		
		case _PHASE_LOTTERY_CONNECTI		:break;
		case _PHASE_LOTTERY_RESOURCE_LOAD	:_controlLotteryResourceLoad();			break;
		case _PHASE_SCOUT_DIRECT			:_controlScoutDirect();					break;
		case _PHASE_SCOUT_RESULT			:_controlScoutResult();					break;
		case _PHASE_SCOUT_END				:_controlScoutEnd();					break;
		case _PHASE_BOX_FULL				:_controlBoxFull();						break;
		case _PHASE_NO_MONEY				:_controlNoMoney();						break;
		case _PHASE_GEM_BUY					:_controlGemBuy();						break;
		case _PHASE_ADD_CARRIAGE			:_controlAddCarriage();					break;
		case _PHASE_ERROR_EXPEDITION		:_controlErrorExpedition();				break;
		}
		
		if(_expeditionStatusBar	!= null)	_expeditionStatusBar.control();
		if(_expeditionMainStart	!= null)	_expeditionMainStart.control();
		if(_expeditionMainEnd	!= null)	_expeditionMainEnd.control();
		if(_expeditionSendControl != null)	_expeditionSendControl.control();
		if(_expeditionReturnControler != null)	_expeditionReturnControler.control();

		if(_expeditionResult			!= null)	_expeditionResult.control();
		if(_expeditionDirect			!= null)	_expeditionDirect.control();

		if(_fade != null)
		{
			_fade.Control();
		}
		
		return true;
	}
	
	/// <summary>
	/// Linear search by id that returns null when nothing matches; getUseMoney,
	/// _phaseLotteryConnect and _phaseScoutDirect read fields of the result directly, so _selectId
	/// must be an id kept by _cbRecieveTopInfo.
	/// </summary>
	private ExpeditionInfoParam _getExpeditionInfpParam(int id)
	{
		foreach(ExpeditionInfoParam param in _aExpeditionInfpParam)
		{
			if(param.m_id == id)	return param;
		}
		return null;
	}





	//=========================================================================================================
	//	トップ表示
	//=========================================================================================================
	private void _phaseTopConnection()
	{
		NetMediator.getInstance().request(new NetTaskExpeditionTopInfo(_cbRecieveTopInfo));
	}
	/// <summary>
	/// Rebuilds banners and expedition entries from the response, then reorders the entries by
	/// sortIds. Only ids listed in sortIds survive, in that order, and only the first entry with
	/// each id is kept: for server ids [1, 2, 3] the list becomes [2, 1], and without an id 2 it
	/// becomes [1].
	/// </summary>
	private void _cbRecieveTopInfo(NetResult ret)
	{
		_aBannerInfo	= new List<BannerInfo>();
		foreach(Hashtable h in (ArrayList)ret.data["aBanner"])
		{
			BannerInfo info	= new BannerInfo(string.Empty, string.Empty, string.Empty);
			info.setInfo(h);
			_aBannerInfo.Add(info);
		}
		
		_aExpeditionInfpParam	= new List<ExpeditionInfoParam>();
		
		foreach(Hashtable h in (ArrayList)ret.data["aExpeditionInfo"])
		{
			ExpeditionInfoParam info = new ExpeditionInfoParam();
			info.setInfo(h);
			_aExpeditionInfpParam.Add(info);
		}

		// 並び順調整
		int[] sortIds = new int[]{
			2,
			1,			
		};

	    List<ExpeditionInfoParam>	aExpeditionInfpParam = new List<ExpeditionInfoParam>();

		foreach (int id in sortIds)
		{
			foreach(ExpeditionInfoParam param in _aExpeditionInfpParam)
			{
				if(id == param.m_id)
				{
					aExpeditionInfpParam.Add(param);
					break;
				}
			}
		}

		_aExpeditionInfpParam = new List<ExpeditionInfoParam>(aExpeditionInfpParam);

		// Resources are loaded only on the first arrival; a refetch after a lottery error goes
		// straight to the top screen.
		if(_bResourceInit == false)
		{
			_setphase(_PHASE_RESOURCE_INIT);
		}
		else
		{
			_setphase(_PHASE_TOP);
		}
	}
	/// <summary>
	/// Only queues the loads; nothing waits here, and _controlResourceInit polls isLoaded. The
	/// species 445 swf is also marked with skipProcessUnload(true), which release() clears.
	/// </summary>
	private void _phaseResourceInit()
	{
		//SWF読み込みの実行
		ResourceManager.getInstance().load(
				EXPEDITION_PATH, null, null, false);
		ResourceManager.getInstance().load(
				ENTRANCE_PATH, null, null, false);
		ResourceManager.getInstance().load(
				MEAT_ICON_GOLD_PATH, null, null, false);
		ResourceManager.getInstance().load(
				MEAT_ICON_GEM_PATH, null, null, false);
		string monsterPath = "Monster/" + ProfileMonsterSpeciesManager.getInstance().getSpeciesData(445).m_swfName;
		ResourceManager.getInstance().load(
				monsterPath, null, null, false);
		ResourceManager.getInstance().skipProcessUnload(monsterPath, true);
		
		ResourceManager.getInstance().load(
				EffectMystify.getSwfPath(), null, null, false);

		// モンスターの影
		ResourceManager.getInstance().load(
			MCMonster.getShadowImagePath(), null, null, false);
		
		
		//BGM読み込み
		AsSoundManager.getInstance().loadBgmResource(9);

		// SE・ME読み込み
		AsSoundManager.getInstance().loadMeResource(5, false);
		AsSoundManager.getInstance().loadSeResource(35, false);
		AsSoundManager.getInstance().loadSeResource(37, false);
		AsSoundManager.getInstance().loadSeResource(36, false);
		AsSoundManager.getInstance().loadSeResource(28, false);
		AsSoundManager.getInstance().loadSeResource(105, false);
		AsSoundManager.getInstance().loadSeResource(126, false);
		AsSoundManager.getInstance().loadSeResource(119, false);
		AsSoundManager.getInstance().loadSeResource(120, false);
		AsSoundManager.getInstance().loadSeResource(121, false);
		AsSoundManager.getInstance().loadSeResource(122, false);
		AsSoundManager.getInstance().loadSeResource(123, false);
		AsSoundManager.getInstance().loadSeResource(124, false);
	}
	/// <summary>
	/// Waits for every queued load, then builds the priority layers and hangs the background,
	/// status bar and fade on their layer clips. These must exist before _PHASE_TOP, because
	/// _phaseTop uses _fade and _expeditionStatusBar without null checks.
	/// </summary>
	private void _controlResourceInit()
	{
		if(ResourceManager.getInstance().isLoaded() == false)	return;
		
		_priority	= new PriorityExpedition();	addChild(_priority);
		_expeditionBg	= new ExpeditionBackGround(_priority.getPriorityMc(PriorityExpedition.PRIO_BG));
		_expeditionStatusBar	= new ExpeditionStatsuBar(_priority.getPriorityMc(PriorityExpedition.PRIO_STATUS_BAR));
		_fade	= new Fade(_priority.getPriorityMc(PriorityExpedition.PRIO_FADE), 1.0f);
		
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
		
		_bResourceInit = true;

		AsSoundManager.getInstance().playBgm(9);
		
		_setphase(_PHASE_TOP);
	}
	/// <summary>
	/// Disables input under the script, then tries to start the event script. When checkStart
	/// returns true, the tutorial command callback is registered and _bScriptBool is set; when it
	/// returns false, _bScriptBool stays false and the next frame of _controlScript returns to the
	/// top.
	/// </summary>
	private void _phaseScript()
	{
		_bScriptBool = false;
		
		_expeditionStatusBar.enable(false);
		_expeditionTop.enable(false);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		if(EventScriptManager.getInstance().checkStart(_cbEndEventScript, (int)EventScriptManager.WHEN.EXTERNAL_TIP_NEXT_PAGE,
			delegate(uint eventId, ArrayList aArg)
			{
				//表示条件は外部コールバックだけなので常にOK
				
				return true;
			},
			null))
		{
			EventScriptManager.getInstance().registerExternalCommandCallBack((int)EventScriptVM.EXTERNAL_COMMAND.TIP_NEXT_PAGE, _cbExpeditionTutorial);
			
			_bScriptBool = true;
			return;
		}
	}
	/// <summary>
	/// Re-entering _PHASE_TOP runs _phaseTop again, which re-enables the top list and status bar;
	/// _bFirstScriptCheck is already false, so this does not loop back into the script.
	/// </summary>
	private void _controlScript()
	{
		if(_bScriptBool == false)
		{
			_setphase(_PHASE_TOP);
		}
	}
	/// <summary>
	/// Marks the run as a tutorial. From then on the next _phaseTop passes the flag to the top list
	/// and status bar, the grand menu stays disabled, the lottery callback sends the BI tag, and
	/// finishing the result goes to process 100 instead of back to the top.
	/// </summary>
	protected EventScriptReturnObject _cbExpeditionTutorial(ArrayList aArg)
	{

		_bExpeditionTutorial	= true;
    	ProcessMain.getInstance().m_grandmenu.enable(false);
    	
		return null;
	}
	
	/// <summary>
	/// Called when the script finishes; clearing _bScriptBool lets _controlScript leave the script
	/// phase on its next frame.
	/// </summary>
	protected virtual void _cbEndEventScript(int value)
	{
		EventScriptManager.getInstance().unregisterExternalCommandCallBack((int)EventScriptVM.EXTERNAL_COMMAND.TIP_NEXT_PAGE);
		_bScriptBool = false;
	}
	/// <summary>
	/// Fades in if a fade is showing and clears any previous selection. The top list is created on
	/// first entry or after _controlTop released it on a selection; otherwise the existing list is
	/// re-enabled and reset.
	/// </summary>
	private void _phaseTop()
	{
		if(_fade.IsFadeShow())
		{
			_fade.FadeIn(3);
		}
		
		resetSelect();
		if(_expeditionTop == null)
		{
			_expeditionTop	= new ExpeditionTop(_priority.getPriorityMc(PriorityExpedition.PRIO_MAIN), _aExpeditionInfpParam ,_aBannerInfo);
		}
		else
		{
			_expeditionTop.enable(true);
			_expeditionTop.reset();
		}
		_expeditionTop.m_bTutorial	= _bExpeditionTutorial;
		_expeditionStatusBar.m_bTutorial	= _bExpeditionTutorial;
		
		_expeditionStatusBar.enable(true);
		// The grand menu accepts input only outside the tutorial.
		ProcessMain.getInstance().m_grandmenu.enable(_bExpeditionTutorial == false);
		
		//起動チェック
		if(_bFirstScriptCheck == true)
		{
			_bFirstScriptCheck = false;
			_setphase(_PHASE_SCRIPT);
		}
	}
	/// <summary>
	/// Checks run in priority order: the return button first, then a finished selection, then a
	/// monster info request. A finished selection releases the top list, so _phaseTop will build a
	/// new one.
	/// </summary>
	private void _controlTop()
	{
		_expeditionTop.control();
		if(_expeditionStatusBar.m_bReturn == true)
		{
			// Leaves the screen toward the process that ProcessMain reports as the return target.
			_nextProcessId	= ProcessMain.getInstance().getReturnProecessId();
			_setphase(_PHASE_CLOSE);
			return;
		}
		else if(_expeditionTop.m_bEnd == true)
		{
			_selectId	= _expeditionTop.m_selectId;
			_selectScout= _expeditionTop.m_selectScout;
			_expeditionTop.release();
			_expeditionTop	= null;
			_setphase(_PHASE_EXPEDITION_IN);
			return;
		}
		else if (_expeditionTop.m_selectMonsterInfoId != -1)
		{
			_selectMonsterInforId = _expeditionTop.m_selectMonsterInfoId;
			_expeditionTop.reset();
			_setphase(_PHASE_TOP_MONSTER_INFO);
		}
	}

  
	
	/// <summary>
	/// Entered only while the start field and send controller exist: from the back button of
	/// _controlExpeditionIn and from the popups and purchases that branch off it.
	/// </summary>
	private void _phaseTopReturnStart()
	{
		_expeditionMainStart.close();
		_expeditionSendControl.close();
	}
	/// <summary>
	/// Only the field's m_bEnd is awaited before both parts are released together.
	/// </summary>
	private void _controlTopReturnStart()
	{
		if(_expeditionMainStart.m_bEnd == true)
		{
			_expeditionMainStart.release();	_expeditionMainStart	= null;
			_expeditionSendControl.release();	_expeditionSendControl = null;
			_setphase(_PHASE_TOP);
		}
	}
	private void _phaseTopReturnResult()
	{
		if(_fade.IsFadeShow())
		{
			_fade.FadeIn(3);
		}
	}
	/// <summary>
	/// Stays in this phase one frame, so the fade-in started on entry begins before _phaseTop runs.
	/// </summary>
	private void _controlTopReturnResult()
	{
		_setphase(_PHASE_TOP);
	}


//モンスターの情報表示
	private void _phaseTopMonsterInfo()
	{
		_expeditionStatusBar.enable(false);
		_expeditionTop.enable(false);
		
		ExpeditionInfoParam param = _getExpeditionInfpParam(_selectMonsterInforId);
		_monsterInfoList	= new ExpeditionProbSheet(_priority.getPriorityMc(PriorityExpedition.PRIO_POPUP), param);
	}
	private void _controlTopMonsterInfo()
	{
		if (_monsterInfoList != null)
		{
			_monsterInfoList.control();
			if (_monsterInfoList.isEnd())
			{
				_monsterInfoList.release();
				_monsterInfoList	= null;
				_setphase(_PHASE_TOP);
			}
		}
	}





	//=========================================================================================================
	//	実行確認
	//=========================================================================================================
	private void _phaseExpeditionIn()
	{
		_expeditionMainStart	= new ExpeditionMainField(
			                                          _priority.getPriorityMc(PriorityExpedition.PRIO_MAIN), _getExpeditionInfpParam(_selectId), 1);
		_expeditionSendControl	= new ExpeditionSendControler(_priority, _expeditionMainStart, _getExpeditionInfpParam(_selectId), _selectScout, _fade);
    	ProcessMain.getInstance().m_grandmenu.enable(false);
	}
	/// <summary>
	/// The back button is checked before the send request. The money check comes before the
	/// box-full check, and on failure it has already built the popup whose callback picks the next
	/// phase.
	/// </summary>
	private void _controlExpeditionIn()
	{
		if(_expeditionStatusBar.m_bReturn == true)
		{//戻る
			_setphase(_PHASE_TOP_RETURN_START);
			return;
		}
		if(_expeditionSendControl.m_bSend == true)
		{//実行開始
			_expeditionStatusBar.enable(false);
			
			if(_checkUseMoneyOk(_selectId, _selectScout) == false)
			{
				_setphase(_PHASE_NO_MONEY);
				return;
			}
			//箱が満タンならいけない
			if(HasMonsterFullWindow.isMonsterFull() == true)
			{
				_setphase(_PHASE_BOX_FULL);
				return;
			}
			_setphase(_PHASE_EXPEDITION_USE_MONEY);
			return;
		}
	}
	/// <summary>
	/// Starts from the single price, or the repeat price for a repeat scout. For MEGUMI a repeat
	/// loses one single price for the free flag and one for the coupon flag: price 50, repeat price
	/// 500 and both flags set give 500 - 50 - 50 = 400. A single MEGUMI scout costs 0 if either
	/// flag is set, and other ids keep the listed price.
	/// </summary>
	private int getUseMoney(int expeditionId, int selectScout)
	{
		ExpeditionInfoParam param = _getExpeditionInfpParam(expeditionId);
		int useMoney = param.m_price;
		if(selectScout == SELECT_SCOUT_REPEAT)	useMoney = param.m_priceRepeat;
		
		//恵の探索の場合無料クーポンと、1回分の料金が無い場合がある
		if(expeditionId == (int)ExpeditionInfoParam.ID.MEGUMI)
		{
			if(selectScout == SELECT_SCOUT_REPEAT)
			{
				if(ProfileSystem.getInstance().m_profileExpedition.m_bFree == true)
				{
					useMoney -= param.m_price;	
				}
				if(ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon == true)
				{
					useMoney -= param.m_price;	
				}
			}
			else
			{
				if(ProfileSystem.getInstance().m_profileExpedition.m_bFree == true || ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon == true)
				{
					useMoney = 0;
				}
			}
		}
		
		return useMoney;
	}
	/// <summary>
	/// MEGUMI is checked against gems and KAI against gold, and any other id passes. A shortfall
	/// creates the popup; its close callback drives the next phase, since the handlers of
	/// _PHASE_NO_MONEY are empty.
	/// </summary>
	private bool _checkUseMoneyOk(int expeditionId, int selectScout)
	{
		int useMoney = getUseMoney(expeditionId, selectScout);

		switch(expeditionId)
		{
		case (int)ExpeditionInfoParam.ID.MEGUMI:	
			if(ProfileSystem.m_profileUser.m_gem - useMoney < 0)
			{
				_infoWindowMoneyNotEnough	= new WindowYesNoWindow(new WindowYesNoWindowConfig()
				    .addTitle(1450)
                    .addTexts(1451)
				    .addYesNoButton(1452, WindowYesNoWindowConfig.TAPPED_BUTTON.YES)
				    .addClosedCallback(_cbCloseGemNotEnough));
				return false;
			}
			break;
		case (int)ExpeditionInfoParam.ID.KAI:	
			if(ProfileSystem.m_profileUser.m_gold - useMoney < 0)
			{
				_infoWindowMoneyNotEnough	= new WindowYesNoWindow(new WindowYesNoWindowConfig()
				    .addTexts(1449)
				    .addCloseButton(10)
				    .addClosedCallback(_cbCloseGoldNotEnough));                                      
				return false;
			}
			break;
		}
		
		return true;
	}
	/// <summary>
	/// Recomputes the cost and deducts it locally, gems through useGem and gold by direct
	/// subtraction; the guard repeats the check done by _checkUseMoneyOk. An error response from
	/// the lottery later overwrites both values with the server's.
	/// </summary>
	private void _phaseExpeditionUseMoney()
	{
		int expeditionId = _selectId;
		int selectScout = _selectScout;
		int useMoney = getUseMoney(expeditionId, selectScout);

		switch(expeditionId)
		{
		case (int)ExpeditionInfoParam.ID.MEGUMI:
		
			if(ProfileSystem.m_profileUser.m_gem - useMoney >= 0)
			{
				ProfileSystem.m_profileUser.useGem(useMoney);
			}
			
			break;
		case (int)ExpeditionInfoParam.ID.KAI:
			if(ProfileSystem.m_profileUser.m_gold - useMoney >= 0)
			{
				ProfileSystem.m_profileUser.m_gold -= useMoney;
			}
			break;
		}
	}
	/// <summary>
	/// Holds the phase until ProcessMain reports its gold animation done, then moves on to the pull
	/// input.
	/// </summary>
	private void _controlExpeditionUseMoney()
	{
		if(ProcessMain.getInstance().isAnimDoneGold() && ProcessMain.getInstance().isAnimDoneGold())
		{
			_setphase(_PHASE_EXPEDITION_INPUT);
		}
	}

	//=========================================================================================================
	//	実行開始入力
	//=========================================================================================================
	private void _phaseExpeditionInput()
	{
		_expeditionSendControl.setPullMode();
	}
	private void _controlExpeditionInput()
	{
		if(_expeditionSendControl.m_bEnd == true)
		{
			_expeditionMainStart.release();			_expeditionMainStart = null;
			_expeditionSendControl.release();		_expeditionSendControl = null;
			
			_setphase(_PHASE_LOTTERY_CONNECTI);
		}
	}
	//=========================================================================================================
	//	実行
	//=========================================================================================================
	private void _phaseLotteryConnect()
	{
		_expeditionResultId = -1;
		_bridgeResultId		= -1;
		
		_newsEnableController.enableNews(false);

		ExpeditionInfoParam param = _getExpeditionInfpParam(_selectId);
		int campaignId = -1;
		if(param.m_id == (int)ExpeditionInfoParam.ID.MEGUMI && _selectScout == SELECT_SCOUT_REPEAT)
		{
			campaignId = ProfileSystem.getInstance().m_profileExpedition.m_campaignId;
		}
		NetMediator.getInstance().request(new NetTaskExpeditionLottery(_cbLottery, param, _selectScout == SELECT_SCOUT_REPEAT, campaignId));
	}
	/// <summary>
	/// On any nonzero result code, gem and gold are reset from the response and the error popup
	/// follows. On success, each scout entry is built, flagged for the lucky display, and its
	/// monster is added to the user profile before the phase moves to resource loading.
	/// </summary>
	private void _cbLottery(NetResult ret)
	{

		ASutil.ReleaseMemory();
		
		System.Collections.Hashtable data	= ret.data;
		_bridgeResultId = AScomp.toInt(data["bridgeResult"]);
		_expeditionResultId = AScomp.toInt(data["expeditionResult"]);
		
		
		if(_bridgeResultId != 0 || _expeditionResultId != 0)
		{
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(data["gem"]));
			ProfileSystem.m_profileUser.m_gold	= AScomp.toInt(data["gold"]);
			_setphase(_PHASE_ERROR_EXPEDITION);
			return;
		}

		//BI TAG MOD START
		if (FoxPlugin.IsEnable() && _bExpeditionTutorial)
		{
			FoxPlugin.sendLtv(Bi.DASHBOARD_7_5973);
		}
		//BI TAG MOD END
		
		_useCampaignId = -1;
		// campaignId is optional in the response; without it, _useCampaignId stays -1 for the
		// many-result screen.
		if(data["campaignId"] != null)
		{
			_useCampaignId = AScomp.toInt(data["campaignId"]);
		}
		
		_aScout = new List<ExpeditionScoutData>();
		ArrayList	aScoutData	= data["aScout"] as ArrayList;
		if(aScoutData.Count > 0)
		{
			ExpeditionInfoParam param = _getExpeditionInfpParam(_selectId);
			foreach(Hashtable h in aScoutData)
			{
				ExpeditionScoutData scout	= new ExpeditionScoutData(h);
				scout.m_bDispLucky	= _isDispLucky(param, scout.m_monster);
				_aScout.Add(scout);
				
				ProfileSystem.m_profileUser.addMonster(h["mons"] as Hashtable);
			}
		}

		_setphase(_PHASE_LOTTERY_RESOURCE_LOAD);
	}
	
	/// <summary>
	/// Sorts the entry's ranks from high to low and keeps the top two for MEGUMI (trimmed only when
	/// there are three or more) and the top one otherwise. Ranks [3, 5, 4] for MEGUMI keep [5, 4],
	/// so a rank 4 monster qualifies. Duplicates count toward the limit: [5, 5, 4] keeps [5, 5]. A
	/// monster also qualifies when compareDetailCost() is negative.
	/// </summary>
	protected bool _isDispLucky(ExpeditionInfoParam param, ProfileMonster profileMonster)
	{
		List<int> rankList = new List<int>();
		foreach (ExpeditionAppearanceRank rank in param.m_aRank)
		{
			rankList.Add(rank.m_rank);
		}
		rankList.Sort();
		rankList.Reverse();	// 通常は高い順がベストなので、低レアリティから格納されている結果を逆にする

		if (param.m_id == (int)ExpeditionInfoParam.ID.MEGUMI)
		{
			if (3 <= rankList.Count)
			{
				rankList.RemoveRange(2, rankList.Count - 2);	// 適用レアリティを制限する
			}
		}
		else
		{
			if (2 <= rankList.Count)
			{
				rankList.RemoveRange(1, rankList.Count - 1);	// 適用レアリティを制限する
			}
		}

		ArrayList rarityList = new ArrayList(rankList);
		bool isTargetRarity	= -1 == AScomp.indexOf(rarityList, profileMonster.m_rank) ? false : true;
		bool isTargetTotalEnhance	= profileMonster.compareDetailCost() < 0 ? true : false;

		return isTargetRarity || isTargetTotalEnhance;
	}
	/// <summary>
	/// Shows the busy indicator and queues the status window resources, the monster icons, and one
	/// species swf per scout. The same species appears once per scout that drew it.
	/// </summary>
	private void _phaseLotteryResourceLoad()
	{
		CommonIndicator.getInstance().show();
		
		_aSwfName = new ArrayList();
		
		//結果画面用モンスター順
		ResourceManager.getInstance().loadArray(new ArrayList(MonsterStatusWindow.getResourcePathArray()));
		
		
		//モンスターアイコン
		ResourceManager.getInstance().loadArray(MCMonsterIconProf.getSwfPath());
	
		//結果画面用モンスター本体
		foreach(ExpeditionScoutData data in _aScout)
		{
			ProfileMonsterSpecies profileMonsterSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(data.m_monster.m_speciesId);
			_aSwfName.Add("Monster/" + profileMonsterSpecies.m_swfName);
		}
		if(_aSwfName.Count > 0)		ResourceManager.getInstance().loadArray(_aSwfName);
	}
	/// <summary>
	/// Waits for every queued load before hiding the indicator and starting the animation.
	/// </summary>
	private void _controlLotteryResourceLoad()
	{
		//読み込みが終わるまで待機
		if(ResourceManager.getInstance().isLoaded() == true)
		{
			CommonIndicator.getInstance().hide();
			
			_setphase(_PHASE_SCOUT_DIRECT);
		}
	}




	//=========================================================================================================
	//	結果演出
	//=========================================================================================================
	private void _phaseScoutDirect()
	{
		int	maxRank	= 0;
		ExpeditionInfoParam param = _getExpeditionInfpParam(_selectId);
		foreach(ExpeditionAppearanceRank rank in param.m_aRank)
		{
			if(rank.m_rank > maxRank)	maxRank = rank.m_rank;
		}

		
			_expeditionDirect	= new ExpeditionDirect(_priority.getPriorityMc(PriorityExpedition.PRIO_POPUP), param.m_id, _aScout, maxRank);
		
	}
	private void _controlScoutDirect()
	{
		if(_expeditionDirect.m_bEnd == true)
		{
			_expeditionDirect.release();
			_expeditionDirect = null;
			
			_setphase(_PHASE_SCOUT_RESULT);
		}
	}

	/// <summary>
	/// Exactly one scout uses the solo screen with the opened callback; any other count, including
	/// zero, uses the many-result screen with the campaign id.
	/// </summary>
	private void _phaseScoutResult()
	{
		if(_aScout.Count == 1)
		{
			//シングル
			_expeditionResult	= new ExpeditionResultSolo(
				                                          _priority.getPriorityMc(PriorityExpedition.PRIO_POPUP), _aScout[0], _cbResultOpened);
		}
		else
		{
			//格納数が多いので紙芝居
			_expeditionResult	= new ExpeditionResultMany(
				                                           _priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
				                                           _priority.getPriorityMc(PriorityExpedition.PRIO_POPUP),
				                                           _aScout, _useCampaignId);
		}
	}

	private void _controlScoutResult()
	{
		if(_expeditionResult.isEnd() == true)
		{
			_expeditionResult.release();	_expeditionResult = null;
			_setphase(_PHASE_SCOUT_END);
		}
	}

	/// <summary>
	/// If the rare-result event script starts, the manager calls _cbEndResultEventScript when the
	/// script ends; otherwise it is called right away with 0, so scriptEnd always reaches the solo
	/// screen.
	/// </summary>
	private void _cbResultOpened()
	{
		//シングルのレアだったら
		if(EventScriptManager.getInstance().checkStart(_cbEndResultEventScript, (int)EventScriptManager.WHEN.PROCESS_EXPEDITION_RARE_RESULT,
			delegate(uint eventId, ArrayList aArg)
			{
				//表示条件は外部コールバックだけなので常にOK
				
				return true;
			},
			null))
		{
			return;
		}
	
		_cbEndResultEventScript(0);
	}

	/// <summary>
	/// Only the solo screen passes this callback, so the cast matches what _phaseScoutResult built.
	/// </summary>
	protected virtual void _cbEndResultEventScript(int value)
	{
		ExpeditionResultSolo	scrResultSolo = _expeditionResult as ExpeditionResultSolo;
		scrResultSolo.scriptEnd();
	}




	//=========================================================================================================
	//	終了画面遷移
	//=========================================================================================================
	private void _phaseScoutEnd()
	{
		_newsEnableController.enableNews(true);

		if(_fade.IsFadeShow())
		{
			_fade.FadeIn(3);
		}
		
		_expeditionMainEnd	= new ExpeditionMainField(
			_priority.getPriorityMc(PriorityExpedition.PRIO_MAIN), _getExpeditionInfpParam(_selectId), 2);
		_expeditionReturnControler = new ExpeditionReturnControler(_expeditionMainEnd, _aScout);
	}
	/// <summary>
	/// Starts closing the field once the return controller ends, and the m_bCloseing check keeps it
	/// from closing twice. When the field ends, both parts are released, the monster swfs are
	/// unloaded, and a tutorial run leaves for process 100 while a normal run returns to the top.
	/// </summary>
	private void _controlScoutEnd()
	{
		//入る演出が終わったら閉じる演出を開始
		if(_expeditionMainEnd.m_bCloseing == false && _expeditionReturnControler.m_bEnd == true)
		{
			_expeditionMainEnd.close();
		}
		
		if(_expeditionMainEnd.m_bEnd == true)
		{
			_expeditionMainEnd.release();			_expeditionMainEnd	= null;
			_expeditionReturnControler.release();	_expeditionReturnControler = null;
			
			if(_aSwfName.Count > 0)
			{
				ResourceManager.getInstance().unloadArray(_aSwfName);	_aSwfName = null;
			}
			
			if(_bExpeditionTutorial)
			{
				_nextProcessId	= 100;
				_setphase(_PHASE_CLOSE);
				return;
			}
			
			_setphase(_PHASE_TOP_RETURN_RESULT);
		}
	}
	/// <summary>
	/// The message is chosen by entry id and scout mode, and any other id leaves an empty string.
	/// Carriage returns and line feeds are removed before the text goes into the popup.
	/// </summary>
	private void _phaseBoxFull()
	{
		_expeditionStatusBar.enable(false);
		
		MessageManager msgMg = MessageManager.getInstance();
		string strMessage = string.Empty;
		switch(_selectId)
		{
		case (int)ExpeditionInfoParam.ID.MEGUMI:
			strMessage = _selectScout == SELECT_SCOUT_REPEAT ? msgMg.getMessage(1428) : msgMg.getMessage(1427);
			break;
		case (int)ExpeditionInfoParam.ID.KAI:
			strMessage = _selectScout == SELECT_SCOUT_REPEAT ? msgMg.getMessage(1430) : msgMg.getMessage(1429);
			break;
		}
		strMessage = strMessage.Replace("\r", string.Empty);
		strMessage = strMessage.Replace("\n", string.Empty);
		
		_monsterFullWindow	= new HasMonsterFullWindow(_cbCloseBoxFullPopup, strMessage);
	}
	
	/// <summary>
	/// The first true flag wins, checked in the order extend, synthe, sell, close; synthe and sell
	/// leave for processes 24 and 11. If no flag is true, the phase stays _PHASE_BOX_FULL, whose
	/// per-frame handler is empty.
	/// </summary>
	private void _cbCloseBoxFullPopup(bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose)
	{
		_monsterFullWindow.release();	_monsterFullWindow = null;
		if(wasExtendBox == true)
		{
			_setphase(_PHASE_ADD_CARRIAGE);
			return;
		}
		else if(wasSynthe == true)
		{
			_nextProcessId = 24;
			_setphase(_PHASE_CLOSE);
			return;
		}
		else if(wasSell == true)
		{
			_nextProcessId = 11;
			_setphase(_PHASE_CLOSE);
			return;
		}
		else if(wasClose == true)
		{
			_setphase(_PHASE_TOP_RETURN_START);
			return;
		}
	}
	
	private void _controlBoxFull()
	{
	}
	
	private void _phaseNoMoney()
	{
	}
	
	private void _controlNoMoney()
	{
	}
	/// <summary>
	/// The gold popup has only a close button, so closing it always goes back to the top.
	/// </summary>
	private void _cbCloseGoldNotEnough(WindowYesNoWindow wnd)
	{
		_infoWindowMoneyNotEnough.release();	_infoWindowMoneyNotEnough = null;
		
		_setphase(_PHASE_TOP_RETURN_START);
	}
	private void _cbCloseGemNotEnough(WindowYesNoWindow wnd)
	{
		// The answer is read before release, because the window is nulled right after.
		bool wasYes = _infoWindowMoneyNotEnough.m_bWasYes;
		_infoWindowMoneyNotEnough.release();	_infoWindowMoneyNotEnough = null;
		if(wasYes == true)
		{
			//ウインドウを閉じてから遷移なので、ステータスバーが見えなくなるタイミングで
			//閉じないといけないので確認ウインドウを閉じてから遷移する
			_setphase(_PHASE_GEM_BUY);
		}
		else
		{
			//ウインドウを閉じてから遷移なので、ステータスバーが見えなくなるタイミングで
			//閉じないといけないので確認ウインドウを閉じてから遷移する
			_setphase(_PHASE_TOP_RETURN_START);
		}
	}

	/// <summary>
	/// Hides the status bar while the purchase runs; _controlGemBuy returns to the top once the
	/// purchase ends.
	/// </summary>
	private void _phaseGemBuy()
	{
		_expeditionStatusBar.enable(false);
		_gemRequestBase	= new GemPurchaseRequest();
	}

	private void _controlGemBuy()
	{
		if(_gemRequestBase != null)
		{
			_gemRequestBase.control();
			if(_gemRequestBase.m_bEnd == true)
			{
				_gemRequestBase.release();	_gemRequestBase	= null;
				_setphase(_PHASE_TOP_RETURN_START);
			}
		}
	}

	/// <summary>
	/// Bridge code 3 or 4 gets its own message and any other nonzero bridge code a shared one. A
	/// nonzero expedition code of 1 or 2 overrides that choice; any other expedition code keeps the
	/// bridge message, or -1 when the bridge code was 0.
	/// </summary>
	private void _phaseErrorExpedition()
	{
		int messageId = -1;
		if(_bridgeResultId != 0)
		{
			switch(_bridgeResultId)
			{
			case 3:	messageId = 2103;	break;
			case 4:	messageId = 2104;	break;
			default:messageId = 2105;	break;
			}
		}
		if(_expeditionResultId != 0)
		{
			switch(_expeditionResultId)
			{
			case 2:	messageId = 1453;break;
			case 1:	messageId = 1454;break;
			}
		}
		
		_infoWindowError	= new WindowYesNoWindow(new WindowYesNoWindowConfig()
	    .addTexts(messageId)
	    .addCloseButton(10)
		.addClosedCallback(_cbCloseExpedition));
	}
	
	private void _controlErrorExpedition()
	{
	}
	/// <summary>
	/// Restarts from the top-info request, which refreshes the entry list; because _bResourceInit
	/// is set, no reload happens.
	/// </summary>
	private void _cbCloseExpedition(WindowYesNoWindow wnd)
	{
		_infoWindowError.release();	_infoWindowError = null;
		
		_setphase(_PHASE_TOP_CONNECTION);
	}

	//拡張フェーズ開始
	private void _stepAddCarriage()
	{
		_addCarriage = new GemRequestExtend(_cbEndAddCarriage);
	}
	//拡張コントロール
	private void _controlAddCarriage()
	{
		_addCarriage.control();
		if(_addCarriage.m_bEnd)
		{
			_addCarriage.release();
			_addCarriage = null;		
			_setphase(_PHASE_TOP_RETURN_START);
		}
	}
	//拡張終了コールバック
	private void _cbEndAddCarriage()
	{
	}

	/// <summary>
	/// Starts closing the background, status bar and any top list, then wipes out toward the return
	/// button or toward the fixed point (512, 288) for a tutorial run. The tutorial flags are
	/// cleared only after that point has been chosen.
	/// </summary>
	private void _phaseClose()
	{
		//反応しないようにする
    	ProcessMain.getInstance().m_grandmenu.enable(false);
		_expeditionBg.close();						//背景削除
		_expeditionStatusBar.close();				//ステータスバー終了
		if(_expeditionTop != null)		_expeditionTop.close();
		
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _bExpeditionTutorial ? new AsPoint(512, 288) : _expeditionStatusBar.getReturnButtonCenterPos());
		
		_bExpeditionTutorial	= false;
		_expeditionStatusBar.m_bTutorial	= false;
	}
	
	/// <summary>
	/// Waits for the wipe and for every part that was told to close; a released top list counts as
	/// finished.
	/// </summary>
	private void _controlClose()
	{
		if(ProcessMain.getInstance().isWipeShow()
		&& _expeditionBg.m_bEnd == true
		&& _expeditionStatusBar.m_bEnd == true
		&& (
				(_expeditionTop != null && _expeditionTop.m_bEnd == true)
				||
				(_expeditionTop == null)
			)
		)
		{
			_setphase(_PHASE_END);
		}
	}
	/// <summary>
	/// Nothing to do here; control() returns false from now on.
	/// </summary>
	private void _phaseEnd()
	{
	}


	/// <summary>
	/// Builds a new array on each read; these paths are listed separately from the loads in
	/// _phaseResourceInit and are not derived from them.
	/// </summary>
	public static string[] m_aPreloadFileName
	{
		get
		{
			return new string[] {
				EXPEDITION_PATH
				,ENTRANCE_PATH
				,MEAT_ICON_GOLD_PATH
				,MEAT_ICON_GEM_PATH
				,"Monster/M_Slime.swf"
                ,"Effect/mystifyEffect.swf"
				
				,"Monster/MonsterShadow.png"

                ,"bgm/BGM_BATTLE.akb"
                ,"se/SE_GRAB_END.akb"
                ,"se/SE_EXCLAMATION.akb"
                ,"se/SE_INTENSIVE.akb"
                ,"se/SE_TREASURE_DROP.akb"
                ,"se/SE_STADIUM_REWARD.akb"
				
				,"se/SE_TS_CARGO_RUN.akb"
				,"se/SE_TS_CARGO_DASH.akb"
				,"se/SE_TS_CARGO_DEPARTURE.akb"
				,"se/SE_TS_CARGO_DROP.akb"
				,"se/SE_TS_LEVER_1.akb"
				,"se/SE_TS_LEVER_2.akb"
				,"se/SE_TS_RARE.akb"
		    };
		}
	}

}
