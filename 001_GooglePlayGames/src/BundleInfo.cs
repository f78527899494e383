/// <summary>
/// One resource file inside a patch bundle: the path it is written to under "patch/" and its
/// bytes. A patch is a serialized List of these.
/// </summary>
[System.Serializable]
public class BundleInfo
{
	public string	path;
	public byte[]	data;
}
