// Stand-in for the uniSWF runtime (pumpkin.swf): the loaders that swf data and asset bundles are read through, logging options.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pumpkin.swf
{
	[Flags]
	public enum MovieClipLoggingOptions
	{
		None = 0,
		disabled = 0,
		Errors = 1,
		Warnings = 2,
		All = Errors | Warnings,
	}

	// A loader that holds one swf file's data and textures.
	public interface IUniSwfLoader
	{
		string m_swfUri { get; }
		byte[] m_infoBytes { get; set; }
		Texture selectTexture(int index);
	}

	// The root loader: the asset bundles and swf loaders that swf files are looked up in.
	public class BuiltinResourceLoader
	{
		public List<AssetBundle> bundles = new List<AssetBundle>();
		protected readonly List<IUniSwfLoader> _swfLoaders = new List<IUniSwfLoader>();

		public void removeAssetBundle(AssetBundle bundle)
		{
			bundles.Remove(bundle);
		}

		public void addUniSwfLoader(IUniSwfLoader loader)
		{
			if (loader != null && !_swfLoaders.Contains(loader)) _swfLoaders.Add(loader);
		}

		public void removeUniSwfLoader(IUniSwfLoader loader)
		{
			_swfLoaders.Remove(loader);
		}
	}
}
