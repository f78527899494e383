/*
 * Static helpers for the pumpkin display tree and for numbers, time and text, with no instance
 * state. The one shared state is a weak table that records which clips pauseMc stopped, so that a
 * later resume restarts only those. Most clip and child helpers act only when the object has the
 * needed type (MovieClip or DisplayObjectContainer), and otherwise return without effect.
 * Rectangle conversions push all four corners through localToGlobal or globalToLocal and keep
 * their bounding box. The string helpers map half-width to full-width characters by a fixed code
 * offset and by kana tables matched by index, and clone recurses through Hashtable, ArrayList and
 * one-dimensional array trees.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

/// <summary>
/// Shared helpers: movie clip labels and children, clamping, angle and frame conversions,
/// full-width/half-width text, number formatting, deep copies of Hashtable/ArrayList trees.
/// </summary>
public static class ZnUtils
{
	/// <summary>横分解能 (Config.SCREEN_WIDTH)</summary>
	public const float SCREEN_WIDTH = Config.SCREEN_WIDTH;

	// 全角と半角の文字コードの差 ('!' U+0021 と '！' U+FF01)
	private const int _ZENKAKU_OFFSET = 0xFEE0;

	/// <summary>
	/// The ideographic space is not 0xFEE0 away from ' ', so both conversions test for it before
	/// applying the offset.
	/// </summary>
	private const char _ZENKAKU_SPACE = '\u3000';

	// 半角カナ (U+FF61 - U+FF9D) に対応する全角カナ
	private const string _HANKAKU_KANA = "｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝ";
	/// <summary>
	/// This table and _HANKAKU_KANA are matched by position, so the Nth half-width character
	/// becomes the Nth full-width one. Inserting or reordering a character in only one of them
	/// shifts every later mapping.
	/// </summary>
	private const string _ZENKAKU_KANA = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン";

	// 濁点・半濁点を付けられる全角カナ
	private const string _DAKUTEN_BASE = "カキクケコサシスセソタチツテトハヒフヘホウ";
	/// <summary>
	/// Matched by position with _DAKUTEN_BASE, so ウ at the end pairs with ヴ.
	/// </summary>
	private const string _DAKUTEN_KANA = "ガギグゲゴザジズゼゾダヂヅデドバビブベボヴ";
	private const string _HANDAKUTEN_BASE = "ハヒフヘホ";
	/// <summary>
	/// Matched by position with _HANDAKUTEN_BASE, for example ハ at 0 becomes パ at 0.
	/// </summary>
	private const string _HANDAKUTEN_KANA = "パピプペポ";

	private const char _HANKAKU_DAKUTEN = 'ﾞ';
	private const char _HANKAKU_HANDAKUTEN = 'ﾟ';

	/// <summary>
	/// 62 characters: each random byte is reduced modulo this length to pick one.
	/// </summary>
	private const string _PASSWORD_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	// 縮尺を測るときに使う距離
	private const float _SCALE_CHECK_LEN = 100.0f;

	#region -ムービークリップ-

	/// <summary>
	/// ラベルへ飛んで止める (MovieClip でなければ何もしない)
	/// </summary>
	public static void StopLabel(DisplayObject obj, string label)
	{
		MovieClip mc = obj as MovieClip;
		if (mc == null) return;
		mc.gotoAndStop(label);
	}

	/// <summary>
	/// フレーム番号へ飛んで止める
	/// </summary>
	public static void StopLabel(DisplayObject obj, int frame)
	{
		MovieClip mc = obj as MovieClip;
		if (mc == null) return;
		mc.gotoAndStop(frame);
	}

	/// <summary>
	/// ラベルから再生する
	/// </summary>
	public static void playLabel(DisplayObject obj, string label)
	{
		MovieClip mc = obj as MovieClip;
		if (mc == null) return;
		mc.gotoAndPlay(label);
	}

	/// <summary>
	/// フレーム番号から再生する
	/// </summary>
	public static void playLabel(DisplayObject obj, int frame)
	{
		MovieClip mc = obj as MovieClip;
		if (mc == null) return;
		mc.gotoAndPlay(frame);
	}

	/// <summary>
	/// 親から外す。戻り値は代入して参照を消すための null
	/// </summary>
	public static T removeParent<T>(T obj) where T : class
	{
		DisplayObject dobj = obj as DisplayObject;
		// An object that is not a DisplayObject, or has no parent, is left as it is, and the
		// result is still null.
		if (dobj != null && dobj.parent != null)
		{
			dobj.parent.removeChild(dobj);
		}
		return null;
	}

	/// <summary>
	/// 子を全て外す
	/// </summary>
	public static void removeMcAllChild(DisplayObject obj)
	{
		DisplayObjectContainer container = obj as DisplayObjectContainer;
		if (container == null) return;
		while (container.numChildren > 0)
		{
			// Each pass removes the current last child, so the loop ends once numChildren reaches
			// 0.
			container.removeChildAt(container.numChildren - 1);
		}
	}

	/// <summary>
	/// aIgnoreName にある名前の子だけを残して、他の子を全て外す
	/// </summary>
	public static void removeAllChildIgnoreName(DisplayObject obj, ArrayList aIgnoreName)
	{
		DisplayObjectContainer container = obj as DisplayObjectContainer;
		if (container == null) return;
		// Walks from the end so that removeChildAt(i) only shifts children that have already been
		// visited.
		for (int i = container.numChildren - 1; i >= 0; i--)
		{
			DisplayObject child = container.getChildAt(i);
			// With a null list every child is removed. ArrayList.Contains matches names exactly
			// and is case-sensitive.
			if (aIgnoreName != null && aIgnoreName.Contains(child.name)) continue;
			container.removeChildAt(i);
		}
	}

	/// <summary>
	/// ムービークリップとその中の再生中のクリップを全て止める (bPause = false で止めたものを再生に戻す)
	/// aAddMc のクリップも同様に扱う
	/// </summary>
	public static void pauseMc(MovieClip mc, bool bPause, ArrayList aAddMc = null)
	{
		if (mc != null)
		{
			// The clip itself is stopped first, then every MovieClip below it, depth first.
			_pauseOne(mc, bPause);
			pauseMcChild(mc, bPause);
		}
		if (aAddMc == null) return;
		foreach (object addMc in aAddMc)
		{
			// An entry that is not a MovieClip becomes null and is skipped by the null check
			// above. The entries get no aAddMc of their own.
			pauseMc(addMc as MovieClip, bPause);
		}
	}

	/// <summary>
	/// 子のクリップだけを全て止める (自分自身はそのまま)
	/// </summary>
	public static void pauseMcChild(MovieClip mc, bool bPause)
	{
		if (mc == null) return;
		for (int i = 0; i < mc.numChildren; i++)
		{
			MovieClip child = mc.getChildAt(i) as MovieClip;
			if (child == null) continue;
			_pauseOne(child, bPause);
			pauseMcChild(child, bPause);
		}
	}

	// pauseMc で止めたクリップ (再開時にはこれだけを再生に戻す)
	private static readonly ConditionalWeakTable<MovieClip, object> _pausedMc = new ConditionalWeakTable<MovieClip, object>();

	/// <summary>
	/// A clip is stopped and recorded only if it was playing and is not already recorded. Because
	/// of this, a second pause does not call Add on an existing key, which throws. On resume, only
	/// recorded clips are played, so a clip that was already stopped stays stopped. The weak table
	/// does not keep a removed clip alive.
	/// </summary>
	private static void _pauseOne(MovieClip mc, bool bPause)
	{
		object dummy;
		if (bPause)
		{
			if (mc.isPlaying && !_pausedMc.TryGetValue(mc, out dummy))
			{
				mc.stop();
				_pausedMc.Add(mc, null);
			}
		}
		else if (_pausedMc.TryGetValue(mc, out dummy))
		{
			_pausedMc.Remove(mc);
			mc.play();
		}
	}

	/// <summary>
	/// 子の中で名前が mask で終わるもの (maskMc, MaskMc, BannerMask ...) を、同じ親の他の子のマスクにする
	/// 孫以下も同様
	/// </summary>
	public static void setAutoMask(MovieClip mc)
	{
		if (mc == null) return;
		_setAutoMask(mc);
	}

	private static void _setAutoMask(DisplayObjectContainer container)
	{
		// Only the first mask-named child of this container becomes the mask, and any later
		// mask-named siblings are neither used as masks nor masked.
		DisplayObject maskObj = null;
		for (int i = 0; i < container.numChildren; i++)
		{
			DisplayObject child = container.getChildAt(i);
			if (_isMaskName(child.name))
			{
				maskObj = child;
				break;
			}
		}
		for (int i = 0; i < container.numChildren; i++)
		{
			DisplayObject child = container.getChildAt(i);
			// Mask-named children are excluded, so the mask object never masks itself or another
			// mask.
			if (maskObj != null && child != maskObj && !_isMaskName(child.name))
			{
				child.setMask(maskObj);
			}
			// Every container child is descended into, including the mask object, so each level
			// picks its own first mask.
			DisplayObjectContainer childContainer = child as DisplayObjectContainer;
			if (childContainer != null)
			{
				_setAutoMask(childContainer);
			}
		}
	}

	private static bool _isMaskName(string name)
	{
		if (string.IsNullOrEmpty(name)) return false;
		string lower = name.ToLowerInvariant();
		// "BannerMask" lowers to "bannermask" and ends in "mask". "maskMc" lowers to "maskmc" and
		// needs the second test.
		return lower.EndsWith("mask") || lower.EndsWith("maskmc");
	}

	/// <summary>
	/// src の見た目をビットマップに写して dst に置く (src の座標で src の範囲を覆う)
	/// </summary>
	public static void changeMcBmp(MovieClip dst, MovieClip src)
	{
		if (dst == null || src == null) return;
		Rectangle bounds = src.getBounds(src);
		Bitmap bmp = new Bitmap();
		bmp.name = "captureBmp";
		bmp.graphics.drawTile(null, null, bounds.x, bounds.y, bounds.width, bounds.height);
		dst.addChild(bmp);
	}

	#endregion -ムービークリップ-

	#region -座標-

	/// <summary>
	/// from のローカル座標 pos (null なら原点) を to のローカル座標に直す
	/// </summary>
	public static AsPoint changeMcLocalPos(AsPoint pos, DisplayObject from, DisplayObject to)
	{
		// A null pos means the origin of from, which is how transOrgPosScale gets src's origin.
		Vector2 local = (pos != null) ? pos.v : new Vector2(0.0f, 0.0f);
		Vector2 global = from.localToGlobal(local);
		return new AsPoint(to.globalToLocal(global));
	}

	/// <summary>
	/// src の原点と縮尺を dst のローカル座標で求める
	/// </summary>
	public static PosScale transOrgPosScale(DisplayObject src, DisplayObject dst)
	{
		AsPoint org = changeMcLocalPos(null, src, dst);
		// A point 100 units along src's x axis. Its distance from the converted origin, divided by
		// 100, is the scale: if it lands 50 units away in dst, the scale is 0.5. Only the x axis
		// is measured, so a different y scale is not reflected.
		AsPoint check = changeMcLocalPos(new AsPoint(_SCALE_CHECK_LEN, 0.0f), src, dst);
		PosScale posScale = new PosScale();
		posScale.pos = org;
		posScale.scale = AsPoint.distance(org, check) / _SCALE_CHECK_LEN;
		return posScale;
	}

	/// <summary>
	/// obj のローカル座標の矩形をグローバル座標の矩形 (四隅を囲む矩形) に直す
	/// </summary>
	public static Rectangle localToGlobalRect(Rectangle rect, DisplayObject obj)
	{
		return _transRect(rect, obj, true);
	}

	/// <summary>
	/// グローバル座標の矩形を obj のローカル座標の矩形 (四隅を囲む矩形) に直す
	/// </summary>
	public static Rectangle globalToLocalRect(Rectangle rect, DisplayObject obj)
	{
		return _transRect(rect, obj, false);
	}

	private static Rectangle _transRect(Rectangle rect, DisplayObject obj, bool bToGlobal)
	{
		// All four corners are converted because under rotation any corner can be the extreme one.
		Vector2[] aCorner = new Vector2[] {
			new Vector2(rect.x, rect.y),
			new Vector2(rect.x + rect.width, rect.y),
			new Vector2(rect.x, rect.y + rect.height),
			new Vector2(rect.x + rect.width, rect.y + rect.height),
		};
		// The start values are the widest possible, so the first converted corner sets all four
		// edges.
		float left = float.MaxValue;
		float top = float.MaxValue;
		float right = float.MinValue;
		float bottom = float.MinValue;
		foreach (Vector2 corner in aCorner)
		{
			Vector2 p = bToGlobal ? obj.localToGlobal(corner) : obj.globalToLocal(corner);
			left = Math.Min(left, p.x);
			top = Math.Min(top, p.y);
			right = Math.Max(right, p.x);
			bottom = Math.Max(bottom, p.y);
		}
		// Corners at (10,0), (20,10), (0,10) and (10,20) give left 0, top 0, width 20 and height
		// 20.
		return new Rectangle(left, top, right - left, bottom - top);
	}

	/// <summary>度をラジアンに</summary>
	public static float deg2rad(float deg)
	{
		return deg * (float)Math.PI / 180.0f;
	}

	/// <summary>ラジアンを度に</summary>
	public static float rad2deg(float rad)
	{
		return rad * 180.0f / (float)Math.PI;
	}

	#endregion -座標-

	#region -数値-

	/// <summary>value を min 以上 max 以下に収める</summary>
	public static int limit(int value, int min, int max)
	{
		if (value < min) return min;
		if (value > max) return max;
		return value;
	}

	/// <summary>テーブルの値などを整数にしてから min 以上 max 以下に収める</summary>
	public static int limit(object value, int min, int max)
	{
		return limit(AScomp.toInt(value), min, max);
	}

	/// <summary>value を min 以上 max 以下に収める (実数)</summary>
	public static float limitNumber(float value, float min, float max)
	{
		if (value < min) return min;
		if (value > max) return max;
		return value;
	}

	public static int min(int a, int b)
	{
		return (a < b) ? a : b;
	}

	public static int max(int a, int b)
	{
		return (a > b) ? a : b;
	}

	/// <summary>小さい方を整数で (小数は切り捨て)</summary>
	public static int min(float a, float b)
	{
		// The cast truncates toward zero, so min(-1.5f, 2f) gives -1, not -2.
		return (int)((a < b) ? a : b);
	}

	public static float minNumber(float a, float b)
	{
		return (a < b) ? a : b;
	}

	public static float maxNumber(float a, float b)
	{
		return (a > b) ? a : b;
	}

	/// <summary>小数点以下 digits 桁に四捨五入する</summary>
	public static float numberRound(float value, int digits)
	{
		// AwayFromZero rounds 2.5 to 3, where the default rounding would give 2. Math.Round
		// rejects digits outside 0 to 15.
		return (float)Math.Round((double)value, digits, MidpointRounding.AwayFromZero);
	}

	/// <summary>value の percent パーセント</summary>
	public static float calcPercent(float value, int percent)
	{
		// The multiplication comes first, so calcPercent(200, 15) is 3000 / 100, which gives 30.
		return value * percent / 100.0f;
	}

	/// <summary>0-255 の RGB を 0xRRGGBB に</summary>
	public static uint rgbToUint(int r, int g, int b)
	{
		// Each component is masked to 8 bits, so 256 becomes 0. rgbToUint(255, 128, 0) gives
		// 0xFF8000.
		return (uint)(((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff));
	}

	/// <summary>
	/// 色 0xRRGGBB を掛ける ColorTransform (0xFFFFFF で元の色、0x000000 で黒)
	/// </summary>
	public static ColorTransform createColorTransform(uint color, float alpha)
	{
		ColorTransform ct = new ColorTransform();
		// 0x808080 gives about 0.502 for each multiplier, halving every channel.
		ct.redMultiplier = ((color >> 16) & 0xff) / 255.0f;
		ct.greenMultiplier = ((color >> 8) & 0xff) / 255.0f;
		ct.blueMultiplier = (color & 0xff) / 255.0f;
		ct.alphaMultiplier = alpha;
		return ct;
	}

	/// <summary>
	/// XML の属性値を整数に (無い属性と空の属性は 0、"0x" で始まれば 16 進数)
	/// </summary>
	public static int getXmlAttrInt(object attr)
	{
		if (attr == null) return 0;
		string str = attr.ToString().Trim();
		if (str.Length == 0) return 0;
		if (str.StartsWith("0x") || str.StartsWith("0X"))
		{
			// Parsed as unsigned, then cast, so "0xFFFFFFFF" gives -1. A non-hex digit throws
			// FormatException.
			return (int)Convert.ToUInt32(str.Substring(2), 16);
		}
		return AScomp.toInt(str);
	}

	#endregion -数値-

	#region -時間-

	/// <summary>ミリ秒をフレーム数に (切り捨て)</summary>
	public static int ms2frame(int ms)
	{
		// The multiplication comes before the division, so precision is not lost. With 30 frames a
		// second, 50 ms becomes 1500 / 1000, which is 1 frame.
		return ms * Config.FPS / 1000;
	}

	/// <summary>フレーム数をミリ秒に</summary>
	public static int frame2ms(int frame)
	{
		return frame * 1000 / Config.FPS;
	}

	/// <summary>UNIX 時間 (秒) を日付に</summary>
	public static AsDate unixTime2Date(double unixTime)
	{
		return new AsDate(unixTime * 1000.0);
	}

	/// <summary>秒数を [日, 時間, 分, 秒] に分ける</summary>
	public static int[] sec2date(int sec)
	{
		// Negative input is clamped, so it yields [0, 0, 0, 0]. 90061 seconds gives [1, 1, 1, 1].
		if (sec < 0) sec = 0;
		int day = sec / (60 * 60 * 24);
		int hour = (sec / (60 * 60)) % 24;
		int minute = (sec / 60) % 60;
		int second = sec % 60;
		return new int[] { day, hour, minute, second };
	}

	#endregion -時間-

	#region -文字列-

	/// <summary>
	/// 半角英数字・記号・空白を全角に
	/// </summary>
	public static string str2zenkaku(string str)
	{
		if (str == null) return null;
		StringBuilder sb = new StringBuilder(str.Length);
		foreach (char c in str)
		{
			if (c == ' ')
			{
				sb.Append(_ZENKAKU_SPACE);
			}
			else if (c >= '!' && c <= '~')
			{
				// 'A' (0x41) + 0xFEE0 gives 0xFF21 'Ａ'. Characters outside '!'..'~', kana
				// included, are copied unchanged.
				sb.Append((char)(c + _ZENKAKU_OFFSET));
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// 全角英数字・記号・空白を半角に
	/// </summary>
	public static string str2hankaku(string str)
	{
		if (str == null) return null;
		StringBuilder sb = new StringBuilder(str.Length);
		foreach (char c in str)
		{
			if (c == _ZENKAKU_SPACE)
			{
				sb.Append(' ');
			}
			else if (c >= '！' && c <= '～')
			{
				// The exact inverse of the range in str2zenkaku: U+FF01 to U+FF5E back to
				// '!'..'~'.
				sb.Append((char)(c - _ZENKAKU_OFFSET));
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	/// <summary>
	/// 半角カナを全角カナに (濁点・半濁点は前の文字とまとめる)
	/// </summary>
	public static string str2zenkakuKana(string str)
	{
		if (str == null) return null;
		StringBuilder sb = new StringBuilder(str.Length);
		foreach (char c in str)
		{
			if (c == _HANKAKU_DAKUTEN || c == _HANKAKU_HANDAKUTEN)
			{
				string aBase = (c == _HANKAKU_DAKUTEN) ? _DAKUTEN_BASE : _HANDAKUTEN_BASE;
				string aKana = (c == _HANKAKU_DAKUTEN) ? _DAKUTEN_KANA : _HANDAKUTEN_KANA;
				// The previous half-width kana has already been written in full-width form, so it
				// is looked up in the full-width base table. "ｶﾞ" first becomes カ, then カ sits at
				// index 0 and is replaced by ガ.
				int idx = (sb.Length > 0) ? aBase.IndexOf(sb[sb.Length - 1]) : -1;
				if (idx >= 0)
				{
					sb[sb.Length - 1] = aKana[idx];
				}
				else
				{
					// A mark that cannot merge, such as one at the start or after ア, becomes a
					// standalone full-width mark.
					sb.Append((c == _HANKAKU_DAKUTEN) ? '゛' : '゜');
				}
				continue;
			}
			int kanaIdx = _HANKAKU_KANA.IndexOf(c);
			// A character that is not in the half-width table is appended unchanged.
			sb.Append((kanaIdx >= 0) ? _ZENKAKU_KANA[kanaIdx] : c);
		}
		return sb.ToString();
	}

	/// <summary>整数を全角数字の文字列に</summary>
	public static string int2zen(long value)
	{
		// The invariant culture writes '-' for negatives, which str2zenkaku turns into '－'.
		return str2zenkaku(value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>数値を全角の文字列に (小数点も全角)</summary>
	public static string number2zen(double value)
	{
		// 1.5 gives "１．５". Large values keep the exponent form, so 1E+20 becomes "１Ｅ＋２０".
		return str2zenkaku(value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>3 桁ごとにカンマを入れる (1234567 → "1,234,567")</summary>
	public static string numberPlusStringComma(long value)
	{
		// The "0" placeholder makes 0 print as "0", and negatives keep the sign, as in "-1,234".
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 幅 width になるまで半角空白を足す (back = true で後ろ、false で前に足す)
	/// </summary>
	public static string addSpace(string str, int width, bool back)
	{
		if (str == null) str = string.Empty;
		// A string already at or past width gets no padding and is not cut. Length counts UTF-16
		// units, so a full-width character counts as one.
		string space = createSpaceString(width - str.Length);
		return back ? (str + space) : (space + str);
	}

	/// <summary>半角空白を num 個並べた文字列 (0 以下なら空)</summary>
	public static string createSpaceString(int num)
	{
		return (num > 0) ? new string(' ', num) : string.Empty;
	}

	/// <summary>文字列の MD5 (UTF-8) を 16 進小文字で</summary>
	public static string convMD5Hash(string str)
	{
		// A null input is hashed as the empty string instead.
		return new MD5().hash(str ?? string.Empty);
	}

	/// <summary>英数字 length 文字のランダムなパスワード</summary>
	public static string generatePassword(int length)
	{
		// A length of 0 gives an empty password.
		byte[] aRand = new byte[length];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
		{
			rng.GetBytes(aRand);
		}
		StringBuilder sb = new StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			sb.Append(_PASSWORD_CHARS[aRand[i] % _PASSWORD_CHARS.Length]);
		}
		return sb.ToString();
	}

	#endregion -文字列-

	#region -配列・テーブル-

	/// <summary>
	/// Hashtable / ArrayList / 配列の木を中身ごと複製する (その他の値はそのまま)
	/// </summary>
	public static object clone(object src)
	{
		Hashtable htbl = src as Hashtable;
		if (htbl != null)
		{
			// Keys are shared with the source and only the values are cloned.
			Hashtable dst = new Hashtable(htbl.Count);
			foreach (DictionaryEntry entry in htbl)
			{
				dst[entry.Key] = clone(entry.Value);
			}
			return dst;
		}
		ArrayList list = src as ArrayList;
		if (list != null)
		{
			ArrayList dst = new ArrayList(list.Count);
			foreach (object item in list)
			{
				dst.Add(clone(item));
			}
			return dst;
		}
		Array array = src as Array;
		if (array != null)
		{
			// Array.Clone copies only the top level. One-dimensional arrays then have each element
			// replaced by its clone, while arrays of higher rank keep the shared elements.
			Array dst = (Array)array.Clone();
			if (array.Rank == 1)
			{
				for (int i = 0; i < array.Length; i++)
				{
					dst.SetValue(clone(array.GetValue(i)), i);
				}
			}
			return dst;
		}
		// Strings and other values come back as the same reference.
		return src;
	}

	/// <summary>
	/// 配列を並べ替える (その配列自身を並べ替えて返す)。random が null なら共通の乱数を使う
	/// </summary>
	public static ArrayList shuffleArray(ArrayList array, ZnRandom random = null)
	{
		if (array == null) return null;
		if (random == null) random = ZnRandom.globalInstance();
		// Walks from the last index down to 1, swapping each slot with the index that
		// getRange16(0, i) returns. Lists of zero or one item come back unchanged.
		for (int i = array.Count - 1; i > 0; i--)
		{
			int j = random.getRange16(0, i);
			object tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
		return array;
	}

	#endregion -配列・テーブル-
}
