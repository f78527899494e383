/// <summary>
/// Application-wide ids.
/// </summary>
public static class App
{
	// プレイスID (PlaceSpec.m_placeId)
	public enum id
	{
		UNKNOWN = 0xffffff,	// 不明な場所 (PlaceSpec() の -1, -1, -1)
	}
}
