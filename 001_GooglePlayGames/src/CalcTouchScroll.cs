/*
 * スクロールバーダウンタッチ.
 */
using pumpkin;
using UnityEngine;

public class CalcTouchScroll
{
	//------------------------
	// 自動移動アニメーション.
	protected const int _ACCEL_MAX = 60;
	/// <summary>
	/// Each decay rule takes speed/DIV plus SUB off the speed's size per frame: _DEACCEL_* while
	/// coasting in range, _SCROLL_OUT_DEACCEL_* out of range, _DRAG_DEACCEL_* while held.
	/// </summary>
	protected const float _DEACCEL_DIV = 25.0f;
	protected const float _DEACCEL_SUB = 0.1f;
	protected const int _BASE_DPI = 360;		// 等倍画像用の基準dpi.

	// ユーザーのドラッグ値.
	protected const int _SCROLL_LENGTH		= 24 ;			// 24ドット以上移動したらスクロールする.
	protected const int _TOUCH_FRAME		= 2;			// 何フレーム同じドラッグ値でドラッグをやめるか（高速移動のためのフレーム落ち防止用）.
	protected const int _LONG_TOUCH			= 15;			// 型指定すると強制キャストになるの気をつける.

	// 移動範囲にあるオブジェクト.
	protected const int _BOUND_FRAME = 6;
	// スクロールで範囲外になる動きのエフェクト.
	protected const float _SCROLL_OUT_RESILENCY_RATIO = 0.333f;
	protected const float _SCROLL_OUT_DEACCEL_DIV = 1.2f;
	protected const float _SCROLL_OUT_DEACCEL_SUB = 2.0f;
	protected const float _DRAG_DEACCEL_DIV = 10.0f;
	protected const float _DRAG_DEACCEL_SUB = 1.0f;

	public const int DRAG_UP_LENGTH = 64;		// ドラッグした分だけ上に持ち上がる指定.

	// 移動区分.
	protected const int _PHASE_NONE		= 0 ;
	protected const int _PHASE_TOUCH	= 1 ;
	protected const int _PHASE_ACCEL	= 2 ;
	protected const int _PHASE_STOP		= 3 ;
	protected const int _PHASE_BOUND	= 4 ;

	//------------------------
	protected float _scrollSize ;
	/// <summary>
	/// While in range, _scrollPos runs from 0 down to -_scrollSize.
	/// </summary>
	protected float _scrollPos ;			// スクロールした量.
	protected float _dragAccel ;
	protected float _dragStartPos ;
	protected float _accelPos ;
	protected float _dragScrollPos ;		// ドラッグ開始したとき、ドラッグしたスクロール座標.
	protected int _pushTime ;				// ダウンしている時間、タイマで加算.
	protected float _boundStart;
	protected float _boundEnd;
	protected int _boundFrame;

	protected bool _bScroll;

	protected float _displaySizeRatio;		// ドキュメントと1つのスプライトのスケールの比を求めたもの.
	/// <summary>
	/// Holds one of the _PHASE_ values; control() dispatches on it each frame.
	/// </summary>
	protected int _phase;

	//--------------------------------
	/** コンストラクタ.
	 */
	public CalcTouchScroll( ){
		_scrollSize = 0;
		_scrollPos = 0;

		MainDriver mainDriver = ASutil.GetMainDriver();
		// The ratio converts screen pixels to base-dpi units: at 480 dpi and stage scale 1 it is
		// 360 / 480 = 0.75. When the dpi is reported as 0, a factor of 4 is used instead.
		if ( Screen.dpi != 0 ){
			_displaySizeRatio = (_BASE_DPI / Screen.dpi * mainDriver.StageScale).toFloat();
		}else{
			_displaySizeRatio = (4 * mainDriver.StageScale).toFloat();
		}

		_phase = _PHASE_NONE;
	}

	// 移動アニメパターン読み出し.
	protected virtual int  _accelMax{ get{ return _ACCEL_MAX;}}

	public float m_scrollSize{ get{ return _scrollSize; }}			// スクロール範囲サイズ取得.
	public float m_scrollPos{ get{ return _scrollPos; } set{ _scrollPos = value; } }	// スクロール座標取得.
	public float m_dragStartPos { get{ return _dragStartPos; } }	// タッチ押し始めた座標.
	/// <summary>
	/// True on exactly one frame of a held press, the one where _phaseTouch has counted to
	/// _LONG_TOUCH.
	/// </summary>
	public bool m_bLongTouch { get{ return (_phase == _PHASE_TOUCH) && _pushTime == _LONG_TOUCH;}}		// ロングタッチしているかどうか.
	public bool m_bScroll { get{return _bScroll; } }

	//--------------------------------
	/** 解放処理.
	 */
	public virtual void release()
	{
		;
	}

	//--------------------------------
	/** スクロールサイズ更新.
	 */
	public virtual void setScrollSize( float size )
	{
		// Re-checks the bounds at once, so shrinking the size can start a bounce back.
		_scrollSize = size;
		// 移動制限.
		_touchEndCheckBound();
	}

	//--------------------------------
	/** 制御.
	 */
	public virtual void control()
	{
		switch( _phase ){
			case _PHASE_NONE:
				// 変化無し.
				break;
			case _PHASE_TOUCH:
				// タッチ中.
				_phaseTouch();
				break;
			case _PHASE_ACCEL:
				// タッチ解放後の慣性.
				_phaseAccel();
				break;
			case _PHASE_STOP:
				// 出力がなくなった.
				_phaseStop();
				break;
			case _PHASE_BOUND:
				// 戻る.
				_phaseBounds();
				break;
		}
	}

	//--------------------------------
	/** ドラッグを開始.
	 */
	public virtual void touchStart( float pos )
	{
		// Records where the content and the pointer were at press time; later moves are measured
		// from these.
		_dragScrollPos = _scrollPos ;
		_dragStartPos = pos;
		_dragAccel = 0 ;
		_accelPos = pos ;
		_pushTime = 0 ;
		_bScroll = false;
		_phase = _PHASE_TOUCH ;
	}

	//--------------------------------
	/** ドラッグ移動.
	 * 押下をしている.
	 */
	public virtual bool touchMove( float pos )
	{
		if ( _phase == _PHASE_TOUCH ){
			if ( pos != _accelPos  ){
				// 前回タッチ際座標と比較して、移動量の正負を調べる.
				// dragMove用_dragAccel.
				float oldAccel = _dragAccel;
				// Pointer movement since the last event, truncated to int and limited to
				// ±_accelMax, becomes the speed. Within one direction the larger of old and new is
				// kept, so a slow final move does not lose a fast flick.
				_dragAccel = ZnUtils.limit( (pos - _accelPos).toInt(), -_accelMax, _accelMax );
				if ( oldAccel != 0.0f ){
					if ( (oldAccel < 0.0)&&(_dragAccel < 0.0)&&(oldAccel < _dragAccel ) ||
					     (oldAccel > 0.0)&& (_dragAccel > 0.0)&&(oldAccel > _dragAccel ) ){
						_dragAccel = oldAccel;
					}
				}
				_accelPos = pos ;
			}

			if ( !_bScroll ){
				// ドラッグ開始地点から_SCROLL_LENGTH以上移動したら、無効位置からタップ続行不可とする.
				if ( AScomp.Abs(pos - _dragStartPos ) * _displaySizeRatio >= _SCROLL_LENGTH ){
					_bScroll = true;
				}
			}

			if ( _bScroll ){
				// ドラッグ時のマウスの移動量をスクロール値に加算.
				float dragMove = pos - _dragStartPos ;
				// The whole distance from the press point is applied once scrolling starts, so the
				// content jumps to follow the pointer.
				_scrollPos = _dragScrollPos + dragMove;

				// 移動中に範囲外へ出たときの処理.
				_checkTouchMoveBounds();
			}
		}
		return ( _phase == _PHASE_TOUCH );
	}

	//--------------------------------
	/** 移動中に範囲外へ出たときの処理.
	 */
	protected virtual void _checkTouchMoveBounds()
	{
		// 移動中に範囲外にでると動きがすくなる処理.
		if ( _scrollPos > 0 ){
			// Overshoot is cut to a third. Example: size 1000 and a raw -1090 give -1000 + (-90 ×
			// 0.333), about -1030.
			_scrollPos *= _SCROLL_OUT_RESILENCY_RATIO ;
		}else if ( _scrollPos < -_scrollSize ){
			_scrollPos = -_scrollSize + (_scrollPos + _scrollSize) * _SCROLL_OUT_RESILENCY_RATIO ;
		}
	}

	//--------------------------------
	/** 押下（ドラッグ）終了.
	 * 解放をしていると、_PHASE_TOUCH を終了.
	 * 返すのはクリック判定のbool.
	 */
	public virtual bool touchEnd( float pos )
	{
		// Only a release during the touch phase counts; the return value is true just for a
		// release that never scrolled.
		if ( _phase ==  _PHASE_TOUCH ){
			// 解放.
			// ボタンを離した.
			_phase =  _PHASE_NONE ;

			// 自動スクロール開始.
			_touchEndCheckBound();

			// スクロールし終わったか、跳ね返っている最中なら、移動量を調整する.
			if ( _bScroll && _phase == _PHASE_NONE) {
				// A release out of range bounces instead of coasting, because the bound check has
				// already moved the phase off none.
				_touchEndAfter();
			}

			// スクロールの情報で、クリックかどうか返す.
			if ( !_bScroll ){
				// ドラッグしていないならクリックとして返す.
				return true;
			}
		}
		return false;
	}

	//--------------------------------
	/** _touchEndで解放を押したとき、範囲内かどうかチェック.
	 */
	protected virtual void _touchEndCheckBound()
	{
		//--------------
		// 範囲確認.
		// setScrollSizeでも毎回チェック.
		if ( _scrollPos > 0 || _scrollPos < -_scrollSize ){
			// The bounce targets the nearest edge: 0 above the range, -_scrollSize below it.
			_bound( _scrollPos, (_scrollPos > 0 ? 0 : -_scrollSize ) ) ;
		}
	}

	// タッチが発生していれば状態を_PHASE_ACCELに移行.
	protected virtual void _touchEndAfter()
	{
		_phase = _PHASE_ACCEL;
	}

	//--------------------------------
	/** _touchEndで解放を押したとき、範囲外にいる場合、範囲内に戻す.
	 * 戻る位置.
	 */
	protected virtual void _bound( float start, float end )
	{
		_boundStart = start;
		_boundEnd = end;
		_boundFrame = _BOUND_FRAME;

		_phase = _PHASE_BOUND;
	}

	//--------------------------------
	/** _PHASE_TOUCHをコントロール.
	 */
	protected virtual void _phaseTouch()
	{
		// 押しっぱなして、移動中もドラッグが続いていた場合.
		_pushTime ++;
		// 抜けるときにちょっと抜く.
		if ( _dragAccel != 0 ){
			// Held speed decays to 0.9 × speed − 1 per frame for positive speed, so 20 becomes 17,
			// then 14.3. Below 1 it is set to 0, so holding still removes the inertia.
			_dragAccel -= _dragAccel / _DRAG_DEACCEL_DIV - ((_dragAccel < 0) ? _DRAG_DEACCEL_SUB  : -_DRAG_DEACCEL_SUB );
			if ( AScomp.Abs(_dragAccel) < _DRAG_DEACCEL_SUB ){
				_dragAccel = 0 ;
			}
		}
	}

	//--------------------------------
	/** _PHASE_ACCELをコントロール.
	 */
	protected virtual void _phaseAccel()
	{
		// Coasts only while in range; leaving the range hands over to _phaseStop in the same
		// frame.
		if ( (_scrollPos <= 0) && (_scrollPos >= -_scrollSize) ){
			_scrollPos += _dragAccel ;
			// Slow decay: a speed of 10 becomes 10 − 0.4 − 0.1 = 9.5.
			_dragAccel -= _dragAccel / _DEACCEL_DIV - ((_dragAccel < 0) ? _DEACCEL_SUB : -_DEACCEL_SUB );
			if ( AScomp.Abs(_dragAccel) < _DEACCEL_SUB ){
				// ピタッと止まる.
				_phase = _PHASE_NONE ;
			}
		}else{
			_phase = _PHASE_STOP ;
			_phaseStop();
		}
	}

	//--------------------------------
	/** 範囲外に出た際の挙動方法.
	 */
	protected virtual void _phaseStop()
	{
		// ドラッグをやめると移動が減速して止まる.
		_scrollPos += _dragAccel ;
		// Strong decay out of range: 30 becomes 30 − 25 − 2 = 3. The next frame gives −1.5, whose
		// size is below 2, and the bounce starts.
		_dragAccel -= _dragAccel / _SCROLL_OUT_DEACCEL_DIV - ((_dragAccel < 0) ? _SCROLL_OUT_DEACCEL_SUB : -_SCROLL_OUT_DEACCEL_SUB );
		if ( AScomp.Abs(_dragAccel) < _SCROLL_OUT_DEACCEL_SUB ){
			_bound( _scrollPos, (_scrollPos > 0 ? 0 : -_scrollSize ) );
		}

	}

	//--------------------------------
	/** バウンドのアニメパターン読み出し.
	 */
	protected virtual void _phaseBounds()
	{
		// 戻る動き.
		_boundFrame --;
		// _boundFrame is decremented first, so the frames passed to Interpolate run from 5 down to
		// 0 and the phase ends on the frame that uses 0.
		_scrollPos = Interpolate.GetF( _BOUND_FRAME, 0, _boundStart, _boundEnd, -(_boundStart - _boundEnd ) / 4, _boundFrame );

		// 止まる位置.
		if ( _boundFrame == 0 ){
			_phase = _PHASE_NONE;
		}
	}

	//--------------------------------
	/** ボタンで操作したいときに使用
	 * 慣性を消してドラッグ位置を移動した位置へもっていく.
	 */
	public void resetAccel( float scrollPos )
	{
		// For button control: drops any motion and places the content directly at the given
		// offset.
		_dragAccel = 0;
		_scrollPos = scrollPos;
		_phase = _PHASE_NONE;
	}
}
