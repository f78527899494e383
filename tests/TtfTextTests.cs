using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;
using UnityEngine;
using Xunit;

// The TTF bitmap text of 001_GooglePlayGames/src/pumpkin: a TestBitmapTextField with a TTF font, drawn by TestFontManager.
public class TtfTextTests
{
	class GlyphField : TestBitmapTextField
	{
		public GlyphField(TextFormat format) : base(format) { }

		// The glyphs in the text colour (each is drawn after four outline copies in the guide colour).
		public List<GraphicsDrawTileOP> glyphs() { return m_TextContainer.graphics.drawOPs.Where(op => op.color == m_Format.color).ToList(); }
	}

	// A multiline field of size 20 with the text, drawn by the manager.
	static GlyphField drawn(string text)
	{
		Font font = new Font("TestFont");
		TestFontManager.g_FontManager.setTTFFont(font, 20);
		GlyphField field = new GlyphField(new TextFormat { size = 20, color = Color.white });
		field.setTTFfont(font);
		field.multiline = true;
		field.srcWidth = 400;
		field.srcHeight = 200;
		field.text = text;
		TestFontManager.g_FontManager.render();
		return field;
	}

	[Fact]
	public void TwoLinesAreLaidOutTheSecondBelowTheFirstWithGlyphsAdvancingLeftToRight()
	{
		PlayerRun.fresh(() => {
			List<GraphicsDrawTileOP> glyphs = drawn("abc\nde").glyphs();
			Assert.Equal("abcde", string.Concat(glyphs.Select(op => op.userData)));
			Assert.True(glyphs[0].x < glyphs[1].x && glyphs[1].x < glyphs[2].x && glyphs[3].x < glyphs[4].x);
			Assert.Equal(glyphs[0].y, glyphs[2].y);
			Assert.Equal(glyphs[3].y, glyphs[4].y);
			Assert.True(glyphs[3].y >= glyphs[0].y + 20, glyphs[0].y + " then " + glyphs[3].y);
			Assert.Equal(10f, glyphs[0].drawWidth);
		});
	}

	[Fact]
	public void ALessThanSignWithNoClosingSignIsReadAsATagToTheEndOfTheText()
	{
		PlayerRun.fresh(() => {
			Assert.Equal("a", string.Concat(drawn("a < b").glyphs().Select(op => op.userData)));
		});
	}
}
