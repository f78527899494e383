using Xunit;

// The start: a new player boots through the real classes, in the scenes the player builds, against the
// game server stand-in: the title, the terms of use, login and name input, to the home screen.
public class BootTests
{
	[Fact]
	public void NewPlayerBootsThroughTheTitleAndNameInputToTheHomeScreen()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun()) {
				// As the start's script for a new player (player/new-player.txt): the title's intro, the
				// terms of use, the name, the decide button; then frames until the home screen is up.
				run.commands(PlayerRun.NEW_PLAYER);
				run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 900);
				run.commands("tree");

				Assert.Contains("[HomeMenuProcess]", run.m_output.ToString());
				Assert.Null(PlayerRun.find<LoginWaitingProcess>());
				Assert.Equal("Ｒｏｗａｎ", ProfileSystem.m_profileUser.m_name);
				run.assertNoException();
			}
		});
	}
}
