/*
 * Resumes a scout sequence as a process. Construction starts resource and sound loading, and
 * control waits for both before building the black background and result clip. It then passes each
 * update to ScoutMain until ScoutMain reports m_bEnd. The exit step fades out and sets the resume
 * type to 0, and control returns false once the fade stops. The next process is formation when
 * system switch 11 is on; otherwise it is the area map, or the home menu if the scout ended with
 * m_bEvent.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class ScoutResumeProcess : ProcessBase
{
	protected const int _STEP_NONE = 0;
	protected const int _STEP_LOADING = 1;
	protected const int _STEP_SCOUT = 2;
	protected const int _STEP_EXIT = 3;

	/// <summary>
	/// The switch is checked each time this is read, and when it is on it overrides _nextProcessId.
	/// </summary>
	public override int m_nextProcessId { get { return ProfileSystem.getInstance().isSystemSwitch( 11 ) ? ProcessBase.PROCESS_ID_FORMATION : _nextProcessId; } }
	protected MovieClip _resultMc;
	//-----------------------------------
	//進行フェイズ
	protected int _phase = _STEP_NONE;
	protected Sprite _shape;
	protected ScoutMain _scoutMain;
	private int _nextProcessId;

	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public ScoutResumeProcess():base()
	{
		_scoutMain = null;
		_nextProcessId = PROCESS_ID_AREA_MAP;
		_step(_STEP_LOADING);
	}
    
	//-----------------------------------
	// 破棄
	//-----------------------------------
	public override void release()
	{
		if(_scoutMain != null)
		{
			_scoutMain.release();
			_scoutMain = null;
		}
		if(_shape != null && _shape.parent != null)
		{
			_shape.parent.removeChild(_shape);
		}
		_shape = null;
		if((_resultMc != null) && (_resultMc.parent != null))
		{
			_resultMc.parent.removeChild(_resultMc);
		}
		_resultMc = null;
		// The process removes itself from its parent before the base release runs.
		if((parent) != null)
		{
			parent.removeChild(this);
		}
		//親release
		base.release();
	}

	// ステップ実行
	protected void _step(int phase)
	{
		// A request for the current phase is ignored, so a step's setup runs only when the phase
		// actually changes.
		if(_phase != phase)
		{
			_phase = phase;
			switch(phase){
			case _STEP_LOADING:
				_stepLoading();
				break;

			case _STEP_SCOUT:
				_stepScout();
				break;

			case _STEP_EXIT:
				_stepExit();
				break;
			}
		}
	}

	// プロセス実行
	public override bool control()
	{
		switch(_phase){
		case _STEP_LOADING:
			_controlLoading();
			break;

		case _STEP_SCOUT:
			_controlScout();
			break;

		case _STEP_EXIT:
			// Only the exit step passes on a result; the loading and scout steps always return
			// true.
			return _controlExit();
		}
		return true;
	}

	/*
	 * フェイズ処理
	 */
	// リソースのロード
	protected void _stepLoading()
	{
		ResourceManager rcMng = ResourceManager.getInstance();
		rcMng.load(ScoutItemIcon2.getSwfPath(), null, null);
		rcMng.loadArray(ScoutMain.getRegistFileNameArray());
		rcMng.loadArray(ProfileSystem.m_pItemDataManager.getFileNameAryInCategory(5, 0, true));
		
		rcMng.load("UserInterface/UI_result.swf", null, null);
		rcMng.loadArray(MCMonsterIconProf.getSwfPath());
		ArrayList registBGM = ScoutMain.getRegistBgmFileNameArray();
		// foreach with int unboxes each entry, so these lists must hold int values.
		foreach(int i in registBGM) {
			AsSoundManager.getInstance().loadBgmResource(i);
		}

		ArrayList registSE = ScoutMain.getRegistSeFileNameArray();
		foreach(int i in registSE) {
			AsSoundManager.getInstance().loadSeResource(i);
		}
	}
	// リソースロード終了待ち
	protected void _controlLoading()
	{
		if( ResourceManager.getInstance().isLoaded() && AsSoundManager.getInstance().isLoaded() )
		{
			// _setup must come first, because _stepScout passes _resultMc to ScoutMain and that
			// field is only created in _setup.
			_setup();
			_step(_STEP_SCOUT);
		}
	}

	// スカウト準備
	protected void _stepScout()
	{
		MovieClip inc = new MovieClip();
		base.addChild(inc);
		// inc is added after _shape and _resultMc, so it sits above them in the display order.
		_scoutMain = new ScoutMain(inc, _resultMc);
		LoadingDisp.getInstance().hide();
		ProcessMain.getInstance().fadeIn(Config.DEFAULT_FADE_FRAME);
	}
	// スカウト実行
	protected void _controlScout()
	{
		_scoutMain.control();
		if(_scoutMain.m_bEnd == true)
		{
			if(_scoutMain.m_bEvent == true)
			{
				// Only changed when m_bEvent is true; otherwise the area map id set in the
				// constructor is kept.
				_nextProcessId = PROCESS_ID_HOME_MENU;
			}
			_step(_STEP_EXIT);
		}
	}

	// 終了処理
	protected void _stepExit()
	{
		ProcessMain.getInstance().fadeOut(Config.DEFAULT_FADE_FRAME);

		//プロファイルにリジュームタイプセット
		ProfileSystem.getInstance().m_resumeType = 0;
	}
	// 終了待ち
	protected bool _controlExit()
	{
		// Returns true while the fade is still running and false once isFadeStop reports true.
		if(ProcessMain.getInstance().isFadeStop() == false)
		{
			return true;
		}
		return false;
	}
	//==========================================
	//Mcセットアップ
	protected virtual void _setup()
	{
		ResourceManager rcMng = ResourceManager.getInstance();
		
		//背景黒塗り
		_shape = new Sprite();
		_shape.graphics.beginFill(0x000000, 1);
		_shape.graphics.drawRect(0, 0, 1024, 576);
		_shape.graphics.endFill();
		base.addChild(_shape);
		
		//リザルトMc
		_resultMc = rcMng.createResource("ResultMc", "UserInterface/UI_result.swf" );
		base.addChild(_resultMc);
		//リザルトMc非表示
		ZnUtils.StopLabel(_resultMc,"end2");
	}
}
