/// <summary>
/// Exposes one read-only AsPoint property named m_catchGlobalPos.
/// </summary>
public interface IPickupObject
{
	AsPoint m_catchGlobalPos
	{
		get;
	}
}
