/*
 * 固定量ずつ移動するスクロール.
 */
using pumpkin;

public class CalcPageTouchScroll : CalcTouchScroll
{
	// 移動アニメーション.
	private const int _PAGE_ACCEL_MAX = 80;
	/// <summary>
	/// In _PHASE_ACCEL the speed grows by half itself plus _PAGE_ACCEL_SUB each frame, up to
	/// _PAGE_ACCEL_MAX.
	/// </summary>
	private const float _PAGE_ACCEL_DIV = 2.0f;
	private const float _PAGE_ACCEL_SUB = 1.0f;

	// ページスクロール値.
	private const float _PAGE_SCROLL_THRESHOLD_RATIO = 0.3f;		// 何ページ分動かすかの値.

	// フリック時の移動.
	private const int _PAGE_SCROLL_FLICK_ACCEL_LENGTH = 90;

	// メンバ.
	protected float _columnSize;			// 1つの列のサイズ.
	protected float _accelStopPos;			// 押下解除しとき, decelで止まる座標を指定.

	//--------------------------------
	/** コンストラクタ.
	 */
	public CalcPageTouchScroll( )
	{
	}

	public float m_columnSize{ set{ _columnSize = value; } }
					
	// _PHASE_ACCELの移動アニメパターン読み出し.
	protected override int _accelMax
	{
		get{
			return _PAGE_ACCEL_MAX;
		}
	}

	//--------------------------------
	/** 解放処理.
	 */
	public override void release()
	{
		base.release();
		return ;
	}

	//--------------------------------
	/** 移動中に範囲外へ出たときの処理.
	 * ページめくり型は範囲抑制はしない.
	 */
	protected override void _checkTouchMoveBounds()
	{
	}

	//--------------------------------
	/** 自動スクロール開始時のスクロール調整.
	 */
	protected override void _touchEndCheckBound()
	{
	}

	//--------------------------------
	/** 解放のときの動き決定.
	 */
	public override bool touchEnd( float pos )
	{
		// The base class snaps only after a scroll. If it left the phase at none, as after a plain
		// tap, the position is still snapped to a page here.
		bool ret = base.touchEnd(pos);
		if ( _phase == _PHASE_NONE ){
			_touchEndAfter() ;
		}
		return ret;
	}

	//--------------------------------
	/** タッチが発生していれば状態を_PHASE_ACCELに移行.（タッチ終了後に行う処理）.
	 */
	protected override void _touchEndAfter()
	{
		float accel = _dragAccel;
		float accelLimit = _columnSize * _PAGE_SCROLL_THRESHOLD_RATIO;

		// 移動量から、どのくらい次に移動するかを計算する.
		float pageAdd = _dragScrollPos - _dragScrollPos % _columnSize;
		// pageAdd is the drag-start offset cut toward zero to a whole column, since % keeps the
		// sign of the dividend: with column 640, -700 gives -640. The stop stays there unless a
		// flick or the threshold below picks another page.
		_accelStopPos = pageAdd ;

		// 今動かしているアイテムが、スクロール領域のどこにいるのかチェック.
		float mod = _scrollPos % _columnSize;
		// mod is the distance of the offset above the column boundary below it, kept within 0 to
		// the column size.
		if ( mod < 0 ){
			mod = _columnSize + mod;
		}

		// Flicks, scaled by _displaySizeRatio, go to the next boundary in their direction; slower
		// releases need a move of 0.3 column from pageAdd. Example: column 640, start 0, release
		// at -200: -200 <= -192, mod 440, stop -640. A release at -100 returns to 0. On an exact
		// boundary, a rightward flick still moves a full column.
		if ( accel * _displaySizeRatio <= -_PAGE_SCROLL_FLICK_ACCEL_LENGTH ){
			_accelStopPos = _scrollPos - mod ;
		}else if ( accel * _displaySizeRatio >= _PAGE_SCROLL_FLICK_ACCEL_LENGTH ){
			_accelStopPos = _scrollPos + (_columnSize -mod) ;
		}else if (_scrollPos - pageAdd <= -accelLimit ){
			_accelStopPos = _scrollPos - mod ;
		}else if (_scrollPos - pageAdd >= accelLimit ){
			_accelStopPos = _scrollPos + (_columnSize -mod) ;
		}

		// Forces at least one unit of speed toward the stop, so _phaseAccel always reaches it.
		if ( _accelStopPos < _scrollPos ){
			if ( _dragAccel > -_PAGE_ACCEL_SUB ){
				_dragAccel = -_PAGE_ACCEL_SUB ;
			}
		}else{
			if ( _dragAccel < _PAGE_ACCEL_SUB ){
				_dragAccel = _PAGE_ACCEL_SUB ;
			}
		}
		_phase = _PHASE_ACCEL ;
	}

	//--------------------------------
	/** _PHASE_ACCELをコントロール.
	 */
	protected override void _phaseAccel()
	{
		// For positive speed this gives 1.5 × speed + 1, and the mirror for negative speed: 1,
		// 2.5, 4.75 and so on, limited to ±_accelMax.
		_dragAccel += _dragAccel / _PAGE_ACCEL_DIV - ((_dragAccel < 0) ? _PAGE_ACCEL_SUB : -_PAGE_ACCEL_SUB ) ;
		_dragAccel = ZnUtils.limitNumber( _dragAccel, -_accelMax, _accelMax );
		_scrollPos += _dragAccel ;
		// 止まったら_PHASE_NONEに戻る.
		if ( ((_dragAccel < 0) && (_scrollPos <= _accelStopPos)) ||
				((_dragAccel >= 0) && (_scrollPos >= _accelStopPos)) ){
			// Passing the stop snaps exactly onto it and ends the motion.
			_scrollPos = _accelStopPos ;
			_phase = _PHASE_NONE ;
		}
	}

	//--------------------------------
	/** 移動量0のフェーズ.
	 */
	protected override void _phaseStop()
	{
		// _PAGE_SCROLLでは_PHASE_STOPをいれても何も起きない.
		_phase = _PHASE_NONE;
	}

	//--------------------------------
	/** バウンドのフェーズ.
	 */
	protected override void _phaseBounds()
	{
		// _PAGE_SCROLLでは_PHASE_BINDSをいれても何も起きない.
	}

	//--------------------------------
	/** スクロール値を調整.
	 */
	public void setAdjustScrollPos( float val )
	{
		// All three positions move together, so a page wrap in the banner shifts the drag and the
		// snap target with it.
		_scrollPos += val;
		_dragStartPos -= val;
		_accelStopPos += val;
	}
}
