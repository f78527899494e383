/*
 * Wraps one MovieClip as a child of this clip and animates it frame by frame: setClip attaches the
 * clip and resets all effect state, then fadeIn/fadeOut, colorFade and move each record a start
 * value, a difference and a frame count, and control() advances each active effect once per call.
 * Progress grows by ASutil.GetProgressFrame() per call and is divided by the frame count, clamped
 * to 1, so a count of 0 finishes at once. Alpha, visibility, scale and colour are set on the
 * wrapped clip, while position is set on this wrapper. Most public methods do nothing until
 * setClip has supplied a clip.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

/**
 * イベント用クリップ.
 * 各演出で使う演出MC.
 */
public class MCEventClip : MovieClip {
	
	public MCEventClip() {
		this._mode   = MODE_NONE;
		this._mcObj  = null;
		this._dispflag = DISP_NONE;
	}

	// ===========================================================================
	// 定義.
	// ===========================================================================
	public const int MODE_NONE     = 0;		// 物理的なゲーム流れのない状態。
	public const int MODE_SHOW     = 1;		// 表示状態
	                               
	public const int DISP_NONE     = 0;		// 見えない。
	public const int DISP_SHOW     = 1;		// 見える。
	                               
	public const int FADE_NONE     = 0;		// フェード演出なし。
	public const int FADE_IN       = 1;		// フェードイン状態。
	public const int FADE_OUT      = 2;		// フェードアウト演出中
	                               
	public const int MOVE_NONE     = 0;		// 移動演出なし。
	public const int MOVE_NORMAL   = 1;		// 移動演出中。
	public const int MOVE_EASE_IN  = 2;		// イーズイン
	public const int MOVE_EASE_OUT = 3;		// イーズアウト
	public const int MOVE_EASE_INOUT = 4;	// イーズインアウト
	                               
	public const int COLOR_NONE    = 0;		// カラー演出なし。
	public const int COLOR_PROCESS = 1;		// カラー演出中。

	public const int COLOR_ARRAY_R = 0;		// 赤。
	public const int COLOR_ARRAY_G = 1;		// 緑。
	public const int COLOR_ARRAY_B = 2;		// 青。
	public const int COLOR_ARRAY_A = 3;		// 透明度。
	public const int COLOR_ARRAY_MAX = 4;	// 値の数。

	public const int PLAY_GOSTOP   = 0;		// ラベルアニメを停止する。
	public const int PLAY_GOPLAY   = 1;		// ラベルアニメを再生する。

	
	
	// ===========================================================================
	// 変数.
	// ===========================================================================
	protected int      _mode;
	private   int      _layer;	
	/// <summary>
	/// The sprite masked by this clip, recorded by preferMask so release can clear it; a later
	/// preferMask call replaces the record, and only the recorded sprite is cleared.
	/// </summary>
	private   Sprite   _maskedLayer;
	
	protected MovieClip  _mcObj;
	
	protected int      _dispflag;
	
	/// <summary>
	/// Fade progress: _fadeCount grows toward _fadeCountMax, and _fadeStep gives the direction, or
	/// FADE_NONE when idle.
	/// </summary>
	private   int      _fadeCount;
	private   int      _fadeCountMax;
	private   int      _fadeStep;
	private   int      _colorCount;
	private   int      _colorCountMax;
	private   int      _colorStep;
		
	private   ColorTransform _color;
	
	/// <summary>
	/// Start multipliers (0 to 1) for red, green, blue and alpha, keyed by the COLOR_ARRAY_
	/// indexes; _aColorDiff holds how far each must change.
	/// </summary>
	private   Hashtable _aColor;
	
	private   Hashtable _aColorDiff;
	
	private   int      _moveCount;
	private   int      _moveCountMax;
	private   int      _moveStep;
	
	/// <summary>
	/// Position when the current move began and the distance to its target; the target is start
	/// plus difference.
	/// </summary>
	private   float    _moveStartValueX;
	private   float    _moveStartValueY;
	private   float    _moveDiffValueX;
	private   float    _moveDiffValueY;	
	

	// ===========================================================================
	// 関数.
	// ===========================================================================
	
	/**
	 * 解放.
	 */
	public void release() {
		
		// release clears the mask link but leaves this clip and the wrapped clip in the display
		// list.
		if ( this._maskedLayer != null ) {
			this._maskedLayer.setMask( null );
			this._maskedLayer = null;
		}
		
		this._mode = MODE_NONE;
		this._mcObj  = null;
		
		return;
	}
	
	
	/**
	 * 操作.
	 */
	public void control() {
		
		switch ( this._mode ) {
		case MODE_NONE:
			break;
			
		case MODE_SHOW:
			
			// The fade runs every call and ignores FADE_NONE itself; colour and movement are
			// advanced only while started.
			if ( this._mcObj != null ) {
				_execFade();
				
				if ( this._colorStep != COLOR_NONE ) {
					_execColorChange();
				}
				
				if ( this._moveStep != MOVE_NONE ) {
					_execMove();
				}
			}
			break;
		}
	}
	
	
	/**
	 * クリップ設定.
	 * @param clip 設定するクリップ
	 * @param posx X座標
	 * @param posy Y座標
	 * @param dispflag 表示フラグ
	 * @param layer レイヤー
	 */
	public bool setClip( MovieClip clip, int posx, int posy, int dispflag, int layer ) {
		if(clip == null) {
			return false;
		}
		
		this._mcObj		= clip;		
		this._mode             = MODE_SHOW;
		this._layer           = layer;
		
		this._maskedLayer     = null;
		
		this._fadeStep        = FADE_NONE;
		
		this._colorStep       = COLOR_NONE;

		this._moveStep        = MOVE_NONE;

		// The colour tables are created here, so colorFade depends on setClip having run; its
		// null-clip check returns early otherwise.
		this._aColor          = new Hashtable();
		this._aColorDiff      = new Hashtable();
		this._color           = new ColorTransform();
		
		this.x = (float)posx;
		this.y = (float)posy;
		
		addChild( clip );
		
		setDisp( dispflag );

		return true;
	}
	
	/**
	 * フェードイン.
	 */
	public void fadeIn( int frame ) {		
		if ( this._mcObj == null ) {
			return;
		}
		setDisp( DISP_SHOW );
		
		// A count of 0 jumps to full alpha; otherwise alpha restarts at 0 even if the clip was
		// partly faded.
		if ( frame == 0 ) {
			this._mcObj.alpha = 1.0f;
			this._fadeStep  = FADE_NONE;
		} else {
			this._fadeCount    = 0;
			this._fadeCountMax = frame;
			this._fadeStep     = FADE_IN;
			this._mcObj.alpha = 0.0f;
		}
	}

	
	/**
	 * フェードアウト.
	 */
	public void fadeOut( int frame ) {
		
		if ( this._mcObj == null ) {
			return;
		}
		setDisp( DISP_SHOW );
		
		// As in fadeIn but toward 0; both force the clip visible, so a finished fade-out hides it
		// by alpha, not by the visible flag.
		if ( frame == 0 ) {
			this._mcObj.alpha = 0.0f;
			this._fadeStep  = FADE_NONE;
		} else {
			this._fadeCount    = 0;
			this._fadeCountMax = frame;
			this._fadeStep     = FADE_OUT;
			this._mcObj.alpha = 1.0f;
		}
	}

	/**
	 * 表示変更.
	 */
	public void setDisp( int dispmode ) {
		
		if( this._mcObj == null ) {
			return;
		}

		this._dispflag = dispmode;

		// DISP_SHOW shows the clip; DISP_NONE and any other value hide it, while _dispflag keeps
		// the raw value.
		switch( dispmode ) {
		case DISP_SHOW:
			this._mcObj.visible = true;
			break;
		case DISP_NONE:
			this._mcObj.visible = false;
			break;
		default:
			this._mcObj.visible = false;
			break;
		}
		
	}
	
	/**
	 * 大きさ変更.
	 */
	public void setScale( float scalex, float scaley ) {
		
		if ( this._mcObj == null ) {
			return;
		}

		this._mcObj.scaleX = scalex;
		this._mcObj.scaleY = scaley;
	}	
	
	/**
	 * ラベル再生.
	 */
	public void setLabel( string label, int playmode ) {
		
		if ( this._mcObj == null ) {
			return;
		}

		switch( playmode ) {
		case PLAY_GOPLAY:
			ZnUtils.playLabel( this._mcObj, label );
			break;
		case PLAY_GOSTOP:
			ZnUtils.StopLabel( this._mcObj, label );
			break;
		}
	}
	
	
	/**
	 * mask設定.
	 * 元のMovieClipで設定を行うとき使う。
	 */
	public void preferMask( Sprite splayer ) {
		
		if ( this._mcObj == null ) {
			return;
		}
		
		splayer.setMask( this._mcObj );
		this._maskedLayer = splayer;
	}


	/**
	 * mask設定中か？.
	 * @return 設定中ならtrue設定されていないならfalse。
	 */
	public bool isMask( Sprite splayer ) {
		
		if ( this._mcObj == null ) {
			return false;
		}
		
		if ( this._maskedLayer == splayer ) {
			return true;
		}
		return false;
	}


	/**
	 * カラーフェード.
	 * @param frame かかるフレーム数。
	 * @param rval  R値
	 * @param gval  G値
	 * @param bval  B値
	 * @param aval  A値
	 */
	public void colorFade( int frame,
				    int rval,
				    int gval,
				    int bval,
				    int aval )  {

		if ( this._mcObj == null ) {
			return;
		}

		this._colorStep = COLOR_PROCESS;
		this._colorCount = 0;
		this._colorCountMax = frame;
		    
		ColorTransform col = this._mcObj.colorTransform;
		if( col == null ) {
			col = new ColorTransform();
		}
		this._aColor[COLOR_ARRAY_R] = AScomp.toFloat(col.redMultiplier);
		this._aColor[COLOR_ARRAY_G] = AScomp.toFloat(col.greenMultiplier);
		this._aColor[COLOR_ARRAY_B] = AScomp.toFloat(col.blueMultiplier);
		this._aColor[COLOR_ARRAY_A] = AScomp.toFloat(col.alphaMultiplier);

		// Targets come as 0–255 and are turned into multipliers; with a current red multiplier of
		// 1.0 and rval 0 the difference is -1.0, so red is 0.5 halfway through.
		this._aColorDiff[COLOR_ARRAY_R] = AScomp.toFloat(rval) / 255.0f - col.redMultiplier;
		this._aColorDiff[COLOR_ARRAY_G] = AScomp.toFloat(gval) / 255.0f - col.greenMultiplier;
		this._aColorDiff[COLOR_ARRAY_B] = AScomp.toFloat(bval) / 255.0f - col.blueMultiplier;
		this._aColorDiff[COLOR_ARRAY_A] = AScomp.toFloat(aval) / 255.0f - col.alphaMultiplier;
		
		// With frame 0, _execColorChange sees 0 >= 0 and applies the target at once, ending the
		// colour change.
		if ( frame == 0 ) {
			_execColorChange();
		}
	}
	
	
	/**
	* 位置設定
	*/
	public void setPosition( int posx, int posy ) {
		this._moveStep = MOVE_NONE;
		
		this.x = (float)posx;
		this.y = (float)posy;
	}
	
	/***
	* 位置移動.
	*/
	public void move( int frame, float posx, float posy, int type ) {
		if( type == MOVE_NONE ) {
			setPosition( AScomp.toInt( posx ), AScomp.toInt( posy ) );
			return;
		}
		
		// A move already running is snapped to its own target first, so the new move starts from
		// there rather than from a mid-path point.
		if( this._moveStep != MOVE_NONE ) {
			// 中断された
			this.x = _moveStartValueX + _moveDiffValueX;
			this.y = _moveStartValueY + _moveDiffValueY;
		}

		this._moveStep	     = type;
		this._moveCount      = 0;
		this._moveCountMax   = frame;
		this._moveStartValueX   = this.x;
		this._moveStartValueY   = this.y;
		this._moveDiffValueX	= posx - _moveStartValueX;
		this._moveDiffValueY	= posy - _moveStartValueY;
		
		// A count of 0 finishes on this call, as in colorFade.
		if ( frame == 0 ) {
			_execMove();
		}
	}
	

	/// <summary>
	/// Setting MODE_NONE pauses every effect, since control() does no work in that mode.
	/// </summary>
	public int m_mode {
		get { return this._mode; }
		set { this._mode = value; }
	}
	
	
	public int m_layer {
		get { return this._layer; }
		set { this._layer = value; }
	}

	public int m_fadeStep {
		get { return this._fadeStep; }
	}
	
	public int m_colorStep {
		get { return this._colorStep; }
	}
	
	public int m_moveStep {
		get { return this._moveStep; }
	}
	
	public MovieClip m_mcObj {
		get { return this._mcObj; }
	}	
	
	/**
	 * ラベルを取得する.
	 * @return カレントラベルの名前。
	 */
	public string getCurrentLabel( string instance ) {
		
		if ( this._mcObj == null ) {
			return "";
		}

		MovieClip mcObj;
		
		// An empty name means the wrapped clip itself, because getChildfromString returns null for
		// an empty path.
		if ( instance == "" ) {
			mcObj  = this._mcObj;
		} else {
			mcObj  = getChildfromString( this._mcObj, instance );
		}
		
		if ( mcObj != null ) {
			return mcObj.currentLabel; 
		}
		return "";
	}


	/**
	 * 連続指定でインスタンス名を指定してクリップを取得する.
	 * @param rootclip　動き元のクリップ
	 * @param instanceName インスタンス名文字列
	 * @return 見つけたクリップ
	 */
	public MovieClip getChildfromString( MovieClip rootclip, string instanceName ) {
  		// instanceNameを「.」で分離
		int i;
		ArrayList	aStr	= new ArrayList();
		string		strbuf	= "";
  		// Splits the path on dots by hand: "windowMc.titleTextMc" gives two names, consecutive
  		// dots give an empty name, and a trailing dot adds nothing.
  		for ( i=0; i<instanceName.Length; i++ ) {
  			string c = AScomp.charAt( instanceName, i );
			if( c == "." ) {
				aStr.Add( strbuf );
				strbuf = "";
			} else {
				strbuf += c;
			}
		}
		if( strbuf.Length > 0 ) {
			aStr.Add( strbuf );						
		}
		
		// 分離したインスタンス名を順番に処理
		MovieClip ret_clip = rootclip;
		MovieClip buf_clip = null;
		for ( i=0; i<aStr.Count; i++ ) {
			strbuf = (string)aStr[i];
			// Each name is looked up under the clip found for the previous one; a missing child,
			// or one that is not a MovieClip, ends the search with null.
			buf_clip = ret_clip.getChildByName( strbuf ) as MovieClip;
			
			if( buf_clip != null ) {
				ret_clip = buf_clip;
			} else {
				return null;
			}
		}

		// buf_clip holds the last match; for an empty path the loop never runs and null is
		// returned, not rootclip.
		return buf_clip;
	}

	/**
	 * 大きさを取得。
	 */
	public AsPoint getSize() {
		if ( this._mcObj == null ) {
			return null;
		}
		return new AsPoint( this._mcObj.width, this._mcObj.height );
	}

	// ===========================================================================
	// 内部関数.
	// ===========================================================================
	
	/**
	 * フェード操作.
	 */
	protected void _execFade() {
					
		float mval = 0;

		switch( this._fadeStep ) {
		case FADE_OUT:
			// Completion is noticed on the call after the count reaches the maximum; that call
			// sets the final alpha and clears the step.
			if ( this._fadeCount >= this._fadeCountMax ) {
				// 完了。
				this._fadeStep = FADE_NONE;
				this._mcObj.alpha = 0.0f;
				
			} else {
				// 実行中。
				this._fadeCount += ASutil.GetProgressFrame();
				// With a maximum of 10 and a count of 4, alpha is 0.6; a count past the maximum is
				// clamped to 0.
				mval = 1.0f - AScomp.toFloat( this._fadeCount ) / AScomp.toFloat( this._fadeCountMax );
				this._mcObj.alpha = ( mval < 0 ? 0.0f : mval );
			}
			break;
			
		case FADE_IN:
			if ( this._fadeCount >= this._fadeCountMax ) {
				// 完了。
				this._fadeStep = FADE_NONE;
				this._mcObj.alpha = 1.0f;
				
			} else {
				// 実行中。
				this._fadeCount += ASutil.GetProgressFrame();
				mval = AScomp.toFloat( this._fadeCount ) / AScomp.toFloat( this._fadeCountMax );
				this._mcObj.alpha = ( mval > 1.0f ? 1.0f : mval );
			}
			break;
		
		case FADE_NONE:
			// 変化なし。
			break;
		}
	}

	/**
	 * カラー操作。
	 */
	protected void _execColorChange() {
		
		float ratio=0;
		
		// As with the fade, the step is cleared on the call after the count reaches the maximum,
		// with ratio forced to 1.
		if( this._colorCount >= this._colorCountMax ) {
			this._colorStep= COLOR_NONE;
			ratio = 1.0f;
		} else {
			this._colorCount += ASutil.GetProgressFrame();
			ratio = AScomp.toFloat( this._colorCount ) / AScomp.toFloat( this._colorCountMax );
			ratio = ( ratio > 1.0f ? 1.0f : ratio);
		}
		
		// Each channel is start plus difference times ratio; ASutil.TransformColor then applies
		// the whole transform to the wrapped clip.
		this._color.redMultiplier   = AScomp.toFloat( this._aColor[COLOR_ARRAY_R] ) + AScomp.toFloat( this._aColorDiff[COLOR_ARRAY_R] ) * ratio;
		this._color.greenMultiplier = AScomp.toFloat( this._aColor[COLOR_ARRAY_G] ) + AScomp.toFloat( this._aColorDiff[COLOR_ARRAY_G] ) * ratio;
		this._color.blueMultiplier  = AScomp.toFloat( this._aColor[COLOR_ARRAY_B] ) + AScomp.toFloat( this._aColorDiff[COLOR_ARRAY_B] ) * ratio;
		this._color.alphaMultiplier = AScomp.toFloat( this._aColor[COLOR_ARRAY_A] ) + AScomp.toFloat( this._aColorDiff[COLOR_ARRAY_A] ) * ratio;
		
		ASutil.TransformColor( this._mcObj, this._color );
	}
	
	
	
	/**
	 * 移動操作.
	 */
	protected void _execMove() {
		float ratio=0.0f;
		
		if(this._moveCount >= this._moveCountMax ) {
			// Clearing the step before the switch makes the last call take the linear default at
			// ratio 1, giving start plus difference; each easing curve also ends there at ratio 1,
			// so the final position matches.
			this._moveStep = MOVE_NONE;
			ratio = 1.0f;
		} else {
			this._moveCount += ASutil.GetProgressFrame();
			ratio = (float)this._moveCount / (float)this._moveCountMax;
			ratio = (ratio > 1.0f ? 1.0f : ratio);
		}
		
		float x,y;
		switch( this._moveStep ) {
		case MOVE_EASE_IN:
			x = _getEaseIn( ratio, this._moveStartValueX, this._moveDiffValueX, 1.0f );
			y = _getEaseIn( ratio, this._moveStartValueY, this._moveDiffValueY, 1.0f );
			break;
		case MOVE_EASE_OUT:
			x = _getEaseOut( ratio, this._moveStartValueX, this._moveDiffValueX, 1.0f );
			y = _getEaseOut( ratio, this._moveStartValueY, this._moveDiffValueY, 1.0f );
			break;
		case MOVE_EASE_INOUT:
			x = _getEaseInOut( ratio, this._moveStartValueX, this._moveDiffValueX, 1.0f );
			y = _getEaseInOut( ratio, this._moveStartValueY, this._moveDiffValueY, 1.0f );
			break;
		default:
			x = this._moveStartValueX + this._moveDiffValueX * ratio;
			y = this._moveStartValueY + this._moveDiffValueY * ratio;
			break;
		}
		
		this.x = x;
		this.y = y;
	}		
	

	/**
	 * ease-in計算.
	 */
	protected float _getEaseIn( float t,	//　現在時間0.0-1.0で指定する事
       						   float b,		//　初期値
            				   float c,		//　目標までの増減値（目標値-初期値ではない）
            				   float d)		//　増減に掛ける時間(1秒間なら1.0f)
	{
		// Quadratic from b at t=0 to b+c at t=1; at t=0.5 it has covered a quarter of c.
		float n = t / d;
    
    	return c * n * n + b;
	}

	/**
	 * ease-out計算.
	 */
	protected float _getEaseOut( float t,	//　現在時間0.0-1.0で指定する事
       						   float b,		//　初期値
            				   float c,		//　目標までの増減値（目標値-初期値ではない）
            				   float d)		//　増減に掛ける時間(1秒間なら1.0f)
	{
		float n = t / d;
		// Quadratic that slows toward b+c; at t=0.5 it has covered three quarters of c.
		return -c * n * (n - 2) + b; 
	}
	
	/**
	 * ease-in/out計算.
	 */
	protected float _getEaseInOut( float t,	//　現在時間0.0-1.0で指定する事
                              float b,	//　初期値
                              float c,	//　目標までの増減値（目標値-初期値ではない）
                              float d)	//　増減に掛ける時間(1秒間なら1.0f)
	{
		// n runs 0–2: the first half eases in to b+c/2 and the second eases out from there, so
		// t=0.25 gives b+c/8 and t=0.75 gives b+7c/8.
		float n = t / (d / 2);
 
    	if (n < 1) {
    		return c / 2 * n * n + b;
    	}
 
    	n--;
    	return -c / 2 * (n * (n -2) - 1) + b;
	}
 


} // class MCEventClip
