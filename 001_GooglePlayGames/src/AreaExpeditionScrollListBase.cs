/*
 * Scrolls a list of MovieClip rows inside a mask, driven by the up and down buttons, by dragging
 * the barMc thumb, and by clicks on the barGuid track. _setup() needs _aListItem filled and
 * _lineSize set, because it counts the items and divides by the line size. It derives the thumb's
 * travel limits, the visible row count and the largest scroll position. _dispLine() attaches only
 * the visible rows under nextNull and moves the thumb. _bDrag is shared by the handlers, so the
 * buttons and track clicks do nothing during a drag.
 */
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class AreaExpeditionScrollListBase {
	protected	ArrayList _aListItem;

	protected	MovieClip	_baseMc;

	//テキスト表示用
	protected	ButtonBase	_upButton;
	protected	ButtonBase	_downButton;
	//ドラッグ
	protected	float		_upLimit;
	protected	float		_downLimit;
	protected	int			_scrollSize;
	protected	int			_scrollPos;
	protected	int			_viewSize;

	protected	int			_lineSize;
	protected	bool		_bEnable		=	false;
	protected	bool		_bDrag			=	false;


	/*------------------
	 * constractor
	 --------------------*/
	public AreaExpeditionScrollListBase( MovieClip baseMc ) {
  		_baseMc= baseMc;

		_aListItem	= new ArrayList();

		//ボタン
		_upButton		= new ButtonBase( _baseMc.getChildByName( "upBtn" ), _clickUp );
		_downButton		= new ButtonBase( _baseMc.getChildByName( "downBtn" ), _clickDown );
	}

	// プロトタイプ　メソッド
	protected void _setup() {
		// The thumb's centre travels from half its height below the top of the track to half its
		// height above the bottom. For example, track y 100, track height 200 and thumb height 40
		// give limits 120 and 280.
		_upLimit		= _baseMc.getChildByName( "barGuid" ).y + _baseMc.getChildByName( "barMc" ).height/2;
		_downLimit		= _baseMc.getChildByName( "barGuid" ).y + _baseMc.getChildByName( "barGuid" ).height - _baseMc.getChildByName( "barMc" ).height/2;
		// The number of rows that fit in the mask, minus one. For example, mask height 250 and
		// line size 40 give floor(6.25 - 1) = 5.
		_viewSize		= AScomp.toInt( Mathf.Floor( _baseMc.getChildByName( "maskMc" ).height / _lineSize - 1 ) );	//少し小さめに
		// With 12 items and 5 visible, positions 0 to 7 are valid. Fewer items than visible rows
		// gives 0. The list starts at the last position, showing its final rows.
		_scrollSize		= _aListItem.Count - _viewSize;
		if ( _scrollSize < 0 ) {
			_scrollSize= 0;
		}
		//位置を一番したからにしる
		_scrollPos		= _scrollSize;
	}

	//開放
   	public void release() {
   		_releaseText();
   	}

   	protected void _releaseText()
   	{
		// Detaches every row and replaces the list with an empty one, ready to be refilled.
		foreach( MovieClip item in _aListItem )
		{
			if ( item.parent != null )
			{
				item.parent.removeChild( item );
			}
		}

		_aListItem= new ArrayList();
	}


	// 処理
	public void control() {
	}

	public void start() {
		ButtonManager.getInstance().addButton( _upButton );
		ButtonManager.getInstance().addButton( _downButton );
		InputManager.getInstance().addMouseCallback( this, 0, _cbMove, _cbClick, _cbUp, _cbDown );
		_bEnable	= true;
	}

	public void stop() {
		_bEnable	= false;
		InputManager.getInstance().delMouseCallback( this );
		ButtonManager.getInstance().delButton( _upButton );
		ButtonManager.getInstance().delButton( _downButton );
	}

	// ボタンの制御可否
	public void enable( bool bEnable ) {
		_bEnable		= bEnable;
	}

	// ラインを引く
	protected void _dispLine( bool bCursor = true ) {
		// srdx counts only visible rows, so the first visible item always takes slot 0 whatever
		// its index.
		int srdx= 0;
		for( int i = 0, cnt = _aListItem.Count; i < cnt; ++i ) {
			if( i >= _scrollPos && i < _scrollPos + _viewSize ) {
				_addDisplay( i );
				_setPosition( i, srdx );
				srdx++;
			}
			else {
				_delDisplay( i );
			}
		}

		if ( bCursor ) {
			// Places the thumb in proportion along its travel, then bounds it with
			// ZnUtils.limitNumber. For example, limits 120 and 280, _scrollSize 7 and _scrollPos 7
			// put it at 280.
			_baseMc.getChildByName( "barMc" ).y= ( ( _downLimit - _upLimit ) / _scrollSize * _scrollPos ) + _upLimit;
			_baseMc.getChildByName( "barMc" ).y= ZnUtils.limitNumber( _baseMc.getChildByName( "barMc" ).y, _upLimit, _downLimit );
		}
	}

	// ポジションセット
	// 今そのオブジェクトがあるところに、何番目に表示されているという情報で座標を設定する
	protected void _setPosition( int idx, float pos ) {
		// 座標計算 
		MovieClip mc= _aListItem[ idx ] as MovieClip;
		// Rows are centred in their slots: with line size 40, slot 2 sits at y 100.
		mc.y  = pos * _lineSize  +  _lineSize / 2;
	}

	// 表示
	protected void _addDisplay( int idx ) {
		MovieClip mc= _aListItem[ idx ] as MovieClip;
		( _baseMc.getChildByName( "nextNull" ) as DisplayObjectContainer ).addChild( mc );
	}

	// 削除
	protected void _delDisplay( int idx ) {
		MovieClip mc= _aListItem[ idx ] as MovieClip;
		if ( mc.parent != null ) {
			mc.parent.removeChild( mc );
		}
	}

	// ここからボタンコールバック
	// 上
	protected void _clickUp( ButtonBase button, AsPoint pt ) {
		// Ignored during a drag. The position moves one row and never leaves the range 0 to
		// _scrollSize.
		if ( !_bDrag ) {
			if ( _scrollPos > 0 ) {
				_scrollPos--;
			}

			_dispLine();
		}
	}

	// 下
	protected void _clickDown( ButtonBase button, AsPoint pt ) {
		if ( !_bDrag ) {
			if ( _scrollPos < _scrollSize ) {
				_scrollPos++;
			}

			_dispLine();
		}
	}

	// ここからハンドラ
	//マウス移動
	protected bool _cbMove( CEvent e ) {
		MouseEvent e2 = e as MouseEvent;

		if ( _bEnable) {
			// The pointer's stage y is made relative to the list origin and bounded to the limits.
			// The thumb's share of its travel then maps to a row. For example, y 200 with limits
			// 120 and 280 and _scrollSize 7 gives 0.5 × 7 = 3.5 before AScomp.toInt.
			if ( _bDrag ) {
				//ドラッグ中なら
				AsPoint pt= new AsPoint( _baseMc.localToGlobal( new AsPoint().v ) );
				_baseMc.getChildByName( "barMc" ).y= ZnUtils.limitNumber( e2.stageY - pt.y, _upLimit, _downLimit					 );
				_scrollPos= AScomp.toInt( ( _baseMc.getChildByName( "barMc" ).y - _upLimit ) / ( _downLimit - _upLimit ) * _scrollSize );

				// The thumb is not moved again here, so it follows the pointer rather than
				// snapping to a row position.
				_dispLine( false );
			}

			//ボタンを光らせる
			ZnUtils.StopLabel( _baseMc.getChildByName( "barMc" ), ( AScomp.hitTestPoint( _baseMc.getChildByName( "barMc" ), e2.stageX, e2.stageY ) ? "onMouse" : "offMouse" ) );
		}

		return false;
	}

	protected bool _cbUp( CEvent e ) {
		if ( _bDrag && _bEnable ) {
			//この時点でドラッグ終了
			_bDrag= false;
			// On release, the row is recomputed from where the thumb ended, and the arrow buttons
			// disabled at press time are turned back on.
			_scrollPos= AScomp.toInt( ( _baseMc.getChildByName( "barMc" ).y - _upLimit ) / ( _downLimit - _upLimit ) * _scrollSize );
			_dispLine( false );

			//ボタンを有効化
			_upButton.enable( true );
			_downButton.enable( true );
			TargetCursor.getInstance().setCatch( false );

			// Of this class's mouse handlers, only this one returns true, and only when it ends a
			// drag.
			return true;
		}

		return false;
	}

	protected bool _cbDown( CEvent e ) {
		MouseEvent e2 = e as MouseEvent;

		if ( !_bDrag ) {
			// A press on the thumb starts a drag, disables both arrow buttons and sets the
			// cursor's catch state until release.
			if ( AScomp.hitTestPoint( _baseMc.getChildByName( "barMc" ), e2.stageX, e2.stageY ) && _bEnable  ) {
				_bDrag= true;
				//通常ボタンを無効にする
				_upButton.enable( false );
				_downButton.enable( false );
				TargetCursor.getInstance().setCatch( true );
			}
		}

		return false;
	}

	protected bool _cbClick( CEvent e ) {
		MouseEvent e2= e as MouseEvent;

		//バー以外のところ、バーを越えている場合
		if ( !_bDrag ) {
			// A click on the track outside the thumb pages by _viewSize rows: above the thumb's
			// origin pages up, otherwise down. The result is clamped to the range 0 to
			// _scrollSize. For example, from 7 with 5 visible, a click above gives 2.
			if ( !AScomp.hitTestPoint( _baseMc.getChildByName( "barMc" ), e2.stageX, e2.stageY ) && _bEnable ) {
				//下にある？
				if ( AScomp.hitTestPoint( _baseMc.getChildByName( "barGuid" ), e2.stageX, e2.stageY )  ) {
					AsPoint pt= new AsPoint( _baseMc.getChildByName( "barMc" ).localToGlobal( new AsPoint().v ) );
					if ( pt.y > e2.stageY ) {
						_scrollPos-= _viewSize;
					} else {
						_scrollPos+= _viewSize;
					}

					//バーを出来る限り上、下にくっつける
					_scrollPos= ZnUtils.limit( _scrollPos, 0, _scrollSize );

					_dispLine();
				}
			}
		}

		return false;
	}
}
