/*
 * Base for one entry in a scrolled list. construct wraps a marker MovieClip in a new Sprite. The
 * owning list attaches that sprite with setParent, passes pointer input to touch, longTouch,
 * touchDown and onMouse, and calls control each frame. Input is tested first against buttons
 * registered with _addButton, then against the item's own hit area. Accepted touches are reported
 * through the callbacks set by setTouchCallback, each guarded by the matching abstract hook.
 * Optional children named sizeBase and selectBase set the size and hit area, and _bDesplayed makes
 * _inRange and _outOfRange fire once per entry and exit.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/**
 * スクロール内項目基底クラス
 */
public abstract class ScrollViewItemBase : EventDispatcherEx
{
	/// <summary>
	/// Leaves every field unset, so a subclass using this constructor must call construct before
	/// the item is attached or touched, since those paths read _mc, _baseSpr and _aButton.
	/// </summary>
	public ScrollViewItemBase() {}

	public ScrollViewItemBase( MovieClip mc ) {
		construct( mc );
	}

	// 有効か(trueならタッチ判定する)
	protected bool _bEnable;

	// 項目のベース
	protected Sprite _baseSpr;

	// 基礎サイズ
	public Sprite m_sprite { get{ return _baseSpr;} }
	public Rectangle m_rect { get{ return _getRect();} }
	public float m_size { get{ return _getScrollSize();} }

	// コールバック関数
	protected ScrollViewBase.CallbackFunc _cbTouchStart;
	protected ScrollViewBase.CallbackFunc _cbLongTouch;
	protected ScrollViewBase.CallbackFunc _cbTouchDown;
	protected ScrollViewBase.CallbackFunc _cbTouchEnd;

	// 項目に関連するボタン
	protected System.Collections.ArrayList _aButton;

	// 反応中のボタン
	protected ButtonBase _onButton;

	// コールバックが呼ばれた時にCallbackFuncが呼ばれるか
	protected bool _bCallback;
	public bool m_bCallback { get{ return _bCallback;} }

	// 初回表示時に一度だけ_afterLoadを呼ぶ.
	private bool _bAfterLoad;
	/// <summary>
	/// True from setParent until control sees the detached sprite leave the band; while it is true,
	/// setParent skips _inRange.
	/// </summary>
	protected bool _bDesplayed;

	// スクロール用markerMovieClip
	protected MovieClip _mc;

	// ボタンを掴んでいるかどうか
	protected bool _bOnBUtton;

	/**
	 * 初期化
	 */
	public void construct( MovieClip mc ) {
		// Calling construct again discards registered buttons and hover state, and clearing
		// _bAfterLoad makes the next setParent run _afterLoad again.
		_mc = mc;
		_baseSpr = new Sprite();
		_baseSpr.addChild( _mc );
		_aButton = new System.Collections.ArrayList();

		// コールバックが呼ばれたらcallbackFuncを呼ぶ
		_bCallback = true;
		_bAfterLoad = false;

		// 反応中のボタン
		_onButton = null;
	}

	/// <summary>
	/// After this, _mc and _baseSpr are null, so the item must not be attached, touched or
	/// controlled again without another construct.
	/// </summary>
	public override void release() {
		_cbTouchStart = null;
		_cbLongTouch = null;
		_cbTouchDown = null;
		_cbTouchEnd = null;
		if( _mc != null && _mc.parent != null ) {
			_mc.parent.removeChild( _mc );
		}
		_mc = null;

		if( _baseSpr != null && _baseSpr.parent != null ) {
			_baseSpr.parent.removeChild( _baseSpr );
		}
		_baseSpr = null;
	}

	/**
	 * MC設定関数
	 */
	public void setParent( MovieClip parentMc ) {
		// On the first attach _afterLoad runs before _inRange; re-attaching after control has
		// fired _outOfRange calls _inRange again, while re-attaching a still-displayed item calls
		// neither.
		parentMc.addChild( m_sprite );
		if( !_bAfterLoad ) {
			_afterLoad();
			_bAfterLoad = true;
		}
		if( !_bDesplayed ) {
			_inRange();
			_bDesplayed = true;
		}
	}
	public void removeParent() {
		if( m_sprite.parent != null ) {
			m_sprite.parent.removeChild( m_sprite );
		}
	}

	protected virtual void _afterLoad() {}

	/**
	 * コールバック関数の登録
	 */
	public virtual void setTouchCallback( ScrollViewBase.CallbackFunc cbStart, ScrollViewBase.CallbackFunc cbLongTouch, ScrollViewBase.CallbackFunc cbTouchDown, ScrollViewBase.CallbackFunc cbEnd = null ) {
		_cbTouchStart = cbStart;
		_cbLongTouch = cbLongTouch;
		_cbTouchDown = cbTouchDown;
		_cbTouchEnd = cbEnd;
	}

	/**
	 * 更新処理
	 */
	public virtual void control() {
		// Hover is dropped as soon as the pointer is off every registered button, even if it is
		// still over the item.
		if( _bOnBUtton && _getHitButton( InputManager.getInstance().getPoint() ) == null ) {
			_offMouseItem();
		}
		// スクロール範囲外に出たリリースMCを遅延リリースする
		if( m_sprite != null && m_sprite.parent == null && _bDesplayed ) {
			Rectangle rect = AScomp.getRect( m_sprite, ProcessMain.getInstance().getPriority( 1 ) );
			if( rect.bottom < -288f || rect.top > 864f ) {
				_outOfRange();
				_bDesplayed = false;
			}
		}
	}
	// スクロール範囲外に出た時に呼ばれる(強調表示を解くようにする)
	protected virtual void _outOfRange() {}
	// スクロール範囲に入った時に呼ばれる
	protected virtual void _inRange() {}

	protected abstract bool _touch();		// タッチした際の挙動
	protected abstract bool _longTouch();		// 長押しの呼動
	protected abstract bool _touchDown();	 // スルータッチの挙動

	/**
	 * 有効か
	 */
	public virtual void enable( bool bEnable ) {
		// Acts only on a change, so enable(false) right after construct does nothing because
		// _bEnable starts false.
		if( _bEnable != bEnable ) {
			_bEnable = bEnable;

			_buttonEnable( bEnable );
		}
	}

	/**
	 * ヒットチェック処理
	 * タッチされたら実行ボタンを返却する
	 */
	// 実行ボタンが見つからない場合のタッチ反応
	public virtual bool touch( AsPoint pos ) {
		// A hit on a registered button wins: the button is clicked and the touch-start callback
		// fires without consulting _touch or playing the sound. Otherwise the item area is tested,
		// and the result reports the hit even when _touch vetoes the callback.
		bool bTouch = _checkHitButton( pos );
		if( !bTouch ) {
			bTouch = _checkTouch( pos );
			if( bTouch && _touch() ) {
				touchStart();
			}
		}
		return bTouch;
	}

	/**
	 * 項目タッチ時の処理
	 */
	public virtual void touchStart() {
		AsSoundManager.getInstance().playSe( 17, 1f, 2, 0 );
		_touchStart( this );
	}

	/**
	 * 長時間タップを押した場合の処理
	 */
	public virtual bool longTouch( AsPoint pos ) {
		// Buttons are ignored here, and the hit is returned whether or not _longTouch lets the
		// callback run.
		bool bTouch = _checkTouch( pos );
		if( bTouch && _longTouch() ) {
			_longTouchStart( this );
		}
		return bTouch;
	}

	/**
	 * タッチのみ反応する処理
	 */
	public virtual bool touchDown( AsPoint pos ) {
		bool bTouch = _checkTouch( pos );
		if( bTouch && _touchDown() ) {
			_touchDownStart( this );
		}
		return bTouch;
	}

	/**
	 * マウスがむいている処理
	 */
	public virtual void onMouse( AsPoint pos ) {
		if( _checkTouch( pos ) ) {
			_onMouseItem( pos );
		} else {
			_offMouseItem();
		}
	}

	public virtual void offMouse() {
		_offMouseItem();
	}

	/// <summary>
	/// With no button under the pointer the onMouse label is applied to the marker clip; with one,
	/// that button is highlighted and remembered so control and _offMouseItem can release it.
	/// </summary>
	protected virtual void _onMouseItem( AsPoint pos ) {
		ButtonBase butt = _getHitButton( pos );
		if( butt == null ) {
			ZnUtils.StopLabel( _mc, "onMouse" );
		} else {
			butt.onButton( pos );
			_onButton = butt;
			_bOnBUtton = true;
		}
	}

	protected virtual void _offMouseItem() {
		// Always applies the offMouse label and clears the remembered button, so it can be called
		// repeatedly.
		ZnUtils.StopLabel( _mc, "offMouse" );
		if( _onButton != null ) {
			_onButton.offButton(null);
		}
		_onButton = null;
		_bOnBUtton = false;
	}

	/**
	 * タッチ判定を返却
	 */
	public virtual bool isTouch( AsPoint pos ) {
		return _checkTouch( pos );
	}

	/**
	 * ヒット判定
	 */
	protected virtual bool _checkTouch( AsPoint pos ) {
		// A child named selectBase narrows the hit area; without it the whole marker clip is
		// tested.
		MovieClip selectMc = _mc.getChildByName( "selectBase" ) as MovieClip;
		if( selectMc == null ) {
			selectMc = _mc;
		}
		return AScomp.hitTestPoint( selectMc, pos.x, pos.y );
	}

	protected virtual void _touchStart( ScrollViewItemBase item ) {
		if( _cbTouchStart != null ) {
			_cbTouchStart( item );
		}
	}

	protected virtual void _longTouchStart( ScrollViewItemBase item ) {
		if( _cbLongTouch != null ) {
			_cbLongTouch( item );
		}
	}

	protected virtual void _touchDownStart( ScrollViewItemBase item ) {
		if( _cbTouchDown != null ) {
			_cbTouchDown( item );
		}
	}

	protected virtual void _touchEnd( ScrollViewItemBase item ) {
		if( _cbTouchEnd != null ) {
			_cbTouchEnd( item );
		}
	}

	/**
	 * サイズを返却
	 * （項目の専有サイズの計算時に使われるので必ずオーバライドしてください）
	 */
	protected virtual Rectangle _getRect() {
		// A child named sizeBase defines the bounds; otherwise the whole base sprite is measured,
		// in the space of getPriority(1).
		MovieClip baseMc = _mc.getChildByName( "sizeBase" ) as MovieClip;
		if( baseMc != null ) {
			return AScomp.getRect( baseMc, ProcessMain.getInstance().getPriority( 1 ) );
		}
		return AScomp.getRect( _baseSpr, ProcessMain.getInstance().getPriority( 1 ) );
	}

	protected virtual float _getScrollSize() {
		MovieClip baseMc = _mc.getChildByName( "sizeBase" ) as MovieClip;
		if( baseMc != null ) {
			return baseMc.height;
		}
		return _mc.height;
	}

	protected virtual void _addButton( ButtonBase button ) {
		_aButton.Add( button );
	}
	protected virtual void _delButton( ButtonBase button ) {
		// Rebuilds the list instead of removing in place and drops every reference-equal entry, so
		// a button added twice is removed completely.
		System.Collections.ArrayList a = new System.Collections.ArrayList();
		int count = _aButton.Count;
		for( int i=0; i<count; i++ ) {
			if( _aButton[ i ] != button ) {
				a.Add( _aButton[ i ] );
			}
		}
		_aButton = a;
	}

	protected virtual ButtonBase _getHitButton( AsPoint pos ) {
		// Buttons are tested in registration order and the first hit returns, so among overlapping
		// buttons the earliest added wins; an empty list gives null.
		int count = _aButton.Count;
		for( int i=0; i<count; i++ ) {
			ButtonBase b = _aButton[ i ] as ButtonBase;
			MovieClip mc = b.getMc();
			if( AScomp.hitTestPoint( mc, pos.x, pos.y ) ) {
				return b;
			}
		}
		return null;
	}

	// 実行を行う
	protected virtual bool _checkHitButton( AsPoint pos ) {
		ButtonBase b = _getHitButton( pos );
		if( b != null ) {
			b.clickButton( pos );
			_touchStart( this );
			return true;
		}
		return false;
	}

	protected virtual void _buttonEnable( bool bEnable ) {
		int count = _aButton.Count;
		for( int i=0; i<count; i++ ) {
			ButtonBase b = _aButton[ i ] as ButtonBase;
			b.enable( bEnable );
		}
	}
}
