/// <summary>
/// Message ids of the parade screens, named after their number in the message table.
/// </summary>
public static class MessageTable
{
	public const int PARADE_1857 = 1857;
	public const int PARADE_1858 = 1858;
	public const int PARADE_1881 = 1881;
	public const int PARADE_1882 = 1882;
}
