/*
 * Plays the "wrap" clips from skill parameter 30's SWF at a battle monster's feet. It calls back
 * once when the clip reaches its "damage" label. m_zakiDamage and m_fromMons are plain slots the
 * caller can fill, and the callback can read them from the effect it is given.
 */
using UnityEngine;

/*
	即死エフェクト
 
*/
public class EffectZaki : EffectFbg
{
	public delegate void CallbackFunc(EffectZaki effectZaki);

	protected int		_damageFrame;
	protected BattleMonster	_mons;
	protected DamageInfo	_zakiDamage;
	protected BattleMonster	_fromMons;
	
	protected CallbackFunc	_cbDamage;
	


	public EffectZaki(BattleMonster mons, CallbackFunc cbDamage)
		:base(true)
	{
		_mons	= mons;

		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);
		var	skillParam	= SkillManager.getInstance().getSkillParam(30);
		
		
		_createFbgClip( skillParam.m_swfPath, "wrap", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);
		
				
		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(baseParent).scale);
		setScaleFgb(sc);
		
		_damageFrame	= _searchLabelFbg("damage");
		
		_cbDamage	= cbDamage;
	}

	
//@@@ release @@@
	public override void release()
	{
		_mons	= null;
		
		_cbDamage	= null;
		
		base.release();
	}


//##########
//●外部に公開するｍメソッド
//##########
	public int	m_damageFrame
	{	get { return _damageFrame; }
	}

	public	DamageInfo	m_zakiDamage
	{
		get { return _zakiDamage; }
		set { _zakiDamage	= value; }
	}

	public	BattleMonster	m_fromMons
	{
		get { return _fromMons; }
		set { _fromMons	= value; }
	}

	
//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0)
		{
			return;
		}
		
		setGlobalPosFgb(_mons.m_bottomGlobalPos);

		// The callback is cleared after its first call, so frames past the damage frame do not
		// repeat it. A paused effect delays the callback.
		if ((_cbDamage != null) && (m_damageFrame <= m_currentFrameFbg)) {
			_cbDamage(this);
			_cbDamage = null;
		}
	}
}
