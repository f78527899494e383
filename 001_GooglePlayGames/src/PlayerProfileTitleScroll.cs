/*
 * Scroll view of title rows, used by the title popup. setTitleList rebuilds every row from the
 * given list, marks rows obtained after the last open time as New, and checks the row of the
 * selected title, or the id -1 row when none was found. A tap on the enabled list moves the
 * selection to the tapped title, swaps the check marks and rewrites the current-title label.
 * m_selectTitle reports the chosen id for the popup to save.
 */
using System.Collections;
using pumpkin.display;

/// <summary>
/// プロフィール称号一覧のスクロールアイテム
/// </summary>
public class PlayerProfileTitleScroll : ScrollViewBase
{
	private MovieClip											_mc;				// スクロールビューのmc

	private ArrayList											_aTitleData;	// 一覧にセットした称号データ
	private PlayerProfileTitleData			_selectTitle;	// 現在選択中の称号名　初期化時にIDの比較でセットされます
	private PlayerProfileTitleData			_oldSelectTitle;	// 選択した時にひとつ前に選択していたもの
	private bool								_bEnableTouch;							// 一覧タッチ実行状態


	//// constructor / destructor //////////////////////////////

	/// <summary>
	/// constructor / destructor
	/// </summary>
	/// <param name="baseMc"></param>
	public PlayerProfileTitleScroll( MovieClip baseMc, PlayerProfileTitleData selectTitle )
	{
		_mc = baseMc;

		_selectTitle = selectTitle;
		_oldSelectTitle = null;

		construct( _mc.getChildByTree("playerTitleSelectMc.listMc") as MovieClip,
			cbItemTouch,
			null,
			null,
			0 );
	}

	/// <summary>
	/// 解放処理
	/// </summary>
	public override void release()
	{
		_aTitleData = null;
		base.release();
	}


	/// <summary>
	/// タッチのオンオフ
	/// </summary>
	public void enableList( bool bVal )
	{
		_bEnableTouch = bVal;
		enable( bVal );
	}

	/// <summary>
	/// リストを一覧にセットする
	/// </summary>
	/// <param name="aTitle">作った情報</param>
	/// <param name="lastOpenTime">Newマークの更新のための最終選択時刻</param>
	public void setTitleList( ArrayList aTitle, int lastOpenTime )
	{
		 _aTitleData = aTitle;

		// Clears the previous rows first, so each sort change rebuilds the list from scratch.
		base.reset();
		for( int i = 0 ; i < _aTitleData.Count ; i++ ) {
			bool bNew = false;

			MovieClip mc = ResourceManager.getInstance().createResource( "PlayerTitleBtn", "Profile/UI_Profile.swf" );
			PlayerProfileTitleData titleData = _aTitleData[ i ] as PlayerProfileTitleData;
			PlayerProfileTitleItem item = new PlayerProfileTitleItem( mc, titleData );

			item.setId( titleData.m_TitleId );

			if (titleData.m_GetTime > lastOpenTime) {
				// Newアイコン表示 追加する称号はすべてNEW持ち
				bNew = true;
			}

			mc.getChildByName( "newIconMc" ).visible = bNew;

			// When nothing is selected, the id -1 row becomes the selection, so m_selectTitle
			// reports -1 until a tap changes it.
			if (( _selectTitle != null && titleData.m_TitleId == _selectTitle.m_TitleId ) ||
					( _selectTitle == null && titleData.m_TitleId == -1 )) {

				// _selectTitleがnullの場合は初期化の称号しかありえないので一覧の称号をいれる
				_selectTitle = titleData;

				item.setSelectCheckIcon( true );
			} else {
				item.setSelectCheckIcon( false );
			}

			_addItem( item );
		}
		updateDisplay();
	}


	/// <summary>
	/// 選択称号情報
	/// </summary>
	public int m_selectTitle {
		get {
			// Returns -1 both for the "none" entry and when nothing is selected.
			return( _selectTitle != null ? _selectTitle.m_TitleId : -1 );
		}
	}


	//// private method //////////////////////////////////////
	/// <summary>
	/// 現在の称号名を表示する
	/// </summary>
	void updateDisplay()
	{
		if ( _selectTitle == null ) {
			return;
		}

		// 現在選択している称号の文言(またはなし)を設定
		string title_name = string.Empty;
		// The id -1 entry shows message 950 instead of its own name.
		if ( _selectTitle.m_TitleId != -1 ) {
			title_name = _selectTitle.m_TitleName;
		} else {
			title_name = MessageManager.getInstance().getMessage( 950 );
		}
		TextControl.setText( _mc.getChildByTree("playerTitleSelectMc.selectPrayerTitleMc.textDt"),title_name, false, true );
	}

	/// <summary>
	/// 先頭の称号を揃える
	/// </summary>
	void updateTitleList()
	{
		if ( _selectTitle == null ) {
			return;
		}

		// 現在選択している称号と以前選択していた称号が同じものかどうかのチェック
		if ( _oldSelectTitle != null && _selectTitle.m_TitleId == _oldSelectTitle.m_TitleId ) {
			return;
		}

		// With no previous selection only the new row needs marking, so the count starts at 1 and
		// the loop stops at that row. Otherwise it stops once the new row is marked and the old
		// one unmarked. Example: old id 5, new id 7 stops when both rows have been seen.
		int eventCount = 0;
		//　はじめのデータはマークの手動セット
		if(_oldSelectTitle == null)
		{
			eventCount++;
		}

		foreach( PlayerProfileTitleItem item in _aItem ) {
			if ( item.m_id == _selectTitle.m_TitleId ) {
				item.setSelectCheckIcon( true );
				eventCount++;
			}
			if( _oldSelectTitle != null ) {
				if( item.m_id == _oldSelectTitle.m_TitleId ) {
					item.setSelectCheckIcon( false );
					eventCount++;
				}
			}
			if ( eventCount == 2 ) {
				break;
			}
		}

		_oldSelectTitle = null;

		// 現在の称号文言を表示
		updateDisplay();
	}

	/// <summary>
	/// アイテム選択
	/// </summary>
	/// <param name="a"></param>
	private void cbItemTouch( ScrollViewItemBase a )
	{
		PlayerProfileTitleItem item = ( a as PlayerProfileTitleItem );

		// 称号選択状態ならば称号チェック制御実行
		if (_bEnableTouch) {
			// idで持ってきた称号のアイテムを探し、見つけたら _selectTitle にセット
			foreach( PlayerProfileTitleData data in _aTitleData ) {
				if ( data.m_TitleId == item.m_id ) {
					_oldSelectTitle = _selectTitle;
					_selectTitle = data;
					break;
				}
			}

			updateTitleList();
		}

		// Runs even when touches are disabled, so the row still closes while the selection stays
		// the same.
		item.closeItem();
	}
}
