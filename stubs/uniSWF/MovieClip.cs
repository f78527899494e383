// Stand-in for the uniSWF runtime (pumpkin.swf.MovieClipPlayer, pumpkin.display.MovieClip): timelines of frames and labels.
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using UnityEngine;

namespace pumpkin.display
{
	public class FrameLabel
	{
		public string name;
		public int frame;

		public FrameLabel(string name, int frame)
		{
			this.name = name;
			this.frame = frame;
		}
	}
}

namespace pumpkin.swf
{
	// A sprite with a timeline. Frames are numbered from 1. A clip whose art is missing (blank)
	// gains one frame for every label it is asked about, and keeps it; a blank clip that plays
	// stops at the end of the labelled part it plays, having no art to loop, or, where the part is
	// one that BLANK_FOLLOWING_LABEL names, moves on to the label that follows it and stops there
	// (plays on, where that label's part is one that the table names too).
	// Any other part runs on to its end label (BLANK_END_LABEL). A blank clip made from a symbol,
	// and a blank child of one, opens on BLANK_FIRST_LABEL; a symbol holds the monsters' motions.
	// Where one symbol's (or part's) art runs otherwise, BLANK_ART holds its own order.
	public class MovieClipPlayer : Sprite
	{
		// The order of labels in the timelines of the missing art, as the project's clip classes
		// name it: a symbol's timeline opens on BLANK_FIRST_LABEL, where it holds, and the part that
		// a label starts is followed by the label given here, where the art holds again.
		// GameStartMain finds its new title clip on "stop", plays "in" and waits for "stay", plays
		// "out" and waits for "end"; InStayOutClip plays "in" and waits for "stay", plays "out" and
		// waits for "end"; the expedition's cart and the scout's title play "in" and wait for
		// "stay1" on the way; the cart plays "pullEnd" and waits for "next", then for "stay_next";
		// AreaMapCityMenu plays its base's "start" and waits for "stay"; the battle result turns to
		// its scout: it plays "turn" and waits for "end2"; the equipment forge plays "synthesize" and
		// waits for "synthesize_end", plays "close" and waits for "close_end" (the team's treasure box
		// plays "close" and waits for "end", which follows); it plays "delete" and waits for
		// "delete_end", plays "deleteClose" and waits for "deleteClose_end".
		public const string BLANK_FIRST_LABEL = "stop";
		public static readonly Dictionary<string, string> BLANK_FOLLOWING_LABEL = new Dictionary<string, string>
		{
			{ "in", "stay1" },
			{ "stay1", "stay" },
			{ "out", "end" },
			{ "pullEnd", "next" },
			{ "next", "stay_next" },
			{ "start", "stay" },
			{ "turn", "end2" },
			{ "synthesize", "synthesize_end" },
			{ "close", "close_end" },
			{ "close_end", "end" },
			{ "delete", "delete_end" },
			{ "deleteClose", "deleteClose_end" },
		};
		// Any other part that a blank clip plays runs on to its end label, where the art holds: a clip
		// played from its start (the inner clip of a monster's motion, a one-shot effect) or from an
		// inner label ("_..."), to "_end" (MCMonster.m_bEndMotion, EffectOneMc); a part that a label
		// starts, to "end". The labels where the art holds (where the table's parts end, and the end
		// labels) play on to nothing.
		public const string BLANK_END_LABEL = "_end";
		public const string BLANK_PART_END_LABEL = "end";
		// The motions of the monsters' timelines (MonsterCommon.LABEL_*): a blank symbol holds them
		// after its first label, as the art does, so that a clip class that reads the labels a clip
		// has (MCMonster.isValidMotion) finds each motion it plays.
		public static readonly string[] BLANK_MOTION_LABELS = { "stay", "walk", "fight", "attack", "damage", "dead", "skill", "sleep", "catch", "down", "remote" };
		// The missing art that runs otherwise than the common table, or has not got a part that the
		// code looks up, keyed by the symbol's name (or the named part's name) that the code creates
		// the clip from: its own order of labels, read before BLANK_FOLLOWING_LABEL (an entry for
		// BLANK_FIRST_LABEL names the label that the art opens on), and the parts that it lacks,
		// where a lookup answers null.
		// The battle result plays "start" and waits for "end", and the field scout shakes it
		// ("shake") and waits for "pause"; the carriage level-up's ticket (iveNumMc), the
		// expedition's return (tramEndMc), the long-press meter (meterSetMc), the scout's gaze
		// (camzoomMc) and a monster's reaction (monsAnimMc) play "in" and wait for "end"; the
		// battle's wave banner plays "in" through "stay" to "end"; the scout's status clip plays
		// "in" and waits for "shake", then for "stay"; the battle's start caption, never played, is
		// waited for on "end"; the trail from a camp's earlier place (BeforeCouseMc's animeMc) is
		// waited for on "stay" before it is played; the won boss's caption has no hint window (the
		// hint is a failure's: BattleFailedCaption.getFailMessage); the lottery's draw of more than one
		// ball (LotteryCore) plays "in2" and waits for "stay2"; the how-to-play window's pages
		// (TutorialGuideWindow's windowSetMc) play "in" and wait for "change", then for "end"; the
		// smoke of a monster that gets away from the field scout (EffectSmokeProf's wrap_front) plays
		// from its first frame and is waited for on "damage", then on "end" (built hidden, it opens
		// on "damage" until it plays).
		public static readonly Dictionary<string, BlankArt> BLANK_ART = new Dictionary<string, BlankArt>
		{
			{ "ResultMc", new BlankArt { { "start", "end" }, { "shake", "pause" } } },
			{ "iveNumMc", new BlankArt { { "in", "end" } } },
			{ "WaveMessageMc", new BlankArt { { "in", "stay" }, { "stay", "end" } } },
			{ "tramEndMc", new BlankArt { { "in", "end" } } },
			{ "meterSetMc", new BlankArt { { "in", "end" } } },
			{ "camzoomMc", new BlankArt { { "in", "end" } } },
			{ "monsAnimMc", new BlankArt { { "in", "end" } } },
			{ "selectMonsMc", new BlankArt { { "in", "shake" }, { "shake", "stay" } } },
			{ "BattleStartMc", new BlankArt { { BLANK_FIRST_LABEL, "end" } } },
			{ "animeMc", new BlankArt { { BLANK_FIRST_LABEL, "stay" } } },
			{ "BossDefeat1", new BlankArt { lacks = { "helpWindowMc" } } },
			{ "fukubikiTeamMc", new BlankArt { { "in2", "stay2" } } },
			{ "windowSetMc", new BlankArt { { "in", "change" }, { "change", "end" } } },
			{ "wrap_front", new BlankArt { { BLANK_FIRST_LABEL, "damage" }, { "damage", "end" } } },
		};

		// One symbol's (or part's) missing art: the label that follows each part it names, and the
		// parts it lacks.
		public class BlankArt : Dictionary<string, string>
		{
			public readonly List<string> lacks = new List<string>();
		}

		// This blank clip's entry in BLANK_ART, or null.
		internal BlankArt _art;

		protected int _totalFrames = 1;
		protected int _currentFrame = 1;
		protected bool _playing;
		protected readonly List<FrameLabel> _labels = new List<FrameLabel>();
		protected readonly Dictionary<int, List<EventDispatcher.EventCallback>> _frameScripts = new Dictionary<int, List<EventDispatcher.EventCallback>>();

		public MovieClipPlayer() { }

		public static MovieClipLoggingOptions swfLoggingOptions = MovieClipLoggingOptions.All;

		public static BuiltinResourceLoader rootResourceLoader = new BuiltinResourceLoader();

		// Swf files that clips were made from, and not unloaded since.
		internal static readonly HashSet<string> _loadedSwfs = new HashSet<string>();

		// Bitmap fonts of the shared assets, by name, size, style and filters. The font art is
		// missing, so a font asked for is a blank one of that size, made once and kept.
		private static readonly Dictionary<string, BitmapFontAssetInfo> _sharedFonts = new Dictionary<string, BitmapFontAssetInfo>();

		public static BitmapFontAssetInfo findBitmapFontAssetInfoInSharedAssetsByFontName(string fontName, float size, bool bold, bool italic, int filtersHash)
		{
			string key = (fontName ?? string.Empty) + "|" + size + "|" + bold + "|" + italic + "|" + filtersHash;
			BitmapFontAssetInfo info;
			if (!_sharedFonts.TryGetValue(key, out info))
			{
				info = new BitmapFontAssetInfo();
				info.fontName = fontName ?? string.Empty;
				info.size = size;
				info.lineHeight = size;
				info.bold = bold;
				info.italic = italic;
				info.filtersHash = filtersHash;
				_sharedFonts[key] = info;
			}
			return info;
		}

		// Drops what was loaded from a swf file; true when it had been loaded.
		public static bool unloadSwf(string swfUri)
		{
			return swfUri != null && _loadedSwfs.Remove(swfUri);
		}

		// A blank clip (a symbol or a named child of one) stands on its timeline's first label, or
		// on the one that its art opens on.
		internal void _openBlank(string artName)
		{
			_blank = true;
			if (_labels.Count == 0) _labels.Add(new FrameLabel(BLANK_FIRST_LABEL, 1));
			string opening;
			if (artName != null && BLANK_ART.TryGetValue(artName, out _art) && _art.TryGetValue(BLANK_FIRST_LABEL, out opening)) gotoAndStop(opening);
		}

		// The label that follows a part of this blank clip: its art's own order, then the common table.
		bool _following(string label, out string following)
		{
			following = null;
			return (_art != null && _art.TryGetValue(label, out following)) || BLANK_FOLLOWING_LABEL.TryGetValue(label, out following);
		}

		internal override bool _lacks(string childName)
		{
			return _art != null && _art.lacks.Contains(childName);
		}

		public int totalFrames { get { return _totalFrames; } }

		public int getTotalFrames() { return _totalFrames; }

		public int currentFrame { get { return _currentFrame; } }

		public bool isPlaying { get { return _playing; } }

		// The label of the current frame, or of the nearest labelled frame before it.
		public string currentLabel
		{
			get
			{
				FrameLabel best = null;
				foreach (var l in _labels)
				{
					if (l.frame <= _currentFrame && (best == null || l.frame >= best.frame)) best = l;
				}
				return best != null ? best.name : null;
			}
		}

		public FrameLabel[] currentLabels { get { return _labels.ToArray(); } }

		// The label on the current frame itself, or null.
		public override string currentFrameLabel()
		{
			foreach (var l in _labels)
			{
				if (l.frame == _currentFrame) return l.name;
			}
			return null;
		}

		// The frame number of a label; a blank clip adds a frame for a label it has not got.
		// -1 where a clip with art lacks the label.
		public int getFrameLabel(string label)
		{
			foreach (var l in _labels)
			{
				if (l.name == label) return l.frame;
			}
			if (_blank && !string.IsNullOrEmpty(label))
			{
				int frame = _labels.Count == 0 ? 1 : _totalFrames + 1;
				if (frame > _totalFrames) _totalFrames = frame;
				_labels.Add(new FrameLabel(label, frame));
				return frame;
			}
			return -1;
		}

		public void play() { _playing = true; }

		public void stop() { _playing = false; }

		public void gotoAndStop(int frame)
		{
			_playing = false;
			_setFrame(frame);
		}

		public void gotoAndStop(string label)
		{
			// A label the clip lacks leaves it where it is.
			int f = getFrameLabel(label);
			if (f >= 0) gotoAndStop(f);
		}

		public void gotoAndPlay(int frame)
		{
			_setFrame(frame);
			_playing = true;
		}

		public void gotoAndPlay(string label)
		{
			int f = getFrameLabel(label);
			if (f >= 0) gotoAndPlay(f);
		}

		public override void playLabel(string label) { gotoAndPlay(label); }

		public override void playLabel(int frame) { gotoAndPlay(frame); }

		public override void StopLabel(string label) { gotoAndStop(label); }

		public override void StopLabel(int frame) { gotoAndStop(frame); }

		public void setFrame(int frame) { _setFrame(frame); }

		public void nextFrame() { _playing = false; _setFrame(_currentFrame + 1); }

		public void prevFrame() { _playing = false; _setFrame(_currentFrame - 1); }

		public void addFrameScript(int frame, EventDispatcher.EventCallback callback)
		{
			List<EventDispatcher.EventCallback> list;
			if (!_frameScripts.TryGetValue(frame, out list))
			{
				list = new List<EventDispatcher.EventCallback>();
				_frameScripts[frame] = list;
			}
			list.Add(callback);
		}

		public void addFrameScript(string label, EventDispatcher.EventCallback callback)
		{
			int f = getFrameLabel(label);
			if (f >= 0) addFrameScript(f, callback);
		}

		protected void _setFrame(int frame)
		{
			if (frame < 1) frame = 1;
			if (frame > _totalFrames) frame = _totalFrames;
			bool changed = frame != _currentFrame;
			_currentFrame = frame;
			if (changed) _runFrameScripts();
		}

		protected void _runFrameScripts()
		{
			List<EventDispatcher.EventCallback> list;
			if (!_frameScripts.TryGetValue(_currentFrame, out list)) return;
			var e = new CEvent(CEvent.ENTER_FRAME);
			e.target = this;
			e.currentTarget = this;
			foreach (var cb in list.ToArray()) cb(e);
		}

		internal override void _advanceFrame()
		{
			if (!_playing) return;
			int next = _currentFrame + 1;
			if (_blank)
			{
				bool labelStarts = false;
				foreach (var l in _labels)
				{
					if (l.frame == next) labelStarts = true;
				}
				if (next > _totalFrames || labelStarts)
				{
					_playing = false;
					string following;
					string label = currentLabel;
					if (label == null || !_following(label, out following)) {
						bool bHold = label != null && (BLANK_FOLLOWING_LABEL.ContainsValue(label) || (_art != null && _art.ContainsValue(label)) || label == BLANK_END_LABEL);
						bool bMotion = label == null || label == BLANK_FIRST_LABEL || label.StartsWith("_");
						following = bHold ? null : (bMotion ? BLANK_END_LABEL : BLANK_PART_END_LABEL);
					}
					if (following != null) {
						_setFrame(getFrameLabel(following));
						_playing = _following(following, out _);
					}
					return;
				}
			}
			if (next > _totalFrames) next = 1;
			if (next == _currentFrame) return;
			_currentFrame = next;
			_runFrameScripts();
		}
	}
}

namespace pumpkin.display
{
	public class MovieClip : pumpkin.swf.MovieClipPlayer
	{
		public MovieClip() { }

		// A clip made from a symbol ("file.swf:symbol"). The art files are absent, so the clip
		// loads blank: it answers lookups of named children and frame labels with blanks it keeps.
		public MovieClip(string symbolName)
		{
			_loadBlank(symbolName);
		}

		public MovieClip(string swf, string symbolName)
		{
			_loadBlank(swf + ":" + symbolName);
		}

		// A blank clip made from a symbol stands on its timeline's first label.
		internal void _loadBlank(string symbolName)
		{
			swfUri = new SwfURI(symbolName);
			_openBlank(swfUri.linkage);
			foreach (string motion in BLANK_MOTION_LABELS) getFrameLabel(motion);
			movieClipInfo = BuiltinResourceLoader._holdsBlank(swfUri) ? new MovieClipInfo(swfUri) : null;
			if (swfUri.swf != null) _loadedSwfs.Add(swfUri.swf);
			if (!string.IsNullOrEmpty(swfUri.linkage)) name = swfUri.linkage;
		}

		// Where the clip's symbol comes from; null for a clip built in code.
		public SwfURI swfUri;

		// The symbol's timeline description; null for a clip built in code.
		public MovieClipInfo movieClipInfo;

		// The symbol's own size: its content's bounds before this clip's scale and rotation.
		public float srcWidth
		{
			get { var r = _localBounds(); return r != null ? r.width : 0; }
		}

		public float srcHeight
		{
			get { var r = _localBounds(); return r != null ? r.height : 0; }
		}

		// Another clip of the same symbol (a fresh empty clip for one built in code).
		public MovieClip newInstance()
		{
			var mc = new MovieClip();
			if (swfUri != null) mc._loadBlank(swfUri.ToString());
			return mc;
		}
	}

	// "file.swf:linkage"
	public class SwfURI
	{
		public string swf;
		public string linkage;

		public SwfURI(string uri)
		{
			uri = uri ?? string.Empty;
			int at = uri.LastIndexOf(':');
			if (at >= 0)
			{
				swf = uri.Substring(0, at);
				linkage = uri.Substring(at + 1);
			}
			else
			{
				swf = uri;
				linkage = string.Empty;
			}
		}

		public override string ToString() { return string.IsNullOrEmpty(linkage) ? swf : swf + ":" + linkage; }
	}

	public class MovieClipInfo
	{
		public SwfURI uri;

		public MovieClipInfo(SwfURI uri) { this.uri = uri; }
	}
}
