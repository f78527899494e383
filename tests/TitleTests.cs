using System.Collections;
using System.Linq;
using GooglePlayGames;
using Xunit;

// The title menu's Google Play Games sign-in and the achievements: signed in, the first visit home
// reports the earned achievements to the games service and to the server (3823), once.
public class TitleTests
{
	[Fact]
	public void AchievementIsReportedOnceAfterSignInFromTheTitleMenu()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				try {
					run.commands("wait 150", "tap googlePlayBtn", "wait 30");
					Assert.True(SocialWrapper.getInstance().isAuthenticated);

					run.commands(PlayerRun.NEW_PLAYER.Skip(1).ToArray());
					Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900));
					run.commands("wait 60");
					Assert.Equal(100.0, PlayGamesPlatform.Instance.GetAchievementProgress("achievement_first_home"));
					Assert.Equal(100.0, PlayGamesPlatform.Instance.GetAchievementProgress("achievement_opening"));
					Assert.Empty(PlayerProfileManager.getInstance().m_aNewAchievement);

					// The next home answer lists nothing: 3823 recorded what was reported.
					NetResult home = null;
					NetMediator.getInstance().request(new NetTaskHome(res => home = res));
					Assert.True(run.until(() => home != null, 300));
					Assert.Empty((ArrayList)home.data["aAchievement"]);
					run.assertNoException();
				} finally {
					SocialWrapper.getInstance().SignOut();
				}
			}
		});
	}
	[Fact]
	public void ASecondVisitHomeReportsNothingAndTheProfileShowsTheAchievements()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				try {
					run.commands("wait 150", "tap googlePlayBtn", "wait 30");
					run.toHome();
					Assert.NotNull(PlayerRun.find<HomeMenuProcess>());
					Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.m_log.ToString(), "protocol 3823 "));

					// The map, the town (its script read through) and home again (its script answered).
					run.commands(PlayerRun.TO_TOWN);
					run.commands("tap BaseBackMc/getBtn", "wait 200", "tap GrandMenuMc/seetInBtn", "wait 60", "tap GrandMenuMc/grandMenuTopMc/homeBtn", "wait 600",
						"tap MessageWndMc", "wait 60", "tap ButtonBase:Stay at home", "wait 60", "tap MessageWndMc", "wait 100");
					Assert.NotNull(PlayerRun.find<HomeMenuProcess>());
					Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.m_log.ToString(), "protocol 3823 "));

					// The profile window's achievements button opens the games service's achievements.
					run.commands("tap StatusBarMc/imageIconBtn", "wait 120", "tap achievementBtn", "wait 60");
					Assert.Equal(1, PlayGamesPlatform.Instance.m_achievementsUICount);
					Assert.Contains("PlayGames: achievements UI shown, unlocked: achievement_first_home, achievement_opening", run.m_log.ToString());
					run.assertNoException();
				} finally {
					SocialWrapper.getInstance().SignOut();
				}
			}
		});
	}
	[Fact]
	public void TheTitleMenusLinksOpenThePortalsStorePageTheServersNoticeAndTheTakeOverPage()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				run.commands("wait 150", "tap linkPortalBtn", "wait 30", "tap eIconBtn", "wait 30");
				Assert.Equal(new[] { "market://details?id=com.example.android.portalapp", run.m_server.m_baseUrl + "emark" }, UnityEngine.EngineLoop.OpenedUrls);
				Assert.Contains("Application.OpenURL " + run.m_server.m_baseUrl + "emark", run.m_log.ToString());

				// The data take-over page, at the login id; closed without a transfer, nothing is taken over.
				run.commands("tap takeOverBtn", "wait 60");
				Assert.Contains("/backup/" + Preference.getInstance().m_uuid + " \"Data take-over\" (0)", run.m_log.ToString());
				run.commands("tap WindowWebMc/windowAnimMc/closeBtn", "wait 100");
				Assert.Contains("The data was not taken over.", run.tree());
				run.assertNoException();
			}
		});
	}
}
