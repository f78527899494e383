/*
	特性の対象モンスターに表示するエフェクト
*/
public class EffectTraitTarget : EffectFbg
{
	protected BattleMonster	_mons;


//@@@ new @@@
	public EffectTraitTarget(BattleMonster mons, string swf)
		:base(true)
	{
		_mons	= mons;

		// The swf name is taken relative to the Effect folder, so "a.swf" loads "Effect/a.swf".
		string	swfPath	= "Effect/" + swf;
		_createFbgClipForMonsSyntheIcon(swfPath, "effect");

		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		var	monsObj	= mons.getMc() as MCMonster;
		// The feet scale is computed against the monster clip's own parent.
		sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(monsObj.parent).scale);
		setScaleFgb(sc);
	}


//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0) {
			return;
		}

		_updateDispPos();
	}


	protected void _createFbgClipForMonsSyntheIcon(string swfPath, string baseName)
	{
		var	monsObj	= _mons.getMc() as MCMonster;
		// Unlike the battle effects, the ground layer here is always the monster's own ground
		// sprite.
		_createFbgClip(swfPath, baseName, monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, monsObj.m_sprGroundNorm);
	}


	protected void _updateDispPos()
	{
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
}
