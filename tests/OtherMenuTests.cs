using Xunit;

// The other menu: a gift code typed on the gift code screen goes to the server (6001), the reply
// window names its present, and the present waits in the mailbox; items are sold from Items; the Team
// guide of How to play pages on to its second page.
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

	// The app sent to the background and back while the gift code's keyboard is open: the keyboard opens
	// again, and the news stays off until it closes.
	[Fact]
	public void TheNewsStaysOffWhileTheKeyboardReopensOnResume()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				System.Func<bool> newsShown = () => (bool)typeof(NewsManager).GetProperty("m_bDisplayEnable",
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(NewsManager.getInstance(), null);
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 60", "tap menuListMc/listPartsNull/#5/menuListTitleBtn", "wait 60",
					"tap mainBtn01Mc", "wait 30");
				UnityEngine.EngineLoop.Broadcast("OnApplicationPause", true);
				UnityEngine.EngineLoop.Broadcast("OnApplicationPause", false);
				run.commands("wait 30");
				Assert.False(newsShown());
				run.commands("text caravan100");
				Assert.True(run.until(() => run.tree().Contains("You received Caravan gold!"), 300));
				Assert.True(newsShown());
				run.assertNoException();
			}
		});
	}

	// The invitation: a code typed in full-width digits passes as its half-width form and goes to the server.
	[Fact]
	public void AFullWidthInvitationCodeIsSentInItsHalfWidthForm()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 200", "tap menuListMc/listPartsNull/#4/menuListTitleBtn", "wait 100",
					"tap invitationMc/FriendCordBtn", "wait 30", "text ００００００９９", "wait 60", "tap invitationMc/DecisionBtn", "wait 100");
				Assert.Contains("GameServer: invite code 00000099 refused", run.m_log.ToString());
				Assert.Contains("This code was not found.", run.tree());
				run.assertNoException();
			}
		});
	}

	// Items, Sell: two herbs sold (2900) at the price the shop names, the gold up by it on both sides.
	[Fact]
	public void ItemsSellTwoHerbs()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 60", "tap menuListMc/listPartsNull/#1/menuListTitleBtn", "wait 150",
					"tap otherListItemMc/titleBarMc/itemSellBtn", "wait 150");
				Assert.Contains("Welcome! What would you like to sell?", run.tree());
				int herbs = ProfileSystem.m_profileUser.getItemNum(ConstDefine.ITEM_CATEGORY_CONSUME, 0);

				run.commands("tap ItemSellShopMenuMc/baseMc/MenuBtn1", "wait 150", "tap ItemShopMc/baseMc/listMc/listPartsNull/#1/ItemListBtn", "wait 100",
					"tap NumberSelectPopupMc/numberSelectMc/arrowUp1Btn", "wait 30", "tap NumberSelectPopupMc/numberSelectMc/buyBtn", "wait 150");
				Assert.Contains("I will give ８ gold for Herb x２.", run.tree());
				run.commands("tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => run.tree().Contains("Thank you. Here is your gold."), 300));

				Assert.Equal(508, ProfileSystem.m_profileUser.m_gold);
				Assert.Equal(508, run.m_server.findPlayer(p => p.m_name.Length > 0).m_gold);
				Assert.Equal(herbs - 2, ProfileSystem.m_profileUser.getItemNum(ConstDefine.ITEM_CATEGORY_CONSUME, 0));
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

	// How to play, the Team guide: its first page's Next turns to the second page (its title, 1827),
	// whose Close ends the guide back on the list of guides.
	[Fact]
	public void TheTeamGuidePagesOnToItsSecondPage()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/etcBtn", "wait 200", "tap menuListMc/listPartsNull/#0/menuListTitleBtn", "wait 150",
					"tap MenuListMc/tutorialBtn", "wait 100", "tap tutorialListMc/listPartsNull/#12/tutorialWindowBtn", "wait 150",
					"tap howToWindowMc/windowSetMc/closeBtn", "wait 150");
				Assert.Contains("\"Team battles\"", run.tree());
				run.commands("tap howToWindowMc/windowSetMc/closeBtn");
				Assert.True(run.until(() => !run.tree().Contains("howToWindowMc"), 300));
				run.assertNoException();
			}
		});
	}
}
