using System.Linq;
using Xunit;

// The shop (the grand menu's shopBtn): a gem purchase is refused while billing answers unpaid; the
// ranch extension spends gems that the server gave, and a shortage names the missing count.
public class ShopTests
{
	const string CLOSE = "YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1";
	const string GEM_10 = "listPartsNull/#0/moneyListBtn/jembuyBtn/selectBase";

	[Fact]
	public void GemPurchaseIsRefusedUnpaidAndTheRanchExtensionSpendsTheServersGems()
	{
		PlayerRun.fresh(() => {
			// A new player to whom the server gives 15 gems before home loads.
			using (PlayerRun run = PlayerRun.home(p => p.m_gem = 15)) {
				ServerPlayer player = run.m_server.m_aPlayer.Single();
				int serverMax = player.monsterMax();
				Assert.NotNull(PlayerRun.find<HomeMenuProcess>());
				Assert.Equal(15, ProfileSystem.m_profileUser.m_gem);

				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/shopBtn", "wait 200");
				Assert.Contains("\"Buy gems\"", run.tree());
				Assert.Contains("\"１０ gems\"", run.tree());

				// Gems: billing answers unpaid, so the shop says so (3161).
				run.commands("tap shopList01Btn", "wait 60");
				Assert.Contains("\"Gem purchases are not available right now.\"", run.tree());
				run.commands("tap " + CLOSE, "wait 60");

				// Ranch +5: yes spends 10 of the 15 gems on the server (7001), and the limit rises.
				run.commands("tap shopList02Btn", "wait 60", "tap " + CLOSE, "wait 60");
				Assert.Equal(5, player.m_gem);
				Assert.Equal(serverMax + 5, player.monsterMax());
				Assert.Equal(serverMax + 5, ProfileSystem.m_profileUser.m_monsterMax);
				Assert.Equal(5, ProfileSystem.m_profileUser.m_gem);
				run.commands("tap " + CLOSE, "wait 60");

				// Equipment +5 with 5 gems left: the shortage window names the 5 missing.
				run.commands("tap shopList03Btn", "wait 60");
				Assert.Contains("\"You need 5 more gems.\"", run.tree());
				run.commands("tap " + CLOSE, "wait 60");
				Assert.Equal(5, player.m_gem);

				// Back: the goodbye, then home.
				run.commands("tap titleBarMc/backBtn", "wait 60", "tap 512 300", "wait 120");
				Assert.Null(PlayerRun.find<pumpkin.display.MovieClip>(PlayerRun.find<ShopProcess>()));
				Assert.NotNull(PlayerRun.find<HomeMenuProcess>());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void AGemPurchaseThatTheStoreSellsAddsTheGemsOnTheServer()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				// This test's own store lists both gem products and sells the 10-gem one once.
				GoogleIAB.setBillingAvailable(true);
				GoogleIAB.addSku(new GoogleSkuInfo("gem_10", "10 gems (Game)", 120000000L));
				GoogleIAB.addSku(new GoogleSkuInfo("gem_55", "55 gems (Game)", 600000000L));
				GoogleIAB.setNextPurchase(new GooglePurchase("gem_10", "{\"orderId\":\"T-1\",\"productId\":\"gem_10\"}", "sign-1"));
				ServerPlayer player = run.m_server.m_aPlayer.Single();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/shopBtn", "wait 200", "tap shopList01Btn");

				// No age is registered (2915): the age window shows the limits (2917); January 1990, decide, yes (2916).
				Assert.True(run.until(() => run.tree().Contains("\"up to 5,000 yen a month\""), 300), run.tree());
				run.commands("wait 60", "tap windowAnimMc/decisionBtn", "wait 60");
				Assert.Contains("\"Born in １９９０, month １?\"", run.tree());
				run.commands("tap " + CLOSE);
				Assert.True(run.until(() => run.tree().Contains("\"55 gems \""), 600), run.tree());
				Assert.Contains("\"10 gems \"", run.tree());

				// The first row's buy button, yes: the server starts the purchase (2921), the store sells,
				// the item is consumed and the server takes the receipt and adds the gems (2922).
				run.commands("wait 200", "tap " + GEM_10, "wait 60");
				Assert.Contains("\"Buy １２０?\"", run.tree());
				run.commands("tap " + CLOSE);
				Assert.True(run.until(() => run.tree().Contains("\"Thank you for your purchase!\""), 600), run.tree());
				Assert.Equal(10, player.m_gem);
				Assert.Equal(1990, player.m_birthYear);
				Assert.Equal(10, ProfileSystem.m_profileUser.m_gem);
				Assert.Contains("GameServer: purchase of gem_10 started", run.m_log.ToString());
				Assert.Contains("finished, gems 10", run.m_log.ToString());
				Assert.Empty(GoogleIAB.m_ownedPurchases);
				Assert.False(PrefLastReceipt.Has());
				run.commands("tap " + CLOSE, "wait 120");
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void AnUnfinishedReceiptIsSavedReadUpdatedAndRemoved()
	{
		{
			InAppPaymentPurchaseInfo first = new InAppPaymentPurchaseInfo("gem_100", "T1", "receipt-1", "sign-1");
			InAppPaymentPurchaseInfo second = new InAppPaymentPurchaseInfo("gem_500", "T2", "receipt-2", "sign-2");
			PrefLastReceipt.Add(first);
			PrefLastReceipt.Add(second);
			Assert.Equal(new[] { "receipt-1", "receipt-2" }, PrefLastReceipt.GetIncompleteReceipt().infos.Select(i => i.receiptData));

			first.receiptData = "receipt-1b";
			PrefLastReceipt.Update(first);
			Assert.Equal("receipt-1b", PrefLastReceipt.GetIncompleteReceipt().infos.Single(i => i.id == first.id).receiptData);

			PrefLastReceipt.Remove(first.id);
			Assert.Equal("gem_500", PrefLastReceipt.GetIncompleteReceipt().infos.Single().productId);
			PrefLastReceipt.Remove(second.id);
			Assert.False(PrefLastReceipt.Has());
			Assert.Null(PrefLastReceipt.GetIncompleteReceipt());
		}
	}
}
