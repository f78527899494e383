/*
 * Plays a winged hop of the icon between camps by wrapping it inside an animation clip loaded from
 * a resource. The constructor already scrolls toward the source camp, and start() only sets the
 * first phase and disables input. Control() waits for that scroll and plays the in label. When the
 * clip reaches stay, it either finishes, if m_jumpEnd was set, or scrolls to the destination and
 * fires the optional move-out callback. After the field stops, the icon is wrapped again under the
 * destination's CarriageNull, plays out, and is unwrapped at end.
 */
using pumpkin.display;

public class AreaEffectWingMove : AreaEventBase {
	//移動にかかるフレーム
	const int MOVE_FRAME = 12;

	//ジャンプにかかるフレーム
	const int JUMP_FRAME = 12;

	//動作ステップ
	const int STEP_NONE = 0;
	const int STEP_START_MOVE = 1;
	const int STEP_JUMP = 2;
	const int STEP_NEXT_MOVE = 3;
	const int STEP_LAND = 4;
	const int STEP_FINISH = 10;

	//フィールド
	AreaMapField _field;

	//アイコン
	MovieClip _icon;

	//移動先キャンプ
	AreaCamp	_fromCamp;
	AreaCamp 	_toCamp;

	//ジャンプ・アニメ
	MovieClip _animeMc;
	
	ZnCallback.DefaultCallback _cbMoveOut;

	//動作ステップ
	int _phase;

	//着地音
	bool	_bLandSe;
	bool	_jumpEnd;

	/*----------------
	 * constractor
	 * @param fromCamp
	 * @param toCamp
	 -----------------*/
	public AreaEffectWingMove( AreaMapField field, MovieClip icon, AreaCamp fromCamp, AreaCamp toCamp, ZnCallback.DefaultCallback cbMoveOut ) {
		_field= field;
		_icon= icon;
		_fromCamp= fromCamp;
		_toCamp=   toCamp;

		//データセット
		_animeMc= ResourceManager.getInstance().createResource( "RulerMc",  "UserInterface/CartIcon.swf" );
		_cbMoveOut= cbMoveOut;

		//移動先を決める
		_field.startMoveToIcon( _fromCamp );

		//フェーズ・セット
		_phase= STEP_NONE;
	}

	/// <summary>
	/// Write-only. When true, the effect ends once the in animation reaches stay instead of
	/// travelling on.
	/// </summary>
	public bool  m_jumpEnd {
		set { _jumpEnd= value;}
	}

	public override void start() {
		//ジャンプアニメスタート
		_phase= STEP_START_MOVE;

		//操作禁止させる
		InputManager.getInstance().inputEnable( false );
	}

/*------------------
	バルーン移動を使う場合は、動き終わった時点でこれを呼ぶ
--------------------*/
	public void startMovementIn() {
		start();
		_startMove();
		// Skips the take-off and goes straight to waiting for the field to stop. With _bLandSe
		// false, arrival plays no sound.
		_phase= STEP_NEXT_MOVE;

		ZnUtils.playLabel( _animeMc, "stay" );
		_bLandSe= false;
	}

	// コントロール
	public override bool Control() {
		switch( _phase ) {
		//スタート位置からの移動
		case STEP_START_MOVE:
			if( _field.isMove() == false  ) {
				//スタートインのアニメ準備する
				_startMove();

				//アニメスタート
				ZnUtils.playLabel( _animeMc, "in" );
				AsSoundManager.getInstance().playSe(63);
				//アニメ終了を待つ
				_phase= STEP_JUMP;
			}
			break;
		//ジャンプアニメ 実行
		case STEP_JUMP:
			// Reset on every frame so the icon stays centred in the clip's iconMc slot while the
			// label plays.
			_icon.x= 0;
			_icon.y= 0;
			//一番最後まで来たら
			if ( AScomp.currentFrameLabel( _animeMc ) == "stay" ) {

				if ( _jumpEnd ) {
					_phase= STEP_FINISH;
				} else {
					_field.startMoveToIcon( _toCamp );
					_phase= STEP_NEXT_MOVE;
					
					if ( _cbMoveOut != null ) {
						_cbMoveOut();
					}
				}
			}
			break;
		//次の拠点へ移行する
		case STEP_NEXT_MOVE:
			if ( _field.isMove() == false ) {
				_icon.x= 0;
				_icon.y= 0;
				(_toCamp.getIconMc().getChildByName( "CarriageNull" ) as DisplayObjectContainer ).addChild( _icon );
				// The icon's parent is now CarriageNull, so the clip is added there and the icon
				// is moved into its iconMc slot for the landing animation.
				_icon.parent.addChild( _animeMc );
				( _animeMc.getChildByName( "iconMc" ) as DisplayObjectContainer ).addChild( _icon );
				ZnUtils.playLabel( _animeMc, "out" );

				_phase= STEP_LAND;
				
	            if ( _bLandSe )
	            {
					AsSoundManager.getInstance().playSe(63);
				}
			}
			break;
		case STEP_LAND:
			_icon.x= 0;
			_icon.y= 0;
			if ( AScomp.currentFrameLabel( _animeMc ) == "end" ) {
				// At end, the icon takes the clip's position and moves back to the clip's parent
				// before the clip is removed, which undoes the wrap.
				_icon.x= _animeMc.x;
				_icon.y= _animeMc.y;
				_animeMc.parent.addChild( _icon );
				_animeMc.parent.removeChild( _animeMc );
				_phase= STEP_FINISH;
			}
			break;
		case STEP_FINISH:
			return false;
		}

		return true;
	}

	//移動セット
	void _startMove() {
		// The clip takes the icon's position and the icon is zeroed inside it, so the wrapped icon
		// is drawn where it was.
		_animeMc.x= _icon.x;
		_animeMc.y= _icon.y;
		_icon.x= 0;
		_icon.y= 0;

		_icon.parent.addChild( _animeMc );
		(_animeMc.getChildByName( "iconMc" ) as DisplayObjectContainer).addChild( _icon );
	}

	public override void Release() {
		base.Release();
		InputManager.getInstance().inputEnable( true );
	}
}
