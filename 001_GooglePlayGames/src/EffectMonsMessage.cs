/*
 * Shows a speech-bubble message above a battle monster. It opens with "in", closes with "out" and
 * asks for release at the "end" label. The monster is looked up by id each frame, so the bubble
 * follows the monster's caption position plus a vertical offset. An optional frame countdown
 * closes it automatically.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;

public class EffectMonsMessage : EffectOneMc
{
	//─────────────────────────────────────
	public EffectMonsMessage(
		BattleMonster			targetMons,
		DisplayObjectContainer	parent,
		string					msg,
		float					ofsY,
		int						autoCloseFrame
		)
	{
		MovieClip mc = ResourceManager.getInstance().createResource( 
									"StatusIconMc" ,  "UserInterface/UI_ParadeMenu.swf" );
		// The clip is positioned by _updatePos at the end of the constructor, so no position is
		// passed here.
		construct( mc ,  parent , null , false );
		
		_creatureManager	= targetMons.m_manager;
		_targetId			= targetMons.m_uniqId;
		_autoCloseFrame		= autoCloseFrame;
		_ofsY				= ofsY;
		_bClosing			= false;

		//メッセージ流
		ZnUtils.StopLabel( _mcEffect , "skillMessage" );
		//開く
		ZnUtils.playLabel( _mcEffect.getChildByName( "iconMc" ) as MovieClip , "in" );

		//文字数（最大17）
		int textLength = ZnUtils.min( msg.Length , 17 );
		//枠
		ZnUtils.StopLabel( _mcEffect.getChildByTree( "iconMc.skillWindow" ) as MovieClip , textLength );

		//テキスト
		TextControl.setText( _mcEffect.getChildByTree( "iconMc.TextMc.TextDt" ) as TextField , msg );

		//位置
		_updatePos();
	}
	//─────────────────────────────────────
	//デストラクタ
	public override void release()
	{
		base.release();
	}

	//─────────────────────────────────────
	//	閉じる
	public void close()
	{
		// The flag makes close run only once, so a manual close and the auto close do not both
		// restart "out".
		if( !_bClosing )
		{
			_bClosing = true;
			if( _mcEffect != null )
			{
				ZnUtils.playLabel( _mcEffect.getChildByName( "iconMc" ) as MovieClip , "out" );
			}
		}
	}

	//─────────────────────────────────────
	//　常時処理
	override public void control()
	{
		_updatePos();
		if(_autoCloseFrame != -1)
		{
			// The countdown goes down by the frames that passed, not by calls. With 60 and two
			// frames per call, the bubble closes on the 30th call.
			_autoCloseFrame -= ASutil.GetProgressFrame();
			if( _autoCloseFrame <= 0 )
			{
				close();
				// Resetting to -1 turns off the countdown, so close is not called again.
				_autoCloseFrame = -1;
			}
		}
	}
	//─────────────────────────────────────
	//	廃棄要求確認
	override public bool m_bRequestRelease { get {
		// Release waits for the icon clip's "end" label, which comes after the "out" animation.
		return (_mcEffect.getChildByName( "iconMc" ) as MovieClip ).currentLabel == "end";
	} }

	//─────────────────────────────────────
	//	高さ取得
	public int m_height { get { return _mcEffect == null ? 0 : AScomp.toInt( _mcEffect.height ) ; } }
	//─────────────────────────────────────
	protected void _updatePos()
	{
		BattleMonster monster = _creatureManager.getMonster( _targetId );
		if(monster != null)
		{
			//吹き出し座標は ウィンドウの左隅
			AsPoint pos = monster.m_captionGlobalPos;
			// The offset is added to the monster's caption point, and the result becomes the
			// bubble's position.
			pos.y += _ofsY;
			setGlobalPos( pos );
		}
	}
	//─────────────────────────────────────
	protected override void _pause( bool bPause )
	{
		//表示状態(in , out)状態の時止める
		switch( (_mcEffect.getChildByName( "iconMc" ) as MovieClip).currentLabel )
		{
		case "in":
		case "out":
			if(bPause)
				(_mcEffect.getChildByName( "iconMc" ) as MovieClip).stop();
			else
				(_mcEffect.getChildByName( "iconMc" ) as MovieClip).play();
			break;
		default:
			break;
		}
	}
	//─────────────────────────────────────
	protected CreatureManager	_creatureManager;
	protected int				_targetId;				//対象モンスター
	protected int				_autoCloseFrame;		//表示時間(-1なら自動で閉じない)
	protected float				_ofsY;					//１つ前のエフェクトの高さ
	protected bool				_bClosing;				//閉じている途中
}
