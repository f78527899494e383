using Xunit;

// Teams: a player without a team sees the join menu, founds a team with a typed name, and the team
// home shows that name as the server stand-in answered it (6300, then 6302).
public class TeamTests
{
	/// <summary>From home, the pick-up search to the content's team, Wanderers, joined; its home.</summary>
	static readonly string[] JOIN_WANDERERS = { "tap StatusBarMc/teamBtn", "wait 200", "tap menu1Btn", "wait 100", "tap searchMenuMc/windowMc/menu1Btn", "wait 400",
		"tap teamListBtnPickUpMc", "wait 150", "tap decideBtn", "wait 80", "tap selectWindowMc/btnNullMc/btn1", "wait 150",
		"tap selectWindowMc/btnNullMc/btn1", "wait 250" };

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

				// The leader's empty new name: the naming rules, closed; the team screen is then left.
				run.commands("wait 300", "tap windowMc/change1Btn", "wait 60", "text", "wait 100");
				Assert.Contains("\"That team name cannot be used.\"", run.tree());
				run.commands("tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 60", "tap titleBarMc/backBtn", "wait 300");
				run.assertNoException();
			}
		});
	}

	// The member battle: a member of the content's team, from his home, fought to its result (5411,
	// 5412); the two parties fight each other (their monsters' ids are the server's, each its own).
	[Fact]
	public void AMemberBattleRunsToItsResult()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(JOIN_WANDERERS);
				run.commands("tap menu3Btn", "wait 200", "tap listPartsNull/#4/memberListBtnMc", "wait 200", "tap battleBtn", "wait 200", "tap startBtn");
				ServerPlayer player = run.m_server.findPlayer(p => p.m_name.Length > 0);
				Assert.True(run.until(() => player.m_memberBattleTotal == 1, 6000), run.tree());
				Assert.True(run.until(() => run.tree().Contains("\"Record against Mira\""), 300), run.tree());

				run.commands("wait 120", "tap OneButtonMc/AnimBtn");
				Assert.True(run.until(() => PlayerRun.find<TeamMain>() != null, 900));
				run.assertNoException();
			}
		});
	}

	// The team home's Quests (6327): the quests of teamQuest.xml with what Wanderers' members did for
	// them, and a quest's details name those who joined it; back to the team home.
	[Fact]
	public void TheTeamsQuestsListTheirProgressAndWhoJoined()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(JOIN_WANDERERS);
				run.commands("tap windowMc/menu1Btn");
				Assert.True(run.until(() => run.tree().Contains("\"Moves: ６５ of １００\""), 300), run.tree());
				Assert.Contains("\"Defeated: １２ of ５０\"", run.tree());

				run.commands("wait 60", "tap listPartsNull/#0/questListBtnMc", "wait 200");
				Assert.Contains("\"Move 100 times as a team.\"", run.tree());
				Assert.Contains("\"Mira\"", run.tree());
				Assert.Contains("\"Oswin\"", run.tree());

				run.commands("tap questDetailMc/windowMc/cancelBtn", "wait 200", "tap titleBarMc/backBtn", "wait 300");
				Assert.Contains("questMainMc [MovieClip] (hidden)", run.tree());
				run.assertNoException();
			}
		});
	}
}
