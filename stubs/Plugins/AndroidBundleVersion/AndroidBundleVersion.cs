// Stands in for AndroidBundleVersion, the Android plugin that reads the app's version name from
// its package. Without a package there is no version name until the host that runs the client
// gives one (SetAppVersionName); until then it answers an empty string.
public static class AndroidBundleVersion
{
	private static string _versionName = string.Empty;

	public static void SetAppVersionName(string versionName)
	{
		_versionName = versionName ?? string.Empty;
	}

	public static string GetAppVersionName()
	{
		return _versionName;
	}
}
