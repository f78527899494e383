/// <summary>
/// Application-wide ids.
/// </summary>
public static class App
{
	// プレイスID (PlaceSpec.m_placeId)
	public enum id
	{
		UNKNOWN = -1,	// 不明な場所 (AreaMap のスクリプト移動が渡す -1)
	}
}
