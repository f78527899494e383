/*
 * Shows a popup that compares one chosen equipment against the stats of each party monster, driven
 * by a phase machine. The constructor fills two delegate lists indexed by the phase constants:
 * setPhase runs a phase's entry action once, and control() runs its per-frame handler on every
 * call. The flow goes loading, setting (build and fill the window), open ("in" until "stay"), main
 * (input on), close ("out" until "end") and end (close callback). Callers poll m_ClickEnd,
 * m_bCancel and m_SelectMons, call close to leave main, and read m_End when finished.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using System.Collections;

public class ItemMenuFittingEquip {
	/// <summary>
	/// These values are also the indices into _aPhaseList and _aControlList, so the order of the
	/// Add calls in the constructor must match 0 to 6.
	/// </summary>
	private const int _PHASE_NONE		= 0;
	private const int _PHASE_LODING 	= 1;
	private const int _PHASE_SETTING	= 2;
	private const int _PHASE_OPEN		= 3;
	private const int _PHASE_MAIN		= 4;
	private const int _PHASE_CLOSE		= 5;
	private const int _PHASE_END		= 6;

	Sprite						_parent;							//親
	int							_phase;								//フェイズ
	/// <summary>
	/// Indexes both _aMonster and _aMonsterMc; it starts at 0, so the first party slot is selected
	/// on open.
	/// </summary>
	int							_selectIdx;							//選択中パーティIDX
	List<ZnCallback.DefaultCallback>	_aPhaseList;						//フェイズデリゲートリスト
	List<ZnCallback.DefaultCallback>	_aControlList;						//コントールデリゲートリスト
	ZnCallback.DefaultCallback			_cbCloseEnd;						//終了時コールバック
	/// <summary>
	/// One clip per party slot, including hidden clips for empty slots, so its indices line up with
	/// _aMonster.
	/// </summary>
	ArrayList					_aMonsterMc;						//モンスター一覧
	ArrayList					_aMonster;							//モンスター情報
	ArrayList					_aIcon;								//アイコン情報
	/// <summary>
	/// Picks the decide button label: false uses common message 5, true uses text id 558.
	/// </summary>
	bool						_bFitting;							//装備選択か
	/// <summary>
	/// Stays true by default; only a press of the decide button in cbSystemButton clears it.
	/// </summary>
	bool						_bCancel;							//キャンセルか
	bool						_bEnd;								//終了

	MovieClip					_baseMc;							//ベースMC
	ButtonBase					_cancelBtn;							//しないボタン
	ButtonBase					_decideBtn;							//するボタン
	protected AreaCampFacilitiesConversation _commonMessage;		//共通メッセージ管理

	ProfileEquip				_selectEquip;						//装備情報


	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="parent">レンダリングするスプライト</param>
	/// <param name="commonMessage">共通メッセージ管理</param>
	public ItemMenuFittingEquip(Sprite parent, ProfileEquip selectEquip, AreaCampFacilitiesConversation commonMessage, bool bFitting)
	{
		_parent = parent;
		_commonMessage = commonMessage;
		_aPhaseList = new List<ZnCallback.DefaultCallback>();
		// The null at index 0 gives _PHASE_NONE no entry action, which keeps the later Adds
		// aligned with their phase numbers.
		_aPhaseList.Add(null);
		_aPhaseList.Add(phaseLoding);
		_aPhaseList.Add(phaseSetting);
		_aPhaseList.Add(phaseOpen);
		_aPhaseList.Add(phaseMain);
		_aPhaseList.Add(phaseClose);
		_aPhaseList.Add(phaseEnd);
		_aControlList = new List<ZnCallback.DefaultCallback>();
		_aControlList.Add(null);
		_aControlList.Add(controlLoding);
		_aControlList.Add(controlSetting);
		_aControlList.Add(controlOpen);
		_aControlList.Add(controlMain);
		_aControlList.Add(controlClose);
		// The end phase has no per-frame handler, so control() does nothing once the popup has
		// finished.
		_aControlList.Add(null);
		// setSelectMonsterEquip fetches the party again instead of using this list, but both are
		// indexed by _selectIdx.
		_aMonster = ProfileSystem.m_profileUser.getPartyMonsterAry();
		_selectEquip = selectEquip;
		_bFitting = bFitting;
		_selectIdx = 0;
		_bCancel = true;
		_bEnd = false;
		// _phase starts at its default of 0, so this call is not ignored; phaseLoding is empty,
		// and the wait happens in controlLoding.
		setPhase(_PHASE_LODING);
	}


	/// <summary>
	/// 解放.
	/// </summary>
	public void release() {
		foreach ( MonsterImageIcon mc in _aIcon ) {
			mc.release();
		}
		_aIcon = null;
		if (_decideBtn != null)
		{
			ButtonManager.getInstance().delButton(_decideBtn, true);
		}
		_decideBtn = null;
		if (_cancelBtn != null)
		{
			ButtonManager.getInstance().delButton(_cancelBtn, true);
		}
		_cancelBtn = null;
		if (_baseMc != null && _baseMc.parent != null)
		{
			// The list's mouse callback is unregistered before the window leaves its parent, so no
			// click can reach a detached clip.
			InputManager.getInstance().delMouseCallback(_baseMc.getChildByName("TryWinMc.MonsterListMc"));
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;
		// With the lists nulled, both control() and setPhase become no-ops, because each checks
		// for null first.
		_aPhaseList = null;
		_aControlList = null;
	}


	/// <summary>
	/// コントロール.
	/// </summary>
	public void control()
	{
		// Null entries (none and end) are skipped, so calling control() in those phases is
		// harmless.
		if ( _aControlList != null && _aControlList[ _phase ] != null )
		{
			_aControlList[ _phase ]();
		}
	}

	/// <summary>
	/// 終了.
	/// </summary>
	/// <param name="cbClose">終了時のコールバック</param>
	public void close(ZnCallback.DefaultCallback cbClose = null)
	{
		// The decide button is disabled at once, and the callback is stored for phaseEnd; if the
		// phase is not main yet, no transition happens and only the callback is kept.
		_decideBtn.enable( false );
		_cbCloseEnd = cbClose;
		if (_phase == _PHASE_MAIN)
		{
			setPhase(_PHASE_CLOSE);
		}
	}

	/// <summary>
	/// バックボタン
	/// </summary>
	public void backButton()
	{
		// Marks the popup as finished and cancelled, just as a cancel would, without touching the
		// buttons, the input or the phase.
		_bEnd = true;
		_bCancel = true;
	}

	/// <summary>
	/// フラグをリセットする.
	/// </summary>
	public void resetFlag()
	{
		// Undoes what cbSystemButton did so selection can resume: it clears the end flag, restores
		// the cancel default, re-enables the decide button and registers the list callback again.
		_bEnd = false;
		_bCancel = true;
		if (_decideBtn != null)
		{
			_decideBtn.enable( true );
		}
		if (_baseMc != null)
		{
			InputManager.getInstance().addMouseCallback(_baseMc.getChildByName("TryWinMc.MonsterListMc"), 0, null, cbMouseMonsterListClick);
		}
	}

	//ゲッター
	public bool m_ClickEnd {
		get { return _bEnd; }
	}
	public bool m_End {
		// Becomes true only after controlClose sees the "end" label and enters _PHASE_END.
		get { return _phase == _PHASE_END; }
	}
	public bool m_bCancel
	{
		get { return _bCancel; }
	}
	public ProfileMonster m_SelectMons
	{
		// Uses an "as" cast, so an entry that is not a ProfileMonster yields null.
		get { return _aMonster[_selectIdx] as ProfileMonster; }
	}


	/// <summary>
	/// フェイズの設定.
	/// </summary>
	void setPhase(int nextPhase)
	{
		// Setting the current phase again is ignored, so an entry action never runs twice in a
		// row.
		if (_phase == nextPhase)
		{
			return;
		}
		_phase = nextPhase;
		// _phase is updated before the entry action runs, so an action that reads or changes the
		// phase sees the new value.
		if ( _aPhaseList != null && _aPhaseList[ nextPhase ] != null )
		{
			_aPhaseList[ nextPhase ]();
		}
	}
	//フェイズ：読み込み
	void phaseLoding(){}
	void controlLoding()
	{
		// Stays in loading, checking once per control() call, until the sell item file reports
		// loaded.
		if (ResourceManager.getInstance().isLoaded(CItemShopMenu.FILE_LIST_ITEM_SELL))
		{
			setPhase(_PHASE_SETTING);
		}
	}

	//フェイズ：準備
	void phaseSetting()
	{
		// Order matters here: _baseMc must exist before any filler runs, and partyMonsterSetting
		// must fill _aMonsterMc before setSelectMonsterCheckIcon walks it.
		_baseMc = ResourceManager.getInstance().createResource("ItemTryWinMc",ItemShopMenu.getFileName);
		_parent.addChild(_baseMc);
		//ラベル設定
		setLabel();
		//システムボタン
		systemButtonSetting();
		//パーティモンスター
		partyMonsterSetting();
		//選択中のモンスターのチェックアイコン
		setSelectMonsterCheckIcon();
		//選択中のモンスターの装備情報
		setSelectMonsterEquip();
		//選択中のモンスターのステータス
		setSelectMonsterStatus();
	}
	void controlSetting()
	{
		// Setting finishes within its entry action, so the next control() call goes straight to
		// open.
		setPhase(_PHASE_OPEN);
	}
	void systemButtonSetting()
	{
		//決定ボタン
		_decideBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("TryWinMc.BuyBtn"), cbSystemButton);
		// The button stays disabled until phaseMain, so it cannot be pressed during the "in"
		// animation.
		_decideBtn.enable(false);
		if (!_bFitting)	//売却時
		{
			TextControl.setText(_decideBtn.movie.getChildByTree("textMc.textDt"), _commonMessage.getMessage(5));
		}
		else
		{
			TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 558);
		}
	}
	void partyMonsterSetting()
	{
		_aIcon = new ArrayList();
		_aMonsterMc = new ArrayList();
		MovieClip monsterListMc = _baseMc.getChildByTree("TryWinMc.MonsterListMc") as MovieClip;
		// Slot clips are named from 1 (i = 0 looks up "monster1Mc"); the loop stops at the first
		// missing clip or at m_entryMax, whichever comes first.
		for ( int i = 0; i < ProfileSystem.m_profileUser.m_entryMax; i++ )
		{
			string movieName = "monster" + ( i + 1 ) + "Mc";
			MovieClip monsterListMonsterMc = monsterListMc.getChildByName(movieName) as MovieClip;
			if ( monsterListMonsterMc == null )
			{
				break;
			}
			if ( _aMonster.Count > i && _aMonster[ i ] != null )
			{
				ProfileMonster monster = _aMonster[ i ] as ProfileMonster;
				MonsterImageIcon icon = new MonsterImageIcon( monster.m_speciesId );
				// The icon is sized to the mask clip's width, and the mask is then hidden so only
				// the icon shows.
				icon.setIconSize( AScomp.toInt( monsterListMonsterMc.getChildByTree("monsters.monstersMask").width ));
				icon.setParent( monsterListMonsterMc.getChildByTree("monsters") as DisplayObjectContainer);
				monsterListMonsterMc.getChildByTree("monsters.monstersMask").visible = false;
				//アイコン管理に登録.
				_aIcon.Add( icon );
				TextControl.setText( monsterListMonsterMc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%d", MessageManager.getInstance().getMessage(32), monster.m_level ));
				TextControl.setText( monsterListMonsterMc.getChildByTree("MonsNameMc.TextMc"), monster.m_nick );
				ZnUtils.StopLabel( monsterListMonsterMc.getChildByTree("rankMc"), MonsterCommon.A_LABEL_RANK[ monster.m_rank ] );
				monsterListMonsterMc.visible = true;
			}
			else
			{
				monsterListMonsterMc.visible = false;
			}
			//モンスターMCを管理に登録する
			_aMonsterMc.Add( monsterListMonsterMc );
		}
	}
	void setLabel()
	{
		// Fills the fixed labels and the chosen equipment's name, its buy price followed by
		// message 109, and its effect line.
		MovieClip monsterEquipNameMc = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemNameTextMc") as MovieClip;
		MovieClip monsterEquipEffectMc = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemEffectTextMc") as MovieClip;
		TextControl.setIdText( monsterEquipNameMc.getChildByTree("textDt"), 57 );
		TextControl.setIdText( monsterEquipEffectMc.getChildByTree("textDt"), 1974 );
		TextControl.setText( monsterEquipNameMc.getChildByTree("colonDt"), ":" );
		TextControl.setText( monsterEquipEffectMc.getChildByTree("colonDt"), ":" );

		MovieClip equipStatusMc = _baseMc.getChildByTree("TryWinMc.EquipmentStatusMc") as MovieClip;
		TextControl.setText( equipStatusMc.getChildByTree("ItemNameMc.textDt"), _selectEquip.m_equip.m_name );
		TextControl.setText( equipStatusMc.getChildByTree("ItemNameMc.priceDt"), ZnUtils.str2zenkaku( AScomp.toString( _selectEquip.m_equip.m_buy ) + MessageManager.getInstance().getMessage(109)));
		TextControl.setIdText( equipStatusMc.getChildByTree("ItemEffectMc.textDt"), 1974 );
		TextControl.setText( equipStatusMc.getChildByTree("ItemEffectMc.colonDt"), ZnUtils.str2zenkaku( ":" ));
		// A non-negative m_spType is shown as an SP name and value; any other value shows text id
		// 1977.
		if ( _selectEquip.m_equip.m_spType > -1 ) {
			TextControl.setText( equipStatusMc.getChildByTree("ItemEffectMc.prevDt"), EquipCommon.statusNameAndParamForSP( _selectEquip.m_equip.m_spType, _selectEquip.m_equip.m_spValue ));
		}
		else {
			TextControl.setIdText( equipStatusMc.getChildByTree("ItemEffectMc.prevDt"), 1977 );
		}
		// The eight labels fill status1Mc to status8Mc in this order, which must match the order
		// in which setSelectMonsterStatus writes values (HP, MP, Atk, Def, Agl, Int, Crt, Ddg).
		ArrayList strListMsgId = new ArrayList {
			MessageManager.getInstance().getMessage(35),
			MessageManager.getInstance().getMessage(36),
			MessageManager.getInstance().getMessage(37),
			MessageManager.getInstance().getMessage(38),
			MessageManager.getInstance().getMessage(39),
			MessageManager.getInstance().getMessage(40),
			MessageManager.getInstance().getMessage(42),
			MessageManager.getInstance().getMessage(41) };
		for ( int i = 0; i < strListMsgId.Count; i++ ) {
			string movieName = "status" + ( i + 1 ) + "Mc";
			MovieClip statusMc = equipStatusMc.getChildByTree( movieName ) as MovieClip;
			TextControl.setText( statusMc.getChildByTree("textDt"), (string)strListMsgId[ i ] );
		}
	}

	//フェイズ：表示
	void phaseOpen()
	{
		// Starts the "in" animation; controlOpen moves on to main once the clip reaches the "stay"
		// label.
		ZnUtils.playLabel(_baseMc, "in");
	}
	void controlOpen()
	{
		if (_baseMc.currentLabel == "stay")
		{
			setPhase(_PHASE_MAIN);
		}
	}

	//フェイズ：メイン
	void phaseMain() {
		// Input is enabled only here, after the open animation has finished.
		_decideBtn.enable( true );
		InputManager.getInstance().addMouseCallback(_baseMc.getChildByName("TryWinMc.MonsterListMc"), 0, null, cbMouseMonsterListClick);
	}
	void controlMain() {}

	//フェイズ：終了
	void phaseClose()
	{
		// controlClose waits for the "end" label before entering _PHASE_END.
		ZnUtils.playLabel( _baseMc, "out" );
	}
	void controlClose()
	{
		if (_baseMc.currentLabel == "end")
		{
			setPhase(_PHASE_END);
		}
	}
	void phaseEnd()
	{
		// The close callback is optional; without one, the end is seen only through m_End.
		if (_cbCloseEnd != null)
		{
			_cbCloseEnd();
		}
	}

	//関数：モンスターリストのタッチアイコン表示/非表示
	void setSelectMonsterCheckIcon()
	{
		// Exactly one slot shows ChoiceNumberMc, the one at _selectIdx; all other slots hide it.
		for ( int i = 0; i < _aMonsterMc.Count; i++ )
		{
			MovieClip mc = _aMonsterMc[ i ] as MovieClip;
			if ( mc != null )
			{
				if ( _selectIdx == i )
				{
					mc.getChildByTree("ChoiceNumberMc").visible = true;
				}
				else
				{
					mc.getChildByTree("ChoiceNumberMc").visible = false;
				}
			}
		}
	}
	//関数：選択中のモンスターの装備情報セット
	void setSelectMonsterEquip() {
		MovieClip monsterEquipNameMc = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemNameTextMc") as MovieClip;
		MovieClip monsterEquipEffectMc = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemEffectTextMc") as MovieClip;
		// An m_equipUniqueId of -1 leaves the monster unequipped, and both text lines then show
		// text id 1977.
		ProfileMonster profMonster = ProfileSystem.m_profileUser.getPartyMonsterAry()[ _selectIdx ] as ProfileMonster;
		if ( profMonster.m_equipUniqueId != -1 ) {
			ProfileEquip profEquip = ProfileSystem.m_profileUser.getProfileEquip( profMonster.m_equipUniqueId );
			// 装備名
			TextControl.setText( monsterEquipNameMc.getChildByTree("prevDt"), profEquip.m_dispPlusName );
			// 装備効果.
			if ( profEquip.m_equip.m_spType > -1 ) {
				TextControl.setText( monsterEquipEffectMc.getChildByTree("prevDt"), EquipCommon.statusNameAndParamForSP( profEquip.m_equip.m_spType, profEquip.m_equip.m_spValue ));
			} else {
				TextControl.setIdText( monsterEquipEffectMc.getChildByTree("prevDt"), 1977 );
			}
		}
		else {
			TextControl.setIdText( monsterEquipNameMc.getChildByTree("prevDt"), 1977 );
			TextControl.setIdText( monsterEquipEffectMc.getChildByTree("prevDt"), 1977 );
		}
	}
	//関数：選択中のモンスターのステータスセット
	void setSelectMonsterStatus()
	{
		ProfileMonster profMonster = _aMonster[ _selectIdx ] as ProfileMonster;
		MovieClip equipStatusMc = _baseMc.getChildByTree("TryWinMc.EquipmentStatusMc") as MovieClip;

		// orgParam holds the monster's current totals, and plusParam holds the totals predicted
		// with the chosen equipment.
		ArrayList orgParam = new ArrayList();
		orgParam.Add( profMonster.m_totalHp );
		orgParam.Add( profMonster.m_totalMp );
		orgParam.Add( profMonster.m_totalAtk );
		orgParam.Add( profMonster.m_totalDef );
		orgParam.Add( profMonster.m_totalAgl );
		orgParam.Add( profMonster.m_totalInt );
		orgParam.Add( profMonster.m_totalCrt );
		orgParam.Add( profMonster.m_totalDdg );

		// These flags mark which stats the monster's current equipment raises above zero.
		ArrayList isSetEquip = new ArrayList(){ false, false, false, false, false, false, false, false };

		ProfileEquip profMonsterSetEquip = null;
		// With equipment fitted, the current item's share is swapped for the chosen one: Atk 120
		// with 20 from the worn item and a candidate giving 35 predicts 120 - 20 + 35 = 135.
		// Without equipment, the candidate's total is simply added.
		ArrayList plusParam = new ArrayList();
		//装備がある場合
		if ( profMonster.m_equipUniqueId > 0 ) {
			profMonsterSetEquip = ProfileSystem.m_profileUser.getProfileEquip( profMonster.m_equipUniqueId );
			plusParam.Add( profMonster.m_totalHp - profMonsterSetEquip.m_totalHp + _selectEquip.m_totalHp );
			plusParam.Add( profMonster.m_totalMp - profMonsterSetEquip.m_totalMp + _selectEquip.m_totalMp );
			plusParam.Add( profMonster.m_totalAtk - profMonsterSetEquip.m_totalAtk + _selectEquip.m_totalAtk );
			plusParam.Add( profMonster.m_totalDef - profMonsterSetEquip.m_totalDef + _selectEquip.m_totalDef );
			plusParam.Add( profMonster.m_totalAgl - profMonsterSetEquip.m_totalAgl + _selectEquip.m_totalAgl );
			plusParam.Add( profMonster.m_totalInt - profMonsterSetEquip.m_totalInt + _selectEquip.m_totalInt );
			plusParam.Add( profMonster.m_totalCrt - profMonsterSetEquip.m_totalCrt + _selectEquip.m_totalCrt );
			plusParam.Add( profMonster.m_totalDdg - profMonsterSetEquip.m_totalDdg + _selectEquip.m_totalDdg );
			isSetEquip[ 0 ] = ( profMonsterSetEquip.m_totalHp > 0 );
			isSetEquip[ 1 ] = ( profMonsterSetEquip.m_totalMp > 0 );
			isSetEquip[ 2 ] = ( profMonsterSetEquip.m_totalAtk > 0 );
			isSetEquip[ 3 ] = ( profMonsterSetEquip.m_totalDef > 0 );
			isSetEquip[ 4 ] = ( profMonsterSetEquip.m_totalAgl > 0 );
			isSetEquip[ 5 ] = ( profMonsterSetEquip.m_totalInt > 0 );
			isSetEquip[ 6 ] = ( profMonsterSetEquip.m_totalCrt > 0 );
			isSetEquip[ 7 ] = ( profMonsterSetEquip.m_totalDdg > 0 );
		} else {
			plusParam.Add( profMonster.m_totalHp + _selectEquip.m_totalHp );
			plusParam.Add( profMonster.m_totalMp + _selectEquip.m_totalMp );
			plusParam.Add( profMonster.m_totalAtk + _selectEquip.m_totalAtk );
			plusParam.Add( profMonster.m_totalDef + _selectEquip.m_totalDef );
			plusParam.Add( profMonster.m_totalAgl + _selectEquip.m_totalAgl );
			plusParam.Add( profMonster.m_totalInt + _selectEquip.m_totalInt );
			plusParam.Add( profMonster.m_totalCrt + _selectEquip.m_totalCrt );
			plusParam.Add( profMonster.m_totalDdg + _selectEquip.m_totalDdg );
		}
		for ( int i = 0; i < orgParam.Count; i++ )
		{
			// 数値の取得
			float prev = AScomp.toFloat( orgParam[ i ] );
			float next = AScomp.toFloat( plusParam[ i ] );
			string movieName = "status" + (i+1) + "Mc";
			string strPrev = ZnUtils.str2zenkaku(prev.ToString());
			string strNext = ZnUtils.str2zenkaku(next.ToString());

			// Indices 6 and 7 (Crt and Ddg) use two decimals, so 0.05 shows as "0.05"; the other
			// stats use the default float text.
			if ( i == 6 || i == 7 ) {
				strPrev = ZnUtils.str2zenkaku( prev.ToString( "F2" ));
				strNext = ZnUtils.str2zenkaku( next.ToString( "F2" ));
			}

			// When the worn item has the same m_equipInfoId as the chosen one and raises this
			// stat, the previous column shows "E" and the arrow and next value always appear;
			// otherwise the arrow and next value appear only when the values differ.
			MovieClip statusMc = equipStatusMc.getChildByTree( movieName ) as MovieClip;
			// 装備つけているステの場合.
			if ( profMonsterSetEquip != null && profMonsterSetEquip.m_equipInfoId == _selectEquip.m_equipInfoId && AScomp.toBoolean( isSetEquip[ i ] ))
			{
				TextControl.setText( statusMc.getChildByTree("prevDt"), ZnUtils.str2zenkaku( "E" ));
				//上昇値
				if (next > prev)
				{
					strNext = TextControl.createColorTag( 6750156u ) + strNext;
				}
				//下落値
				else
				if (next < prev)
				{
					strNext = TextControl.createColorTag( 11823605u ) + strNext;
				}
				TextControl.setText( statusMc.getChildByTree("plusDt"), strNext );
				TextControl.setText( statusMc.getChildByTree("arrowDt"), "→" );
			}
			// 通常時
			else
			{
				// The color tags used below are the same for rises and falls in both branches;
				// equal values get no tag.
				TextControl.setText( statusMc.getChildByTree("prevDt"), ZnUtils.str2zenkaku( strPrev ));
				//差が出る場合表示
				if ( next != prev ) {
					//上昇値
					if (next > prev){
						strNext = TextControl.createColorTag( 6750156u ) + strNext;
					}
					//下落値
					else
					if (next < prev){
						strNext = TextControl.createColorTag( 11823605u ) + strNext;
					}
					TextControl.setText( statusMc.getChildByTree("plusDt"), strNext );
					TextControl.setText( statusMc.getChildByTree("arrowDt"), "→" );
				} else {
					TextControl.setText( statusMc.getChildByTree("plusDt"), string.Empty );
					TextControl.setText( statusMc.getChildByTree("arrowDt"), string.Empty );
				}
			}
		}
	}


	//イベント　選択中モンスターを決定
	void cbMonsterListClick(CEvent e)
	{
		for (int i = 0; i < _aMonster.Count; i++)
		{
			if (_selectIdx == i)
			{
				continue;
			}
			MovieClip mc = _aMonsterMc[i] as MovieClip;
			AsPoint pos = InputManager.getInstance().getPoint();
			if (AScomp.hitTestPoint(mc, pos.x, pos.y))
			{
				// SE再生
				AsSoundManager.getInstance().playSe(17, 1.0f, 2);
				_selectIdx = i;
				setSelectMonsterCheckIcon();
				setSelectMonsterEquip();
				setSelectMonsterStatus();
				break;
			}
		}
	}
	bool cbMouseMonsterListClick(CEvent e)
	{
		// Checks each party slot except the current selection against the stage mouse position;
		// the first hit becomes the selection, plays a sound effect and refreshes the check icon,
		// equipment and status. It always returns true.
		for (int i = 0; i < _aMonster.Count; i++)
		{
			if (_selectIdx == i)
			{
				continue;
			}
			MovieClip mc = _aMonsterMc[i] as MovieClip;
			AsPoint pos = Mouse.stagePos();
			if (AScomp.hitTestPoint(mc, pos.x, pos.y))
			{
				// SE再生
				AsSoundManager.getInstance().playSe(17, 1.0f, 2);
				_selectIdx = i;
				setSelectMonsterCheckIcon();
				setSelectMonsterEquip();
				setSelectMonsterStatus();
				break;
			}
		}
		return true;
	}

	//イベント　決定
	void cbSystemButton(ButtonBase btn, AsPoint pos)
	{
		// Any system button press ends the selection: it disables the decide button and removes
		// the list callback, which resetFlag can restore. _bCancel is cleared only when the
		// pressed button is the decide button.
		_bEnd = true;
		_decideBtn.enable(false);
		InputManager.getInstance().delMouseCallback(_baseMc.getChildByName("TryWinMc.MonsterListMc"));
		if (btn == _decideBtn)
		{
			_bCancel = false;
		}
		if (btn == _cancelBtn)
		{
			_bCancel = true;
		}
	}
}
