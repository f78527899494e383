// Stands in for SocialPlugin, the native plugin that posts text to the LINE and Twitter apps.
// It answers as a device on which neither app is installed, and keeps what it was asked to do.
using System.Collections.Generic;

public static class SocialPlugin
{
	private static List<string> _requests = new List<string>();

	/// <summary>What the game asked for, in order ("postLINE ...", "downloadPageTwitter", ...).</summary>
	public static List<string> m_requests
	{
		get { return new List<string>(_requests); }
	}

	public static bool IsInstalledLINE()
	{
		return false;
	}

	public static bool IsInstalledTwitter()
	{
		return false;
	}

	public static void PostLINE(string message)
	{
		_requests.Add("postLINE " + message);
	}

	public static void PostTwitter(string message)
	{
		_requests.Add("postTwitter " + message);
	}

	public static void OpenDownloadPageLINE()
	{
		_requests.Add("downloadPageLINE");
	}

	public static void OpenDownloadPageTwitter()
	{
		_requests.Add("downloadPageTwitter");
	}
}
