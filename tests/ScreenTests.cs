using pumpkin.display;
using pumpkin.text;
using Xunit;

// A screen piece on uniSWF: the mailbox's text row, laid out by TextControl on a clip whose art
// is missing.
public class ScreenTests
{
	static MailboxScrollItem row(string text)
	{
		return new MailboxScrollItem(new MovieClip("UserInterface/UI_Mailbox.swf:MailTextMc"), text);
	}

	[Fact]
	public void MailboxRowLaysOutOneLinePerLineOfText()
	{
		ProfileSystem.getInstance().reset();
		MailboxScrollItem one = row("Welcome!");
		MailboxScrollItem three = row("Your reward:\n100 gold\nThank you");

		// The row is as tall as its lines.
		Assert.True(one.m_size > 0);
		Assert.Equal(3 * one.m_size, three.m_size, 3);

		// The text is drawn line by line into "textDt_trc" beside the clip's (blank) text field,
		// which is kept and hidden.
		MovieClip mc = (MovieClip)three.m_sprite.getChildAt(0);
		TextField field = mc.getChildByName("textDt") as TextField;
		Assert.NotNull(field);
		Assert.Same(field, mc.getChildByName("textDt"));
		Assert.False(field.visible);
		DisplayObjectContainer lines = (DisplayObjectContainer)mc.getChildByName("textDt_trc");
		Assert.Equal(3, lines.numChildren);
		Assert.Equal("100 gold", ((TextField)((DisplayObjectContainer)lines.getChildAt(1)).getChildAt(0)).text);
		Assert.True(lines.getChildAt(1).y > lines.getChildAt(0).y);
	}
}
