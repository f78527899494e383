using Xunit;

// Teams: a player without a team sees the join menu, founds a team with a typed name, and the team
// home shows that name as the server stand-in answered it (6300, then 6302).
public class TeamTests
{
	[Fact]
	public void ACreatedTeamsNameIsOnItsHome()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap StatusBarMc/teamBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Found a team\""), 300), run.tree());

				run.commands("wait 100", "tap menu2Btn", "wait 150", "tap CharaWnd_largeR_Mc", "wait 60",
					"tap change1Btn", "wait 60", "text Lions", "wait 100", "tap decideBtn", "wait 100",
					"tap CharaWnd_largeR_Mc");
				Assert.True(run.until(() => run.tree().Contains("\"Team ID: "), 600), run.tree());

				Assert.Equal("Ｌｉｏｎｓ", ProfileSystem.m_profileUser.m_team.m_teamName);
				Assert.Contains("[BitmapTextField] \"Ｌｉｏｎｓ\"", run.tree());
				run.assertNoException();
			}
		});
	}
}
