using System.Collections;
using UnityEngine;
using Xunit;

// The services beside the screens: in-app billing, which must stay unpaid here.
public class ServiceTests
{
	public ServiceTests()
	{
		// Saved settings (the receipts kept for a restart) go to a folder of the test's own.
		System.Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests"));
	}

	[Fact]
	public void BillingAnswersUnpaidThroughTheWrapper()
	{
		ProfileSystem.getInstance().reset();
		InAppPaymentWrapper wrapper = InAppPaymentWrapper.getInstance();
		InAppPaymentResult init = null, list = null, restored = null;
		wrapper.Init(r => init = r);
		EngineLoop.Step();
		Assert.NotNull(init);
		Assert.True(wrapper.IsInitialized());
		Assert.False(wrapper.IsBillingSupported());

		// The gem list from the server, as the login registers it; the store lists nothing.
		wrapper.SetProductId("gem_100", new InAppPaymentItemGem(new Hashtable { { "itemId", "gem_100" }, { "yen", 120 }, { "coin", 100 } }));
		wrapper.GetPaymentItemInfos(true, r => list = r);
		EngineLoop.Step();
		Assert.Equal(InAppPaymentResult.ERROR_NO_FEATCH_FAILURE, list.errorCode);

		// A restore finds no paid purchase to credit.
		int gem = ProfileSystem.m_profileUser.m_gem;
		wrapper.RestorePurchase(r => restored = r);
		EngineLoop.Step();
		Assert.Equal(InAppPaymentResult.NO_OK, restored.errorCode);
		Assert.Equal(gem, restored.data["gem"]);
		Assert.Equal(gem, ProfileSystem.m_profileUser.m_gem);
		Assert.Empty(GoogleIAB.m_ownedPurchases);
	}
}
