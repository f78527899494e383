/*
 * Attaches an EffectFbg front, back and ground effect to a monster icon. It scales the effect
 * uniformly by the monster clip's calcBottomPosScale against its parent. On each control call it
 * moves the effect to the monster's bottom position, unless the base pause count is above zero.
 */
using UnityEngine;
using pumpkin.display;
using static ZnCallback;

public class MonsterSyntheEffectFbg : EffectFbg
{

	protected MonsterIconProf _mons		= null;

	public MonsterSyntheEffectFbg( MonsterIconProf mons, string swfPath, string effect )
		: base( true )
	{
		_mons = mons;
		_createFbgClipForMonsSyntheIcon( swfPath, effect, _mons );

		AsPoint p = new AsPoint();
		MCMonster mc = mons.getMc() as MCMonster;
		p.x = p.y = mc.calcBottomPosScale( mc.parent ).scale;
		setScaleFgb( p );
	}

	public override void control()
	{
		if( 0 < _pauseCount )
		{
			return;
		}
		_updateDispPos();
	}

	protected void _createFbgClipForMonsSyntheIcon( string swfPath, string baseName, MonsterIconProf mons ) {
		MCMonster mc = mons.getMc() as MCMonster;
		// The effect layers are built from the monster clip's normal front, back and ground
		// sprites, so getMc must return an MCMonster.
		_createFbgClip( swfPath, baseName, mc.m_sprFrontNorm, mc.m_sprBackNorm, mc.m_sprGroundNorm );
	}
	
	
	protected void _updateDispPos() {
		setGlobalPosFgb( _mons.m_bottomGlobalPos );
	}
}
