/*
 * One row in the information list. The row's size variant is the entry's iconType cast to
 * BANNER_TYPE. BANNER_Helper turns that into a frame label on listBordMc and, through
 * createTypeHeightDic, into the pixel height InformationList passes in for scrolling. setup must
 * store the InformationData before _afterLoad runs, because _setupDisplay reads it to fill the
 * category tag, title, date and, for non-zero types, a banner image.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

public class InformationListItem : ScrollViewItemBase
{
	public enum BANNER_TYPE {
		
		NOTHING = 0,
		SIZE_1,
		SIZE_2,
	}

	public static class BANNER_Helper{

		public static Dictionary<InformationListItem.BANNER_TYPE,float> createTypeHeightDic( MovieClip itemMc ) {
			Dictionary<InformationListItem.BANNER_TYPE,float> ret = new Dictionary<InformationListItem.BANNER_TYPE,float>();
			foreach( InformationListItem.BANNER_TYPE type in _createBannerTypeList() ) {
				// Measures each variant by stopping the one clip on that variant's label and
				// reading the whole clip's height, so a single instance yields all three heights.
				ZnUtils.StopLabel( itemMc.getChildByName( "listBordMc" ), InformationListItem.BANNER_Helper.getLabel( type ) );
				// Dictionary.Add throws on a repeated key; the type list holds each type once.
				ret.Add( type, itemMc.height );
			}
			return ret;
		}
		static List<InformationListItem.BANNER_TYPE> _createBannerTypeList() {
			return new List<InformationListItem.BANNER_TYPE>(){ InformationListItem.BANNER_TYPE.NOTHING, InformationListItem.BANNER_TYPE.SIZE_1, InformationListItem.BANNER_TYPE.SIZE_2 };
		}
		
		public static string getLabel( InformationListItem.BANNER_TYPE e ) {
			switch( e ) {
			case InformationListItem.BANNER_TYPE.NOTHING:
				// Labels are offset by one from the enum names: NOTHING maps to "size1" and SIZE_2
				// to "size3".
				return "size1";
			case InformationListItem.BANNER_TYPE.SIZE_1:
				return "size2";
			case InformationListItem.BANNER_TYPE.SIZE_2:
				return "size3";
			}
			// Any other value falls back to the NOTHING layout.
			return "size1";
		}
	}

	private MovieClip _itemMc;
	private float _itemHeight;
	private InformationListItem.BANNER_TYPE _bannerType;
	PngImageLoader _loader;

	private InformationData _information;

	public InformationListItem ( float itemHeight, int bannerType )
	{
		this._itemHeight = itemHeight;
		this._bannerType = (InformationListItem.BANNER_TYPE)bannerType;
		base.construct(new MovieClip());
	}

	public InformationData m_information {
		get {
			return this._information;
		}
	}

	public void setup( InformationData information ) {
		this._information = information;
	}

	/// <summary>
	/// Multiplier that turns the epoch values in m_startAt into the milliseconds AsDate takes.
	/// </summary>
	private static double MILLISECOND = 1000.0;

	private void _setupDisplay(){
		this._itemMc = ResourceManager.getInstance().createResource( "ListBordBtn", AScomp.toString(InformationWindow.getRegistFileNameArray()[0]) );
		this._mc.addChild( this._itemMc );
		ZnUtils.StopLabel( _itemMc.getChildByName( "listBordMc" ), InformationListItem.BANNER_Helper.getLabel( _bannerType ) );
		// The category tag's base clip uses the same size label as the row.
		ZnUtils.StopLabel( _itemMc.getChildByTree( "listBordMc.CategoryTagMc.base" ), InformationListItem.BANNER_Helper.getLabel( _bannerType ) );
		ZnUtils.StopLabel( _itemMc.getChildByTree( "listBordMc.CategoryTagMc" ), _getLabelFromCategory( _information.m_category ) );
        TextControl.setText( _itemMc.getChildByTree( "listBordMc.CategoryTagMc.TextMc.textDt" ), _information.m_category );
        TextControl.setText( _itemMc.getChildByTree( "listBordMc.ContentTextMc.textDt" ), _information.m_title );
		TextControl.setText( _itemMc.getChildByTree( "listBordMc.DateTextMc.textDt" ), this._getDateString( AScomp.toFloat( _information.m_startAt ) ) );
		// Type NOTHING has no banner image; other types load m_bannerUrl into the imageNull
		// placeholder.
		if ((int)_bannerType != 0) {
			DisplayObjectContainer loadMc = _itemMc.getChildByTree( "listBordMc.imageNull" ) as DisplayObjectContainer;
			this._loader = new PngImageLoader( _information.m_bannerUrl, null );
			loadMc.addChild( this._loader );
		}
	}
	/// <summary>
	/// Releases the loader before detaching the row clip, then runs the base release.
	/// </summary>
	public override void release() {
		if( this._loader != null ) {
			this._loader.release();
			this._loader = null;
		}
		if( (_itemMc != null) && (_itemMc.parent != null) ) {
			_itemMc.parent.removeChild( _itemMc );
		}
		_itemMc = null;
		base.release();
	}

	public override void control() {
		base.control();
	}

	protected override void _afterLoad() {
		this._setupDisplay();
	}

	protected override float _getScrollSize() {
		return _itemHeight;
	}

	public void touchEnd(){
		// Exposes the protected _touchEnd so InformationWindow can finish the touch before it
		// opens the web view.
		_touchEnd(this);
	}

	/// <summary>
	/// Unknown categories, including messages 1891 and 1892, get the "News" tag frame.
	/// </summary>
	string _getLabelFromCategory( string category ) {
		MessageManager mgr = MessageManager.getInstance();
		if( mgr.getMessage(1893) == category ) {
			return "Update";
		}else if( mgr.getMessage(1894) == category ) {
			return "CEvent";
		}else if( mgr.getMessage(1895) == category ) {
			return "Maintenance";
		}else if( mgr.getMessage(1896) == category ) {
			return "Obstacle";
		}
		return "News";
	}

	string _getDateString( float epochTime ) {
		AsDate date = new AsDate( AScomp.toDouble( epochTime ) * MILLISECOND );
		// month is zero-based, hence the +1: 5 March prints as year/3/5.
		return Printf.printf( "%d/%d/%d", date.fullYear, date.month + 1, date.date );
	}

	protected override bool _touch() {
		AsPoint pos = InputManager.getInstance().getPoint();
		if( AScomp.hitTestPoint( this._mc, pos.x, pos.y ) ) {
			return true;
		}
		return true;
	}
	protected override bool _longTouch() {
		return false;
	}
	protected override bool _touchDown() {
		return false;
	}
}
