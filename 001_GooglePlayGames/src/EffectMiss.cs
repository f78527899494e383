/*
 * Shows a "miss" or "invalid" popup at a global point, coloured for the player or enemy side, and
 * it plays even while the game is paused.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;

public class EffectMiss : EffectOneMc
{
	//─────────────────────────────────────
	public EffectMiss(
		DisplayObjectContainer	parent,
		AsPoint					pos,
		int						division,
		bool					bInvalid
		)
	{
		string symbol = bInvalid ? "invalidEffectMc" : "MissEffectMc";
		// The last argument sets bIgnorePause, so this popup keeps playing during a pause.
		construct( ResourceManager.getInstance().createResource( symbol ,  "Effect/ParadeEffect.swf" ) ,  parent ,  pos , true );
		// These flags are set after construct, which resets _bAdjustScroll to false.
		_bScrollFollow = false;	//	スクロール追従
		_bAdjustScroll = true;	//	スクロールする
		
		//所属を適用する
		_setDivision( division );
	}
	//─────────────────────────────────────
	public override void release()
	{
		base.release();
	}
	
	//─────────────────────────────────────
	public static string getType( bool bInvalid )
	{
		return bInvalid ? "invalidEffectMc" : "MissEffectMc";
	}

	//─────────────────────────────────────
	//	相手のエフェクトか、自分のエフェクトか(味方所属が0)
	protected void _setDivision( int division )
	{
		MovieClip mc = _mcEffect.getChildByName( "missEffect" ) as MovieClip;
		if( mc != null )
		{
			// Division 0 is the player side; any other value uses the "enemy" labels.
			string labelName = (division == 0) ? "player" : "enemy" ;
			ZnUtils.StopLabel( mc , labelName );
			//テキスト表示も同時に変化
			ZnUtils.StopLabel( _mcEffect.getChildByName( "missMes1" ) as MovieClip , labelName );
			ZnUtils.StopLabel( _mcEffect.getChildByName( "missMes2" ) as MovieClip , labelName );
		}
		// The main clip plays even when the "missEffect" child is missing and the labels are left
		// as they were.
		_mcEffect.play();
	}
}
