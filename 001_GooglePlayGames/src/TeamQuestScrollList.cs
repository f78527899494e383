/*
 * Builds the scrollable team quest list. TeamQuestScrollList makes one TeamQuestScrollItem per
 * quest info from a new list-button resource. Each item fills its own texts and icons in
 * _afterLoad, using the profile quest it looks up through the quest manager. A click switches
 * every other row to the "disable" label before the owner's callback runs, and resetButtonVisible
 * later sets all rows back to "offMouse".
 */
using System.Collections.Generic;

using pumpkin.display;
using pumpkin.geom;

/*==============================================================================
	チームクエストリストスクロールアイテム
==============================================================================*/
public class TeamQuestScrollItem : ScrollViewItem
{
	/*============================================================================
		内部変数
	============================================================================*/
	private ProfileTeamQuestManager _questMgr;
	
	private TeamQuestInfo _questInfo;		// 表示に必要な情報
	public TeamQuestInfo m_questInfo { get{ return _questInfo; } }

	public ProfileTeamQuest m_profQuest {
		// Looked up by quest id on every read; it is null once release has cleared the manager, or
		// when the manager has no entry for that id.
		get{ return _questMgr != null ? _questMgr.getItemData( _questInfo.m_questId ) : null; }
	}

	/*============================================================================
		関数
	============================================================================*/
	/*----------------------------------------------------------------------------
		コンストラクタ
	----------------------------------------------------------------------------*/
	public TeamQuestScrollItem( MovieClip baseMc,TeamQuestInfo questInfo,ProfileTeamQuestManager questMgr ) : base( baseMc )
	{
		_questInfo = questInfo;
		_questMgr = questMgr;
	}

	/*----------------------------------------------------------------------------
		解放処理
	----------------------------------------------------------------------------*/
	public override void release()
	{
		_questInfo = null;
		_questMgr = null;
		base.release();
	}
	
	// ============================================================ //
	// 採用後処理
	// ============================================================ //
	protected override void _afterLoad()
	{
		// With no profile quest for this id, the row keeps the loaded MC without any of its texts
		// or icons filled in.
		var pTeamQuest = m_profQuest;
		if( pTeamQuest != null ){
			// The join icon shows when the quest info lists the player's display id, which
			// receiveAlterNameMyId stored.
			_mc.getChildByName( "joinIconMc" ).visible = m_questInfo.isJoin( ProfileSystem.m_profileUser.m_team.m_alterNameMyId );		// 参加チェック
			var clearMc = _mc.getChildByName( "clearMc" ) as MovieClip;
			clearMc.visible = _questInfo.m_bClear;		// クリアチェック
			
			string text = string.Empty;
			// Cleared quests use the profile quest's clear-progress text and the others its
			// not-clear text, both passed through TeamUtils.getQuestMessage with the target type.
			if( _questInfo.m_bClear ){ text = TeamUtils.getQuestMessage( pTeamQuest.m_clearProgress,pTeamQuest.m_targetType,_questInfo,_questMgr ); }
			else{ text = TeamUtils.getQuestMessage( pTeamQuest.m_notClearProgress,pTeamQuest.m_targetType,_questInfo,_questMgr ); }
			
			TextControl.setText( _mc.getChildByTree( "textMc.textDt" ),text,false,true,null );
			TextControl.setIdText( _mc.getChildByTree( "expMc.textDt" ),2149,false,true );
			// The exp amount is formatted into message 2152, then converted by str2zenkaku.
			string exptext = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage(2152),_questInfo.m_exp ) );
			TextControl.setText( _mc.getChildByTree( "expMc.numDt" ),exptext,false,true,null );
			
			var text2 = TeamUtils.getQuestMessage( _questInfo.m_name,pTeamQuest.m_targetType,_questInfo,_questMgr );
			TextControl.setText( _mc.getChildByTree( "titleMc.textDt" ),text2,false,true,null );
			ZnUtils.StopLabel( _mc.getChildByName("iconMc"),pTeamQuest.m_iconType );
		}
	}
	protected override float _getScrollSize()
	{
		// Each row's scroll step is the height of its selectBase child.
		return _mc.getChildByName("selectBase").height;
	}
	protected override bool _touch()
	{
		AsPoint point = InputManager.getInstance().getPoint();
		// Hit-tests the current input point against this row's MC.
		if( AScomp.hitTestPoint( _mc,point.x,point.y ) ){ return true; }
		return false;	
	}
	public void touchEnd()
	{
		// Exposes the protected _touchEnd so TeamQuestMain can end the touch after it opens the
		// detail window.
		_touchEnd( this );
	}
	
	public void changeLabel( string statusString )
	{
		// Skipped while there is no MC.
		if ( this._mc != null ) {
			ZnUtils.StopLabel( (DisplayObject)this._mc, statusString );
		}
	}
}


/*==============================================================================
	チームクエストリストスクロールリストクラス
==============================================================================*/
public class TeamQuestScrollList : ScrollViewBase
{
	/*============================================================================
		内部変数
	============================================================================*/	
	private ProfileTeamQuestManager _questMgr;
	/// <summary>
	/// The owner's callback; the base list is given this class's own _cbItemClick, which forwards
	/// here.
	/// </summary>
	private CallbackFunc _cbItemClickFunc;

	/*============================================================================
		関数
	============================================================================*/
	/*----------------------------------------------------------------------------
		コンストラクタ
	----------------------------------------------------------------------------*/
	public TeamQuestScrollList( DisplayObject baseMc,CallbackFunc cbItemClickFunc,ProfileTeamQuestManager questMgr )
	{
		_questMgr = questMgr;
		construct( baseMc,_cbItemClick );
		_cbItemClickFunc = cbItemClickFunc;
		
		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode( UnityEngine.FilterMode.Bilinear );	// ボケ対応
	}

	/*----------------------------------------------------------------------------
		解放処理
	----------------------------------------------------------------------------*/
	public override void release()
	{
		_questMgr = null;
		_cbItemClickFunc = null;
		base.release();
	}

	// --------------------------------------------------------- //
	// アイテムをセットする
	// --------------------------------------------------------- //
	public void setItem( List<TeamQuestInfo> aQuestInfo )
	{
		// Calling it again replaces all rows, and a null list leaves the list empty.
		reset();
		if( aQuestInfo != null ){
			foreach( var item in aQuestInfo ){
				_addItem( _createItem(item) );
			}
		}
	}
	private TeamQuestScrollItem _createItem( TeamQuestInfo questInfo )
	{
		// Each row gets its own new questListBtnMc instance.
		return new TeamQuestScrollItem( ResourceManager.getInstance().createResource( "questListBtnMc","Team/UI_team.swf" ),questInfo,_questMgr );
	}
	
	// ボタンライン戻し
	public void resetButtonVisible(){
		// setItem adds only TeamQuestScrollItem rows, and this typed foreach casts each element to
		// that type.
		foreach( TeamQuestScrollItem item in _aItem ){
			item.changeLabel( "offMouse" );
		}
	}
	
	// --------------------------------------------------------- //
	// コールバック
	// --------------------------------------------------------- //
	private void _cbItemClick( ScrollViewItemBase selectedItem ){		// アイテムがクリックされた時の関数
		// The other rows are switched to "disable" before the owner's callback runs, so the detail
		// window opens with only the chosen row unchanged.
		_changeItemLabelWithoutTarget( selectedItem );
		_cbItemClickFunc(selectedItem);
	}
	
	
	private void _changeItemLabelWithoutTarget( ScrollViewItemBase notTargetItem ){
		foreach( TeamQuestScrollItem item  in _aItem ){
			if( !item.Equals(notTargetItem) ){
				item.changeLabel( "disable" );
			}
		}
	}
}
//eof
