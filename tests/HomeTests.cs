using Xunit;

// The home screen: the grand menu's buttons and the status bar's windows answer taps.
public class HomeTests
{
	[Fact]
	public void TheMonstersButtonOpensItsSubMenuWithTheScreensNames()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn");
				run.until(() => run.tree().Contains("\"Monster Book\""), 300);
				string tree = run.tree();
				Assert.Contains("subMenuBtn1", tree);
				Assert.Contains("\"Party\"", tree);
				Assert.Contains("\"Monster Book\"", tree);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheProfileWindowShowsThePlayersNameAndLevelFromTheServer()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap imageIconBtn");
				Assert.True(run.until(() => run.tree().Contains("profileMain"), 300), run.tree());
				run.commands("wait 30");
				string profile = run.tree().Substring(run.tree().IndexOf("profileMain"));
				Assert.Contains("\"Ｒｏｗａｎ\"", profile);
				Assert.Contains("\"Level\"", profile);
				run.assertNoException();
			}
		});
	}
}
