/*
 * Runs one scout sequence as a phase state machine. It fetches up to two candidate monsters from
 * the server, loads their art and sounds, and animates them in. The player then picks one and
 * feeds it food from the inventory, after which the used food is sent to the server and a success
 * or failure result plays before the sequence ends. _step switches _phase and runs that phase's
 * entry method once; control runs the matching per-phase method and then ticks the monsters, food
 * stock, windows and team skill icons. Event scripts can park the flow in PHASE_EVENT_SCRIPT and
 * steer it through four registered script commands; callers poll m_bEnd and must call release
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using UnityEngine;
using pumpkin.geom;

public class ScoutMain{
	/// <summary>
	/// Phase ids are only compared for equality by _step and control, so gaps in the numbering mean
	/// nothing. Each value must stay distinct, because _step ignores a request for the phase it is
	/// already in.
	/// </summary>
	protected const int PHASE_NONE = 0;
	protected const int PHASE_RECIEVE = 1;
	protected const int PHASE_LOADING = 2;
	
	protected const int PHASE_SCOUT_INIT = 5;
	protected const int PHASE_APPEAR_MONS = 6;
	protected const int PHASE_TELOP = 7;
	protected const int PHASE_PRE_SELECT = 8;
	protected const int PHASE_SELECT_MONS = 9;
	protected const int PHASE_MOVE_MONS = 10;
	protected const int PHASE_SCOUT_IN = 11;
	protected const int PHASE_SCOUT_OUT = 12;
	protected const int PHASE_FOOD_SCRIPT = 13;
	protected const int PHASE_FOOD_SELECT = 14;
	
	protected const int PHASE_SCOUT_START = 20;
	protected const int PHASE_SCOUT_ANIME = 21;
	protected const int PHASE_SUCCESS_IN = 22;
	protected const int PHASE_GET_TITLE = 23;
	protected const int PHASE_SUCCESS_SCRIPT = 24;
	protected const int PHASE_FAILED_IN = 25;
	protected const int PHASE_EXIT_MES = 26;
	
	protected const int PHASE_FOOD_USE = 40;
	protected const int PHASE_FOOD_ZERO = 41;
	protected const int PHASE_FOOD_MAX = 42;
	
	protected const int PHASE_NO_SCOUT_YESNO = 50;
	protected const int PHASE_NO_SCOUT_OUT = 51;
	
	protected const int PHASE_FORBID_CANCEL = 52;
	
	protected const int PHASE_DECIDE_MAX_FOOD = 53;
	
	protected const int PHASE_EXEC = 99;
	protected const int PHASE_END = 100;
	
	protected const int PHASE_EVENT_SCRIPT = 200;

	/// <summary>
	/// Caps how many candidates _cbScoutDataRecieve keeps. It also picks the clip named mons3Mc as
	/// the parking x for monsters that have finished appearing, and decides whether the
	/// two-candidate cancel button is built.
	/// </summary>
	protected const int SCOUT_LIST_MAX = 2;

	/// <summary>
	/// Values of _scoutResult. CANCEL is written when the scout-done request is sent, and it
	/// doubles as "no reply yet", so _controlScoutAnime keeps waiting while it holds.
	/// </summary>
	protected const int CANCEL		= 0;
	protected const int SUCCESS		= 1;
	protected const int FAILED		= 2;

	/// <summary>
	/// _nextPhase is the target _controlScoutOut steps to once the out animations end. _prevPhase
	/// is recorded by every real phase change so _exitEventScript can resume there.
	/// </summary>
	protected int _phase;
	protected int _nextPhase;
	protected int _prevPhase;

	/// <summary>
	/// _parent receives every full-screen overlay and the flying food icons. _resultMc is only
	/// handed to each monster's setup.
	/// </summary>
	protected DisplayObjectContainer	_parent;
	protected MovieClip	_resultMc;

	protected MovieClip _scoutMc;
	protected MovieClip _telopFrameMc;
	protected MovieClip _neturetuMc;
	protected MovieClip _telopMc;
	protected MovieClip _scoutGazeLineMc;
	
	protected MovieClip	_foodBtnMc;
	protected MovieClip	_scoutBtnMc;
	protected MovieClip _foodBgMc;

	protected CharaWnd _charWnd;
	protected ScoutMeter _scoutMeter;
	protected ArrayList _aScoutList;
	
	protected ScoutMonster _selectMons;
	protected ArrayList	_aIgnoreMonster;
	
	protected ProfileMonster	_touchMonsProf;
	protected MonsterShortCutMenu _shortCutMenu;
	protected MonsterStatusWindow _statusWindow;
	
	protected List<TeamSkillIcon> _aTeamSkillIcon;
	protected bool _bTeamSkillEnable;
	protected bool _bSpTeamSkillEnable;
	
	/// <summary>
	/// _selectItem is the item being added in PHASE_FOOD_USE. _aUseItemCount counts additions per
	/// item category, starting each category at 0.
	/// </summary>
	protected ArrayList	_aItem;
	protected ProfileItemMeat _selectItem;
	protected Hashtable _aUseItemCount;
	
	protected ScoutItemStock _stockFood;

	protected AnimSceneContainer _animeScene; 
	
	protected ButtonBase	_foodBtn;
	protected ButtonBase _scoutBtn;
	protected ButtonBase _cancelBtn;
	protected ButtonBase _skipBtn;
	protected ButtonBase _noScoutBtn;
	/// <summary>
	/// Starts at -1, becomes CANCEL while the scout-done reply is pending, then SUCCESS or FAILED.
	/// </summary>
	protected int _scoutResult;
	protected int _sJingleWaitCount;
	
	/// <summary>
	/// Passed to the shortcut menu when a monster is tapped; it is set true on selection and false
	/// on entering selection or cancelling.
	/// </summary>
	protected bool _bSelectSe;
	
	// スクリプト力で餌増やす用
	private int _numScriptAddFood; // スクリプトで「餌を増やす」コマンドが来たら回数を溜める
	private int _scriptAddFoodId; // 追加してたら、IDと回数を覚えてフェーズ移行
	//攻撃条件を抑止
	private bool _bForbidScoutCancel;
	private string _strForbidScoutCancelMessage;
	// 餌選択ボタンを無効扱いにする
	private bool _bDisableFoodButton;
	//最大に当たった際のメッセージ表示(かんしょ芋用)
	private bool _bDecideFoodMax;
	private string _strDecideFoodMaxMessage;
	
	/// <summary>
	/// News display is switched off while the scout zoom plays and switched back on when it ends or
	/// in release.
	/// </summary>
	NewsEnableController _newsEnableController;
	AndroidBackKey _backkey;
	bool _bEvent;
	
	/// <summary>
	/// Index into _aScoutList of the monster currently appearing; it starts at 0 and rises by one
	/// per finished appearance.
	/// </summary>
	protected int _monsAppearCount;
	/// <summary>
	/// Ensures the team BBS start call runs once, whichever of _stepSelectMons or _startFoodScout
	/// gets there first.
	/// </summary>
	private bool bStartedBBS;
	/// <summary>
	/// _defX is the status clip x captured when each move begins, so a cancel can slide the monster
	/// back. _moveX, _moveMons and _moveNextPhase are the inputs PHASE_MOVE_MONS reads on entry.
	/// </summary>
	protected float _defX;
	protected float _moveX;
	protected ScoutMonster _moveMons;
	protected int _moveNextPhase;
	/// <summary>
	/// One flag per button clip (food, scout, background); an in or out transition is done only
	/// when all three are set.
	/// </summary>
	protected bool _bAnimFood;
	protected bool _bAnimScout;
	protected bool _bAnimBg;
	protected ArrayList _aItemIconMc;
	/// <summary>
	/// Hold-to-repeat state for the food button, armed on mouse down in food selection and cleared
	/// on mouse up.
	/// </summary>
	private ButtonBase _downButton;
	private int _countRepert;
	private int _countRepertMax;
	
	/// <summary>
	/// Construction already starts work. The script commands are registered on the shared
	/// EventScriptManager, so release must unregister them, and the final _step(PHASE_RECIEVE)
	/// sends the scout list request at once.
	/// </summary>
	public ScoutMain(DisplayObjectContainer parent, MovieClip resultMc){
		_parent = parent;
		_resultMc = resultMc;
		
		_phase = PHASE_NONE;
		_nextPhase = PHASE_NONE;
		
		_aScoutList = new ArrayList();
		
		_scoutMc = null;
		_telopFrameMc = null;
		_neturetuMc = null;
		_telopMc = null;
		_scoutGazeLineMc = null;
		
		_foodBtnMc = null;
		_scoutBtnMc = null;
		
		_charWnd = null;
		_scoutMeter = null;
		
		_aUseItemCount = new Hashtable();
		_selectItem = null;
		_stockFood = null;
		
		_foodBtn = null;
		_scoutBtn = null;
		_cancelBtn = null;
		_skipBtn = null;
		_noScoutBtn = null;
		
		_touchMonsProf = null;
		_shortCutMenu = null;
		_statusWindow = null;
		
		_scoutResult = -1;
		
		_bSelectSe = true;
		
		_bForbidScoutCancel = false;
		_strForbidScoutCancelMessage = string.Empty;
		
		_bDecideFoodMax = false;
		_strDecideFoodMaxMessage = string.Empty;
	
		_newsEnableController = new NewsEnableController();
		
		_aTeamSkillIcon = new System.Collections.Generic.List<TeamSkillIcon>();
		
		//EventScripter:スクリプト命令‐スカウト用にイベントスクリプトの命令を登録
		EventScriptManager.getInstance().registerExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTFORBIDDONTSCOUT, _commandCallBack_CMD_SCOUTFORBIDDONTSCOUT );
		EventScriptManager.getInstance().registerExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTDISABLEFOODBUTTON, _commandCallBack_CMD_SCOUTDISABLEFOODBUTTON );
		EventScriptManager.getInstance().registerExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTADDFOOD, _commandCallBack_CMD_SCOUTADDFOOD );
		EventScriptManager.getInstance().registerExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTUSEFOODALLDECIDE, _commandCallBack_CMD_SCOUTUSEFOODALLDECIDE );

		//いきなり開始
		_step(PHASE_RECIEVE);
	}
	/// <summary>
	/// Tuning for the food icons that fly into the monster: the frame gap between launches, random
	/// x/y scatter around the target, jump frame count and its random extra, and base jump height
	/// and its random extra.
	/// </summary>
	protected static int _ICON_JUMP_DELAY			= 2;
	protected static int _ICON_JUMP_X_RND			= 8;
	protected static int _ICON_JUMP_Y_RND			= 8;
	protected static int _ICON_JUMP_FRAME			= 10;
	protected static int _ICON_JUMP_FRAME_RND		= 2;
	protected static float _ICON_JUMP_HEIGHT		= 60;
	protected static int _ICON_JUMP_HEIGHT_RND		= 80;
	
	/// <summary>
	/// Swf paths queued by _stepLoading; the scout swf supplies every clip created later in this
	/// class by name.
	/// </summary>
	public static ArrayList getRegistFileNameArray(){
		ArrayList	a = new ArrayList(new string[]{"Event/Chr/Hand.swf"});
		a.AddRange(ScoutMonster.getRegistFileNameArray());
		a.Add("Scout/scout.swf");
		a.AddRange(MCMonsterIconProf.getSwfPath());
		a.Add(ScoutItemIcon2.getSwfPath());
		return a;
	}
	
	/// <summary>
	/// The single BGM id loaded here is the one _controlTelop starts playing.
	/// </summary>
	public static ArrayList getRegistBgmFileNameArray()
	{
		ArrayList a = new ArrayList(new int[]{ 9 });
		return a;
	}
	
	/// <summary>
	/// SE ids loaded by _stepLoading. Ids 36 and 60 are played later in this class; 39 and 45 are
	/// added only when the tutorial resource flag is off, and 45 is the one played by
	/// _stepFailedIn.
	/// </summary>
	public static ArrayList getRegistSeFileNameArray()
	{
		ArrayList a = new ArrayList(new int[]{ 
			31,
			35,
			37,
			44,
			66,
			36,
			60
		});
		
		if ( !ResourceManager.getInstance().m_bTutorialResourceLoad ) {
			a.Add(39);
			a.Add(45);
		}

		return a;
	}
	
	/// <summary>
	/// True once PHASE_END is entered: after the exit message closes, after the no-scout reply, or
	/// straight away when the server sent no candidates.
	/// </summary>
	public bool m_bEnd{
		get { return (_phase == PHASE_END);}
	}
	#region EventScript::SCOUT
	/// <summary>
	/// Mirrors the server's bEvent flag from the scout list reply; it stays false until that reply
	/// arrives.
	/// </summary>
	public bool m_bEvent{
		get{ return _bEvent; }
	}
	#endregion
	/// <summary>
	/// Tears down in the reverse spirit of setup: input hooks and the back key, then windows,
	/// icons, buttons, meter and monsters, then the overlay clips, and finally the script commands.
	/// _aScoutList is set to null here, so control must not run again after release, since it
	/// iterates that list unchecked.
	/// </summary>
	public void release(){
		InputManager.getInstance().delMouseCallback(this);
		// アンドロイド用戻るキー読み込み(ボタン設定のバック解除)
		if( _backkey != null){ _backkey.release(); }
		_backkey = null;
		
		//お知らせ表示を戻す
		if ( _newsEnableController != null ) {
			_newsEnableController.enableNews( true );
			_newsEnableController = null;
		}

		if( _charWnd != null){ _charWnd.release(); _charWnd = null; }
		if( _shortCutMenu != null){ _shortCutMenu.release(); _shortCutMenu = null; }
		if(_statusWindow != null) { _statusWindow.release(); _statusWindow = null; }
		
		_aTeamSkillIcon.ForEach( (TeamSkillIcon p) =>
		{
			p.release();
		});
		_aTeamSkillIcon.Clear();
		
		if( _stockFood != null){ _stockFood.release(); _stockFood = null; }
		
		if( _foodBtn != null){ _foodBtn.release(); _foodBtn = null; }
		if( _scoutBtn != null){ _scoutBtn.release(); _scoutBtn = null; }
		if( _cancelBtn != null){ _cancelBtn.release(); _cancelBtn = null; }
		if( _skipBtn != null){ _skipBtn.release(); _skipBtn = null; }
		if( _noScoutBtn != null){ _noScoutBtn.release(); _noScoutBtn = null; }

		if( _scoutMeter != null){ _scoutMeter.release(); _scoutMeter = null; }

		if( _aScoutList != null){
			foreach(ScoutMonster s in _aScoutList){
				if( s != null){ s.release(); }
			}
			_aScoutList = null;
		}
		
		if( _neturetuMc != null){
			_neturetuMc.parent.removeChild(_neturetuMc);
			_neturetuMc = null;
		}
		if( _telopMc != null){
			_telopMc.parent.removeChild(_telopMc);
			_telopMc = null;
		}
		// The gaze line and the root clip may never have been added or may already be detached, so
		// their parent is checked before removal.
		if( _scoutGazeLineMc != null && _scoutGazeLineMc.parent != null){
			_scoutGazeLineMc.parent.removeChild(_scoutGazeLineMc);
		}
		_scoutGazeLineMc = null;
		
		if( _scoutMc != null && _scoutMc.parent != null){
			_scoutMc.parent.removeChild(_scoutMc);
		}
		_scoutMc = null;
		
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTFORBIDDONTSCOUT );
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTDISABLEFOODBUTTON );
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTADDFOOD );
		EventScriptManager.getInstance().unregisterExternalCommandCallBack( (int)ScriptCommand.CMD_SCOUTUSEFOODALLDECIDE );
	}
	
	/// <summary>
	/// A request for the current phase is a no-op, so an entry method never re-runs itself.
	/// _prevPhase is overwritten before the entry runs, which matters when an entry chains on. For
	/// example, _stepFoodScript stepping to PHASE_EVENT_SCRIPT leaves _prevPhase at
	/// PHASE_FOOD_SCRIPT, and the flow later resumes there. Ids without a case, such as PHASE_NONE,
	/// only change _phase.
	/// </summary>
	protected void _step(int phase){
		if( _phase == phase){
			return;
		}
		
		_prevPhase = _phase;
		_phase = phase;
		switch(phase){
		case PHASE_RECIEVE		: _stepRecieve(); break;
		case PHASE_LOADING		: _stepLoading(); break;
		
		case PHASE_SCOUT_INIT	: _stepScoutInit(); break;
		
		case PHASE_APPEAR_MONS	: _stepAppearMons(); break;
		case PHASE_TELOP		: _stepTelop(); break;
		case PHASE_PRE_SELECT	: _stepPreSelect(); break;
		case PHASE_SELECT_MONS	: _stepSelectMons(); break;
		case PHASE_MOVE_MONS	: _stepMoveMons(); break;
		
		case PHASE_SCOUT_IN		: _stepScoutIn(); break;
		case PHASE_SCOUT_OUT	: _stepScoutOut(); break;
		
		case PHASE_FOOD_SCRIPT	: _stepFoodScript(); break;
		case PHASE_FOOD_SELECT	: _stepFoodSelect(); break;
		
		case PHASE_FOOD_USE		: _stepFoodUse(); break;
		case PHASE_FOOD_ZERO	: _stepFoodZero(); break;
		case PHASE_FOOD_MAX		: _stepFoodMax(); break;
		
		case PHASE_SCOUT_START	: _stepScoutStart(); break;
		case PHASE_SCOUT_ANIME	: _stepScoutAnime(); break;
		
		case PHASE_SUCCESS_IN	: _stepSuccessIn(); break;
		case PHASE_GET_TITLE	: _stepGetTitle(); break;
		case PHASE_SUCCESS_SCRIPT: _stepSuccessScript(); break;
		case PHASE_FAILED_IN	: _stepFailedIn(); break;
		case PHASE_EXIT_MES		: _stepExitMes(); break;
		
		case PHASE_NO_SCOUT_YESNO: _stepNoScoutYesNo(); break;
		case PHASE_NO_SCOUT_OUT	: _stepNoScoutOut(); break;
		
		case PHASE_FORBID_CANCEL: _stepForbidCancel(); break;
		
		case PHASE_DECIDE_MAX_FOOD: _stepDecideMaxFood(); break;
		
		case PHASE_EVENT_SCRIPT	: _stepEventScript(); break;
		
		case PHASE_END			: _stepEnd(); break;
		}
	}
	
	/// <summary>
	/// Per-frame driver that always returns true. PHASE_RECIEVE, PHASE_SELECT_MONS and PHASE_END
	/// have no per-phase work: they wait on a network reply, button callbacks or the owner.
	/// </summary>
	public bool control(){
		switch(_phase){
		case PHASE_LOADING		: _controlLoading(); break;
		
		case PHASE_SCOUT_INIT	: _controlScoutInit(); break;
		
		case PHASE_APPEAR_MONS	: _controlAppearMons(); break;
		case PHASE_TELOP		: _controlTelop(); break;
		case PHASE_PRE_SELECT	: _controlPreSelect(); break;
		case PHASE_MOVE_MONS	: _controlMoveMons(); break;

		case PHASE_SCOUT_IN		: _controlScoutIn(); break;
		case PHASE_SCOUT_OUT	: _controlScoutOut(); break;
		
		case PHASE_FOOD_SCRIPT	: _controlFoodScript(); break;
		case PHASE_FOOD_SELECT	: _controlFoodSelect(); break;
		
		case PHASE_FOOD_USE		: _controlFoodUse(); break;
		case PHASE_FOOD_ZERO	: _controlFoodZero(); break;
		case PHASE_FOOD_MAX		: _controlFoodMax(); break;
		
		case PHASE_SCOUT_START	: _controlScoutStart(); break;
		case PHASE_SCOUT_ANIME	: _controlScoutAnime(); break;
		
		case PHASE_SUCCESS_IN	: _controlSuccessIn(); break;
		case PHASE_GET_TITLE	: _controlGetTitle(); break;
		case PHASE_SUCCESS_SCRIPT: _controlSuccessScript(); break;
		case PHASE_FAILED_IN	: _controlFailedIn(); break;
		case PHASE_EXIT_MES		: _controlExitMes(); break;
		
		case PHASE_NO_SCOUT_YESNO: _controlNoScoutYesNo(); break;
		case PHASE_NO_SCOUT_OUT	: _controlNoScoutOut(); break;
		
		case PHASE_FORBID_CANCEL: _controlForbidCancel(); break;
		
		case PHASE_DECIDE_MAX_FOOD: _controlDecideMaxFood(); break;
		
		case PHASE_EVENT_SCRIPT	: _controlEventScript(); break;
		}
		// Monsters, stock, windows and icons tick every call regardless of phase, so their
		// animations keep running during script pauses.
		foreach(ScoutMonster s in _aScoutList){
			s.control();
		}
		if(_stockFood != null){ _stockFood.control(); }
		
		if( _charWnd != null){ _charWnd.control(); }
		if( _shortCutMenu != null){
			_shortCutMenu.control();
		}
		if(_statusWindow != null) { _statusWindow.control(); }
		
		_aTeamSkillIcon.ForEach( (TeamSkillIcon p) =>
		{
			p.control();
		});
		
		return true;
	}
	
	//モンスター、イベント情報
	protected void _stepRecieve(){
		//リクエスト
		NetMediator.getInstance().request(new NetTaskScoutList(new ZnCallback.NetResultCallback(_cbScoutDataRecieve)));
	}
	
	/// <summary>
	/// Keeps at most SCOUT_LIST_MAX entries; with three in the reply, only the first two become
	/// ScoutMonsters. effectType and effectValue come from the top level of the reply, so every
	/// candidate gets the same values. The team skill flags are overwritten only when their keys
	/// exist, and an empty list ends the scout immediately.
	/// </summary>
	protected void _cbScoutDataRecieve(NetResult res){
		_bEvent = AScomp.toBoolean(res.data["bEvent"]);
		
		if( (res.data["aScoutList"] as ArrayList).Count > 0 ){
			//イベント情報の取得
			foreach(Hashtable ht in res.data["aScoutList"] as ArrayList){
				ProfileMonster profile = new ProfileMonster();
				profile.setProfile(ht["data"] as Hashtable);
				//解析
				ScoutMonster s = new ScoutMonster(profile, AScomp.toFloat(ht["per"]), (Hashtable)ht["futureStatus"], AScomp.toInt(res.data["effectType"]), AScomp.toInt(res.data["effectValue"]));
				
				_aScoutList.Add(s);
				if(_aScoutList.Count >= SCOUT_LIST_MAX){ break; } //3体分は読み込まない
			}
			
			if(res.data["bTeamSkill"] != null)
			{
				_bTeamSkillEnable = AScomp.toBoolean(res.data["bTeamSkill"]);
			}
			
			if(res.data["bSpTeamSkill"] != null)
			{
				_bSpTeamSkillEnable = AScomp.toBoolean(res.data["bSpTeamSkill"]);
			}
			//スカウト開始，
			_step(PHASE_LOADING);
		} else {
			_step(PHASE_END);
		}
	}
	
	/// <summary>
	/// Only queues loads of images, monster swfs, category-5 food files, BGM and SE.
	/// _controlLoading polls for completion.
	/// </summary>
	protected void _stepLoading()
	{
		//画像の読み込み
		ResourceManager.getInstance().loadArray( getRegistFileNameArray() );

		ResourceManager.getInstance().load(ScoutItemIcon2.getSwfPath(), null, null, false);
		//Resource/Monster/に入っているモンスターのswfを読み込む
		ArrayList	monsProfileAry = new ArrayList();
		foreach( ScoutMonster	monster in _aScoutList )
		{
			monsProfileAry.Add( monster.m_profile );
		}
		ResourceManager.getInstance().loadArray( MonsterCommon.getMonsterSwfPathAry( monsProfileAry, true ) );
		
		//変数宣言、餌画像
		ArrayList	foodArray = ProfileSystem.m_pItemDataManager.getFileNameAryInCategory(5, 0, true);
		ResourceManager.getInstance().loadArray(foodArray);
		
		//スカウト専用のBGMは読み込み
		ArrayList	bgms = getRegistBgmFileNameArray();
		foreach( int soundId in bgms )
		{
			AsSoundManager.getInstance().loadBgmResource( soundId );
		}
		
		//スカウト専用のSEは読み込み
		ArrayList ses = getRegistSeFileNameArray();
		foreach( int soundId in ses )
		{
			AsSoundManager.getInstance().loadSeResource( soundId, false );
		}
		
		//フェードインはいらない
		AsSoundManager.getInstance().fadeOutBgm( 21, false );
	}
	
	/// <summary>
	/// Polls ResourceManager.isLoaded every frame and moves to initialisation once it reports true.
	/// </summary>
	protected void _controlLoading(){
		//画像読み込み終了か
		if(ResourceManager.getInstance().isLoaded()){
			//スカウト開始
			_step(PHASE_SCOUT_INIT);
		}
	}

	/// <summary>
	/// Builds the whole screen from the scout swf and then enters the appearance phase. It relies
	/// on _aScoutList holding at least one monster, which _cbScoutDataRecieve guarantees by ending
	/// early on an empty list.
	/// </summary>
	protected void _stepScoutInit(){
		//タッチイベント有効化
		InputManager.getInstance().addMouseCallback(this, 5, null,
			new InputManager.InputCallbackFunc(_cbClick),
			new InputManager.InputCallbackFunc(_cbUpMouse),
			new InputManager.InputCallbackFunc(_cbDownMouse)
		);
		
		//インスタンス生成
		_scoutMc = ResourceManager.getInstance().createResource("scoutMc", "Scout/scout.swf");
		_parent.addChild(_scoutMc);
		_scoutMc.getChildByName("food1NumMc").visible = false;
		_scoutMc.getChildByName("nextBtn").visible = false;
		_scoutMc.getChildByName("scoutChanceTitleOutMc").visible = true;
		_scoutMc.getChildByName("scoutmeterMc").visible = true;
		
		_foodBtnMc = _scoutMc.getChildByName("meatMc") as MovieClip;
		_scoutBtnMc = _scoutMc.getChildByName("scoutBtnAnimMc") as MovieClip;
		_foodBgMc = _scoutMc.getChildByName("foodBGMc") as MovieClip;
		
		_foodBtnMc.visible = true;
		_scoutBtnMc.visible = true;
		_foodBgMc.visible = true;
		
		// Every food control on this screen (button label, count and stock) is tied to the single
		// spec from m_meatSpec.
		ItemSpec spec = m_meatSpec;
		//ボタン生成
		_foodBtn = new ButtonBase(_foodBtnMc.getChildByName("meatC5") as MovieClip, null, null, null, _cbSelectFood);
		_foodBtn.m_bSe = false;
		_foodBtn.m_bDownSe = true;
		string meatName = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(spec);
		TextControl.setText((DisplayObjectContainer)_foodBtnMc.getChildByTree("meatC5.meatNameMc.textDt"), meatName, false, true);
		TextControl.setIdText((DisplayObjectContainer)_foodBtnMc.getChildByTree("meatC5.meatNumTitleMc.textDt"), 755, false, true);
		
		
		_charWnd = new CharaWnd(0, 745);
		_charWnd.setParentAndPos(_scoutMc, new AsPoint());
		_shortCutMenu = new MonsterShortCutMenu();
		MovieClip stockFoodMc = _scoutMc.getChildByName("food1NumMc") as MovieClip;
		MovieClip stockFoodNull = _scoutMc.getChildByName("food1Null") as MovieClip;
		stockFoodMc.visible = true;
		// Removing a stocked item calls back into _cbDeleteFood, which returns it to the
		// inventory.
		_stockFood = new ScoutItemStock(stockFoodMc, stockFoodNull, spec, _cbDeleteFood);
		
		_scoutBtn = new ButtonBase(_scoutBtnMc.getChildByName("scoutBtn") as MovieClip, _cbScout);
		// With two candidates, cancel goes back to monster selection. With one, the solo no-scout
		// clip is reused, and both _cancelBtn and _noScoutBtn then wrap that clip with different
		// callbacks. _cancelBtn is registered with ButtonManager by _startFoodScout, and
		// _noScoutBtn by _setNoScoutBtn.
		if(_aScoutList.Count > SCOUT_LIST_MAX-1){
			_cancelBtn = new ButtonBase(_scoutMc.getChildByName("cancelBtn") as MovieClip, _cbCancelScout);
			TextControl.setIdText((DisplayObjectContainer)_cancelBtn.getMc().getChildByTree("textMc.textDt"), 753, false, true);
		} else {
			_scoutMc.getChildByName("cancelBtn").visible = false;
			//カーソルを単体を止めたボタンに移動
			_cancelBtn = new ButtonBase(_scoutMc.getChildByName("soloNoScoutBtn") as MovieClip, _cbNoScoutOnce);
		}
		_cancelBtn.visible(false);
		
		_skipBtn = new ButtonBase(_scoutMc.getChildByName("skipBtn") as MovieClip, _cbSkipAnime);
		TextControl.setIdText((DisplayObjectContainer)_skipBtn.getMc().getChildByTree("textMc.textDt"), 7, false, true);
		_skipBtn.visible(false);
		
		_noScoutBtn = new ButtonBase(_scoutMc.getChildByName("soloNoScoutBtn") as MovieClip, _cbNoScout);
		_noScoutBtn.visible(false);
		
		//ゲージ
		_scoutMeter = new ScoutMeter(_scoutMc.getChildByName("scoutmeterMc") as MovieClip, 0);
		
		//モンスター
		_setMons(_aScoutList[0] as ScoutMonster);
		if(_aScoutList.Count > 1){
			_setMons(_aScoutList[1] as ScoutMonster);
		}
		
		if ( _bSpTeamSkillEnable )
		{
			_aTeamSkillIcon.Add(new TeamSpecialSkillIcon( _parent, "scout" ));
		}
		
		if ( _bTeamSkillEnable )
		{
			_aTeamSkillIcon.Add(new TeamSkillIcon( _parent, "scout" ));
		}
		
		// Snapshots the category-5 inventory and writes the current food count on the button
		// label.
		_updateItem();
		_updateFoodItem();
		
		// アンドロイド用戻るキー読み込み(ボタン設定)
		_backkey = new AndroidBackKey(this, 5);
		_backkey.addBackKeyButton(_cancelBtn);
		
		
		//モンスター登場フェイズへ移行
		_step(PHASE_APPEAR_MONS);
	}
	
	protected void _controlScoutInit(){
	}
	
	/// <summary>
	/// Each candidate gets its own selection clip from the scout swf, with the shared meter and
	/// this class's select and property callbacks attached before its monster clip is placed at
	/// monster_pos.
	/// </summary>
	protected void _setMons(ScoutMonster mons){
		MovieClip monsMc = ResourceManager.getInstance().createResource("selectMonsMc", "Scout/scout.swf");
		_scoutMc.addChild(monsMc);
		mons.setup(monsMc, _resultMc, _scoutMeter, new ScoutMonster.SelectCallback(_cbSelectMons), new ScoutMonster.PropatyCallback(_cbPropatyMons));
		(monsMc.getChildByName("monster_pos") as MovieClip).addChild(mons.m_mc);
		mons.m_monster.m_bIcon = false;//歩行してスカウトの様な場合はtrueにする
		mons.updateStatus();
		mons.visibleStatus(true, true);
		mons.visibleName(true);
	}
	
	/// <summary>
	/// The appearance target comes from a clip named after the 1-based index: count 0 uses mons1Mc
	/// and count 1 uses mons2Mc.
	/// </summary>
	protected void _stepAppearMons(){
		ScoutMonster mons = _aScoutList[_monsAppearCount] as ScoutMonster;
		MovieClip monsMc = _scoutMc.getChildByName("mons"+(_monsAppearCount+1)+"Mc") as MovieClip;
		mons.startAppear(new AsPoint(monsMc.x, monsMc.y));
	}
	
	/// <summary>
	/// With two candidates, the first appears at mons1Mc, slides to the x of mons3Mc through
	/// PHASE_MOVE_MONS, and then re-enters this phase so the second appears at mons2Mc. When the
	/// count reaches the list size the telop follows. With one candidate the telop follows right
	/// after its appearance.
	/// </summary>
	protected void _controlAppearMons(){
		ScoutMonster	monster		= _aScoutList[_monsAppearCount] as ScoutMonster;
		if ( monster.isEndAppear() )
		{
			//登録したモンスターが登場フェーズを終えたら次のフェーズへ
			_monsAppearCount++;
			
			//横にスライドしながらフェーズ移行
			if(_monsAppearCount == _aScoutList.Count){
				//全モンスター登録終了
				//モンスター選択へ
				_step(PHASE_TELOP);
			} else {
				//次のモンスター登場
				_changeMoveMons(monster, (_scoutMc.getChildByName("mons"+(SCOUT_LIST_MAX+1)+"Mc") as MovieClip).x, PHASE_APPEAR_MONS);
			}
		}
	}
	
	/// <summary>
	/// Reuses the title clip already in the scout clip and plays its in label.
	/// </summary>
	protected void _stepTelop(){
		_telopFrameMc = _scoutMc.getChildByName("scoutChanceTitleOutMc") as MovieClip;
		ZnUtils.playLabel(_telopFrameMc, "in");
	}
	/// <summary>
	/// The step to PHASE_PRE_SELECT happens before the event check. If event 300 starts, _prevPhase
	/// is PHASE_PRE_SELECT, so after the script shuts down _controlPreSelect resumes without
	/// _stepPreSelect running again.
	/// </summary>
	protected void _controlTelop(){
		if(AScomp.currentFrameLabel(_telopFrameMc) == "stay1"){
			AsSoundManager.getInstance().playBgm(9, 1000);
			ZnUtils.StopLabel(_telopFrameMc, "stay1");
			_step(PHASE_PRE_SELECT);
			if( EventScriptManager.getInstance().checkStart( null, 300, delegate(uint eventId, ArrayList aParam) { return true; }, null ) ){
				_step(PHASE_EVENT_SCRIPT);
			}
		}
	}
	
	
	protected void _stepPreSelect(){
		_aTeamSkillIcon.ForEach( (TeamSkillIcon p) =>
		{
			p.show(true);
		});
		
	}
	/// <summary>
	/// Decides on its first frame. Two candidates go to manual selection. A single candidate is
	/// auto-selected with its buttons disabled and slid to the scout position, after which
	/// PHASE_SCOUT_IN follows.
	/// </summary>
	protected void _controlPreSelect(){
		if(_aScoutList.Count > 1){
			_step(PHASE_SELECT_MONS);
		} else {
			_setMonsBtn(false);
			_setPropatyBtn(false, false);
			_setNoScoutBtn(false);
			_selectMons = _aScoutList[0] as ScoutMonster;
			_changeMoveMons(_selectMons, (_scoutMc.getChildByName("monsScoutLayMc") as MovieClip).x, PHASE_SCOUT_IN);
		}
	}
	
	/// <summary>
	/// On a return from cancel, the unselected monster's status is shown again and the selection is
	/// cleared before the selection buttons are re-enabled.
	/// </summary>
	protected void _stepSelectMons(){
		if(_selectMons != null){
			foreach(ScoutMonster s in _aScoutList){
				if(s.m_profile.m_uniqId != _selectMons.m_profile.m_uniqId){
					//選択していないモンスター
					s.visibleStatus(true, true);
				}
			}
			_selectMons = null;
		}
		_setNoScoutBtn(true);
		_setMonsBtn(true);
		_setPropatyBtn(true, true);
		
		// チームＢＢＳの表示位置指定
		ProcessMain.getInstance().m_teamBBS.enable( true );
		
		_bSelectSe = false;
		if (!bStartedBBS)
		{
			ProcessMain.getInstance().m_teamBBS.start( _parent, ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.SCOUT, delegate(bool bOpened)
			{
				this._shortCutMenu.setEnable(!bOpened);
			} );
			bStartedBBS = true;
		}
	
		//チームBBSガイド
		ProcessMain.getInstance().m_teamBBS.show(true).enable(true);
	}

	/// <summary>
	/// _defX is captured before every move, so it always holds where the moving monster started
	/// this slide.
	/// </summary>
	protected void _stepMoveMons(){
		//defX保存
		_defX = _moveMons.m_statusMc.x;
		_moveMons.startMove(new AsPoint(_moveX, _moveMons.m_statusMc.y), 6);
		
		// 移動してるのでチームBBSガイド
		ProcessMain.getInstance().m_teamBBS.enable( false );
	}
	
	/// <summary>
	/// The phase to enter after the slide comes from _moveNextPhase, set by _changeMoveMons or by
	/// the scout and cancel paths.
	/// </summary>
	protected void _controlMoveMons(){
		if(_moveMons.isEndMove()){
			_step(_moveNextPhase);
		}
	}
	
	/// <summary>
	/// The three fields must be set before the step, because _stepMoveMons reads them on entry.
	/// </summary>
	protected void _changeMoveMons(ScoutMonster moveMons, float moveX, int nextPhase){
		_moveMons = moveMons;
		_moveX = moveX;
		_moveNextPhase = nextPhase;
		_step(PHASE_MOVE_MONS);
	}
	
	/// <summary>
	/// Clears the three animation flags and plays in on the food button, scout button and food
	/// background, while showing the cancel button and the selected monster's meter.
	/// </summary>
	protected void _stepScoutIn(){
		_bAnimFood = false;
		_bAnimScout = false;
		_bAnimBg = false;
		
		_cancelBtn.visible(true);
		_selectMons.visibleMeter(true);
		ZnUtils.playLabel(_foodBtnMc, "in");
		ZnUtils.playLabel(_scoutBtnMc, "in");
		ZnUtils.playLabel(_foodBgMc, "in");
	}
	/// <summary>
	/// Each clip is held on its stay label as soon as it reaches it, independently of the others.
	/// Only when all three have arrived does _startFoodScout register the food buttons, before the
	/// food script phase begins.
	/// </summary>
	protected void _controlScoutIn(){
		if(!_bAnimFood && AScomp.currentFrameLabel(_foodBtnMc) == "stay"){
			ZnUtils.StopLabel(_foodBtnMc, "stay");
			_bAnimFood = true;
		}
		if(!_bAnimScout && AScomp.currentFrameLabel(_scoutBtnMc) == "stay"){
			ZnUtils.StopLabel(_scoutBtnMc, "stay");
			_bAnimScout = true;
		}
		if(!_bAnimBg && AScomp.currentFrameLabel(_foodBgMc) == "stay"){
			ZnUtils.StopLabel(_foodBgMc, "stay");
			_bAnimBg = true;
		}
		//アニメーションが終了
		if(_bAnimFood && _bAnimScout && _bAnimBg){
			//餌を選択させる
			_startFoodScout();
			_step(PHASE_FOOD_SCRIPT);
		}
	}
	
	/// <summary>
	/// Plays out on the same three clips; the caller must set _nextPhase beforehand, since
	/// _controlScoutOut steps there when they finish.
	/// </summary>
	protected void _stepScoutOut(){
		_bAnimFood = false;
		_bAnimScout = false;
		_bAnimBg = false;
		
		_cancelBtn.visible(false);
		
		ZnUtils.playLabel(_foodBtnMc, "out");
		ZnUtils.playLabel(_scoutBtnMc, "out");
		ZnUtils.playLabel(_foodBgMc, "out");
		
	}
	/// <summary>
	/// Unlike the in transition, the clips are not stopped on end; the flags only record that each
	/// one has reached the label.
	/// </summary>
	protected void _controlScoutOut(){
		if(!_bAnimFood && AScomp.currentFrameLabel(_foodBtnMc) == "end"){
			_bAnimFood = true;
		}
		if(!_bAnimScout && AScomp.currentFrameLabel(_scoutBtnMc) == "end"){
			_bAnimScout = true;
		}
		if(!_bAnimBg && AScomp.currentFrameLabel(_foodBgMc) == "end"){
			_bAnimBg = true;
		}
		//アニメーションが終了
		if(_bAnimFood && _bAnimScout && _bAnimBg){
			_step(_nextPhase);
		}
	}
	
	/// <summary>
	/// If event 301 starts, food input and the team BBS stay disabled and _cbEndScriptFood later
	/// moves on to food selection. Otherwise food selection begins at once.
	/// </summary>
	protected void _stepFoodScript(){
		if( EventScriptManager.getInstance().checkStart( new ZnCallback.IntCallback(_cbEndScriptFood), 301, delegate(uint eventId, ArrayList aParam) { return true; }, null ) ){
			_enableSelectFood(false);
			ProcessMain.getInstance().m_teamBBS.enable( false );
			_step(PHASE_EVENT_SCRIPT);
		}else{
			_step(PHASE_FOOD_SELECT);
		}
	}
	
	protected void _controlFoodScript(){
	}
	
	protected void _cbEndScriptFood(int result){
		_step(PHASE_FOOD_SELECT);
	}

	/// <summary>
	/// Entered both for normal play and for script-driven feeding. With a command to add 2 items:
	/// the count is 2, so the item is added in PHASE_FOOD_USE and the count becomes 1. It comes
	/// back here from _controlFoodUse, adds again and reaches 0. Next time the script is found
	/// sleeping and is woken. The decrement runs after _step returns, so _stepFoodUse still sees
	/// the count above zero.
	/// </summary>
	protected void _stepFoodSelect(){
		//餌を使用する
		if(_numScriptAddFood == 0){
			//スクリプト
			if ( EventScriptManager.getInstance().isSleep() ) {
				EventScriptManager.getInstance().wakeup( null );
				_step( PHASE_EVENT_SCRIPT );
				return;
			}

			_enableSelectFood(true);
			_setPropatyBtn(true, true);
			ProcessMain.getInstance().m_teamBBS.enable( true );
			
			ButtonManager.getInstance().updateOnMouse();

			// Resets the selected monster's displayed rate before new food is chosen.
			_selectMons.setBasePer();
		} else {
			//スクリプトで特定の餌を入れたら、フェーズを変える
			_selectItem = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _scriptAddFoodId ) ) as ProfileItemMeat	;
			_step(PHASE_FOOD_USE);
			
			_numScriptAddFood --;
		}
	}
	
	protected void _controlFoodSelect(){
		_repertButton();
	}
	
	/// <summary>
	/// Script-added items are flagged on the monster and do not reduce the inventory, and
	/// _scoutDone later leaves them out of the server request. The stock display only grows when
	/// the item matches the stock's own profile.
	/// </summary>
	protected void _stepFoodUse(){
		//ボタンや入れるアイテムなどから、該当の食べ物を選択したらココ
		_selectMons.addItem(_selectItem, _numScriptAddFood > 0);
		if(_numScriptAddFood == 0)
		{
			_decItemNum(_selectItem);
		}
		
		if(_stockFood.m_profile.isEqual(_selectItem)){
			_stockFood.addItem();
		}
		
		if(ASutil.GetHash(_aUseItemCount, _selectItem.m_category) == null){
			_aUseItemCount[_selectItem.m_category] = 0;
		}
		
		_aUseItemCount[_selectItem.m_category] = AScomp.toInt(_aUseItemCount[_selectItem.m_category])+1;
	}
	/// <summary>
	/// Waits for the stock's add animation, then plays the monster's reaction and re-enables
	/// ButtonManager, which _cbSelectFood switched off. Returning to PHASE_FOOD_SELECT either adds
	/// the next scripted item or re-opens selection.
	/// </summary>
	protected void _controlFoodUse(){
		if(!_stockFood.m_bAnime){
			MovieClip anime = ResourceManager.getInstance().createResource("monsAnimMc", "Scout/scout.swf");
			ASutil.GetMainDriver().AddInvisible(anime);
			_selectMons.setAnime(anime);
			_selectMons.setMotion("stay");
			ZnUtils.playLabel(anime, "in");
			_selectMons.startExclamation();
			ButtonManager.getInstance().enable(true);
			_step(PHASE_FOOD_SELECT);
		}
	}
	
	/// <summary>
	/// Uses _selectItem, which _addFood set just before, to name the food that ran out.
	/// </summary>
	protected void _stepFoodZero(){
		string message = Printf.printf(MessageManager.getInstance().getMessage(757), _selectItem.m_name);
		_openCharacterWindow(new ArrayList(new string[]{ message }), 2, new ZnCallback.CharWndCallback(_cbCharWndDecide));
	}	
	protected void _controlFoodZero(){
		if(_charWnd.isClosed()){
			_step(PHASE_FOOD_SELECT);
		}
	}
	
	/// <summary>
	/// Reached from _addFood when food is still owned but the monster cannot take more or the stock
	/// is at 99.
	/// </summary>
	protected void _stepFoodMax(){
		_openCharacterWindow(new ArrayList(new string[]{ MessageManager.getInstance().getMessage(758) }), 2, new ZnCallback.CharWndCallback(_cbCharWndDecide));
	}
	
	protected void _controlFoodMax(){
		if(_charWnd.isClosed()){
			_step(PHASE_FOOD_SELECT);
		}
	}
	
	/// <summary>
	/// The net clip is created, shown at a fixed position and played while the monster switches to
	/// its fight motion.
	/// </summary>
	protected void _stepScoutStart(){
		_neturetuMc = ResourceManager.getInstance().createResource("neturetuMc", "Scout/scout.swf");
		_neturetuMc.x = 512;
		_neturetuMc.y = 288;
		ZnUtils.playLabel(_neturetuMc, "in");
		
		_selectMons.setMotion("fight");
		
		_parent.addChild(_neturetuMc);
	}
	
	/// <summary>
	/// Plays out once the clip reaches stay, and moves to the zoom when it reaches end.
	/// </summary>
	protected void _controlScoutStart(){
		if(AScomp.currentFrameLabel(_neturetuMc) == "stay"){
			ZnUtils.playLabel(_neturetuMc, "out");
		} else if(AScomp.currentFrameLabel(_neturetuMc) == "end"){
			_step(PHASE_SCOUT_ANIME);
		}
	}
	
	/// <summary>
	/// The server request is sent as soon as the zoom starts, so the reply can arrive while the
	/// animation plays.
	/// </summary>
	protected void _stepScoutAnime(){
		//お知らせ表示を隠す
		_newsEnableController.enableNews( false );

		_scoutGazeLineMc = ResourceManager.getInstance().createResource("camzoomMc", "Scout/scout.swf");
		_scoutGazeLineMc.x = 512;
		_scoutGazeLineMc.y = 288;
		_parent.addChild(_scoutGazeLineMc);
		ZnUtils.playLabel(_scoutGazeLineMc, "in");
		AsSoundManager.getInstance().playSe(36, 1, 2, 0);
		_scoutDone();
	}
	/// <summary>
	/// Needs both conditions: the zoom clip on end and a reply received. A late reply leaves the
	/// flow waiting on end. The skip button is removed here, before the result branch.
	/// </summary>
	protected void _controlScoutAnime(){
		if(AScomp.currentFrameLabel(_scoutGazeLineMc) == "zoom2" || AScomp.currentFrameLabel(_scoutGazeLineMc) == "zoom3"){
			AsSoundManager.getInstance().playSe(36, 1, 0, 0);
		}
		if(AScomp.currentFrameLabel(_scoutGazeLineMc) == "end" && _scoutResult != CANCEL){
			//お知らせ表示を戻す
			_newsEnableController.enableNews( true );
			
			ButtonManager.getInstance().delButton(_skipBtn, true);
			_skipBtn.visible(false);
			
			if(_scoutResult == SUCCESS){
				//成功
				_step(PHASE_SUCCESS_IN);
			} else {
				//失敗
				_step(PHASE_FAILED_IN);
			}
		}
	}
	
	/// <summary>
	/// Merges non-script items by spec into one inventory entry each, all in category 5; three
	/// identical meats become one entry with num 3. _scoutResult is then set to CANCEL to mark the
	/// reply as pending.
	/// </summary>
	protected void _scoutDone(){
		ArrayList	aItemInventory	= new ArrayList();
		foreach( ScoutItemMeat	meat in _selectMons.m_aItem )
		{
			if( meat.m_bScriptAdd )
			{
				continue;
			}
			ProfileItemMeat pMeat = meat.m_profile;
			//リストに入れる
			bool	bFound	= false;
			foreach( ProfileItemInventory	pInventory in aItemInventory )
			{
				if( pInventory.m_spec.isEqual( pMeat.m_spec ) )
				{
					bFound	= true;
					pInventory.m_num++;
					break;
				}
			}
			if( !bFound )
			{
				Hashtable	htItemData	= new Hashtable();
				htItemData[ "id" ]			= pMeat.m_id;
				htItemData[ "category" ]	= 5;
				htItemData[ "num" ]			= 1;
				ProfileItemInventory	pItemInventory	= new ProfileItemInventory( -1, -1, 0, -1, 0 );
				pItemInventory.setProfile( htItemData );
				aItemInventory.Add( pItemInventory );
			}
		}
		
		NetMediator.getInstance().request(new NetTaskScoutDone(new ZnCallback.NetResultCallback(_cbScoutDoneRecieve), _selectMons.m_profile.m_uniqId, aItemInventory));
		_scoutResult = CANCEL;
		
	}
	/// <summary>
	/// Applies the returned items to the user profile, adds the caught monster when the reply
	/// includes one, and records the outcome. Only now is the skip button registered and shown.
	/// </summary>
	protected void _cbScoutDoneRecieve(NetResult res){
		//ダミー側に追加
		foreach(Hashtable htItemInventory in res.data["aItem"] as ArrayList){
			ProfileItemInventory PItemInventory = new ProfileItemInventory(-1, -1,0, -1, 0);
			PItemInventory.setProfile(htItemInventory);
			ProfileSystem.m_profileUser.verifyItem(PItemInventory);
		}
		if(res.data["scoutMons"] != null){
			ProfileSystem.m_profileUser.addMonster(res.data["scoutMons"] as Hashtable);
		}
		
		if(AScomp.toBoolean(res.data["bScout"])){
			_scoutResult = SUCCESS;
		} else {
			_scoutResult = FAILED;
		}
		
		//スキップボタンを表示
		ButtonManager.getInstance().addButton(_skipBtn);
		_skipBtn.visible(true);
		_skipBtn.enable(true);
	}
	
	/// <summary>
	/// Plays the monster's reaction clip and the success telop together, with the success jingle
	/// over them.
	/// </summary>
	private void _stepSuccessIn(){
		MovieClip mons = ResourceManager.getInstance().createResource("monsAnimMc", "Scout/scout.swf");
		ASutil.GetMainDriver().AddInvisible(mons);
		_selectMons.setAnime(mons);
		
		_selectMons.setMotion("stay");
		_telopMc = ResourceManager.getInstance().createResource("successMc", "Scout/scout.swf");
		ZnUtils.playLabel(mons, "in");
		ZnUtils.playLabel(_telopMc.getChildByName("baseMc"), "in");
		
		_parent.addChild(_telopMc);
		AsSoundManager.getInstance().playMe(5, 1, true, true);
		_sJingleWaitCount = 0;
	}
	
	/// <summary>
	/// Proceeds only when the monster animation, the telop's stay label and the jingle have all
	/// finished.
	/// </summary>
	private void _controlSuccessIn(){
		_sJingleWaitCount++;
		
		if(!_selectMons.isAnime() && AScomp.currentFrameLabel(_telopMc.getChildByName("baseMc")) == "stay" && !AsSoundManager.getInstance().isPlayMe()){
			_step(PHASE_GET_TITLE);
		}
	}
		
	// 初めてならここで称号獲得出現
	private void _stepGetTitle()
	{
		PlayerProfileManager.getInstance().openNewTitle(_parent);
	}

	/// <summary>
	/// Waits until the title display reports it has ended before trying the success script.
	/// </summary>
	private void _controlGetTitle()
	{
		if( PlayerProfileManager.getInstance().newTitleEnd() ) {
			//成功したならここで成功スクリプト開始
			_step(PHASE_SUCCESS_SCRIPT);
		}
	}
	
	/// <summary>
	/// Event 302 runs if it starts, and _cbEndScriptSuccess then goes to the exit message;
	/// otherwise the message follows directly.
	/// </summary>
	private void _stepSuccessScript(){
		if( EventScriptManager.getInstance().checkStart( new ZnCallback.IntCallback(_cbEndScriptSuccess), 302, delegate(uint eventId, ArrayList aParam) { return true; }, null ) ){
			_step(PHASE_EVENT_SCRIPT);
		}else{
			_step(PHASE_EXIT_MES);
		}
	}
	
	private void _controlSuccessScript(){
		//制御なし＞スクリプト完了後にフェーズを変えているため
	}
	
	private void _cbEndScriptSuccess(int result){
		_step(PHASE_EXIT_MES);
	}
	
	/// <summary>
	/// The failure telop, the monster's smoke effect and the failure SE all start together.
	/// </summary>
	private void _stepFailedIn(){
		_telopMc = ResourceManager.getInstance().createResource("failedMc", "Scout/scout.swf");
		ZnUtils.playLabel(_telopMc.getChildByName("baseMc"), "in");
		_parent.addChild(_telopMc);
		_selectMons.startSmoke();
		AsSoundManager.getInstance().playSe(45, 1, 2, 0);
	}
	
	/// <summary>
	/// Only the smoke effect gates this phase; the telop's own animation is not checked.
	/// </summary>
	private void _controlFailedIn(){
		//煙終了したら
		if(_selectMons.isEndSmoke()){
			_step(PHASE_EXIT_MES);
		}
	}
	
	/// <summary>
	/// Picks message 735 or 745 by result, each formatted with the selected monster's nick.
	/// </summary>
	private void _stepExitMes(){
		ArrayList aMes = new ArrayList();
		if (_scoutResult == SUCCESS){
			aMes.Add(Printf.printf(MessageManager.getInstance().getMessage(735), _selectMons.m_profile.m_nick));
		} else {
			aMes.Add(Printf.printf(MessageManager.getInstance().getMessage(745), _selectMons.m_profile.m_nick));
		}
		_openCharacterWindow(aMes, 2, new ZnCallback.CharWndCallback(_cbCharWndDecide));
	}	
	
	private void _controlExitMes(){
		if(_charWnd.isClosed()){
			_step(PHASE_END);
		}
	}
	
	/// <summary>
	/// Locks monster and property input first. A script-set forbid flag swaps the yes/no prompt for
	/// the script's message.
	/// </summary>
	protected void _stepNoScoutYesNo(){
		_setMonsBtn(false);
		_setPropatyBtn(false, true);
		ProcessMain.getInstance().m_teamBBS.enable( false );
		
		if(_bForbidScoutCancel)
		{
			_step(PHASE_FORBID_CANCEL);
		}
		else
		{
			_openCharacterWindowId(759, 1, new ZnCallback.CharWndCallback(_cbCharWndDecide));
		}
	}
	
	/// <summary>
	/// Button 0 leaves the scout. Any other choice returns to selection with two candidates or to
	/// food selection with one.
	/// </summary>
	protected void _controlNoScoutYesNo(){
		if(_charWnd.isClosed()){
			if(_charWnd.selectedBtnId == 0){
				//スカウトを終了する
				_step(PHASE_NO_SCOUT_OUT);
			} else {
				//スカウト戻る
				if(_aScoutList.Count > 1){
					//選択へ
					_step(PHASE_SELECT_MONS);
				} else {
					//餌の選択へ
					_step(PHASE_FOOD_SELECT);
				}
			}
		}
	}
	
	/// <summary>
	/// With one candidate, this pops the button state pushed by _startFoodScout and returns every
	/// used item to the inventory without refreshing the label. With two candidates, the no-scout
	/// button only shows during selection, after a cancel has already returned the food.
	/// </summary>
	protected void _stepNoScoutOut(){
		NetMediator.getInstance().request(new NetTaskResumeBattleClear(new ZnCallback.NetResultCallback(_cbNoScoutRecieve)));
		
		//ソロでのキャンセルはアイテムを返却
		if(_aScoutList.Count == 1){
			_endFoodScout();
			//アイテムを返す
			ArrayList aItem = _selectMons.getUseItem();
			foreach(ProfileItemMeat pItem in aItem){
				_addItemNum(pItem, false);
			}
		}
	}
	private void _controlNoScoutOut(){
	}
	
	/// <summary>
	/// The scout ends only after the server acknowledges the request.
	/// </summary>
	protected void _cbNoScoutRecieve(NetResult res){
		_step(PHASE_END);
	}
	
	protected void _stepForbidCancel()
	{
		_openCharacterWindow(new ArrayList() { _strForbidScoutCancelMessage }, 2, new ZnCallback.CharWndCallback(_cbCharWndDecide));
	}
	
	/// <summary>
	/// After the forbid message closes, the flow returns to where the player was, as in the no
	/// choice of _controlNoScoutYesNo.
	/// </summary>
	protected void _controlForbidCancel()
	{
		if(_charWnd.isClosed()){
			//スカウトに戻る
			if(_aScoutList.Count > 1){
				//選択へ
				_step(PHASE_SELECT_MONS);
			} else {
				//餌の選択へ
				_step(PHASE_FOOD_SELECT);
			}
		}
	}
	
	/// <summary>
	/// Locks food, BBS and property input while the script's message shows, and
	/// _controlDecideMaxFood unlocks them.
	/// </summary>
	protected void _stepDecideMaxFood()
	{
		_enableSelectFood(false);
		ProcessMain.getInstance().m_teamBBS.enable( false );
		_setPropatyBtn(false, true);
		_openCharacterWindow( new ArrayList() { _strDecideFoodMaxMessage }, 2, new ZnCallback.CharWndCallback(_cbCharWndDecide));
	}
	
	protected void _controlDecideMaxFood()
	{
		if(_charWnd.isClosed()){
			_enableSelectFood(true);
			ProcessMain.getInstance().m_teamBBS.enable( true );
			_step(PHASE_FOOD_SELECT);
		}
	}
	
	//!EventScript
	protected void _stepEventScript()
	{
		//シナリオ再生中はポーズさせる
	}
	
	/// <summary>
	/// Polls for the script to shut down; script callbacks may also have changed the phase while it
	/// ran.
	/// </summary>
	protected void _controlEventScript()
	{
		if(EventScriptManager.getInstance().isShutdown()){
			_exitEventScript();
		}
	}
	
	/// <summary>
	/// Assigns _phase instead of calling _step, so the resumed phase's entry method does not run
	/// again and _prevPhase is left unchanged.
	/// </summary>
	private void _exitEventScript()
	{
		_phase = _prevPhase;
	}
	protected void _stepEnd(){
		//releaseはMainで
	}
	/// <summary>
	/// Each entry is a clone, so later count changes on the profile do not alter this snapshot.
	/// </summary>
	private void _updateItem(){
		_aItem = new ArrayList();
		//_aItemは捨てられた時に足すのに使ってるだけっぽい
			
		ArrayList	items = ProfileSystem.m_profileUser.getItemInventoryAry(5);
		foreach(ProfileItemInventory p in items){
			_aItem.Add(p.clone());
		}
	}
	/// <summary>
	/// Read-modify-write on the profile count with no lower bound; _addFood ensures the count is
	/// above zero for player-chosen food.
	/// </summary>
	private void _decItemNum(ProfileItem item){
		//スカウト用アイテムの減らし方
		int haveNum = ProfileSystem.m_profileUser.getItemNum(item.m_category, item.m_id);
		haveNum--;
		ProfileSystem.m_profileUser.setItemNum(item.m_category, item.m_id, haveNum);
			
		_updateFoodItem();
	}
	/// <summary>
	/// Passing false skips the label refresh when the screen is about to close.
	/// </summary>
	private void _addItemNum(ProfileItem item, bool bDisp = true){
		int haveNum = ProfileSystem.m_profileUser.getItemNum(item.m_category, item.m_id);
		haveNum++;
		ProfileSystem.m_profileUser.setItemNum(item.m_category, item.m_id, haveNum);
		
		if(bDisp){
			_updateFoodItem();
		}
	}
	/// <summary>
	/// The count is formatted by ZnUtils.int2zen and followed by message 108.
	/// </summary>
	private void _updateFoodItem(){
		int haveNum = ProfileSystem.m_profileUser.getItemNumBySpec(m_meatSpec);
		TextControl.setText((DisplayObjectContainer)_foodBtnMc.getChildByTree("meatC5.meatNumMc.textDt"), ZnUtils.int2zen(haveNum)+MessageManager.getInstance().getMessage(108), false, true);
	}
	private int _haveFoodNum(){
		return ProfileSystem.m_profileUser.getItemNumBySpec(m_meatSpec);
	}
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so a pending scripted add skips every check. Otherwise
	/// food is added only when owned, accepted by the monster and with stock below 99. With 0 owned
	/// the zero message shows; with 3 owned but the monster full or stock at 99, the max message
	/// shows. Both refusals re-enable ButtonManager.
	/// </summary>
	private void _addFood(){
		//楕円ストックがいっぱいか
		int stockNum = _stockFood.m_num; 
		int haveNum = _haveFoodNum();
		
		//所持数量と現在ストック数
		_selectItem = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(m_meatSpec) as ProfileItemMeat;
		if(haveNum > 0 && _selectMons.isAddItem() && stockNum < 99  || _numScriptAddFood > 0){
			_step(PHASE_FOOD_USE);
		} else {
			ButtonManager.getInstance().enable(true);
			_enableSelectFood(false);
			// チームＢＢＳの表示位置指定
			ProcessMain.getInstance().m_teamBBS.enable( false );
			_setPropatyBtn(false, true);
			if(haveNum == 0){
				_step(PHASE_FOOD_ZERO);
			} else {
				_step(PHASE_FOOD_MAX);
			}
		}
	}
	/// <summary>
	/// Undoes one addition: the item goes back to the inventory, is removed from the monster, and
	/// the count label is redrawn.
	/// </summary>
	private void _cbDeleteFood(ProfileItemInventory profile){
		//ゲームプロファイルを足して
		ProfileItemMeat pItem = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(profile.m_spec) as ProfileItemMeat;
		_addItemNum(pItem);
		_selectMons.delItem(pItem);
		_updateFoodItem();
	}
	/// <summary>
	/// Runs all icon jumps in one parallel container; its end event drives the next phases.
	/// </summary>
	private void _jumpFoodToMonster(){
		_animeScene = new AnimSceneContainer();
		_animeScene.clearScene();
		_animeScene.bParallel = true;
		_animeScene.addScene(_createSceneJumpFoodToMonster());
		_animeScene.addEventListener("APPEVENT_END_ANIM", _onEndJumpFood);
		_animeScene.start();
	}
	/// <summary>
	/// Removes the listener so it fires once, then chains scout out, a slide back to the x of
	/// mons1Mc, and the net animation.
	/// </summary>
	protected void _onEndJumpFood(CEvent cevent){
		_animeScene.removeEventListener("APPEVENT_END_ANIM", _onEndJumpFood);
		_nextPhase = PHASE_MOVE_MONS;
		_moveNextPhase = PHASE_SCOUT_START;
		_moveX = (_scoutMc.getChildByName("mons1Mc") as MovieClip).x;
		_moveMons = _selectMons;
		_step(PHASE_SCOUT_OUT);
	}
	/// <summary>
	/// The launch gap is 30 frames divided by the icon count, truncated and capped at
	/// _ICON_JUMP_DELAY. 10 icons give 3 then 2, 20 give 1.5 then 1, and 40 give 0.75 then 0, so
	/// every icon starts at once. Icon i starts at i times the gap. With no icons the loop never
	/// runs and the end event comes from an empty container.
	/// </summary>
	protected AnimScene _createSceneJumpFoodToMonster(){
		AnimSceneContainer	scene = new AnimSceneContainer();
		scene.bParallel	= true;
		
		ZnRandom	rand				= ZnRandom.globalInstance();
		int			itemIconFrame		= 30;
		float 		nextDelay			= 0;
		
		float itemIconCount		= _stockFood.getItemIconArray().Count;
		float delay = (itemIconCount != 0) ? itemIconFrame/itemIconCount : AScomp.toFloat(_ICON_JUMP_DELAY);
		
		delay = Mathf.Min(AScomp.toInt(delay), _ICON_JUMP_DELAY);
		
		_aItemIconMc = new ArrayList();
		ArrayList iconArray = _stockFood.getItemIconArray();
		foreach(ScoutItemIcon2 icon in iconArray){
			Sprite	iconSpr			= icon.m_iconSpr;
			AsPoint	iconStartPos	= new AsPoint(iconSpr.localToGlobal(new AsPoint().v));
			AsPoint	iconTargetPos	= _selectMons.m_monster.m_breathGlobalPos;
			// Bounds are measured against the stage before the sprite is reparented and then
			// reapplied as width and height, so the icon keeps its on-screen size in the new clip.
			Rectangle rect = iconSpr.getBounds(_parent.stage as DisplayObject);
			// iconスプライトをMCに入れて
			MovieClip	iconMc		= new MovieClip();
			iconMc.addChild(iconSpr);
			// add to Clip
			_parent.addChild(iconMc);
			iconSpr.width = rect.width;
			iconSpr.height = rect.height;
			
			iconMc.x = iconStartPos.x;
			iconMc.y = iconStartPos.y;
			
			AnimSceneContainer	moveScene	= new AnimSceneContainer();
			// The target is the monster's breath position plus getRange16(0, 8) minus 4 on each
			// axis; height and duration get their own random extras.
			iconTargetPos.x += rand.getRange16(0, _ICON_JUMP_X_RND)-_ICON_JUMP_X_RND*0.5f;
			iconTargetPos.y += rand.getRange16(0, _ICON_JUMP_Y_RND)-_ICON_JUMP_Y_RND*0.5f;
			float			height		= _ICON_JUMP_HEIGHT+rand.getRange16(0, _ICON_JUMP_HEIGHT_RND);
			int				jumpFrame	= _ICON_JUMP_FRAME+rand.getRange16(0, _ICON_JUMP_FRAME_RND);
			moveScene.addScene(new ASJumpClip(iconMc, jumpFrame, iconStartPos, iconTargetPos, 1, 1, height, false, true));
			// After the jump, the ASFunction step calls _cbASFunction, which detaches the icon
			// clip.
			moveScene.addScene(new ASFunction(iconMc, new ASFunction.StartCallback(_cbASFunction)));
			_aItemIconMc.Add(iconMc);
			
			scene.addSceneDelay(AScomp.toInt(nextDelay), moveScene);
			
			nextDelay += delay;
		}
		
		return scene;
	}
	
	protected void _cbASFunction(ASFunction asf, MovieClip mc){
		mc.parent.removeChild(mc);
	}
	
	private void _openCharacterWindowId(int mesId, int btnType, ZnCallback.CharWndCallback _cbFunc){
		_openCharacterWindow(new ArrayList(new string[]{MessageManager.getInstance().getMessage(mesId)}), btnType, _cbFunc);
	}
	/// <summary>
	/// Every message goes through this path and is placed in _scoutMc at a fixed point. btnType 1
	/// is used only for the no-scout prompt, whose selectedBtnId is read; all other messages use 2.
	/// </summary>
	private void _openCharacterWindow(ArrayList aMes, int btnType, ZnCallback.CharWndCallback _cbFunc){
		_charWnd.changeCharacter(PHASE_FOOD_MAX);
		_charWnd.changeWindow(0);
		AsPoint pos = new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568);
		_charWnd.setParentAndPos(_scoutMc, pos);
		_charWnd.setMessage(aMes, btnType, _cbFunc, false);
	}
	
	/// <summary>
	/// Only closes the window; each phase's control method polls isClosed to move on.
	/// </summary>
	private void _cbCharWndDecide(CharaWnd charWnd){
		charWnd.close();
	}
	
	protected void _setMonsBtn(bool enable){
		foreach(ScoutMonster m in _aScoutList){
			m.setMonsBtn(enable);
		}
	}
	/// <summary>
	/// While a monster is selected, only its property button changes; with none selected, every
	/// candidate's button does.
	/// </summary>
	protected void _setPropatyBtn(bool enable, bool bVisible){
		foreach(ScoutMonster m in _aScoutList){
			//選択制で選択しているモンスター以外を操作
			if(_selectMons != null && !_selectMons.Equals(m)){
				continue;
			} 
			
			m.setPropatyBtn(enable, bVisible);
		}
	}
	
	/// <summary>
	/// Registration with ButtonManager follows the visible and enabled state, so a hidden button is
	/// also unregistered.
	/// </summary>
	protected void _setNoScoutBtn(bool enable){
		if(enable){
			ButtonManager.getInstance().addButton(_noScoutBtn);
		} else {
			ButtonManager.getInstance().delButton(_noScoutBtn, true);
		}
		_noScoutBtn.visible(enable);
		_noScoutBtn.enable(enable);
	}
	
	/// <summary>
	/// The scout button always follows the requested state, but a script-set disable flag forces
	/// the food, cancel and stock controls off.
	/// </summary>
	private void _enableSelectFood(bool enable){
		_scoutBtn.enable(enable);
		
		if(_bDisableFoodButton)
		{
			//スクリプト上で使えないは
			enable = false;
		}
		
		_updateFoodItem();
		
		_foodBtn.enable(enable);
		_cancelBtn.enable(enable);
		
		if(_stockFood != null){ _stockFood.enable(enable); }//入れた餌
	}
	
	/// <summary>
	/// With the food button held and the cap starting at 15, the first repeat fires after 16 frames
	/// and the cap halves to 7. Later repeats follow after 8, 4 and 2 frames, then every frame once
	/// the cap reaches 0. Sliding off the button drops the hold.
	/// </summary>
	protected void _repertButton(){
		if(_downButton != null){
			ButtonBase butn = _getRepertButton();
			
			if(_downButton.Equals(butn)){
				_countRepert ++;
				if(_countRepert > _countRepertMax){
					_countRepertMax /= 2;
					_countRepert = 0;
					_cbSelectFood(_downButton, null);
				}
			}else{
				_resetRepert();
			}
		}
	}
	
	/// <summary>
	/// The food button is the only control that repeats.
	/// </summary>
	private ButtonBase _getRepertButton(){
		if(_foodBtn.isOnMouse()) return _foodBtn;
		return null;
	}
	private void _resetRepert(){
		_downButton = null;
	}
	
	private void _selectOut(){
		_clearSelectedFood();
		_endFoodScout();
	}
	/// <summary>
	/// Returns every item on the selected monster to the inventory, empties the stock display and
	/// re-snapshots the inventory; it does nothing when no monster is selected.
	/// </summary>
	private void _clearSelectedFood(){
		if(_selectMons != null){
			ArrayList	items = _selectMons.clearUseItem();
			_selectMons.setBasePer();
			_stockFood.reset();
			foreach(ProfileItemMeat item in items){
				_addItemNum(item, true);
			}
			_updateItem();
		}
	}
	/// <summary>
	/// Pushes the ButtonManager state before adding the food buttons; each path out must pop it
	/// once via _endFoodScout, as scout, cancel and solo no-scout do.
	/// </summary>
	protected void _startFoodScout(){
		ButtonManager.getInstance().push();

		ButtonManager.getInstance().addButton(_scoutBtn);
		ButtonManager.getInstance().addButton(_cancelBtn);
		ButtonManager.getInstance().addButton(_foodBtn);
		
		_scoutBtn.visible(true);
		_cancelBtn.visible(true);
		
		if (!bStartedBBS)
		{
			ProcessMain.getInstance().m_teamBBS.start( _parent, ButtonManager.getInstance(), ProcessMain.TeamBBSAdapter.DISP_TYPE.SCOUT, delegate(bool bOpened)
			{
				this._shortCutMenu.setEnable(!bOpened);
			} );
			
			bStartedBBS = true;
		}
	
		//チームBBSガイド
		ProcessMain.getInstance().m_teamBBS.show(true).enable(true);
	}
	
	private void _endFoodScout(){
		// チームＢＢＳを隠す
		ProcessMain.getInstance().m_teamBBS.enable( false );

		ButtonManager.getInstance().pop();
	}
	
	/// <summary>
	/// Returns false while a menu or status window holds _touchMonsProf, so taps cannot stack
	/// menus. A hit counts only with the team BBS closed and the monster's status visible.
	/// </summary>
	protected bool _checkTouchMons(){
		if(_touchMonsProf != null){
			return false;
		}
		
		AsPoint pt = InputManager.getInstance().getPoint();
		foreach(ScoutMonster s in _aScoutList){
			if ( !ProcessMain.getInstance().m_teamBBS.m_bOpened && s.m_statusMc.visible && s.isHit(pt)) {
				_touchMonsProf = s.m_profile;
				//ショートカットメニューを表示
				_shortCutMenu.open(_parent, new ZnCallback.IntCallback(_cbMonsterMenu), _bSelectSe, 1);
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Choice 2 opens the status window for the touched monster; any other choice releases the
	/// touch.
	/// </summary>
	protected void _cbMonsterMenu(int select){
		//選択されたメニューによってフェーズ分岐
		if(select == 2){
			_openStatusWindow();
		} else {
			_touchMonsProf = null;
		}
	}
	
	/// <summary>
	/// Pushes the button state so the status window has sole input; _cbStatusExit releases it and
	/// pops.
	/// </summary>
	protected void _openStatusWindow(){
		if(_touchMonsProf == null){return;}
		ButtonManager.getInstance().push();
		_statusWindow = new MonsterStatusWindow(_parent);
		_statusWindow.open(_touchMonsProf, false, false, false, false, null, false, false, true);
		_statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _cbStatusExit);
	}
	protected void _cbStatusExit(CEvent cevent){
		_statusWindow.release();
		_statusWindow = null;
		_touchMonsProf = null;
		ButtonManager.getInstance().pop();
	}
	
	/// <summary>
	/// One fixed item spec stands for every food this screen offers.
	/// </summary>
	private ItemSpec m_meatSpec{
		get { return ItemSpec.getSpecFromId(327680); }
	}
	
	//ボタンの処理ちゅう。
	//モンスターを選択した
	protected void _cbSelectMons(int uniqueId){
		_bSelectSe = true;
		_setMonsBtn(false);
		_setPropatyBtn(false, true);
		_setNoScoutBtn(false);
		foreach(ScoutMonster m in _aScoutList){
			if(m.m_profile.m_uniqId == uniqueId){
				_selectMons = m;
			} else {
				m.visibleStatus(false, false);
			}
		}
		
		DebugUtil.assert(_selectMons != null, "選択したモンスターのデータが不正 - ScoutMain._cbSelectMons");
		
		_changeMoveMons(_selectMons, (_scoutMc.getChildByName("monsScoutLayMc") as MovieClip).x, PHASE_SCOUT_IN);
	}
	
	/// <summary>
	/// Opens the status window for the candidate whose unique id matches the button's.
	/// </summary>
	protected void _cbPropatyMons(int uniqueId){
		foreach(ScoutMonster m in _aScoutList){
			if(m.m_profile.m_uniqId == uniqueId){
				_touchMonsProf = m.m_profile;
				_openStatusWindow();
				break;
			}
		}
	}
	
	//餌を入れたとき
	protected void _cbSelectFood(ButtonBase button, AsPoint pt){
		ButtonManager.getInstance().enable(false);	//連続で補給の防止、ボタンを無反応にしておく
		_addFood();
	}
	/// <summary>
	/// When the script's decide flag is set and the monster can still take food, the script message
	/// shows and the scout does not start. Otherwise input is wound down and the flying-food scene
	/// starts the rest of the chain.
	/// </summary>
	protected void _cbScout(ButtonBase button, AsPoint pt){
		if ( _bDecideFoodMax && _selectMons.isAddItem() ) {
			// スクリプトで、何かを食べさせたら終わりになる
			_step(PHASE_DECIDE_MAX_FOOD);
			return;
		}
		// スカウト開始
		AsSoundManager.getInstance().playSe(60, 1, 2, 0);
		// フェードアウトBGM;模様
		AsSoundManager.getInstance().fadeOutBgm(30, false);
		
		_shortCutMenu.setEnable(false);
		_endFoodScout();
		_stockFood.visible(false);
		_setPropatyBtn(false, false);
		
		// チームＢＢＳを隠す
		ProcessMain.getInstance().m_teamBBS.enable( false ).show( false );
		
		_jumpFoodToMonster();
	}
	
	/// <summary>
	/// Food is returned before the slide back. _selectMons stays set until _stepSelectMons clears
	/// it, so _setPropatyBtn here only touches the selected monster. After the out animation, the
	/// monster slides back to _defX and selection resumes.
	/// </summary>
	protected void _cbCancelScout(ButtonBase button, AsPoint pt){
		_bSelectSe = false;
		_selectOut();
		_aIgnoreMonster = new ArrayList();
		foreach(ScoutMonster m in _aScoutList){
			if(_selectMons != m){
				_aIgnoreMonster.Add(m);
			}
		}
		_moveNextPhase = PHASE_SELECT_MONS;
		_moveMons = _selectMons;
		_moveX = _defX;
		_nextPhase = PHASE_MOVE_MONS;
		_clearSelectedFood();
		_setPropatyBtn(false, true);
		_selectMons.visibleMeter(false);
		
		_step(PHASE_SCOUT_OUT);
	}
	
	/// <summary>
	/// Forces the zoom to end and runs the control step at once; it advances only if the reply is
	/// in, which the skip button's late appearance ensures.
	/// </summary>
	protected void _cbSkipAnime(ButtonBase button, AsPoint pt){
		//ズームを強制的にやめる
		ZnUtils.StopLabel(_scoutGazeLineMc, "end");
		_controlScoutAnime();
	}
	
	protected void _cbNoScout(ButtonBase button, AsPoint pt){
		_setNoScoutBtn(false);
		_step(PHASE_NO_SCOUT_YESNO);
	}
	
	/// <summary>
	/// Solo-mode cancel: food input is locked before the same yes/no prompt opens.
	/// </summary>
	private void _cbNoScoutOnce(ButtonBase button, AsPoint pt){
		_enableSelectFood(false);
		// チームＢＢＳ指定
		ProcessMain.getInstance().m_teamBBS.enable( false );
		_step(PHASE_NO_SCOUT_YESNO);
	}
	
	protected bool _cbClick(CEvent cevent){
		return false;
	}
	protected bool _cbUpMouse(CEvent cevent){
		_resetRepert();
		return false;
	}
	/// <summary>
	/// During selection a press may open the monster menu. During food selection a press that
	/// misses every monster arms the hold-repeat with a cap of 15.
	/// </summary>
	protected bool _cbDownMouse(CEvent cevent){
		switch(_phase){
		case PHASE_SELECT_MONS:
			//モンスターの画像を押し込んだ
			_checkTouchMons();
			break;
		case PHASE_FOOD_SELECT:
			if(!_checkTouchMons()){
				ButtonBase butn = _getRepertButton();
				_downButton = butn;
				_countRepert = 0;
				_countRepertMax = 15;
			}
			break;
		}
		return false;
	}

	#region EventScript
	/// <summary>
	/// Scriptの命令
	/// </summary>
	/// 退避できなくさせる
	private EventScriptReturnObject _commandCallBack_CMD_SCOUTFORBIDDONTSCOUT( ArrayList aArg )
	{
		// Expects one string, kept as the message. The flag is never cleared in this class, so
		// every later no-scout attempt shows that message instead of the prompt.
		DebugUtil.assert( aArg.Count == 1, "ScoutMain.as:scoutForbidDontScout" );
		DebugUtil.assert( aArg[0].GetType() == typeof(string), "ScoutMain.as:scoutForbidDontScout" );
		_bForbidScoutCancel = true;
		_strForbidScoutCancelMessage = (string)aArg[0];
		
		return null;
	}
	
	/// <summary>
	/// Scriptの命令
	/// </summary>
	/// 餌ボタンを無効にする
	private EventScriptReturnObject _commandCallBack_CMD_SCOUTDISABLEFOODBUTTON( ArrayList aArg )
	{
		// An argument of 1 disables the food controls and any other value re-enables them; it
		// applies on the next _enableSelectFood call.
		DebugUtil.assert( aArg.Count == 1, "ScoutMain.as:scoutDisableFoodButton" );
		_bDisableFoodButton = 1 == AScomp.toInt( aArg[0] );
		
		return null;
	}
	
	/// <summary>
	/// Scriptの命令
	/// </summary>
	/// 食べ物を入れさせる
	private EventScriptReturnObject _commandCallBack_CMD_SCOUTADDFOOD( ArrayList aArg )
	{
		// Arguments are an item id and a count. The script is put to sleep, and food selection
		// then feeds that many items before waking it again; a count of 0 wakes it at once.
		DebugUtil.assert( aArg.Count == 2, "ScoutMain.as:scoutAddFood" );
		// 食事ステートに移行
		_scriptAddFoodId = AScomp.toInt(aArg[0]);
		_numScriptAddFood = AScomp.toInt(aArg[1]);
		EventScriptManager.getInstance().sleep();
		_step(PHASE_FOOD_SELECT);
		
		return null;
	}
	
	/// <summary>
	/// Scriptの命令
	/// </summary>
	/// 最大値を選択させないようにする
	private EventScriptReturnObject _commandCallBack_CMD_SCOUTUSEFOODALLDECIDE( ArrayList aArg )
	{
		// Expects one string. From then on, pressing scout while the monster can still take food
		// shows this message instead of starting the scout.
		DebugUtil.assert( aArg.Count == 1, "ScoutMain.as:scoutUseFoolAllDecide" );
		DebugUtil.assert( aArg[0].GetType() == typeof(string), "ScoutMain.as:scoutUseFoolAllDecide" );
		_bDecideFoodMax = true;
		_strDecideFoodMaxMessage = (string)aArg[0];
		
		return null;
	}
	
	
	#endregion
}
