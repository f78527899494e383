/*
 * Presents a single named entry of a downloaded pack file as a loader. Subclasses choose where the
 * shared PackFileLoaderCore is stored. request runs a coroutine that creates and requests the core
 * on first use and registers a cache-purge listener that releases it. The coroutine then waits for
 * the core to finish and fires the error and complete delegates. The core deserializes the pack
 * into still-compressed entries through PackContentsBinder, which allows only primitives, strings,
 * arrays and core generic dictionary types. Each entry is inflated on first loadContents and
 * cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Ionic.Zlib;
using UnityEngine;
using pumpkin.events;
using Object = UnityEngine.Object;

public abstract class PackFileLoader : AbstractWWWLoader
{
	protected string _contentsKeyName;

	protected int _refCount = 0;

	public PackFileLoader(string url)
		: base(url)
	{
		_refCount++;
	}

	/// <summary>
	/// Only the count is lowered here. The shared core is released through the purge listener.
	/// </summary>
	public override void release()
	{
		_refCount--;
	}

	public override void optimize()
	{
	}

	public override bool containsUri(string uri)
	{
		if (uri == null)
		{
			return false;
		}
		// The match is by substring, so any part of the pack URL matches.
		return this._uri.Contains(uri);
	}


	public override void request()
	{
		this._startCoroutine(this._requestCoroutine());
	}


	protected override void _dispose()
	{
	}

	public override byte[] bytes
	{
		get
		{
			// Each access goes through the core. An unknown key makes the dictionary indexer throw
			// KeyNotFoundException.
			return m_packLoader.loadContents(_contentsKeyName);
		}
	}

	public override string text
	{
		get { return null; }
	}

	public override UnityEngine.Texture2D texture
	{
		get { return null; }
	}

	public override AssetBundle assetBundle
	{
		get { return null; }
	}

	public override string m_error
	{
		get
		{
			return m_packLoader.m_error;
		}
	}

	public override string m_url
	{
		// This returns the entry key, not the pack URL.
		get { return _contentsKeyName; }
	}

	public override bool m_isError
	{
		get
		{
			return m_packLoader.m_isError;
		}
	}

	public override bool m_isDone
	{
		get
		{
			return m_packLoader.m_isDone;
		}
	}

	public override float m_progress
	{
		get
		{
			return m_packLoader.m_progress;
		}
	}

	public override int m_size
	{
		get { return m_packLoader.m_size; }
	}

	protected override IEnumerator _requestCoroutine()
	{
		// An existing core is reused, so later loaders just wait on the same download.
		if (null == m_packLoader)
		{
			//ロードしてない場合だけロードに行く
			m_packLoader = new PackFileLoaderCore(_uri);
			m_packLoader.request();

			// On a purge the property is cleared, so the next request downloads the pack again.
			ResourceManager.getInstance().addResourceCachePurgeListener(delegate(CEvent e)
			{
				if (null != m_packLoader)
				{
					m_packLoader.release();
				}
				m_packLoader = null;
			});
		}

		// The local copy lets the loop notice when a purge replaces the shared core.
		PackFileLoaderCore core = m_packLoader;
		while (!core.m_isDone)
		{
			yield return null;

			// Purged while loading: the released core never finishes, and nothing is reported.
			if (core != m_packLoader)
			{
				yield break;
			}
		}


		// The complete delegate runs even after an error has been reported.
		if (null != m_errorDelegate)
		{
			if (m_isError)
			{
				m_errorDelegate(this);
			}
		}
		if (null != m_completeDelegate)
		{
			m_completeDelegate(this);
		}
	}

	protected override WWW _createWWWRequest()
	{
		return null;
	}

	protected override void _wwwRequestComplete()
	{
	}

	protected abstract PackFileLoaderCore m_packLoader { get; set; }

	public static byte[] decompressXml(byte[] buf)
	{
		// The passed array itself is unscrambled in place before inflating.
		WWWLoader.swapPow2(ref buf);

		//復号化

		byte[] returnByte = null;

		using (MemoryStream ms = new MemoryStream())
		{
			using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Decompress, CompressionLevel.BestSpeed, true))
			{
				zip.Write(buf, 0, buf.Length);
			}
			returnByte = ms.ToArray();
		}

		return returnByte;
	}


	protected class PackFileLoaderCore : AbstractWWWLoader
	{
		public PackFileLoaderCore(string url)
			: base(url)
		{
		}

		public override UnityEngine.Texture2D texture
		{
			get
			{
				DebugUtil.assert(false, "loadContentsからアクセスしてね。");
				return null;
			}
		}

		public override byte[] bytes
		{
			get
			{
				DebugUtil.assert(false, "loadContentsからアクセスしてね。");
				return null;
			}
		}

		public override string text
		{
			get
			{
				DebugUtil.assert(false, "loadContentsからアクセスしてね。");
				return null;
			}
		}

		public override AssetBundle assetBundle
		{
			get
			{
				DebugUtil.assert(false, "loadContentsからアクセスしてね。");
				return null;
			}
		}

		public byte[] loadContents(string path)
		{
			string key = path;

			// PackInfo is a struct and the indexer returns a copy, so the updated value must be
			// written back or the entry would be inflated again on each call.
			if (!_packDic[key].bDecompressed)
			{
				PackInfo unit = _packDic[key];
				unit.bDecompressed = true;
				unit.bytes = decompressXml(unit.bytes);
				//展開し終わったら元に戻しておく
				_packDic[key] = unit;
			}

			return _packDic[key].bytes;
		}

		public struct PackInfo
		{
			public bool bDecompressed;

			public byte[] bytes;
		}

		private Dictionary<string, PackInfo> _packDic = new Dictionary<string, PackInfo>();

		protected override WWW _createWWWRequest()
		{
			return new WWW(_uri);
		}
		protected override void _wwwRequestComplete()
		{
			if (m_isError)
			{
				return;
			}

			byte[] bytes = _www.bytes;

			//MemoryStream→逆シリアライズ
			Dictionary<string, byte[]> contentDic = null;
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				BinaryFormatter f = new BinaryFormatter();
				f.Binder = new PackContentsBinder();
				// The whole pack is deserialized at once, but each entry stays compressed until
				// loadContents asks for it.
				contentDic = f.Deserialize(ms) as Dictionary<string, byte[]>;
			}
			foreach (string key in contentDic.Keys)
			{
				PackInfo info = new PackInfo();
				info.bytes = contentDic[key];
				info.bDecompressed = false;
				_packDic.Add(key, info);
			}

			_dispose();
		}
	}
}

/// 辞書形式のパックデータに含まれる型だけを許可する
internal sealed class PackContentsBinder : SerializationBinder
{
	public override Type BindToType(string assemblyName, string typeName)
	{
		// The type is resolved by name without throwing. A missing or disallowed type throws
		// SerializationException, which aborts the whole deserialize.
		Type type = Type.GetType(typeName + ", " + assemblyName, false);
		if (type == null || !_isAllowed(type))
		{
			throw new SerializationException("Unexpected type in pack data: " + typeName);
		}
		return type;
	}

	private static bool _isAllowed(Type type)
	{
		if (type.IsArray)
		{
			// Arrays pass when their element type passes, so byte[] is allowed because byte is
			// primitive.
			return _isAllowed(type.GetElementType());
		}
		if (type.IsPrimitive || type == typeof(string))
		{
			return true;
		}
		// Only generic types from the core library's System.Collections.Generic namespace go
		// further.
		if (!type.IsGenericType || type.Namespace != "System.Collections.Generic" || type.Assembly != typeof(object).Assembly)
		{
			return false;
		}
		Type definition = type.GetGenericTypeDefinition();
		// A Dictionary's serialized data carries its comparer and KeyValuePair entries, so those
		// types are allowed too. Dictionary<string, byte[]> passes because both type arguments
		// pass.
		if (definition != typeof(Dictionary<,>)
		 && definition != typeof(KeyValuePair<,>)
		 && !definition.Name.Contains("EqualityComparer")
		 && !(definition.DeclaringType != null && definition.DeclaringType.Name.Contains("EqualityComparer")))
		{
			return false;
		}
		foreach (Type arg in type.GetGenericArguments())
		{
			if (!_isAllowed(arg))
			{
				return false;
			}
		}
		return true;
	}
}
