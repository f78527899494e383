using System.IO;
using Xunit;

// The journey battle: from the area map's camp arrow and the briefing, the battle on the server's
// quest of the route runs by the client's own rules to its result, which the server takes (1011),
// and the win turns to the field scout of the defeated monsters, whose catch joins the player.
public class BattleTests
{
	[Fact]
	public void AJourneyBattleRunsFromTheMapToItsResult()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Old Well\""), 900));
				int gold = ProfileSystem.m_profileUser.m_gold;

				// Harbor Town's arrow to Green Plains, and the briefing of the Plains Road.
				run.commands("wait 120", "tap MoveCampMc/inCityMc/baseMc/buttonMc");
				Assert.True(run.until(() => run.tree().Contains("\"Green Plains Road\""), 600));
				run.commands("wait 60", "tap windowSetMc/YesBtn");
				Assert.True(run.until(() => PlayerRun.find<BattleJourney>() != null, 600));

				// Its two waves fall to the party; the result screen shows what the server returned.
				ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
				Assert.True(run.until(() => ProfileSystem.m_profileJourneyResult != before, 9000));
				Assert.True(run.until(() => PlayerRun.find<BattleResult>() != null, 900));
				Assert.True(ProfileSystem.m_profileJourneyResult.m_exp > 0);
				Assert.Empty(ProfileSystem.m_profileJourneyResult.m_deadMonster);
				Assert.True(ProfileSystem.m_profileUser.m_gold > gold);
				Assert.Contains("\"　　　　　" + ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_gold.ToString()) + "Ｇ\"", run.tree());

				// The win offers a scout (bScout): the result turns to the field scout, which shows the
				// two wild monsters that the server offers from the kills (3400).
				Assert.True(ProfileSystem.m_profileJourneyResult.m_bScout);
				run.commands("wait 600", "tap result/endBtn");
				Assert.True(run.until(() => run.tree().Contains("\"BlueJellyLv１\"") && run.tree().Contains("\"BatWingLv１\""), 900));
				Assert.Contains("GameServer: scout list, 2 offered", run.m_log.ToString());

				// The jelly, scouted with no meat held: the server's roll catches it (3410), the catch is
				// told and the screen goes back to the map.
				int monsters = ProfileSystem.m_profileUser.m_aMonsterList.Count;
				run.commands("wait 300", "tap selectMonsMc/monsSelectBtn", "wait 200", "tap scoutBtnAnimMc/scoutBtn");
				Assert.True(run.until(() => run.tree().Contains("BlueJelly joined you!"), 900));
				Assert.Contains("GameServer: protocol 3410", run.m_log.ToString());
				Assert.Equal(monsters + 1, ProfileSystem.m_profileUser.m_aMonsterList.Count);
				run.commands("wait 60", "tap CharaWnd_largeR_Mc");
				Assert.True(run.until(() => PlayerRun.find<AreaMap>() != null, 900));
				run.assertNoException();
			}
		});
	}

	// A start on saved files of its own (the client's and the server stand-in's), as the returning player's.
	static readonly string SAVES = Path.Combine(Path.GetTempPath(), "battle-scout-resume-test");

	[Fact]
	public void AScoutLeftAfterAWonJourneyResumesAtTheNextLogin()
	{
		if (Directory.Exists(SAVES)) Directory.Delete(SAVES, true);
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				run.commands(PlayerRun.NEW_PLAYER);
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900));
				run.commands("wait 200", "tap PushNoticeInfoMc/windowAnimMc/yesBtn");
				run.closeLatePushNotice();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Old Well\""), 900));
				run.commands("wait 120", "tap MoveCampMc/inCityMc/baseMc/buttonMc");
				Assert.True(run.until(() => run.tree().Contains("\"Green Plains Road\""), 600));
				run.commands("wait 60", "tap windowSetMc/YesBtn");
				ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
				Assert.True(run.until(() => ProfileSystem.m_profileJourneyResult != before, 9000));
				Assert.True(run.until(() => PlayerRun.find<BattleResult>() != null, 900));
				Assert.True(ProfileSystem.m_profileJourneyResult.m_bScout);
				run.assertNoException();
			}
		});
		// The game stopped on the result: the login asks to go back (resume type 3), and the scout resumes.
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				run.commands("wait 150", "tap playBtn");
				Assert.True(run.until(() => run.tree().Contains("Your quest has ended. Go back to it?"), 600));
				run.commands("wait 60", "tap btn1");
				Assert.True(run.until(() => PlayerRun.find<ScoutResumeProcess>() != null, 600));
				Assert.True(run.until(() => run.tree().Contains("\"BlueJellyLv１\"") && run.tree().Contains("\"BatWingLv１\""), 900));
				run.assertNoException();
			}
		});
	}
}
