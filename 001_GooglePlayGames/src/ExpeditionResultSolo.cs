/*
 * Shows the result of a single scout in its own window. The monster is drawn large and flipped,
 * alongside its name, rank, sex, skill and new marks, cost, tactical-form text, a status panel and
 * a bonus icon. A phase machine plays the window in and starts an ME sound. When the sound stops,
 * the machine calls the callback given to the constructor and then waits; it moves on to the title
 * presentation only when scriptEnd is called. After the title step, taps and the next button are
 * enabled: tapping the monster or the info panel opens a shortcut menu, whose status choice opens
 * a status window, and the next button plays the window out until isEnd turns true. For a lucky
 * result, control also counts frames down before playing the rainbow effects.
 */
using System;

using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;

#pragma warning disable 0219
/// <summary>
/// スカウト結果(単独) Class
/// </summary>
public class ExpeditionResultSolo : ExpeditionResultBase{
	/***********************************************************/
	// 定数
	/***********************************************************/
	private const int _MONSTER_ICON_SIZE	= 170;

	private const int _PHASE_IN				= 0x01;
	private const int _PHASE_PLAY_ME		= 0x02;
	private const int _PHASE_TITLE_SHOW     = 0x03;
	private const int _PHASE_IDLE			= 0x04;
	private const int _PHASE_OUT			= 0x05;
	private const int _PHASE_END			= 0x0A;

	/***********************************************************/
	// 変数
	/***********************************************************/
	private int								_phase;
	private Sprite							_baseSpr;
	private MovieClip						_mcScoutWindow;
	private MonsterIconProf					_scoutMonster;
	private ScoutStatus						_scoutStatus;
	private ButtonBase						_nextButton;
	/// <summary>
	/// Frames left before the rainbow effects start. control subtracts ASutil.GetProgressFrame from
	/// this each call and stores int.MinValue once it has started them.
	/// </summary>
	private int								_restDispLuckyFrame = ASutil.Calc15FrameRateTo(8);	// 虹ゲージ表示
	/// <summary>
	/// Copied from the scout data, and cleared once the lucky icon reaches its stay label, which
	/// stops all rainbow handling in control.
	/// </summary>
	private bool							_bLucky;
	/// <summary>
	/// Called from _controlPlayMe on the frame the ME stops; the phase then waits in PLAY_ME for
	/// scriptEnd.
	/// </summary>
	private ZnCallback.DefaultCallback		_cbPlayMeEnd;
	private DisplayObjectContainer			_parent;
	private MonsterShortCutMenu				_shortcutMenu;
	private MonsterStatusWindow				_statusWindow;
	private bool							_bPlayMe;

	/* コンストラクタ */
	public ExpeditionResultSolo(DisplayObjectContainer parent, ExpeditionScoutData scoutData, ZnCallback.DefaultCallback cbPlayMeEnd){
		this._parent = parent;

		this._bLucky = scoutData.m_bDispLucky;

		this._cbPlayMeEnd = cbPlayMeEnd;

		this._baseSpr = new Sprite();
		this._parent.addChild( this._baseSpr );

		this._mcScoutWindow = ResourceManager.getInstance().createResource( "ScoutMc", "Expedition/UI_Expedition.swf" );
		this._baseSpr.addChild( this._mcScoutWindow );

		// メインイン
		this._inStayOut = new InStayOutClip(this._mcScoutWindow, false);

		// タイトル文言
		TextControl.setIdText( this._mcScoutWindow.getChildByTree( "infoMc.titleMc.textDt"), 1448 );

		// モンスターキャラクター
		Sprite monsNullShadowLayer = new Sprite();
		(this._mcScoutWindow.getChildByTree( "infoMc.monsNull" ) as DisplayObjectContainer).addChild( monsNullShadowLayer );

		ExpeditionScoutData scoutMons = scoutData;
		this._scoutMonster = new MonsterIconProf(scoutMons.m_monster);
		this._scoutMonster.setParent( this._mcScoutWindow.getChildByTree( "infoMc.monsNull" ) as DisplayObjectContainer );
		// The shadow sprite was added to monsNull before the icon was parented there, and the icon
		// draws its shadow into it.
		this._scoutMonster.m_shadowLayer = monsNullShadowLayer;
		this._scoutMonster.m_bIcon = false;
		this._scoutMonster.m_bIconCenter = false;
		this._scoutMonster.m_iconSize = _MONSTER_ICON_SIZE;
		this._scoutMonster.setMotion( "stay", false, false);
		this._scoutMonster.m_bFlipX = true;
		// One control call here sets the icon up before the first frame.
		this._scoutMonster.control();

		

		// 文言セット群
		TextControl.setText(this._mcScoutWindow.getChildByTree("infoMc.nameMc.textDt"), scoutMons.m_monster.m_nick );
		this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.rankMc").StopLabel( MonsterCommon.A_LABEL_RANK[scoutMons.m_monster.m_rank] );
		this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.sexMc").StopLabel( MonsterCommon.getSexLabel(scoutMons.m_monster.m_sex, false) );
		// The skill mark shows only when the monster has at least one skill; the new mark follows
		// m_bNew.
		this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.skillMc").visible = (0<scoutMons.m_monster.m_aMonsSkill.Count);
		this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.newMc").visible = (scoutMons.m_monster.m_bNew);
		// This second StopLabel on sexMc runs after the one above, so the value m_sex + 1 (sex 0
		// gives 1) is what sexMc is left on.
		this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.sexMc").StopLabel( scoutMons.m_monster.m_sex + 1 );
		TextControl.setText(this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.statusMc.textMc.textDt"), MessageManager.getInstance().getMessage(54));
		// The tactical form indexes A_TACTICAL_FORM_MSG_ID, and the entry is converted with
		// AScomp.toInt into the message id shown.
		TextControl.setText(this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.valueMc.textMc.textDt"), MessageManager.getInstance().getMessage(AScomp.toInt(MonsterCommon.A_TACTICAL_FORM_MSG_ID[scoutMons.m_monster.m_profSpecies.m_tacticalForm])) );
		
		

		// ステータス
		this._scoutStatus = new ScoutStatus( scoutMons.m_monster, scoutMons.m_futureStatus, true );
		this._scoutStatus.open( this._mcScoutWindow.getChildByTree("infoMc.paramNull") as DisplayObjectContainer , 0, 0 ); 

		// コスト
		TextControl.setText(this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.costMc.textMc.textDt"), scoutMons.m_monster.m_cost.ToString() );

		// ステータス上昇アイコン
		int count = scoutMons.m_monster.compareDetailStatus();
		// The bonus icon is changed only for a positive count; otherwise it keeps the state the
		// clip starts in.
		if( 0<count ){
			var bonusIconMc = this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc.miniInfoAnimMc.bonusIconSet1Mc") as MovieClip;
			bonusIconMc.StopLabel("stay");

			bonusIconMc.getChildByName("bonusIconMc").StopLabel("statusUp");
		}

		// 虹ゲージ・非表示化
		this._mcScoutWindow.getChildByTree("infoMc.LvupEffMc").StopLabel("stop");
		this._mcScoutWindow.getChildByTree("infoMc.luckyIconMc").StopLabel("stop");

		// ショートカットメニュー
		this._shortcutMenu = new MonsterShortCutMenu();


		// < 次へ ボタン >
		this._nextButton = new ButtonBase( this._mcScoutWindow.getChildByTree("infoMc.decideBtn") as MovieClip, this._cbNextButton);
		// The next button stays disabled until _stepIdle; _controlPlayMe only reacts while it is
		// disabled.
		this._nextButton.enable(false);
		ButtonManager.getInstance().addButton(this._nextButton);

		TextControl.setIdText( this._mcScoutWindow.getChildByTree("infoMc.decideBtn.textMc.textDt"), 14);


		// マウスボタンコールバック
		InputManager im = InputManager.getInstance();
		// Only a mouse-down handler is registered, and it stays disabled until _stepIdle.
		im.addMouseCallback( this, 0, null, null, null, _cbMouseDown); 
		im.enableMouseCallback(this, false);

		this._setPhase( _PHASE_IN );
	}


	public override  bool isEnd(){
		return this._phase == _PHASE_END;
	}

	/**
	* 後始末
	*/
	public override void release(){
		// The callback is removed first, so no tap reaches the fields nulled below.
		InputManager.getInstance().delMouseCallback(this);

		if( this._shortcutMenu !=null ) this._shortcutMenu.release();
		this._shortcutMenu = null;

		if( this._statusWindow!=null ) this._statusWindow.release();
		this._statusWindow = null;

		this._parent = null;

		// The clip is released and nulled here, so base.release finds nothing left to release.
		if( this._inStayOut!=null ) this._inStayOut.release();
		this._inStayOut = null;

		if( this._nextButton!=null ){
			ButtonManager.getInstance().delButton(this._nextButton,true);
		}
		this._nextButton = null;

		if( this._scoutStatus!=null ) this._scoutStatus.release();
		this._scoutStatus = null;

		// The window is detached only if it still has a parent.
		if( this._mcScoutWindow!=null && this._mcScoutWindow.parent!=null ) this._mcScoutWindow.parent.removeChild(this._mcScoutWindow);
		this._mcScoutWindow = null;

		if( this._scoutMonster!=null ) this._scoutMonster.release();
		this._scoutMonster = null;

		base.release();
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

		if( this._bLucky ){
			// Example: with a counter of 3 and GetProgressFrame returning 1, three calls bring the
			// counter to 0, and the fourth plays both rainbow labels and stores int.MinValue.
			if( this._restDispLuckyFrame<=0 && this._restDispLuckyFrame!=int.MinValue ){
				this._mcScoutWindow.getChildByTree("infoMc.LvupEffMc").playLabel( "in" );
				this._mcScoutWindow.getChildByTree("infoMc.luckyIconMc").playLabel( "in" );
				this._restDispLuckyFrame = int.MinValue;
			}
			else this._restDispLuckyFrame -= ASutil.GetProgressFrame();


			var luci = this._mcScoutWindow.getChildByTree( "infoMc.luckyIconMc" ) as MovieClip;
		    // Once the lucky icon's animation reaches stay, it is played out and _bLucky is
		    // cleared, which ends this block.
		    if( luci.currentLabel=="stay" ){
		        this._mcScoutWindow.getChildByTree("infoMc.luckyIconMc").playLabel( "out" );
		        this._bLucky = false;
			}
		}

		if( this._scoutMonster!=null ) this._scoutMonster.control();
		if( this._scoutStatus!=null ) this._scoutStatus.control();

		if( this._shortcutMenu!=null ) this._shortcutMenu.control();

		if( this._statusWindow!=null ){
			this._statusWindow.control();
			// Closing the status window re-enables next. This happens only in idle, since taps are
			// accepted only then.
			if( this._statusWindow.m_bClosed ){
				this._statusWindow.release();
				this._statusWindow = null;
				this._nextButton.enable(true);
			}
		}
	}

	/// <summary>
	/// フェーズ：メインイン
	/// </summary>
	private void _stepIn() {
		// startIn receives _cbOpen, which does nothing; the phase advances by polling m_bStay in
		// _controlIn.
		this._inStayOut.startIn(this._cbOpen, false);
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlIn() {
		if (this._inStayOut.m_bStay) {
			this._setPhase( _PHASE_PLAY_ME );
		}
	}

	private void _popupStatusWindow(ProfileMonster prof) {
		this._nextButton.enable(false);
		// This window opens on _parent with a null profile list, unlike the multi result, which
		// passes every slot.
		this._statusWindow = new MonsterStatusWindow(this._parent);
		this._statusWindow.open(prof, false ,false, false, false, null, false, false, true);
	}

	/// <summary>
	/// マウスイベント:モンスター情報ステータス
	/// </summary>
	private bool _cbMouseDown(CEvent cevent){
		// マウスイベント処理
		if( this._phase!=_PHASE_IDLE )return false;

		if( null!=this._statusWindow ) return false;	// ステータスウィンドウ表示中はタッチ抑止

		if( AsSoundManager.getInstance().isPlayMe() ) return false;	// ME演出中に

		AsPoint pt = InputManager.getInstance().getPoint();

		// 判定
		DisplayObject monsNull = this._mcScoutWindow.getChildByTree( "infoMc.monsNull" );
		// The tap box is centred horizontally on monsNull and extends upward from it: with
		// monsNull at (300, 400) and size 170, it covers x 215 to 385 and y 230 to 400.
		Rectangle rect = new Rectangle(monsNull.x - (_MONSTER_ICON_SIZE/2), monsNull.y - _MONSTER_ICON_SIZE, _MONSTER_ICON_SIZE, _MONSTER_ICON_SIZE );
		DisplayObject mskBasedMc = this._mcScoutWindow.getChildByTree("infoMc.miniInfoMc");

		// A tap outside both the box and the info panel is ignored.
		if ( !rect.contains( pt.x, pt.y ) && !AScomp.hitTestPoint( mskBasedMc, pt.x, pt.y )) return false;

		// ショートカットメニュー
		this._shortcutMenu.open(this._parent, this._cbShortCut, true, 1 );
		return false;
	}

	private void _cbShortCut( int resultId ){
		switch( resultId ){
		case 2:
			// Result 2 opens the status window for the displayed monster; any other result does
			// nothing.
			this._popupStatusWindow(this._scoutMonster.m_profMons);
			break;
		default: break;
		}
	}

	/// <summary>
	/// フェーズ：ME
	/// </summary>
	private void _stepPlayMe() {
		AsSoundManager sm = AsSoundManager.getInstance();
		sm.playMe(5, 1.0f, false, true);
		this._bPlayMe = true;
	}

	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlPlayMe() {
		// ME終了待ち.
		bool bPlayPlayMe = AsSoundManager.getInstance().isPlayMe();
		// When isPlayMe first returns false, the two states differ while next is still disabled,
		// so the callback fires once and _bPlayMe becomes false. The phase stays PLAY_ME until
		// scriptEnd moves it on.
		if( this._bPlayMe!=bPlayPlayMe && !this._nextButton.isEnable() ){
			if( !bPlayPlayMe ) this._cbPlayMeEnd();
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
		if( bClose ){
			// Idle begins only after the title presentation reports that it has ended.
			this._setPhase( _PHASE_IDLE );
		}
	}

	/// <summary>
	/// フェーズ：アイドル
	/// </summary>
	private void _stepIdle() {
		ProcessMain.getInstance().m_teamBBS.enable(true);

		InputManager im = InputManager.getInstance();
		// Idle turns on taps and the next button together; both go off again in _stepOut.
		im.enableMouseCallback(this, true);

		this._nextButton.enable(true);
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
		im.enableMouseCallback(this, false);

		this._nextButton.enable(false);

		// The out animation starts after input and next are shut off; _controlOut waits for
		// m_bEnd.
		this._inStayOut.startOut(null, false);
	}


	/// <summary>
	/// フェーズ：制御
	/// </summary>
	private void _controlOut() {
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
	/// フェーズ：イン
	/// </summary>
	private void _cbOpen(InStayOutClip iso) {
	}

	/// <summary>
	/// 次へ
	/// </summary>
	protected void _cbNextButton(ButtonBase button, AsPoint pt) {
		this._setPhase(_PHASE_OUT);
	}


	public void scriptEnd(){
		// The phase jumps to the title step unconditionally, whatever the current phase.
		this._setPhase( _PHASE_TITLE_SHOW );
	}
}
#pragma warning restore 0219
