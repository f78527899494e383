using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;

/// <summary>
/// Lays out the text typed on standard input (its lines joined by line breaks) in a TestBitmapTextField
/// drawn from a TTF font, lets TestFontManager render it, and prints each glyph drawn: its character,
/// position and size.
/// </summary>
public class TtfExample
{
	public const int FONT_SIZE = 24;

	// The field's glyphs are drawn into its text container.
	class ExampleTextField : TestBitmapTextField
	{
		public ExampleTextField(TextFormat format) : base(format) { }

		public Graphics glyphs { get { return m_TextContainer.graphics; } }
	}

	public static void Main(string[] args)
	{
		string text = Console.In.ReadToEnd().Replace("\r\n", "\n").TrimEnd('\n');
		if (text.Length == 0) text = "TTF text\nsecond line";

		Font font = new Font("ExampleFont");
		TestFontManager.g_FontManager.setTTFFont(font, FONT_SIZE);

		TextFormat format = new TextFormat();
		format.size = FONT_SIZE;
		format.color = Color.white;
		ExampleTextField field = new ExampleTextField(format);
		field.setTTFfont(font);
		field.multiline = true;
		field.srcWidth = 640;
		field.srcHeight = 240;
		field.text = text;

		TestFontManager.g_FontManager.render();

		// Each glyph is drawn five times: four outline copies in the guide colour, then the glyph in the text colour.
		Console.WriteLine("char\tx\ty\twidth\theight");
		foreach (GraphicsDrawTileOP op in field.glyphs.drawOPs)
		{
			if (op.color != format.color)
				continue;
			float x = Math.Min(op.x, op.x + op.drawWidth);
			float y = Math.Min(op.y, op.y + op.drawHeight);
			Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", op.userData, x, y, Math.Abs(op.drawWidth), Math.Abs(op.drawHeight));
		}
	}
}
