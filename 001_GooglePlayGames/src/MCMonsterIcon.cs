//=============================================================================
// MCMonsterIcon
//=============================================================================
public class MCMonsterIcon : MCMonster
{
	//=============================================================================
	// 定数
	//=============================================================================
	public const int	SCALE_INTER_TYPE_NONE			= 0;		// モンスターアイコンの補間処理しない
	/// <summary>
	/// Halving ease: after n elapsed frames the gap still left between start and finish is 0.5 to
	/// the power n of the original gap.
	/// </summary>
	public const int	SCALE_INTER_TYPE_DECELERATION	= 1;		// モンスターアイコンの補間処理(指定フレームの減速)
	/// <summary>
	/// Equal steps from the start value to the finish value spread over _scaleInterFrame frames.
	/// </summary>
	public const int	SCALE_INTER_TYPE_LINEAR			= 2;		// モンスターアイコンの補間処理(指定フレームの直線補間)
	
	//=============================================================================
	// 変数
	//=============================================================================
	protected		bool	_bIcon;								// アイコン表示フラグ
	/// <summary>
	/// Divided by the 160-pixel standard in _calcIconScale, so 64 gives a base scale of 0.4.
	/// </summary>
	protected		float	_iconSize;							// 表示サイズ(正円表示の場合は直径)
	protected		float	_iconScale;							// 表示スケール
	protected		bool	_bIconCenter;						// 中央合わせ表示フラグ
	/// <summary>
	/// Zero means no cap; any other value clamps _iconScale from above.
	/// </summary>
	protected		float	_iconScaleMax;						// 最大スケール

	protected		bool	_bSkyGround;			// 地上/空中
	protected		float	_defaultIconScale;		// デフォルトのアイコンスケール(bIconImage=falseの時のみ)
	/// <summary>
	/// Multiplied by the current draw scale in calcNowIconCenterOffsetY to find where the monster's
	/// centre sits.
	/// </summary>
	protected		int		_defaultCenterY;		// デフォルトのアイコン中心Yオフセット(bIconImage=falseの時のみ)

	protected		DepthField			_depthField;

	/// <summary>
	/// True while the MonsterImageIcon sprite is shown in place of the monster clip; it also
	/// removes the _defaultIconScale factor and switches hit testing to the sprite bounds.
	/// </summary>
	protected		bool				_bIconImage;
	protected		pumpkin.display.Sprite				_iconImageSpr;
	protected		MonsterImageIcon	_iconImage;
	
	protected		int					_scaleInterType;		// 補間表示タイプ
	protected		int					_scaleInterFrame;		// 補間表示時間
	protected		bool				_bScaleInter;			// 補間表示フラグ
	protected		float				_interStartScale;		// 補間開始スケール
	/// <summary>
	/// Counts down from _scaleInterFrame, so elapsed frames are always _scaleInterFrame minus this
	/// value.
	/// </summary>
	protected		int					_interFrame;			// 補間表示状態
	protected		float				_interStartDrawOffsetY;	// 補間開始描画オフセットY


	//---------------------------------------
	// コンストラクタ

	// コンストラクタ
	public MCMonsterIcon(){}

	// コンストラクタ
	public MCMonsterIcon( int speciesId, bool bCoffin = false )
	{
		construct( speciesId, bCoffin );
	}
	
	// 構築
	public override void construct( int speciesId, bool bCoffin )
	{
		// These three are assigned before base.construct runs, whereas the interpolation fields
		// below are assigned after it, so any override the base calls during construction sees a
		// 64-pixel icon with no scale cap.
		_bIcon				= true;
		_iconSize			= 64;
		_iconScaleMax		= 0;
		
		base.construct( speciesId, bCoffin );

		// Interpolation is off until a caller sets m_scaleInterType and m_scaleInterFrame, which
		// have setters only.
		_scaleInterType = SCALE_INTER_TYPE_NONE;
		_bScaleInter		= false;
		_depthField			= null;
		
		// Created eagerly but attached to the display list only on the first
		// changeImageIcon(true).
		_iconImageSpr	= new pumpkin.display.Sprite();
		_iconImage		= new MonsterImageIcon( speciesId );
	}
	
	// 開放
	public override void release()
	{
		_depthField = null;
		
		base.release();
	}
	
	
	//=============================================================================
	// プロパティ
	//=============================================================================
	// アイコンに描画する(false=引き上げ)
	public virtual bool m_bIcon
	{
		get { return _bIcon; }
		set {
			// With a type other than NONE this snapshots the current scale and offset as the
			// start, and the new target is then eased in; with NONE the change shows at once
			// through calcDrawScale.
			if( _bIcon != value ){
				_bIcon = value;
				_startInterScale();
			}
		}
	}

	// アイコンの表示サイズ(正円表示の場合は直径)
	public virtual float m_iconSize
	{
		get { return _iconSize; }
		set {
			// The interpolation restarts only in icon mode, because the icon scale is not used
			// otherwise.
			if( _iconSize != value ){
				_iconSize = value;
				_calcIconScale();
				if( _bIcon ){
					_startInterScale();
				}
			}
		}
	}
		
	// アイコンの最大スケール
	public virtual float m_iconScaleMax
	{
		get { return _iconScaleMax; }
		set {
			if( _iconScaleMax != value ){
				_iconScaleMax = value;
				_calcIconScale();
				if( _bIcon ){
					_startInterScale();
				}
			}
		}
	}
		
	// アイコンの中央合わせ表示フラグ
	public virtual bool m_bIconCenter
	{
		get { return _bIconCenter; }
		set {
			if( _bIconCenter != value ){
				_bIconCenter = value;
			}
		}
	}
		
	// 空の時の地面オフセットを計算する
	public virtual bool m_bSkyGround
	{
		get { return _bSkyGround; }
		set {
			if( _bSkyGround != value ){
				_bSkyGround = value;
				if( _bSkyGround ){
					// Reads the y of the child "bottom" inside the child "monster" of the clip, so
					// the clip must already exist.
					_skyDrop = ((pumpkin.display.DisplayObjectContainer)_mcMons).getChildByName( "monster" ).getChildByName( "bottom" ).y;
				} else {
					_skyDrop = 0;
				}
			}
		}
	}
	
	// スケール演算setter/getter
	public virtual DepthField m_depthField
	{
		get { return _depthField; }
		set { _depthField = value; }
	}

	/// <summary>
	/// Overwritten whenever _calcIconScale runs: size or max changes, image switches and clip
	/// creation.
	/// </summary>
	public virtual float m_iconScale
	{
		set { _iconScale = value; }
	}

	// 補間表示タイプ
	public virtual int m_scaleInterType
	{
		set { _scaleInterType = value; }
	}

	// 補間表示時間
	public virtual int m_scaleInterFrame
	{
		set { _scaleInterFrame = value; }
	}

	//---------------------------------------
	// setter/getter
	
	// 描画スケール計算
	public virtual void updateDrawScale()
	{
		// Snaps to the finish scale, cancelling any interpolation in progress.
		_bScaleInter	= false;
		_drawScale		= calcDrawFinishScale();
	}
	
	// アイコンの現在のIconCenter時のオフセット値を計算する
	public virtual float calcNowIconCenterOffsetY()
	{
		// Example: _defaultCenterY 17, _drawScale 0.32, _iconSize 64 gives 5.44 - 32 = -26.56.
		return( _defaultCenterY * _drawScale - _iconSize * 0.5f );
	}

	
	//=============================================================================
	// 公開メソッド
	//=============================================================================
	// 更新
	public override void control( bool bPause = false )
	{
		// The countdown is advanced before the base update.
		_interDrawScale();
		base.control( bPause );
	}

	// 描画
	public override void draw()
	{
		base.draw();

		if( _bIconImage ){
			_sprOfsScale.y = 0;
			// Places the icon 0.6 sizes above the origin and divides by scaleY to cancel the
			// container scale; size 64 with scaleY 0.5 gives -76.8.
			_iconImage.m_y = -_iconSize * 0.6f * ( 1 / _sprOfsScale.scaleY );
		}
	}
	
	// 描画スケール計算
	public override float calcDrawScale()
	{
		return( _calcInterScale() );
	}

	// 描画スケール計算
	public virtual float calcDrawFinishScale()
	{
		// アイコン
		if( _bIcon ){
			// In icon mode the scale ignores depth; otherwise it is depth scale at y (1 without a
			// field) times the initial and base scales.
			return( _iconScale );
		}
		
		// モンスター
		float depthScale = 1.0f;
		DepthField depthField = _getDepthField();
		if( depthField != null ){
			depthScale = depthField.calcDepthScale( y );
		}
	
		return( depthScale * m_initialScale * _baseScale );
	}

	// 描画スプライト切り替え(ON=アイコンに変更)
	public virtual void changeImageIcon( bool bChange )
	{
		if( bChange ){
			if( ! _bIconImage ){
				// Attached only once; later switches just toggle visibility.
				if( _iconImageSpr.parent == null ){
					_iconImage.setParent( _iconImageSpr );
					int depth = _mcMons.parent.getChildIndex( _mcMons );
					// Inserting at the clip's own index puts the sprite at the clip's former
					// position in the parent's child order.
					_mcMons.parent.addChildAt( _iconImageSpr, depth );	
				}
				_iconImageSpr.visible	= true;
				_mcMons.visible			= false;
			}
			_bIconImage = true;		
			// Recomputed in both directions because the default icon scale factor applies only
			// without the image.
			_calcIconScale();
		} else {
			if( _bIconImage ){
				 _mcMons.visible		= true;
				_iconImageSpr.visible	= false;
			}
			_bIconImage = false;
			_calcIconScale();
		}
	}

	//---------------------------------------
	// ヒットテストを評価

	public override bool isHitGlobalPos(
		AsPoint	pos,
		bool	bIgnoreCollision	= false,
		float	assistLen			= 0 )
	{
		if( ! _bIconImage ){
			return( base.isHitGlobalPos( pos, bIgnoreCollision, assistLen ) );
		}

		// キャラクター矩形と評価
		pumpkin.geom.Rectangle rect = _iconImageSpr.getBounds( _iconImageSpr.stage );
		// A positive assistLen grows the rectangle by that amount on each axis before the point
		// test.
		if( 0 < assistLen ){
			AScomp.inflate( rect, assistLen, assistLen );
		}
		if( AScomp.containsPoint( rect, pos ) ){
			return( true );
		}

		// 衝突矩形と評価
		if( ! bIgnoreCollision ){
			// The collision rectangle is also tested, with the same growth, unless
			// bIgnoreCollision is set.
			rect = m_collisionGlobalRect;
			if( 0 < assistLen ){
				AScomp.inflate( rect, assistLen, assistLen );
			}
			if( AScomp.containsPoint( rect, pos ) ){
				return( true );
			}
		}
		return( false );
	}

	
	//=============================================================================
	// 非公開メソッド
	//=============================================================================
	// プロファイルモンスタークリップ生成完了
	protected override void _afterCreateMonsClip()
	{
		// After the clip exists the scales are computed and both scale and offset are snapped with
		// interpolation off, so the first frame shows final values.
		setMotion( "stop", true, false );

		_calcDefaultIconScale();
		_calcIconScale();
		
		_bScaleInter	= false;
		_drawScale		= calcDrawFinishScale();
		_drawOffsetY	= _calcFinishDrawOffsetY();
	}

	// デフォルトのアイコン表示スケールを計算する
	protected virtual void _calcDefaultIconScale()
	{
		// A coffin always uses scale 0.8 and centre 17 instead of the species profile.
		_defaultIconScale	= ! _bCoffin ? _profSpecies.m_iconScale : 0.8f;		// 棺の場合は強制0.8
		_defaultCenterY		= ! _bCoffin ? AScomp.toInt( _profSpecies.m_centerY ) : AScomp.toInt( 17f );		// 棺の場合は強制17
	}

	// アイコンの表示スケールを計算する
	protected virtual void _calcIconScale()
	{
		// Example: size 64 without image and default 0.8 gives 0.4 × 0.8 = 0.32; a max of 0.3
		// lowers it to 0.3.
		float		iconScale = _iconSize / 160; // 標準160pix
		_iconScale = iconScale;
		
		if( ! _bIconImage ){
			_iconScale *= _defaultIconScale;
		}

		if( _iconScaleMax != 0 ){
			_iconScale = UnityEngine.Mathf.Min( AScomp.toFloat( _iconScale ),
												AScomp.toFloat( _iconScaleMax ) );
		}
	}
	
	// 深度スケール計算オブジェクトを取得
	protected override DepthField _getDepthField()
	{
		return( _depthField );
	}


	//---------------------------------------
	// スケール補間処理

	// 補間アイコン表示開始
	protected virtual void _startInterScale()
	{
		// Both easing types store the same start state; they differ only in how the value is
		// computed while drawing.
		switch( _scaleInterType ){
		case SCALE_INTER_TYPE_NONE:				// 無し
			break;
		case SCALE_INTER_TYPE_DECELERATION:		// 減速
			_bScaleInter			= true;
			_interStartScale		= _drawScale;
			_interStartDrawOffsetY	= _drawOffsetY;
			_interFrame				= _scaleInterFrame;
			break;
		case SCALE_INTER_TYPE_LINEAR:			// リニア
			_bScaleInter			= true;
			_interStartScale		= _drawScale;
			_interStartDrawOffsetY	= _drawOffsetY;
			_interFrame				= _scaleInterFrame;
			break;
		}
	}
	
	// アイコン演算
	protected virtual void _interDrawScale()
	{
		// 補間表示中
		if( _bScaleInter ){
			switch( _scaleInterType ){
			case SCALE_INTER_TYPE_NONE:				// 無し
				// A type of NONE ends the interpolation on the next update.
				_bScaleInter = false;
				break;
			case SCALE_INTER_TYPE_DECELERATION:		// 減速
			case SCALE_INTER_TYPE_LINEAR:			// リニア
				// 最後ならば終了
				_interFrame--;
				// When the countdown reaches zero the remaining gap is dropped and the finish
				// value is used directly.
				if( _interFrame <= 0 ){
					_bScaleInter = false;
				}
				break;
			}
		}
	}

	// 現在の描画スケールを取得
	protected virtual float _calcInterScale()
	{
		// The finish is recomputed on each call, so a moving target such as depth scale is
		// followed during interpolation.
		float finishScale = calcDrawFinishScale();
		
		// 補間表示中
		if( _bScaleInter ){
			switch( _scaleInterType ){
			case SCALE_INTER_TYPE_DECELERATION:		// 減速
				// With 8 frames, 1 elapsed frame gives 0.5 and 3 give 0.875; this is passed as the
				// ratio to Interpolate.getRatioN.
				float rateRev	= 1 - UnityEngine.Mathf.Pow( 0.5f, ( _scaleInterFrame - _interFrame ) );
				return Interpolate.getRatioN( _interStartScale, finishScale, rateRev );
			case SCALE_INTER_TYPE_LINEAR:			// リニア
				// Elapsed frames are passed against the range 0 to _scaleInterFrame.
				return Interpolate.GetF( 0, _scaleInterFrame, _interStartScale, finishScale, 0, _scaleInterFrame - _interFrame );
			}
		}
		
		return( finishScale );
	}
	
	// 描画オフセット更新
	protected override void _drawUpdateOfs()
	{
		 // The offset is interpolated with the same counters as the scale, so both move in step.
		 _drawOffsetY = _calcInterDrawOffsetY();
		 base._drawUpdateOfs();
	}
	
	// 現在の描画オフセットを取得
	protected virtual float _calcInterDrawOffsetY()
	{
		float finishOffsetY = _calcFinishDrawOffsetY();
		
		// 補間表示中
		if( _bScaleInter ){
			switch( _scaleInterType ){
			case SCALE_INTER_TYPE_DECELERATION:		// 減速
				float rateRev	= 1 - UnityEngine.Mathf.Pow( 0.5f, ( _scaleInterFrame - _interFrame ) );
				return Interpolate.getRatioN( _interStartDrawOffsetY, finishOffsetY, rateRev );
			case SCALE_INTER_TYPE_LINEAR:			// リニア
				return Interpolate.GetF( 0, _scaleInterFrame, _interStartDrawOffsetY, finishOffsetY, 0, _scaleInterFrame - _interFrame );
			}
		}
		
		return( finishOffsetY );
	}
	
	// 描画最終オフセット計算
	protected virtual float _calcFinishDrawOffsetY()
	{
		// Nonzero only when the monster is shown as an icon with centring on.
		return( _bIcon && _bIconCenter ? calcNowIconCenterOffsetY() : 0 );
	}
}
