using Xunit;

// Teams: a player without a team sees the join menu, founds a team with a typed name, and the team
// home shows that name as the server stand-in answered it (6300, then 6302).
public class TeamTests
{
	[Fact]
	public void ACreatedTeamsNameIsOnItsHome()
	{
		using (PlayerRun run = PlayerRun.home()) {
			run.commands("tap StatusBarMc/teamBtn", "wait 200");
			Assert.True(run.tree().Contains("\"Found a team\""), run.m_output.ToString() + run.m_log.ToString());

			run.commands("tap menu2Btn", "wait 150", "tap CharaWnd_largeR_Mc", "wait 60",
				"tap change1Btn", "wait 60", "text Lions", "wait 100", "tap decideBtn", "wait 100",
				"tap CharaWnd_largeR_Mc");
			Assert.True(run.until(() => PlayerRun.find<TeamMain>() != null && ProfileSystem.m_profileUser.m_team.m_bTeamJoined, 600));
			run.commands("wait 150");

			Assert.Equal("Ｌｉｏｎｓ", ProfileSystem.m_profileUser.m_team.m_teamName);
			Assert.Contains("[BitmapTextField] \"Ｌｉｏｎｓ\"", run.tree());
			run.assertNoException();
		}
	}
}
