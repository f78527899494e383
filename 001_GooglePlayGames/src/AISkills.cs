/// <summary>
/// Skill codes the AI treats on their own. Named skills come from SkillID; the others use codes
/// the SkillID list leaves unnamed, so every case of a switch stays distinct.
/// </summary>
public static class AISkills
{
	public const int MahouTaizen = SkillID.MAHOTORA;		// AI_MAHOTORA_* の使用率
	public const int MahouTeisi = SkillID.MAHOYARU;		// AI_MAHOYARU_* の使用率
	public const int Sosei0 = SkillID.ZAORARU;
	public const int Sosei1 = SkillID.ZAORIKU;
	public const int SejakuNoObu = 244;
	public const int SamonNoBreathHp = 133;
	public const int NemuriNoBreathHp = 135;
	public const int OnbaNoBreathAtk = 136;
	public const int Mahouzin0 = 252;
	public const int Mahouzin1 = 253;
	public const int Mahouzin2 = 254;
	public const int Mahouzin3 = 255;
	public const int Mahouzin4 = 256;
	public const int Mahouzin5 = 258;
}
