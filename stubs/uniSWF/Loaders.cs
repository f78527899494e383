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

		// The numbered series of symbols (names alike but for their last number, as a blank
		// container's series of children) that the code asks for until one is missing, and the last
		// number of each that the missing art holds, keyed by the series ("howToImage#Mc") or, where
		// one swf file holds another count, by the file as the clip's uri names it and the series.
		// The how-to-play pages (TutorialGuideWindow): the first page's image and banner are
		// unnumbered ("howToImageMc"), the next ones numbered from 2; the missing art holds a page
		// for each title that OtherHowToPlay gives the topic: one, and two in the Team topic's file
		// (Event/howToImage_Team.swf). A symbol past its series is missing: a clip made from it has
		// no movieClipInfo.
		public static readonly Dictionary<string, int> BLANK_SYMBOL_SERIES = new Dictionary<string, int>
		{
			{ "howToImage#Mc", 1 },
			{ "howToBannerImage#Mc", 1 },
			{ "Swf/Event/Swf_Event_howToImage_Team.swf:howToImage#Mc", 2 },
		};

		// Whether the missing art of a swf holds the symbol: every symbol but one past its series.
		internal static bool _holdsBlank(pumpkin.display.SwfURI uri)
		{
			string series = pumpkin.display.DisplayObjectContainer._seriesOf(uri.linkage);
			int last;
			return series == null || !(BLANK_SYMBOL_SERIES.TryGetValue(uri.swf + ":" + series, out last) || BLANK_SYMBOL_SERIES.TryGetValue(series, out last))
				|| int.Parse(System.Text.RegularExpressions.Regex.Match(uri.linkage, pumpkin.display.DisplayObjectContainer.SERIES_NUMBER).Value) <= last;
		}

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
