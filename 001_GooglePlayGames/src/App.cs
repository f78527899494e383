/// <summary>
/// Application-wide ids. An unknown place is -1, the value PlaceSpec uses for an unset world, area
/// and base.
/// </summary>
public class App
{
	public enum id
	{
		UNKNOWN = -1,
	}
}
