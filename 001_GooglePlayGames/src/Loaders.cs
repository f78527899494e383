/*
 * Download loaders built on AbstractWWWLoader, differing in what they keep when their WWW request
 * completes. WWWLoader copies the raw bytes, then releases the request, and builds a texture from
 * them on first access. PngBytesLoader and XmlBytesLoader extend that by unscrambling local files
 * or inflating the data. WWWAssetBundleLoader keeps its request so the bundle can be read from it.
 * UniSwfLoader deserializes a dictionary of byte blobs, inflates its "bytes" entry into
 * m_infoBytes and turns "Tex<n>" entries into textures on demand. ScriptLoader redirects every
 * quest script path to one shared pack file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Text;
using Ionic.Zlib;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using Object = UnityEngine.Object;


class PngBytesLoader : WWWLoader
{
	public PngBytesLoader(string url)
		: base(url)
	{
	}

	protected override void _wwwRequestComplete()
	{
		base._wwwRequestComplete();

		if (m_isError)
		{
			return;
		}

		// Only local file URLs get the byte swap. The base handler has already copied _www.bytes
		// into _bytes, so the swap works on that copy.
		if (m_url.Contains("file:///"))
		{
			swapPow2(ref _bytes);
		}
	}
};

public class ScriptLoader : PackFileLoader
{
	public const string FILE_PATH = "bin/quest/script.pack";

	public ScriptLoader(string url, string mbbPath)
		: base(url)
	{
		// The lookup key inside the pack is the script path plus ".bytes", so "quest/script/a.mbb"
		// is read as "quest/script/a.mbb.bytes".
		_contentsKeyName = mbbPath;
		_contentsKeyName += ".bytes";
	}

	public static bool isScriptPackPath(string path)
	{
		return path.Contains("quest/script/")
		 && path.Contains(".mbb")==true;
	}


	public static string convScriptPathName(string srcPath)
	{
		// Any path containing both "quest/script/" and ".mbb" maps to the single pack file, and
		// every other path is returned unchanged.
		if (srcPath.Contains("quest/script/") && srcPath.Contains(".mbb"))
		{
			return FILE_PATH;
		}
		return srcPath;
	}

	/// <summary>
	/// This is static, so all ScriptLoader instances share one loaded pack and download it only
	/// once.
	/// </summary>
	private static PackFileLoaderCore _packLoader;

	protected override PackFileLoaderCore m_packLoader
	{
		get { return _packLoader; }
		set { _packLoader = value; }
	}
}

public class WWWAssetBundleLoader : AbstractWWWLoader
{
	protected int _version;
	protected uint _crc;

	public WWWAssetBundleLoader(string url, int version, uint crc)
		: base(url)
	{
		_version = version;
		_crc = crc;
	}

	override public byte[] bytes
	{
		// This loader yields only an asset bundle, so bytes, text and texture are always null.
		get { return null; }
	}

	override public string text
	{
		get { return null; }
	}

	override public Texture2D texture
	{ get { return null; } }

	override public AssetBundle assetBundle
	{
		get { return _www.assetBundle; }
	}

	protected override WWW _createWWWRequest()
	{
		// Unity returns the cached bundle when one with this version and CRC is stored, and
		// downloads it otherwise.
		return WWW.LoadFromCacheOrDownload(_uri, _version, _crc);
	}
	/// <summary>
	/// This override is empty and does not call _dispose, so _www stays available for the
	/// assetBundle getter.
	/// </summary>
	protected override void _wwwRequestComplete()
	{
	}

	protected override void _updateProgress(float progress)
	{
		base._updateProgress(progress);
	}
};

public class WWWLoader : AbstractWWWLoader
{
	public WWWLoader(string url)
		: base(url)
	{
		// With this on by default, optimize destroys the texture this loader created. A caller
		// that hands the texture on can clear it.
		m_bAutoDestroy = true;
	}

	protected Texture2D _texture2d;
	protected byte[] _bytes;

	/// <summary>
	/// Swaps the bytes at index pairs (2,4), (8,16), (32,64) and so on, stopping once the higher
	/// index is not below the length. For a 20-byte buffer, only (2,4) and (8,16) are swapped. The
	/// pairs never overlap, so applying it twice restores the input.
	/// </summary>
	public static void swapPow2(ref byte[] buf)
	{
		int step = 1;
		int pow0, pow1;
		for (; ; )
		{
			pow0 = (int)System.Math.Pow(2, step);
			pow1 = (int)System.Math.Pow(2, step + 1);
			if (buf.Length <= pow1)
			{
				break;
			}
			byte temp = buf[pow0];
			buf[pow0] = buf[pow1];
			buf[pow1] = temp;
			step += 2;
		}
	}

	public static Texture2D createTexture2d(byte[] image)
	{
		int width = 1;
		int height = 1;

		//IHDRを探す
		byte[] IHDR = new byte[] { 0x49, 0x48, 0x44, 0x52 };
		// The loop bound keeps i+11 inside the array. After the tag, the width is read from the
		// low two bytes of the 4-byte big-endian field, and the height likewise. If no tag is
		// found, the size stays 1x1.
		for (int i = 0; i + IHDR.Length + 7 < image.Length; i++)
		{
			if (image[i] == IHDR[0]
			 && image[i + 1] == IHDR[1]
			 && image[i + 2] == IHDR[2]
			 && image[i + 3] == IHDR[3])
			{
				i += IHDR.Length;
				width = (image[i + 2] << 8) + image[i + 3];
				height = (image[i + 6] << 8) + image[i + 7];
				break;
			}
		}

		Texture2D texture = new Texture2D(width, height, TextureManager.textureFormat, false);
		texture.LoadImage(image);
		// Apply(true, true) rebuilds the mipmaps and drops the CPU copy, so the texture's pixels
		// can no longer be read back.
		texture.Apply(true, true);
		texture.wrapMode = TextureWrapMode.Clamp;
		return texture;
	}

	public override void release()
	{
		// The texture is destroyed here, before the base class releases the loader.
		optimize();
		base.release();
	}

	public override void optimize()
	{
		if (null != _texture2d && m_bAutoDestroy)
		{
			Object.Destroy(_texture2d);
		}
		// The field is cleared even when m_bAutoDestroy is off, so the next texture access decodes
		// _bytes again.
		_texture2d = null;

		base.optimize();
	}

	override public byte[] bytes
	{
		get { return _bytes; }
	}

	override public string text
	{
		get
		{
			return System.Text.Encoding.UTF8.GetString(bytes);
		}
	}

	override public Texture2D texture
	{
		get
		{
			// Built once and cached until optimize clears it.
			if (_texture2d == null)
			{
				_texture2d = createTexture2d(_bytes);
			}
			return _texture2d;
		}
	}

	public bool m_bAutoDestroy { protected get; set; }

	//AssetBundleは使わない
	override public AssetBundle assetBundle
	{
		get
		{
			DebugUtil.assert(false, "AssetBundleのアクセスはできない");
			return null;
		}
	}

	public override int m_size
	{
		get
		{
			return null == _bytes ? 0 : _bytes.Length;
		}
	}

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

		// Copied before _dispose, because the data is kept only through _bytes afterwards.
		_bytes = _www.bytes;

		//ロードは完了
		_dispose();
	}
};

internal class XmlBytesLoader : AbstractWWWLoader
{
	protected byte[] _bytes;

	public XmlBytesLoader(string url)
		: base(url)
	{
	}

	public override void release()
	{
		optimize();
		base.release();
	}

	public override void optimize()
	{
		base.optimize();
	}

	public override byte[] bytes
	{
		get { return _bytes; }
	}
	public override string text
	{
		get
		{
			return System.Text.Encoding.UTF8.GetString(bytes);
		}
	}
	public override UnityEngine.Texture2D texture
	{
		get { return null; }
	}

	//AssetBundleは使わない
	override public AssetBundle assetBundle
	{
		get
		{
			DebugUtil.assert(false, "AssetBundleのアクセスはできない");
			return null;
		}
	}

	public override int m_size
	{
		get
		{
			return null == _bytes ? 0 : _bytes.Length;
		}
	}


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


		// The stored bytes are already unscrambled and inflated by decompressXml, so bytes and
		// text return the plain content.
		_bytes = PackFileLoader.decompressXml(_www.bytes);

		//ロードは完了
		_dispose();
	}

};

/// UniSwfは特殊なので無理やり
public class UniSwfLoader : WWWLoader, IUniSwfLoader
{
	private List<Texture2D> m_textures = new List<Texture2D>();
	Dictionary<string, byte[]> _contentsDic;

	int _size;

	public UniSwfLoader(string uri)
		: base(uri)
	{ }

	/// <summary>
	/// Unlike WWWLoader.release, this does not call the base release. It only frees the textures
	/// and disposes.
	/// </summary>
	public override void release()
	{
		optimize();
		_dispose();
	}

	public override void optimize()
	{
		// Slots are set to null rather than removed, so indices still line up and selectTexture
		// can rebuild them later.
		for (int i = 0; i < m_textures.Count; ++i)
		{
			if (m_textures[i] != null)
			{
				GameObject.Destroy(m_textures[i]);
			}

			m_textures[i] = null;
		}
	}

	public UnityEngine.Texture selectTexture(int index)
	{
		// Index 2, for example, reads the dictionary entry "Tex2".
		string str = "Tex" + index;
		if (m_textures.Count <= index)
		{
			return null;
		}

		//nullなら生成しちゃう？
		if (m_textures[index] == null && _contentsDic.ContainsKey(str))
		{
			m_textures[index] = createTexture2d(_contentsDic[str]);
		}

		return m_textures[index];
	}

	public override int m_size
	{
		get { return _size; }
	}

	public byte[] m_infoBytes { get; set; }
	public string m_swfUri{ get { return m_url; } }


	protected override void _wwwRequestComplete()
	{
		if (m_isError)
		{
			return;
		}

		_bytes = _www.bytes;
		_size = _bytes.Length;

		//MemoryStream→逆シリアライズ
		using (MemoryStream ms = new MemoryStream(_bytes))
		{
			BinaryFormatter f = new BinaryFormatter();
			// The binder restricts which types the payload may deserialize into.
			f.Binder = new PackContentsBinder();
			_contentsDic = f.Deserialize(ms) as Dictionary<string, byte[]>;
		}

		string key = "bytes";
		using (MemoryStream ms = new MemoryStream())
		{
			// Writing the compressed bytes into a decompressing DeflateStream pushes inflated data
			// into ms. The true flag keeps ms open after the zip stream is disposed, so ToArray
			// still works.
			using (DeflateStream zip = new DeflateStream(ms, CompressionMode.Decompress, CompressionLevel.BestSpeed, true))
			{
				zip.Write(_contentsDic[key], 0, _contentsDic[key].Length);
			}
			m_infoBytes = ms.ToArray();
		}

		// Once "bytes" is removed, the remaining entry count equals the number of texture slots
		// created below.
		_contentsDic.Remove(key);

		//texture用のストレージだけ作っておく
		for (int i=0; i < _contentsDic.Count; ++i)
			m_textures.Add(null);

		// The raw download is dropped here, and _size still reports its length.
		_bytes = null;

		//ロードは完了
		_dispose();
	}
};
