/*
 * Moves the icon from one camp to another without a fade. start() scrolls the field to the source
 * camp, prepares a holder clip at the icon's grandparent scale and disables input. Control() waits
 * for that scroll to end, then lifts the icon into the holder on priority layer 1 and scrolls to
 * the destination camp. When the field stops, it reparents the icon under that camp and returns
 * false from then on. Release() re-enables input.
 */
using pumpkin.display;

public class AreaEffectMove : AreaEventBase {
	//移動にかかるフレーム
	const int MOVE_FRAME = 12;

	//ジャンプにかかるフレーム
	const int JUMP_FRAME = 12;

	//動作ステップ
	const int STEP_NONE = 0;
	const int STEP_START_MOVE = 1;
	const int STEP_NEXT_MOVE = 3;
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
	 * @param fromCamp
	 * @param toCamp
	 -----------------*/
	public AreaEffectMove( AreaMapField field, MovieClip icon, AreaCamp fromCamp, AreaCamp toCamp ) {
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
		_baseMc.scaleX= _icon.parent.parent.scaleX;
		_baseMc.scaleY= _icon.parent.parent.scaleY;
		//ジャンプアニメスタート
		_phase= STEP_START_MOVE;

		//操作禁止させる
		InputManager.getInstance().inputEnable( false );
	}

	// コントロール
	public override bool Control() {
		switch( _phase ) {
		//スタート位置からの移動
		case STEP_START_MOVE:
			// Waits for the scroll started in start() to end, so that the stage position read next
			// is final.
			if( _field.isMove() == false  ) {
				//スタートインのアニメ準備する
				_centerPos= new AsPoint( _icon.localToGlobal( new AsPoint().v  ) );
				//終了したらレイヤー変更
				ProcessMain.getInstance().getPriority(1).addChild( _baseMc );
				_baseMc.addChild( _icon );
				_baseMc.x= _centerPos.x;
				_baseMc.y= _centerPos.y;
				_field.startMoveToIcon( _toCamp );
				_phase= STEP_NEXT_MOVE;
			}
			break;
		//次の拠点へ移行する
		case STEP_NEXT_MOVE:
			if ( _field.isMove() == false ) {
				_icon.x= 0;
				_icon.y= 0;
				// The icon is placed at 0,0 just below the CarriageNull marker, as in the fade
				// version, and the empty holder is then removed.
				_toCamp.getIconMc().addChildAt( _icon, _toCamp.getIconMc().getChildIndex( _toCamp.getIconMc().getChildByName( "CarriageNull" ) ) );
				_baseMc.parent.removeChild( _baseMc );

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
		InputManager.getInstance().inputEnable( true );
	}
};
