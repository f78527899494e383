/// <summary>
/// Quest specification files (equest_*.xml) are served from one pack, as the event scripts are by
/// ScriptLoader; each loader names its entry by the file name plus ".bytes".
/// </summary>
public class EquestLoader : PackFileLoader
{
	public const string FILE_PATH = "bin/quest/equest.pack";

	public EquestLoader(string url, string xmlPath)
		: base(url)
	{
		_contentsKeyName = xmlPath;
		_contentsKeyName += ".bytes";
	}

	/// <summary>
	/// Any xml file named equest_* is served from the single quest pack instead of its own file.
	/// </summary>
	public static bool isEquestPackPath(string path)
	{
		return path.Contains("equest_")
		 && path.Contains(".xml");
	}

	public static string convEquestPathName(string srcPath)
	{
		if (isEquestPackPath(srcPath))
		{
			return FILE_PATH;
		}
		return srcPath;
	}

	private static PackFileLoaderCore _packLoader;

	protected override PackFileLoaderCore m_packLoader
	{
		get { return _packLoader; }
		set { _packLoader = value; }
	}
}
