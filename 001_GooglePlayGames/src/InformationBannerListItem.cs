/*
 * One carousel page: a MovieClip holding a PNG loaded from filename, sized by the caller's width,
 * with an optional link URL that InformationWindow opens. A touch counts as a hit only while the
 * sprite is attached and the URL is non-empty.
 */
using pumpkin.display;

public class InformationBannerListItem : BannerViewItemBase
{
	private string _url;
	private PngImageLoader _banner;

	public InformationBannerListItem ( string filename, string url, int size ) : base( new MovieClip(), size ){
		this._banner = new PngImageLoader( filename, null );
		_mc.addChild( this._banner );
		this._url = url;
	}

	public string m_url{
		get{ return _url; }
	}

	public override void release() {
		base.release();
		if( this._banner != null ) {
			this._banner.release();
			this._banner = null;
		}
	}
	
	protected override bool _touch() {
		return false;
	}
	
	protected override bool _checkTouch( AsPoint pos ) {
		if(m_sprite == null || m_sprite.parent == null ) {
			return false;
		}
        if( ( (m_url == null) || (m_url.Length == 0) ) ) {
				return false;
        }
		return base._checkTouch( pos );
	}
}
