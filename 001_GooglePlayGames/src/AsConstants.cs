/// <summary>
/// Battle switches and limits.
/// </summary>
public static class AsConstants
{
	// システムスイッチ: 敵へのクリティカル禁止 (ConstDefine.SYSTEM_SWITCH_* の次)
	public const int SW_PROHIBIT_CRITICAL_TO_ENEMY = ConstDefine.NUM_SYSTEM_SWITCH;
	// コマンド攻撃のダメージ上限
	public const int MAX_COMMAND_DAMAGE = ConstDefine.DAMAGE_MAX;
}
