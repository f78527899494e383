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

	// The options: a BGM choice is saved and its check mark has moved when the window opens again;
	// once the window has closed, the list's entries answer taps again (the items open).
	[Fact]
	public void TheOptionsKeepTheBgmChoiceAndTheListAnswersAfterThem()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 60", "tap menuListMc/listPartsNull/#6/menuListTitleBtn", "wait 60",
					"tap InformationWinMc/bgmBtn2", "wait 30", "tap OptionWinMc/TitleBarMc/backBtn", "wait 60",
					"tap menuListMc/listPartsNull/#6/menuListTitleBtn", "wait 60");
				Assert.Equal(1, SavedSetting.getInstance().m_bgmVolume);
				Assert.Matches(@"bgmBtn1 \[TextField\]\n\s+selectBase \[TextField\]\n\s+checkIconMc \[TextField\] \(hidden\)\n", run.tree());
				Assert.Matches(@"bgmBtn2 \[TextField\]\n\s+selectBase \[TextField\]\n\s+checkIconMc \[TextField\]\n", run.tree());

				run.commands("tap OptionWinMc/TitleBarMc/backBtn", "wait 60", "tap menuListMc/listPartsNull/#1/menuListTitleBtn");
				Assert.True(run.until(() => run.tree().Contains("otherListItemMc"), 300));
				run.assertNoException();
			}
		});
	}
}
