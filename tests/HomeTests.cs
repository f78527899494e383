using System.Linq;
using Xunit;

// The home screen: the grand menu's buttons and the status bar's windows answer taps; the first login
// of a day shows the login bonus, whose present the server mails; the missions count the player's
// progress; the profile's title can be set to none.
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

	[Fact]
	public void ANewPlayersFirstLoginShowsTheLoginBonusAndMailsItsPresent()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				run.commands(PlayerRun.NEW_PLAYER);
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900));
				run.commands("wait 200", "tap PushNoticeInfoMc/windowAnimMc/yesBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Ｈｅｒｂ x2 was sent to your mailbox!\""), 600), run.tree());
				Assert.Contains("\"Log in each day for a present!\"", run.tree());
				Assert.Equal(1, ProfileSystem.getInstance().m_profileLoginBonus.m_getDay);

				// The news follows the bonus; home again, the badge counts the bonus's mail with the welcome mails.
				run.passLoginBonus();
				Assert.Contains(run.m_server.m_aPlayer.Single().m_aMail, m => m.m_subject == "Login bonus" && m.m_itemNum == 2);
				Assert.Equal(4, ProfileSystem.m_profileUser.m_mailBoxUnreadCount);
				Assert.DoesNotContain("loginBonusMc", run.tree());
				run.assertNoException();
			}
		});
	}

	// A web window with no close callback, opened on a page at home and closed: the grand menu that
	// it turned off answers again.
	[Fact]
	public void AWebWindowWithoutACloseCallbackGivesTheGrandMenuBack()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				Assert.True(ProcessMain.getInstance().m_grandmenu.isEnable());
				WindowWebViewScreen window = new WindowWebViewScreen(ProcessMain.getInstance().getPriority(10), null);
				window.open("file:///android_asset/ingame_html/information/index.html");
				run.commands("wait 60");
				Assert.False(ProcessMain.getInstance().m_grandmenu.isEnable());
				run.commands("tap WindowWebMc/windowAnimMc/closeBtn", "wait 60");
				Assert.True(ProcessMain.getInstance().m_grandmenu.isEnable());
				window.release();
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheMissionListShowsProgressAndAStatusViewClearsItsMission()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("wait 60", "tap MissionInfoBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Keep 10 monsters (6/10)\""), 300), run.tree());
				Assert.Contains("\"Look at a monster's status (0/1)\"", run.tree());
				run.commands("wait 60", "tap MissionListWinMc/InformationListMc/closeBtn", "wait 60");

				// A status opened in the farm: the client reports mission 21, the server mails its reward.
				int unread = ProfileSystem.m_profileUser.m_mailBoxUnreadCount;
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn", "wait 100", "tap subMenuTopMc/subMenuBtn2", "wait 200", "hold ListPartsFarm/monster6Mc 60");
				Assert.True(run.until(() => ProfileSystem.getInstance().isClearMission((int)ProfileUser.ClearId.ID_OPEN_PROF_STATUS), 300));
				Assert.Equal(unread + 1, ProfileSystem.m_profileUser.m_mailBoxUnreadCount);
				Assert.Equal("Look at a monster's status (1/1)", ProfileSystem.getInstance().m_mission.m_aMissionData.Find(m => m.m_id == 21).m_title);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void NoTitleChosenIsKeptOnReopeningTheProfile()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap StatusBarMc/imageIconBtn", "wait 120", "tap profileMain/syougouBtn", "wait 120",
					"tap playerTitleSelectMc/listMc/listPartsNull/#1/PlayerTitleBtn", "wait 30", "tap playerTitleSelectMc/closeBtn", "wait 120",
					"tap profileOutside/titleBarMc/backBtn", "wait 120", "tap StatusBarMc/imageIconBtn", "wait 120");
				Assert.Equal(-1, run.m_server.m_aPlayer.Single().m_titleId);
				string profile = run.tree().Substring(run.tree().IndexOf("playerTitleMc"));
				Assert.StartsWith("\"No title\"", profile.Substring(profile.IndexOf("\"")));
				run.assertNoException();
			}
		});
	}
}
