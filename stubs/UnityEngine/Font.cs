// Stand-in for the Unity engine (UnityEngine): Font, CharacterInfo, FontStyle (a dynamic font and its glyph atlas).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public struct CharacterInfo
	{
		public int minX, maxX, minY, maxY;
		public Vector2 uvTopLeft, uvBottomRight;
	}

	/// <summary>
	/// A dynamic font. RequestCharactersInTexture lays the requested glyphs out in the atlas
	/// (material.mainTexture); GetCharacterInfo answers only for glyphs requested at that size and style.
	/// Metrics come from the size: a full-width character is size wide, others half of it; the glyph
	/// box is size high and reaches 12% of the size below the baseline.
	/// </summary>
	public class Font : Object
	{
		private const int ATLAS_START = 256, ATLAS_MAX = 4096;
		private readonly Dictionary<long, CharacterInfo> m_glyphs = new Dictionary<long, CharacterInfo>();
		private Texture2D m_atlas;
		private int m_penX, m_penY, m_rowHeight;

		public Material material { get; set; }
		public int fontSize { get; set; }
		public Font(string name)
		{
			this.name = name ?? "";
			m_atlas = new Texture2D(ATLAS_START, ATLAS_START, TextureFormat.Alpha8, false) { name = "Font Texture" };
			material = new Material(Shader.Find("GUI/Text Shader")) { mainTexture = m_atlas, name = "Font Material" };
		}

		private static long Key(char c, int size, FontStyle style) { return ((long)c << 32) | ((long)(size & 0xFFFFFF) << 8) | (long)style; }
		private static bool IsFullWidth(char c)
		{
			return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
				|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6);
		}
		public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
			if (characters == null) return;
			if (size <= 0) size = fontSize > 0 ? fontSize : 16;
			foreach (char c in characters)
			{
				if (m_glyphs.ContainsKey(Key(c, size, style))) continue;
				int advance = IsFullWidth(c) ? size : (size + 1) / 2;
				int w = c == ' ' || c == '\u3000' ? 0 : advance, h = c == ' ' || c == '\u3000' ? 0 : size;
				if (m_penX + w + 1 > m_atlas.width) { m_penX = 0; m_penY += m_rowHeight + 1; m_rowHeight = 0; }
				if (m_penY + h + 1 > m_atlas.height)
				{
					if (m_atlas.width * 2 > ATLAS_MAX) { m_glyphs.Clear(); m_penX = m_penY = m_rowHeight = 0; }
					else m_atlas.Resize(m_atlas.width * 2, m_atlas.height * 2);
					RelayOut();
				}
				float W = m_atlas.width, H = m_atlas.height;
				int descent = (int)Math.Round(size * 0.12f);
				CharacterInfo ci = new CharacterInfo
				{
					minX = 0, maxX = w, minY = -descent, maxY = h - descent,
					// The atlas rows are stored top row first, so v grows from the glyph's top to its bottom.
					uvTopLeft = new Vector2(m_penX / W, m_penY / H),
					uvBottomRight = new Vector2((m_penX + w) / W, (m_penY + h) / H),
				};
				if (h == 0) { ci.minY = 0; ci.maxY = 0; }
				m_glyphs[Key(c, size, style)] = ci;
				m_penX += w + 1;
				m_rowHeight = Math.Max(m_rowHeight, h);
			}
		}

		/// <summary>Places the glyphs again after the atlas grew, keeping their metrics.</summary>
		private void RelayOut()
		{
			List<KeyValuePair<long, CharacterInfo>> all = new List<KeyValuePair<long, CharacterInfo>>(m_glyphs);
			m_glyphs.Clear();
			m_penX = m_penY = m_rowHeight = 0;
			float W = m_atlas.width, H = m_atlas.height;
			foreach (var kv in all)
			{
				CharacterInfo ci = kv.Value;
				int w = ci.maxX - ci.minX, h = ci.maxY - ci.minY;
				if (m_penX + w + 1 > m_atlas.width) { m_penX = 0; m_penY += m_rowHeight + 1; m_rowHeight = 0; }
				ci.uvTopLeft = new Vector2(m_penX / W, m_penY / H);
				ci.uvBottomRight = new Vector2((m_penX + w) / W, (m_penY + h) / H);
				m_glyphs[kv.Key] = ci;
				m_penX += w + 1;
				m_rowHeight = Math.Max(m_rowHeight, h);
			}
		}
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			if (size <= 0) size = fontSize > 0 ? fontSize : 16;
			return m_glyphs.TryGetValue(Key(ch, size, style), out info);
		}
	}
}
