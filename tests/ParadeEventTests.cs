using System.Linq;
using Xunit;

// The parade events: the list shows the server's events and levels by name; a normal level's battle
// runs by the client's own rules from the briefing to its result, which the server takes (2102); a
// boss level left before the boss falls is lost (the pause menu lists a fallen member as fallen).
public class ParadeEventTests
{
	[Fact]
	public void AnEventBattleRunsFromTheListToItsResult()
	{
		PlayerRun.fresh(() => {
		using (PlayerRun run = PlayerRun.home()) {
			run.closeLatePushNotice();
			run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeEventBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Harvest Parade\""), 900));
			run.commands("wait 60", "tap listPartsNull/#0/eventSeedListBaseBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Jelly Meadow\""), 300));
			Assert.Contains("\"Guardian Gate\"", run.tree());
			int move = ProfileSystem.m_profileUser.m_move;
			int gold = ProfileSystem.m_profileUser.m_gold;
			// The bar has been full for an hour: its last refill deadline is long past.
			ProfileSystem.m_profileUser.m_moveRecoverTime -= 3600;

			// The normal level (stamina 3): its briefing, then the battle on the server's quest.
			run.commands("wait 60", "tap listPartsNull/#0/eventSeedListSubBtn", "wait 60", "tap windowSetMc/YesBtn");
			Assert.True(run.until(() => PlayerRun.find<EventListNormalBattle>() != null, 600));
			Assert.Equal(move - 3, ProfileSystem.m_profileUser.m_move);
			// Spent from the full bar, the refill runs from now: 3 points at 300 s each.
			Assert.InRange(ProfileSystem.m_profileUser.getStaminaRestTimeAll(), 3 * 300 - 30, 3 * 300);

			// Two waves of jellies fall to the party; the server's result (2102) gives the exp and the
			// gold they dropped, and the result screen opens.
			ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
			Assert.True(run.until(() => ProfileSystem.m_profileJourneyResult != before, 9000));
			Assert.True(run.until(() => PlayerRun.find<BattleResultBase>() != null, 900));
			Assert.True(ProfileSystem.m_profileJourneyResult.m_exp > 0);
			Assert.Equal(new[] { 1, 1, 1 }, ProfileSystem.m_profileJourneyResult.m_deadMonster.Cast<BattleMonsterInfo>().Select(m => m.m_speciesId));
			Assert.True(ProfileSystem.m_profileUser.m_gold > gold);
			run.assertNoException();
		}
		});
	}

	[Fact]
	public void ABossLevelLeftWithTheBossAliveIsLost()
	{
		PlayerRun.fresh(() => {
		// The party's second monster fell in an earlier battle.
		using (PlayerRun run = PlayerRun.home(p => { ServerMonster fallen = p.m_aMonster.Last(m => m.m_bParty); fallen.m_bDead = true; fallen.m_nowHp = 0; })) {
			run.closeLatePushNotice();
			run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeEventBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Harvest Parade\""), 900));
			run.commands("wait 60", "tap listPartsNull/#0/eventSeedListBaseBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Guardian Gate\""), 300));

			// The boss level; before the Stone Guard falls, the pause menu's retreat and its question (432).
			run.commands("wait 60", "tap listPartsNull/#1/eventSeedListSubBtn", "wait 60", "tap windowSetMc/YesBtn");
			Assert.True(run.until(() => run.tree().Contains("\"StoneGuard appears!\""), 900));
			run.commands("wait 150", "tap menuMc/menuBtn", "wait 100");
			Assert.Contains("\"Fallen\"", run.tree());
			run.commands("tap MenuSelectBtn3", "wait 100");
			Assert.Contains("Retreat from the event battle?", run.tree());
			ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
			run.commands("tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");

			// The server takes a lost battle with nothing defeated; the result closes back to the list.
			Assert.True(run.until(() => ProfileSystem.m_profileJourneyResult != before, 900));
			Assert.Contains("GameServer: event battle end, lost, exp +0, gold +0", run.m_log.ToString());
			Assert.True(run.until(() => PlayerRun.find<BattleResultBase>() != null, 900));
			run.commands("wait 200", "tap endBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Harvest Parade\""), 900));
			run.assertNoException();
		}
		});
	}

	[Fact]
	public void ALevelOfAnEndedEventIsRefused()
	{
		PlayerRun.fresh(() => {
		using (PlayerRun run = PlayerRun.home()) {
			run.closeLatePushNotice();
			run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeEventBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Spring Parade\""), 900));
			Assert.Contains("\"The event has ended.\"", run.tree());
			run.commands("wait 60", "tap listPartsNull/#1/eventSeedListBaseBtn");
			Assert.True(run.until(() => run.tree().Contains("\"Blossom Path\""), 300));
			int move = System.Linq.Enumerable.Single(run.m_server.m_aPlayer).m_move;

			// The server refuses the ended event's level (2103): the code's message, no battle, no stamina spent.
			run.commands("wait 60", "tap listPartsNull/#0/eventSeedListSubBtn", "wait 60", "tap windowSetMc/YesBtn");
			Assert.True(run.until(() => run.tree().Contains("\"This event is no longer held.\""), 300));
			run.commands("tap selectWindowMc/btnNullMc/btn1", "wait 200");
			Assert.Null(PlayerRun.find<EventListNormalBattle>());
			Assert.Equal(move, System.Linq.Enumerable.Single(run.m_server.m_aPlayer).m_move);
			Assert.Contains("\"Harvest Parade\"", run.tree());
			run.assertNoException();
		}
		});
	}
}
