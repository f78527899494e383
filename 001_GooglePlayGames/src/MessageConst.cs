/// <summary>
/// Message ids by name (category and number).
/// </summary>
public static class MessageConst
{
	// 耐性の説明文 (弱点・普通・無効)
	public const int MONSTER000358 = 358;
	public const int MONSTER000359 = 359;
	public const int MONSTER000360 = 360;
}
