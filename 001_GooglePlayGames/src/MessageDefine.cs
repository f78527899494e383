/// <summary>
/// Message text conventions.
/// </summary>
public static class MessageDefine
{
	// キャラウインドウのページ区切り
	public const string SPLIT_STRING = "@\n";
}
