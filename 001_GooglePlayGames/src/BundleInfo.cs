using System;

/// <summary>
/// One file of a patch bundle: its path under the patch folder and its bytes. A bundle is a
/// binary-serialized list of these.
/// </summary>
[Serializable]
public class BundleInfo
{
	public string path;
	public byte[] data;
}
