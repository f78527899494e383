/*
 * Shows the list of team items the player has won, as a window driven by a phase state machine.
 * _step runs an entry handler once per phase change. Each frame, control polls the current phase
 * and then ticks the list, the error notifier and the detail window. Opening requests the won-item
 * list from the server and lets an error notifier decide between opening and ending. After the
 * open animation, it reports the displayed NEW items back to the server before settling in the
 * stay phase. There, timed items are listed singly by expiry, permanent items are merged into one
 * summed row per category, and detail buttons open a modal detail window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using UnityEngine;

/** チームスキル獲得済み一覧ウインドウ */
public class TeamGetItemListWindow : WindowInStayOut, ITeamWindowComponent {

	/// <summary>
	/// Phase values that _step and control switch on. Only _PHASE_END makes m_bClosed true, and
	/// _PHASE_NONE and _PHASE_END have no entry or control handler.
	/// </summary>
	protected const int _PHASE_NONE			= 0;
	protected const int _PHASE_RECEIVE		= 1;
	protected const int _PHASE_OPEN			= 2;
	protected const int _PHASE_STAY			= 10;
	protected const int _PHASE_END_NEW_RECEIVE	= 11;
	protected const int _PHASE_DETAIL		= 20;
	protected const int _PHASE_CLOSE		= 100;
	protected const int _PHASE_END			= 101;

	protected int _phase;

	// 引数が必要な情報たち
	protected ProfileTeamItemManager	_profTeamItemMgr;	// プロフィール情報mgr

	// ダウンロードして受け取る情報たち
	protected ArrayList				_aBidData = new ArrayList();			// 落札情報
	/// <summary>
	/// Copied from the profile in the constructor, so NEW badges stay shown in this window even
	/// after _cbReceiveNew clears the profile's flags.
	/// </summary>
	private List<int> _aNewItem = new List<int>();		// NEWのチームアイテムID配列
	/// <summary>
	/// Rebuilt in _stepEndNewReceive with the ids whose NEW flag is reported as ended;
	/// _cbReceiveNew removes exactly these ids from the profile.
	/// </summary>
	private List<int> _aEndNewItem;						// 終了したNEWのチームアイテムID配列

	// 生成物たち
	protected DisplayObjectContainer	_parent;			// 親
	protected TeamItemScrollView		_scrollList;		// リスト
	protected TeamReceiveErrorNotifier	_errorNotifier;	// 受信失敗通知君
	protected WindowYesNoWindow			_confirmWindow;	// 確認ウインドウ
	protected ButtonBase				_backBtn;			// 戻るボタン

	// チーム脱退フラグ
	protected bool _bTeamOut;

	// AndoridのBackKeyControl
	private AndroidBackKey _backkey;

	/** コンストラクタ */
	public TeamGetItemListWindow( DisplayObjectContainer parent, ProfileTeamItemManager profTeamItemMgr ) : base( 0 ) {
		_parent			= parent;
		_profTeamItemMgr	= profTeamItemMgr;
		_bTeamOut			= false;

		// NEWフラグを保持しておく
		_aNewItem = new List<int>( ProfileSystem.m_profileUser.m_team.m_aTeamNewBoughtItemId );

		// _setup loads the window movie and the list before any phase runs, so _wndMc and
		// _scrollList exist from construction on.
		_setup();
	}

	// チーム脱退フラグ取得
	public bool m_bTeamOut {
		get { return _bTeamOut; }
	}

	/** 閉じたフラグを返す */
	public override bool m_bClosed {
		get { return _phase == _PHASE_END; }
	}

	/** リリース */
	public override void release() {
		// ボタン解放
		if( _backBtn != null ) {
			// The back button is removed from ButtonManager, where _createBtn registered it,
			// before the other parts are released; base.release runs last.
			ButtonManager.getInstance().delButton( _backBtn, true );
			_backBtn = null;
		}
		// リスト解放
		if( _scrollList != null ) {
			_scrollList.release();
			_scrollList = null;
		}
		// 受信エラー通知君
		if( _errorNotifier != null ) {
			_errorNotifier.release();
			_errorNotifier = null;
		}
		// 確認ウインドウ
		if( _confirmWindow != null ) {
			_confirmWindow.release();
			_confirmWindow = null;
		}
		// ウインドウmc
		ZnUtils.removeParent( _wndMc );

		// AndroidのBackキー
		if( _backkey != null ) {
			_backkey.release();
			_backkey = null;
		}

		base.release();
	}

	/** 開く */
	public void open() {
		// Only starts when the inherited _bClosed flag is set. Opening begins with the server
		// request, not with the animation.
		if( !_bClosed ) return;
		_step( _PHASE_RECEIVE );
	}

	/** 有効/無効 */
	public void enable( bool bEnable ) {
		if( _backBtn != null ) _backBtn.enable( bEnable );
		if( _scrollList != null ) _scrollList.enable( bEnable );
	}


	/** 時間の処理 */
	protected void _step( int phase ) {
		// Setting the same phase again does nothing, so each entry handler runs once per change.
		// _PHASE_END only records the phase.
		if( _phase != phase ) {
			_phase = phase;
			switch( _phase ) {
			case _PHASE_RECEIVE		:	_stepReceive();			break;
			case _PHASE_OPEN		:	_stepOpen();			break;
			case _PHASE_STAY		:	_stepStay();			break;
			case _PHASE_END_NEW_RECEIVE	:	_stepEndNewReceive();break;
			case _PHASE_DETAIL		:	_stepDetail();			break;
			case _PHASE_CLOSE		:	_stepClose();			break;
			}
		}
	}

	public override void control() {
		// The phase handler runs first, then the child parts, and base.control runs last each
		// frame.
		switch( _phase ) {
		case _PHASE_RECEIVE		:	_controlReceive();		break;
		case _PHASE_OPEN		:	_controlOpen();			break;
		case _PHASE_STAY		:	_controlStay();			break;
		case _PHASE_END_NEW_RECEIVE	:	_controlEndNewReceive();break;
		case _PHASE_CLOSE		:	_controlClose();		break;
		case _PHASE_DETAIL		:	_controlDetail();		break;
		}

		// リスト
		if( _scrollList != null ) _scrollList.control();
		// 受信エラー通知君
		if( _errorNotifier != null ) _errorNotifier.control();
		// 確認ウインドウ
		if( _confirmWindow != null ) _confirmWindow.control();

		base.control();
	}


	// ここから時間処理


	/** 受信開始 */
	protected void _stepReceive() {
		// 入力リミッター
		InputManager.getInstance().inputEnable( false, 0 );

		// 落札リストを取得開始
		NetMediator.getInstance().request( new NetTaskTeamGetItemList(
			new ZnCallback.NetResultCallback( this._cbReceive ) ) );
	}
	/** 受信処理中 */
	protected void _controlReceive() {
	}
	/** 受信完了時 */
	protected void _cbReceive( NetResult res ) {
		// 入力リミッター解除
		InputManager.getInstance().inputEnable( true, 0 );

		// Only result 0 parses the item list, appending each entry to _aBidData as a
		// TeamItemBidData. The error notifier is built for every result and calls back either
		// _cbNotifyReceiveSuccess or _cbNotifyError.
		int result = AScomp.toInt( res.data[ "result" ] );
		if( result == 0 ) {
			ArrayList a = res.data[ "aItemList" ] as ArrayList;
			foreach( Hashtable hash in a ) {
				TeamItemBidData bid = new TeamItemBidData();
				bid.setData( hash );
				_aBidData.Add( bid );
			}
		}

		// 受信エラー通知君
		_errorNotifier = new TeamReceiveErrorNotifier( result,
			_parent,
			new ZnCallback.DefaultCallback( this._cbNotifyReceiveSuccess ),
			new ZnCallback.IntCallback( this._cbNotifyError ),
			true );
	}
	/** エラー通知君の受信成功通知 */
	protected void _cbNotifyReceiveSuccess() {
		_errorNotifier.release();
		_errorNotifier = null;
		_step( _PHASE_OPEN );
	}
	/** エラー通知君のエラー通知 */
	protected void _cbNotifyError( int result ) {
		// The team-out flag is read from the notifier before the notifier is released. The window
		// then goes straight to _PHASE_END without opening.
		_bTeamOut = _errorNotifier.m_bTeamOut;
		_errorNotifier.release();
		_errorNotifier = null;
		_step( _PHASE_END );
	}

	/** 開く開始 */
	protected void _stepOpen() {
		// ウインドウオープン開始
		_openCore();
	}
	/** 開く処理中 */
	protected void _controlOpen() {
	}
	/** オープン開始 */
	protected override void _procStartOpen() {
		// 親にセットしておく
		_parent.addChild( _wndMc );

		// ボタンセットアップ
		_createBtn();

		// アイテムのリストを作成
		_setTeamItem();

		// The window is attached, the buttons are made and the list is filled before the base open
		// step runs.
		base._procStartOpen();
	}
	/** ロード完了 */
	protected override void _procEndOpen() {
		// After the open finishes, NEW handling runs before the list becomes interactive in
		// _PHASE_STAY.
		_step( _PHASE_END_NEW_RECEIVE );
		base._procEndOpen();
	}

	/** 一覧表示中 */
	protected void _stepStay() {
	}
	/** 一覧表示中 */
	protected void _controlStay() {
		// When the scroll list reports an expiry, the whole list is rebuilt, and _checkTerm inside
		// _setTeamItem drops the items that ran out.
		if( _scrollList.isExpire() ) {
			// 有効期限が終わったら再表示
			_setTeamItem();
		}
	}

	/** NEW受信終了開始 */
	protected void _stepEndNewReceive() {
		// 終了するNEWアイテムがあるかチェック
		_aEndNewItem = new List<int>();		// 初期化させておく
		// Collects every listed item still flagged new in the profile, plus the distinct category
		// ids of those items that have a known profile. An item whose profile is missing is still
		// counted but adds no category.
		ArrayList aNewCategory = new ArrayList();
		ProfileTeamInfo profTeam = ProfileSystem.m_profileUser.m_team;
		foreach( TeamItemBidData bid in _aBidData ) {
			if( profTeam.isNewBoughtItem( bid.m_itemId ) ) {
				_aEndNewItem.Add( bid.m_itemId );
				ProfileTeamItem profItem = _profTeamItemMgr.getItemData( bid.m_itemId );
				if( profItem != null && !aNewCategory.Contains( profItem.m_categoryId ) ) {
					aNewCategory.Add( profItem.m_categoryId );
				}
			}
		}

		// Only a non-empty list sends the end notice and waits for _cbReceiveNew; otherwise the
		// window moves to _PHASE_STAY at once.
		if( 0 < _aEndNewItem.Count ) {
			// アイテムを終了させる場合は通信
			// 入力リミッター
			InputManager.getInstance().inputEnable( false, 0 );

			// NEW終了を通知
			NetMediator.getInstance().request( new NetTaskTeamNewIconEnd(
				new ZnCallback.NetResultCallback( this._cbReceiveNew ), 2, aNewCategory ) );
		}
		else {
			// 終了するものがないので、アイテム一覧へ
			_step( _PHASE_STAY );
		}
	}
	/** NEW受信終了処理中 */
	protected void _controlEndNewReceive() {
	}
	/** NEW受信終了完了時 */
	protected void _cbReceiveNew( NetResult res ) {
		// 入力リミッター解除
		InputManager.getInstance().inputEnable( true, 0 );

		// NEWフラグ消去
		ProfileSystem.m_profileUser.m_team.removeNewBoughtItem( _aEndNewItem );

		// 終わったら一覧に戻る
		_step( _PHASE_STAY );
	}
	/** アイテム詳細開始 */
	protected void _stepDetail() {
		// ボタンを無効化
		enable( false );
	}
	/** アイテム詳細表示中 */
	protected void _controlDetail() {
		// 確認ウインドウが登場中ならリターン
		if( !_confirmWindow.m_bClosed ) return;

		// ウインドウを解放
		_confirmWindow.release();
		// The detail window is released and dropped only after it reports closed, so control stops
		// ticking it from then on.
		_confirmWindow = null;

		// ボタンを有効化
		enable( true );

		// Buttons were disabled by _stepDetail and are enabled again before the window returns to
		// the list.
		_step( _PHASE_STAY );
	}
	/** アイテム詳細表示 */
	protected void _showItemDetailWindow( ProfileTeamItem profTeamItem ) {
		// 画像xmlをロード
		MovieClip detailMc = ResourceManager.getInstance().createResource( "teamSkillDetailWinMc", "Team/UI_team.swf" );
		// The single-item detail window uses subtitle id 2290, then shows the item's name and
		// explanation.
		TextControl.setIdText( detailMc.getChildByTree( "subtitleMc.textDt" ), 2290 );
		TextControl.setText( detailMc.getChildByTree( "titleMc.textDt" ), profTeamItem.m_name );
		TextControl.setText( detailMc.getChildByTree( "textMc.textDt" ), profTeamItem.m_explanation );

		// ここから共通の動作
		_showDetailWindow( detailMc );
	}

	/** 総効果詳細表示 */
	protected void _showCategoryDetailWindow( ProfileTeamItemCategory profCategory ) {
		// 画像xmlをロード
		MovieClip detailMc = ResourceManager.getInstance().createResource( "teamSkillDetailWinMc", "Team/UI_team.swf" );
		TextControl.setIdText( detailMc.getChildByTree( "subtitleMc.textDt" ), 2290 );
		TextControl.setText( detailMc.getChildByTree( "titleMc.textDt" ), profCategory.m_name );
		TextControl.setText( detailMc.getChildByTree( "textMc.textDt" ), profCategory.m_explanation );

		// ここから共通の動作
		_showDetailWindow( detailMc );
	}

	/** 詳細表示 */
	protected void _showDetailWindow( MovieClip detailMc ) {
		// ウインドウ生成
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _parent )
			.addImage( detailMc )
			.addCloseButton( 10 ) );

		// The window is created before the phase change, so _controlDetail always finds it
		// non-null.
		_step( _PHASE_DETAIL );
	}

	/** 閉じ開始 */
	protected void _stepClose() {
		// _procEndClose moves to _PHASE_END once the close animation ends, which makes m_bClosed
		// true.
		_startCloseAnim();
	}
	/** 閉じ中 */
	protected void _controlClose() {
	}
	/** 終了 */
	protected override void _procEndClose() {
		_step( _PHASE_END );
		base._procEndClose();
	}


	// ここから共通の処理


	/** 画面の作成 */
	protected void _setup() {
		// 画像xmlをロード
		MovieClip wndMc = ResourceManager.getInstance().createResource( "teamSkillListMc", "Team/UI_team.swf" );
		_setWndMc( wndMc );	// これでwndMcが使えるようになる

		// リスト
		_scrollList = new TeamItemScrollView( _wndMc.getChildByTree( "baseMc.listMc" ) as MovieClip );

		// タイトル
		TextControl.setIdText( _wndMc.getChildByTree( "baseMc.textMc.textDt" ), 2287 );
	}

	/** ボタン生成 */
	protected void _createBtn() {
		// 戻るボタン生成
		_backBtn = new ButtonBase( _wndMc.getChildByTree( "baseMc.cancelBtn" ),
			new ZnCallback.ButtonCallback( this._cbCloseButton ) );
		// The back button is registered with ButtonManager and is also handed to AndroidBackKey
		// through addBackKeyButton.
		ButtonManager.getInstance().addButton( _backBtn, 0, false );
		TextControl.setIdText( _backBtn.getMc().getChildByTree( "textMc.textDt" ), 10 );

		// AndroidBackKey
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( _backBtn );
	}

	/** アイテムのリストを作成 */
	protected void _setTeamItem() {
		// リストをクリア
		_scrollList.reset();

		// 落札済みだけにする
		_checkBidComplete();

		// 有効期限でさくっとポイとしておく
		_checkTerm();

		// 有効/無効でリストを分ける
		ArrayList aExpire = new ArrayList();	// 有効なもの
		// Items with a positive expire time are timed and are listed one by one. An expire time of
		// zero or less counts as permanent.
		ArrayList aForever = new ArrayList();	// 無期限のもの
		foreach( TeamItemBidData bid in _aBidData ) {
			if( !bid.m_bBidComplete ) continue;
			if( 0 < bid.m_expireTime ) {
				aExpire.Add( bid );
			}
			else {
				aForever.Add( bid );
			}
		}

		// 並び替え
		AScomp.sort( aExpire, cbSortTerm );

		// リストにセット
		foreach( TeamItemBidData bid in aExpire ) {
			// Items without a profile are skipped. Timed rows get no select callback, only the
			// detail callback.
			ProfileTeamItem profTeamItem = _profTeamItemMgr.getItemData( bid.m_itemId );
			if( profTeamItem != null ) {
				_scrollList.addItem( false,
					this._isNew( bid.m_itemId ),
					profTeamItem, bid, null, _cbDetail );
			}
		}

		// カテゴリプロフを取得して並びかえ
		ArrayList aCategoryList = _profTeamItemMgr.getItemCategoryDataList();
		// Categories are ordered by id, so the merged rows appear in a fixed order.
		AScomp.sort( aCategoryList, cbSortCategoryId );

		// 効果でリストを分解
		foreach( ProfileTeamItemCategory profCategory in aCategoryList ) {
			ArrayList a = _getBidDataListFromCategory( aForever, profCategory.m_categoryId );
			// A category gets a row only when it has at least one permanent item. The row title is
			// the summed effect, its icon type is 0, and it is never marked sold out.
			if( 0 < a.Count ) {
				TeamCategoryItemScroll.Parameter parm = new TeamCategoryItemScroll.Parameter(
					_getTotalEffectName( profCategory.m_effectName, a ),
					0, _isNewShopItem( a ), false );

				_scrollList.addCategoryItem( profCategory, parm, null, _cbCategoryDetail );
			}
		}

		// The empty message uses string id 2168 and is checked against the filtered _aBidData, so
		// a list made only of expired items also shows it.
		if( _aBidData.Count == 0 ) {
			TextControl.setIdText( _wndMc.getChildByTree( "baseMc.noTextMc.textDt" ), 2168 );
		}
		else {
			TextControl.setText( _wndMc.getChildByTree( "baseMc.noTextMc.textDt" ), string.Empty );
		}
		_scrollList.enable( true );
	}

	// 並び替え関数(期限)
	public static bool cbSortTerm( object a, object b ) {
		TeamItemBidData bidA = a as TeamItemBidData;
		TeamItemBidData bidB = b as TeamItemBidData;
		// Returns true when a expires later than b, or, on equal expiry, when a has the larger
		// item id. For expiries 200 and 100, sub is 100, so the result is true.
		int sub = bidA.m_expireTime - bidB.m_expireTime;

		// 期限が一緒なら識別ID
		if( sub == 0 ) {
			sub = bidA.m_itemId - bidB.m_itemId;
		}

		return sub > 0;
	}
	// 並び替え関数(カテゴリID)
	public static bool cbSortCategoryId( object a, object b ) {
		ProfileTeamItemCategory profCategoryA = a as ProfileTeamItemCategory;
		ProfileTeamItemCategory profCategoryB = b as ProfileTeamItemCategory;
		// Returns true when a has the larger category id.
		int sub = profCategoryA.m_categoryId - profCategoryB.m_categoryId;
		return sub > 0;
	}

	/** 効果でまとめる */
	private ArrayList _getBidDataListFromCategory( ArrayList aBidData, int category ) {
		// Keeps the bids whose item profile exists and belongs to the given category, in input
		// order.
		ArrayList aRet = new ArrayList();

		foreach( TeamItemBidData bid in aBidData ) {
			ProfileTeamItem profTeamItem = _profTeamItemMgr.getItemData( bid.m_itemId );
			if( profTeamItem != null && profTeamItem.m_categoryId == category ) {
				aRet.Add( bid );
			}
		}
		return aRet;
	}

	/** 1つがNEWだったらNEW表示 */
	private bool _isNewShopItem( ArrayList aBidData ) {
		bool bNew = false;

		foreach( TeamItemBidData bid in aBidData ) {
			if( _isNew( bid.m_itemId ) ) {
				bNew = true;
				break;
			}
		}
		return bNew;
	}
	/** NEWテーブルにあるか */
	protected bool _isNew( int itemId ) {
		// Checks the snapshot taken in the constructor, not the live profile flags.
		return _aNewItem.Contains( itemId );
	}

	/** 総効果名 */
	private string _getTotalEffectName( string title, ArrayList aBidData ) {
		// Sums m_value over items that have a profile. For a title containing percent, the sum is
		// scaled by 100 and the percent pattern is replaced instead of the value pattern. Example:
		// values 3 and -8 sum to -5, Abs gives 5, and that text replaces the value pattern in the
		// title.
		float value = 0;
		foreach( TeamItemBidData bid in aBidData ) {
			ProfileTeamItem profItem = _profTeamItemMgr.getItemData( bid.m_itemId );
			if( profItem != null ) {
				value += profItem.m_value;
			}
		}

		string type = "/value/";
		if( title.Contains( "percent" ) ) {
			type = "/percent/";
			value *= 100;
		}

		// マイナス値は調整
		value = Mathf.Abs( value );

		// 値をくり抜いて置き換え
		string valueStr = ZnUtils.str2zenkaku( value.ToString() );
		// The g flag makes every match of the pattern in the title get replaced.
		string ret = AScomp.replace( title, new RegexPack( type, "g" ), valueStr );
		return ret;
	}

	/** 落札済みのみにする */
	protected void _checkBidComplete() {
		// Keeps only bids with m_bBidComplete set, and replaces _aBidData with the new list.
		ArrayList a = new ArrayList();
		for( int i = 0; i < _aBidData.Count; ++i ) {
			TeamItemBidData bid = _aBidData[ i ] as TeamItemBidData;
			if( !bid.m_bBidComplete ) {
				continue;
			}
			a.Add( bid );
		}
		_aBidData = a;
	}

	/** 有効期限が超えてないかチェック */
	protected void _checkTerm() {
		ArrayList a = new ArrayList();
		for( int i = 0; i < _aBidData.Count; ++i ) {
			TeamItemBidData bid = _aBidData[ i ] as TeamItemBidData;
			// Drops a timed bid once the current time reaches its expire time. With now at 1000,
			// an expire time of 1000 is dropped, 1001 is kept, and 0 is always kept.
			if( 0 < bid.m_expireTime && ProfileSystem.getInstance().getNowEpochTime() >= bid.m_expireTime ) {
				continue;
			}
			a.Add( bid );
		}
		_aBidData = a;
	}

	/** 詳細押下 */
	protected void _cbDetail( ScrollViewItemBase item ) {
		// Only TeamItemScroll rows open the item detail; other row types are ignored.
		TeamItemScroll teamSkill = item as TeamItemScroll;
		if( teamSkill != null ) {
			_showItemDetailWindow( teamSkill.m_profTeamItem );
		}
	}
	/** 総効果詳細押下 */
	protected void _cbCategoryDetail( ScrollViewItemBase item ) {
		// Category rows open the same detail window with the category's name and explanation.
		TeamCategoryItemScroll cateItem = item as TeamCategoryItemScroll;
		if( cateItem != null ) {
			_showCategoryDetailWindow( cateItem.m_profCategory );
		}
	}

	/** 閉じるボタン押下 */
	protected void _cbCloseButton( ButtonBase btn, AsPoint pos ) {
		close();
	}
}
