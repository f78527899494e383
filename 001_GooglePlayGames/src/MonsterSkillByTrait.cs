/*
 * Runs a skill triggered by a trait. It reuses the whole skill flow, but never reports a seal and
 * takes both the required MP and the spent MP from the trait instead of the skill. As soon as the
 * action is built, the constructor notifies the trait's hit timing and start timing, passing null
 * and false to each.
 */
using UnityEngine;

/** スキル実行 */
public class MonsterSkillByTrait : MonsterSkill
{
	//=========================================================================
	//	構築
	//=========================================================================
	/** コンストラクタ */
	public MonsterSkillByTrait( BattleMonster mons, SkillBase skill, int targetId, TraitUseSkill trait ) : base( mons, skill, targetId )
	{
		_trait = trait;

		_trait.notifyHitTiming( null, false );
		_trait.notifyStartTiming( null, false );
	}

	//=========================================================================
	//	
	//=========================================================================
	public override void release()
	{
		base.release();
	}
	
	//	=========================================================================
	//	プロテクト
	//	=========================================================================
	/** スキルが発動可能か？チェック：抵抗側で必ず返ってくるようにして、必要MP補充スキルの発動を妨げないように */
	protected	override bool	_checkSeal()
	{
		// Always returning false lets the MP check and the target checks decide whether the skill
		// goes ahead.
		return( false );
	}
	/** 必要MP計算 */
	protected	override int	_calcNeedMp()
	{
		return( _trait.getNeedMp() );
	}
	/** 消費MP計算 */
	protected	override int	_calcExpendMp()
	{
		return( _trait.getExpendMp() );
	}

	/** 発動元トレイト */
	protected	TraitUseSkill	_trait;
}
