/*
 * Runs the monster synthesis screen as a phase machine, in which a base monster absorbs up to ten
 * material monsters. The constructor sends an entry request. Its reply stores the bonus rates and
 * starts resource loading, and _setup builds the UI once everything is loaded. After a wipe-in and
 * an optional event script, control rests in PHASE_SELECT_BASE. From there the select window
 * drives PHASE_SELECT_MONSTER, PHASE_MONSTER_LOADING and PHASE_LANDING, and the decide button
 * starts the yes/no dialog, server request, animation, messages, status window, equipment removal
 * and retry check. _step runs a phase's entry handler once per change, and control() runs the
 * current phase's per-frame handler and then ticks the shared sub-objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;

/// <summary>
/// Phase constants are only switch keys for _step and control; their numeric order does not follow
/// the flow, which is chained by the handlers themselves, often through _nextPhase.
/// </summary>
public class MonsterSynthesizeProcess : ProcessBase {
	private const int PHASE_NONE = 0;
	private const int PHASE_RECIEVE = 1;
	private const int PHASE_LOADING = 2;
	private const int PHASE_IN = 3;
	private const int PHASE_TITLE = 4;
	private const int PHASE_START = 5;
	private const int PHASE_MENU = 6;
	private const int PHASE_SELECT_BASE = 9;
	private const int PHASE_RESET = 10;
	private const int PHASE_SYNTH_RECIEVE = 11;
	private const int PHASE_SYNTH_YESNO = 12;
	private const int PHASE_SELECT_MONSTER = 13;

	// 合成アニメ
	private const int PHASE_SYNTH_ANIME = 20;
	// メッセージ終了
	private const int PHASE_SUCCESS_MESSAGE = 21;
	private const int PHASE_ADD_EXP = 22;
	private const int PHASE_LEVELUP_INFO = 24;
	private const int PHASE_SYNTH_END = 25;
	// やり直し
	private const int PHASE_CHECK_RETRY = 26;
	private const int PHASE_RETRY_WARNING = 27;
	private const int PHASE_EXIST = 30;
	private const int PHASE_MONSTER_LOADING = 37;
	private const int PHASE_LANDING = 38;
	private const int PHASE_NEW_TITLE = 40;
	private const int PHASE_END_SCRIPT = 50;
	private const int PHASE_OUT = 51;
	private const int PHASE_EXIT = 52;
	private const int PHASE_STATUS = 62;
	private const int PHASE_VALUE_CHANGED_END_WARNING = 70;
	private const int PHASE_EQUIP_REMOVE = 80;
	private const int PHASE_EVENT_SCRIPT = 90;
	
	/// <summary>
	/// Cap in pixels for the shorter side of a monster's collision rectangle; _addMonster scales
	/// larger monsters down to it.
	/// </summary>
	private const int LIMIT_MONS_SIZE = 120;
	private const int ZOOM_OUT_FRAME = 15;
	/// <summary>
	/// Horizontal distance per frame that _controlReset walks monsters off: the base moves left by
	/// it, materials move right.
	/// </summary>
	private const float _MOVE_X = 20;
	private const int ADD_MONS_DIST = 260;
	private const float ADD_MONS_SCALE_Y = 0.4f;
	private const float ADD_MONS_ORIGIN_X = 80;


	/// <summary>
	/// Frame counts for the scrolling warning text in _controlTelopWarning: TELOP_TIME frames of
	/// sliding and TELOP_WAIT frames of holding.
	/// </summary>
	private const int TELOP_TIME = 300;
	private const int TELOP_WAIT = 150;

	/// <summary>
	/// _FALL_INTERVAL is the delay step between successive falling monsters in _stepLanding;
	/// _END_FRAME is the length of the walk-off fade in _controlReset.
	/// </summary>
	private static readonly int _FALL_INTERVAL = ASutil.Calc15FrameRateTo(2);
	private static readonly int _END_FRAME = ASutil.Calc15FrameRateTo(10);

	/// <summary>
	/// Offsets from the centre of bgTopMc.addCircleMc for the material slots, indexed in the order
	/// materials are placed. It has ten entries, matching the maximum of 10 shown by
	/// _setAddMonsterNumMax, and an index of 10 or more would make the ArrayList indexer throw.
	/// </summary>
	private static readonly ArrayList SYNTH_ADD_MONS_POS = new ArrayList(10){
		 new AsPoint(   2,   0),
		 new AsPoint( 158,   0),
		 new AsPoint(  80,-104),
		 new AsPoint(  80, 104),
		 new AsPoint( -76,-104),
		 new AsPoint( -76, 104),
		 new AsPoint( 236,-104),
		 new AsPoint( 236, 104),
		 new AsPoint(-154,   0),
		 new AsPoint( 314,   0),
	};


	/// <summary>
	/// Main screen asset; _setup reads it back as element 0 of getRegistFileNameArray, so it must
	/// stay first there.
	/// </summary>
	public static string FILE = "MonsterSynthesize.swf";


	/// <summary>
	/// Builds a new list on each call; _setup relies on the main screen swf being at index 0.
	/// </summary>
	public static ArrayList getRegistFileNameArray() {
		ArrayList ary = new ArrayList();
		ary.AddRange( new ArrayList( new string[]{
			"main/" + FILE,
			"Event/Chr/Hand.swf"
		}) );
		return ary;
	}


	/// <summary>
	/// Built fresh on each read, appending the swf paths of the current user's party monsters, so
	/// ProfileSystem.m_profileUser must already be set when it is read.
	/// </summary>
	public static string[] m_aPreloadFileName {
		get {
			string[] ary = new string[] {
				"Event/howToWindow.swf",

				"UserInterface/UI_GrandMenu.swf",
				"main/MonsterSynthesize.swf",
				"Event/Chr/Hand.swf",
				"UserInterface/UI_SystemMenu.swf",
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/UI_ParadeMenu.swf",
				"Monster/MonsterShadow.png",
				"Effect/mystifyEffect.swf",
				"UserInterface/UI_CommonMonsList.swf",
				"Monster/kanoke.swf",
				"Effect/ParadeEffect.swf",
				"Caption/CaptionLevelUp.swf",

				"se/SE_GRAB_START.akb",
				"se/SE_GRAB_END.akb",
				"se/SE_RESULT_COUNTUP.akb",
				"se/SE_DORA.akb",
				"se/SE_TENSION.akb",
				"se/SE_ATTACK_ENEMY.akb",
				"se/SE_DAMAGE_ENEMY.akb",
				"se/SE_ATTACK_PLAYER.akb",
				"se/SE_DAMAGE_PLAYER.akb",
				"se/SE_ROCKET_FINISH.akb",
				"bgm/BGM_BATTLE.akb",

				"UserInterface/longtapMeter.swf",
			};
			
			List<string> resList = new List<string>( ary );
			foreach( string path in MonsterCommon.getMonsterSwfPathAry( ProfileSystem.m_profileUser.m_aPartyMonster, true ) ) {
				resList.Add( path );
			}
			
			return resList.ToArray();
		}
	}
	
	/// <summary>
	/// _aMonster starts as a copy of the user's monster list and is pruned of consumed materials in
	/// _controlSynthAnime; _aMonsterIcon tracks icons made by _addMonster until _removeMonster
	/// drops them; _aFallMonster is rebuilt by each _stepMonsterLoading with the icons to drop in
	/// the landing phase.
	/// </summary>
	ArrayList _aMonster = new ArrayList();
	ArrayList _aMonsterIcon = new ArrayList();
	ArrayList _aFallMonster;

	/// <summary>
	/// Gate for the team bonus balloons in the title bar; it is cleared while materials are shown
	/// or the select window is open, and _updateTeamBonusOnTitle hides both balloons whenever it is
	/// false.
	/// </summary>
	bool _bDispTitleTeamBalloon=true;

	/// <summary>
	/// Stepping to PHASE_RECIEVE here sends the entry request during construction. The grand menu
	/// stays visible but disabled until _stepMenu, and the farm-extension listener added here is
	/// removed in release.
	/// </summary>
	public MonsterSynthesizeProcess() : base() {
		_aEquipRemoveId = new List<int>();
		_step( PHASE_RECIEVE );
		ProcessMain.getInstance().m_grandmenu.visible( true );
		ProcessMain.getInstance().m_grandmenu.enable( false );
		ProcessMain.getInstance().addEventListener("APPEVENT_EXTEND_FARM_MAX", _cbExtend );
	}
	
	// ================================================================================
	// CLASS::
	// ================================================================================
	int _phase = 0;
	/// <summary>
	/// Written by _step before each change so _exitEventScript can restore the phase that started
	/// an event script.
	/// </summary>
	int _prevPhase = 0;
	/// <summary>
	/// _baseMc holds the whole screen, and _menuMc is the menu clip inserted into its "menuMc"
	/// child.
	/// </summary>
	MovieClip _baseMc;
	MovieClip _menuMc;
	ButtonBase _menuInfoBtn;
	/// <summary>
	/// The base and material panels own the selected monster icons and their exp displays; most
	/// phases reach the icons through their m_monster and selectSynthesizeParam members.
	/// </summary>
	MonsterSynthesizeParamBase _baseMonsterParam		= null;
	MonsterSynthesizeParamAdd _addMonsterParam			= null;
	MonsterStatusWindow _statusWindow					= null;
	NewsEnableController _newsEnableController			= new NewsEnableController();
	/// <summary>
	/// Equipment unique ids taken from consumed materials in _stepExist; _controlEquipRemove clears
	/// the list once the removal window has finished.
	/// </summary>
	List<int> _aEquipRemoveId							= null;
	bool _bNameChange = false;
	EquipRemoveList _equipRemoveList = null;

	/// <summary>
	/// Single dialog window reused by every message phase, whose control handlers poll its isClosed
	/// state.
	/// </summary>
	CharaWnd _charWnd = null;
	MonsterSynthesizeSelectWindow _selectList			= null;
	MonsterSyntheIcon _selectMonster;

	/// <summary>
	/// Pending loads filled by _stepMonsterLoading and consumed by _controlMonsterLoading: the new
	/// base profile, the new material profiles and the swf paths still to request.
	/// </summary>
	ProfileMonster _loadBaseMonster;
	ArrayList _aLoadAddMonster;
	ArrayList _aSwfName;
	
	MovieClip _titleTeamLeftMc;
	MovieClip _titleTeamRightMc;
	ButtonBase _selectBaseButton;
	ButtonBase _selectAddButton;
	ButtonBase _backButton;
	ButtonBase _decideButton;
	ButtonBase _skipButton;

	/// <summary>
	/// Great-success flag from the synthesis reply; it picks the animation class in
	/// _stepSynthAnime.
	/// </summary>
	bool _bSuccess = false;

	/// <summary>
	/// Level-up deltas from the synthesis reply, later attached to the base monster's profile and
	/// read by _stepLevelupInfo.
	/// </summary>
	ProfileMonsterLevelup _levelUpData = null;

	/// <summary>
	/// _count is the walk-off frame counter of the reset phase, and _nextPhase is where the reset,
	/// status and exist chains continue.
	/// </summary>
	int _count = 0;
	int _nextPhase = 0;
	
	// Telop
	bool _bTelopWarning=false;
	/// <summary>
	/// _telopWarningOrgPos is the warning text's authored x, _telopWarningPos its resting x 650 to
	/// the left, _telopAlpha the fade-in frame counter and _telopCount the scroll frame counter.
	/// </summary>
	float _telopWarningOrgPos;
	float _telopWarningPos;
	int _telopAlpha;
	int _telopCount;

	/// <summary>
	/// Monster status returned by the synthesis request; _endAction applies it to the base profile
	/// and then drops it.
	/// </summary>
	Hashtable _responseMonsStatus;
	/// <summary>
	/// Layer sprites: _prioMonster sits inside bgTopMc.monsterMc and parents every monster icon,
	/// while _prioMes and _prioUI are added after the base and title bar so they draw above them.
	/// </summary>
	pumpkin.display.Sprite _prioMonster;
	pumpkin.display.Sprite _prioUI;
	pumpkin.display.Sprite _prioMes;
	AndroidBackKey _backkey;
	MovieClip _titleBarMc;
	MovieClip _titlebackBtn;

	/// <summary>
	/// releases all resource used by the <see cref="MonsterSynthesizeProcess"/> object.
	/// </summary>
	/// <remarks>Call <see cref="release"/> when you are finished using the
	/// <see cref="MonsterSynthesizeProcess"/>. The <see cref="release"/> method leaves the <see cref="MonsterSynthesizeProcess"/> in an unusable
	/// state. After calling <see cref="release"/>, you must release all references to the
	/// <see cref="MonsterSynthesizeProcess"/> so the garbage collector can reclaim the memory that the
	/// <see cref="MonsterSynthesizeProcess"/> was occupying.</remarks>
	public override void release() {
		// Teardown releases each sub-object only if it was created, so release also works when the
		// process ends before _setup has run.
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		// Unregisters this process from mouse callbacks before its display objects are destroyed.
		InputManager.getInstance().delMouseCallback( this );
		
		// 何かのタイミングでNews表示を再開する必要がある
		if ( _newsEnableController != null ) {
			_newsEnableController.enableNews( true );
			_newsEnableController = null;
		}
		
		if( _baseMonsterParam != null ) _baseMonsterParam.release();
		_baseMonsterParam = null;
		
		if( _addMonsterParam != null ) _addMonsterParam.release();
		_addMonsterParam = null;
		
		
		if( _equipRemoveList != null )	_equipRemoveList.release();
		_equipRemoveList = null;

		// The menu clip is detached from its container before the reference is dropped, so it
		// leaves the display list as well.
		if( _menuMc != null ) {
			if( _menuMc.parent != null ) _menuMc.parent.removeChild( _menuMc );
			_menuMc = null;
		}
		
		if( _menuInfoBtn != null ) {
			ButtonManager.getInstance().delButton( _menuInfoBtn, true );
			_menuInfoBtn = null;
		}
		if(_selectList != null) _selectList.release();
		_selectList = null;
		if (_charWnd != null) _charWnd.release();
		_charWnd = null;
		if (_selectBaseButton != null) {
			ButtonManager.getInstance().delButton(_selectBaseButton, true);
			_selectBaseButton.release();
			_selectBaseButton = null;
		}
		
		if (_selectAddButton != null) {
			ButtonManager.getInstance().delButton(_selectAddButton, true);
			_selectAddButton.release();
			_selectAddButton = null;
		}
		
		if (_decideButton != null) _decideButton.release();
		if (_skipButton != null) _skipButton.release();
		
		if (_backButton != null) {
			ButtonManager.getInstance().delButton(_backButton, true);
			_backButton.release();
		}
		if (_statusWindow != null) _statusWindow.release();
		// Removes the process sprite itself, and with it _baseMc, the title bar and the layer
		// sprites added in _setup.
		if (parent != null) parent.removeChild(this);
		_aFallMonster = null;
		// Pairs with the listener added in the constructor.
		ProcessMain.getInstance().removeEventListener("APPEVENT_EXTEND_FARM_MAX", _cbExtend );
		base.release();
	}

	public override int m_processId { get { return 24; } }
	
	#region 読み込み形成
	/// <summary>
	/// Runs the entry handler only when the phase actually changes, so stepping to the current
	/// phase does nothing. Entry handlers may step again at once; for example, _stepMenu steps to
	/// PHASE_SELECT_BASE, which leaves _phase at PHASE_SELECT_BASE and _prevPhase at PHASE_MENU. A
	/// phase with no case here, such as PHASE_EXIT, only updates _phase.
	/// </summary>
	void _step( int phase ) {
		if( _phase != phase ) {
			_prevPhase = _phase;
			_phase = phase;
			switch( phase ) {
				case PHASE_RECIEVE:
					_stepRecieve();
					break;
				case PHASE_LOADING:
					_stepLoading();
					break;
				case PHASE_IN:
					_stepIn();
					break;
				case PHASE_START:
					_stepStart();
					break;
				case PHASE_SELECT_BASE:
					_stepSelectBase();
					break;
				case PHASE_MENU:
					_stepMenu();
					break;
				case PHASE_RESET:
					_stepReset();
					break;
				case PHASE_SYNTH_YESNO:
					_stepSyhthYesNo();
					break;
				case PHASE_SELECT_MONSTER:
					_stepSelectMonster();
					break;
				case PHASE_SYNTH_RECIEVE:
					_stepSynthRecieve();
					break;
				case PHASE_SYNTH_ANIME:
					_stepSynthAnime();
					break;
				case PHASE_ADD_EXP:
					_stepAddExp();
					break;
				case PHASE_SUCCESS_MESSAGE:
					_stepSuccessMessage();
					break;
				case PHASE_LEVELUP_INFO:
					_stepLevelupInfo();
					break;
				case PHASE_SYNTH_END:
					_stepSyntheEnd();
					break;
				case PHASE_CHECK_RETRY:
					_stepCheckRetry();
					break;
				case PHASE_RETRY_WARNING:
					_stepRetryWarning();
					break;
				case PHASE_NEW_TITLE:
					_stepNewTitle();
					break;
				case PHASE_EXIST:
					_stepExist();
					break;
				case PHASE_END_SCRIPT:
					_stepEndScript();
					break;
				case PHASE_OUT:
					_stepOut();
					break;
				case PHASE_STATUS:
					_stepStatus();
					break;
				case PHASE_MONSTER_LOADING:
					_stepMonsterLoading();
					break;
				case PHASE_LANDING:
					_stepLanding();
					break;
				case PHASE_VALUE_CHANGED_END_WARNING:
					_stepValueChangedEndWarning();
					break;
				case PHASE_EQUIP_REMOVE:
					_stepEquipRemove();
					break;
				case PHASE_EVENT_SCRIPT:
					_stepEventScript();
					break;
			}
		}
	}

	/// <summary>
	/// Runs the per-frame handler of the current phase. PHASE_EXIT is the only case that returns
	/// false, which lets the caller end the process.
	/// </summary>
	public override bool control() {
		switch(_phase) {
			case PHASE_RECIEVE:
				_controlRecieve();
				break;
			case PHASE_LOADING:
				_controlLoading();
				break;
			case PHASE_IN:
				_controlIn();
				break;
			case PHASE_START:
				_controlStart();
				break;
			case PHASE_SELECT_BASE:
				_controlSelectBase();
				break;
			case PHASE_MENU:
				_controlMenu();
				break;
			case PHASE_RESET:
				_controlReset();
				break;
			case PHASE_SYNTH_YESNO:
				_controlSyhthYesNo();
				break;
			case PHASE_SELECT_MONSTER:
				_controlSelectMonster();
				break;
			case PHASE_SYNTH_RECIEVE:
				_controlSynthRecieve();
				break;
			case PHASE_SYNTH_ANIME:
				_controlSynthAnime();
				break;
			case PHASE_ADD_EXP:
				_controlAddExp();
				break;
			case PHASE_SUCCESS_MESSAGE:
				_controlSuccessMessage();
				break;
			case PHASE_LEVELUP_INFO:
				_controlLevelupInfo();
				break;
			case PHASE_SYNTH_END:
				_controlSyntheEnd();
				break;
			case PHASE_CHECK_RETRY:
				_controlCheckRetry();
				break;
			case PHASE_RETRY_WARNING:
				_controlRetryWarning();
				break;
			case PHASE_NEW_TITLE:
				_controlNewTitle();
				break;
			case PHASE_EXIST:
				_controlExist();
				break;
			case PHASE_END_SCRIPT:
				_controlEndScript();
				break;
			case PHASE_OUT:
				_controlOut();
				break;
			case PHASE_STATUS:
				_controlStatus();
				break;
			case PHASE_MONSTER_LOADING:
				_controlMonsterLoading();
				break;
			case PHASE_LANDING:
				_controlLanding();
				break;
			case PHASE_VALUE_CHANGED_END_WARNING:
				_controlValueChangedEndWarning();
				break;
			case PHASE_EQUIP_REMOVE:
				_controlEquipRemove();
				break;
			case PHASE_EVENT_SCRIPT:
				_controlEventScript();
				break;
			case PHASE_EXIT:
				return false;
		}
		// らちが開かないので、こうした
		if (_baseMonsterParam != null) _baseMonsterParam.control();
		if (_addMonsterParam != null) _addMonsterParam.control();
		if (_selectList != null) _selectList.control();

		if (_charWnd != null) _charWnd.control();
		
		if (_equipRemoveList != null) _equipRemoveList.control();
		
		_controlTelopWarning();
		
		_zsortMonster();
		return true;
	}

	/// <summary>
	/// Animation created in _stepSynthAnime, normal or super depending on _bSuccess; it is driven
	/// by _controlSynthAnime and again by _controlSyntheEnd after messageWaitFinish.
	/// </summary>
	private MonsterSynthesizeDirectBase _attackAnime = null;

	// ==================================================
	// THIS::
	// ==================================================
	void _stepRecieve() {
		// Nothing else happens in this phase; the reply callback is what moves on to
		// PHASE_LOADING.
		NetMediator.getInstance().request( new NetTaskMonsterSynthesizeIn( _cbNetTaskMonsterSynthesizeIn ) );
	}

	void _controlRecieve() {
	}

	void _cbRecieve( UnityEngine.Object res ) { }


	double _teamGreatSuccessAddProb		= 0;
	/// <summary>
	/// Cleared just before the synthesis request and set by _cbSynthesize; _controlSynthRecieve
	/// waits on it.
	/// </summary>
	bool _bRequestSynthesizeComplete	= false;


	/// <summary>
	/// Each key is optional, and a missing one leaves the field at its default. Ratios are rounded
	/// to three decimals, and endDate is scaled by 1000 before setTime.
	/// </summary>
	void _cbNetTaskMonsterSynthesizeIn( NetResult cevent ){
		if( cevent.data[ "eventRatio" ] != null ) _campainExpProb = System.Math.Round( AScomp.toDouble( cevent.data[ "eventRatio" ] ), 3 );
		if( cevent.data[ "endDate" ] != null ) _campainLimitDate.setTime( AScomp.toUint( cevent.data[ "endDate" ] ) * 1000 );

		if( cevent.data[ "teamRatio" ] != null ) _teamExpProb = System.Math.Round( AScomp.toDouble( cevent.data[ "teamRatio" ] ), 3 );
		if( cevent.data[ "teamGreatSuccessProb" ] != null ) _teamGreatSuccessAddProb = System.Math.Round( AScomp.toDouble( cevent.data[ "teamGreatSuccessProb" ] ), 3 );

		if( cevent.data[ "aMetalExp" ] != null ) _profileMetalBonus.setReceiveData( cevent.data[ "aMetalExp" ] as ArrayList );

		// Percent values become factors: expRatePer 150 gives 1.5, and sameBonusPer 20 gives 1 +
		// 0.2 = 1.2. These arrive before _setup copies them into _addMonsterParam, because this
		// callback is what starts loading.
		if( cevent.data[ "expRatePer" ] != null ) _expProb = System.Math.Round( AScomp.toDouble( cevent.data[ "expRatePer" ] ) / 100, 3 );
		if( cevent.data[ "sameBonusPer" ] != null ) _sameBonusProb = System.Math.Round( 1 + AScomp.toDouble( cevent.data[ "sameBonusPer" ] ) / 100, 3 );

		_step( PHASE_LOADING );
	}


	#region ローディング系
	/// <summary>
	/// Defaults used when the entry reply omits a key: exp factor 0.5, and neutral factors of 1 for
	/// the same-species, campaign and team bonuses.
	/// </summary>
	double _expProb				= 0.5;
	double _sameBonusProb		= 1;	// ボーナス倍率

	double _campainExpProb		= 1;
	double _teamExpProb			= 1;
	AsDate _campainLimitDate	= new AsDate();

	ProfileMetalBonus _profileMetalBonus		= new ProfileMetalBonus();
	
	/// <summary>
	/// Loading is only queued here; _controlLoading polls for completion, and the dimmed loading
	/// display stays up until then.
	/// </summary>
	void _stepLoading() {
		LoadingDisp.getInstance().show( true, true, 0 );
		
		ResourceManager.getInstance().loadArray( getRegistFileNameArray() );
		ResourceManager.getInstance().loadArray( MonsterIcon.getSwfPath() );
		ResourceManager.getInstance().loadArray( MCMonsterIconProf.getSwfPath() );

		ResourceManager.getInstance().load( MonsterSelectListBase.SWF_NAME, null, null, false );
		
		// CoffinMc
		ResourceManager.getInstance().load( MonsterCommon.getCoffinSwfPath(), null, null, false );
		
		ResourceManager.getInstance().load( "Effect/ParadeEffect.swf", null, null, false );

		ResourceManager.getInstance().load( EffectLevelupInStayOut.m_getSwfPath, null, null, false );
		
		AsSoundManager.getInstance().loadSeResource( 34 );
		AsSoundManager.getInstance().loadSeResource( 35 );
		AsSoundManager.getInstance().loadSeResource( 32 );
		AsSoundManager.getInstance().loadSeResource( 60 );
		AsSoundManager.getInstance().loadSeResource( 67 );
		AsSoundManager.getInstance().loadSeResource( 23 );
		AsSoundManager.getInstance().loadSeResource( 19 );
		AsSoundManager.getInstance().loadSeResource( 22 );
		AsSoundManager.getInstance().loadSeResource( 18 );
		AsSoundManager.getInstance().loadSeResource( 30 );
		AsSoundManager.getInstance().loadSeResource( 67 );

		AsSoundManager.getInstance().loadBgmResource( 9 );
		
		// The synthesis manager singleton is kept so _controlLoading can also wait for its own
		// data.
		_synthParam = ProfileMonsterSynthManager.getInstance();
		
		MonsterSyntheAttackJump.preload();
	}

	ProfileMonsterSynthManager _synthParam;
	
	void _controlLoading() {
		// _setup creates clips from the loaded swfs, so it must not run before both the resources
		// and the synthesis data are ready.
		if( ResourceManager.getInstance().isLoaded() && _synthParam.isLoaded() ) {
			LoadingDisp.getInstance().hide();
			_setup();
			_step( PHASE_IN );
		}
	}
	#endregion

	// ========================================
	// Ready
	// ========================================
	void _stepIn() {
		AsSoundManager.getInstance().playBgm( 9, 1000 );
		ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
	}

	void _controlIn() {
		// The wipe has to finish before any script or input starts.
		if( ProcessMain.getInstance().isWipeStop() ) {
			_step( PHASE_START );
		}
	}

	void _stepStart() {
		// まずスクリプト
		if (EventScriptManager.getInstance().checkStart(new ZnCallback.IntCallback(_cbStartScriptEnd), 500, (uint eventId, ArrayList aParam) => true, null))
		{
			_step(PHASE_EVENT_SCRIPT);
		}
		else
		{
			_step(PHASE_MENU);
		}
	}

	void _controlStart() {}

	void _cbStartScriptEnd( int result ) {
		_step( PHASE_MENU );
	}
	
	void _cbCharWndDecide( CharaWnd charWnd ) {
		charWnd.close(null);
	}
	
	// ========================================
	// メニュー
	// ========================================
	void _stepMenu() {
		// The grand menu is enabled here for the first time, and the screen passes straight on to
		// base selection in the same call.
		ProcessMain.getInstance().m_grandmenu.enable( true );
		_dispInfo( true );
		_buttonEnable( true );
		_step( PHASE_SELECT_BASE );
	}

	void _controlMenu() {}
	
	void _cbMenuInfo( ButtonBase button, AsPoint pt ) {
		// The explanation dialog opens without a phase change; _cbSynthInfo closes it and
		// re-enables the buttons.
		_buttonEnable( false );
		_openCharacterWindowId( 373, 0, _cbSynthInfo, true );
	}
	
	void _cbSynthInfo( CharaWnd charWnd ) {
		_charWnd.close(null);
		_buttonEnable( true );
	}

	// ========================================
	// Select Base
	// ========================================
	void _stepSelectBase() {
		MonsterSyntheIcon selectMonsterIcon = _baseMonsterParam.m_monster;
		// The "in" animation is skipped when the menu already rests on "stay", so returning here
		// does not replay it.
		if( _menuMc.currentLabel != "stay" ){
			ZnUtils.playLabel( _menuMc, "in" );
		}
		if( selectMonsterIcon != null ) {
			// 活性する
			_baseMonsterParam.visibleInfo( true );
		}
		
		// Balloons in the title bar are suppressed while material info is shown, since that panel
		// already carries the bonus display.
		if( 0 < _addMonsterParam.calcSize() ) {
			_addMonsterParam.visibleAndUpdateInfo( true, _baseMonsterParam, false );
			_bDispTitleTeamBalloon=false;
		} else {
			_bDispTitleTeamBalloon=true;
		}
		
		
		_enableSelectButton( true );
		_backButton.enable( true );
		_menuInfoBtn.enable( true );
		_dispInfo(true);
		_updateAddMonsterNum();
	}

	void _controlSelectBase() {}
	
	
	/// <summary>
	/// The decide button is registered and shown only when both a base and at least one material
	/// are chosen; otherwise it is unregistered and hidden so it cannot receive taps. Returns the
	/// state actually applied.
	/// </summary>
	bool _enableSelectButton( bool bEnable ) {
		if( bEnable && isMonsterSelected() ) {
			ButtonManager.getInstance().addButton( _decideButton, 0 );
			_decideButton.visible(true);
		} else {
			ButtonManager.getInstance().delButton( _decideButton, false );
			_decideButton.visible(false);
			bEnable = false;
		}
		
		_decideButton.enable( bEnable );
		return bEnable;
	}

	void _cbBack( ButtonBase button, AsPoint pt ) {
		// どこから帰ってきたか？
		int processId = ProcessMain.getInstance().getReturnProecessId();
		_exitOut(processId);
	}

	void _cbDecideGo( ButtonBase button, AsPoint pt ) {
		
		/// つぎのメニューを正しく動かす為、ボタンを無効にする
		_enableSelectButton( false );
		ZnUtils.playLabel( _menuMc, "out" );
		_step( PHASE_SYNTH_YESNO );
	}

	// ========================================
	// 合成へ
	// ========================================
	void _stepReset() {
		// Everything is hidden and disabled so no input arrives while the monsters walk away.
		_buttonEnable( false );
		_dispInfo( false );
		_baseMonsterParam.visibleInfo( false );
		_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
		_enableSelectButton( false );
		
		_count = 0;
		
		bool bMove = false;
		
		MonsterSyntheIcon selectBaseMonster = _baseMonsterParam.m_monster;
		if( selectBaseMonster != null ) {
			// Flipping makes each monster face away before it walks off; _controlReset then moves
			// it.
			selectBaseMonster.m_bFlipX = !selectBaseMonster.m_bFlipX;
			selectBaseMonster.setMotion( "walk",true );
			bMove = true;
		}
		
		ArrayList aSelected = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aSelected ) {
			MonsterSyntheIcon monster = param.m_monster;
			monster.m_bFlipX = !monster.m_bFlipX;
			monster.setMotion( "walk",true );
			bMove = true;
		}
		
		// With nothing to animate, the reset completes at once and goes straight to _nextPhase.
		if( !bMove ) {
			_step( _nextPhase );
		}
	}

	void _controlReset() {
		MonsterSyntheIcon selectBaseMonster = _baseMonsterParam.m_monster;
		if( selectBaseMonster != null ) {
			// Base and materials walk apart by _MOVE_X each frame while the whole monster layer
			// fades.
			selectBaseMonster.m_posX -= _MOVE_X;
		}
		
		ArrayList aSelected = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aSelected ) {
			MonsterSyntheIcon monster = param.m_monster;
			monster.m_posX += _MOVE_X;
		}
		// Alpha falls from 1 to 0 as _count goes from 0 to _END_FRAME. _count advances by the
		// elapsed progress frames, so slow frames shorten the fade in real frames.
		_prioMonster.alpha = Interpolate.GetF( 0, _END_FRAME, 1, 0, 0.25f, _count );

		_count += ASutil.GetProgressFrame();
		
		// Once the fade is done, icons are released and their swfs unloaded, and the select
		// window's picks are cleared to match. The layer alpha goes back to 1 so the next monsters
		// are visible.
		if( _END_FRAME < _count ) {
			if( selectBaseMonster != null ) {
				_removeMonster( selectBaseMonster );
				_baseMonsterParam.setMonster( null );
			}
			
			foreach( MonsterSynthesizeParam param in aSelected ) {
				MonsterSyntheIcon monster = param.m_monster;
				int index = _addMonsterParam.indexOf( monster );
				if( index != -1 ) {
					_addMonsterParam.removeMonster( index );
				}
				_removeMonster( monster );
			}
			_selectList.resetAddMonster();
			_selectList.resetBaseMonster();
			_updateAddMonsterNum();
			
			_prioMonster.alpha = 1;
			_step( _nextPhase );
		}
	}

	/// <summary>
	/// Walks all current monsters off and then continues at nextPhase.
	/// </summary>
	void _resetSelectMonster( int nextPhase ) {
		_nextPhase = nextPhase;
		_step( PHASE_RESET );
	}
	
	void _stepSyhthYesNo() {
		_menuInfoBtn.enable(false);
		_backButton.enable(false);
		_selectBaseButton.enable(false);
		_selectAddButton.enable(false);
		// Button type 1 gives a choice; _controlSyhthYesNo reads selectedBtnId once the window has
		// closed.
		_openCharacterWindowId( 367, 1, _cbSyhthYesNoDecide, false );
	}
	
	void _controlSyhthYesNo() {
		if( _charWnd.isClosed() ) {
			// Button 0 confirms and sends the request. Any other choice re-enables the buttons and
			// returns to base selection, whose entry replays the "in" animation that _cbDecideGo
			// undid with "out".
			if( _charWnd.selectedBtnId == 0 ) {
				_step( PHASE_SYNTH_RECIEVE );
			} else {
				_menuInfoBtn.enable(true);
				_backButton.enable(true);
				_selectBaseButton.enable(true);
				_selectAddButton.enable(true);
				
				_step( PHASE_SELECT_BASE );
			}
		}
	}
	
	void _cbSyhthYesNoDecide( CharaWnd charWnd ) {
		charWnd.close(null);
	}

	// ========================================
	// モンスター選択
	// ========================================
	void _stepSelectMonster() {
		// The select window itself was opened by _openSelectList just before this step.
		_buttonEnable( false );
		_bDispTitleTeamBalloon = false;
		_updateTeamBonusOnTitle( false );
	}

	void _controlSelectMonster() {
		// On confirm the chosen monsters always go through PHASE_MONSTER_LOADING. On cancel, the
		// material ids are compared both ways, and any mismatch still forces a reload: with the
		// window holding A and B and the panel only A, calc ends at 1 and the reload runs.
		if( _selectList.m_bClose ) {
			_prioMonster.visible=true;
			_buttonEnable( true );
			bool bMonsterLoading = !_selectList.m_bCancel;
			
			if(!bMonsterLoading){
				//選んだものもキャンセルしたものも中身は取り出せる
				ArrayList addParamAry = _addMonsterParam.selectSynthesizeParam( false );
				ArrayList aAddMonster = _selectList.m_aAddMonster;
				int calc = aAddMonster.Count;
				int calc2 = addParamAry.Count;
				foreach( ProfileMonster profMonster in aAddMonster ) {
					foreach( MonsterSynthesizeParam param2 in addParamAry ) {
						if( param2.m_monster.m_profMons.m_uniqId == profMonster.m_uniqId ) {
							calc2 --;
							calc --;
						}
					}
				}
				if( 0<calc || 0<calc2 ) {
					bMonsterLoading=true;
				}
			}
			// The warning text is reset here; the following phase's _dispInfo call shows it again.
			_visibleTelopWarning( false );
			_step( bMonsterLoading ? PHASE_MONSTER_LOADING : PHASE_SELECT_BASE );
		}
	}

	// ========================================
	// 合成通信~終了
	// ========================================
	void _stepSynthRecieve() {

		// Input and the grand menu stay off until the reply has arrived and resources are loaded.
		InputManager.getInstance().inputEnable( false );
		ProcessMain.getInstance().m_grandmenu.enable( false );

		_dispInfo( false );
		_baseMonsterParam.visibleInfo( false );
		_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
		_newsEnableController.enableNews( false );

		// Only the material unique ids are sent, together with the base id and the rates held on
		// the client; the reply reports whether those rates were still valid.
		ArrayList aMonsId = new ArrayList();
		ArrayList aSelectParam = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aSelectParam ) {
			aMonsId.Add(param.m_monster.m_profMons.m_uniqId);
		}
		
		Hashtable equipListDat = null;
		_bRequestSynthesizeComplete = false;
		NetMediator.getInstance().request(
			new NetTaskMonsterSynthesize(
				_cbSynthesize,
				_baseMonsterParam.m_monster.m_profMons.m_uniqId,
				aMonsId,
				_campainExpProb,
				_teamExpProb,
				_teamGreatSuccessAddProb,
				equipListDat
			)
		);
	}
	
	
	void _controlSynthRecieve(){
		// Both the reply flag and any pending resource loads must be done before the animation
		// starts.
		if( ResourceManager.getInstance().isLoaded() && _bRequestSynthesizeComplete ) {
			InputManager.getInstance().inputEnable( true );
			
			_step( PHASE_SYNTH_ANIME );
		}
	}
	
	void _cbSynthesize( NetResult res ) {
		/// 通信実行を知らせるフラグ
		_bRequestSynthesizeComplete = true;
		
		// Rates from the reply are copied into _addMonsterParam too, because it keeps its own
		// copies of these doubles.
		if( res.data[ "eventRatio" ] != null ) _campainExpProb = System.Math.Round( AScomp.toDouble( res.data[ "eventRatio" ] ), 3 );
		_addMonsterParam.m_campainExpProb = _campainExpProb;
		if( res.data[ "teamRatio" ] != null ) _teamExpProb = System.Math.Round( AScomp.toDouble( res.data[ "teamRatio" ] ), 3 );
		_addMonsterParam.m_teamExpProb = _teamExpProb;
		if( res.data[ "teamGreatSuccessProb"] != null ) _teamGreatSuccessAddProb = System.Math.Round( AScomp.toDouble( res.data["teamGreatSuccessProb"]), 3);
		_addMonsterParam.m_teamGreatSuccessAddProb = _teamGreatSuccessAddProb;
		if( res.data[ "endDate" ] != null ) {
			_campainLimitDate.setTime( AScomp.toInt( res.data[ "endDate" ] ) * 1000 );
		}
		
		// If either rate was no longer valid, this steps out of PHASE_SYNTH_RECIEVE inside the
		// callback, before its control can see the completion flag. It also returns before any
		// material is removed from the profile, so the selection stays intact.
		bool bInvalid = !AScomp.toBoolean( res.data[ "bEventRatioValid" ] ) || !AScomp.toBoolean( res.data[ "bTeamRatioValid" ] );
		if( bInvalid ) {
			InputManager.getInstance().inputEnable( true );
			_dispInfo( isMonsterSelected() );
			_step( PHASE_VALUE_CHANGED_END_WARNING );
			return;
		}
		
		_visibleTelopWarning( false );
		
		_baseMonsterParam.m_monster.m_bDispRank = false;
		_addMonsterParam.m_monster.m_bDispRank = false;
		
		ProfileMonster selectMonster = _baseMonsterParam.m_monster.m_profMons;
		_responseMonsStatus = res.data[ "monster" ] as Hashtable;
		_levelUpData = new ProfileMonsterLevelup();
		_levelUpData.setNetData( res.data[ "levelUpMonster" ] as Hashtable );
		
		// At 999 or more syntheses the level-up data reports no gain in synthesis count.
		if( 999 <= selectMonster.m_numSynthe ) {
			_levelUpData.ofsSynthe = 0;
		}
		
		// Materials leave the user profile as soon as the reply arrives. Their icons stay until
		// _stepExist.
		ArrayList aMater = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aMater ) {
			ProfileSystem.m_profileUser.removeMonster( param.m_monster.m_profMons.m_uniqId );
		}
		
		_bSuccess = AScomp.toBoolean( res.data[ "bGreatSuccess" ] );
	}

	void _stepSynthAnime() {
		
		// The skip button is registered only for the animation and exp phases; _removeSkipButton
		// takes it out again.
		ButtonManager.getInstance().addButton( _skipButton, 0 );
		_skipButton.visible(true);
		_skipButton.enable(true);
		MonsterSynthesizeParamBase baseParam = _baseMonsterParam;
		MonsterSynthesizeParamAdd addParam = _addMonsterParam;
		
		baseParam.setSynthExp( 0 );
		baseParam.visibleInfo( false );
		addParam.visibleAndUpdateInfo( false, _baseMonsterParam , false );
				
		baseParam.m_monster.m_bDispRank = false;
		baseParam.m_monster.m_bSelected = false;
		addParam.m_monster.m_bDispRank = false;
		ArrayList aParam = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aParam ) {
			param.m_monster.m_bDispRank = false;
			param.m_monster.m_bDispNameLv = false;
			param.m_monster.m_bSelected = false;
		}
		
		_bDispTitleTeamBalloon=true;
		
		_updateTeamBonusOnTitle( true );
		
		// The great-success flag from the reply picks the animation class; both are given the same
		// panels, skip button and level-up data.
		if( !_bSuccess ) {
			_attackAnime = new MonsterSynthesizeDirectNormal(_baseMc, baseParam, addParam, _skipButton, _levelUpData);
		} else {
			_attackAnime = new MonsterSynthesizeDirectSuper (_baseMc, baseParam, addParam, _skipButton, _levelUpData);
		}
		
		System.GC.Collect();
	}
	
	void _controlSynthAnime() {
		_attackAnime.control();
		// News display comes back as soon as the animation signals it, even before the animation
		// is over.
		if( _attackAnime.m_bDisplayNews ) {
			_newsEnableController.enableNews( true );
		}
		//	演出終わったら経験値開始
		if( _attackAnime.m_bMessageWait ) {
			ArrayList aParam = new ArrayList();
			ArrayList aAddParamAry = _addMonsterParam.selectSynthesizeParam( false );
			foreach( MonsterSynthesizeParam param in aAddParamAry ) {
				aParam.Add( param.m_monster.m_profMons );
			}
			ArrayList aNewMonster = new ArrayList();
			foreach( ProfileMonster profile in _aMonster ) {
				if( AScomp.indexOf( aParam , profile ) == -1 ) {
					aNewMonster.Add( profile );
				}
			}
			_aMonster = aNewMonster;
			
			_attackAnime.release();
			_skipButton.enable(false);
			_step( PHASE_ADD_EXP );
		}
	}


	#region 選択
	void _cbSelectBase( ButtonBase button, AsPoint pt ) {
		_openSelectList(true);
	}

	void _cbSelectAdd( ButtonBase button, AsPoint pt ) {
		_openSelectList(false);
	}

	/// <summary>
	/// The monster layer is hidden while the list is open; _controlSelectMonster shows it again on
	/// close.
	/// </summary>
	void _openSelectList( bool bSelectBase ) {
		_selectList.open( bSelectBase );
		_prioMonster.visible=false;
		_step( PHASE_SELECT_MONSTER );
	}
	
	/// <summary>
	/// Applies one enabled state to all five buttons; _enableSelectButton is what decides whether
	/// decide may be used.
	/// </summary>
	void _buttonEnable( bool bEnable ) {
		_menuInfoBtn.enable( bEnable );
		_backButton.enable(bEnable);
		_selectBaseButton.enable(bEnable);
		_selectAddButton.enable(bEnable);
		_decideButton.enable(bEnable);
	}

	// ================================================================================
	// THIS::
	// ================================================================================
	private void _zsortMonster() {
		// モンスター制御
		if( _addMonsterParam == null )	{
			return;
		}		
		ArrayList aMonster = _addMonsterParam.selectSynthesizeParam( false );
		ArrayList aTmp = new ArrayList();
		foreach( MonsterSynthesizeParam param in aMonster ) {
			if( param.m_monster.m_mcMons.parent == null || param.m_monster.m_mcMons.parent != _prioMonster ) {
				continue;
			}			
			aTmp.Add( new Hashtable{ { "y", param.m_monster.m_globalPos.y }, { "monster", param.m_monster } } );
		}
		AScomp.sort( aTmp, ( a,b )=> {
			return Sort.CheckNUMERIC( a, b, ( x ) =>( x as Hashtable )[ "y" ] ) > 0;
		});		
		int index = 0;
		foreach( Hashtable param in aTmp ) {
			MonsterSyntheIcon monster = param[ "monster" ] as MonsterSyntheIcon;
			monster.m_mcMons.parent.setChildIndex( monster.m_mcMons, index );
			index ++;
		}
		
		
		// When the base clip sits directly in bgTopMc.monsterMc, it is moved to index 0 so that it
		// draws beneath its siblings.
		if( _baseMonsterParam.m_monster != null && _baseMonsterParam.m_monster.m_mcMons != null && _baseMonsterParam.m_monster.m_mcMons.parent == _baseMc.getChildByTree( "bgTopMc.monsterMc" ) ) {
			_baseMonsterParam.m_monster.m_mcMons.parent.setChildIndex( _baseMonsterParam.m_monster.m_mcMons, 0 );
		}
	}
	
	void _cbSkip( ButtonBase button, AsPoint pt ) {
		// During the animation the materials are hidden and moved to x 2048 before skipping, and
		// the button is disabled so the skip happens only once. In the exp phase only the gauge
		// animation is skipped.
		if( _phase == PHASE_SYNTH_ANIME ) {
			if( _attackAnime != null ) {
				ArrayList aParam = _addMonsterParam.selectSynthesizeParam( false );
				foreach( MonsterSynthesizeParam param in aParam ) {
					param.m_monster.m_bVisible = false;
					param.m_monster.m_posX = 2048;
				}
				_skipButton.enable(false);
				_attackAnime.skip();
			}
		} else if( _phase == PHASE_ADD_EXP ) {
			_baseMonsterParam.skipAddExpAnim();
		}
	}
	
	void _removeSkipButton() {
		ButtonManager.getInstance().delButton( _skipButton, false );
		_skipButton.visible(false);
	}
	#endregion 選択

	// ========================================
	// メインゲージ増減
	// ========================================
	void _stepAddExp() {
		// News is shown again once the animation has ended.
		_newsEnableController.enableNews( true );	// アニメが終わったら表示する
		_endAction();
	}

	void _controlAddExp() {
	}
	
	void _endAction() {
		// The server's status replaces the base profile data, and the level-up deltas are attached
		// to the profile for the status window; the skip button is removed after the message phase
		// has begun.
		_baseMonsterParam.m_monster.m_profMons.setProfile( _responseMonsStatus );
		_responseMonsStatus = null;
		_nextPhase = PHASE_EXIST;
		_selectMonster = _baseMonsterParam.m_monster;
		_selectMonster.m_profMons.m_profLvup = _levelUpData;
		_step( PHASE_SUCCESS_MESSAGE );
		
		_removeSkipButton();
	}

	void _stepSuccessMessage() {
		string baseName = _baseMonsterParam.m_monster.m_profMons.m_nick;
		// The materials are still held by _addMonsterParam here (they are cleared in _stepExist),
		// so calcSize counts them and picks the message id for one or several materials.
		string addName	= _addMonsterParam.m_topMonster.m_profMons.m_nick;
		int id = (1 < _addMonsterParam.calcSize() ) ? 1416 : 403;
		string mes = Printf.printf( new object[]{ MessageManager.getInstance().getMessage( id ), baseName, addName } );
		_openCharacterWindow( mes , 2, _cbSyhthYesNoDecide, false );
	}
	
	void _controlSuccessMessage() {
		if( _charWnd.isClosed() ) {
			_step( PHASE_LEVELUP_INFO );
		}
	}

	void _stepLevelupInfo() {
		string mes = string.Empty;
		bool bAddReturn = false;
		
		_selectMonster = _baseMonsterParam.m_monster;
		// Skill slots gained equal the slots at the new rank minus the slots at the rank before
		// synthesis; for a rank that rose from 4 to 5 this is slots(5) minus slots(4).
		int syntheSkillSlotOfs = MonsterCommon.getNumSkillSlotByRank( _selectMonster.m_profMons.m_rank ) - MonsterCommon.getNumSkillSlotByRank( _selectMonster.m_profMons.m_rank - _levelUpData.ofsRank );
		
		if( 0 < syntheSkillSlotOfs ) {
			mes += MessageManager.getInstance().getMessage( 377 );
			bAddReturn=true;
		}
		
		if( 0 < _levelUpData.ofsMaxLevel ) {
			if(bAddReturn)mes += "\n";
			mes += Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 386 ), _levelUpData.ofsMaxLevel } );
		}
		
		// If there is nothing to announce, no window opens and _controlLevelupInfo finds the
		// success window already closed, so the status window opens on the next frame.
		if( mes != string.Empty ) {
			_openCharacterWindow( mes, 2, _cbCharWndDecide, false );
		}
	}
	
	void _controlLevelupInfo() {
		if( _charWnd.isClosed() ) {
			_startStatus( _selectMonster, PHASE_EXIST );
		}
	}
	
	void _stepSyntheEnd() {
		// The select list is refreshed from the user's monster list, which no longer holds the
		// consumed materials.
		_updateAddMonsterNum();
		_selectList.resetAddMonster();
		_selectList.resetSelect();
		_selectList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
		_selectList.updateMonsterNum();
		_baseMonsterParam.visibleGauge( false );
		_baseMonsterParam.updateGauge( true );

		ProcessMain.getInstance().m_grandmenu.enable( true );
		// Lets the paused animation finish; _controlSyntheEnd keeps driving it until it ends.
		_attackAnime.messageWaitFinish();
	}
	
	void _controlSyntheEnd() {
		_attackAnime.control();
		if( _attackAnime.m_bEnd ) {
			_step( PHASE_NEW_TITLE );
		}
	}

	protected void _stepNewTitle(){
		ProcessMain.getInstance().m_grandmenu.enable( false );
		PlayerProfileManager.getInstance().openNewTitle( this );
	}
	
	protected void _controlNewTitle(){
		if( PlayerProfileManager.getInstance().newTitleEnd() )
		{
			ProcessMain.getInstance().m_grandmenu.enable( true );
			_step(PHASE_CHECK_RETRY);
		}
	}

	protected void _stepCheckRetry() {
		MonsterSyntheIcon selectMonster = _baseMonsterParam.m_monster;
		// A base still below its level cap stays selected for another round; otherwise the warning
		// is shown and the base is cleared.
		if( selectMonster != null && selectMonster.m_profMons.m_level < selectMonster.m_profMons.m_levelMax ) {
			_step( PHASE_SELECT_BASE );
		} else {
			_step( PHASE_RETRY_WARNING );
		}
	}
	
	protected void _controlCheckRetry() {}

	protected void _stepRetryWarning() {
		_enableSelectButton(false);
		
		string message = Printf.printf( new object[]{ MessageManager.getInstance().getMessage( 398 ), _baseMonsterParam.m_monster.m_profMons.m_nick } ); 
		// With bWait set, the message gets "<end>" appended, and closing the window leads
		// _controlRetryWarning to walk all monsters off.
		_openCharacterWindow( message, 0, delegate( CharaWnd charWnd ) {
			_charWnd.close(null);
		} , true );
	}
	
	protected void _controlRetryWarning() {
		if( _charWnd.isClosed() ) {
			_resetSelectMonster(PHASE_SELECT_BASE);
		}
	}

	
	void _stepExist() {
		ArrayList aParam = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aParam ) {
			// Equipment of consumed materials is queued for the removal window run by
			// PHASE_EQUIP_REMOVE.
			if( param.m_monster.m_profMons.m_equipUniqueId > 0 ) {
				_aEquipRemoveId.Add( param.m_monster.m_profMons.m_equipUniqueId );
			}
			
			MonsterSyntheIcon monster = param.m_monster;
			int index = _addMonsterParam.indexOf( monster );
			if( index != -1 ) {
				_addMonsterParam.removeMonster( index );
				
				// The material panel is hidden once its last monster is gone.
				if( _addMonsterParam.calcSize() <= 0 ) {
					_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
				}
			}
			
			_removeMonster( monster );
		}

		_nextPhase=PHASE_SELECT_BASE;
		_step( PHASE_EQUIP_REMOVE );
	}

	void _controlExist() {}
	
	void _stepEndScript() {
		// End trigger 501 has no callback. If a script starts, _exitEventScript later restores
		// PHASE_END_SCRIPT, whose control then moves to PHASE_OUT; otherwise PHASE_OUT follows on
		// the next frame.
		if( EventScriptManager.getInstance().checkStart( null, 501, (uint eventId, ArrayList aParam) => true, null ) )
		{
			_step( PHASE_EVENT_SCRIPT );
		}
	}
	
	void _controlEndScript() {
		_step( PHASE_OUT );
	}
	
	void _stepOut() {
		ProcessMain.getInstance().m_grandmenu.enable( false );
		
		// The wipe is centred on the back button: its global origin plus half its size, so a
		// button at (100, 40) sized 80 by 30 gives (140, 55).
		AsPoint backBtnPos = new AsPoint( _backButton.getMc().localToGlobal( new Vector2() ) );
		backBtnPos.x += _backButton.getMc().width/2;
		backBtnPos.y += _backButton.getMc().height/2;
		ProcessMain.getInstance().wipeOut( Config.DEFAULT_WIPE_FRAME, backBtnPos );
		AsSoundManager.getInstance().fadeOutBgm( 21, false );
	}
	

	void _controlOut() {
		// Reaching PHASE_EXIT makes control return false.
		if( ProcessMain.getInstance().isWipeStop() ) {
			_step( PHASE_EXIT );
		}
	}

	void _stepStatus() {
		// The current button set is pushed so the status window has its own; _cbStatusExit pops it
		// back.
		ButtonManager.getInstance().push();
		
		_statusWindow = new MonsterStatusWindow( this );
		_statusWindow.open( _statusMonster.m_profMons, false, true, false, false, null, _bNameChange, false, true );
		
		_statusWindow.addEventListener( "APPEVENT_WND_END_CLOSE", _cbStatusExit );
		AsSoundManager.getInstance().resumeBgm( 9, 0, false );
	}

	void _controlStatus() {
		_statusWindow.control();
	}

	MonsterIconProf _statusMonster	= null;

	void _startStatus( MonsterIconProf monster, int nextPhase ) {
		_statusMonster = monster;
		_nextPhase = nextPhase;
		_step( PHASE_STATUS );
	}

	/// <summary>
	/// Level-up data of every monster is cleared after the window, so it is shown only once. A name
	/// change refreshes the labels before moving on to _nextPhase.
	/// </summary>
	void _cbStatusExit( CEvent cevent ) {
		ButtonManager.getInstance().pop();
		_statusMonster = null;
		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();
		if( _bNameChange ) {
			foreach( MonsterSyntheIcon monster in _aMonster ) {
				monster.updateNameLvRank();
			}
		}
		_bNameChange = false;
		_statusWindow.release();
		_statusWindow = null;
		if( _checkLockMonster() ) {
		} else {
			_step( _nextPhase );
		}
	}
	
	bool _checkLockMonster() {
		return false;
	}
	
	/// <summary>
	/// Reconciles the select window's picks with the icons already on screen. An unchanged base is
	/// kept, while a removed or changed base is released and a changed one is queued for loading.
	/// All material icons are taken out of the panel first and then either re-added when still
	/// selected or released.
	/// </summary>
	void _stepMonsterLoading() {
		_buttonEnable(false);
		_aFallMonster = new ArrayList();

		_loadBaseMonster = null;
		_aLoadAddMonster = new ArrayList();
		_aSwfName = new ArrayList();
		
		MonsterSyntheIcon removeMonster = null;
		MonsterSyntheIcon baseMonster = _baseMonsterParam.m_monster;
		ProfileMonster selectBaseMonster = _selectList.m_baseMonster;
		if( selectBaseMonster == null ) {
			removeMonster = baseMonster;
			
			_baseMonsterParam.visibleInfo(false);
		} else if( baseMonster == null || baseMonster.m_profMons.m_uniqId != selectBaseMonster.m_uniqId ) {
			removeMonster = baseMonster;
			
			_aSwfName.Add( "Monster/" + selectBaseMonster.m_profSpecies.m_swfName );
			_loadBaseMonster = selectBaseMonster;
		}
		
		if( removeMonster != null ) {
			_removeMonster( removeMonster );
			_baseMonsterParam.setMonster( null );
			removeMonster = null;
		}

		bool bLoad = false;

		ArrayList addMonsterAry = _selectList.m_aAddMonster;
		ArrayList aMonster = new ArrayList();
		ArrayList aDeleteMonster = new ArrayList();
		ArrayList aTmpMonster = new ArrayList();
		
		ArrayList aOrgAddAry = _addMonsterParam.selectSynthesizeParam( false );
		foreach( MonsterSynthesizeParam param in aOrgAddAry ) {
			MonsterSyntheIcon monster = param.m_monster;
			
			int index = _addMonsterParam.indexOf( monster );
			if( index != -1 ) {
				_addMonsterParam.removeMonster( index );
				if( _addMonsterParam.calcSize() <= 0 ) {
					_addMonsterParam.visibleAndUpdateInfo( false, _baseMonsterParam, false );
				}
			}
			
			aMonster.Add( monster );
			aTmpMonster.Add( monster );
		}
		
		foreach( ProfileMonster profile in addMonsterAry ) {
			MonsterSyntheIcon selectMonster = null;
			foreach( MonsterSyntheIcon monster in aMonster ) {
				if( profile.m_uniqId == monster.m_profMons.m_uniqId ) {
					selectMonster = monster;
					aTmpMonster.Remove( monster );
					break;
				}
			}
			
			// Profiles with no existing icon are queued for loading, and their swf path is added
			// for _controlMonsterLoading.
			if( selectMonster == null ) {
				bLoad = true;
				_aLoadAddMonster.Add( profile );
				_aSwfName.Add( "Monster/" + profile.m_profSpecies.m_swfName );
			} else {
				_addMonsterParam.setMonster( selectMonster );
				aDeleteMonster.Add( selectMonster );
			}
		}

		foreach(MonsterSyntheIcon monster in aTmpMonster ) {
			bLoad = true;
			_removeMonster( monster );
		}
		
		// If anything was loaded or removed, the kept materials are laid out again in slots 0..n-1
		// and hidden so they fall with the new ones. With A, B and C on screen and A and D picked,
		// A goes to slot 0, B and C are released, and D later takes slot 1.
		if( bLoad ) {
			for( int i=0; i<aDeleteMonster.Count; ++i ) {
				MonsterSyntheIcon monster = aDeleteMonster[ i ] as MonsterSyntheIcon;
				AsPoint pos = SYNTH_ADD_MONS_POS[ i ] as AsPoint;
				// The slot position is the addCircleMc origin converted through global space into
				// bgTopMc coordinates, plus the slot offset.
				AsPoint monsterPos = new AsPoint( _baseMc.getChildByName( "bgTopMc" ).globalToLocal( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).localToGlobal( new AsPoint().v ) ) );
				monsterPos.x += pos.x;
				monsterPos.y += pos.y;
				monster.m_pos = monsterPos;	// 座標確定後落下
				monster.m_bVisible = false;
				_aFallMonster.Add( monster );
			}
		}
	}
	
	void _controlMonsterLoading() {
		// The queued swfs are requested once, on the first frame, and the list is dropped so the
		// request is not repeated.
		if( _aSwfName != null && 0 < _aSwfName.Count ) {
			ResourceManager.getInstance().loadArray( _aSwfName );
			_aSwfName = null;
		}

		// Icons are built only after the loads finish and the select window has fully closed.
		if( ResourceManager.getInstance().isLoaded() && _selectList.m_bClosed ) {
			if( _loadBaseMonster != null ) {
				MonsterSyntheIcon icon = _addMonster( _loadBaseMonster );
				icon.m_pos = icon.globalToLayer( new AsPoint( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).localToGlobal( new AsPoint().v ) ) );
				_baseMonsterParam.setMonster( icon );
				_aFallMonster.Add( icon );
				_loadBaseMonster = null;
			}
			
			// New materials take the slots after the re-added ones, continuing the numbering begun
			// in _stepMonsterLoading.
			int addParamSize = _addMonsterParam.selectSynthesizeParam( false ).Count; 
			foreach( ProfileMonster profile in _aLoadAddMonster ) {
				MonsterSyntheIcon icon = _addMonster( profile );
				_addMonsterParam.setMonster( icon );
				AsPoint pos = SYNTH_ADD_MONS_POS[ addParamSize ] as AsPoint;
				AsPoint monsterPos = new AsPoint( _baseMc.getChildByName( "bgTopMc" ).globalToLocal( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).localToGlobal( new AsPoint().v ) ) );
				monsterPos.x += pos.x;
				monsterPos.y += pos.y;
				icon.m_pos = monsterPos;
				_aFallMonster.Add( icon );
				addParamSize ++;
			}
			_aLoadAddMonster = null;
			_dispInfo( true );
			// Buttons stay off until the landing is complete.
			_buttonEnable( false );
			_updateAddMonsterNum();
			_step( PHASE_LANDING );
		}
	}
	
	void _stepLanding() {
		int count = 0;
		// Falls are staggered: the first starts at 0, the next at _FALL_INTERVAL, then at twice
		// that, and so on. With an empty list, _controlLanding returns to base selection on the
		// next frame.
		foreach( MonsterSyntheIcon monster in _aFallMonster ) {
			monster.m_bVisible = true;
			monster.setFall( count );
			count += _FALL_INTERVAL;
		}
	}
	
	void _controlLanding() {
		// Input comes back only when no monster is still falling.
		bool bFall = true;
		foreach( MonsterSyntheIcon monster in _aFallMonster ) {
			if( monster.m_bFall ) {
				bFall=false;
				break;
			}
		}
		
		if( bFall ) {
			_buttonEnable( true );
			_step( PHASE_SELECT_BASE );
		}
	}
	
	void _stepEquipRemove() {
		// Without equipment to remove the flow goes straight to PHASE_SYNTH_END; otherwise the
		// list window is ticked in control() and polled here.
		if( _aEquipRemoveId.Count == 0 ) {
			_step( PHASE_SYNTH_END );
			return;
		}
		_equipRemoveList = new EquipRemoveList( this, _aEquipRemoveId.ToArray() );
	}
	
	void _controlEquipRemove() {
		if( _equipRemoveList != null && _equipRemoveList.m_bEnd ){
			_equipRemoveList.release();
			_equipRemoveList = null;
			_aEquipRemoveId.Clear();
			_step( PHASE_SYNTH_END );
		}
	}
	
	void _stepEventScript() {
	}
	
	void _controlEventScript() {
		if( EventScriptManager.getInstance().isShutdown() ) {
			_exitEventScript();
		}
	}
	
	void _exitEventScript() {
		// The previous phase is set directly, not through _step, so its entry handler is not run
		// again.
		_phase = _prevPhase;
	}
	
	#endregion 読み込み形成
	
	protected override void _initEvent() {
		base._initEvent();
		// External command 322 is registered with a callback returning null, and _releaseEvent
		// unregisters it.
		EventScriptManager.getInstance().registerExternalCommandCallBack( 322, _cbReturnAreaMap );
	}

	protected override void _releaseEvent() {
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( 322 );
		base._releaseEvent();
	}
	
	EventScriptReturnObject _cbReturnAreaMap( System.Collections.ArrayList aParam ) {
		return null;
	}

	private int _nextProcessId = 0;
	/// <summary>
	/// Set by _exitOut to the process that opened this screen.
	/// </summary>
	public override int m_nextProcessId { get { return _nextProcessId; } }
	
	void _setup() {
		_prioMonster = new pumpkin.display.Sprite();
		_prioUI = new pumpkin.display.Sprite();
		_prioMes = new pumpkin.display.Sprite();
		
		_baseMc = ResourceManager.getInstance().createResource( "SynthesizeMc", getRegistFileNameArray()[0] as string );
		_titleBarMc = ResourceManager.getInstance().createResource( "titlebarMc", getRegistFileNameArray()[0] as string );
		_titlebackBtn = _titleBarMc.getChildByName( "backBtn" ) as MovieClip;
		
		// Children added later draw on top, giving the order: screen, title bar, message layer, UI
		// layer.
		addChild( _baseMc );
		addChild( _titleBarMc );
		addChild( _prioMes );
		addChild( _prioUI );
		
		(_baseMc.getChildByTree( "bgTopMc.monsterMc" ) as MovieClip).addChild( _prioMonster );
		
		// The telop's authored x is recorded before any scrolling moves it, and the mask keeps the
		// scrolling text inside the monster area.
		_telopWarningOrgPos = _baseMc.getChildByName( "baybayTextMc" ).x;
		MovieClip telopMc = _baseMc.getChildByName( "baybayTextMc" ) as MovieClip;
		MovieClip telopMaskMc = _baseMc.getChildByName( "maskMonster" ) as MovieClip;
		
		telopMc.setMask( telopMaskMc );
		
		ProcessMain.getInstance().openStatusBar( _titleBarMc );


		
		// タイトル
		TextControl.setText( _titleBarMc.getChildByTree( "titleMc.textDt" ), "気合伝授", false, true );
		TextControl.setIdText( _titlebackBtn.getChildByTree( "textMc.textDt" ), 3 );
		
		
		
		// ボタン
		_selectBaseButton = new ButtonBase( _baseMc.getChildByName( "setABtn" ), _cbSelectBase );
		ButtonManager.getInstance().addButton(_selectBaseButton, 0);
		_selectAddButton = new ButtonBase(_baseMc.getChildByName("setBBtn"), _cbSelectAdd );
		ButtonManager.getInstance().addButton(_selectAddButton, 0);
		// Decide and skip are created hidden and unregistered; _enableSelectButton and
		// _stepSynthAnime register them when needed.
		_decideButton = new ButtonBase( _baseMc.getChildByName( "fixBtn" ), _cbDecideGo );
		_decideButton.visible(false);
		_skipButton = new ButtonBase(_baseMc.getChildByName( "cancelBtn" ), _cbSkip );
		TextControl.setIdText( _baseMc.getChildByTree( "cancelBtn.textMc.textDt" ), 7 );
		_skipButton.visible(false);

		_backButton = new ButtonBase( _titlebackBtn, _cbBack );
		ButtonManager.getInstance().addButton( _backButton, 0 );
		
		
		
		_menuMc = ResourceManager.getInstance().createResource( "menuMc", getRegistFileNameArray()[0] as string );
		
		(_baseMc.getChildByName( "menuMc" ) as MovieClip).addChild( _menuMc );
		
		_menuInfoBtn = new ButtonBase( _menuMc.getChildByTree( "menuWindowMc.explanationBtn" ), _cbMenuInfo );
		_menuInfoBtn.enable( false );
		TextControl.setIdText( _menuInfoBtn.getMc().getChildByTree( "textMc.textDt" ), 562 );
		ButtonManager.getInstance().addButton( _menuInfoBtn, 0 );
		
		// The Android back key is bound to the title bar back button.
		_backkey = new AndroidBackKey(this, 0); 
		_backkey.addBackKeyButton(_backButton);

		_charWnd = new CharaWnd( 0, 745, null );
		_charWnd.setParentAndPos( _prioMes, new AsPoint() );
		
		
		_createMonster();

		_baseMonsterParam = new MonsterSynthesizeParamBase( _baseMc.getChildByName( "baseMonsterMc" ) as MovieClip, _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ) as MovieClip, _baseMc.getChildByName( "expWindow1Mc" ) as MovieClip, _skipButton );
		TextControl.setIdText( _baseMc.getChildByTree( "expWindow1Mc.nextExpTagMc.textDt" ), 399 );
		MovieClip expBalloonMc = _baseMc.getChildByName( "expBalloonMc" ) as MovieClip;
		TextControl.setIdText( expBalloonMc.getChildByTree( "addExpMc.textDt" ), 400 );
		
		
		
		ZnUtils.StopLabel( expBalloonMc.getChildByName( "teamSkill1Mc" ), "bigSuccess" );
		TextControl.setIdText( expBalloonMc.getChildByTree( "teamSkill1Mc.textMc.textDt" ), 420 );
		
		
		// Re-adding the balloon to _baseMc puts it above the other children.
		_baseMc.addChild( expBalloonMc );
		expBalloonMc.visible=false;
		
		_setupTeamOnTitle( _titleBarMc );
		
		_addMonsterParam = new MonsterSynthesizeParamAdd( _baseMc.getChildByName( "addMonsterMc" ) as MovieClip, _baseMc.getChildByTree( "bgTopMc.addCircleMc" ) as MovieClip, expBalloonMc, _baseMc.getChildByName( "metalBonusMc" ) as MovieClip, _profileMetalBonus );
		// The rates are doubles, so these are copies; later changes must be copied again, as
		// _cbSynthesize does for the campaign and team rates.
		_addMonsterParam.m_expProb = _expProb;
		_addMonsterParam.m_sameBonusProb = _sameBonusProb;
		_addMonsterParam.m_campainExpProb = _campainExpProb;
		_addMonsterParam.m_teamExpProb = _teamExpProb;
		_addMonsterParam.m_teamGreatSuccessAddProb=_teamGreatSuccessAddProb;
		
		// The select window lives under the title bar's "monsListNull" clip and starts disabled
		// with the full monster list loaded.
		_selectList = new MonsterSynthesizeSelectWindow( _titleBarMc.getChildByName( "monsListNull" ) as DisplayObjectContainer, 0 );
		_selectList.setMonsterList( ProfileSystem.m_profileUser.m_aMonsterList, true );
		_selectList.updateMonsterNum();
		_selectList.enable( false );
		
		_telopMessageId = 364;
		_updateAddMonsterNum();
		_setAddMonsterNumMax();
		_dispInfo( false );
		_buttonEnable( false );
	}
	
	
	void _setupTeamOnTitle( MovieClip titleBarMc ){
		// The right balloon is used alone, while the left one appears only when both bonuses
		// apply.
		_titleTeamRightMc = titleBarMc.getChildByTree( "teamSkill1Mc" ) as MovieClip;
		_titleTeamRightMc.visible = false;
		
		_titleTeamLeftMc = titleBarMc.getChildByTree( "teamSkill2Mc" ) as MovieClip;
		_titleTeamLeftMc.visible = false;
	}
	
	
	void _createMonster() {
		// ArrayList.Clone is shallow: the profiles are shared, but removing entries from the user
		// list later does not change _aMonster.
		_aMonster = ProfileSystem.m_profileUser.m_aMonsterList.Clone() as ArrayList;
	}

	protected MonsterSyntheIcon _addMonster(ProfileMonster profile ) {
		MonsterSyntheIcon icon = new MonsterSyntheIcon( profile );
		icon.setParent( _prioMonster );
		icon.setMotion( "stay", false );
		icon.m_landingMotion = "stay";
		icon.m_bExtraTitleIcon = true;
		icon.m_bEnableLockIcon = false;
		icon.m_bExtraTitleIcon = false;
		float scale = 1;
		Rectangle rect = icon.m_collisionGlobalRect;
		
		// The shorter side of the collision rectangle is capped at LIMIT_MONS_SIZE: 200 by 150
		// gives a scale of 120 / 150 = 0.8, and 100 by 300 keeps 1 because the width is within the
		// cap.
		if( rect.width > rect.height ) {
			if( rect.height > LIMIT_MONS_SIZE ) {
				scale = LIMIT_MONS_SIZE / rect.height;
			}
		} else {
			if( rect.width > LIMIT_MONS_SIZE ) {
				scale = LIMIT_MONS_SIZE / rect.width;
			}
		}
		icon.m_baseScale = scale;
		_aMonsterIcon.Add( icon );
		return icon;
	}
	
	protected void _removeMonster( MonsterSyntheIcon icon ) {
		// The species swf is unloaded together with each released icon.
		string swf = "Monster/" + icon.m_profMons.m_profSpecies.m_swfName;
		icon.release();
		ResourceManager.getInstance().unload( swf );
		_aMonsterIcon.Remove( icon );
	}
	
	
	void _exitOut(int processId) {
		ProfileSystem.m_profileUser.clearAllMonsterProfLvup();
		_backButton.enable( false );
		_dispInfo( false );
		_enableSelectButton( false );
		if( _menuInfoBtn != null )_menuInfoBtn.enable( false );
		// The target process id is stored before the end script phase, so it is ready once control
		// returns false.
		_nextProcessId = processId;
		_step( PHASE_END_SCRIPT );
	}

	// ================================================================================
	// コールバック
	// ================================================================================

	void _openCharacterWindowId( int mesId, int btnType, ZnCallback.CharWndCallback _cbFunc, bool bWait=false ){
		_openCharacterWindow( MessageManager.getInstance().getMessage( mesId ), btnType, _cbFunc, bWait );
	}
	
	void _openCharacterWindow( string mes, int btnType, ZnCallback.CharWndCallback _cbFunc, bool bWait = false ) {
		_charWnd.changeCharacter( 42 );
		_charWnd.changeWindow( 0 );
		// Every dialog uses the same character, window style and position in the message layer.
		AsPoint pos = new AsPoint( AScomp.toFloat( CharaWnd.LARGE_R_CENTER_W ), AScomp.toFloat( 568 ) );
		
		_charWnd.setParentAndPos( _prioMes, pos );
		if( bWait )mes+="<end>";
		// The message is split on "@\n" before it is passed to the window.
		_charWnd.setMessage( AScomp.split( mes, "@\n" ), btnType, _cbFunc, bWait );
	}
	
	
	
	void _dispInfo( bool bDisp ) {
		MonsterIconProf selectMonster = _baseMonsterParam.m_monster;
		// Total exp the current materials give the base; the base gauge target is its current exp
		// plus that total when shown, so 1200 plus 300 gives 1500, and 0 when hidden.
		int addToatl = _addMonsterParam.calcSynthExpTotal( _baseMonsterParam );
		
		_addMonsterParam.setSynthExp( addToatl );
		
		_baseMonsterParam.setSynthExp( 0 );
		if( bDisp && selectMonster != null ) {
			int nowExp = selectMonster.m_profMons.m_nowExp;
			int addExp = nowExp + addToatl;
			_baseMonsterParam.setSynthExp( addExp );
		}

		_visibleTelopWarning( bDisp );
		
		
		_baseMonsterParam.updateGauge( false );

		string mes = (selectMonster == null) ? MessageManager.getInstance().getMessage( 413 ) : MessageManager.getInstance().getMessage( 414 );
		TextControl.setText( _baseMc.getChildByTree( "setABtn.textMc.textDt" ), mes );
		(_baseMc.getChildByName( "bgMessAMc" ) ).visible = bDisp;
		_selectBaseButton.enable( bDisp );
		_selectBaseButton.visible( bDisp );
		
		// The material button label depends on whether the material total exp is zero, not on the
		// material count.
		string msg = ( addToatl == 0 ) ? MessageManager.getInstance().getMessage( 413 ) : MessageManager.getInstance().getMessage( 414 );
		TextControl.setText( _baseMc.getChildByTree( "setBBtn.textMc.textDt" ), msg );
		_baseMc.getChildByName( "bgMessBMc" ).visible = bDisp;
		_selectAddButton.enable( bDisp );
		_selectAddButton.visible( bDisp );
		
		_updateTeamBonusOnTitle( bDisp );
	}
	
	void _visibleTelopWarning( bool bVisible ) {
		// Acts only on a change of state. Showing the text starts the counter at TELOP_TIME +
		// TELOP_WAIT with alpha 0 at the resting position.
		if( _bTelopWarning != bVisible ) {
			_baseMc.getChildByName( "baybayTextMc" ).visible = bVisible;
			_bTelopWarning = bVisible;
			_telopWarningPos = _telopWarningOrgPos - 650;
			_telopCount = 0;
			_updateTelopText();
			if( bVisible ) {
				_telopCount = TELOP_TIME + TELOP_WAIT;
				_telopAlpha = 0;
				_baseMc.getChildByName( "baybayTextMc" ).alpha = 0;
				_baseMc.getChildByName( "baybayTextMc" ).x = _telopWarningPos;
			}
		}
	}
	
	void _controlTelopWarning() {
		if( _bTelopWarning ) {
			// The fade takes 25 frames: alpha is n/10 capped at 1, so the text is fully shown
			// after 10 frames and holds for 15 more before scrolling.
			if( _telopAlpha < 25 ) {
				_telopAlpha ++;
				_baseMc.getChildByName( "baybayTextMc" ).alpha = Mathf.Min( 1, _telopAlpha/10f );
				return;
			}
			
			_telopCount ++;
			
			// Above 450 the text slides from rest towards rest - 1000 over the range 450 to 900.
			// Past 750, two thirds into that range, the text is refreshed and the counter
			// restarts. Below 450 the text moves from its authored x to rest over the first
			// TELOP_TIME frames.
			if( TELOP_TIME + TELOP_WAIT < _telopCount ) {
				_baseMc.getChildByName( "baybayTextMc" ).x = Interpolate.GetF( TELOP_TIME + TELOP_WAIT, ( TELOP_TIME + TELOP_WAIT ) * 2, _telopWarningPos, _telopWarningPos - 1000, 0, _telopCount );
				if( TELOP_TIME + TELOP_WAIT + TELOP_TIME < _telopCount ) {
					_updateTelopText();
					_telopCount=0;
				}
			} else {
				_baseMc.getChildByName( "baybayTextMc" ).x = Interpolate.GetF( 0, TELOP_TIME, _telopWarningOrgPos, _telopWarningPos, 0, _telopCount );
			}
		}
	}

	int _telopMessageId = 364;
	bool bSkilTelop = false;
	void _updateTelopText() {
		// Message 364 is used without a base, 365 with a base only, and 366 with a base and
		// materials.
		if( _baseMonsterParam.m_monster != null ) {
			_telopMessageId = 365;
			if( 0<_addMonsterParam.calcSize() ) {
				_telopMessageId = 366;
			}
		} else {
			_telopMessageId = 364;
		}
		string mes = MessageManager.getInstance().getMessage( _telopMessageId );
		TextControl.setText( _baseMc.getChildByTree( "baybayTextMc.textDt" ), mes );
		
		bSkilTelop = !bSkilTelop;
	}

	void _stepValueChangedEndWarning() {
		// The server has already reported the end, so news display comes back here.
		_newsEnableController.enableNews( true );	// 終了を報告しているからしゃーなし
		_decideButton.visible(false);
		string mes = MessageManager.getInstance().getMessage( 389 );
		_openCharacterWindow( mes, 2, _cbCampainEndWarning, false );
	}
	
	void _controlValueChangedEndWarning() {
		// Closing the warning returns to base selection with the refreshed rates.
		if( _charWnd.isClosed() ) {
			_step( PHASE_SELECT_BASE );
		}
	}

	void _cbCampainEndWarning( CharaWnd charWnd ) {
		charWnd.close(null);
	}
	
	/// <summary>
	/// 合成数更新
	/// </summary>
	void _updateAddMonsterNum() {
		int count = _addMonsterParam.calcSize();
		MovieClip mc = _titleBarMc.getChildByTree( "monsNumMc.numNawMc" ) as MovieClip;
		
		// The label is "off" for zero, "max" from 10 upward and "add" otherwise, and the count is
		// then written into it.
		if( count == 0 ) {
			ZnUtils.StopLabel( mc, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_OFF );
		} else if( 10 <= count ) {
			ZnUtils.StopLabel( mc, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_MAX );
		} else {
			ZnUtils.StopLabel( mc, MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_ADD );
		}
		MonsterSynthesizeSelectWindow.setMonsterNum( mc, count );
	}
	
	/// <summary>
	/// 最大数設定
	/// </summary>
	protected void _setAddMonsterNumMax() {
		// Shows 10 as the limit, the same number as the slots in SYNTH_ADD_MONS_POS.
		MonsterSynthesizeSelectWindow.setMonsterNum( _titleBarMc.getChildByTree( "monsNumMc.numMaxMc" ) as MovieClip, 10 );
	}
	
	private void _visibleAddMonsterNum( bool bVisible ) {
		_titleBarMc.getChildByName( "monsNumMc" ).visible = bVisible;
	}
	
	/// <summary>
	/// _updateTeamBonusOnTitle.
	/// </summary>
	/// <param name="bDisp">是</param>
	void _updateTeamBonusOnTitle( bool bDisp ){
		if( !bDisp || !_bDispTitleTeamBalloon ){
			_titleTeamLeftMc.visible=false;
			_titleTeamRightMc.visible=false;
			return;
		}
		
		// The small margins make a rate of exactly 1 for exp, or 0 for great success, count as no
		// bonus.
		bool bExpUp = 1.0001 < _teamExpProb;
		bool bSuccess = 0.0001 < _teamGreatSuccessAddProb;
		
		if( bExpUp && bSuccess ){
			_setTextVisibleTrueTeamExp( _titleTeamLeftMc, _teamExpProb );
			_setTextVisibleTrueTeamSuccess( _titleTeamRightMc );
		} else if( bExpUp ){
			_titleTeamLeftMc.visible=false;
			_setTextVisibleTrueTeamExp( _titleTeamRightMc, _teamExpProb );
		} else if( bSuccess ){
			_titleTeamLeftMc.visible=false;
			_setTextVisibleTrueTeamSuccess( _titleTeamRightMc );
		} else {
			_titleTeamLeftMc.visible=false;
			_titleTeamRightMc.visible=false;
		}
	}
	/// <summary>
	/// _setTextVisibleTrueTeamExp
	/// </summary>
	void _setTextVisibleTrueTeamExp( MovieClip targetMc, double expProb ){
		ZnUtils.StopLabel( targetMc ,"expUp" );
		string mes = MessageManager.getInstance().getMessage( 419 ); 
		// The factor is shown as its excess: 1.15 becomes 0.15 and is formatted by "0.#%" as
		// "15%", and 1.125 as "12.5%".
		double teamExp = expProb-1;
		
		mes = mes.Replace( "/percentage/" ,teamExp.ToString( "0.#%" ) );
		TextControl.setText( targetMc.getChildByTree( "textMc.textDt" ), mes );
		targetMc.visible=true;
		
	}
	/// <summary>
	/// _setTextVisibleTrueTeamSuccess
	/// </summary>
	/// <param name="targetMc">Target mc.</param>
	void _setTextVisibleTrueTeamSuccess( MovieClip targetMc ){
		ZnUtils.StopLabel( targetMc ,"bigSuccess" );
		
		TextControl.setIdText( targetMc.getChildByTree( "textMc.textDt" ), 420 );
		targetMc.visible=true;
	}
	
	
	
	/// <summary>
	/// 合成対象が選ばれているか
	/// </summary>
	public bool isMonsterSelected() {
		// Both a base and at least one material are needed; _enableSelectButton uses this to gate
		// the decide button.
		return _baseMonsterParam.m_monster != null && 0 < _addMonsterParam.selectSynthesizeParam( false ).Count;
	}
	
	int _calcAliveCarriagePartyNum() {
		ArrayList aMonster = new ArrayList();
		aMonster.AddRange( ProfileSystem.m_profileUser.getPartyMonsterAry() );
		int num = 0;
		// Counts the party members that have m_bCarriageParty set and are not dead; three such
		// members with one dead gives 2.
		foreach( ProfileMonster profile in aMonster ) {
			if( profile.m_bCarriageParty ) num ++;
			if( profile.m_bCarriageParty && profile.m_bDead ) num --;
		}
		return num;
	}

	// 拡張来た
	void _cbExtend( CEvent cevent ) {
		// Refreshes the select window's count display when the event arrives.
		_selectList.updateMonsterNum();
	}

	// Escキーで戻る
	protected bool _cbCancel() {
		// Works only where the back button applies, and only when it is enabled. Disabling it
		// first keeps a repeated key press from starting the exit twice, and true reports that the
		// key was handled.
		if( _phase == PHASE_SELECT_BASE || _phase == PHASE_SELECT_MONSTER || _phase == PHASE_MENU ){
			if( _backButton.isEnable()  ){
				_backButton.enable(false);
				_cbBack(null, null);
				return true;
			}
		}
		return false;
		
	}
}
