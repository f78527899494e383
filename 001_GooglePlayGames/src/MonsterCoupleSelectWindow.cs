/*
 * Runs the monster-selection window for coupling, built on MonsterSelectWindowBase. Up to two
 * picks are kept in _aSelectMons. Index 0 is drawn in the selectMonster1Mc slot as the female and
 * index 1 in the selectMonster2Mc slot as the male, and each slot's icon is rebuilt whenever the
 * selection changes. _checkSelect decides which monsters may be picked, based on level, lock, egg
 * and family. While the window stays open, the _PHASE_CHECK_PAIR phase scans the whole monster
 * list for any valid pair and shows a character message when none exists. Deciding copies the
 * picks into _femaleMonster and _maleMonster, after a yes/no confirmation when a pick has
 * m_bCarriageParty set.
 */
using System.Collections;
using System.Collections.Generic;


using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

//=========================================================
/**	配合のモンスター選択ウィンドウ.
*/

//=========================================================
public class MonsterCoupleSelectWindow : MonsterSelectWindowBase
{
//=========================================================
//	const

	// 相性チェック実行中.
	const int _PHASE_CHECK_PAIR = 50;

//=========================================================
//	メソッド

	/**
	構築.
	@param parent		親となるDisplayObjectContainer
	@param cbtType		親ボタンデザインのタイプ
	*/
	//	構築.
	public MonsterCoupleSelectWindow() { }

	// 	構築.
	public MonsterCoupleSelectWindow( DisplayObjectContainer parent, int cbtType = 0 )
	{ construct( parent, cbtType ); }

//=========================================================
//	プロパティ

	public ProfileMonster m_femaleMonster	{ get { return _femaleMonster; } }
	/// <summary>
	/// Set by _decideNext, and for the female also by continuaeOpen; the male is null unless two
	/// monsters were picked.
	/// </summary>
	public ProfileMonster m_maleMonster		{ get { return _maleMonster; } }

//=========================================================
//	オーバーライド関数

	/// 構築.
	public override void construct( DisplayObjectContainer parent, int cbtType = 0 )
	{
		// Cleared on every construct so that a reused window does not carry parents over.
		_femaleMonster	= null;
		_maleMonster	= null;

		_listSymbolName			= "MonsListCoupleMc";		//	リストのシンボル
		_itemSymbolName			= "ListPartsCouple";		//	リストパーツのシンボル
		_listInstanceName		= "baseMc.monsterListMc.listMc";				//	リスト管理部品
		_sortBtnInstanceName	= "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";	//	ソートボタン管理部品
		_decideBtnInstanceName	= "baseMc.decisionBtn";			//	決定ボタンのインスタンス名
		_backBtnInstanceName	= "baseMc.backBtn.backBtn";		//	戻るボタンのインスタンス名
		_sortSetting			= 2;							//	Sortのorder用引数
		_bEnableStrategyButton	= false;						// 終了ボタンはなし.
		_bEnableSeedButton		= false;						//	シード選択機能はなし.
		_bEquipChange			= false;						//	装備交換機能はなし.
		_topMargin				= 10;							//	選択肢項目が一番上に来たときはみ出さないようにするためのマージン
		_bottomMargin			= -50f;							//	リストが下に来たときどれくらい画面からはみ出していいかのマージン
		_mode					= 1;							//	配合モード

		base.construct( parent, cbtType );

		// A separate sprite under the same parent holds the character window; release detaches it
		// again.
		_wndSpr = new Sprite();
		parent.addChild( _wndSpr );

		//	キャラMC
		_charaWnd = new CharaWnd(
			CharaWnd.Size.L,
			745,
			null
		);
		_charaWnd.changeCharacter( 122 );		//	調合師通常シンボル.
		_charaWnd.changeWindow( CMD_OneMessageWindowSymbol.COUPLE );
		_charaWnd.setParentAndPos( _wndSpr, new AsPoint( CharaWnd.LARGE_R_CENTER_W, 568 ) );
	}

	/// 終了.
	public override void release()
	{
		// Everything this class owns is released first, and base.release runs last.
		_releaseFemaleMonsterIcon();
		_releaseMaleMonsterIcon();

		if ( _warningWindow != null ) {
			_warningWindow.release();
		}
		_warningWindow = null;

		_femaleMonster = null;
		_maleMonster = null;

		if ( _charaWnd != null ) {
			_charaWnd.release();
		}
		_charaWnd = null;

		// Detaches the sprite only if it is still attached to a parent.
		if ( _wndSpr != null && _wndSpr.parent != null ) {
			_wndSpr.parent.removeChild( _wndSpr );
		}
		_wndSpr = null;

		base.release();
	}

	/// フェイズ変更.
	protected override void _setPhase( int phase )
	{
		// The base call runs first so that _phase already holds the new value; entering
		// _PHASE_CHECK_PAIR runs the scan once, while control() then polls it every call.
		base._setPhase( phase );

		if ( _phase == _PHASE_CHECK_PAIR ) {
			_stepCheckPair();
		}
	}

	/// いろいろ動かす.
	public override void control()
	{
		// フェイズ別に関数の分岐を作っています
		base.control();  // 基底クラスの関数も呼び出しておきます

		//------
		// 個別制御
		//------

		// 相性チェック中.
		if ( _phase == _PHASE_CHECK_PAIR ) {
			// Polled each control() call until the message window closes.
			_controlCheckPair();
		}

		//------
		// キャラMC.

		if ( _charaWnd != null ) {
			_charaWnd.control();
		}
	}

	/// 開く.
	public override void open()
	{
		// Rebuilds the picks from _femaleMonster and _maleMonster before the base opens, so
		// reopening shows the previous parents already selected.
		_setParentMonster();
		setBackBtnTestById( 3 );

		base.open();
	}

	/// ProfileMonsterオブジェクトの持たせてオープン.
	public void continuaeOpen( ProfileMonster profMons )
	{
		// Only the female is set here; _maleMonster keeps whatever value it had before.
		_femaleMonster = profMons;
		open();
	}

	/// セットしているモンスターを解除する　種付け用
	public void resetSelectMonster()
	{
		_aSelectMons.Clear();
		_releaseFemaleMonsterIcon();
		_releaseMaleMonsterIcon();
		_femaleMonster = null;
		_maleMonster = null;
	}


//=========================================================
//	継承関数

	/// 開いている時の制御.
	protected override void _controlOpen()
	{
		// Enters the pair check once _wndIsoc reports m_bStay.
		if ( _wndIsoc.m_bStay == true ) {
			// 相性チェック.
			_setPhase( _PHASE_CHECK_PAIR );
		}
	}


	/// 相性チェック.
	protected void _stepCheckPair()
	{
		// The scan covers every monster the user owns, not just the current picks; message 1569 is
		// split on "@\n" into parts, and the callback closes the character window.
		if ( !_checkPair() ) {
			ArrayList aMessage = AScomp.split(
					MessageManager.getInstance().getMessage( 1569 ), "@\n" );

			_charaWnd.setMessage( aMessage,
						2, ( CharaWnd charWnd ) => { charWnd.close( null ); }, false );
		}
	}

	/// 相性チェック中.
	protected void _controlCheckPair()
	{
		// ウィンドウが閉じたらフェイズ前進.
		if ( _charaWnd.isClosed() == true ) {
			// Until _charaWnd reports closed, the phase stays at _PHASE_CHECK_PAIR; afterwards it
			// moves to base phase 2.
			_setPhase( 2 );
		}
	}

	/// マウスが押された.
	protected override bool _cbMouseDown(CEvent cevent)
	{
		// Hit-tests the click against each filled slot. A hit opens the shortcut menu and records
		// that slot's monster for _cbParentMonsterMenu; the event always continues to
		// base._cbMouseDown.
		ProfileMonster profMonsF = null;
		ProfileMonster profMonsM = null;

		int count = _aSelectMons.Count;
		// Two or more picks fill both slots, and a single pick counts as female. _updateStatus and
		// _sortMonster instead put a single pick in their male variable.
		if(count > 1) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			profMonsM = _aSelectMons[1] as ProfileMonster;
		} else if(count > 0) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
		}

		if(profMonsF != null) {
			AsPoint aspClick = InputManager.getInstance().getPoint();
			MovieClip mc1 = _wndMc.getChildByTree("baseMc.selectMonster1Mc") as MovieClip;
			if(AScomp.hitTestPoint(mc1,aspClick.x,aspClick.y)) {
				_shortCutMenu.open(ProcessMain.getInstance().getPriority(1), _cbParentMonsterMenu, true, 1);
				_touchMonster = profMonsF;
			}
		}
		if(profMonsM != null) {
			AsPoint aspClick = InputManager.getInstance().getPoint();
			MovieClip mc2 = _wndMc.getChildByTree("baseMc.selectMonster2Mc") as MovieClip;
			if(AScomp.hitTestPoint(mc2,aspClick.x,aspClick.y)) {
				_shortCutMenu.open(ProcessMain.getInstance().getPriority(1), _cbParentMonsterMenu, true, 1);
				_touchMonster = profMonsM;
			}
		}

		return base._cbMouseDown(cevent);
	}

	/// <summary>
	/// Only choice 2 acts, opening the status window for the monster recorded in _touchMonster; any
	/// other value does nothing.
	/// </summary>
	protected void _cbParentMonsterMenu(int select) {
		switch(select) {
			// 詳細見る
		case 2:
			this._openStatusWindow(this._touchMonster);
			break;
		}
	}

	/// モンスターを選択した時の際のコールバック
	protected override void _cbSelectMonster()
	{
		int count = _aSelectMons.Count;
		ProfileMonster profMonsF = null;
		ProfileMonster profMonsM = null;

		// The icons must be released before they are rebuilt, because _create*MonsterIcon builds
		// nothing while an icon already exists, and the old species would stay on screen.
		_releaseFemaleMonsterIcon();
		_releaseMaleMonsterIcon();

		if(count > 1) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			_createFemaleMonsterIcon(profMonsF.m_speciesId);
			profMonsM = _aSelectMons[1] as ProfileMonster;
			_createMaleMonsterIcon(profMonsM.m_speciesId);
		} else if(count > 0) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			_createFemaleMonsterIcon(profMonsF.m_speciesId);
		}

		// An empty slot receives a null icon and a null profile.
		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster1Mc") as MovieClip, _femaleMonsterIcon, profMonsF);
		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster2Mc") as MovieClip, _maleMonsterIcon, profMonsM);

		//	戻るボタンの状態変化.
		if ( _aSelectMons.Count > 0 ) {
			setBackBtnTestById(6);		//	選んだモンを戻す
		} else {
			setBackBtnTestById(3);		//	戻る
		}
	}

	/// ウィンドウを畳む時に呼ばれる処理.
	protected override void _back()
	{
		// ロック状態を更新しておく.
		_updateParentMonsterLockStatus();

		base._back();
	}

	// 決定.
	protected override void _decide()
	{
		// リストから出ているモンが倉庫にいるか
		int listoutCount = 0;
		int inCount = 0;
		// inCount counts picks whose user-list entry has m_bCarriageParty set; for example, one
		// such pick gives inCount 1 and opens the confirmation.
		foreach(ProfileMonster _Prof in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if(_Prof.m_bCarriageParty)
			{
				bool bCheck = false;
				foreach(ProfileMonster _profCheck in _aSelectMons)
				{
					if(_profCheck.m_uniqId == _Prof.m_uniqId)
					{
						bCheck = true;
						inCount++;
					}
				}
				if(!bCheck && !_Prof.m_bDead)
				{
					listoutCount++;
				}
			}
		}

		// Message 1496 is shown in a yes/no window, and the window below stays disabled until
		// _cbCloseYesNo runs.
		if(inCount > 0)
		{
			//メッセージウィンドウを開く

			WindowYesNoWindowConfig _Config = new WindowYesNoWindowConfig();
			_Config.addTexts( new string[] { MessageManager.getInstance().getMessage( 1496 ) } );
			_Config.addYesNoButton( 1, 2 );
			_Config.addClosedCallback( _cbCloseYesNo );

			_warningWindow = new WindowYesNoWindow( _Config );

			// 下のウィンドウを操作できなくします
			enable( false );
		}
		else
		{
			_decideNext();
		}
	}

	protected void _decideNext()
	{
		// Maps the picks to the parent fields in the same way as _cbSelectMonster, then hands over
		// to base._decide.
		int count = _aSelectMons.Count;
		_femaleMonster = null;
		_maleMonster = null;

		if(count > 1) {
			_femaleMonster = _aSelectMons[0] as ProfileMonster;
			_maleMonster = _aSelectMons[1] as ProfileMonster;
		} else if(count > 0) {
			_femaleMonster = _aSelectMons[0] as ProfileMonster;
		}

		base._decide();
	}

	protected void _cbWarning(WindowYesNoWindow wnd)
	{
		_warningWindow.release();
		_warningWindow = null;

		_removeSelectStamem();
		_updateSelectStatus();

		// 下のウィンドウの操作を戻します
		enable( true );
	}

	protected void _cbCloseYesNo(WindowYesNoWindow wnd)
	{
		// The answer is read before release, because _warningWindow is set to null right after.
		bool bYes = (bool)(_warningWindow.m_bWasYes == true );

		_warningWindow.release();
		_warningWindow = null;

		if ( bYes == true ) {
			_decideNext();
		}
		else {
			// On No, one pick is dropped and the display refreshed before input is re-enabled.
			_removeSelectStamem();
			_updateSelectStatus();
			// 下のウィンドウの操作を戻します
			enable( true );
		}
	}

	// 選択済みのMCから一つ削除して表示も更新
	protected void _removeSelectStamem()
	{
		// ここからMC削除
		if(_aSelectMons.Count > 0)
		{

			// Scans from the last pick down to find the last one with m_bCarriageParty. With picks
			// [A,B]: if B is flagged, index 1 is removed; if only A is flagged or neither is,
			// index 0 is removed. With a single pick the scan is skipped and index 0 is removed.
			bool bInStable = false;
			if(_aSelectMons.Count > 1)
			{
				for(int i = _aSelectMons.Count - 1; i >= 0; --i)
				{
					ProfileMonster _Prof = _aSelectMons[i] as ProfileMonster;
					if(_Prof.m_bCarriageParty)
					{
						bInStable = (i != 0);
						break;
					}
				}
			}
			if(bInStable) {
				_aSelectMons.RemoveAt(1);
			} else {
				_aSelectMons.RemoveAt(0);
			}
			this._updateStatus();
		}
	}

	/// モンスターが選択可能か.
	protected override bool _checkSelect( ProfileMonster profMons )
	{
		// A monster that is already picked returns true before the other checks run.
		if ( profMons == null ) {
			return false;
		}
		// 選択済みのモンスターか.
		foreach(ProfileMonster _Prof in _aSelectMons)
		{
			if(profMons.m_uniqId == _Prof.m_uniqId) {
				return true;
			}
		}

		// 配合が可能なモンスターか.
		if(!profMons.m_bEnableCoupling || profMons.m_level < 10 || profMons.m_bLock || profMons.m_bDead || profMons.m_bSlarin) {
			return false;
		}

		// 選択数が1の場合.
		int count = _aSelectMons.Count;
		// With two picks, nothing new may be added. With one pick, two eggs are rejected; an egg
		// plus a non-egg is accepted whatever the family; otherwise the families must match.
		if(count > 1) {
			return false;
		} else if(count > 0) {
			ProfileMonster selectedProf = _aSelectMons[0] as ProfileMonster;
			// どちらも卵か.
			if(selectedProf.m_bEggMons && profMons.m_bEggMons) {
				return false;
			}
			// どちらか片方が卵か.
			if(selectedProf.m_bEggMons != profMons.m_bEggMons) {
				return true;
			}
			// ファミリーが等しいか.
			if(selectedProf.m_familyId != profMons.m_familyId) {
				return false;
			}
		}

		return true;
	}

	/// ステータス表示を更新.
	protected override void _updateStatus()
	{
		// Drops any locked pick and rebuilds the list in order. For example, picks [A locked, B]
		// give F=A and M=B; A is dropped, so the list becomes [B], and B then moves into the
		// female slot.
		int count = _aSelectMons.Count;
		ProfileMonster profMonsF = null;
		ProfileMonster profMonsM = null;

		// ロックされていた場合削除する.
		if(count > 1) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			profMonsM = _aSelectMons[1] as ProfileMonster;
		} else if(count > 0) {
			profMonsM = _aSelectMons[0] as ProfileMonster;
		}

		if(profMonsF != null && profMonsF.m_bLock) {
			profMonsF = null;
		}
		if(profMonsM != null && profMonsM.m_bLock) {
			profMonsM = null;
		}

		// ロックされていたものを削除し新しく追加する.
		_aSelectMons.Clear();
		if(profMonsF != null) {
			_aSelectMons.Add(profMonsF);
		}
		if(profMonsM != null) {
			_aSelectMons.Add(profMonsM);
		}

		// ロックがかかっているモンスターのアイコンを削除.
		int count2 = _aSelectMons.Count;
		// Icons are rebuilt from the cleaned list, so index 0 is always the female slot.
		_releaseFemaleMonsterIcon();
		_releaseMaleMonsterIcon();
		if(count2 > 1) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			_createFemaleMonsterIcon(profMonsF.m_speciesId);
			profMonsM = _aSelectMons[1] as ProfileMonster;
			_createMaleMonsterIcon(profMonsM.m_speciesId);
		} else if(count2 > 0) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			_createFemaleMonsterIcon(profMonsF.m_speciesId);
		}

		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster1Mc") as MovieClip, _femaleMonsterIcon, profMonsF);
		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster2Mc") as MovieClip, _maleMonsterIcon, profMonsM);
	}

	/// リストアイテムの追加表示情報を設定
	protected override void _setExtraInfo(MonsterSelectItemBase item, int monsterIndex)
	{
		// Only MonsterCoupleSelectItem items receive the coupling count, and only when a profile
		// exists at that index.
		MonsterCoupleSelectItem coupleItem = item as MonsterCoupleSelectItem;

		if( coupleItem != null)
		{
			ProfileMonster profMonster = _getProfile(item,monsterIndex);
			if(profMonster != null) {
				coupleItem.setCoupleNum(monsterIndex,profMonster);
			}
		}
	}

	/// 親モンスターのロック状態を更新する.
	protected void _updateParentMonsterLockStatus()
	{
		// Runs from _back: locked parents are dropped, and a lone male is moved into the female
		// field so that the female is always filled first.
		if ( _femaleMonster != null && _femaleMonster.m_bLock == true ) {
			// 表示からプロファイルを除去.
			_releaseFemaleMonsterIcon();
			_femaleMonster = null;
		}

		if ( _maleMonster != null && _maleMonster.m_bLock == true ) {
			// 表示からプロファイルを除去.
			_releaseMaleMonsterIcon();
			_maleMonster = null;
		}

		// 女が居ないのに男だけがいるのはありえないので、あり得たら分配しておくか.
		if ( _femaleMonster == null && _maleMonster != null ) {
			_femaleMonster = _maleMonster;
			_maleMonster = null;
		}
	}

	/// 親モンスター設定.
	protected void _setParentMonster()
	{
		// Picks are rebuilt from the parent fields with the female first, so she ends up at index
		// 0; the list is then reset from _aDispMons.
		_aSelectMons.Clear();
		_releaseFemaleMonsterIcon();
		_releaseMaleMonsterIcon();

		if(_femaleMonster != null) {
			_createFemaleMonsterIcon(_femaleMonster.m_speciesId);
			_aSelectMons.Add(_femaleMonster);
		}
		if(_maleMonster != null) {
			_createMaleMonsterIcon(_maleMonster.m_speciesId);
			_aSelectMons.Add(_maleMonster);
		}

		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster1Mc") as MovieClip, _femaleMonsterIcon, _femaleMonster);
		this._setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster2Mc") as MovieClip, _maleMonsterIcon, _maleMonster);

		setMonsterList(_aDispMons, true);
	}

	//	セットアップ.
	protected override void _setup()
	{
		base._setup();

		// Both slots start empty, and the title receives text 1505.
		_setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster1Mc") as MovieClip, null, null);
		_setMonsterIcon(_wndMc.getChildByTree("baseMc.selectMonster2Mc") as MovieClip, null, null);
		TextControl.setIdText(_wndMc.getChildByTree("baseMc.tilteMc.textDt"), 1505, false, true);
	}

	/// リストに表示されるアイテム生成
	protected override void _createItem (int index)
	{
		// Only the item shell is created here; its contents are filled in later.
		MonsterCoupleSelectItem item = new MonsterCoupleSelectItem( index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange );
		_addItem( item );

		// この時点では生成だけにして中身は_updateStatus()でアレする
	}

	/// メスのモンスターアイコン作成.
	protected void _createFemaleMonsterIcon( int speciesId )
	{
		// Builds an icon only when none exists; to show a different species, the caller must
		// release the old icon first, as every caller here does.
		if(_femaleMonsterIcon == null) {
			_femaleMonsterIcon = new MonsterImageIcon( speciesId);
		}
	}

	/// オスのモンスターアイコン作成.
	protected void _createMaleMonsterIcon( int speciesId )
	{
		if(_maleMonsterIcon == null) {
			_maleMonsterIcon = new MonsterImageIcon( speciesId );
		}
	}

	/// メスのモンスターアイコン破棄.
	protected void _releaseFemaleMonsterIcon()
	{
		// Safe to call repeatedly; the field always ends up null.
		if(_femaleMonsterIcon != null) {
			_femaleMonsterIcon.release();
		}
		_femaleMonsterIcon = null;
	}

	/// オスのモンスターアイコン破棄.
	protected void _releaseMaleMonsterIcon()
	{
		if(_maleMonsterIcon != null) {
			_maleMonsterIcon.release();
		}
		_maleMonsterIcon = null;
	}


	// 配合可能なモンスターがいるかの確認
	bool _checkPair()
	{
		// Tries each unordered pair (i<j) over the user's monsters, skipping any that are
		// m_bSlarin or dead, and returns at the first match. A list with fewer than two monsters
		// returns false.
		int monsCount = ProfileSystem.m_profileUser.m_aMonsterList.Count;
		for(int i = 0; i < monsCount - 1; i++)
		{
			//自分が配合に向いてないか
			ProfileMonster _check1 = ProfileSystem.m_profileUser.m_aMonsterList[i] as ProfileMonster;
			if(_check1.m_bSlarin || _check1.m_bDead)
				continue;
			for(int j = i+1; j < monsCount;j++)
			{
				//相手が配合に向いてないか
				ProfileMonster _check2 = ProfileSystem.m_profileUser.m_aMonsterList[j] as ProfileMonster;
				if(_check2.m_bSlarin || _check2.m_bDead)
					continue;
				//どちらかが相性がいいか
				if(_isPairMonster(_check2,_check1))
					return true;
			}
		}
		return false;
	}

	//タマゴ同士または、お互い同じ系統じゃない限り
	bool _isPairMonster(ProfileMonster monsR, ProfileMonster monsL)
	{
		// For example, an egg at level 1 paired with a non-egg at level 12 returns true, because
		// the egg's own level is not checked. Two non-eggs need the same family and both levels at
		// 10 or more.
		if(monsR == null || monsL == null)
			return false;

		if(_isCoupleMonster(monsR) && !_isCoupleMonster(monsL) && monsL.m_level >= 10)
		{
			return true;
		}
		else if(_isCoupleMonster(monsL) && !_isCoupleMonster(monsR) && monsR.m_level >= 10)
		{
			return true;
		}
		else if(monsR.m_familyId == monsL.m_familyId && monsR.m_level >= 10 && monsL.m_level >= 10)
		{
			return true;
		}

		return false;
	}

	// どちらがタマゴでついているか
	bool _isCoupleMonster(ProfileMonster mons)
	{
		return (mons != null) && mons.m_bEggMons;
	}

	// ソートしてからアイテムリストに渡す
	protected override ArrayList _sortMonster(ArrayList aMonster, int sortId)
	{
		// Puts the picks first, sorted among themselves, followed by the sorted remaining
		// monsters. For example, aMonster [A,B,C] with pick B gives [B] followed by sort([A,C]).
		ArrayList aSelMons = new ArrayList();

		ProfileMonster profMonsF = null;
		ProfileMonster profMonsM = null;

		int count = _aSelectMons.Count;

		if(count > 1) {
			profMonsF = _aSelectMons[0] as ProfileMonster;
			profMonsM = _aSelectMons[1] as ProfileMonster;
		} else if(count > 0) {
			profMonsM = _aSelectMons[0] as ProfileMonster;
		}

		if(profMonsF != null) {
			aSelMons.Add(profMonsF);
		}
		if(profMonsM != null) {
			aSelMons.Add(profMonsM);
		}

		// 選択中のモンスターは先頭に置く
		aSelMons = MonsterSorter.sortMons(aSelMons,sortId,false);

		ArrayList aMons = new ArrayList();

		foreach(ProfileMonster profMons in aMonster)
		{
			if(profMonsF != null && profMonsF.m_uniqId == profMons.m_uniqId)
			{

			}
			else if(profMonsM != null && profMonsM.m_uniqId == profMons.m_uniqId)
			{

			}
			else
			{
				aMons.Add(profMons);
			}
		}

		aMons = MonsterSorter.sortMons(aMons,sortId,false);

		aSelMons.AddRange(aMons);

		return aSelMons;
	}

	// ステータス表示
	protected override void _setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		base._setStatus(infoMc,profMons);
		ZnUtils.StopLabel(infoMc.getChildByName("sexMc"),MonsterCommon.getSexLabel(profMons.m_sex));

		// With a limit of 3: a count of 0 is hidden, 1 shows the normal label, 2 shows the reach
		// label, and 3 or more shows the full label.
		int limitCount = profMons.m_profSpecies.m_latentTraitOpenNum;
		int couple = profMons.m_numCouple;

		MovieClip _traitMc = infoMc.getChildByName("traitCountMc") as MovieClip;
		_traitMc.visible = true;

		if(couple == 0) {
			//ゼロだったら非表示
			_traitMc.visible = false;
		}
		if(couple >= limitCount) {
			//満タンだった場合は満タン表示
			ZnUtils.StopLabel(_traitMc, MonsterSelectItemBase.LABEL_COUNT_FULL);
		} else if(couple == limitCount - 1) {
			//残り一回の場合は警告的な意味で色を変える　赤字
			ZnUtils.StopLabel(_traitMc, MonsterSelectItemBase.LABEL_COUNT_REACH);
		} else {
			ZnUtils.StopLabel(_traitMc, MonsterSelectItemBase.LABEL_COUNT_NORMAL);
		}

		TextControl.setText(_traitMc.getChildByTree("textMc.textDt"), ZnUtils.int2zen(couple));
	}

//=========================================================
//	変数

	protected ProfileMonster		_femaleMonster;
	/// <summary>
	/// Each icon is owned by this window, is created only through _create*MonsterIcon and is freed
	/// through _release*MonsterIcon.
	/// </summary>
	protected MonsterImageIcon		_femaleMonsterIcon;
	protected ProfileMonster		_maleMonster;
	protected MonsterImageIcon		_maleMonsterIcon;

	/// <summary>
	/// Non-null only while the decide confirmation is open.
	/// </summary>
	protected WindowYesNoWindow _warningWindow;

	Sprite _wndSpr;
	protected CharaWnd _charaWnd;
}
