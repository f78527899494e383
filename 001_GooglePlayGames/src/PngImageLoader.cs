/*
 * Shows a PNG loaded through ResourceManager, with an access mark clip as a placeholder until the
 * bitmap arrives. A local resource that is already loaded is displayed from the constructor at
 * once. Anything else is requested, and on success _cbLoaded builds the bitmap, applies the stored
 * icon size and centering, removes the placeholder and calls the caller's callback. A failed load
 * shows the placeholder and retries after _RETRY_FRAME delayed ticks. release() clears the
 * caller's callback and ends a pending retry.
 */
using System;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

/*
 * Loads PNG image.
 */
public class PngImageLoader : Sprite
{
	public delegate void CallbackFunc(PngImageLoader loader);

	/// <summary>
	/// True by default; _cbLoaded and setIconSize center the bitmap while it is set.
	/// </summary>
	public bool _bCentering;			// センタリングするかどうか.

	protected int _iconSize;	// アイコンの大きさ.
	protected string _filePath;
	protected MovieClip _accessMc;
	protected CallbackFunc _cbFuncLoaded = null;
	protected bool _bLoadRequest = false;
	protected bool _bRelease = false;		// 解放リクエスト中.
	protected int _retryFrame;
	protected static int _RETRY_FRAME		= 600;		// 600フレーム. リトライ.

	public Bitmap m_bmp { get; protected set; }
	public string m_filePath { get { return _filePath; } } // リソースパス取得.

	//--------------------------------
	/** コンストラクタ.
	 *_cbFuncLoaded : 画像の読み込みが終わったときに呼ばれるコールバック.
	 */
	public PngImageLoader( string imagePath, CallbackFunc cbFuncLoaded = null )
	{
		_filePath = imagePath;
		_cbFuncLoaded = cbFuncLoaded;
		_bCentering = true;
		_bRelease = false;
		_iconSize = 0;

		// On this path the callback runs inside the constructor, before the caller holds the new
		// instance.
		if ( _isImageLoaded() ){
			// 既に読み込まれている場合は、参照カウンターだけ上げて、画像の表示だけして返します.
			ResourceManager.getInstance().addLoadRefCount( _filePath );
			_cbLoaded( null );
			return;
		}

		// 画像を読み込みます.
		_loadImage();

		// 「みるぽ」表示.
		_dispLoading();
	}

	// 「みるぽ」表示.
	private void _dispLoading()
	{
		// 「みるぽ」表示.
		if ( _accessMc == null ){
			// Created once and reused on later errors; it is added only when it has no parent yet.
			_accessMc = ResourceManager.getInstance().createResource( "accessMarkMc", "UserInterface/access.swf" ) ;
		}
		if ( _accessMc != null && _accessMc.parent == null ){
			this.addChild( _accessMc );
		}
	}

	// 画像の読み込み.
	private void _loadImage()
	{
		if ( _bRelease ){
			return;
		}

		ResourceManager.getInstance().load( _filePath, _cbLoaded, _cbError, true );
		// Tells release() that the path must be unloaded.
		_bLoadRequest = true;
	}

	//--------------------------------
	/** 解放処理.
	 */
	public void release()
	{
		if ( !_bRelease ){
			_bRelease = true;
			// Dropping the callback keeps a load that completes later from notifying the caller.
			_cbFuncLoaded = null;

			if ( m_bmp != null ){
				// AssetBundleから読み込まれていた場合はまだdestroyされていないからここでやる.
				if ( m_bmp.parent != null ){
					m_bmp.parent.removeChild( m_bmp );
				}
				m_bmp = null;
			}

			if ( parent != null ){
				parent.removeChild( this );
			}
			if ( _bLoadRequest ){
				ResourceManager.getInstance().unload( _filePath );
			}
		}
	}

	// 読み込み完了.
	protected virtual void _cbLoaded( ResourceManager.IResourceLoader swfloader )
	{
		m_bmp = ResourceManager.getInstance().createBitmap( _filePath );
		// If no bitmap can be made, the placeholder stays and the caller's callback is not called.
		if ( m_bmp == null ){
			return;
		}

		if ( _iconSize > 0 ){
			// 読み込んだ画像の最大辺がアイコンサイズより大きい場合は、表示するアイコンサイズに合わせます.
			// ※JPEGの倍数がずれる謎の不具合あり.
			setIconSize( _iconSize );
		}

		if ( _bCentering ){
			setIconCenter();
		}

		addChild( m_bmp );

		// 「みるぽ」削除.
		if ( _accessMc != null ){
			removeChild( _accessMc );
		}

		if ( _cbFuncLoaded != null ){
			_cbFuncLoaded( this );
		}
	}

	// 読み込みエラー.
	protected virtual void _cbError( ResourceManager.IResourceLoader swfloader )
	{
		// 「みるぽ」表示.
		_dispLoading();

		// リトライ.
		_retryFrame = _RETRY_FRAME;
		// The delegate runs on each delayed tick and is removed when it returns true. It counts
		// down to 0 and then requests the load again, and it is dropped early once release() has
		// been called.
		ASutil.GetMainDriver().AddDelayExec( delegate() {
			_retryFrame --;
			if ( _retryFrame == 0 ){
				// 画像を読み込みます.
				_loadImage();
				return true;	// 削除.
			}
			return _bRelease;		// 解放リクエスト中は削除.
		});
	}

	// 画像のデータタイプがhttpかどうか.
	protected bool _isHttpImage()
	{
		// Only paths containing the http scheme text count; such paths are never treated as
		// already loaded.
		return _filePath.Contains("http://");
	}

	// ローカルリソースからすぐに表示できるレベルかどうか.
	protected bool _isImageLoaded()
	{
		if ( _isHttpImage() ){
			return false;
		}
		return ResourceManager.getInstance().isLoaded( _filePath );
	}

	// 座標をセンタリングにします.
	public void setIconCenter()
	{
		_bCentering = true;
		if ( m_bmp == null ){
			return;
		}

		Bitmap bmp = m_bmp;
		// Offsets by half the unscaled bitmap size so its centre sits on this sprite's origin: 200
		// × 100 gives x −100, y −50.
		bmp.x = bmp.width * -0.5f;
		bmp.y = bmp.height * -0.5f;
	}

	// アイコンの大きさを決めます. size=長辺の長さ.
	public void setIconSize( int size )
	{
		_iconSize = size;
		if ( m_bmp == null ){
			return;
		}

		Bitmap bmp = m_bmp;
		int wh = UnityEngine.Mathf.Max( bmp.width, bmp.height ).toInt();
		// Only shrinks: when the longer side already fits, the scale is left unchanged.
		if ( wh > size ){
			// テクスチャはPOT化されるため、画像のたのフレームとアスパクト比を合わせるために縮小補正をいれる.
			// ※スクリーンショットをそのままテクスチャ化してサイズがガタガタになるため、近似値を倍率に使用する.
			float potScaleX = 1;
			if ( bmp.width != wh ){
				potScaleX = (float) bmp.width / wh;
			}
			// Each axis works out to size / longest side, which keeps the aspect ratio, and the
			// scale is set on this sprite rather than the bitmap. Example: 200 × 100 with size 50
			// gives scaleX = 50/200 × 1 = 0.25 and scaleY = 50/100 × 0.5 = 0.25.
			scaleX = (float) _iconSize /bmp.width * potScaleX;
			potScaleX = 1;
			if ( bmp.height != wh ){
				potScaleX = (float) bmp.height / wh;
			}
			scaleY = (float) _iconSize /bmp.height * potScaleX;
		}

		if ( _bCentering ){
			setIconCenter();
		}
	}
}
