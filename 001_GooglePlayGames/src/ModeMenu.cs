/*
 * Starts the app once the asset cache is ready: it initialises preferences, requests the config
 * file and loads the scene ModeA. A separate download path pops the first queued DLInfo, downloads
 * a binary-serialized map of relative paths to bytes and creates the target folder. Each later
 * call to the make step writes one entry from that map to disk, but only if the entry resolves
 * inside the folder, and then removes it; _dlProgress reports progress as text. BootResourceBinder
 * limits deserialization to a dictionary of strings and bytes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class ModeMenu : MonoBehaviour
{
  [SerializeField]
  public SButton[] ButtonList;

  private string _guideUrl;
  private string _version;

  /// <summary>
  /// A queued download: the source URL and the subdirectory under Const.LocalPath where its files
  /// go.
  /// </summary>
  private class DLInfo
  {
    public string url { get; set; }
    public string dir { get; set; }
  }
  private List<DLInfo> _dlInfos = new List<DLInfo>();
  private string _dlDir = string.Empty;
  private string _dlProgress = string.Empty;
  /// <summary>
  /// Relative file path to file contents, filled by the download and emptied one entry per make
  /// call.
  /// </summary>
  private Dictionary<string, byte[]> _dlDic = new Dictionary<string, byte[]>();

  [Serializable]
  public class SButton
  {
    public Rect   rect;         // 場所・大きさ
    public string sceneName;    // シーン名
    public int    fontSize;      // 文字サイズ
  }

  private sealed class BootResourceBinder : SerializationBinder
  {
    private static readonly string[] AllowedTypePrefixes = new string[]
    {
      "System.Collections.Generic.Dictionary`2",
      "System.Collections.Generic.KeyValuePair`2",
      "System.Collections.Generic.GenericEqualityComparer`1",
      "System.Collections.Generic.EqualityComparer`1",
      "System.String",
      "System.Byte",
    };

    /// <summary>
    /// Returning null for an allowed mscorlib type lets the formatter resolve it as usual; any
    /// other type, or any other assembly, throws and aborts Deserialize.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
      if (assemblyName != null && typeName != null && assemblyName.StartsWith("mscorlib"))
      {
        foreach (string prefix in AllowedTypePrefixes)
        {
          if (typeName.StartsWith(prefix)) return null;
        }
      }
      throw new SerializationException("Unexpected type: " + typeName);
    }
  }

  // Use this for initialization
  System.Collections.IEnumerator Start()
  {
    while (!Caching.ready)
      yield return 0;

    Preference.getInstance().initialize();
	Preference.getInstance().loadConfigFile(delegate{
		} );
	// The scene load is issued right after the config request and does not wait for its empty
	// callback.
	Application.LoadLevel("ModeA");
  }

  // Update is called once per frame
  public void Update()
  {
  }

  public void OnGUI()
  {
  }

  /// <summary>
  /// Needs at least one entry in _dlInfos. The previous map is replaced by the downloaded one, or
  /// by null if the payload is not a Dictionary&lt;string, byte[]&gt;.
  /// </summary>
  private System.Collections.IEnumerator _downloadBootLocalResrouce()
  {
    _dlProgress = "dl start";

    string url = _dlInfos[0].url;
    _dlDir = _dlInfos[0].dir;
    _dlInfos.RemoveAt(0);

    using (var www = new WWW(url))
    {
      while (!www.isDone)
      {
        _dlProgress = string.Format("dl {0:000.00}%", www.progress * 100f);
        yield return null;
      }

      using (MemoryStream ms = new MemoryStream(www.bytes))
      {
        BinaryFormatter f = new BinaryFormatter();
        f.Binder = new BootResourceBinder();
        _dlDic = f.Deserialize(ms) as Dictionary<string, byte[]>;
      }
    }

    string folderPath = Const.LocalPath + "/" + _dlDir;
    folderPath = folderPath.Replace("\\", "/");
    if (!Directory.Exists(folderPath)) Directory.CreateDirectory(folderPath);

    _dlProgress = "dl complete";
    yield return null;
  }

  /// <summary>
  /// Needs at least one entry in _dlDic. The key is appended to the folder without a separator, so
  /// a key like "/img/a.png" gives folder/img/a.png. An entry that lands outside the folder is
  /// skipped but still removed, and its parent directories are created only when it is written.
  /// </summary>
  private void _makeBootLocalResrouce()
  {
    string folderPath = Const.LocalPath + "/" + _dlDir;

    _dlProgress = string.Format("make @{0:0000}", _dlDic.Count);

    string fileName = new List<string>(_dlDic.Keys)[0];
    string filePath = folderPath + fileName;
    if (_isInsideFolder(folderPath, filePath))
    {
      List<string> l = new List<string>(filePath.Split('/'));
      l.RemoveAt(l.Count - 1);
      string base_folderPath = string.Join("/", l.ToArray());
      if (!Directory.Exists(base_folderPath)) Directory.CreateDirectory(base_folderPath);
      File.WriteAllBytes(filePath, _dlDic[fileName]);
    }

    _dlDic.Remove(fileName);
    if (_dlDic.Keys.Count <= 0)
    {
      _dlProgress = "dl finish";
    }
  }

  private static bool _isInsideFolder(string folderPath, string filePath)
  {
    // The trailing slash keeps a sibling such as ".../dl2" from passing as inside ".../dl"; both
    // paths are normalised first, so ".." segments are resolved before comparing.
    string basePath = Path.GetFullPath(folderPath).Replace("\\", "/").TrimEnd('/') + "/";
    string fullPath = Path.GetFullPath(filePath).Replace("\\", "/");
    return fullPath.StartsWith(basePath, StringComparison.Ordinal);
  }
}
