using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the asset bundles of the patch storage, one WWWAssetBundleLoader per bundle name, counted
/// by the resource loaders that use them. A bundle is unloaded when its count falls to zero,
/// unless a resource loader has locked it.
/// </summary>
public class AssetBundleServer
{
	private static AssetBundleServer _instance = null;

	public static AssetBundleServer getInstance()
	{
		if (_instance == null)
		{
			_instance = new AssetBundleServer();
		}
		return _instance;
	}

	private class _Entry
	{
		public WWWAssetBundleLoader	loader;
		public int					refCount;
	}

	private Dictionary<string, _Entry>	_entries		= new Dictionary<string, _Entry>();
	// Locks are kept by bundle name, since a loader may lock its bundle before loading it.
	private HashSet<string>				_lockedNames	= new HashSet<string>();

	public AssetBundleServer()
	{
	}

	/// <summary>
	/// Starts loading the bundle, or counts one more user of a bundle already loading or loaded.
	/// </summary>
	public void load(string bundleName, int version, uint crc)
	{
		_Entry entry;
		if (_entries.TryGetValue(bundleName, out entry))
		{
			entry.refCount++;
			return;
		}

		entry = new _Entry();
		entry.loader	= new WWWAssetBundleLoader(bundleName, version, crc);
		entry.refCount	= 1;
		_entries.Add(bundleName, entry);

		entry.loader.request();
	}

	public void addLoadRefCount(string bundleName)
	{
		_Entry entry;
		if (_entries.TryGetValue(bundleName, out entry))
		{
			entry.refCount++;
		}
	}

	public bool contains(string bundleName)
	{
		return bundleName != null && _entries.ContainsKey(bundleName);
	}

	/// <summary>
	/// True once the request has ended, whether it succeeded or not.
	/// </summary>
	public bool isLoaded(string bundleName)
	{
		_Entry entry;
		if (bundleName == null || !_entries.TryGetValue(bundleName, out entry))
		{
			return false;
		}
		return entry.loader.m_isDone;
	}

	public bool isError(string bundleName)
	{
		_Entry entry;
		if (bundleName == null || !_entries.TryGetValue(bundleName, out entry))
		{
			return false;
		}
		return entry.loader.m_isError;
	}

	public string error(string bundleName)
	{
		_Entry entry;
		if (bundleName == null || !_entries.TryGetValue(bundleName, out entry))
		{
			return string.Empty;
		}
		return entry.loader.m_error;
	}

	/// <summary>
	/// The loaded bundle, or null while it loads, after an error, or when it is not held.
	/// </summary>
	public AssetBundle select(string bundleName)
	{
		_Entry entry;
		if (bundleName == null || !_entries.TryGetValue(bundleName, out entry))
		{
			return null;
		}
		if (!entry.loader.m_isDone || entry.loader.m_isError)
		{
			return null;
		}
		return entry.loader.assetBundle;
	}

	/// <summary>
	/// True when the next unload of this bundle would free it.
	/// </summary>
	public bool canUnload(string bundleName)
	{
		_Entry entry;
		if (bundleName == null || !_entries.TryGetValue(bundleName, out entry))
		{
			return false;
		}
		return entry.refCount <= 1 && !_lockedNames.Contains(bundleName);
	}

	public bool canForceUnload(string bundleName)
	{
		return contains(bundleName) && !_lockedNames.Contains(bundleName);
	}

	/// <summary>
	/// Counts one user less and frees the bundle when none is left. An empty name frees every
	/// unlocked bundle that no user holds any more.
	/// </summary>
	public void unload(string bundleName)
	{
		if (string.IsNullOrEmpty(bundleName))
		{
			foreach (string name in new List<string>(_entries.Keys))
			{
				if (_entries[name].refCount <= 0 && !_lockedNames.Contains(name))
				{
					_free(name);
				}
			}
			return;
		}

		_Entry entry;
		if (!_entries.TryGetValue(bundleName, out entry))
		{
			return;
		}

		if (entry.refCount > 0)
		{
			entry.refCount--;
		}
		if (entry.refCount <= 0 && !_lockedNames.Contains(bundleName))
		{
			_free(bundleName);
		}
	}

	/// <summary>
	/// Frees the bundle whatever its count, unless it is locked.
	/// </summary>
	public void forceUnload(string bundleName)
	{
		if (!canForceUnload(bundleName))
		{
			return;
		}
		_free(bundleName);
	}

	/// <summary>
	/// Locks or unlocks a bundle against unloading; fileName is the resource that asks for it.
	/// </summary>
	public void unloadLock(string fileName, string bundleName, bool bLock)
	{
		if (string.IsNullOrEmpty(bundleName))
		{
			return;
		}

		if (bLock)
		{
			_lockedNames.Add(bundleName);
		}
		else
		{
			_lockedNames.Remove(bundleName);
		}
	}

	private void _free(string bundleName)
	{
		_Entry entry = _entries[bundleName];
		_entries.Remove(bundleName);

		if (entry.loader.m_isDone && !entry.loader.m_isError)
		{
			AssetBundle bundle = entry.loader.assetBundle;
			if (bundle != null)
			{
				bundle.Unload(false);
			}
		}
		entry.loader.release();
	}
}
