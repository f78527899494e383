/// Simulated Skill Activation Information
public class SkillSimulationHitInfo {
	public int	damageHp;		// HPへの総ダメージ値
	public int	damageMp;		// MPへの総ダメージ値
	public int	healHp;			// HP回復値
	public int	healMp;			// MP回復値
	public int	conditionValue;	// 状態異常値
	public int	prioValue;		// 扱い優先度
	public bool bKill;			// 倒すか否か
	public bool bRevive;		// 復活呪文によるHP回復
	/// <summary>
	/// Callers treat this as the skill having no use against this target.
	/// </summary>
	public bool	bZero;			// バトル不可
	public bool	bAbsorb;		// アブソーブ系
	public bool	bReflectAdd;	// 反射バトルのオマケスキルか

	public SkillSimulationHitInfo() {
		damageHp       = 0;
		damageMp       = 0;
		healHp         = 0;
		healMp         = 0;
		conditionValue = 0;
		prioValue      = 0;
		bKill          = false;
		bRevive        = false;
		bZero          = false;
		bAbsorb        = false;
		bReflectAdd    = false;
	}
}
