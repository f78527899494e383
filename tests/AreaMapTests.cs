using Xunit;

// The story parade's area map: it opens on the area that the server says the player stands in, with
// that area's camps.
public class AreaMapTests
{
	[Fact]
	public void TheMapOpensWithTheServersCampNames()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Old Well\""), 900));

				// The server's first area: the town the player starts in and the field camps beyond it.
				string tree = run.tree();
				Assert.Contains("\"Harbor Town\"", tree);
				Assert.Contains("\"Green Plains\"", tree);
				Assert.NotNull(PlayerRun.find<AreaMap>());
				Assert.Equal(1, ProfileSystem.m_profileUser.m_baseId);
				run.assertNoException();
			}
		});
	}
}
