/// <summary>
/// Window part with control, enable, close and release methods and an m_bClosed flag.
/// </summary>
public interface ITeamWindowComponent
{
	bool m_bClosed
	{
		get;
	}

	void control();

	void release();

	void close();

	void enable(bool bEnable);
}
