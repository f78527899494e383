using pumpkin.display;
using pumpkin.text;
using Xunit;

// Screen pieces on uniSWF: the mailbox's text row, laid out by TextControl on a clip whose art
// is missing, a monster icon's facing and the touch cursor's pointed positions.
public class ScreenTests
{
	// A species icon whose sprite's horizontal scale the test reads.
	class FacingIcon : MonsterImageIcon
	{
		public FacingIcon() : base(3) { }
		public float m_scaleX { get { return _spr.scaleX; } }
	}

	[Fact]
	public void MonsterIconFacesAsItsFlipWasLastSet()
	{
		FacingIcon icon = new FacingIcon();
		icon.m_bFlipX = true;
		icon.m_bFlipX = true;
		Assert.Equal(-1f, icon.m_scaleX);
		icon.m_bFlipX = false;
		Assert.Equal(1f, icon.m_scaleX);
	}

	[Fact]
	public void CursorPointsAtTheEarlierTargetWhenTheLaterOneIsRemoved()
	{
		TargetCursorLevelInfo info = new TargetCursorLevelInfo();
		object drag = new object(), pickup = new object();
		info.addPointedInfo(new TargetCursorPointedInfo(drag, 0, new AsPoint(10, 20)));
		info.addPointedInfo(new TargetCursorPointedInfo(pickup, 0, new AsPoint(30, 40)));
		Assert.Equal(30f, info.m_pointedPos.x);
		info.removePointedInfo(pickup);
		Assert.Equal(10f, info.m_pointedPos.x);
	}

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
