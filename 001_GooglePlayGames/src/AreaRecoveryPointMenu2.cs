/*
 * Recovery point picker window. The constructor builds a scroll list whose first row is an entry
 * with place id -1 and message 1390, followed by the user's recovery points. _aItem holds the same
 * AreaMapRecoveryInfo objects in the same order, so a row's position in _aItem is the result
 * index. Tapping a row selects it, tapping the selected row again clears the selection, and the
 * decide button is enabled only while a row is selected. Pressing decide disables the list and
 * plays the out animation. The caller polls m_bEnd and reads m_result, which is null when nothing
 * was chosen.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaRecoveryPointMenu2
{
	//=============================
	//=
	//= 経由地を管理する簡易クラス
	//=
	//=============================
	//リソース
	public const string SWF_FILE_PATH = "main/UI_rulaList.swf";

	private MovieClip _baseMc;
	private InStayOutClip	_isoMc;
	private MovieClip _closeBtnMc;
	private ButtonBase _closeBtn;
	private AreaRecoveryPointMenuScroll _scrollList;
	private AreaRecoveryPointScrollItem _targetItem;
	private ArrayList	_aItem;
	private int		_resultIndex;

	public AreaRecoveryPointMenu2( Sprite parent )
	{
		//--<表示開始
		_baseMc = ResourceManager.getInstance().createResource( "dungeonReturnListMc", SWF_FILE_PATH );
		parent.addChild( _baseMc );
		_isoMc = new InStayOutClip( _baseMc, false );

		_scrollList = new AreaRecoveryPointMenuScroll( _baseMc.getChildByTree("windowAnimMc.listMc") as MovieClip, _cbListItemTouch );

		//リクエストを作る
		AreaMapRecoveryInfo info = new AreaMapRecoveryInfo( -1, MessageManager.getInstance().getMessage(1390));
		// The scroll list and _aItem are filled together so their orders match.
		_aItem = new ArrayList();
		_scrollList.createItem( info );
		_aItem.Add( info );

		//リストを作る
		foreach( AreaMapRecoveryInfo aInfo in ProfileSystem.m_profileUser.m_aRecovery )
		{
			_scrollList.createItem( aInfo );
			_aItem.Add( aInfo );
		}

		TextControl.setIdText( _baseMc.getChildByTree("windowAnimMc.titleMc.titleDt"), 1389, false, true );

		_closeBtnMc = _baseMc.getChildByTree("windowAnimMc.decideBtnSetMc") as MovieClip;
		// The decide button stays disabled until a row is selected.
		_closeBtn = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowAnimMc.decideBtnSetMc.decideBtn"), _cbCloseButton );//ボタンを今のレイヤーの直上に置く
		TextControl.setIdText( _closeBtn.movie.getChildByTree("textMc.textDt"), 9, false, true );
		_closeBtn.enable( false );
		
		// -1 means no selection, which makes m_result return null.
		_resultIndex = -1;

		_isoMc.startIn( null, false );
	}

	public void release()
	{
		// Each member is checked for null and then cleared, so a second call does nothing further.
		if( _scrollList != null ) _scrollList.release();
		_scrollList = null;

		if( _closeBtn != null ) ButtonManager.getInstance().delButton( _closeBtn, true );
		_closeBtn = null;

		if( _isoMc != null )  _isoMc.release();
		_isoMc = null;

		if( _baseMc != null && _baseMc.parent != null )
		{
			_baseMc.parent.removeChild( _baseMc );
		}

		_baseMc = null;
	}
	//!更新
	public void control()
	{
		if( _scrollList != null ) _scrollList.control();
	}

	public AreaMapRecoveryInfo m_result
	{
		get
		{
			// For example, with two user recovery points, choosing the second one gives index 2,
			// because index 0 is the leading -1 entry.
			return ( _resultIndex != -1 ) ? (_aItem[ _resultIndex ] as AreaMapRecoveryInfo ) : null;
		}
	}

	public bool m_bEnd
	{
		get
		{
			return _isoMc.m_bEnd;
		}
	}

	private void _checkSelectedButton()
	{
		if( _targetItem != null )
		{
			// Plays the button set's "in" only from "stop", so repeated selections do not restart
			// the animation.
			if( (_baseMc.getChildByTree("windowAnimMc.decideBtnSetMc") as MovieClip).currentLabel == "stop" )
			{
				ZnUtils.playLabel( _baseMc.getChildByTree("windowAnimMc.decideBtnSetMc"), "in" );
			}

			_closeBtn.enable( true );
		}
		else
		{
			ZnUtils.StopLabel( _baseMc.getChildByTree("windowAnimMc.decideBtnSetMc"), "stop" );

			_closeBtn.enable( false );
		}
	}

	private void _cbListItemTouch( ScrollViewItemBase item )
	{
		AreaRecoveryPointScrollItem rItem = item as AreaRecoveryPointScrollItem;

		//クリック音バグ修正のため、
		rItem.touchEnd();

		// The previous row's highlight is always turned off first. It is turned back on below only
		// for the new target.
		if( _targetItem != null )
		{
			_targetItem.targetColor(false);
		}

		// Rows are compared by place id. Touching a row with the selected place id clears the
		// selection, and any other row becomes the target.
		if( _targetItem == null || ( _targetItem != null && _targetItem.m_info.m_placeId != rItem.m_info.m_placeId ) )
		{
			_targetItem = rItem;
		}
		else
		{
			_targetItem = null;
		}

		_resultIndex = -1;
		_checkSelectedButton();

		if( _targetItem == null )
		{
			return;
		}

		_targetItem.targetColor(true);

		// The first entry in _aItem with a matching place id wins. If two entries share an id, the
		// earlier one becomes the result.
		for( int i=0; i<_aItem.Count; i++ )
		{
			AreaMapRecoveryInfo info = (_aItem[i] as AreaMapRecoveryInfo);

			if( info.m_placeId == _targetItem.m_info.m_placeId )
			{
				_resultIndex = i;
				break;
			}
		}
	}

	private void _cbCloseButton( ButtonBase btn, AsPoint pos )
	{
		// The press is ignored unless a row is selected and the button set has reached its "end"
		// label.
		if( _resultIndex == -1 || _closeBtnMc.currentLabel != "end" ) return;

		_scrollList.setEnable(false);
		_closeBtn.enable(false);
		_isoMc.startOut( null, false );
	}
}
