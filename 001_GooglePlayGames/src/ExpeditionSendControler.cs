/*
 * Drives the expedition departure sequence as a phase machine. control(), called every frame, runs
 * the handler for the current phase, then updates the meat icons, monster icon, gauge, effects and
 * start window, and plays sounds on label or frame changes of the start clip. _setPhase() stores
 * the phase and runs its entry step. The flow goes from wait, through an optional event script, to
 * input wait, where the start window's answer lands in m_bSend. In pull mode, entered through
 * setPullMode(), a leftward drag sets a 0–1 power that scrubs the clip. Releasing at full power
 * launches, fades to black and ends, as reported by m_bEnd.
 */
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

/// <summary>
/// 探検出発時のコントロールクラス 
/// </summary>
public class ExpeditionSendControler
{
	private const string _LABEL_STOP = "stop";
	private const string _LABEL_IN = "in";
	private const string _LABEL_STAY_FIRST = "stay1";
	private const string _LABEL_PULL = "pull";
	private const string _LABEL_PULL_END = "pullEnd";
	private const string _LABEL_NEXT = "next";
	private const string _LABEL_STAY_NEXT = "stay_next";
	
	//--<<シンボルの定義>>-----
	private const string _SYMBOL = "HitPowerfulEffectMc";
	
	//--<<状態定義>>-----
	private const int _PHASE_WAIT				= 0;//待機
	private const int _PHASE_SCRIPT			= 1;//スクリプト再生
	private const int _PHASE_INPUT_WAIT	= 2;//入力待機
	private const int _PHASE_PULL_WAITING	= 3;//牽引待機
	private const int _PHASE_PULL_INPUT		= 4;//牽引入力
	private const int _PHASE_PULL_END		= 5;//牽引終了
	
	private const int _PHASE_CLOSE_START_POPUP	= 90;//開始ポップアップ終了待機
	private const int _PHASE_END			= 100;

	//--<<看板の状態定義>>-----
	private const string _LABEL_SIGNBOARD_IN	= "in";	//	表示
	private const string _LABEL_SIGNBOARD_STAY	= "stay";	//	表示完了
	private const string _LABEL_SIGNBOARD_NEXT	= "next";	//	「打ち出せ」に切り替わる
	private const string _LABEL_SIGNBOARD_STAY_NEXT	= "stay_next";	//	「打ち出せ」表示完了
	private const string _LABEL_SIGNBOARD_RETURN	= "return";	//	もとにもどる
	private const string _LABEL_SIGNBOARD_RETURN_NEXT	= "return_next";	//	もとにもどる
	
	/// <summary>
	/// Current phase. Change it only through _setPhase() so that the entry step runs.
	/// </summary>
	private int _phase;
	private MovieClip _mcBase;
	private MovieClip _mcAction;
	private MovieClip _mcSignboard;
	private ExpeditionStartWindow _expeditionStartWindow;
	private ExpeditionGauge _expeditionGauge;
	private ExpeditionMonsterIcon _iconMons;
	private List<ExpeditionMeatIcon> _aMeatIcon;
	private ExpeditionMainField _expeditionMainField;
	private ExpeditionInfoParam _expeditionInfo;
	private int _selectScout;
	private AsPoint _touchStart;
	private bool _bTouch;
    /// <summary>
    /// Pull power from 0 to 1. Mouse drags set it, it decays after release, and reaching 1 on
    /// release triggers the launch.
    /// </summary>
    private float _pow;
	
	// エフェクト制御
	private EffectManager _effectManager;
	
	/// <summary>
	/// Last label of _mcAction seen by control(). The phase handlers and m_bStay read it before
	/// control() updates it, so they see the previous call's label.
	/// </summary>
	private string _label;
	/// <summary>
	/// Last frame number of _mcAction, so sounds tied to a frame play only once.
	/// </summary>
	private int _frame;
	private bool _bSend;
	
	//--ターゲットのフレーム定義
	private int _framePull;
	private int _framePullEnd;
	private Fade _fade;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ExpeditionSendControler( PriorityExpedition priorityExpedition, ExpeditionMainField expeditionMainField, ExpeditionInfoParam expeditionInfo
		, int selectScout, Fade fadeProcess )
	{
		_frame = 0;
		_fade = fadeProcess;
		_aMeatIcon = new List<ExpeditionMeatIcon>();
		_pow = 0;
		
		//ゲージ入れる
		_expeditionMainField = expeditionMainField;
		
		//エフェクトマネージャ
		_effectManager = new EffectManager();

		_mcBase = expeditionMainField.m_mcBase;
		MovieClip mc = expeditionMainField.m_mcStart;
		_mcAction = mc;

		_expeditionInfo = expeditionInfo;
		_selectScout = selectScout;
		
		//探検サブトラム
		for( int i = 0; i < 4; i++ )
		{
			MovieClip mcSubTram = mc.getChildByName("subTram" + (i + 1) + "Mc") as MovieClip;
			if( 0 < i ){
				
				mcSubTram.visible = (selectScout == ExpeditionProcess.SELECT_SCOUT_REPEAT);
			}
		}
		_expeditionGauge = new ExpeditionGauge( _mcBase.getChildByName("gaugeNull") as DisplayObjectContainer );
		
		_mcSignboard = ResourceManager.getInstance().createResource( "signboardSetMc", "Expedition/UI_Expedition.swf");
		(priorityExpedition.getPriorityMc(PriorityExpedition.PRIO_SIGNBOARD) as DisplayObjectContainer).addChild(_mcSignboard);
		// The signboard stays on "stop" until pull input begins.
		setSignboardStop();
		
		//ゲージ増減
		InputManager.getInstance().addMouseCallback( this
			, 0
			, new InputManager.InputCallbackFunc(_cbMouseMove)
			, null
			, new InputManager.InputCallbackFunc(_cbMouseUp)
			, new InputManager.InputCallbackFunc(_cbMouseDown)
			, 0
		);
		
		// The callbacks are registered now but stay disabled until _phasePullInput() turns them
		// on.
		InputManager.getInstance().enableMouseCallback( this, false);

		_touchStart = new AsPoint();
		_bTouch = false;
		_pow = 0;
		
		_setPhase(_PHASE_WAIT);
	}
	
	//	アクションスクリプト再生中か
	public bool m_bStay {
		get {
			return _label == _LABEL_STAY_FIRST;
		}
	}
	//	リクエスト状態終了通知
	public bool m_bEnd
	{
		get {
			return _phase == _PHASE_END;
		}
	}
	//	戻り値
	public bool m_bSend {
		get {
			return _bSend;
		}
	}
	/// <summary>
	/// SWFの解放
	/// </summary>
	public void release()
	{
		// The mouse callback is removed before the objects it touches are released.
		InputManager.getInstance().delMouseCallback(this);
		
		_expeditionMainField = null;
		if( _expeditionStartWindow != null ){
			_expeditionStartWindow.release();
		}
		_expeditionStartWindow = null;
		
		if( _effectManager != null ) {
			_effectManager.release();
		}
		_effectManager = null;
		foreach(ExpeditionMeatIcon exMeat in _aMeatIcon){
			exMeat.release();
		}
		_aMeatIcon = null;
		
		_mcBase = null;
		if( _expeditionGauge != null ){
			_expeditionGauge.release();
		}
		_expeditionGauge = null;
		if( _mcSignboard != null && _mcSignboard.parent != null ){
			_mcSignboard.parent.removeChild(_mcSignboard);
		}
		_mcSignboard = null;
		if( _iconMons != null ){
			_iconMons.release();
		}
		_iconMons = null;
	}
	
	/// <summary>
	/// フェーズ移行
	/// </summary>
	private void _setPhase(int phase)
	{
		_phase = phase;
		switch(_phase)
		{
		case _PHASE_WAIT:
			_phaseWait();
			break;
		case _PHASE_SCRIPT:
			_phaseScript();
			break;
		case _PHASE_INPUT_WAIT:
			_phaseInputWait();
			break;
		case _PHASE_PULL_WAITING:
			_phasePullWaiting();
			break;
		case _PHASE_PULL_INPUT:
			_phasePullInput();
			break;
		case _PHASE_PULL_END:
			_phasePullEnd();
			break;
		case _PHASE_CLOSE_START_POPUP:
			_phaseCloseStartPopup();
			break;
		}
	}
	
	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		// A handler that changes the phase only affects which handler this switch runs on the next
		// call.
		int phaseProc = _phase;
		switch(phaseProc)
		{
		case _PHASE_WAIT:
			_controlWait();
			break;
		case _PHASE_SCRIPT:
			_controlScript();
			break;
		case _PHASE_INPUT_WAIT:
			_controlInputWait();
			break;
		case _PHASE_PULL_WAITING:
			_controlPullWaiting();
			break;
		case _PHASE_PULL_INPUT:
			_controlPullInput();
			break;
		case _PHASE_PULL_END:
			_controlPullEnd();
			break;
		case _PHASE_CLOSE_START_POPUP:
			_controlCloseStartPopup();
			break;
		}
		
		//	肉アイコン制御
		foreach(ExpeditionMeatIcon mi in _aMeatIcon){
			mi.control();
		}
		if( _iconMons != null ){
			_iconMons.control();
		}
		
		if( _expeditionGauge != null ){
			_expeditionGauge.control();
		}
		
		if( _effectManager != null ) {
			_effectManager.control();
		}
		
		//開始ポップアップのロジック制御
		if( _expeditionStartWindow != null ){
			_expeditionStartWindow.control();
		}
		
		// ---<< 状態記憶とサウンド再生 >>-------------------
		string nextLabel = ((MovieClipPlayer)_mcAction).currentLabel;
		if( _label != nextLabel ) {
			switch(nextLabel) {
			case "land":
				break;
			case "dash":
				// ---<< 効果音再生 >>----
				AsSoundManager.getInstance().playSe(120, 1, 2, 0);
				break;
			case _LABEL_NEXT:
				break;
			case "charge":
				break;
			}
			_label = nextLabel;
		}
		
		// ---<< 状態記憶とサウンド再生 >>-------------------
		int nextFrame = ((MovieClipPlayer)_mcAction).currentFrame;
		// Frames 4 and 34 each play a sound once, when the clip first reaches them.
		if( _frame != nextFrame ) {
            switch(nextFrame) {
            case 4:
				// ---<< 効果音再生 >>----
				AsSoundManager.getInstance().playSe(121, 1, 2, 0);
        		break;
            case 34:
				// ---<< 効果音再生 >>----
				AsSoundManager.getInstance().playSe(123, 1, 2, 0);
				break;
			}
			_frame = nextFrame;
		}
	}

	
	/// <summary>
	/// マウスダウンコールバック
	/// </summary>
	protected bool _cbMouseDown(CEvent cevent)
	{
		// A new press records the start point and resets power to 0, so each drag is measured from
		// its own start.
		_touchStart = InputManager.getInstance().getPoint();
		_bTouch = true;
		_pow = 0;
		return false;
	}
	/// <summary>
	/// マウスアップコールバック
	/// </summary>
	protected bool _cbMouseUp(CEvent cevent)
	{
		_bTouch = false;
		return false;
	}
	/// <summary>
	/// マウスムーブコールバック
	/// </summary>
	protected bool _cbMouseMove(CEvent cevent)
	{
		if( !_bTouch )	return false;
		
		//移動量の算出
		AsPoint nowPoint = InputManager.getInstance().getPoint();
		AsPoint move = new AsPoint( nowPoint.x - _touchStart.x, nowPoint.y - _touchStart.y );
		// Only leftward drags count; a rightward position leaves _pow unchanged.
		if( 0 < move.x )	return false;
		
		//パワー計算
		const float _POW_MOVE_X		= 250;	//	パワー最大値の移動量
		// Example: dragging 125 units left gives 125 / 250 = 0.5; dragging 300 units left gives
		// 1.2, which is clamped to 1.
		_pow = -move.x / _POW_MOVE_X;
		if( 1 < _pow )	_pow = 1;
		
		return false;
	}
	
	
	/// <summary>
	/// 待機開始
	/// </summary>
	private void _phaseWait()
	{
		
	}
	/// <summary>
	/// 待機制御
	/// </summary>
	private void _controlWait()
	{
		//アニメーション再生
		if( _expeditionMainField.m_bStay && _label == _LABEL_STOP )
		{
			// When the main field reaches its stay state and the clip is still on "stop", the
			// intro "in" label starts.
			ZnUtils.playLabel(_mcAction, _LABEL_IN);
		}

		// Reaching "stay1" moves the sequence to the script phase.
		if( _label == _LABEL_STAY_FIRST ){
			
			_setPhase(_PHASE_SCRIPT);
		}
	}
	/// <summary>
	/// スクリプト再生開始
	/// </summary>
	private void _phaseScript()
	{
		// If event script 1902 starts, this phase waits for _cbEndEventScript; otherwise it goes
		// straight to input wait.
		if( EventScriptManager.getInstance().checkStart(_cbEndEventScript, 1902,
			delegate(uint eventId, System.Collections.ArrayList aArg) {
			return true;
		}, null))
		{
			return;
		}
		
		_setPhase(_PHASE_INPUT_WAIT);
	}
	/// <summary>
	/// スクリプト再生制御
	/// </summary>
	private void _controlScript()
	{
		
	}
	/// <summary>
	/// スクリプト終了
	/// </summary>
	private void _cbEndEventScript(int value)
	{
		_setPhase(_PHASE_INPUT_WAIT);
	}
	/// <summary>
	/// 入力待機開始
	/// </summary>
	private void _phaseInputWait()
	{
		// Creates the start window; _controlInputWait() collects its result.
		_expeditionStartWindow = new ExpeditionStartWindow( _expeditionInfo, _selectScout );
	}
	/// <summary>
	/// 入力待機制御
	/// </summary>
	private void _controlInputWait()
	{
		// When the window finishes, its selection becomes m_bSend and the window is released. The
		// phase stays on input wait until the owner calls setPullMode() or close().
		if( _expeditionStartWindow != null && _expeditionStartWindow.m_bEnd ){
			_bSend = _expeditionStartWindow.m_bSelect;
			_expeditionStartWindow.release();
			_expeditionStartWindow = null;
		}
	}
	
	/// <summary>
	/// 牽引待機開始
	/// </summary>
	private void _phasePullWaiting()
	{
		MovieClip[] aMc = new MovieClip[]{
			_mcAction.getChildByTree("mainTramMc.meatMc.meatNull1") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull2") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull3") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull4") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull5") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull6") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull7") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull8") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull9") as MovieClip
			,_mcAction.getChildByTree("mainTramMc.meatMc.meatNull10") as MovieClip
		};
		// The repeat scout choice drops ten meat icons into the ten slots; any other choice drops
		// one.
		int drawNum = (_selectScout == ExpeditionProcess.SELECT_SCOUT_REPEAT) ? 10 : 1;
		
		int i;
		for( i=0; i<aMc.Length && i<drawNum; i++ ){
			ExpeditionMeatIcon emi = new ExpeditionMeatIcon( aMc[i], _expeditionInfo.m_id );
			// The loop index staggers each icon's fall.
			emi.setFall( i );	//	降ってくるタイミングを調整
			_aMeatIcon.Add( emi );
		}
		
		_iconMons = new ExpeditionMonsterIcon( _mcAction.getChildByTree("mainTramMc.slimeNull") as DisplayObjectContainer, false );
		// The monster falls after the meat: with ten icons i ends at 10, so it gets 20; with one
		// icon it gets 11.
		_iconMons.setFall( i + 10 );
	}
	/// <summary>
	/// 牽引待機制御
	/// </summary>
	private void _controlPullWaiting()
	{
		//	落下しきっているか判定
		bool bFallEnd = true;
		// Pull input starts only after every meat icon and the monster icon report that their fall
		// has finished.
		foreach(ExpeditionMeatIcon mi in _aMeatIcon){
			if( !mi.m_bFallEnd )	bFallEnd = false;
		}
		if( !_iconMons.m_bFallEnd )	bFallEnd = false;
		
		//	落下しきったら、アクションスタート
		if( bFallEnd ){
			_setPhase( _PHASE_PULL_INPUT );
		}
	}
	/// <summary>
	/// 牽引入力開始
	/// </summary>
	private void _phasePullInput()
	{
		_expeditionGauge.setIn();
		setSignboardIn();
		
		InputManager.getInstance().enableMouseCallback( this, true );
		
		//ターゲットのフレーム定義
		foreach( FrameLabel label in ((MovieClipPlayer)_mcAction).currentLabels ){
			if( label.name == _LABEL_PULL )		_framePull = label.frame;
			if( label.name == _LABEL_PULL_END )	_framePullEnd = label.frame;
		}
	}
	/// <summary>
	/// 牽引入力制御
	/// </summary>
	private void _controlPullInput()
	{
		bool bEnd = false;
		// While the finger is down, power follows the drag. After release, power below 1 drops by
		// 0.2 per call, and full power ends input; for example, a release at 0.5 goes 0.3, then
		// 0.1, then 0.
		if( !_bTouch ){
			//drag減衰
			if( 1f <= _pow ){
				bEnd = true;
			} else {
				_pow -= 0.2f;
				if( _pow < 0 ) _pow = 0;
			}
		}
		
		// ---<< 看板変更 >>----
		string state = ((MovieClipPlayer)_mcSignboard).currentLabel;
		// Reaching full power switches the signboard to "next" with a sound, but only from the in,
		// stay or return states, so it fires once per crossing. Dropping below 1 while on next or
		// stay_next sends it back.
		if( 1f <= _pow ) {
			// 自動投下に以降する条件を満たしている
			if( state == _LABEL_SIGNBOARD_IN || state == _LABEL_SIGNBOARD_STAY || state == _LABEL_SIGNBOARD_RETURN || state == _LABEL_SIGNBOARD_RETURN_NEXT) {
				setSignboardNext();
				AsSoundManager.getInstance().playSe(122, 1, 2, 0);
			}
		} else {
			// 自動投下に以降する条件を満たしていない
			if( state == _LABEL_NEXT || state == _LABEL_STAY_NEXT) {
				setSignboardReturn();
			}
		}
		
		_expeditionGauge.updatePow( _pow );
		_expeditionGauge.setInputMode( _bTouch );
		
		//ターゲットのフレーム定義
		int targetFrame = _framePull + (int)((_framePullEnd - _framePull)* _pow );
		ZnUtils.StopLabel( _mcAction, targetFrame );
		
		// The launch happens only after a release at full power, which is the only way bEnd
		// becomes true.
		if( !bEnd )	return;
		_setPhase( _PHASE_PULL_END );
	}
	/// <summary>
	/// 牽引終了開始
	/// </summary>
	private void _phasePullEnd()
	{
		AsSoundManager.getInstance().playSe(122, 1, 2, 0);
		_expeditionGauge.setOut();
		setSignboardLaunch();
		// Playing from pullEnd lets the clip run on to "next" and "stay_next", which
		// _controlPullEnd() waits for.
		ZnUtils.playLabel(_mcAction, _LABEL_PULL_END );
	}
	/// <summary>
	/// 牽引終了制御
	/// </summary>
	private void _controlPullEnd()
	{
		//画面遷移
		if( _label == _LABEL_NEXT && _fade.IsStop() ){
			_expeditionMainField.setNextUI();
			_fade.FadeOut(1, Fade.FadeType.Black, null);
		}
		//終了
		if( _label == _LABEL_STAY_NEXT && _fade.IsFadeShow() ){
			_setPhase( _PHASE_END );
		}
	}
	/// <summary>
	/// 開始ポップアップ終了待機開始
	/// </summary>
	private void _phaseCloseStartPopup()
	{
		// The start window plays its close; _controlCloseStartPopup() releases it once it reports
		// done.
		_expeditionStartWindow.close();
	}
	/// <summary>
	/// 開始ポップアップ終了待機制御
	/// </summary>
	private void _controlCloseStartPopup()
	{
		if( _expeditionStartWindow.m_bEnd ){
			
			_expeditionStartWindow.release();
			_expeditionStartWindow = null;
			_setPhase(_PHASE_END);
		}
	}
	
	/// <summary>
	/// 終了要求
	/// </summary>
	public void close()
	{
		// If a start window is still open, ending waits for it to close; otherwise the phase ends
		// at once.
		if( _expeditionStartWindow != null ){
			
			_setPhase( _PHASE_CLOSE_START_POPUP );
		} else {
			
			_setPhase( _PHASE_END );
		}
	}
	/// <summary>
	/// 牽引モードに移行
	/// </summary>
	public void setPullMode()
	{
		// Starts the pull sequence: icons fall first, then drag input is enabled.
		_setPhase( _PHASE_PULL_WAITING );
	}

	// ---<< 看板操作 >>------------------------------------
	// stop 表示開始前
	/// <summary>
	/// 看板予備アニメーション
	/// </summary>
	public void setSignboardStop()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_STOP);
	}
	/// <summary>
	/// 看板表示
	/// </summary>
	public void setSignboardIn()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_IN);
	}
	/// <summary>
	/// 看板表示完了
	/// </summary>
	public void setSignboardStay()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_STAY);
	}
	// next 打ち出せに切り替わる
	/// <summary>
	/// 看板切り替え「もとに戻す」を「打ち出せ」に切り替える
	/// </summary>
	public void setSignboardNext()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_NEXT);
	}
	/// <summary>
	/// 看板表示完了
	/// </summary>
	public void setSignboardStayNext()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_STAY_NEXT);
	}
	// return もとにもどる
	/// <summary>
	/// 看板切り替え
	/// </summary>
	public void setSignboardReturn()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_RETURN);
	}
	/// <summary>
	/// Plays the "return_next" label, one of the states from which full power switches the
	/// signboard to "next".
	/// </summary>
	public void setSignboardReturnNext()
	{
		ZnUtils.playLabel(_mcSignboard, _LABEL_SIGNBOARD_RETURN_NEXT);
	}
	// launch 打ち出し
	/// <summary>
	/// 看板表示 打ち出し
	/// </summary>
	public void setSignboardLaunch()
	{
		ZnUtils.playLabel(_mcSignboard, "launch");
	}
	// stay_launch 打ち出しモード遷移完了
	/// <summary>
	/// 看板表示 打ち出しモード遷移完了
	/// </summary>
	public void setSignboardStayLaunch()
	{
		ZnUtils.playLabel(_mcSignboard, "stay_launch");
	}
	/// <summary>
	/// 看板退場
	/// </summary>
	public void setSignboardOut()
	{
		ZnUtils.playLabel(_mcSignboard, "out");
	}
	/// <summary>
	/// 看板終了
	/// </summary>
	public void setSignboardEnd()
	{
		ZnUtils.playLabel(_mcSignboard, "end");
	}
}
