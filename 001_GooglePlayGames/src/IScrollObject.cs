/// <summary>
/// Takes AsPoint offsets through addScrollPos and reports an m_bScrollFollow flag.
/// </summary>
public interface IScrollObject
{
	bool m_bScrollFollow
	{
		get;
	}

	void addScrollPos(AsPoint pos);
}
