using UnityEngine;

public static class Const
{
	/// <summary>
	/// Reference resolution of 1024x576, a 16:9 aspect ratio.
	/// </summary>
	public static readonly Vector2 BaseResolution = new Vector2( 1024.0f, 576.0f );

	public static readonly string DataUrl = "http://server-address/Data/";

	public static readonly string LocalPath = "/sdcard/marron/";
}
