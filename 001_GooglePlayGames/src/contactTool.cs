public class HitInfo
{
	public	int		monsId;		// 攻撃側id
	public	int		targetId;	// 攻撃対象のid
	public	bool	bHit;		// 命中
	public	int		frame;		// 攻撃タイミングフレーム
	public	int		hitType;		// ダメージタイプ
};

public class HitTypeInfo
{
	public	int		hitType;
	public	int		value;
	/// <summary>
	/// The default of -1 marks the level as unset, because no fixed normal-damage level exists.
	/// </summary>
	public	int		resistLevel = -1;	// 等倍(固定)はない。

	public	bool	bDispPlusWeakEffect
	{
		get
		{
			// The extra weak-hit effect appears only at resist level zero.
			return ( ( resistLevel == 0 ) ? true : false );
		}
	}
}
