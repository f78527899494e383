using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;
using pumpkin.events;

/// <summary>
/// シード使用とステータス表示
/// </summary>
public class SeedStatusWindow : WindowInStayOut
{
	//---------------------------------------------------------------
	// 定数
	//---------------------------------------------------------------
	public const string							SWF_RESOURCE_PATH = "main/UI_SeedList.swf";						// Swfリソースパス
	protected static readonly int				_MOVE_FRAME = ASutil.Calc15FrameRateTo(8);						// 移動にかかるフレーム数
	protected static string[]					_A_LABEL_SEX = { "man", "woman" };								// 性別ラベル
	protected const int							_PHASE_NONE			= 0;										// フェーズ：なし
	protected const int							_PHASE_SEED_SELECT	= 10;										// フェーズ：シード選択
	protected const int							_PHASE_SEED_NUM_SELECT	= 11;									// フェーズ：シード個数選択
	protected const int							_PHASE_SEED_CONNECT	= 12;										// フェーズ：シードサーバー接続待ち
	protected const int							_PHASE_SEED_RESULT	= 13;										// フェーズ：シード結果
	protected const int							_PHASE_SEED_RESULT_CONFIRM = 14;								// フェーズ：シード結果確認
	protected const int							_PHASE_MONS_MOVE_LOAD = 20;										// フェーズ：モンスター用リソースロード待ち
	protected const int							_PHASE_MONS_MOVE	= 21;										// フェーズ：モンスター移動
	protected const int							_PHASE_LOADING		= 30;										// フェーズ：ローディング
	protected const int							_PHASE_CLOSE		= 100;										// フェーズ：閉じる
	protected const int							_MONS_ICON_SIZE = 180;											// モンスターアイコンのサイズ

	protected const float						_MOVE_X	= 300.0f;												// 移動距離
	private const string						_LABEL_HASH_CATEGORY = "category";								// カテゴリラベルハッシュ
	private const string						_LABEL_HASH_VAL = "valStr";										// 値ラベルハッシュ
	protected const string						_LABEL_EFFECT = "up1";											// ラベル：効果
	protected const string						_LABEL_SP_EFFECT = "up3";										// ラベル：効果
	//---------------------------------------------------------------
	// メンバ変数
	//---------------------------------------------------------------
	protected ZnCallback.DefaultCallback		_cbClose;														// 完了コールバック
	protected ZnCallback.DefaultCallback		_cbBeginClose;													// 閉じ始めたときのコールバック
	protected DisplayObjectContainer			_parent;														// 親
	protected Sprite							_baseSpr;														// 背景
	protected Sprite							_windowSpr;														// ウインドウ表示
	protected bool								_bEnableWnd;													// ウインドウ操作可能か
	protected bool								_bEnableGrandMenu;												// グランドメニューのボタンを操作可能にするか
	protected ArrayList							_aProfMons;														// プロフィールモンスター一覧
	protected int								_dispMonsIdx;													// 表示中のプロフィールモンスターのインデックス
	protected ArrayList							_aSeedItem = new ArrayList();									// シードのアイテム一覧
	protected SeedSelectWindow					_seedSelectWindow;												// 種の個数選択ウィンドウ
	protected WindowYesNoWindow					_confirmWindow;													// 結果の確認ウィンドウ
	protected ProfileItemData					_selectSeed;													// 選択中のシード
	protected int								_selectSeedNum;													// 選択シード数
	protected Hashtable							_res;															// 成功結果(failedだとnull)

	//	配置オブジェクト
	protected MovieClip							_effectMc;														// 効果エフェクト
	protected InStayOutClip						_useSeedIsoc;													// シードを使用ウインドウ
	//	ボタン
	protected ButtonBase						_closeBtn;														// 閉じるボタン
	protected ButtonBase						_leftBtn;														// 左ボタン
	protected ButtonBase						_rightBtn;														// 右ボタン
	protected ButtonBase						_lockBtn;														// ロックボタン
	//	状態
	protected ProfileMonster					_selectProfMons;												// 選択中のプロフィールモンスター
	protected MonsterIconProf					_dispMip;														// モンスター表示アイコン
	protected int								_phase;															// フェーズ
	protected int								_animFrame;														// フレームカウント
	protected float								_moveEndX;														// 移動目標
	protected MonsterIconProf					_moveMip;														// 移動中の前のアイコン
	protected bool								_bFlip;															// 横反転
	protected bool								_bUse;															// 使用したか
	protected bool								_bResourceLoaded;												// リソースをロードしたか

	private	AndroidBackKey						_backkey;														// Androidの戻るキー

	// 置き換え用情報
	protected ArrayList							_A_REPL_INFO = new ArrayList();
	protected bool								_lockDefault;													// 開始時のロックかどうか

	//	コールバック
	public delegate		void	CallbackFunc( SeedStatusItem seedItem );

	// コンストラクタ
	public SeedStatusWindow(DisplayObjectContainer parent) : base( 0 )
	{
		//	置き換え用文字列配列作成
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/monster/", "g"), _cbReplMonster ) );				// /monster/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/item/", "g"), _cbReplItem ) );					// /item/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/status/", "g"), _cbReplStatus ) );				// /status/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/seedValue/", "g"), _cbReplSeedValue ) );			// /seedValue/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/rareUpNum/", "g"), _cbReplSeedRareNum ) );		// /rareUpNum/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/seedUsedNum/", "g"), _cbReplSeedUsedNum ) );		// /seedUsedNum/
		_A_REPL_INFO.Add( new MessageReplaceInfo( new RegexPack("/seedUnUsedNum/", "g"), _cbReplSeedUnUsedNum ) );	// /seedUnUsedNum/

		_parent				= parent;
		_bEnableWnd			= true;
		_phase				= _PHASE_NONE;

		//	背景スプライト作成
		_baseSpr			= new Sprite();
		//	ウインドウ表示用スプライト
		_windowSpr			= new Sprite();
		//	リソースロード済みか
		_bResourceLoaded	= false;

		// Mouse and flick callbacks are registered once in the constructor; release() deletes the
		// mouse callback.
		InputManager.getInstance().addMouseCallback( this, (int)AsInputAttr.ATTR_NONE );					// マウスコールバック初期化
		InputManager.getInstance().setFlickCallback( this, (int)AsInputAttr.ATTR_NONE, _cbFlickR, _cbFlickL, 0 );	//	フリックコールバック

	}// end SeedStatusWindow()


	//-----------------------------------------------------------------------------
	/*!
	@brief	リソースリストを返す
	@return	リソースリスト
	*/
	//-----------------------------------------------------------------------------
	public	static ArrayList	getSeResourcePathArray()
	{
		
		// These sound ids are loaded in _changeLoading and played in _changeSeedResult; an id
		// added to one place and not the other is played without having been loaded.
		ArrayList	retAry	= new ArrayList(new int[]
		{ 
			38,
			20,
		} );
		return retAry;
	}// end getSeResourcePathArray()

	//---------------------------------------------------------------
	// デストラクタ
	//---------------------------------------------------------------
	public override void release()
	{
		if (_backkey != null) {
			_backkey.release ();
		}
		_backkey			= null;

		//	マウスイベントを削除
		InputManager.getInstance().delMouseCallback( this );
		//	種シードの選択ウィンドウを削除
		if( _seedSelectWindow != null )
		{
			_seedSelectWindow.release();
		}// end if
		_seedSelectWindow	= null;
		//	確認ウィンドウを削除
		if( _confirmWindow != null )
		{
			_confirmWindow.release();
		}// end if
		_confirmWindow		= null;

		// Display objects, icons and buttons are removed before the fields are cleared, because
		// these release steps read those fields.
		_removeDisplay();
		_releaseMip();
		_releaseBtn();
		_releaseSeedItem();
		_A_REPL_INFO		= null;
		_effectMc			= null;
		_aSeedItem			= null;
		_selectSeed			= null;
		_cbClose			= null;
		_cbBeginClose		= null;
		_baseSpr			= null;
		_windowSpr			= null;
		
		if( _wndMc != null && _wndMc.parent != null )
			_wndMc.parent.removeChild( _wndMc );

		base.release();
	}//end release()


	//---------------------------------------------------------------
	// public
	//---------------------------------------------------------------
	/*!
	@brief	開く
	@param	profMons 表示するモンスター
	@param	bEnableGrandMenu グランドメニューのボタンを操作可能にするか
	@param	aProfMons 表示するモンスターの配列
	@param	cbClosed 実行完了時のイベント
	@param	cbBeginClose 閉じ始めたときのイベント
	@return	none
	*/
	//---------------------------------------------------------------
	public	void	open( ProfileMonster profMons, bool bEnableGrandMenu, ArrayList aProfMons = null, ZnCallback.DefaultCallback cbClosed = null, ZnCallback.DefaultCallback cbBeginClose = null )
	{
		//	すでに開いていたら終了
		if( _bClosed == false )
		{
			return;
		}// end if
		
		//	完了コールバック取得
		_bEnableGrandMenu		= bEnableGrandMenu;
		_cbClose				= cbClosed;
		_cbBeginClose			= cbBeginClose;
		
		//	使用中フラグクリア
		_bUse				= false;
		//	アイテムを戻す
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.onCuror( false );
		}// end foreach

		//	プロフィールを設定
		if( aProfMons != null )
		{
			// The list is cloned because updateStatus writes back into _aProfMons at the shown
			// index, and this keeps those writes out of the caller's list.
			_aProfMons				= aProfMons.Clone() as ArrayList;
		}
		else
		{
			_aProfMons				= new ArrayList( new ProfileMonster[] { profMons } );
		}// end else
		// The index is looked up in the cloned list, so profMons must be an element of aProfMons;
		// otherwise the indexing below uses whatever indexOf returns for a missing item.
		_dispMonsIdx				= AScomp.indexOf( _aProfMons, profMons );

		//	ロック情報保存
		ProfileMonster	prof		= _aProfMons[ _dispMonsIdx ] as ProfileMonster;
		// The lock state at open time is kept so that _changeLockData sends a request only when
		// the player actually changed it.
		_lockDefault				= prof.m_bLock;

		_setPhase( _PHASE_LOADING );
	}// end open()

	//---------------------------------------------------------------
	// public
	//---------------------------------------------------------------
	/*!
	@brief	コントロール
	@param	none
	@return	none
	*/
	//---------------------------------------------------------------
	public override void	control()
	{
		base.control();

		//	フェーズにより分岐
		switch( _phase )
		{
		//	ローディング
		case _PHASE_LOADING		:	_controlLoading();			break;
		//	シード選択
		case _PHASE_SEED_SELECT		:	_controlSeedSelect();		break;
		//	シード個数選択
		case _PHASE_SEED_NUM_SELECT	:	_controlSeedNumSelect();	break;
		//	シードサーバー接続待ち
		case _PHASE_SEED_CONNECT :	_controlSeedConnect();		break;
		//	シードリザルト
		case _PHASE_SEED_RESULT :	_controlSeedResult();		break;
		//	シード結果確認
		case _PHASE_SEED_RESULT_CONFIRM : _controlSeedResultConfirm();	break;
		//	モンスター変更用リソースロード待ち
		case _PHASE_MONS_MOVE_LOAD : _controlMonsMoveLoad();	break;
		//	モンスター変更の動き
		case _PHASE_MONS_MOVE : _controlMonsMove();			break;
		//	閉じる
		case _PHASE_CLOSE			:	_controlClose();			break;
		}

		//	子ウインドウもコントロール
		if( _seedSelectWindow != null )
		{
			_seedSelectWindow.control();
		}// end if

		if( _confirmWindow != null )
		{
			_confirmWindow.control();
		}// end if

		//	アイコンコントロール
		if( _dispMip != null )
		{
			_dispMip.control();
		}// end if
		
		if( _moveMip != null )
		{
			_moveMip.control();
		}// end if
		
	}// end control()

	//---------------------------------------------------------------
	// public
	//---------------------------------------------------------------
	/*!
	@brief	操作可能かどうか変更
	@param	val true = 操作可能、false = 操作不能
	@return	none
	*/
	//---------------------------------------------------------------
	public void	setEnable( bool val )
	{
		if( _bEnableWnd != val )
		{
			_bEnableWnd = val;
			_updateEnableBtnAll();
		}// end if
	}// end setEnable()

	//---------------------------------------------------------------
	// public
	//---------------------------------------------------------------
	/*!
	@brief	独自に閉じる
	@param	none
	@return	none
	*/
	//---------------------------------------------------------------
	public override void	close()
	{
		//	閉じるときイベント発行
		if( _cbBeginClose != null )
		{
			_cbBeginClose();
		}// end if

		base.close();
	}// end close()
	
	/// <summary>
	/// モンスターの表示を横反転にするかどうか.
	/// </summary>
	public 	bool					m_bFlip
	{
		set
		{
			//	フリップフラグ取得
			_bFlip				= value;
			//	モンスターが表示されていたら、直接フリップフラグ変更
			if( _dispMip != null )
			{
				_dispMip.m_bFlipX	= value;
			}// end if
		}
	}// end m_bFlip
	
	/// <summary>
	/// 使用したかどうかを取得.
	/// </summary>
	public	bool					m_bUse
	{
		get{ return _bUse; }
	}// end m_bUse
	
	public bool						m_bExist
	{
		get{ return _phase != _PHASE_NONE; }
	}



	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:モンスター名
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplMonster()
	{
		//	使うモンスター取得
		if( _selectProfMons != null )
		{
			return _selectProfMons.m_nick;
		}// end if
		return string.Empty;
	}// end _cbReplMonster()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:アイテム名
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplItem()
	{
		if( _selectSeed != null )
		{
			return _selectSeed.m_name;
		}// end if
		return string.Empty;
	}// end _cbReplItem()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:ステータス
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplStatus()
	{
		if( _selectSeed != null )
		{
			switch( _selectSeed.m_spec.m_itemId )
			{
				//	攻撃力
				case MonsterCommon.SEED_ITEM_0:return MessageManager.getInstance().getMessage( 37 );
				//	防御力
				case MonsterCommon.SEED_ITEM_1:return MessageManager.getInstance().getMessage( 38 );
				//	素早さ
				case MonsterCommon.SEED_ITEM_2:return MessageManager.getInstance().getMessage( 39 );
				//	知力
				case MonsterCommon.SEED_ITEM_3:return MessageManager.getInstance().getMessage( 40 );
				//	ＨＰ
				case MonsterCommon.SEED_ITEM_4:return MessageManager.getInstance().getMessage( 33 );
				//	ＭＰ
				case MonsterCommon.SEED_ITEM_5:return MessageManager.getInstance().getMessage( 34 );
			}// end switch
		}// end if
		return string.Empty;
	}// end _cbReplStatus()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:シード値
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplSeedValue()
	{
		if( _res != null )
		{
			return ZnUtils.int2zen( AScomp.toInt( _res[ "upVal" ] ) );
		}// end if
		return string.Empty;
	}// end _cbReplSeedValue()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:レア度上昇数
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplSeedRareNum()
	{
		if( _res != null )
		{
			return ZnUtils.int2zen( AScomp.toInt( _res[ "rareUpNum" ] ) );
		}// end if
		return string.Empty;
	}// end _cbReplSeedRareNum()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:使用個数
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplSeedUsedNum()
	{
		if( _res != null )
		{
			return ZnUtils.int2zen( AScomp.toInt( _res[ "useNum" ] ) );
		}// end if
		return string.Empty;
	}// end _cbReplSeedUsedNum()

	//---------------------------------------------------------------
	// private
	//---------------------------------------------------------------
	/*!
	@brief	メッセージ置き換え:使用しなかった数
	@param	none
	@return	文字列
	*/
	//---------------------------------------------------------------
	protected string		_cbReplSeedUnUsedNum()
	{
		if( _res != null )
		{
			// The count of unused seeds is the number requested minus the number the server
			// reports as used; for example, 5 requested and 3 used gives 2.
			return ZnUtils.int2zen( _selectSeedNum - AScomp.toInt( _res[ "useNum" ] ) );
		}// end if
		return string.Empty;
	}// end _cbReplSeedUnUsedNum()

	//-----------------------------------------------------------------------------
	/*!
	@brief	フェーズ変更
	@param[in]	phase 新しいフェーズ
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_setPhase( int phase )
	{
		_phase = phase;
		switch( _phase )
		{
		//	ローディングフェーズに移行した時
		case _PHASE_LOADING			:	_changeLoading();			break;
		//	シード選択フェーズに移行した時
		case _PHASE_SEED_SELECT		:	_changeSeedSelect();		break;
		//	シード個数選択フェーズに移行した時
		case _PHASE_SEED_NUM_SELECT		:	_changeSeedNumSelect();		break;
		//	シードサーバー接続待ちフェーズに移行した時
		case _PHASE_SEED_CONNECT		:	_changeSeedConnect();		break;
		//	シードリザルトフェーズに移行した時
		case _PHASE_SEED_RESULT		:	_changeSeedResult();		break;
		//	シード結果確認フェーズに移行した時
		case _PHASE_SEED_RESULT_CONFIRM	:	_changeSeedResultConfirm();		break;
		//	モンスター変更用リソースロード待ちに移行した時
		case _PHASE_MONS_MOVE_LOAD		:	_changeMonsMoveLoad();		break;
		//	モンスターの変更の動きに移行した時
		case _PHASE_MONS_MOVE	:	_changeMonsMove();			break;
		//	閉じるフェーズに移行した時
		case _PHASE_CLOSE			:	_changeClose();				break;
		}// end switch
	}// end _setPhase()

	//-----------------------------------------------------------------------------
	/*!
	@brief	開く開始処理(起動時、派生されたクラスのみコール)
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected override void		_procStartOpen()
	{
		//	スプライトを表示リストに
		_parent.addChild( _baseSpr );
		_parent.addChild( _windowSpr );
		//	ボタン作成
		_createBtn();
		
		
		//	モンスターデータ取得
		ProfileMonster	profMons	= _aProfMons[ _dispMonsIdx ] as ProfileMonster;
		//	モンスター表示コンテナをクリア
		ZnUtils.removeMcAllChild( _wndMc.getChildByTree( "seedListMc.statusSetMc.monsters" ) );
		//	ロード中はインプットマネージャを停止
		InputManager.getInstance().inputEnable( false ,0);
		//	swf名取得
		string		swfName	= string.Empty;
		//	死んでいる
		if( profMons.m_bDead == true )
		{
			swfName	= MonsterCommon.getCoffinSwfPath();
		}// end if
		else
		{
			//	モンスター種別取得
			ProfileMonsterSpecies	profSpecies	= ProfileMonsterSpeciesManager.getInstance().getSpeciesData( profMons.m_speciesId );
			//	モンスター画像表示
			swfName	=  "Monster/" + profSpecies.m_swfName;
		}// end else
		//	ロードを開始
		ResourceManager.getInstance().load( swfName, _cbLoaded );
		
		//	ステータス設定
		updateStatus( profMons );

		base._procStartOpen();
	}// end _procStartOpen()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	リスポンス：リソースロード
	@param[in]	loader 使用したローダー
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbLoaded( ResourceManager.IResourceLoader loader )
	{
		// Input was stopped in _procStartOpen while the monster swf loaded; it is turned back on
		// here, once the icon can be created.
		InputManager.getInstance().inputEnable( true ,0);
		//	モンスターのアイコン表示
		_dispMip	= _createMonsIcon( _aProfMons[ _dispMonsIdx ] as ProfileMonster );
	}// end _cbLoaded()

	//-----------------------------------------------------------------------------
	/*!
	@brief	閉じる処理終了処理(起動時、派生されたクラスのみコール)
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected override void		_procEndClose()
	{
		_setPhase( _PHASE_CLOSE );
	}// end _procEndClose()

	//-----------------------------------------------------------------------------
	/*!
	@brief	表示を削除
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected		void	_removeDisplay()
	{
		//	背景を削除
		if( _baseSpr != null && _baseSpr.parent != null )
		{
			_baseSpr.parent.removeChild( _baseSpr );
		}// end if
		//	ウインドウ表示削除
		if( _windowSpr != null && _windowSpr.parent != null )
		{
			_windowSpr.parent.removeChild( _windowSpr );
		}// end if
	}// end _removeDisplay()

	//-----------------------------------------------------------------------------
	/*!
	@brief	ボタン作成
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_createBtn()
	{
		//	ベースを取得
		MovieClip		baseMc		= _wndMc.getChildByName( "seedListMc" ) as MovieClip;
		//	タイトルバー
		MovieClip		titleMc		= _wndMc.getChildByName( "titleBarMc" ) as MovieClip;
		
		//----------------------------
		// 戻るボタン
		//----------------------------
		_closeBtn		= new ButtonBase( titleMc.getChildByName( "backBtn" ), _cbClickCloseBtn );
		ButtonManager.getInstance().addButton( _closeBtn, (int)AsInputAttr.ATTR_NONE, false );
		TextControl.setIdText( _closeBtn.movie.getChildByTree( "textMc.textDt" ), 3 );
		
		//----------------------------
		// 前ボタン
		//----------------------------
		_leftBtn		= new ButtonBase( baseMc.getChildByName( "nextbutton_l" ), _cbClickLeftBtn );
		ButtonManager.getInstance().addButton( _leftBtn, (int)AsInputAttr.ATTR_NONE, false );

		//----------------------------
		// 後ボタン
		//----------------------------
		_rightBtn		= new ButtonBase( baseMc.getChildByName( "nextbutton_r" ), _cbClickRightBtn );
		ButtonManager.getInstance().addButton( _rightBtn, (int)AsInputAttr.ATTR_NONE, false );

		//----------------------------
		// ロックボタン
		//----------------------------
		_lockBtn		= new ButtonBase( baseMc.getChildByTree( "statusSetMc.lockBtn" ), _cbLockBtn );
		ButtonManager.getInstance().addButton( _lockBtn, (int)AsInputAttr.ATTR_NONE, false );
		// The lock button is disabled from the start; the lock mark on it is still updated by
		// _updateEnableBtnAll and _cbLockBtn.
		_lockBtn.enable( false );
		
		//	アイテムボタン追加
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.addButton();
		}// end foreach
		
		
		_backkey = new AndroidBackKey (this);
		_backkey.addBackKeyButton (_closeBtn);

		_updateEnableBtnAll();
	}// end _createBtn()

	//-----------------------------------------------------------------------------
	/*!
	@brief	ボタンを削除
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_releaseBtn()
	{
		if( _closeBtn != null )
		{
			ButtonManager.getInstance().delButton( _closeBtn, true );
		}// end if
		_closeBtn		= null;
		
		if( _leftBtn != null )
		{
			ButtonManager.getInstance().delButton( _leftBtn, true );
		}// end if
		_leftBtn		= null;
		
		if( _rightBtn != null )
		{
			ButtonManager.getInstance().delButton( _rightBtn, true );
		}// end if
		_rightBtn		= null;
		
		if( _lockBtn != null )
		{
			ButtonManager.getInstance().delButton( _lockBtn, true );
		}// end if
		_lockBtn		= null;
		
		//	シードのボタンを削除
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.deleteButton();
		}// end foreach
	}// end _releaseBtn()

	//-----------------------------------------------------------------------------
	/*!
	@brief	全ボタンを操作可能するか設定更新
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_updateEnableBtnAll()
	{
		//	戻るボタン
		_closeBtn.enable( _bEnableWnd );
		//	左右ボタン
		_updateEnableLeftRightBtn();
		//	シードのボタン
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.setEnable( _bEnableWnd );
		}// end foreach
		
		//	ロック状態
		ZnUtils.StopLabel( _lockBtn.movie.getChildByName( "lockMarkMc" ), 
		                   ( _aProfMons[ _dispMonsIdx ] as ProfileMonster ).m_bLock == true ? "lock" : "unlock" );
	}// end _updateEnableBtnAll()

	//-----------------------------------------------------------------------------
	/*!
	@brief	イベント：戻るボタンがクリックされた
	@param		btn 押されたボタン情報
	@param[in]	pos 座標
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbClickCloseBtn( ButtonBase btn, AsPoint pos )
	{
		//	ロック情報保存
		_changeLockData( _aProfMons[ _dispMonsIdx ] as ProfileMonster );
		//	全部のボタンを操作不能
		ButtonManager.getInstance().enable( false );
		//	自分を消去
		close();
		//	終了フェーズへ移行
		_setPhase( _PHASE_NONE );
	}// end _cbClickCloseBtn()

	//-----------------------------------------------------------------------------
	/*!
	@brief	イベント：左ボタンがクリックされた
	@param		btn 押されたボタン情報
	@param[in]	pos 座標
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbClickLeftBtn( ButtonBase btn, AsPoint pos )
	{
		_beforeMonster();

	}// end _cbClickLeftBtn()

	private		void	_beforeMonster()
	{
		//	モンスター前へ
		int		newIdx	= _dispMonsIdx - 1;
		//	先頭なら最後へ
		if( newIdx < 0 )
		{
			// Moving back from the first monster wraps around to the last one.
			newIdx	= _aProfMons.Count - 1;
		}// end if

		//	インデックスの範囲確認
		ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count - 1 );
		//	モンスターの差し替えの動き
		_checkStartMonsMove( newIdx, true );	//左スクロール
	}

	//-----------------------------------------------------------------------------
	/*!
	@brief	イベント：右ボタンがクリックされた
	@param		btn 押されたボタン情報
	@param[in]	pos 座標
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbClickRightBtn( ButtonBase btn, AsPoint pos )
	{
		_nextMonster();

	}// end _cbClickRightBtn()

	void	_nextMonster()
	{
		//	モンスター次へ
		int		newIdx	= _dispMonsIdx + 1;
		//	最後なら先頭へ
		if( _aProfMons.Count <= newIdx )
		{
			// Moving forward from the last monster wraps around to the first one.
			newIdx	= 0;
		}// end if
		
		//	インデックスの範囲確認
		ZnUtils.limit( _dispMonsIdx, 0, _aProfMons.Count - 1 );
		//	モンスターの差し替えの動き
		_checkStartMonsMove( newIdx, false );	//右スクロール


	}

	//-----------------------------------------------------------------------------
	/*!
	@brief	左右ボタン操作可能状態を更新
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_updateEnableLeftRightBtn()
	{
		//	モンスターが２体以上ならボタンを使用可能
		_leftBtn.visibleAndEnable( _bEnableWnd && 1 < _aProfMons.Count );
		// The arrows are hidden when the list holds only one monster.
		_rightBtn.visibleAndEnable( _bEnableWnd && 1 < _aProfMons.Count );
	}// end _updateEnableLeftRightBtn()

	//-----------------------------------------------------------------------------
	/*!
	@brief	イベント：ロックボタンがクリックされた
	@param		btn 押されたボタン情報
	@param[in]	pos 座標
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbLockBtn( ButtonBase btn, AsPoint pos )
	{
		ProfileMonster	prof = _aProfMons[ _dispMonsIdx ] as ProfileMonster;
		//	ロック状態反転
		prof.m_bLock	= !prof.m_bLock;
		// Only the local flag is flipped here; the server is told on close or on a monster switch,
		// through _changeLockData.
		ZnUtils.StopLabel( _lockBtn.movie.getChildByName( "lockMarkMc" ), prof.m_bLock ? "lock" : "unlock" );
	}// end _cbLockBtn()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	ロックの情報をサーバーに送る
	@param[in]	prof モンスター情報
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_changeLockData( ProfileMonster prof )
	{
		//	ロック状態が変更されていたら、サーバーに送る
		if( _lockDefault != prof.m_bLock )
		{
			// The request passes no callback, so its result is not handled by this window.
			NetMediator.getInstance().request( new NetTaskMonsterLock( null, prof.m_uniqId, prof.m_bLock ));
		}
	}// end _changeLockData()

	//-----------------------------------------------------------------------------
	/*!
	@brief	イベント：シードアイテムを押した
	@param[in]	seedItem 押されたシードアイテム
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_cbSelectSeedItemBtn( SeedStatusItem seedItem )
	{
		//	アイテムマークを戻す
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.onCuror( false );
		}// end foreach
		//	選択シードを記憶
		_selectSeed		= seedItem.m_itemData;
		//	アイテムを反転
		seedItem.onCuror( true );
		
		//	シード個数選択フェーズに移行
		_setPhase( _PHASE_SEED_NUM_SELECT );
	}// end _cbSelectSeedItemBtn()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスターアイコン作成
	@param[in]	profMons プロフィールモンスター
	@return		モンスターアイコン
	@warning	swfのリソースは読み込まれている必要がある
	*/
	//-----------------------------------------------------------------------------
	protected	MonsterIconProf		_createMonsIcon( ProfileMonster profMons )
	{
		//	モンスターアイコンをインスタンス化
		MonsterIconProf		icon	= new MonsterIconProf( profMons );
		icon.m_iconSize				= _MONS_ICON_SIZE;
		icon.m_bIconCenter			= true;	//	アイコンの中心に座標を合わせる
		// The icon must be created after its swf has loaded, and the swf load calls above come
		// first for that reason.
		icon.setMotion( "stay", false, false );

		(_wndMc.getChildByTree( "seedListMc.statusSetMc.monsters" ) as DisplayObjectContainer).addChild( icon.getMc() );
		
		//	中心に
		icon.m_posX					= 0.0f;
		icon.m_posY					= 0.0f;
		//	フリップ状態を保存
		icon.m_bFlipX				= _bFlip;
		icon.control();
		
		return icon;
	}// end _createMonsIcon()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスターアイコンの削除と、モンスターに関連するリソースをアンロード
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_releaseMip()
	{
		if( _dispMip != null )
		{
			//	使用swf名取得
			string	swfName	= _dispMip.m_profMons.m_bDead == true ? MonsterCommon.getCoffinSwfPath() : "Monster/" + _dispMip.m_profMons.m_profSpecies.m_swfName;
			//	リリース
			_dispMip.release();
			//	リソース開放
			ResourceManager.getInstance().unload( swfName );
			
			_dispMip	= null;
		}// end if
		
	}// end _releaseMip()

	//-----------------------------------------------------------------------------
	/*!
	@brief	アイテムセットアップ
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_setupItem()
	{
		//	ベース取得
		List<MovieClip>	aBtnBaseMc	= new List<MovieClip>();
		// The loop counts slots SeedListBtn001, SeedListBtn002 and so on until a name is missing.
		// Only single-digit numbers keep the "00" prefix correct; a tenth slot would be looked up
		// as SeedListBtn0010.
		for( int zen = 0; true; zen++ )//ボタンが何個あるか
		{
			MovieClip	btnBaseMc	= _wndMc.getChildByTree( "seedListMc.SeedListBtn00" + ( zen + 1 )) as MovieClip;
			if( btnBaseMc == null )
			{
				break;// ループ処理終了
			}// end if
			btnBaseMc.visible		= false;
			aBtnBaseMc.Add( btnBaseMc );
		}// end for
		
		//----------------------------
		// アイテムデータ準備
		//----------------------------
		ArrayList	aItemData	= new ArrayList();
		//--------
		//	HP
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_4 ) ) );
		//--------
		//	MP
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_5 ) ) );
		//--------
		//	攻撃力
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_0 ) ) );
		//--------
		//	防御力
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_1 ) ) );
		//--------
		//	素早さ
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_2 ) ) );
		//--------
		//	知力
		//--------
		aItemData.Add( ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( MonsterCommon.SEED_ITEM_3 ) ) );
		
		//	アイテムボタン作成
		foreach( ProfileItemData itemData in aItemData )
		{
			//	表示するボタンの適正取得
			MovieClip	buttonBaseMc	= aBtnBaseMc[ _aSeedItem.Count ];
			buttonBaseMc.visible		= true;
			SeedStatusItem		ssItem	= new SeedStatusItem( buttonBaseMc, itemData, _cbSelectSeedItemBtn );
			_aSeedItem.Add( ssItem );
		}// end foreach
		
		//	数を更新
		_updateItemNum();
	}// end _setupItem()

	//-----------------------------------------------------------------------------
	/*!
	@brief	読み込み完了時コールバック
	@param[in]	bmp	読み込んだビットマップ情報
	@return		none
	*/
	//-----------------------------------------------------------------------------
	private	void	_cbLoaded( Bitmap bmp )
	{
		// The image is shifted by half its size so that its centre sits on the display point.
		bmp.x = - bmp.width / 2;	// 画像を表示座標に対して中央により寄せます
		bmp.y = - bmp.height / 2;	// 画像を表示座標に対して中央により寄せます
	}
	//-----------------------------------------------------------------------------
	/*!
	@brief	アイテムの持ち数更新
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_updateItemNum()
	{
		//	アイテムスロット毎に数を更新
		for( int i = 0; i < _aSeedItem.Count; i ++ )
		{
			SeedStatusItem		ssItem = _aSeedItem[ i ] as SeedStatusItem;
			//	アイテムデータを取得
			ssItem.updateNum();
		}// end for
	}// end _updateItemNum()

	//-----------------------------------------------------------------------------
	/*!
	@brief	アイテム効果更新
	@param[in]	profMonster プロフィールモンスター
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_updateItemStatus( ProfileMonster profMonster )
	{
		//	アイテムスロット毎に効果を更新
		for( int i = 0; i < _aSeedItem.Count; i ++ )
		{
			SeedStatusItem		ssItem = _aSeedItem[ i ] as SeedStatusItem;
			//	アイテムデータを取得
			ssItem.setMonsterStatus( profMonster );
		}// end for
	}// end _updateItemStatus()

	//-----------------------------------------------------------------------------
	/*!
	@brief	シードアイテムの削除
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_releaseSeedItem()
	{
		//	アイテムを消去
		foreach( SeedStatusItem obj in _aSeedItem )
		{
			obj.release();
		}// end foreach
		// After release the list is null, so any foreach over _aSeedItem after this point would
		// throw.
		_aSeedItem	= null;
	}// end _releaseSeedItem()

	//-----------------------------------------------------------------------------
	/*!
	@brief	ローディングフェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_changeLoading()
	{
		//	リソースがロード済みかどうか
		if( _bResourceLoaded == true )
		{
			_openCore();

			//	リソースがロード済みならシード選択フェーズに移行
			_setPhase( _PHASE_SEED_SELECT );
		}// end if
		else
		{
			//	ローディング画面表示
			LoadingDisp.getInstance().show( false, false );
			//	Swfリソースロード
			ResourceManager.getInstance().load( SWF_RESOURCE_PATH, null );
			//	SEリソースロード
			foreach ( int sound in getSeResourcePathArray() )
			{
				AsSoundManager.getInstance().loadSeResource( sound );
			}
		}// end else
	}// end _changeLoading()

	//-----------------------------------------------------------------------------
	/*!
	@brief	ローディングフェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlLoading()
	{
		//	リソースロードが完了したら
		if( ResourceManager.getInstance().isLoaded( string.Empty ) == true && AsSoundManager.getInstance().isLoaded() )
		{
			//	ローディング画面隠し
			LoadingDisp.getInstance().hide();
			//	ロード完了
			_setup();
			// The flag is set after _setup so that a reopen does not build the seed items and the
			// select window a second time.
			_bResourceLoaded	= true;

			// Resources are loaded only once per window; a later open goes straight to _openCore
			// through the _bResourceLoaded branch in _changeLoading.
			_openCore();

			//	シード選択フェーズに移行
			_setPhase( _PHASE_SEED_SELECT );
		}// end if
	}// end _controlLoading()

	//-----------------------------------------------------------------------------
	/*!
	@brief	シード選択フェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_changeSeedSelect()
	{
		if( _bEnableGrandMenu == true )
		{
			//	ローディング完了後は、ボタンを使用可能にしてもらう
			ProcessMain.getInstance().m_grandmenu.enable( true );
		}// end if

		// Returning to the list always re-enables every button, then the grand menu is enabled
		// when the caller asked for it.
		setEnable( true );
	}// end _changeSeedSelect()

	//-----------------------------------------------------------------------------
	/*!
	@brief	シード選択フェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlSeedSelect()
	{
		//	特に処理なし
	}// end _controlSeedSelect()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード個数選択フェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_changeSeedNumSelect()
	{
		//	種のウィンドウを開く
		setEnable( false );
		// The count window is given the selected seed and monster; its result arrives in
		// _cbSeedSelectNum.
		_seedSelectWindow.open( _selectSeed, _selectProfMons, _cbSeedSelectNum );
	}// end _changeSeedNumSelect()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード個数選択フェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlSeedNumSelect()
	{
		//	特に処理なし
	}// end _controlSeedNumSelect()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シードを選んだウィンドウのコールバック
	@param[in]	bDecide 決定したか
	@return		none
	@warning	Windowが正常に閉じられたときのコールバックです。
	*/
	//-----------------------------------------------------------------------------
	protected void	_cbSeedSelectNum( bool bDecide )
	{
		//	決定した
		if( bDecide == true )
		{
			//	選択した種の数
			_selectSeedNum	= _seedSelectWindow.m_selectCount;
			//	シードサーバー接続待ちフェーズに移行
			_setPhase( _PHASE_SEED_CONNECT );
		}// end if
		else
		{
			//	シードリストフェーズに戻す
			_setPhase( _PHASE_SEED_SELECT );
		}// end else
	}// end _cbSeedSelectNum()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シードサーバー接続待ちフェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_changeSeedConnect()
	{
		//	使用中の可能性があるウィンドウを閉じる
		if( _useSeedIsoc != null && _useSeedIsoc.m_bEnd == false )
		{
			_useSeedIsoc.startOut( null, true );
		}// end if
		//	接続中に他で操作されない様、インプットマネージャを停止する
		InputManager.getInstance().inputEnable( false ,0);
		//	シード使用をリクエスト
		NetMediator.getInstance().request( new NetTaskUseSeed( _cbRecvUseSeed, _selectProfMons.m_uniqId, 
		                                       _selectSeed.m_category, _selectSeed.m_id, _selectSeedNum ) );
	}// end _changeSeedConnect()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シードサーバー接続待ちフェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlSeedConnect()
	{
		//	特に処理なし
	}// end _controlSeedConnect()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード結果
	@param[in]	res リザルト
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_cbRecvUseSeed( NetResult res )
	{
		//	成功結果記憶
		_res	= res.data;
		
		//	シード結果フェーズに移行
		_setPhase( _PHASE_SEED_RESULT );
	}// end _cbRecvUseSeed()

	//-----------------------------------------------------------------------------
	/*!
	@brief	シード結果フェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_changeSeedResult()
	{
		//	使用したフラグを立てる
		_bUse	= true;
		
		//	エフェクト再生
		bool	bStyleEffect	= AScomp.toInt( _res[ "rareUpNum" ] ) > 0 && _selectSeedNum == 1;
		string	effectLabel		= bStyleEffect ? _LABEL_SP_EFFECT : _LABEL_EFFECT;
		//	上がったステータスを言うメッセージ候補
		string	effectStr		= MessageUtil.keywordReplace( MessageManager.getInstance().getMessage( 787 ), _A_REPL_INFO );
		
		//	効果エフェクト作成
		MovieClip	eMc			= _wndMc.getChildByTree( "seedListMc.statusSetMc.StatusUpEffectMc_maskMc" ) as MovieClip;
		_effectMc				= eMc.newInstance();
		eMc.addChild( _effectMc );
		ZnUtils.playLabel( _effectMc, effectLabel );
		//	文字の表示
		TextControl.setText( _effectMc.getChildByTree( "StatusUpTextMc.textDt" ), effectStr );
		
		// The two sound ids here must match the entries in getSeResourcePathArray, because those
		// are the only sounds this window loads before it opens.
		int seID	= bStyleEffect == true ? 20 : 38;
		AsSoundManager.getInstance().playSe( seID, 1.0f, 2, 0 );
	}// end _changeSeedResult()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード結果フェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlSeedResult()
	{
		// The effect clip is polled every frame, and the stats are only rewritten once it has
		// stopped playing, so the old values stay visible under the effect until it ends.
		if( _effectMc.isPlaying == false )
		{
			//	効果エフェクト削除
			_effectMc.parent.removeChild( _effectMc );
			_effectMc	= null;
			
			//----------------------------
			// 値記憶
			//----------------------------
			//	スキルだけ記録
			int	i;
			ArrayList	aSkill	= new ArrayList();
			// setProfile below replaces the whole monster record from the server reply, so the
			// skill permits, strategy, lock and equip id are copied out first and put back
			// afterwards; this keeps the local choices from being overwritten by server values.
			ArrayList	aOrgSkillId	= _selectProfMons.m_aPermitSkill.Clone() as ArrayList;
			for( i = 0; i < aOrgSkillId.Count; i ++ )
			{
				aSkill.Add( aOrgSkillId[ i ] );
			}// end for
			//	戦略を記録
			int	orgStrategy	= _selectProfMons.m_strategy;
			//	ロック状態を記録
			bool	bOrgLock		= _selectProfMons.m_bLock;
			//	装備アイテムを記録
			int		equipID		= _selectProfMons.m_equipUniqueId;
			
			//----------------------------
			// ステータスセット
			//----------------------------
			//	モンスター情報を上書き
			_selectProfMons.setProfile( _res[ "mons" ] as Hashtable );
			//	装備アイテムを更新
			_selectProfMons.updateEquip( equipID );
			//	各アイテムの個数更新
			_updateItemNum();

			//	表示更新
			_updateStatus();
			// The skill permits are restored after the display refresh, so the refresh is drawn
			// from the server copy and only the stored monster data gets the local permits back.
			_updateItemStatus( _selectProfMons );
			
			//	スキルを戻す
			for( i = 0; i < aSkill.Count; i ++ )
			{
				_selectProfMons.setSkillPermitId( i, AScomp.toBoolean( aSkill[ i ] ) );
			}// end for
			//	戦略を戻す
			_selectProfMons.m_strategy	= orgStrategy;
			//	ロック状態を戻す
			_selectProfMons.m_bLock		= bOrgLock;

			//	マウスコールバック復活
			InputManager.getInstance().inputEnable( true ,0);
			
			//	複数個使用した場合は確認ウィンドウを挟む
			if( _selectSeedNum > 1 )
			{
				//	シードの成功結果確認ウィンドウフェーズに移行
				_setPhase( _PHASE_SEED_RESULT_CONFIRM );
			}// end if
			else
			{
				//	結果を記憶しない
				_res				= null;
				//	選択シードをnull
				_selectSeed			= null;
				//	ボタン操作可能状態に戻す
				setEnable( true );

				//	シードリストフェーズに戻す
				_setPhase( _PHASE_SEED_SELECT );
			}// end else
		}// end if
	}// end _controlSeedResult()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード結果確認フェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_changeSeedResultConfirm()
	{
		//	テキスト作成
		string	confirmStr	= MessageManager.getInstance().getMessage( 788 );
		//	上がったこと
		if( AScomp.toInt( _res[ "rareUpNum" ] ) > 0 )
		{
			confirmStr	+= "\n" + MessageManager.getInstance().getMessage( 789 );
		}// end if
		//	あまったこと
		if( _selectSeedNum - AScomp.toInt( _res[ "useNum" ] ) > 0 )
		{
			confirmStr	+= "\n\n" + MessageManager.getInstance().getMessage( 790 );
		}// end if
		//	置き換えて
		confirmStr	= MessageUtil.keywordReplace( confirmStr, _A_REPL_INFO );
		
		//	確認ウィンドウ作成
		WindowYesNoWindowConfig	wywConfig	= new WindowYesNoWindowConfig();
		wywConfig.addTexts( confirmStr );
		wywConfig.addParent( _windowSpr );
		wywConfig.addCloseButton( MessageManager.getInstance().getMessage( 10 ) );
		_confirmWindow	= new WindowYesNoWindow( wywConfig );
	}// end _changeSeedResultConfirm()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	シード結果確認フェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlSeedResultConfirm()
	{
		//	ウィンドウ消えたら
		if( _confirmWindow.m_bClosed == true )
		{
			//	確認ウィンドウを削除
			_confirmWindow.release();
			// The window is released as soon as it reports closed, and control() skips a null
			// _confirmWindow, so it is not driven again after that.
			_confirmWindow	= null;
			//	結果を記憶しない
			_res			= null;
			//	選択シードをnull
			_selectSeed		= null;
			//	ボタン操作可能状態に戻す
			setEnable( true );

			//	シードリストフェーズに戻す
			_setPhase( _PHASE_SEED_SELECT );
		}// end if
	}// end _controlSeedResultConfirm()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	終了フェーズに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_changeClose()
	{
	}// end _changeClose()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	終了フェーズのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected void	_controlClose()
	{
		//	全部のボタン選択可能
		ButtonManager.getInstance().enable( true );
		
		//	表示削除
		_removeDisplay();
		//	モンスターリソースの削除
		_releaseMip();
		//	ボタン削除
		_releaseBtn();
		
		//	親クラスからコール
		base._procEndClose();
		
		//	終了コールバック
		if( _cbClose != null )
		{
			_cbClose();
		}// end if
		
		//	完了フェーズにする
		_setPhase( _PHASE_NONE );
	}// end _controlClose()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスター変更の動きをするかどうかチェックしてから動きを開始する
	@param[in]	newIdx 新しいインデックス
	@param[in]	bIsToLeftScroll 左へのスクロールか
	@return	none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_checkStartMonsMove( int newIdx, bool bIsToLeftScroll )
	{
		//	違ったら差し替え
		if( _dispMonsIdx != newIdx )
		{
			//	使用中の可能性があるウィンドウを閉じる
			if( _useSeedIsoc != null && _useSeedIsoc.m_bEnd == false )
			{
				_useSeedIsoc.startOut( null, true );
			}// end if
			//	ロック情報保存
			_changeLockData( _aProfMons[ _dispMonsIdx ] as ProfileMonster );
			//	移動の仕方を保存
			_moveEndX		= bIsToLeftScroll == true ? _MOVE_X : -_MOVE_X;
			//	表示中のインデックスを記憶
			_dispMonsIdx	= newIdx;
			//	左右ボタンの状態更新
			_updateEnableLeftRightBtn();

			//	ロック情報記憶
			ProfileMonster	prof	= _aProfMons[ newIdx ] as ProfileMonster;
			// After switching monsters the baseline lock state is taken from the new monster, so a
			// later close or switch compares against that monster's own starting value.
			_lockDefault		= prof.m_bLock;
			
			//	全てのボタンの状態を更新
			_updateEnableBtnAll();
			//	モンスター変更用リソースロード待ちに移行
			_setPhase( _PHASE_MONS_MOVE_LOAD );
		}// end if
	}// end _checkStartMonsMove()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスター変更用リソースロード待ちに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_changeMonsMoveLoad()
	{
		//	ロード中はインプットマネージャを停止
		InputManager.getInstance().inputEnable( false ,0);

		//	swf名取得
		string		swfName	= string.Empty;
		// The index was already moved to the new monster in _checkStartMonsMove, so this loads the
		// swf for the incoming monster.
		ProfileMonster	profMons	= _aProfMons[ _dispMonsIdx ] as ProfileMonster;
		//	死んでいる
		if( profMons.m_bDead == true )
		{
			swfName	= MonsterCommon.getCoffinSwfPath();
		}// end if
		else
		{
			//	モンスター種別取得
			ProfileMonsterSpecies	profSpecies	= ProfileMonsterSpeciesManager.getInstance().getSpeciesData( profMons.m_speciesId );
			//	モンスター画像表示
			swfName	=  "Monster/" + profSpecies.m_swfName;
		}// end else
		//	外形リソースをロード
		ResourceManager.getInstance().load( swfName, null );
	}// end _changeMonsMoveLoad()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスター変更用リソースロード待ちのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_controlMonsMoveLoad()
	{
		//	ロードリソースが完了したら
		if( ResourceManager.getInstance().isLoaded( string.Empty ) == true )
		{
			//	モンスターの変更の動きに移行
			_setPhase( _PHASE_MONS_MOVE );
		}// end if
	}// end _controlMonsMoveLoad()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスター変更の動きに移行
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_changeMonsMove()
	{
		//	ステータスウインドウにモンスターが変更されたことを伝える
		dispatchEvent( new AppEvent( "APPEVENT_CHANGE_SELECT_PROF_MONS", _aProfMons[ _dispMonsIdx ] ) );

		//	フレームカウント初期化
		_animFrame	= 0;
	}// end _changeMonsMove()

	//-----------------------------------------------------------------------------
	/*!
	@brief	モンスターの変更の動きのコントロール
	@param[in]	none
	@return		none
	*/
	//-----------------------------------------------------------------------------
	protected	void	_controlMonsMove()
	{
		//	フレームカウントを増やす
		_animFrame	+= ASutil.GetProgressFrame();
		//	移動中のモンスターアイコンがなかったら作成
		if( _moveMip == null )
		{
			_moveMip	= _createMonsIcon( _aProfMons[ _dispMonsIdx ] as ProfileMonster );
		}// end if

		//	座標確定
		float	posX	= Interpolate.GetF( 0, _MOVE_FRAME, 0f, _moveEndX, _moveEndX / 4, _animFrame );
		_dispMip.m_posX	= posX;
		// With _moveEndX = 300 (a left scroll), at posX = 150 the old icon sits at 150 and the new
		// one at -150, so both slide right together and stay 300 apart.
		_moveMip.m_posX	= posX - _moveEndX;
		                      

		//	終了フレームになったら
		if( _MOVE_FRAME <= _animFrame )
		{
			//	swf名取得
			string	swfName	= _dispMip.m_profMons.m_bDead == true ? MonsterCommon.getCoffinSwfPath() : "Monster/" + _dispMip.m_profMons.m_profSpecies.m_swfName;
			
			//	表示しているモンスターアイコンを削除
			_dispMip.release();
			//	リソースアンロード
			ResourceManager.getInstance().unload( swfName );
			
			//	新しい動くモンスターを差し替え
			_dispMip			= _moveMip;
			_moveMip			= null;
			
			//	モンスター変更に合わせてステータスを更新
			updateStatus( _aProfMons[ _dispMonsIdx ] as ProfileMonster );

			//	ボタンを使用可能に
			InputManager.getInstance().inputEnable( true ,0);

			//	シードリストフェーズに戻す
			_setPhase( _PHASE_SEED_SELECT );
		}// end if
	}// end _controlMonsMove()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	各リソース作成と初期化
	@param[in]	none
	@return		none
	@attention	UIオブジェクトでサイズや座標向きを決めているものは、サイズ変更するときにOpen()でなくオープンフェーズに移行した時点で行うこと
	*/
	//-----------------------------------------------------------------------------
	protected	void	_setup()
	{
		//	シードリストメイン
		MovieClip	wndMc		= ResourceManager.getInstance().createResource( "UseSeedListMc", SWF_RESOURCE_PATH );
		//	ウインドウ作成
		_setWndMc( wndMc );
		_baseSpr.addChild( _wndMc );
		
		//	タイトル名
		TextControl.setIdText( _wndMc.getChildByTree( "titleBarMc.titleMc.textDt" ) as TextField, 98 );

		//	モンスター背景を画面サイズに合わせて更新
		MovieClip	monsBaseMc	= wndMc.getChildByTree( "seedListMc.monsterBaseMc" ) as MovieClip;
		AsPoint		size		= new AsPoint( monsBaseMc.width, monsBaseMc.height );
		Scale9Mc.Update( monsBaseMc, "base", size );
		
		//	モンスター表示部分をマスク処理
		MovieClip	maskMc		= _wndMc.getChildByTree( "seedListMc.statusSetMc.maskMonster" ) as MovieClip;
		// The monster container is masked so that sliding icons are cut off at the panel edges.
		_wndMc.getChildByTree( "seedListMc.statusSetMc.monsters" ).setMask( maskMc );
		
		//----------------------------
		// アイテムウィンドウ表示
		//----------------------------
		_setupItem();
		
		//----------------------------
		// 種シード選択ウィンドウ
		//----------------------------
		_seedSelectWindow	= new SeedSelectWindow( _windowSpr );
	}// end _setup()
	
	//-----------------------------------------------------------------------------
	/*!
	@brief	ステータスを設定
	@param[in]	profMons プロフィールモンスター
	@return		none
	*/
	//-----------------------------------------------------------------------------
	public	void	updateStatus( ProfileMonster profMons )
	{
		// The shown monster is written back into the cloned list, so later flips show this updated
		// object.
		_aProfMons[ _dispMonsIdx ]	= profMons;
		//	設定
		_selectProfMons	= profMons;
		
		//----------------------------
		// 更新
		//----------------------------
		_updateStatus();
		
		//	アイテム効果更新
		_updateItemStatus( profMons );
	}// end updateStatus()

	/// <summary>
	/// ステータスを更新
	/// </summary>
	protected void _updateStatus()
	{
		//	ステータスウインドウベース取得
		MovieClip	setMc	= _wndMc.getChildByTree( "seedListMc.statusSetMc" ) as MovieClip;
		
		//	モンスター名設定しておいて
		string	mName	= AScomp.substring( _selectProfMons.m_nick, 0, 8 );
		TextControl.setText( setMc.getChildByTree( "monsterNameMc.textDt" ), mName );
		
		//	Lvの表示
		TextControl.setIdText( setMc.getChildByTree( "lvTag.textDt" ), 212 );
		//	２文字占有数
		string	lvStr	= ZnUtils.str2zenkaku( Printf.printf( "%2d", _selectProfMons.m_level ) );
		// At or above the level cap the level text is coloured; the number is padded to two digits
		// and converted to full-width characters.
		if( _selectProfMons.m_level >= _selectProfMons.m_levelMax )
		{
			lvStr	= TextControl.createColorTag( 0xffe600 ) + lvStr;
		}// end if
		//	レベル
		TextControl.setText( setMc.getChildByTree( "lvMc.textDt" ), lvStr );
		
		//	スタメン
		bool	bStamem	= _selectProfMons.m_bCarriageParty;
		setMc.getChildByName( "stamemMc" ).visible	= bStamem;
		if( bStamem == true )
		{
			ZnUtils.StopLabel( setMc.getChildByName( "stamemMc" ) as MovieClip, "stamen" );
		}// end if
		
		//	ランク
		ZnUtils.StopLabel( setMc.getChildByName( "rankMc" ) as MovieClip, MonsterCommon.A_LABEL_RANK[ _selectProfMons.m_rank ] );
		//	性別
		ZnUtils.StopLabel( setMc.getChildByName( "sexMc" ) as MovieClip, _A_LABEL_SEX[ _selectProfMons.m_sex ] );
		
		//----------------------------
		// ステータス
		//----------------------------
		//	ＨＰ
		_setStatusInt( setMc.getChildByTree( "status1Mc" ), 5, 33, _selectProfMons.m_totalHp, _selectProfMons.m_maxHp, _selectProfMons.m_bonusHp );
		//	ＭＰ
		_setStatusInt( setMc.getChildByTree( "status2Mc" ), 5, 34, _selectProfMons.m_totalMp, _selectProfMons.m_maxMp, _selectProfMons.m_bonusMp );
		//	攻撃力
		_setStatusInt( setMc.getChildByTree( "status3Mc" ), 5, 37, _selectProfMons.m_totalAtk, _selectProfMons.m_maxAtk, _selectProfMons.m_bonusAtk );
		//	防御力
		_setStatusInt( setMc.getChildByTree( "status4Mc" ), 5, 38, _selectProfMons.m_totalDef, _selectProfMons.m_maxDef, _selectProfMons.m_bonusDef );
		//	素早さ
		_setStatusInt( setMc.getChildByTree( "status5Mc" ), 5, 39, _selectProfMons.m_totalAgl, _selectProfMons.m_maxAgl, _selectProfMons.m_bonusAgi );
		//	知力
		_setStatusInt( setMc.getChildByTree( "status6Mc" ), 5, 40, _selectProfMons.m_totalInt, _selectProfMons.m_maxInt, _selectProfMons.m_bonusInt );
		//	クリ
		_setStatusNumber( setMc.getChildByTree( "status7Mc" ), 5, 42, _selectProfMons.m_totalCrt, _selectProfMons.m_maxCrt, _selectProfMons.m_bonusCrt );
		//	回避
		_setStatusNumber( setMc.getChildByTree( "status8Mc" ), 5, 41, _selectProfMons.m_totalDdg, _selectProfMons.m_maxDdg, _selectProfMons.m_bonusDdg );
	}// end _updateStatus()

	/// <summary>
	/// 符号取得
	/// </summary>
	/// <returns>文字列</returns>
	/// <param name="value">値</param>
	/// <param name="bMinus">-の時戻す</param>
	protected	string	_getMarkString( int value, bool bMinus = false )
	{
		string	retStr	= string.Empty;
		if( 0 < value )
		{
			retStr	= MessageManager.getInstance().getMessage( 2030 );
		}// end if
		else if( bMinus == true && value < 0 )
		{
			// A minus mark is added only when bMinus is true, and the float path is the only
			// caller that passes true.
			retStr	= MessageManager.getInstance().getMessage( 2031 );
		}// end else if
		return retStr;
	}// end _getMarkString()

	/// <summary>
	/// ステータスの整数値表示
	/// </summary>
	/// <param name="dispObj">該当ムービークリップ</param>
	/// <param name="tagWidth">文字列幅</param>
	/// <param name="tagMsgId">タイトルのメッセージID</param>
	/// <param name="nowVal">現在の値</param>
	/// <param name="maxVal">今の最大値を超えているかを調べるのに使用</param>
	/// <param name="bonusVal">ボーナスのポイント</param>
	protected	void	_setStatusInt( DisplayObject dispObj, int tagWidth, int tagMsgId, int nowVal, int maxVal = -1, int bonusVal = 0 )
	{
		MovieClip	statusMc	= dispObj as MovieClip;

		//	文字列記憶
		string	nowValStr	= Printf.printf( "%5d", nowVal );
		
		string	bonusValStr	= string.Empty;
		//	ボーナスがある時だけ、記号をつけて表示
		if( bonusVal != 0 )
		{
			bonusValStr	= Printf.printf( MessageManager.getInstance().getMessage( 2029 ),
			                             _getMarkString( bonusVal ),	Printf.printf( "%5d", bonusVal ) );
		}// end if
		
		//	表示
		_setStatusText( statusMc, tagWidth, tagMsgId, nowValStr, MonsterCommon.getStatusCapColor( nowVal, maxVal ), bonusValStr, 
		                MonsterCommon.getUpDownColor( bonusVal ) );
	}// end _setStatusInt()

	/// <summary>
	/// 数値を文字列に変換
	/// </summary>
	/// <returns>数値</returns>
	/// <param name="val">数値</param>
	private	string		_decToStr( float val )
	{
		//	絶対値
		if( val < 0.0f )
		{
			val *= -1.0f;
		}// end if
		//	小数第二位までにして
		val	= UnityEngine.Mathf.Round( val * 100.0f ) / 100.0f;
		//	整数
		int		iVal	= AScomp.toInt( val );
		//	小数部分
		int		sVal	= AScomp.toInt( UnityEngine.Mathf.Round( val * 100.0f ) ) % 100;
		return Printf.printf( "%2d．%02d", iVal, sVal );
	}// end _decToStr()

	/// <summary>
	/// ステータスの浮動少数点値表示
	/// </summary>
	/// <param name="dispObj">該当ムービークリップ</param>
	/// <param name="tagWidth">文字列幅</param>
	/// <param name="tagMsgId">タイトルのメッセージID</param>
	/// <param name="nowVal">現在の値</param>
	/// <param name="maxVal">今の最大値を超えているかを調べるのに使用</param>
	/// <param name="bonusVal">ボーナスのポイント</param>
	protected	void	_setStatusNumber( DisplayObject dispObj, int tagWidth, int tagMsgId, float nowVal, float maxVal = -1, float bonusVal = 0.0f )
	{
		MovieClip	statusMc	= dispObj as MovieClip;

		// Comparisons are done on values scaled by 100 and truncated to int; a bonus of 0.004
		// becomes 0 and shows no bonus text, while 0.25 becomes 25.
		int		nowValInt	= AScomp.toInt( nowVal * 100.0f );
		int		maxValInt	= AScomp.toInt( maxVal * 100.0f );
		int		bonusValInt	= AScomp.toInt( bonusVal * 100.0f );
		
		//	文字列記憶
		string	nowValStr	= Printf.printf( "%.02f", nowVal );
		
		string	bonusValStr	= string.Empty;
		//	ボーナスがある時だけ、記号をつけて表示
		if( bonusValInt != 0 )
		{
			string	strStatus	= Printf.printf( "%.02f", bonusVal );
			bonusValStr	= Printf.printf( MessageManager.getInstance().getMessage( 2029 ),
			                             _getMarkString( bonusValInt, true ),	strStatus );
			                             
		}// end if
		
		//	表示
		_setStatusText( statusMc, tagWidth, tagMsgId, nowValStr, MonsterCommon.getStatusCapColor( nowValInt, maxValInt ), bonusValStr,
		                MonsterCommon.getUpDownColor( bonusValInt ) );
	}// end _setStatusNumber()

	/// <summary>
	/// ステータステキストをステータスウインドウに設定
	/// </summary>
	/// <param name="dispObj">該当ムービークリップ.なるべくGetChildByName()しなくていいように外部から表示オブジェクトを指定するようにしている</param>
	/// <param name="tagWidth">見出し文字数</param>
	/// <param name="tagMsgId">見出しにする文字のメッセージ番号</param>
	/// <param name="nowValStr">現在値</param>
	/// <param name="limitColor">現在値の頭につける色指定</param>
	/// <param name="bonusValStr">( )表示の空欄</param>
	/// <param name="bonusColor">( )表示の部分の色分け</param>
	protected	void	_setStatusText( DisplayObject dispObj, int tagWidth, int tagMsgId, string nowValStr, 
	                                    string limitColor, string bonusValStr, 
	                                    string bonusColor )
	{
		MovieClip	statusMc	= dispObj as MovieClip;

		MessageManager	msgManager	= MessageManager.getInstance();
		
		//	タイトル：ステータス
		string ss = ZnUtils.addSpace( msgManager.getMessage( tagMsgId ),
		                                       tagWidth, true );
		// The heading is padded to tagWidth, turned into full-width characters, and ends with a
		// full-width colon.
		ss = ZnUtils.str2zenkaku( ss ) + "：";

		TextControl.setText( statusMc.getChildByName( "textDt" ), ss );

		//	現在ステータス値
		nowValStr	= ZnUtils.str2zenkaku( nowValStr );
		//	リミットカラーが指定されていたら、頭につける
		if( limitColor != string.Empty )
		{
			nowValStr	= limitColor + nowValStr;
		}// end if

		TextControl.setText( statusMc.getChildByName( "prevDt" ), nowValStr );

		//	ボーナス値がなかったらボーナス表記は出さない
		if( bonusValStr.Length > 0 )
		{
			//	全角にして
			string	bStr	= ZnUtils.str2zenkaku( bonusValStr );
			//	ボーナスに色指定があったら付けて
			if( bonusColor.Length > 0 )
			{
				// The bonus colour is reset to white after the bonus text so that later text is
				// not tinted.
				bStr	= bonusColor + bStr + "<color 0xffffff>";
			}// end if
			
			//	表示
			TextControl.setText( statusMc.getChildByName( "plusDt" ), bStr );
		}// end if
		else
		{
			TextControl.setText( statusMc.getChildByName( "plusDt" ), string.Empty );
		}// end else
	}// end _setStatusText()

	//-----------------------------------------------------------------------------
	/*!
	@brief	フリックによる前のモンスター
	@param[in]	cevent イベント
	@return		false
	*/
	//-----------------------------------------------------------------------------
	private	bool	_cbFlickR(CEvent cevent)
	{
		// Flicks are ignored until the window has finished opening and while it is disabled.
		if( _bOpened && _bEnableWnd )
			_beforeMonster();
		return false;
	}// end _cbFlickR()
	//-----------------------------------------------------------------------------
	/*!
	@brief	フリックによる次のモンスター
	@param[in]	cevent イベント
	@return		false
	*/
	//-----------------------------------------------------------------------------
	private	bool	_cbFlickL(CEvent cevent)
	{
		if( _bOpened && _bEnableWnd )
			_nextMonster();
		return false;
	}// end _cbFlickL()

	//-----------------------------------------------------------------------------
	/*!
	@brief	キャンセルボタンが押された時のコールバック
	@param[in]	none
	@return		処理したか
	*/
	//-----------------------------------------------------------------------------
	protected	bool	_cbCancel()
	{
		// The back key closes the window only in the seed list phase while the close button is
		// enabled, so it is ignored during loading, server waits and slides.
		if( _phase == _PHASE_SEED_SELECT && _closeBtn.isEnable() == true )
		{
			_cbClickCloseBtn( null, null );
			return true;
		}// end if
		return false;
	}// end _cbCancel()

	/// <summary>
	/// シードアイテム
	/// </summary>
	public class SeedStatusItem
	{
		private		MovieClip			_baseMc;//eventListenerの付いているのはbutton内なのだが、分かりやすいように親の名前にしておいた。
		private		ButtonBase			_button;
		private		CallbackFunc		_cbSelect;
		private		ProfileItemData		_itemData;
		
		private		bool				_bEnable	= true;
		private		bool				_isHave		= false;
		/// <summary>
		/// The three flags together decide in updateEnable whether the button can be pressed.
		/// </summary>
		private		bool				_isMax		= false;

		private		PngImageLoader		_itemIcon;

		/// <summary>
		/// シード格納用
		/// </summary>
		public	SeedStatusItem( MovieClip baseMc, ProfileItemData itemData, CallbackFunc cbSelect )
		{
			_baseMc			= baseMc;
			_itemData		= itemData;
			_cbSelect		= cbSelect;
			
			//	名前
			TextControl.setText(	baseMc.getChildByTree( "seedNameMc.textDt" ),
									_itemData.m_name );
			
			//	ボタン
			_button			= new ButtonBase( baseMc, _cbClick );
			TextControl.setIdText( _button.movie.getChildByTree( "numPossessTitleMc.textDt" ), 783 );
			
			//	アイテム画像
			string		iconFileName	= ProfileSystem.m_pItemDataManager.getFileNameFromId( itemData.m_category, itemData.m_id, 
			                                                                                  0, true );
			_itemIcon		= new PngImageLoader( iconFileName, null );
			( _baseMc.getChildByName( "itemNull" ) as MovieClip ).addChild( _itemIcon );
		}// end SeedStatusItem()
		
		///	デストラクタ
		public	void	release()
		{
			if( _itemIcon != null )
			{
				_itemIcon.release();
			}// end if
			_itemIcon		= null;
			_baseMc			= null;
			_itemData		= null;
			ButtonManager.getInstance().delButton( _button, true );
			_button.release();
			_button			= null;
		}// end release()
		
		//	ボタン追加
		public	void	addButton()
		{
			ButtonManager.getInstance().addButton( _button, (int)AsInputAttr.ATTR_NONE, false );
		}// end addButton()
		
		//	ボタン削除
		public	void	deleteButton()
		{
			ButtonManager.getInstance().delButton( _button, true );
		}// end deleteButton()

		//	操作可能状態指定
		public void setEnable( bool bEnable )
		{
			//	記憶
			_bEnable			= bEnable;
			//	更新
			updateEnable();
		}// end setEnable()

		//	操作可能状態更新
		public void updateEnable()
		{
			// A seed button can be pressed only when the window is enabled, at least one seed is
			// held, and the stat's bonus is still below its cap.
			_button.enable( _bEnable == true && _isHave == true && _isMax == false );
		}// updateEnable()
		
		/// <summary>
		/// 持っている値を更新
		/// </summary>
		public void updateNum()
		{
			//	持ち数取得
			int		itemNum	= ProfileSystem.m_profileUser.getItemNum( _itemData.m_category, _itemData.m_id );
			//	表示更新
			TextControl.setText( _button.movie.getChildByTree( "numMc.textDt" ),
			                        Printf.printf( "%2d", itemNum ) + MessageManager.getInstance().getMessage( 108 ) );
			
			//	持ち数記憶
			_isHave		= 0 < itemNum;
			//	状態更新
			updateEnable();
		}// end updateNum()
		
		/// <summary>
		/// ステータスのテキストを更新
		/// </summary>
		/// <param name="profMonster">選択中のモンスター</param>
		public void setMonsterStatus( ProfileMonster profMonster )
		{
			//	表示するステータスメッセージ番号
			int		msgId		= -1;
			//	向上するステータス
			int		seedBonusValue	= 0;
			//	最大値
			int		maxVal			= 0;
			//	オリジナル値
			int		orgStatus		= 0;
			switch( _itemData.m_spec.m_itemId )
			{
			//	攻撃力
			case MonsterCommon.SEED_ITEM_0:
				msgId			= 37;
				seedBonusValue		= profMonster.m_seedBonusAtk;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgAtk;
				break;
			//	防御力
			case MonsterCommon.SEED_ITEM_1:
				msgId			= 38;
				seedBonusValue		= profMonster.m_seedBonusDef;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgDef;
				break;
			//	素早さ
			case MonsterCommon.SEED_ITEM_2:
				msgId			= 39;
				seedBonusValue		= profMonster.m_seedBonusAgi;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgAgl;
				break;
			//	知力
			case MonsterCommon.SEED_ITEM_3:
				msgId			= 40;
				seedBonusValue		= profMonster.m_seedBonusInt;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgInt;
				break;
			//	ＨＰ
			case MonsterCommon.SEED_ITEM_4:
				msgId			= 33;
				seedBonusValue		= profMonster.m_seedBonusHp;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgHp;
				break;
			//	ＭＰ
			case MonsterCommon.SEED_ITEM_5:
				msgId			= 34;
				seedBonusValue		= profMonster.m_seedBonusMp;
				maxVal			= 99;
				orgStatus		= profMonster.m_orgMp;
				break;
			}// end switch
			
			//	タイトル
			string	titleStr	= ZnUtils.str2zenkaku( ZnUtils.addSpace( MessageManager.getInstance().getMessage( msgId ), 4, true ) ) + "：";
			//	もとの値
			string	orgStr		= Printf.printf( "%4d", orgStatus );
			//	ボーナス＋値
			string	bonusStr	= Printf.printf( MessageManager.getInstance().getMessage( 2029 ),
			                                         MessageManager.getInstance().getMessage( 2030 ),
			                                         Printf.printf( "%2d", seedBonusValue ) );
			//	色付け
			string	capColor	= MonsterCommon.getStatusCapColor( seedBonusValue, maxVal );
			if( capColor != string.Empty )
			{
				//	色指定があれば頭につける
				bonusStr	= capColor + bonusStr;
			}// end if

			//	アイテム効果
			TextControl.setText( _baseMc.getChildByTree( "SeedEffectMc.textDt" ),
			                        titleStr + orgStr + bonusStr );
			
			//	向上値が最大でもうない時
			_isMax	= maxVal <= seedBonusValue;
			//	結果でボタン状態変化
			updateEnable();
		}// end setMonsterStatus()

	/// <summary>
	/// クリックボタンを押された
	/// </summary>
	/// <param name="btn">ボタン</param>
	/// <param name="pos">クリック位置</param>
	private		void	_cbClick( ButtonBase btn, AsPoint pos )
	{
		//	選択時にするコールバック
		if( _cbSelect != null )
		{
			//	コールバック実行
			_cbSelect( this );
		}// end if
	}// end _cbClick()
	
	/// <summary>
	/// 選択されたとき反応
	/// </summary>
	public	void	onCuror( bool bOn )
	{
		ZnUtils.StopLabel( _button.movie.getChildByTree( "baseMc.listSeatMc" ),
		                      bOn == true ? "on" : "off" );
	}// end onCuror()

		/// <summary>
		/// BaseMCプロパティ
		/// </summary>
		public MovieClip m_baseMc
		{
			get { return _baseMc; }
		}
		/// <summary>
		/// ItemDataプロパティ
		/// </summary>
		public ProfileItemData m_itemData
		{
			get { return _itemData; }
		}
	}// end SeedStatusItem()
}// end SeedStatusWindow{}
