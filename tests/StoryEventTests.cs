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
	[Fact]
	public void TownScriptRunsOnceOnTheMapAndTheHomeScriptFollowsAtTheNextVisitHome()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn", "wait 300",
					"tap InCampMc/inCityMc/baseMc/buttonMc", "wait 300");
				Assert.Contains("This is the first town on the road.", run.tree());
				run.commands("tap MessageWndMc", "wait 60", "tap MessageWndMc", "wait 100");
				Assert.False(EventScriptManager.getInstance().isEnableEventId(1002));

				// Home: the home script, its second answer.
				run.commands("tap BaseBackMc/getBtn", "wait 200", "tap GrandMenuMc/seetInBtn", "wait 60", "tap GrandMenuMc/grandMenuTopMc/homeBtn", "wait 600");
				Assert.Contains("Welcome home. Your monsters rest here between journeys.", run.tree());
				run.commands("tap MessageWndMc", "wait 60", "tap ButtonBase:Stay at home", "wait 60");
				Assert.Contains("Rest well.", run.tree());
				run.commands("tap MessageWndMc", "wait 100");
				Assert.False(EventScriptManager.getInstance().isEnableEventId(1003));

				// The town again: its script ended, so the city menu opens without it.
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn", "wait 300",
					"tap InCampMc/inCityMc/baseMc/buttonMc", "wait 300");
				string tree = run.tree();
				Assert.Contains("\"Leave\"", tree);
				Assert.DoesNotContain("This is the first town on the road.", tree);
				run.assertNoException();
			}
		});
	}
}
