using System.Linq;
using Xunit;

// The town facilities: the item shop of the town the player starts in sells an herb at its price;
// the church revives a monster that fell; the town's bar lists the server's quests and takes one, which
// ends back in town once its goal is reached; the inn's Yes rests and its No leaves; the port sails to
// the next area; the lottery draws several tickets at once.
public class FacilityTests
{
	[Fact]
	public void TheTownsItemShopSellsAnHerbForItsPrice()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(PlayerRun.TO_TOWN);
				run.commands("tap IconItemShopBtn", "wait 300", "tap ItemShopMenuMc/baseMc/MenuBtn1", "wait 200");
				int gold = ProfileSystem.m_profileUser.m_gold;
				int herbs = ProfileSystem.m_profileUser.getItemNum(ConstDefine.ITEM_CATEGORY_CONSUME, 0);

				// The first ware (an herb, 8 gold; the list holds a blank row for each ware before them), two of them, and yes to the shopkeeper's price.
				run.commands("tap listPartsNull/#4/ItemListBtn", "wait 120", "tap numberSelectMc/arrowUp1Btn", "wait 30",
					"tap numberSelectMc/buyBtn", "wait 120", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => ProfileSystem.m_profileUser.m_gold != gold, 300));

				Assert.Equal(gold - 2 * 8, ProfileSystem.m_profileUser.m_gold);
				Assert.Equal(herbs + 2, ProfileSystem.m_profileUser.getItemNum(ConstDefine.ITEM_CATEGORY_CONSUME, 0));
				Assert.True(run.until(() => run.tree().Contains("Here is your Herb."), 300));
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheTownsBarTakesAQuestThatEndsInTownOnceItsGoalIsReached()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(PlayerRun.TO_TOWN);
				run.commands("tap IconPubBtn", "wait 300", "tap menuMc/menuWindowMc/requestBtn", "wait 200");
				// The server's two quests are on offer; the first is opened and accepted, and its script sends the order.
				Assert.Contains("Jelly Trouble", run.tree());
				run.commands("tap listPartsNull/#0/questBtn", "wait 200", "tap cancelBtn", "wait 200",
					"tap MessageWndMc", "wait 100", "tap MessageWndMc", "wait 200");
				Assert.True(run.until(() => EquestManager.getInstance().findAcceptEquest(1) != null, 300));

				ServerPlayer player = run.m_server.findPlayer(p => p.m_name.Length > 0);
				Assert.Equal(ConstDefine.EQUEST_STATE_ACCEPT, player.m_hQuestState[1]);
				Assert.False(player.m_hQuestState.ContainsKey(2));
				Assert.Null(EquestManager.getInstance().findDishonorEquest(1));

				// Out of the bar: the taken quest keeps its definition, the city menu's clear check ends
				// nothing, and Leave answers (the map).
				run.commands("tap topBarMc/titleBarMc/backBtn", "wait 200", "tap topBarMc/titleBarMc/backBtn", "wait 100", "tap MessageWndMc", "wait 300");
				Assert.Equal(1, EquestManager.getInstance().findAcceptEquest(1).m_data.m_numPhase);
				run.commands("tap BaseBackMc/getBtn");
				Assert.True(run.until(() => run.tree().Contains("\"Choose where to go.\""), 600));
				Assert.DoesNotContain("GameServer: quest clear", run.m_log.ToString());

				// Once the letter has reached the Old Well (attained, as a journey's end there makes it), the
				// town's clear check ends the quest: its end script clears it (3250), which pays 50 gold,
				// and the town shows the server's gold after the reward's message.
				player.m_hQuestState[1] = ConstDefine.EQUEST_STATE_ATTAIN;
				run.commands("tap InCampMc/inCityMc/baseMc/buttonMc");
				Assert.True(run.until(() => run.tree().Contains("The Old Well's keeper got your letter."), 600));
				run.commands("tap MessageWndMc", "wait 300");
				Assert.Equal(ConstDefine.EQUEST_STATE_CLEAR, player.m_hQuestState[1]);
				Assert.Equal(500 + 50, player.m_gold);
				Assert.Equal(player.m_gold, ProfileSystem.m_profileUser.m_gold);
				Assert.Contains("\"550\"", run.tree());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheInnsYesRestsAndItsNoLeaves()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				ServerMonster hurt = run.m_server.findPlayer(p => p.m_name.Length > 0).m_aMonster.First(m => m.m_bParty);
				hurt.m_nowHp = 1;
				run.commands(PlayerRun.TO_TOWN);
				string[] toTheQuestion = { "tap IconInnBtn", "wait 300", "tap MessageWndMc", "wait 100" };
				run.commands(toTheQuestion);
				run.commands("tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn2", "wait 100");
				Assert.Contains("Safe travels!", run.tree());
				Assert.Equal(1, hurt.m_nowHp);

				run.commands("tap MessageWndMc", "wait 300");
				run.commands(toTheQuestion);
				// The first button, which rests, reads "Yes" (its label lies between btn1 and btn2).
				string tree = run.tree();
				int window = tree.IndexOf("YesNoWindow1Mc");
				Assert.InRange(tree.IndexOf("\"Yes\"", window), tree.IndexOf("btn1 [", window), tree.IndexOf("btn2 [", window));
				run.commands("tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 100", "tap MessageWndMc");
				Assert.True(run.until(() => run.tree().Contains("Good morning!"), 600));
				Assert.Equal(hurt.m_hp, hurt.m_nowHp);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void ThePortSailsToTheNextArea()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(PlayerRun.TO_TOWN);
				// The port's crossing, yes to it (2700), and the ship's arrival on the next area's map (1100).
				run.commands("tap IconPortBtn", "wait 300", "tap SelectMenuMc_1Btn/menuMc/SelectBtn1", "wait 100",
					"tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 100", "tap MessageWndMc");
				Assert.True(run.until(() => run.tree().Contains("\"Hill Village\"") && run.tree().Contains("Choose where to go."), 1200));
				Assert.Contains("GameServer: wing move to 1-2 camp 1 (Hill Village)", run.m_log.ToString());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheChurchRevivesAFallenMonster()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				// A party monster fell (as in a lost battle).
				ServerMonster fallen = run.m_server.findPlayer(p => p.m_name.Length > 0).m_aMonster.First(m => m.m_bParty);
				fallen.m_bDead = true;
				fallen.m_nowHp = 0;
				run.commands(PlayerRun.TO_TOWN);
				run.commands("tap IconChurchBtn", "wait 300", "tap menuMc/menuWindowMc/reviveBtn", "wait 200", "tap MessageWndMc");

				Assert.True(run.until(() => run.tree().Contains(ProfileSystem.m_profileUser.getMonsterProfile(fallen.m_id).m_nick + " came back to life!"), 300));
				Assert.False(fallen.m_bDead);
				Assert.Equal(fallen.m_hp, ProfileSystem.m_profileUser.getMonsterProfile(fallen.m_id).m_nowHp);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheLotteryDrawsThreeTicketsAtOnce()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands(PlayerRun.TO_TOWN);
				// Three lottery tickets (the shop's sixth ware, 50 gold each), drawn together on the counter.
				run.commands("tap IconItemShopBtn", "wait 300", "tap ItemShopMenuMc/baseMc/MenuBtn1", "wait 200",
					"tap listPartsNull/#6/ItemListBtn", "wait 120", "tap numberSelectMc/arrowUp1Btn", "wait 30", "tap numberSelectMc/arrowUp1Btn", "wait 30",
					"tap numberSelectMc/buyBtn", "wait 120", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 200", "tap MessageWndMc", "wait 120",
					"tap TopBarMc/titleBarMc/backBtn", "wait 200", "tap TopBarMc/titleBarMc/backBtn", "wait 100", "tap MessageWndMc", "wait 300",
					"tap IconFukubikBtn", "wait 300", "tap fukubikiWindowBtnMc/select1Btn", "wait 200", "tap fukubikiselectBtn", "wait 200",
					"tap counterMc/numberSelectMc/arrowUp1Btn", "wait 30", "tap counterMc/numberSelectMc/arrowUp1Btn", "wait 30",
					"tap counterMc/numberSelectMc/buyBtn", "wait 200", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 300",
					"tap MessageWndMc", "wait 100", "tap fukubikiTeamMc/startBtn", "wait 300", "tap fukubikiTeamMc/nextBtn", "wait 300");
				// The balls' draw ends on the results (a row for each prize won), then the counter asks again.
				Assert.Contains("Prizes wait in your mailbox.", run.tree());
				Assert.Contains("GameServer: lottery draw x3:", run.m_log.ToString());
				run.commands("tap windowMc/getBtn", "wait 300", "tap MessageWndMc");
				Assert.True(run.until(() => run.tree().Contains("Another draw?"), 300));
				run.assertNoException();
			}
		});
	}
}
