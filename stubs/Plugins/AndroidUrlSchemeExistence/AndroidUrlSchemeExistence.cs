// Stands in for AndroidUrlSchemeExistence, the Android plugin that asks the package manager
// whether an app is installed. There is no package manager here, so no app is installed; the
// names asked for are kept.
using System.Collections.Generic;

public static class AndroidUrlSchemeExistence
{
	private static List<string> _checked = new List<string>();

	public static List<string> m_checkedPackages
	{
		get { return new List<string>(_checked); }
	}

	public static bool CheckInstalledPackage(string packageName)
	{
		_checked.Add(packageName);
		return false;
	}
}
