/// <summary>
/// Monster tribes, as ConstDefine's MONS_TRIBE_*.
/// </summary>
public static class MonsterTribeType
{
	public const int TRIBE_SLIME	= ConstDefine.MONS_TRIBE_SLIME;		// スライム系
	public const int TRIBE_DRAGON	= ConstDefine.MONS_TRIBE_DRAGON;	// ドラゴン系
	public const int TRIBE_NATURE	= ConstDefine.MONS_TRIBE_NATURE;	// 自然系
	public const int TRIBE_BEAST	= ConstDefine.MONS_TRIBE_BEAST;		// 獣系
	public const int TRIBE_MATERIAL	= ConstDefine.MONS_TRIBE_MATERIAL;	// 物質系
	public const int TRIBE_DEMON	= ConstDefine.MONS_TRIBE_DEMON;		// 悪魔系
	public const int TRIBE_ZOMBIE	= ConstDefine.MONS_TRIBE_ZOMBIE;	// ゾンビ系
	public const int TRIBE_OTHER	= ConstDefine.MONS_TRIBE_OTHER;		// その他
}
