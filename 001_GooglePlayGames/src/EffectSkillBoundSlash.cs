/*
 * Shows a slash-shaped skill notice effect, plus variants for a circle, a line and a slash that
 * follow a target point. The slash constructor picks a player clip or an enemy clip from the area
 * effect SWF, depending on the monster's m_bDivPlayer. It hands that clip to the base construct,
 * then stretches the clip horizontally to the skill's m_distance. Each target variant stores a
 * point in the monster's layer space. On every unpaused control call, it converts that point with
 * layerToGlobal and moves the effect there.
 */
using pumpkin.display;


/*
	ステンシルが入っているスラッシュタイプのスキル通知エフェクト	
*/
public class EffectSkillBoundSlash : EffectSkillBound
{
	protected const float	_SLASH_SIZE 	= 80f; //エフェクトの大きさ(横半径)

	
	public static float SLASH_ANGLE		= ZnUtils.deg2rad( -20f );		// ―46°を基準に20°上に回転させているので、―20が入っている。単位はdegree
	
	
	public EffectSkillBoundSlash(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam)
	{
		MovieClip	effClip;
		if (mons.m_bDivPlayer) {
			effClip		= ResourceManager.getInstance().createResource("SkillEff_d_Mc", "Effect/SkillAreaEffect.swf");
		}
		else {
			effClip		= ResourceManager.getInstance().createResource("SkillEff_d_enemyMc", "Effect/SkillAreaEffect.swf");
		}
		
		// The scaling below reads _mcEffect and _skillParam, so it has to come after this call.
		construct(mons, effClip, parent, skillParam, -1);
		// Dividing the distance by the current width makes the drawn width equal m_distance. For
		// example, a clip 40 wide at scale 1 with m_distance 200 gets scaleX 5 and is drawn 200
		// wide.
		_mcEffect.scaleX	= (float)_skillParam.m_distance / _mcEffect.width;
		// Only the length follows the skill; the height keeps the clip's own size.
		_mcEffect.scaleY	= 1.0f;
	}


	public override void release()
	{
		base.release();
	}
}


/*
	ターゲット付きの丸サークルを使ったスキル通知エフェクト
*/
public class EffectSkillBoundTargetCircle : EffectSkillBoundCircle
{
	protected AsPoint _targetPos;
	

	public EffectSkillBoundTargetCircle(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
				:base(mons, parent, skillParam)
	{
		_targetPos = targetPos;
	}


	public override void release()
	{
		base.release();
	}
	
	
	//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0)
		{
			return;
		}
		
		// The point is converted again on each call, so the effect tracks wherever that layer
		// point currently appears globally; while paused it keeps its last position.
		var globalPos	= _mons.layerToGlobal(_targetPos);
		setGlobalPos(globalPos);
	}
}



/*
	ターゲット付きのラインを使ったスキル通知エフェクト
*/
public class EffectSkillBoundTargetLine : EffectSkillBoundLine
{
	protected AsPoint _targetPos;
	

	public EffectSkillBoundTargetLine(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
				:base(mons, parent, skillParam)
	{
		_targetPos = targetPos;
	}


	public override void release()
	{
		base.release();
	}
	
	
	//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0)
		{
			return;
		}
		
		var globalPos	= _mons.layerToGlobal(_targetPos);
		setGlobalPos(globalPos);
	}
}


/*
	ターゲット付きのスラッシュを使ったスキル通知エフェクト
*/
public class EffectSkillBoundTargetSlash : EffectSkillBoundSlash
{
	protected AsPoint _targetPos;
	

	public EffectSkillBoundTargetSlash(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam, AsPoint targetPos)
				:base(mons, parent, skillParam)
	{
		_targetPos = targetPos;
	}


	public override void release()
	{
		base.release();
	}
	
	
	//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0)
		{
			return;
		}
		
		var globalPos	= _mons.layerToGlobal(_targetPos);
		setGlobalPos(globalPos);
	}
}
