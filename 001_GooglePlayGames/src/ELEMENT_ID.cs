/// <summary>
/// Resist ids of a damage (DamageInfo.m_resistId), as ConstDefine's RESIST_TYPE_*.
/// </summary>
public enum ELEMENT_ID
{
	MAHOSATSU = ConstDefine.RESIST_TYPE_MAHOTORA,	// 魔法バリア (マホトラ)
}
