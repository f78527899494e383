using Xunit;

// Story events: the new game's opening script runs after name input in its message window and the
// guide's window, its choice decides what follows, and once it ended it is not named again.
public class StoryEventTests
{
	[Fact]
	public void OpeningScriptShowsItsTextAfterNameInputAndItsChoiceDecidesWhatFollows()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				run.commands("wait 150", "tap playBtn", "wait 150", "tap yesBtn", "text Rowan", "wait 30", "tap btn1", "wait 200");
				Assert.Contains("Welcome to the land of monsters.", run.tree());
				Assert.True(EventScriptManager.getInstance().isEnableEventId(1001));

				run.commands("tap MessageWndMc", "wait 60");
				Assert.Contains("I am the caravan's guide.", run.tree());
				run.commands("tap MessageWndMc", "wait 60", "tap MessageWndMc", "wait 60", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn2", "wait 60");
				string tree = run.tree();
				Assert.Contains("From home, the map leads to towns and fields.", tree);
				Assert.DoesNotContain("Then off we go.", tree);

				run.commands("tap MessageWndMc");
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900));
				// Its pairing call ended it on the server, whose answer took it off the list.
				Assert.False(EventScriptManager.getInstance().isEnableEventId(1001));
				run.assertNoException();
			}
		});
	}
}
