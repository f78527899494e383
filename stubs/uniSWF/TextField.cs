// Stand-in for the uniSWF runtime (pumpkin.text): text fields, their format and line layout.
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

namespace pumpkin.text
{
	public enum TextFieldAlign
	{
		LEFT,
		CENTER,
		RIGHT,
		JUSTIFY,
	}

	public class TextFormat
	{
		public string font = string.Empty;
		public string fontClassName = string.Empty;
		public float size = 12;
		public float leading;
		public float letterSpacing;
		public TextFieldAlign align = TextFieldAlign.LEFT;
		public bool bold;
		public bool italic;
		public bool wordWrap;
		public bool charClip;
		public bool fitSize;
		public int filtersHash;

		public TextFormat() { }

		public virtual TextFormat clone()
		{
			return (TextFormat)MemberwiseClone();
		}
	}

	// A text field is a clip (so that one blank kind serves as clip, sprite and text field). It
	// holds its text and format and lays the text out in lines inside srcWidth x srcHeight.
	public class TextField : MovieClip
	{
		public const char PASSWORD_CHAR = '*';

		protected string m_Text = string.Empty;
		protected TextFormat m_Format = new TextFormat();
		public float srcWidth;
		public float srcHeight;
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
				_layout();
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
				_layout();
				renderText();
			}
		}

		public bool displayAsPassword
		{
			get { return m_DisplayAsPassword; }
			set { m_DisplayAsPassword = value; _layout(); }
		}

		public int numLines { get { return m_NumLines; } }

		public string getLineText(int line) { return line >= 0 && line < _lines.Count ? _lines[line] : string.Empty; }

		// Advance of one character at the format size: half the size for single-byte characters,
		// the full size for the others, plus the letter spacing.
		public virtual float charAdvance(char c)
		{
			float s = m_Format.size;
			return (c < 0x100 ? s * 0.5f : s) + m_Format.letterSpacing;
		}

		public float lineHeight { get { return m_Format.size + m_Format.leading; } }

		public float textWidth
		{
			get
			{
				float w = 0;
				foreach (var l in _lines) w = Math.Max(w, _measure(l));
				return w;
			}
		}

		public float textHeight { get { return _lines.Count * lineHeight; } }

		protected float _measure(string line)
		{
			float w = 0;
			foreach (char c in line) w += charAdvance(m_DisplayAsPassword ? PASSWORD_CHAR : c);
			return w;
		}

		// Breaks the text into lines at newlines and, for a multiline field, where a line
		// would pass srcWidth (at the last space when the format wraps words).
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
				if (srcWidth <= 0)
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
					float a = charAdvance(c);
					if (w + a > srcWidth && i > start)
					{
						int cut = (m_Format.wordWrap && lastSpace > start) ? lastSpace + 1 : i;
						_lines.Add(p.Substring(start, cut - start).TrimEnd(' '));
						start = cut;
						lastSpace = -1;
						w = 0;
						for (int k = start; k <= i; k++) w += charAdvance(p[k]);
						continue;
					}
					w += a;
				}
				_lines.Add(p.Substring(start));
			}
			m_NumLines = _lines.Count;
		}

		protected virtual void _textChanged() { }

		protected virtual void renderText() { }

		public virtual TextField clone()
		{
			var t = new TextField();
			t.name = name;
			t.mouseEnabled = mouseEnabled;
			t.srcWidth = srcWidth;
			t.srcHeight = srcHeight;
			t.multiline = multiline;
			t.m_Format = m_Format.clone();
			t.text = m_Text;
			return t;
		}

		// A field's own box is its source size; a blank field keeps the blank box.
		internal override Rectangle _ownBounds()
		{
			if (srcWidth > 0 || srcHeight > 0) return new Rectangle(0, 0, srcWidth, srcHeight);
			return base._ownBounds();
		}

		public override string ToString()
		{
			return base.ToString() + "\"" + m_Text + "\"";
		}
	}

	public class BitmapTextField : TextField
	{
		protected Sprite m_TextContainer;
		protected float _drawScale = 1;
		protected List<float> lineYPositions;
		protected float maxW;
		protected float maxH;
		protected float yPos;
		protected float lineH;
		protected float spaceWidth;
		protected float maxHeightBleed;
		protected bool isFirstCharInLine;
		protected int m_LastRenderedCharId = -1;
		protected bool m_LineInScrollV = true;
		protected bool m_LineInScrollMaxV = true;
		protected int m_ScrollV;
		protected bool m_UseTextCustomSize;
		protected DisplayObject m_Cursor;

		public static bool enableDeprecialtedTextWrapping = false;

		public BitmapTextField()
		{
			m_TextContainer = new Sprite();
			addChild(m_TextContainer);
		}

		public BitmapTextField(TextFormat format) : this()
		{
			initWithTextFormat(format);
		}

		public virtual void updateFrame(CEvent e) { }

		internal override void _advanceFrame()
		{
			base._advanceFrame();
			updateFrame(null);
		}
	}
}
