// Stand-in for the uniSWF runtime (pumpkin.text): text fields, their format, glyph metrics and line layout.
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using Color = UnityEngine.Color;

namespace pumpkin.text
{
	public static class TextFieldAlign
	{
		public const int LEFT = 0;
		public const int CENTER = 1;
		public const int RIGHT = 2;
		public const int JUSTIFY = 3;
	}

	public class TextFormat
	{
		public string font = string.Empty;
		public string fontClassName = string.Empty;
		public float size = 12;
		public float leading;
		public float letterSpacing;
		public int align = TextFieldAlign.LEFT;
		public bool bold;
		public bool italic;
		public bool wordWrap;
		public bool charClip;
		public bool fitSize;
		public int filtersHash;
		public Color color = Color.black;

		public TextFormat() { }

		public virtual TextFormat clone()
		{
			return (TextFormat)MemberwiseClone();
		}
	}

	// Metrics of one character of a field's font.
	public class GlyphInfo
	{
		public char character;
		public float charWidth;
		public float charHeight;
		protected Dictionary<char, float> _kerning;

		public GlyphInfo(char character, float charWidth, float charHeight)
		{
			this.character = character;
			this.charWidth = charWidth;
			this.charHeight = charHeight;
		}

		public void setKerning(char next, float amount)
		{
			if (_kerning == null) _kerning = new Dictionary<char, float>();
			_kerning[next] = amount;
		}

		// Extra advance when this character is followed by next.
		public float getKerning(char next)
		{
			float k;
			if (_kerning != null && _kerning.TryGetValue(next, out k)) return k;
			return 0;
		}
	}

	// A text field is a clip, so that one blank kind serves as clip, sprite and text field. It
	// holds its text and format and lays the text out in lines inside srcWidth x srcHeight.
	public class TextField : MovieClip
	{
		public const char PASSWORD_CHAR = '*';

		protected string m_Text = string.Empty;
		protected TextFormat m_Format = new TextFormat();
		protected float m_SrcWidth;
		protected float m_SrcHeight;
		public bool multiline;
		protected bool m_DisplayAsPassword;
		protected int m_NumLines = 1;
		protected readonly List<string> _lines = new List<string>();

		public TextField() { }

		public TextField(TextFormat format)
		{
			initWithTextFormat(format);
		}

		public virtual void initWithTextFormat(TextFormat format)
		{
			m_Format = format != null ? format : new TextFormat();
		}

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				string t = value ?? string.Empty;
				if (t == m_Text) return;
				m_Text = t;
				_textChanged();
				renderText();
				dispatchEvent(new CEvent(CEvent.CHANGED));
			}
		}

		public TextFormat textFormat
		{
			get { return m_Format; }
			set
			{
				m_Format = value != null ? value : new TextFormat();
				renderText();
			}
		}

		// The field's box before scaling.
		public new float srcWidth
		{
			get { return m_SrcWidth; }
			set { if (m_SrcWidth != value) { m_SrcWidth = value; renderText(); } }
		}

		public new float srcHeight
		{
			get { return m_SrcHeight; }
			set { if (m_SrcHeight != value) { m_SrcHeight = value; renderText(); } }
		}

		// A field's width and height size its box (srcWidth/srcHeight), as in Flash, rather than
		// scale it.
		public override float width
		{
			get { return (m_SrcWidth > 0 || !_blank) ? m_SrcWidth * Math.Abs(_scaleX) : base.width; }
			set { srcWidth = _scaleX != 0 ? value / Math.Abs(_scaleX) : value; }
		}

		public override float height
		{
			get { return (m_SrcHeight > 0 || !_blank) ? m_SrcHeight * Math.Abs(_scaleY) : base.height; }
			set { srcHeight = _scaleY != 0 ? value / Math.Abs(_scaleY) : value; }
		}

		// Metrics of a character in this field's format: half the size wide for single-byte
		// characters, the full size for the others; as tall as the size.
		public virtual GlyphInfo getGlyph(char c)
		{
			float s = m_Format.size;
			return new GlyphInfo(c, c < 0x100 ? s * 0.5f : s, s);
		}

		protected float _advance(char c)
		{
			return getGlyph(m_DisplayAsPassword ? PASSWORD_CHAR : c).charWidth + m_Format.letterSpacing;
		}

		// Breaks the text into lines at newlines and, for a multiline field, where a line would
		// pass srcWidth (at the last space when the format wraps words).
		protected void _layout()
		{
			_lines.Clear();
			string[] paras = m_Text.Replace("\r\n", "\n").Split('\n');
			if (!multiline)
			{
				_lines.Add(string.Join(" ", paras));
				m_NumLines = 1;
				return;
			}
			foreach (var p in paras)
			{
				if (m_SrcWidth <= 0)
				{
					_lines.Add(p);
					continue;
				}
				int start = 0;
				float w = 0;
				int lastSpace = -1;
				for (int i = 0; i < p.Length; i++)
				{
					char c = p[i];
					if (c == ' ') lastSpace = i;
					float a = _advance(c);
					if (w + a > m_SrcWidth && i > start)
					{
						int cut = (m_Format.wordWrap && lastSpace > start) ? lastSpace + 1 : i;
						_lines.Add(p.Substring(start, cut - start).TrimEnd(' '));
						start = cut;
						lastSpace = -1;
						w = 0;
						for (int k = start; k <= i; k++) w += _advance(p[k]);
						continue;
					}
					w += a;
				}
				_lines.Add(p.Substring(start));
			}
			m_NumLines = _lines.Count;
		}

		// Called when the text changes, before it is drawn again.
		protected virtual void _textChanged() { }

		// Lays the text out again.
		protected virtual void renderText()
		{
			_layout();
		}

		public virtual TextField clone()
		{
			var t = new TextField();
			t.name = name;
			t.mouseEnabled = mouseEnabled;
			t.m_SrcWidth = m_SrcWidth;
			t.m_SrcHeight = m_SrcHeight;
			t.multiline = multiline;
			t.m_Format = m_Format.clone();
			t.text = m_Text;
			return t;
		}

		// A field's own box is its source size; a blank field without a size keeps the blank box.
		internal override Rectangle _ownBounds()
		{
			if (m_SrcWidth > 0 || m_SrcHeight > 0) return new Rectangle(0, 0, m_SrcWidth, m_SrcHeight);
			return base._ownBounds();
		}

		public override string ToString()
		{
			return base.ToString() + "\"" + m_Text + "\"";
		}
	}
}
