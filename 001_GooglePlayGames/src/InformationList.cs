/*
 * Vertical scroll list of InformationData rows. setItem appends one page at a time, skipping ids
 * it has already seen and entries outside their start/end window. Each row's height comes from a
 * table measured once from the row resource. isRequest tells InformationWindow when the scrollbar
 * has reached the bottom, so the next page can be fetched.
 */
using pumpkin.display;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;

public class InformationList : ScrollViewBase
{
	/// <summary>
	/// Ids already passed to setItem. An id is recorded before the time check, so an entry skipped
	/// as not yet started is not added by a later setItem either.
	/// </summary>
	System.Collections.Generic.List<int> aDispedInfoId = new System.Collections.Generic.List<int>();
	System.Collections.Generic.Dictionary<InformationListItem.BANNER_TYPE,float> _aBannerHeightDic;

	public InformationList (DisplayObject baseMc, CallbackFunc cbTouch)
		: base( baseMc.getChildByName("listMc") as MovieClip, cbTouch, null, null, 0 )
	{
		
	}

	public bool isRequest(){
		// True when the list is empty or when the bar's bottom reaches the guide's bottom. For
		// example, a guide at y 100 with height 400 and a bar at y 420 with height 80 give
		// 420+80-100 = 400, which is ≥ 400.
		if( ( _aItem.Count == 0 ) || ( (AScomp.toInt(_baseMc.getChildByName("scrollBarMc").y) + AScomp.toInt(_baseMc.getChildByName("scrollBarMc").height) - AScomp.toInt(_baseMc.getChildByName("scrollBarGuideMc").y)) >= AScomp.toInt(_baseMc.getChildByName("scrollBarGuideMc").height) )) { 
			return true;
		}
		return false;
	}

	public override void release() {
		this._cbTouch = null;
		base.release();
	}
	
	public override void control() {
		base.control();
	}

	public void setItem( ArrayList aInformation ) {
		int now = ProfileSystem.getInstance().getNowEpochTime();
		foreach( InformationData info in aInformation ) {
			if( this.aDispedInfoId.Contains( info.m_id ) ) {
				continue;
			}else {
				this.aDispedInfoId.Add( info.m_id );
			}
			if( (now < info.m_startAt) || ((-1 != info.m_endAt) && (info.m_endAt <= now))) {
				continue;
			}
			if(this._aBannerHeightDic == null){
				this._aBannerHeightDic = InformationListItem.BANNER_Helper.createTypeHeightDic( ResourceManager.getInstance().createResource("ListBordBtn", AScomp.toString(InformationWindow.getRegistFileNameArray()[0])) );
			}
			InformationListItem item = new InformationListItem( this._getHeight(info.m_iconType), info.m_iconType );
			item.setup( info );
			item.enable( true );
			_addItem( item );
		}
		_calcTouchScroll.touchStart( 0 );
		_calcTouchScroll.touchEnd( 0 );
		_bDown = false;
		InputManager.getInstance().m_onlyUseMode = null;
	}

	public void clearItem() {
		_calcTouchScroll.m_scrollPos = 0;
		foreach( InformationListItem item in _aItem ) {
			if( item.m_sprite.parent != null ) {
				item.m_sprite.parent.removeChild(item.m_sprite);
			}
			item.release();
		}
		_aItem = new System.Collections.ArrayList();
	}

	private float _getHeight( int bannerId ){
		// Only iconType 0, 1 and 2 have entries; any other value makes the Dictionary indexer
		// throw KeyNotFoundException.
		return this._aBannerHeightDic[ (InformationListItem.BANNER_TYPE)bannerId ];
	}
}
