// Stand-in for the uniSWF runtime (pumpkin.swf): bitmap-font text fields and their font assets.
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;
using Graphics = pumpkin.display.Graphics;

namespace pumpkin.swf
{
	// Image of one glyph in a font atlas.
	public class BitmapAssetInfo
	{
		public Rectangle srcRect = new Rectangle();
		public Material material;
	}

	public class BitmapFontCharInfo
	{
		public char id;
		public float xadvance;
		public float xoffset;
		public float yoffset;
		public BitmapAssetInfo bmpInfo;
	}

	// A bitmap font at one size. A font whose art is missing has no glyph images; its characters
	// advance by half the size (single-byte) or the full size (others).
	public class BitmapFontAssetInfo
	{
		public string fontName = string.Empty;
		public float size;
		public float letterSpacing;
		public float lineHeight;
		public bool bold;
		public bool italic;
		public int filtersHash;
		public Dictionary<char, BitmapFontCharInfo> characters = new Dictionary<char, BitmapFontCharInfo>();

		public float advanceOf(char c)
		{
			BitmapFontCharInfo ci;
			if (characters.TryGetValue(c, out ci) && ci != null) return ci.xadvance;
			return c < 0x100 ? size * 0.5f : size;
		}
	}

	public static class ZenerUtil
	{
		// Added to the line height of every bitmap text field's layout.
		public static float TextLeadingOffset = 0f;
	}

	// A text field drawn glyph by glyph into m_TextContainer's graphics, one tile per character,
	// line by line inside maxW x maxH, with the format's alignment applied per line.
	public class BitmapTextField : TextField
	{
		public static bool enableDeprecialtedTextWrapping = false;
		// The gutter between the field's box and its text, as in Flash.
		public static Vector2 defaultBitmapTextFieldPadding = new Vector2(2, 2);

		protected Sprite m_TextContainer;
		protected BitmapFontAssetInfo m_FontInfo;
		protected BitmapFontAssetInfo _activeFontInfo;
		protected object m_AssetContext;
		protected float _drawScale = 1;
		protected List<float> lineYPositions;
		protected List<GraphicsDrawTileOP> lineDrawOps;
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
		protected Vector2 m_CustomTextSize;
		protected DisplayObject m_Cursor;
		protected PixelSnapping m_PixelSnapping = PixelSnapping.NONE;
		// The x shift that the alignment gave the first line of the last layout.
		public float m_offsetAlign;

		protected float _lineStartX;
		protected float _extentW;
		protected float _extentH;
		protected float _renderedW = -1;
		protected float _renderedH = -1;

		public BitmapTextField()
		{
			m_TextContainer = new Sprite();
			m_TextContainer.name = "textContainer";
			m_TextContainer.mouseEnabled = false;
			addChild(m_TextContainer);
		}

		public BitmapTextField(TextFormat format) : this()
		{
			initWithTextFormat(format);
		}

		public override void initWithTextFormat(TextFormat format)
		{
			base.initWithTextFormat(format);
			m_FontInfo = MovieClipPlayer.findBitmapFontAssetInfoInSharedAssetsByFontName(m_Format.font, m_Format.size, m_Format.bold, m_Format.italic, m_Format.filtersHash);
			lineH = _lineHeight(m_FontInfo);
		}

		// A line's height in this field: the font's line height (its size when it has none) and the leading.
		protected float _lineHeight(BitmapFontAssetInfo fontInfo)
		{
			if (fontInfo == null) return 0;
			return (fontInfo.lineHeight > 0 ? fontInfo.lineHeight : fontInfo.size) + m_Format.leading + ZenerUtil.TextLeadingOffset;
		}

		public object assetContext { get { return m_AssetContext; } }

		public BitmapFontAssetInfo bitmapFontAssetInfo { get { return m_FontInfo; } }

		public PixelSnapping pixelSnapping
		{
			get { return m_PixelSnapping; }
			set { m_PixelSnapping = value; }
		}

		public void setAssetInfo(object context, BitmapFontAssetInfo fontInfo, TextFormat format)
		{
			m_AssetContext = context;
			m_FontInfo = fontInfo;
			if (format != null) m_Format = format;
			lineH = _lineHeight(m_FontInfo);
			renderText();
		}

		public override GlyphInfo getGlyph(char c)
		{
			if (m_FontInfo == null) return base.getGlyph(c);
			return new GlyphInfo(c, m_FontInfo.advanceOf(c), m_FontInfo.lineHeight > 0 ? m_FontInfo.lineHeight : m_FontInfo.size);
		}

		// Called each tick: lays the text out again when the box has changed size since the
		// last layout.
		public virtual void updateFrame(CEvent e)
		{
			if (_renderedW != m_SrcWidth || _renderedH != m_SrcHeight) renderText();
		}

		internal override void _advanceFrame()
		{
			base._advanceFrame();
			var e = new CEvent(CEvent.ENTER_FRAME);
			e.target = this;
			updateFrame(e);
		}

		public override TextField clone()
		{
			var t = new BitmapTextField();
			t.name = name;
			t.mouseEnabled = mouseEnabled;
			t.multiline = multiline;
			t.m_SrcWidth = m_SrcWidth;
			t.m_SrcHeight = m_SrcHeight;
			t.setAssetInfo(m_AssetContext, m_FontInfo, m_Format.clone());
			t.text = m_Text;
			return t;
		}

		protected override void renderText()
		{
			_layout();
			if (m_TextContainer == null) return;
			_renderedW = m_SrcWidth;
			_renderedH = m_SrcHeight;
			graphics.clear();
			if (lineYPositions == null) lineYPositions = new List<float>();
			lineYPositions.Clear();
			m_NumLines = multiline ? 0 : 1;
			maxW = m_UseTextCustomSize ? m_CustomTextSize.x : m_SrcWidth;
			maxH = m_UseTextCustomSize ? m_CustomTextSize.y : m_SrcHeight;
			if (maxW < 1 || maxH < 1)
			{
				// A field without a box is laid out on one unbounded line.
				maxW = float.MaxValue;
				maxH = float.MaxValue;
			}
			if (m_Format.fitSize)
			{
				_renderText(m_FontInfo, false);
				float scaleFactor = calcBoundsScaleFactor();
				BitmapFontAssetInfo fontInfo = MovieClipPlayer.findBitmapFontAssetInfoInSharedAssetsByFontName(m_Format.font, m_Format.size * scaleFactor, m_Format.bold, m_Format.italic, m_Format.filtersHash);
				if (fontInfo != m_FontInfo)
				{
					_renderText(fontInfo, false);
					scaleFactor = calcBoundsScaleFactor();
				}
				scaleX = scaleFactor;
				scaleY = scaleFactor;
			}
			else
			{
				_renderText(m_FontInfo, true);
			}
		}

		// The scale that fits the last layout's extent into maxW x maxH (1 when it fits).
		protected float calcBoundsScaleFactor()
		{
			float f = 1;
			if (_extentW > maxW && _extentW > 0) f = Math.Min(f, maxW / _extentW);
			if (_extentH > maxH && _extentH > 0) f = Math.Min(f, maxH / _extentH);
			return f;
		}

		protected void _initLineDropOPList()
		{
			if (lineDrawOps == null) lineDrawOps = new List<GraphicsDrawTileOP>();
			lineDrawOps.Clear();
			_lineStartX = 0;
			_extentW = 0;
			_extentH = 0;
			m_offsetAlign = 0;
		}

		protected virtual void _renderText(BitmapFontAssetInfo fontInfo, bool enableWrap)
		{
			m_TextContainer.graphics.clear();
			isFirstCharInLine = true;
			_activeFontInfo = fontInfo;
			if (fontInfo == null) return;

			spaceWidth = fontInfo.advanceOf(' ') + fontInfo.letterSpacing;
			lineH = _lineHeight(fontInfo);
			yPos = enableDeprecialtedTextWrapping ? 0 : defaultBitmapTextFieldPadding.y;
			if (!enableDeprecialtedTextWrapping) m_TextContainer.x = defaultBitmapTextFieldPadding.x;
			bool wrap = multiline && enableWrap;
			m_LineInScrollV = !multiline || m_ScrollV == 0;
			m_LineInScrollMaxV = true;
			_initLineDropOPList();
			m_LastRenderedCharId = -1;

			float lastX = 0;
			for (int i = 0; i < m_Text.Length; i++)
			{
				if (yPos + lineH > maxH + maxHeightBleed && enableWrap && m_Format.charClip)
				{
					m_LineInScrollMaxV = false;
					m_LineInScrollV = false;
				}
				char c = m_Text[i];
				if (c == '\n')
				{
					if (multiline) lastX = _nextLine(lastX);
				}
				else if (c == ' ')
				{
					lastX += spaceWidth;
				}
				else if (c == '\t')
				{
					lastX += spaceWidth * 4.0f;
				}
				else
				{
					if (wrap)
					{
						float endX = _renderChar(lastX, c, i, false);
						if (endX > maxW && !isFirstCharInLine) lastX = _nextLine(lastX);
					}
					lastX = _renderChar(lastX, c, i, true);
				}
			}
			if (lineDrawOps.Count > 0 || !multiline) lastX = _nextLine(lastX);
		}

		protected virtual float _renderChar(float lastX, char chrData, int charId, bool draw)
		{
			BitmapFontAssetInfo font = _activeFontInfo ?? m_FontInfo;
			if (font == null) return lastX;
			if (!m_LineInScrollV) draw = false;
			if (m_Format.charClip && lastX > maxW) draw = false;
			if (m_DisplayAsPassword) chrData = TextField.PASSWORD_CHAR;

			float adv = font.advanceOf(chrData) * _drawScale;
			if (draw)
			{
				BitmapFontCharInfo ci;
				font.characters.TryGetValue(chrData, out ci);
				Material mat = (ci != null && ci.bmpInfo != null) ? ci.bmpInfo.material : null;
				float h = font.size * _drawScale;
				GraphicsDrawTileOP op = m_TextContainer.graphics.drawTile(mat, new Matrix(), lastX, yPos, adv, h);
				op.tilePosX = op.x;
				op.tilePosY = op.y;
				op.userData = chrData;
				op.color = m_Format.color;
				op.pixelSnapping = m_PixelSnapping;
				if (m_PixelSnapping != PixelSnapping.NONE)
				{
					op.x = (float)Math.Floor(op.x);
					op.y = (float)Math.Floor(op.y);
				}
				lineDrawOps.Add(op);
				m_LastRenderedCharId = charId;
				isFirstCharInLine = false;
				_extentW = Math.Max(_extentW, lastX + adv);
				_extentH = Math.Max(_extentH, yPos + lineH);
			}
			return lastX + adv + m_Format.letterSpacing;
		}

		// Closes the current line: shifts its glyphs by the alignment, records its y, moves yPos
		// down one line and returns the x at which the next line starts.
		protected float _nextLine(float lastX)
		{
			float lineW = lastX - _lineStartX;
			if (lineW > 0) lineW -= m_Format.letterSpacing;
			float offset = 0;
			float boxW = maxW < float.MaxValue ? maxW - (enableDeprecialtedTextWrapping ? 0 : defaultBitmapTextFieldPadding.x * 2) : lineW;
			if (m_Format.align == TextFieldAlign.CENTER) offset = (boxW - lineW) / 2;
			else if (m_Format.align == TextFieldAlign.RIGHT) offset = boxW - lineW;
			if (offset != 0 && lineDrawOps != null)
			{
				foreach (var op in lineDrawOps)
				{
					op.x += offset;
					op.tilePosX += offset;
				}
				_extentW = Math.Max(_extentW, lastX + offset);
			}
			if (lineYPositions != null && lineYPositions.Count == 0) m_offsetAlign = offset;
			if (lineYPositions != null) lineYPositions.Add(yPos);
			if (multiline) m_NumLines++;
			if (lineDrawOps != null) lineDrawOps.Clear();
			yPos += lineH;
			if (multiline && m_LineInScrollMaxV && !m_LineInScrollV && m_NumLines >= m_ScrollV) m_LineInScrollV = true;
			isFirstCharInLine = true;
			_lineStartX = 0;
			return 0;
		}

		// Bounds are those of the drawn glyphs; an empty field keeps its box.
		internal override Rectangle _ownBounds()
		{
			if (m_TextContainer != null && m_TextContainer.graphics._ops.Count > 0) return null;
			return base._ownBounds();
		}
	}

	// A bitmap text field whose glyphs come from a Unity TrueType font.
	public class UnityTTFBitmapTextField : BitmapTextField
	{
		public UnityTTFBitmapTextField() { }

		public UnityTTFBitmapTextField(TextFormat format) : base(format) { }
	}
}
