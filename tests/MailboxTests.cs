using Xunit;

// The mailbox: a new player's welcome mails are listed from the server's mailbox, and receiving them
// all hands their presents over (the gold on the status bar rises by the welcome gold).
public class MailboxTests
{
	[Fact]
	public void ReceivingTheWelcomePresentRaisesTheGold()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				int gold = ProfileSystem.m_profileUser.m_gold;
				run.commands("tap homeMc/mailBtn");
				Assert.True(run.until(() => run.tree().Contains("\"１０００ Gold\""), 300));

				run.commands("tap mailBoxMc/allOpenBtn", "wait 60");
				Assert.True(run.until(() => ProfileSystem.m_profileUser.m_gold == gold + 1000));
				run.commands("tap popupAllOpenMc/endBtn", "wait 60");

				string tree = run.tree();
				Assert.Contains("\"" + (gold + 1000) + "\"", tree);
				Assert.Contains("\"There is no mail.\"", tree);
				Assert.Equal(0, ProfileSystem.m_profileUser.m_mailBoxUnreadCount);
				run.assertNoException();
			}
		});
	}
}
