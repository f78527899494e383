using System.Linq;
using Xunit;

// The expedition (the grand menu's gachaScoutBtn): the draws on offer for gold and for gems; a gold draw
// pulled with the lever charges its price and adds the drawn monster, and the cart brings it back to the
// offers; a gem draw without gems is refused.
public class ExpeditionTests
{
	[Fact]
	public void AGoldDrawAddsAMonsterAndSpendsThePrice()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				ServerPlayer player = run.m_server.m_aPlayer.Single();
				int gold = player.m_gold;
				int monsters = player.m_aMonster.Count;

				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/gachaScoutBtn", "wait 300");
				Assert.Contains("\"100 gold a scout\"", run.tree());
				Assert.Contains("\"5 gems a scout\"", run.tree());

				// A gem draw with no gems: the code's own not-enough window, and nothing is sent.
				run.commands("tap ScoutSetAMc/scout01Btn", "wait 60", "tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 60");
				Assert.Contains("\"You do not have enough gems.\"", run.tree());
				run.commands("tap YesNoWindow3Mc/selectWindowMc/btnNullMc/btn2", "wait 120");
				Assert.Equal(monsters, player.m_aMonster.Count);

				// One gold draw: set out, pull the lever to the left, skip the show, read the result.
				run.commands("tap ScoutSetBMc/scout01Btn", "wait 60", "tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 120",
					"drag 700 300 300 300", "wait 120");
				Assert.True(run.until(() => { run.commands("tap 512 300", "wait 20"); return run.tree().Contains("\"Scout result\""); }, 30));
				Assert.Equal(gold - ServerProtocol.EXPEDITION_PRICE_GOLD, player.m_gold);
				Assert.Equal(monsters + 1, player.m_aMonster.Count);
				Assert.Equal(player.m_gold, ProfileSystem.m_profileUser.m_gold);
				Assert.Equal(monsters + 1, ProfileSystem.m_profileUser.m_totalMonster);
				ProfileMonsterSpecies drawn = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(player.m_aMonster.Last().m_speciesId);
				Assert.Contains("\"" + drawn.m_name.Replace(" ", string.Empty) + "\"", run.tree());
				// Its skills are those its species names in the data.
				foreach (object skillId in drawn.m_aDefaultSkillIds) Assert.Contains("\"" + SkillManager.getInstance().getSkillParam(skillId).m_name + "\"", run.tree());

				// Next: the cart comes back with the monster and the screen returns to the offers.
				run.commands("tap infoMc/decideBtn");
				Assert.True(run.until(() => run.tree().Contains("\"100 gold a scout\""), 600));

				run.assertNoException();
			}
		});
	}
}
