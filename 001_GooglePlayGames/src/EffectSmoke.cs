/*
 * Plays the "wrap" clips from skill parameter 249's SWF at a battle monster's feet, scaled with
 * calcBottomPosScale. It exposes the frame of the "damage" label as m_damageFrame. Each unpaused
 * control call moves the effect back to the monster's feet.
 */
using UnityEngine;

/*
	モンスターの霧化エフェクト
 
*/
public class EffectSmoke : EffectFbg
{
	protected int	_damageFrame;
	protected BattleMonster	_mons;



	public EffectSmoke(BattleMonster mons)
		:base(true)
	{
		_mons	= mons;

		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);
		var	skillParam	= SkillManager.getInstance().getSkillParam(249);
		
		_createFbgClip( skillParam.m_swfPath, "wrap", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);
		
		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(baseParent).scale);

		setScaleFgb(sc);
		
		
		// Unlike the skill hit effect, this label frame is not passed through Calc15FrameRateTo.
		_damageFrame	= _searchLabelFbg("damage");
	}

	
//@@@ release @@@
	public override void release()
	{
		_mons	= null;
		
		base.release();
	}

	
//##########
//●外部に公開するｍメソッド
//##########
	public int	m_damageFrame
	{	get { return _damageFrame; }
	}
	
	
//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0){
			return;
		}

		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
}
