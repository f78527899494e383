using System.Linq;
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

				run.commands("wait 60", "tap mailBoxMc/allOpenBtn", "wait 60");
				// The presents are listed for the player to confirm; nothing is received before Yes.
				Assert.Contains("\"" + MessageManager.getInstance().getMessage(1222) + "\"", run.tree());
				Assert.Equal(gold, ProfileSystem.m_profileUser.m_gold);
				run.commands("tap popupAllOpenMc/endBtn", "wait 60", "tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 60");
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

	[Fact]
	public void AMonsterPresentIsRefusedWhileTheFarmIsFull()
	{
		PlayerRun.fresh(() => {
			// A new player whose farm the server fills before home loads.
			using (PlayerRun run = PlayerRun.home(p => { while (p.m_aMonster.Count < p.monsterMax()) p.addMonster(2, 1, false, GameServer.now()); })) {
				ServerPlayer player = run.m_server.m_aPlayer.Single();
				Assert.NotNull(PlayerRun.find<HomeMenuProcess>());
				run.commands("tap homeMc/mailBtn");
				Assert.True(run.until(() => run.tree().Contains("\"１０００ Gold\""), 300));
				run.commands("wait 60", "tap mailBoxMc/allOpenBtn", "wait 60", "tap popupAllOpenMc/endBtn", "wait 60", "tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 120");

				// The gold and the herbs are taken; the monster stays in the box, listed as refused.
				Assert.Equal(player.monsterMax(), player.m_aMonster.Count);
				Assert.Equal(1, player.unreadMailCount());
				Assert.Contains(MessageManager.getInstance().getMessage(1224), run.tree());
				run.assertNoException();
			}
		});
	}
}
