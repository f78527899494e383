/*
 * Shows the result of a multi-monster scout by filling one slot per scouted monster in a shared
 * movie clip. A phase machine then plays the window in, plays an ME sound through playMe, opens
 * the new-title presentation and waits for newTitleEnd, enables the close button, and plays the
 * window out once it is pressed. _setPhase runs a phase's one-time entry step, and control runs
 * that phase's per-frame check, which is what moves on to the next phase. The owner calls control
 * every frame until isEnd is true, then calls release. While idle, tapping a monster icon opens a
 * shortcut menu, and choosing status there opens a status window that blocks further taps and the
 * close button until it closes.
 */
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;

#pragma warning disable 0219
/// <summary>
/// スカウト結果(複数) Class
/// </summary>
public class ExpeditionResultMany : ExpeditionResultBase{
	/***********************************************************/
	// 定数
	/***********************************************************/
	private const int _PHASE_IN				= 0x01;
	private const int _PHASE_PLAY_ME		= 0x02;
	private const int _PHASE_TITLE_SHOW     = 0x03;
	private const int _PHASE_IDLE			= 0x04;
	private const int _PHASE_OUT			= 0x05;
	/// <summary>
	/// _PHASE_END is 0x0A, not 0x06, but phases are only compared for equality, so the gap has no
	/// effect; isEnd tests against this value.
	/// </summary>
	private const int _PHASE_END			= 0x0A;

	/***********************************************************/
	// 変数
	/***********************************************************/
	private DisplayObjectContainer			_parent;
	/// <summary>
	/// Container that the shortcut menu and the status window are opened into, rather than _mc.
	/// </summary>
	private Sprite							_statusLayer;
	private MovieClip						_mc;
	private int								_phase;
	private ButtonBase						_closeButton;
	private MonsterStatusWindow				_statusWindow;
	/// <summary>
	/// The constructor replaces this with a copy of the caller's list, so later changes to that
	/// list do not reach it. Index i here matches slot monsMc(i+1) and _aMonsIcon[i].
	/// </summary>
	private List<ExpeditionScoutData>		_aScout = new List<ExpeditionScoutData>();
	private List<ExpeditionResultMonsterIconProf>		_aMonsIcon;
	private MonsterShortCutMenu				_shortcutMenu;
	/// <summary>
	/// Holds the icon hit on mouse down until the shortcut menu answers. It is cleared on any
	/// choice other than status, when the status window closes, and in release.
	/// </summary>
	private ExpeditionResultMonsterIconProf		_touchMons;
	/// <summary>
	/// Last seen isPlayMe state, which _controlPlayMe compares against to catch the frame on which
	/// the ME stops.
	/// </summary>
	private bool							_bPlayMe;


	/* コンストラクタ */
	public ExpeditionResultMany(DisplayObjectContainer parent, Sprite statusLayer, List<ExpeditionScoutData> aScoutData, int useCampaignId){
		// The indicator stays up while the resource is created and every slot is filled, and it is
		// hidden just before the first phase starts.
		CommonIndicator.getInstance().show();

		this._touchMons = null;
		
		this._parent = parent;
		this._statusLayer = statusLayer;
		this._aScout = new List<ExpeditionScoutData>(aScoutData);

		// モンスター一覧
		this._aMonsIcon = new List<ExpeditionResultMonsterIconProf>();

		// 複数スカモチ
		this._mc = ResourceManager.getInstance().createResource( "ScoutManyMc", "Expedition/UI_Expedition.swf" );
 
		this._parent.addChild( this._mc );

		// タイトル文言
		TextControl.setIdText( this._mc.getChildByTree("infoMc.titleMc.textDt"), 1448);

		// マウスボタンコールバック
		InputManager im = InputManager.getInstance();
		// Mouse callbacks are registered now but disabled. _stepPlayMe turns them on, yet
		// _cbMouseDown still ignores taps outside the idle phase.
		im.addMouseCallback( this, 0, _cbMouseMove, null , _cbMouseUP, _cbMouseDown); 
		im.enableMouseCallback(this, false);

		// 閉じるボタン
		this._closeButton = new ButtonBase( this._mc.getChildByTree("infoMc.decideBtn") as MovieClip, this._cbClickClose);
		TextControl.setIdText( this._closeButton.movie.getChildByTree("textMc.textDt"), 14);
		// The close button starts disabled; _controlPlayMe only reacts while it is disabled, and
		// _stepIdle is the first step that enables it.
		this._closeButton.enable(false);
		ButtonManager.getInstance().addButton(this._closeButton);

		// ssExやった時の虹色アイコン
		MovieClip luckyMc = this._mc.getChildByTree("infoMc.ssGetIconMc") as MovieClip;
		if (luckyMc != null) {
			// The rainbow icon shows only when useCampaignId is exactly 1; any other value hides
			// it.
			luckyMc.visible = (useCampaignId == 1);
		}


		// 結果表示
		for( int i=0; i<this._aScout.Count; ++i ){
			// Slot names are 1-based and zero-padded: i = 0 gives infoMc.monsMc01 and i = 9 gives
			// infoMc.monsMc10, so each scout entry needs a matching slot in the clip.
			DisplayObject mc = this._mc.getChildByTree( "infoMc." + Printf.printf( "monsMc%02d", i+1 ) );
			ExpeditionScoutData scoutMons = this._aScout[i];
			this._setStatus( mc, scoutMons );
		}

		// Created only after all slots are filled, so _stepIn, reached from the _setPhase call
		// below, finds it ready.
		this._inStayOut = new InStayOutClip(this._mc, true);

		// ショートカットメニュー
		this._shortcutMenu = new MonsterShortCutMenu();

		CommonIndicator.getInstance().hide();

		// Entering _PHASE_IN starts the in animation at once; every later phase change is driven
		// from control or a callback.
		this._setPhase( _PHASE_IN );
	}

	/// <summary>
	/// ステータスセット
	/// </summary>
	private void _setStatus( DisplayObject monsMc, ExpeditionScoutData scoutMons ){
		// 虹エフェクト
		if( scoutMons.m_bDispLucky ) monsMc.getChildByTree("LvupEffMc").playLabel("in");
		else                         monsMc.getChildByTree("LvupEffMc").StopLabel("stop");

		// ステータスアップ
		int count = scoutMons.m_monster.compareDetailStatus();

		// A positive count from compareDetailStatus (for example 2) sets the bonus icon to
		// statusUp and plays in; zero or less stops it on its stop label.
		DisplayObject bonusIconMc = monsMc.getChildByName("bonusIconSet1Mc");
		if( 0 < count ){
			bonusIconMc.getChildByName("bonusIconMc").StopLabel("statusUp");
			bonusIconMc.playLabel("in");
		}
		else{
			bonusIconMc.StopLabel("stop");
		}

		// コスト
		TextControl.setText( monsMc.getChildByTree("costMc.textMc.textDt"), scoutMons.m_monster.m_cost.ToString() );

		// モンスター LV
		TextControl.setText(monsMc.getChildByTree("levelMc.TextDt"), scoutMons.m_monster.m_dispLevel );

		// 名前
		TextControl.setText( monsMc.getChildByTree("MonsNameMc.TextDt"), scoutMons.m_monster.m_nick );

		// レア度
		monsMc.getChildByName("rankMc").StopLabel( MonsterCommon.A_LABEL_RANK[scoutMons.m_monster.m_rank] );

		// キャラクター
		DisplayObjectContainer monsters = monsMc.getChildByName("monsters") as DisplayObjectContainer;
		// The placeholder's width is read before its children are removed, and that width becomes
		// the icon size.
		float iconSize = monsters.width;
		monsters.removeAllChildren();
		// The same monsters container is both the icon's parent and the hit area that _cbMouseDown
		// tests.
		ExpeditionResultMonsterIconProf	mons = new ExpeditionResultMonsterIconProf(scoutMons, monsters);
		mons.m_bIcon = true;
		mons.m_bIconCenter = false;
		mons.m_iconSize = iconSize;
		mons.setMotion( "stay", false, false);
		mons.setParent( monsters );

		// 空　なら　陸に下
		if(mons.m_bSky){
			// A sky monster is switched to its ground pose, and m_posY is set to -25 within the
			// slot.
			mons.m_bSkyGround = true;
			mons.m_posY = -25;
		}


		// Icons are added in scout order, which keeps _aMonsIcon aligned with _aScout.
		this._aMonsIcon.Add(mons);
	}

	/// <summary>
	/// 後始末
	/// </summary>
	public override void release() {
		// The mouse callback is removed first, because _cbMouseDown walks _aMonsIcon, which is set
		// to null just below. For the same reason, control must not be called after release.
		InputManager.getInstance().delMouseCallback(this);
		this._touchMons = null;

		{
			for ( int i=0; i<this._aMonsIcon.Count; ++i ){
				ExpeditionResultMonsterIconProf	mons = this._aMonsIcon[i];
				mons.release();
			}
			this._aMonsIcon = null;
		}

		if( this._shortcutMenu!=null ) this._shortcutMenu.release();
		this._shortcutMenu = null;

		// The button is unregistered from ButtonManager before it is released.
		ButtonManager.getInstance().delButton(this._closeButton, true);
		if( this._closeButton!=null ) this._closeButton.release();

		this._releaseStatusWindow();

		// The clip is detached only if it still has a parent.
		if( this._mc!=null && this._mc.parent!=null ) this._mc.parent.removeChild(this._mc);

		this._closeButton = null;

		this._inStayOut = null;
		this._mc = null;
		this._statusLayer = null;
		this._parent = null;

		base.release ();
	}

	/// <summary>
	///  PHASE	セット
	/// </summary>
	private void _setPhase(int phase) {
		this._phase = phase;
		switch (this._phase) {
		case _PHASE_IN:
			this._stepIn();
			break;
		case _PHASE_PLAY_ME:
			this._stepPlayMe();
			break;
		case _PHASE_TITLE_SHOW:
			this._stepTitleShow();
			break;
		case _PHASE_IDLE:
			this._stepIdle();
			break;
		case _PHASE_OUT:
			this._stepOut();
			break;
		case _PHASE_END:
			this._stepEnd();
			break;
		}
	}

	/**
	* 制御
	*/
	public override void control() {
		switch (this._phase) {
		case _PHASE_IN:
			this._controlIn();
			break;
		case _PHASE_PLAY_ME:
			this._controlPlayMe();
			break;
		case _PHASE_TITLE_SHOW:
			this._controlTitleShow();
			break;
		case _PHASE_IDLE:
			this._controlIdle();
			break;
		case _PHASE_OUT:
			this._controlOut();
			break;
		case _PHASE_END:
			this._controlEnd();
			break;
		}

		// After the phase step, the menu, every icon and any open status window are updated on
		// each frame, whatever the phase.
		if (this._shortcutMenu != null) this._shortcutMenu.control();

		foreach (ExpeditionResultMonsterIconProf mons in this._aMonsIcon) {
			mons.control();
		}

		if( this._statusWindow!=null ){
			this._statusWindow.control();
			// When the window reports closed, it is released, the close button is re-enabled and
			// the touched icon is forgotten, which lets _cbMouseDown accept taps again.
			if (this._statusWindow.m_bClosed) {
				this._releaseStatusWindow();
				this._enableButton(true);
				this._touchMons = null;
			}
		}
	}

	public override bool isEnd(){
		return this._phase == _PHASE_END;
	}



	/* モンスター情報ステータス */
	private void _dispTouchStatus(ExpeditionResultMonsterIconProf mons) {
		if( null==mons)return;
		this._popupStatusWindow(mons);
	}

	/* ボタン */
	private void _enableButton(bool bEnable) {
		if (this._closeButton != null) {
			this._closeButton.enable(bEnable);
		}
	}

	/* ステータスウィンドウ */
	private void _popupStatusWindow(ExpeditionResultMonsterIconProf targetMons) {
		// The close button stays off while the window is open and comes back in control once the
		// window closes.
		this._enableButton(false);

		// Besides the target, the window is given the profiles of all slots in slot order.
		List<ProfileMonster> aProfMons = new List<ProfileMonster>();
		foreach (ExpeditionResultMonsterIconProf mons in this._aMonsIcon) {
			aProfMons.Add(mons.m_profMons);
		}

		this._statusWindow = new MonsterStatusWindow(this._statusLayer);
		this._statusWindow.open(targetMons.m_profMons, false,false, false, false, aProfMons, false, false, true);
	}

	private void _releaseStatusWindow() {
		if( this._statusWindow!=null ) this._statusWindow.release();
		this._statusWindow = null;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	void _cbClickClose(ButtonBase btn, AsPoint pt) {
		this._setPhase(_PHASE_OUT);
	}

	/// <summary>
	/// フェーズ：メインイン
	/// </summary>
	private void _stepIn() {
		this._inStayOut.startIn(null, false);
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlIn() {
		if (this._inStayOut.m_bStay) {
			this._setPhase( _PHASE_PLAY_ME );
		}
	}

	/// <summary>
	/// フェーズ：ME
	/// </summary>
	private void _stepPlayMe() {
		AsSoundManager sm = AsSoundManager.getInstance();
		sm.playMe(5, 1.0f, false, true);
		this._bPlayMe = true;

		InputManager.getInstance().enableMouseCallback(this, true);
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlPlayMe() {
		// ME終了待ち.
		bool bPlayPlayMe = AsSoundManager.getInstance().isPlayMe();
		// Trace: _stepPlayMe sets _bPlayMe to true, and nothing happens while isPlayMe also
		// returns true. On the first frame it returns false, the two differ and the close button
		// is still disabled, so the phase moves to title show and _bPlayMe becomes false.
		if( this._bPlayMe!=bPlayPlayMe && !this._closeButton.isEnable() ){
			if( !bPlayPlayMe ) this._setPhase( _PHASE_TITLE_SHOW );
			this._bPlayMe = (bPlayPlayMe);
		}
	}

	private void _stepTitleShow() {
		// タイトル演出が無いかチェック.
		PlayerProfileManager.getInstance().openNewTitle( this._parent ,null );
	}
	/// <summary>
	/// タイトル演出フェーズ：制御
	/// </summary>
	private void _controlTitleShow() {
		// タイトル演出終了チェック.
		bool bClose = PlayerProfileManager.getInstance().newTitleEnd();
		// Idle is entered only after the title presentation reports that it has ended.
		if( bClose ){
			this._setPhase( _PHASE_IDLE );
		}
	}


	/// <summary>
	/// フェーズ：アイドル
	/// </summary>
	private void _stepIdle() {
		// Idle is the only phase that enables the close button. m_teamBBS is enabled here and
		// disabled again in _stepOut.
		ProcessMain.getInstance().m_teamBBS.enable(true);

		this._closeButton.enable(true);
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlIdle() {
	}

	/// <summary>
	/// フェーズ：アウト
	/// </summary>
	private void _stepOut() {
		ProcessMain.getInstance().m_teamBBS.enable(false);

		InputManager im = InputManager.getInstance();
		// Taps and the close button are turned off before the out animation starts, so neither a
		// menu nor _cbClickClose can fire while it plays.
		im.enableMouseCallback(this, false);

		this._closeButton.enable(false);

		this._inStayOut.startOut(null, false);
	}


	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlOut() {
		// END is set only once the out animation has finished; the owner learns this through
		// isEnd.
		if (this._inStayOut.m_bEnd) {
			this._setPhase(_PHASE_END);
		}
	}


	/// <summary>
	/// フェーズ：エンド
	/// </summary>
	private void _stepEnd() {
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlEnd() {
	}

	/// <summary>
	/// マウスイベント:モンスター情報ステータス
	/// </summary>
	private bool _cbMouseMove(CEvent cevent){
		return false;
	}

	private bool _cbMouseUP(CEvent cevent){
		return false;
	}

	private bool _cbMouseDown(CEvent cevent){
		// マウスイベント処理
		if( this._phase!=_PHASE_IDLE )return false;

		// An open status window, or a still-playing ME, makes the tap do nothing.
		if( null!=this._statusWindow ) return false;	// ステータスウィンドウ表示中はタッチ抑止

		if( AsSoundManager.getInstance().isPlayMe() ) return false;	// ME演出中に

		this._touchMons = null;

		AsPoint pt = InputManager.getInstance().getPoint();

		// モンスターの上かどうか
		int findId = -1;
		for( int i=0; i<this._aMonsIcon.Count; ++i ){
			ExpeditionResultMonsterIconProf	mons = this._aMonsIcon[i];

			// The first icon whose hit area contains the point wins; if none does, the tap is
			// ignored and _touchMons stays null.
			if( !AScomp.hitTestPoint( mons.m_hitObject, pt.x, pt.y ) ) continue;

			findId = i;
			break;
		}
		if( findId==-1 ) return false;

		this._touchMons = this._aMonsIcon[findId];

		// The menu opens on the status layer, and the choice comes back through _cbShortCut.
		this._shortcutMenu.open(this._statusLayer, this._cbShortCut, true, 1 );

		return false;
	}

	private void _cbShortCut( int resultId ){
		// Only result 2 shows the status window for the remembered icon; _dispTouchStatus does
		// nothing if that icon is null. Every other result clears _touchMons.
		switch( resultId ){
		case 2:
			this._dispTouchStatus(this._touchMons);
			break;

		default:
			this._touchMons = null;
			break;
		}
	}
}





/// <summary>
/// Monster icon that also keeps its scout entry and the display object used as its tap area. Its
/// release drops both references before calling the base release.
/// </summary>
internal class ExpeditionResultMonsterIconProf : MonsterIconProf{
	private ExpeditionScoutData	_scout;
	private DisplayObject _hitObject;

	public ExpeditionResultMonsterIconProf(ExpeditionScoutData scout, DisplayObject hitObject) : base(scout.m_monster){
		this._scout = scout;
		this._hitObject = hitObject;
	}

	public ExpeditionScoutData m_scout{
		get{ return this._scout;}
	}

	public DisplayObject m_hitObject{
		get{ return this._hitObject;}
	}

	public override void release() {
		this._scout = null;
		this._hitObject = null;

		base.release ();
	}
}
#pragma warning restore 0219
