/*
 * Moves the icon from one camp to another behind a white fade. start() scrolls the field toward
 * the source camp, builds a holder clip at the scale of the icon's grandparent and disables input.
 * Each Control() call advances the out, move, wait and in phases and returns false only from the
 * finish phase. While the screen is white, the icon is lifted into the holder on priority layer 1
 * and the field moves to the destination camp. The icon is then reparented under that camp and the
 * fade reverses. Release() re-enables input.
 */
using pumpkin.display;

public class AreaEffectGoto : AreaEventBase {
	//移動にかかるフレーム
	const int MOVE_FRAME = 12;

	//ジャンプにかかるフレーム
	const int JUMP_FRAME = 12;

	//動作ステップ
	const int STEP_NONE = 0;
	const int STEP_OUT = 1;
	const int STEP_MOVE = 2;
	const int STEP_WAIT = 3;
	const int STEP_IN = 4;
	const int STEP_FINISH = 10;

	//フィールド
	AreaMapField _field;

	//アイコン
	MovieClip _icon;

	//移動先キャンプ
	AreaCamp	_fromCamp;
	AreaCamp 	_toCamp;

	//中央座
	AsPoint		_centerPos;
	MovieClip	_baseMc;

	//動作ステップ
	int _phase;

	//着地音
	bool	_bLandSe;

	/*----------------
	 * constractor
	 * @param fromCamp 移動元キャンプ
	 * @param toCamp   移動先キャンプ
	 -----------------*/
	public AreaEffectGoto( AreaMapField field, MovieClip icon, AreaCamp fromCamp, AreaCamp toCamp ) {
		_field= field;
		_icon= icon;
		_fromCamp= fromCamp;
		_toCamp=   toCamp;

		//フェーズ・セット
		_phase= STEP_NONE;
	}

	public override void start() {
		//移動先を決める
		_field.startMoveToIcon( _fromCamp );
		_baseMc= new MovieClip();
		// The holder copies the grandparent's scale so the icon keeps its on-screen size once it
		// leaves the field's hierarchy.
		_baseMc.scaleX= _icon.parent.parent.scaleX;
		_baseMc.scaleY= _icon.parent.parent.scaleY;

		//フェードアウト
		_phase= STEP_OUT;

		//操作禁止させる
		InputManager.getInstance().inputEnable( false );
	}

	// コントロール
	public override bool Control() {
		switch( _phase ) {
		case STEP_OUT:		// 画面を隠蔽してる間に
			AsSoundManager.getInstance().playSe(93);
			ProcessMain.getInstance().fadeOut( Config.DEFAULT_FADE_FRAME, Fade.FadeType.White );
			_phase= STEP_MOVE;
			break;
		case STEP_MOVE:
			// Runs only after the fade-out has stopped. The icon's origin is converted to stage
			// coordinates and the holder is placed there, so the icon does not jump when it moves
			// to layer 1.
			if ( ProcessMain.getInstance().isFadeStop() ) {
				//ジャンプ
				_centerPos= new AsPoint( _icon.localToGlobal( new AsPoint().v  ) );
				//終了したらレイヤー変更
				ProcessMain.getInstance().getPriority(1).addChild( _baseMc );
				_baseMc.addChild( _icon );
				_baseMc.x= _centerPos.x;
				_baseMc.y= _centerPos.y;
	
				_field.startMoveToIcon( _toCamp, null, 1.0f, 30 );
				_phase= STEP_WAIT;
			}
			break;
		case STEP_WAIT:
			if ( _field.isMove() == false ) {
				_icon.x= 0;
				_icon.y= 0;
				// The icon is reset to 0,0 and inserted at the index of the child named
				// CarriageNull, which puts it directly beneath that marker in the destination
				// camp's icon clip.
				_toCamp.getIconMc().addChildAt( _icon, _toCamp.getIconMc().getChildIndex( _toCamp.getIconMc().getChildByName( "CarriageNull" ) ) );
				_baseMc.parent.removeChild( _baseMc );
				
				AsSoundManager.getInstance().playSe(94);
				ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );

				_phase= STEP_IN;
			}
			break;
		case STEP_IN:
			if ( ProcessMain.getInstance().isFadeStop() ) {
				_phase= STEP_FINISH;
			}
			break;
		case STEP_FINISH:
			return false;
		}

		return true;
	}

	public override void Release() {
		base.Release();
		// start() disabled input, and only this call turns it back on.
		InputManager.getInstance().inputEnable( true );
	}
}
