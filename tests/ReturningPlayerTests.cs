using System.IO;
using Xunit;

// A returning player: a second start on the same saved files (the client's and the server stand-in's)
// logs in with the saved login, as the same player, with the first start's settings; the title's contact
// page knows the player.
public class ReturningPlayerTests
{
	// The same folder in each start's domain (a body captures nothing).
	static readonly string SAVES = Path.Combine(Path.GetTempPath(), "returning-player-test");

	[Fact]
	public void TheSecondStartOnTheSameSavesReachesHomeAsTheSamePlayer()
	{
		if (Directory.Exists(SAVES)) Directory.Delete(SAVES, true);
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES).toHome()) {
				Assert.True(PlayerRun.find<HomeMenuProcess>() != null, run.tree());
				// The options window's BGM button "２" stores its index (OptionWindow._cbChangeBgm).
				SavedSetting.getInstance().m_bgmVolume = 1;
				File.WriteAllText(Path.Combine(SAVES, "userId.txt"), ProfileSystem.m_profileUser.m_userId);
				run.assertNoException();
			}
		});
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				// The title's contact page is posted the player's id, the login's "bid" as the client decrypts it.
				string userId = File.ReadAllText(Path.Combine(SAVES, "userId.txt"));
				run.commands("wait 150", "tap inquiryBtn", "wait 60");
				Assert.Contains("page /info, posted " + userId, run.m_log.ToString());
				Assert.Contains("WebViewObject: " + run.m_server.m_baseUrl + "info \"Contact\" (0)", run.m_log.ToString());
				run.commands("tap WindowWebMc/windowAnimMc/closeBtn", "wait 60", "tap playBtn");
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900), run.tree());
				run.commands("wait 200");
				Assert.Null(PlayerRun.find<NameInputProcess>());
				Assert.DoesNotContain("PushNoticeInfoMc", run.tree());
				Assert.Equal(userId, ProfileSystem.m_profileUser.m_userId);
				Assert.Equal("Ｒｏｗａｎ", ProfileSystem.m_profileUser.m_name);
				Assert.Equal(1, SavedSetting.getInstance().m_bgmVolume);
				run.assertNoException();
			}
		});
	}
}
