using Xunit;

// The other menu: a gift code typed on the gift code screen goes to the server (6001), the reply
// window names its present, and the present waits in the mailbox.
public class OtherMenuTests
{
	[Fact]
	public void AGiftCodeIsRedeemedThroughTheScreen()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 60", "tap menuListMc/listPartsNull/#5/menuListTitleBtn", "wait 60",
					"tap mainBtn01Mc", "wait 30", "text caravan100");
				Assert.True(run.until(() => run.tree().Contains("You received Caravan gold!"), 300));

				ServerPlayer player = run.m_server.findPlayer(p => p.m_name.Length > 0);
				Assert.Contains(player.m_aMail, m => m.m_subject == "Caravan gold" && m.m_itemNum == 100);
				run.assertNoException();
			}
		});
	}
}
