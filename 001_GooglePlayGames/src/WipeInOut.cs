/*
 * Draws a screen-wipe transition: an image sprite surrounded by four black strips, all under a
 * rectangular mask, shrinks onto a point to cover the screen or grows from it to reveal the
 * screen. WipeOut and WipeIn build the display nodes once, attach them to the given layer and set
 * the phase. The owner must then call Control every frame. Control steps a phase state machine,
 * resizes the strips around the sprite and fires the stored callback when the effect ends. After a
 * finished wipe-out the nodes stay attached and IsWipeShow reports true until the next WipeIn.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.swf;

public class WipeInOut
{
	/// <summary>
	/// Phase values for _phase. A wipe-out runs OUT, OUT_WAIT, SHOW, and a wipe-in runs IN_WAIT,
	/// IN, NONE.
	/// </summary>
	public const int WIPE_NONE			= 0;
	public const int WIPE_OUT			= 1;
	public const int WIPE_OUT_WAIT		= 2;
	public const int WIPE_SHOW			= 3;
	public const int WIPE_IN_WAIT		= 4;
	public const int WIPE_IN			= 5;
	/// <summary>
	/// Pixels each strip reaches past the screen edge and under the sprite edge, and the margin the
	/// mask covers around the screen.
	/// </summary>
	private const int _PAD				= 4;

	private int _phase				= WIPE_NONE;
	private Sprite _layer;
	private	int _frameCount			= 0;			// アニメーションフレーム.
	private	int _frameCountMax		= 0;
	private	int _waitCount			= 0;
	private	bool _bWipeExec			= false;

	private	MovieClip	_mcRoot		= null;
	private	MovieClip	_mcWipe		= null;
	private	Bitmap[]	_bmpWipes	= null;
	private	Sprite		_sprMask	= null;
	private	bool		bCreatedResource = false;


	private ZnCallback.DefaultCallback _cbWipeIn = null;
	private ZnCallback.DefaultCallback _cbWipeOut = null;
	private float _wipeScale = 0f;
	/// <summary>
	/// Frames Control waits before a wipe-in starts, and after a wipe-out ends before its callback
	/// fires.
	/// </summary>
	private static readonly int _WAIT = ASutil.Calc15FrameRateTo(1);

	public WipeInOut( Sprite layer ) {
		_layer = layer;
		_phase = WIPE_NONE;
	}

	/// <summary>
	/// After release, _layer is null, so WipeIn and WipeOut only store their callback and return.
	/// </summary>
	public void release()
	{
		if (_mcRoot != null  &&  _mcRoot.parent != null)
		{
			_mcRoot.parent.removeChild( _mcRoot );
		}
		_mcRoot = null;
		_mcWipe = null;

		if (_sprMask != null  &&  _sprMask.parent != null)
		{
			_sprMask.parent.removeChild( _sprMask );
		}
		_sprMask = null;

		_bmpWipes = null;

		_layer = null;
	}

	//----------------------------------------------
	/**
	* ワイプイン演出開始.
	*/
	//----------------------------------------------
	public void WipeIn(
		int frame,
		ZnCallback.DefaultCallback cbWipeIn = null )
	{
		_cbWipeIn = cbWipeIn;
		if ( _layer == null ) { return; }
		_CreateResource();
		_layer.addChild(_mcRoot);
		_layer.addChild(_sprMask);
		_mcRoot.setMask( _sprMask );

		_frameCount		= 0;							// 現在フレーム.
		_frameCountMax	= frame;						// 最大フレーム.

		_bWipeExec		= true;							// ワイプ演出実行中.
		_phase			= WIPE_IN_WAIT;
		_waitCount		= _WAIT;

		// At scale 0 the top and bottom strips meet at y 288 and the left and right strips at x
		// 512, leaving no opening.
		_mcWipe.x			= 512.0f;
		_mcWipe.y			= 288.0f;
		_mcWipe.scaleX		= 0.0f;
		_mcWipe.scaleY		= 0.0f;
		_bmpWipes[0].height	= _mcWipe.y + _PAD;				// 上側.
		_bmpWipes[1].width	= _mcWipe.x + _PAD;				// 左側.
		_bmpWipes[2].height	= _mcWipe.y + _PAD;				// 下側.
		_bmpWipes[3].width	= _mcWipe.x + _PAD;				// 右側.
		_bmpWipes[0].y = -_PAD;
		_bmpWipes[1].x = -_PAD;
		_bmpWipes[2].y = _mcWipe.y;
		_bmpWipes[3].x = _mcWipe.x;

		// 1フレーム.
		if ( frame == 0 ) {
			_phase			= WIPE_IN;
			_waitCount		= 0;
			this.Control();
		}
	}

	//----------------------------------------------
	/**
	* ワイプアウト演出開始.
	*/
	//----------------------------------------------
	public void WipeOut(
		int frame,
		AsPoint pos,
		ZnCallback.DefaultCallback cbWipeOut = null)
	{
		_cbWipeOut = cbWipeOut;
		if ( _layer == null ) { return; }
		_CreateResource();
		_layer.addChild(_mcRoot);
		_layer.addChild(_sprMask);
		_mcRoot.setMask(_sprMask);

		_frameCount		= 0;							// 現在フレーム.
		_frameCountMax	= frame;						// 最大フレーム.

		_bWipeExec		= true;							// ワイプ演出実行中.
		_phase			= WIPE_OUT;
		_waitCount		= _WAIT;

		_mcRoot.visible = false;
		_mcWipe.x		= pos.x;
		_mcWipe.y		= pos.y;

		// 1フレーム.
		if ( frame == 0 ) {
			_waitCount		= 0;
			this.Control();
		}
	}

	//----------------------------------------------
	/**
	* ワイプ演出されてるか.
	*/
	//----------------------------------------------
	public bool IsWipeShow()
	{
		return ( _phase == WIPE_SHOW );
	}

	//----------------------------------------------
	/**
	* 演出が停止しているか.
	*/
	//----------------------------------------------
	public bool IsStop()
	{
		return !_bWipeExec;
	}

	/// <summary>
	/// Advances one step per call. Frame and wait counters move by ASutil.GetProgressFrame(), so a
	/// wait may end below zero, which the &gt; 0 tests accept.
	/// </summary>
	public void Control()
	{
		float scaleXY = 0.0f;
		float posX = 0.0f;
		float posY = 0.0f;

		switch ( _phase ) {
		// ワイプ演出なし.
		case WIPE_NONE:
			break;
		// ワイプアウト.
		case WIPE_OUT:
			if (_frameCount <= _frameCountMax) {
				// ワイプ座標.
				scaleXY				= Interpolate.GetF(0, _frameCountMax, _wipeScale, 0f, -_wipeScale / 4f, _frameCount);
				_mcWipe.scaleX		= scaleXY;
				_mcWipe.scaleY		= scaleXY;
				// Width and height are read after the scale is set, so posX and posY are the
				// sprite's scaled half-size. Example: a wipe at (512, 288) with scaled size 200 ×
				// 100 gives a top strip 242 high from y -4 and a left strip 416 wide from x -4.
				// The bottom strip starts at y 338 and the right strip at x 612.
				posX				= _mcWipe.width / 2f;
				posY				= _mcWipe.height / 2f;
				_bmpWipes[0].height	= _mcWipe.y - posY + _PAD;				// 上側.
				_bmpWipes[1].width	= _mcWipe.x - posX + _PAD;				// 左側.
				_bmpWipes[2].height	= Config.SCREEN_HEIGHT - _mcWipe.y - posY + _PAD;	// 下側.
				_bmpWipes[3].width	= Config.SCREEN_WIDTH - _mcWipe.x - posX + _PAD;	// 右側.
				_bmpWipes[0].y		= -_PAD;
				_bmpWipes[1].x		= -_PAD;
				_bmpWipes[2].y		= _mcWipe.y + posY;
				_bmpWipes[3].x		= _mcWipe.x + posX;

				_frameCount	+= ASutil.GetProgressFrame();
				_mcRoot.visible	= true;
			} else {
				_phase			= WIPE_OUT_WAIT;
				// When no wait remains, recurse once so the wipe-out completes in this call
				// instead of the next.
				if (_waitCount == 0) {
					this.Control();
				}
			}
			break;

		// ワイプアウト待ち.
		case WIPE_OUT_WAIT:
			if (_waitCount > 0) {
				_waitCount	-= ASutil.GetProgressFrame();
			} else {
				_phase			= WIPE_SHOW;
				_bWipeExec		= false;
				if ( _cbWipeOut != null ) {
					_cbWipeOut();
				}
				_cbWipeOut = null;
			}
			break;

		case WIPE_SHOW:
			break;

		case WIPE_IN_WAIT:
			if (_waitCount > 0) {
				_waitCount	-= ASutil.GetProgressFrame();
			} else {
				_phase		= WIPE_IN;
			}
			break;

		case WIPE_IN:
			if (_frameCount <= _frameCountMax) {
				// ワイプ座標.
				scaleXY				= Interpolate.GetF(0, _frameCountMax, 0f, _wipeScale, 0f, _frameCount);
				_mcWipe.scaleX		= scaleXY;
				_mcWipe.scaleY		= scaleXY;
				posX				= _mcWipe.width / 2f;
				posY				= _mcWipe.height / 2f;
				_bmpWipes[0].height	= _mcWipe.y - posY + _PAD;				// 上側.
				_bmpWipes[1].width	= _mcWipe.x - posX + _PAD;				// 左側.
				_bmpWipes[2].height	= Config.SCREEN_HEIGHT - _mcWipe.y - posY + _PAD;	// 下側.
				_bmpWipes[3].width	= Config.SCREEN_WIDTH - _mcWipe.x - posX + _PAD;	// 右側.
				_bmpWipes[0].y		= -_PAD;
				_bmpWipes[1].x		= -_PAD;
				_bmpWipes[2].y		= _mcWipe.y + posY;
				_bmpWipes[3].x		= _mcWipe.x + posX;
				_frameCount	+= ASutil.GetProgressFrame();
			} else {
				// The root and mask are detached and the mask link cleared before the callback
				// runs, so the callback sees the layer without the wipe nodes.
				if (_mcRoot.parent != null) {
					_mcRoot.parent.removeChild( _mcRoot );
				}
				_mcRoot.setMask(null);
				if (_sprMask.parent != null) {
					_sprMask.parent.removeChild( _sprMask );
				}
				_phase		= WIPE_NONE;
				_bWipeExec	= false;
				if ( _cbWipeIn != null ) {
					_cbWipeIn();
				}
				_cbWipeIn = null;
			}
			break;
		}
	}

	/// <summary>
	/// Builds the nodes once. Later calls reuse them because the flag is never reset.
	/// </summary>
	private void _CreateResource()
	{
		if ( bCreatedResource ) {
			return;
		}

		_mcRoot = new MovieClip();
		_mcWipe = new MovieClip();
		_mcWipe.x = 512.0f;
		_mcWipe.y = 288.0f;

		// マスク画像を読み込む.
		BitmapArk arkRoll		= ResourceManager.getInstance().createBitmap( "wipe/wipeSlime.png" );
		ResourceManager.getInstance().skipProcessUnload( "wipe/wipeSlime.png", true );
		TextureManager.MaterialReference	refMat	= TextureManager.instance.createDynamicMaterialReference( TextureManager.baseBitmapShader, this );
		Material							matRoll	= refMat.material;
		matRoll.mainTexture	= arkRoll.getTexture();

		Sprite sprWipe = new Sprite();
		sprWipe.graphics.drawRectUV(
			matRoll,
			new Rect(0.0f, 0.0f, 1.0f, 1.0f),
			new Rect(0.0f, 0.0f, arkRoll.getTexture().width, arkRoll.getTexture().height)
		);
		// Offsetting by half its size centres the sprite on _mcWipe's origin, so scaling _mcWipe
		// keeps it centred on the wipe point.
		sprWipe.x -= sprWipe.width / 2.0f;
		sprWipe.y -= sprWipe.height / 2.0f;
		float calcX = Config.SCREEN_WIDTH / sprWipe.width;
		float calcY = Config.SCREEN_HEIGHT / sprWipe.height;
		// Twice the larger screen-to-sprite ratio. Example: a 250 × 250 sprite on a 1000 × 500
		// screen gives ratios 4 and 2, so _wipeScale is 8.
		_wipeScale = calcX > calcY ? calcX : calcY;
		_wipeScale *= 2.0f;

		_mcWipe.addChild( sprWipe );
		_mcRoot.addChild( _mcWipe );

		// An 8 × 8 all-black texture that each strip stretches to its own size.
		Texture2D	texBlack = new Texture2D( 8, 8, TextureFormat.RGB565, false );
		Color		colBlack = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		for ( int x = 0; x < texBlack.width; x++ ) {
			for ( int y = 0; y < texBlack.height; y++ ) {
				texBlack.SetPixel( x, y, colBlack );
			}
		}
		texBlack.Apply();

		TextureManager.MaterialReference	refMat2	= TextureManager.instance.createDynamicMaterialReference( TextureManager.baseBitmapShader, this );
		Material							matBlack	= refMat2.material;
		matBlack.mainTexture	= texBlack;					// 作ったテクスチャを割り当てます.

		_bmpWipes = new Bitmap[4];
		for ( int i = 0; i < _bmpWipes.Length; i++ ) {
			_bmpWipes[i] = new Bitmap();
			_bmpWipes[i].graphics.drawRectUV(
				matBlack,
				new Rect( 0.0f, 0.0f, 1.0f, 1.0f ),
				new Rect( 0.0f, 0.0f, texBlack.width, texBlack.height )
			);
			_bmpWipes[i].width  = Config.SCREEN_WIDTH;
			_bmpWipes[i].height = Config.SCREEN_HEIGHT;
			_mcRoot.addChild( _bmpWipes[i] );
		}

		// 画面の外側も黒くする
		Texture2D	texWhite = new Texture2D( Config.SCREEN_WIDTH+_PAD*2, Config.SCREEN_HEIGHT+_PAD*2, TextureFormat.Alpha8, false );	// 内容的には Alphaのみ.
		Color		colClear = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
		for ( int x = 0; x < texWhite.width; x++ ) {
			for ( int y = 0; y < texWhite.height; y++ ) {
				// The outermost ring of pixels is transparent and the rest opaque. The texture is
				// the screen size plus _PAD on each side, which is why the mask sits at -_PAD.
				if ( x == 0  ||  y == 0  ||  x == texWhite.width-1  ||  y == texWhite.height-1 ) {
					texWhite.SetPixel( x, y, colClear );
				} else {
					texWhite.SetPixel( x, y, colBlack );
				}
			}
		}
		texWhite.Apply();

		TextureManager.MaterialReference	refMat3	= TextureManager.instance.createDynamicMaterialReference( TextureManager.baseBitmapShader, this );
		Material							matWhite	= refMat3.material;
		matWhite.mainTexture	= texWhite;				// 作ったテクスチャを割り当てます.

		_sprMask = new Sprite();
		_sprMask.graphics.drawRectUV(
			matWhite,
			new Rect( 0.0f, 0.0f, 1.0f, 1.0f ),
			new Rect( 0.0f, 0.0f, texWhite.width, texWhite.height )
		);
		_sprMask.x = -_PAD;
		_sprMask.y = -_PAD;

		bCreatedResource = true;
	}
}
