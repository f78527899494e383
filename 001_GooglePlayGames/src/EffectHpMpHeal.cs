/*
 * Shows an HP or MP recovery effect on a battle monster, with an extra absorb overlay when
 * requested. The constructor builds the clip, passes the value to _setValue and places the effect.
 * Each control call then moves the effect to the monster's draw centre plus a fixed offset, unless
 * it is paused. The static helpers return the same symbol and SWF choices the constructor makes,
 * so callers can register or preload the resources.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

public class EffectHpMpHeal : EffectHitBase
{
	//─────────────────────────────────────
	public EffectHpMpHeal(
		DisplayObjectContainer	parent,
		BattleMonster mons,
		AsPoint						offset,
		bool						bHpHeal,
		bool					bAbsorb,
		int							value,
		int							division
		)
	{
		_mons = mons;
		_offset = offset;
		
		// The HP and MP path helpers return the same SWF, so only the symbol name differs between
		// the two kinds.
		string swfPath = bHpHeal ? getSwfPathHpHeal() : getSwfPathMpHeal();
		string symbol = bHpHeal ? "HpRecoverEffectMc" : "MpRecoverEffectMc";
		// construct must run before _setValue, setScale and the absorb step, because all of them
		// work on the clip it creates.
		construct( ResourceManager.getInstance().createResource( symbol, swfPath ) ,  parent);
		_setValue( value, division, false );
		
		float scale = 1f;
		setScale(scale);
		
		//吸収ならエフェクト追加
		if(bAbsorb)
		{
			// The absorb overlay is another clip from the same SWF, with its typeMc child held at
			// the "suction" label.
			MovieClip _mc = ResourceManager.getInstance().createResource("HitEffectPlusMc", "Effect/ParadeEffect.swf"); 
			ZnUtils.StopLabel(_mc.getChildByName("typeMc") as MovieClip, "suction");
			// The overlay is attached only if the effect clip has a "nullMc" anchor; if the anchor
			// is missing, the overlay is created but never shown.
			if( m_mcEffect.getChildByName("nullMc") != null )
			{
				( m_mcEffect.getChildByName("nullMc") as DisplayObjectContainer ).addChild(_mc);
				// The inverse of the effect scale cancels the parent's scaling, so the overlay
				// keeps its own size; with the current scale of 1 this gives 1.
				_mc.scaleX = _mc.scaleY = 1f / scale;
			}
		}
		_setEffectPos();		
	}
	//─────────────────────────────────────
	public override void release()
	{
		base.release();
	}
	//─────────────────────────────────────
	public override void control()
	{
		// While any pause is active, the effect stops following the monster.
		if(0 < _pauseCount) return;						//ポーズ
		_setEffectPos();			//位置を表示するキャラに追従させる
	}
	//─────────────────────────────────────
	public static ArrayList getRegistFileNameArray()
	{
		return new ArrayList( new string[] { getSwfPathHpHeal(), getSwfPathMpHeal() } );
	}
	//─────────────────────────────────────
	public static string getSymbol( bool bHpHeal )
	{
		return bHpHeal ? "HpRecoverEffectMc" : "MpRecoverEffectMc";
	}
	//─────────────────────────────────────
	public static string getSwfPath( bool bHpHeal )
	{
		return bHpHeal ? getSwfPathHpHeal() : getSwfPathMpHeal();
	}
	//─────────────────────────────────────
	public static string getSwfPathHpHeal()
	{
		return "Effect/ParadeEffect.swf";
	}
	//─────────────────────────────────────
	public static string getSwfPathMpHeal()
	{
		return "Effect/ParadeEffect.swf";
	}
	//─────────────────────────────────────
	protected void _setEffectPos()
	{
		// Without a monster, the origin is used, so the effect sits at the offset itself.
		AsPoint pos = _mons != null ? _mons.m_drawCenterGlobalPos : new AsPoint();
		pos = pos.add(_offset);
		setGlobalPos( pos );
	}
	//─────────────────────────────────────
	protected BattleMonster	_mons;
	protected AsPoint		_offset;
}
