/// <summary>
/// Sound effect ids (positions in sound/SoundData.xml) of window sounds.
/// </summary>
public static class SE
{
	public const int WND_OPEN_0		= 42;	// ウインドウを開く (WindowBase と同じ)
	public const int WND_CLOSE_0	= 43;	// ウインドウを閉じる
}
