/*
 * Boots the pumpkin display tree and then drives per-frame work from Unity's Update. Start waits
 * for the asset cache and configures the clip behaviour. It then builds the top stage according to
 * Mode, attaches an AsMain main clip and a hidden container, and computes screen scaling. Each
 * Update maps the mouse into stage coordinates, counts down an optional GC, and ticks the timer
 * slots with elapsed milliseconds. It then sends ENTER_FRAME to the main callback and runs queued
 * delay jobs. The static instance lets other code reach the driver, and pause and quit events are
 * forwarded to the sound, payment and keyboard singletons.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class MainDriver : MonoBehaviour
{
	public enum EMode
	{
		TestMode,
		ObjMode,
		FixMode
	}
	public EMode Mode = EMode.TestMode;
	
	private MovieClip mMainMc;
	private DisplayObjectContainer mInvisibleObj;
	/// <summary>
	/// Called once per frame with an ENTER_FRAME event; while null, nothing is dispatched.
	/// </summary>
	private EventDispatcher.EventCallback mMainFunc = null;
	
	/// <summary>
	/// Frames left before a forced GC.Collect; 0 means none is pending. SetGc(3) collects on the
	/// third following Update, once.
	/// </summary>
	private uint mGcCounter = 0;

	//タイマー
	
	private const int mTimerEventNum = 10;
	/// <summary>
	/// SetTimerEvent, RemoveTimerEvent and Update index the first mTimerEventNum entries and call
	/// into each, so the array must hold that many non-null elements before they run.
	/// </summary>
	public TimerEvent[] mTimerEvent = null;

	public static MainDriver instance { get; set; }

	public MainDriver(){
		// Each construction overwrites the static, so the last MainDriver created is the one
		// others see.
		instance = this;
	}

	/// <summary>
	/// Only created in FixMode, where it wraps TopStage so one offset and scale move the whole
	/// tree.
	/// </summary>
	private Stage AdjustStage;
	private Stage TopStage;

	public MovieClip MainMc { get{ return mMainMc;} }
	public DisplayObjectContainer InvisibleObj { get{ return mInvisibleObj;} }
	
	public void AddInvisible(DisplayObject _Obj){
		mInvisibleObj.addChild(_Obj);
	}
	
	public void SetMainFunc(EventDispatcher.EventCallback value){
		mMainFunc = value;
	}
	
	public void SetGc(uint _Count){
		mGcCounter = _Count;
	}
	
	/// <summary>
	/// Takes the first free slot, meaning one with no function, and returns null when all ten are
	/// busy. _Timer is in milliseconds because Update passes elapsed time times 1000. A _Repeat of
	/// 2 fires twice and then frees the slot, while 0 or less repeats until removed.
	/// </summary>
	public TimerEvent SetTimerEvent(TimerEvent.EventCall _Func,float _Timer,int _Repeat = -1){
		for(int i = 0; i < mTimerEventNum; i++){
			if(mTimerEvent[i].IsSet())continue;
			mTimerEvent[i].Set(_Func,_Timer,_Repeat);
			return mTimerEvent[i];
		}
		return null;
	}
	
	/// <summary>
	/// Matches by reference and frees only the first matching slot; an unknown event is ignored.
	/// </summary>
	public void RemoveTimerEvent(TimerEvent _Event){
		for(int i = 0; i < mTimerEventNum; i++){
			if(mTimerEvent[i] != _Event)continue;
			mTimerEvent[i].Reset();
			break;
		}
	}

	public delegate bool DelayExecDelegate();
	private List<DelayExecDelegate> mDelayExecList = new List<DelayExecDelegate>();
	public void AddDelayExec(DelayExecDelegate d) { mDelayExecList.Add(d); }
	/// <summary>
	/// Runs every queued job once per frame; jobs returning true are dropped. Removal waits until
	/// after the loop, and the loop walks a copy, as a job may queue another.
	/// </summary>
	private void _ExecDelayExec()
	{
		List<DelayExecDelegate> deleteTargets = null;
		new List<DelayExecDelegate>(mDelayExecList).ForEach(d =>
		{
			if (d())
			{
				if (deleteTargets == null) deleteTargets = new List<DelayExecDelegate>();
				deleteTargets.Add(d);
			}
		});
		if (deleteTargets == null) return;
		deleteTargets.ForEach(d => { mDelayExecList.Remove(d); });
	}
	/// <summary>
	/// Jobs still queued, i.e. those that have not yet returned true.
	/// </summary>
	public int getDelayExecCount() { return mDelayExecList.Count; }

	private InputManager _inputManager;
	/// <summary>
	/// Until this is called, Update skips the mouse update.
	/// </summary>
	public void setInputManager()
	{
		_inputManager = InputManager.getInstance();
	}

	/// <summary>
	/// Screen offset and scale of the stage, set by screenAdjust and used to turn mouse pixels into
	/// stage coordinates.
	/// </summary>
	public UnityEngine.Vector2 StagePos = UnityEngine.Vector2.zero;
	public float StageScale = 1.0f;


	private InteractiveMovieClipBehaviour _mainBehaviour;
	
	public InteractiveMovieClipBehaviour GetMainBehaviour()
	{
		return _mainBehaviour;
	}
	// Use this for initialization
	IEnumerator Start ()
	{
		// -1 leaves the frame rate at the platform default; animation timing comes from setFps
		// below.
		Application.targetFrameRate = -1;
		
		_mainBehaviour = GetComponent("InteractiveMovieClipBehaviour") as InteractiveMovieClipBehaviour;
		_mainBehaviour.setFps(30.0f);
		_mainBehaviour.gotoAndStopFrame = 0;
		_mainBehaviour.flipY = true;
		_mainBehaviour.loop = false;
		_mainBehaviour.drawScale.x = 1.0f;
		_mainBehaviour.drawScale.y = 1.0f;
		_mainBehaviour.useSmoothTime = true;
		_mainBehaviour.useAccurateTiming = true;
		_mainBehaviour.renderOnAwake = false;
		_mainBehaviour.mouseInputCamera = GetComponent("Main Camera") as Camera;

		// Only the two landscape orientations may be auto-rotated to.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.orientation = ScreenOrientation.AutoRotation;

		// これ以前に初期化されると一部の初期化前処理に読み込まれるため、
		// ここで初期化している
		GameObject smartBeatObj = new GameObject ("SmartBeat");
		smartBeatObj.AddComponent<SmartBeat.SmartBeatBehaviour> ();

		CommonIndicator.getInstance ().show ();
		// The indicator stays visible while the cache is not ready, and the disk limit is set only
		// once it is.
		while (!Caching.ready)
			yield return 0;

		// 100 × 1024 × 1024 = 104,857,600 bytes.
		Caching.maximumAvailableDiskSpace = (100 * 1024 * 1024);


		CommonIndicator.getInstance ().hide ();

		MovieClipPlayer.swfLoggingOptions = MovieClipLoggingOptions.disabled;
		
		mMainFunc = null;

		ZenerUtil.TextLeadingOffset = (0.0f);
		
		// In TestMode neither branch of initTopStage runs, so this is null and mMainMc and
		// mInvisibleObj stay unset.
		Stage _Stage = initTopStage();
		if(_Stage != null){						
			AsMain _MainMc = new AsMain();
			mMainMc = _MainMc;
			_MainMc.Main();
			_Stage.addChild(mMainMc);
			
			mInvisibleObj = new DisplayObjectContainer();
			// Children parked here stay in the display tree but are not drawn.
			mInvisibleObj.visible = false;
			_Stage.addChild(mInvisibleObj);
			
		}

		// Runs after the stage is built, because its FixMode branch needs mMainMc and AdjustStage.
		screenAdjust();
		
		yield break;
	}

	private float _lastUpdateTime = 0f;

	// Update is called once per frame
	void Update ()
	{
		float ct = Time.time;
		// Milliseconds since the last frame, e.g. 0.033 s gives 33. On the first frame it is the
		// whole time since startup, because _lastUpdateTime starts at 0.
		float dt = (ct - _lastUpdateTime) * 1000f;
		_lastUpdateTime = ct;

		if (_inputManager != null)
		{
			// Unity's mouse origin is bottom-left, so y is flipped. With StageScale 1.25, StagePos
			// zero and a 720-pixel-high screen, a mouse at (640, 200) becomes (512, 416).
			_inputManager.updateMouse(
				(Input.mousePosition.x - StagePos.x) / StageScale , 
				(Convert.ToSingle(Screen.height) - Input.mousePosition.y - StagePos.y) / StageScale);
		}

		if(mGcCounter > 0){
			mGcCounter--;
			if(mGcCounter == 0)GC.Collect();
		}

		// Move returns true when a slot fires. Only positive repeat counts are decremented, so
		// slots set with -1 keep firing.
		for(int i = 0; i < mTimerEventNum; i++){
			if(!mTimerEvent[i].IsSet())continue;
			if(!mTimerEvent[i].Move(dt))continue;
			if(mTimerEvent[i].mRepeat > 0){
				mTimerEvent[i].mRepeat--;
				if(mTimerEvent[i].mRepeat == 0)mTimerEvent[i].Reset();
			}
		}

		InputManager.getInstance().updateAndroidKeyControl();
		
		// The main callback runs after timers and key input, and the delay jobs run after it.
		if(mMainFunc != null)mMainFunc(new CEvent(CEvent.ENTER_FRAME));
		 _ExecDelayExec();
	}

	/// <summary>
	/// While paused, the clip behaviour is disabled and sound, payment and keyboard are suspended;
	/// they are resumed in the same order on return.
	/// </summary>
	void OnApplicationPause( bool pauseStatus )
	{
		InteractiveMovieClipBehaviour mmcb = GetComponent("InteractiveMovieClipBehaviour") as InteractiveMovieClipBehaviour; 
		mmcb.enabled = !pauseStatus;
		
		if( pauseStatus )
			AsSoundManager.getInstance().suspend();
		else
			AsSoundManager.getInstance().resume();

		if( pauseStatus )
			InAppPaymentWrapper.getInstance().suspend();
		else
			InAppPaymentWrapper.getInstance().resume();

		if(pauseStatus)
			SystemKeyboard.getInstance().pause();
		else
			SystemKeyboard.getInstance().resume();
	}

	void OnApplicationQuit()
	{
		AsSoundManager.getInstance().finalize();
	}
	private Stage GetTopStage()
	{
		return TopStage;
	}

	/// <summary>
	/// ObjMode takes the stage of the clip behaviour, trying the interactive one first. FixMode
	/// takes the overlay camera's stage, wraps it in a new AdjustStage and makes the camera render
	/// the wrapper. Any other mode returns TopStage unchanged, which starts null.
	/// </summary>
	private Stage initTopStage(){
		if(Mode == EMode.ObjMode){
			MovieClipBehaviour mmcb = GetComponent("InteractiveMovieClipBehaviour") as MovieClipBehaviour; 
			if(mmcb == null)mmcb = GetComponent("MovieClipBehaviour") as MovieClipBehaviour; 
			TopStage = mmcb.stage;
		}
		if(Mode == EMode.FixMode){
			GameObject ang = GameObject.Find("Main Camera");
			if(ang == null)ang = GameObject.Find("SwfCamera");

			MovieClipOverlayCameraBehaviour mssoc = ang.GetComponent("MovieClipOverlayCameraBehaviour") as MovieClipOverlayCameraBehaviour; 
			TopStage = mssoc.stage;	
			
			AdjustStage = new Stage ();
			AdjustStage.addChild (TopStage);
			
			mssoc.stage = AdjustStage;	
		}
		return TopStage;
	}
	
	/// <summary>
	/// Projects a world point through the map camera, removes the letterbox offset and scales the
	/// result into 1024×576 coordinates.
	/// </summary>
	public Vector3 getScreenPoint(Vector3 vPosition)
	{
		Vector3 vResult = MapManager.GetInstance().GetMapCamera().WorldToScreenPoint(vPosition);
		vResult.x -= xAdjustPos;
		vResult.y -= yAdjustPos;
		
		vResult.x *= xAdjust;
		vResult.y *= yAdjust;
		return vResult;
	}
	public float xAdjust;
	public float yAdjust;
	public float xAdjustPos;
	public float yAdjustPos;
	
	/// <summary>
	/// Fits the base resolution inside the screen. For a 960×640 base on a 1136×640 screen,
	/// DensityX is 1.5 and DensityY is 1.775, so the height is fitted: StageScale is 1 and
	/// StagePos.x is (1136 − 960) / 2 = 88. Outside ObjMode, StageScale stays 1 and StagePos stays
	/// zero.
	/// </summary>
	private void screenAdjust(){
		float DensityX = Const.BaseResolution.x / Const.BaseResolution.y;
		float DensityY = Convert.ToSingle(Screen.width) / Convert.ToSingle(Screen.height);
		StageScale = 1.0f;
		StagePos = UnityEngine.Vector2.zero;

		float ScaleXY = 1.0f;
		float ResolutionX = Convert.ToSingle(1024);
		float ResolutionY = Convert.ToSingle(576);

		xAdjustPos = 0.0f;
		yAdjustPos = 0.0f;
		
		if(Mode == MainDriver.EMode.ObjMode)
		{
			//ObjModeはデフォルトではStageScaleは1で作っているので
			//全体的にスケールしたい場合はメインのObjのローカルスケールを変えて下さい
			//StageScaleはカメラ位置を調整する時とかマウス位置を計算する時に利用するのみ
			
			if (DensityY >= DensityX) {
				StageScale = Convert.ToSingle(Screen.height) / Const.BaseResolution.y;
				StagePos.x = (Convert.ToSingle(Screen.width) - Const.BaseResolution.x * StageScale) / 2.0f;
				StagePos.y = 0.0f;
			} else {
				StageScale = Convert.ToSingle(Screen.width) / Const.BaseResolution.x;
				StagePos.x = 0.0f;
				StagePos.y = (Convert.ToSingle(Screen.height) - Const.BaseResolution.y * StageScale) / 2.0f;
			}
			
			//小数になってしまう場合、アンチエイリアスされて線などおかしくなる場合があるので
			//ちゃんと確認して適切なスケールにして下さい
			
			GameObject _adjust = GameObject.Find("ScreenAdjust");
			if(_adjust != null)
			{
				if(DensityY >= DensityX)
					ScaleXY = 1.0f;
				else
					ScaleXY = DensityY / DensityX;
				
				_adjust.transform.localScale = new Vector3(ScaleXY, ScaleXY, 1.0f);
			}				
		}
		if(Mode == MainDriver.EMode.FixMode && mMainMc != null)
		{
			// FixMode applies whatever offset and scale were computed, which outside ObjMode are
			// zero and 1.
			AdjustStage.x = StagePos.x;
			AdjustStage.y = StagePos.y;
			AdjustStage.scaleX = StageScale;
			AdjustStage.scaleY = StageScale;
		}			

		// These use a fixed 1024×576 rather than the base resolution. Each factor simplifies to
		// 1024 / (1024 × StageScale), i.e. 1 / StageScale; for a 1280×720 screen at scale 1 the
		// offsets are 128 and 72.
		xAdjustPos = (Convert.ToSingle(Screen.width) - (Convert.ToSingle(ResolutionX) * StageScale)) * 0.5f;
		yAdjustPos = (Convert.ToSingle(Screen.height) - (Convert.ToSingle(ResolutionY) * StageScale)) * 0.5f;

		xAdjust = (Convert.ToSingle(ResolutionX)) / ((Convert.ToSingle(Screen.width) - (xAdjustPos * 2)));
		yAdjust = (Convert.ToSingle(ResolutionY)) / ((Convert.ToSingle(Screen.height) - (yAdjustPos * 2)));
	}
}

/// <summary>
/// One timer slot, counted as free while mFunc is null. Reset clears only mFunc, so the other
/// fields keep their old values until the next Set.
/// </summary>
[System.Serializable]
public class TimerEvent{
	public delegate void EventCall ();

	public float mTimer;
	public float mTimerCount;
	public EventCall mFunc;
	
	public int mRepeat;
	
	public TimerEvent(){
		Reset();
	}
	
	public void Set(EventCall _Func,float _Timer){
		// A repeat count of -1 means the slot fires until it is removed.
		Set(_Func,_Timer,-1);
	}
	
	public void Set(EventCall _Func,float _Timer,int _Repeat){
		mFunc = _Func;
		mTimer = _Timer;
		mTimerCount = 0;
		mRepeat = _Repeat;
	}

	public void Reset(){
		mFunc = null;
	}
	
	public bool IsSet(){
		return !(mFunc == null);
	}
	
	/// <summary>
	/// When the accumulated time reaches mTimer, the slot fires and the count restarts at 0,
	/// dropping any remainder. With mTimer 100 and 33 ms frames, it fires at 132 ms, i.e. every
	/// fourth frame.
	/// </summary>
	public bool Move(float _Time){
		mTimerCount += _Time;
		if(mTimerCount >= mTimer){
			if(mFunc != null)mFunc();
			mTimerCount = 0;
			return true;
		}
		return false;
	}
}
