/// <summary>
/// Sound effect ids (positions in sound/SoundData.xml) by cue name.
/// </summary>
public static class SeId
{
	public const int pi06	= 6;	// メッセージ送り
	public const int pi11	= 11;	// メッセージ終了
	public const int SYS_92	= 92;
}
