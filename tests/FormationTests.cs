using System.Linq;
using Xunit;

// Formation: the party chosen on the formation screen is decided, saved on the server (1021) with
// each member's place on the dish, and read back (1020) on the next visit.
public class FormationTests
{
	// From home: the monsters menu, then the formation.
	static void _open(PlayerRun run)
	{
		run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn");
		run.until(() => run.tree().Contains("\"Monster Book\""), 300);
		run.commands("wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
	}

	[Fact]
	public void AMonsterTakenOutOfThePartyStaysOutOnTheNextVisit()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				_open(run);
				Assert.Contains("\"BatWing Lv:３\"", run.tree());
				// The party list: the second member is tapped off, the list decided, the party decided.
				run.commands("tap setMonsterBtn", "wait 60", "tap ListPartsFormation/monster2Mc", "wait 30",
					"tap MonsListFormationMc/baseMc/fix_btn", "wait 60", "tap FormationMc/fix_btn", "wait 60",
					"tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 300), run.tree());

				run.commands("wait 60");
				_open(run);
				Assert.NotNull(PlayerRun.find<FormationProcessCarriage>());
				string tree = run.tree();
				Assert.Contains("\"BlueJelly Lv:５\"", tree);
				Assert.DoesNotContain("\"BatWing Lv:３\"", tree);
				Assert.Equal(new[] { 1 }, ProfileSystem.m_profileUser.m_aMonsterList.Cast<ProfileMonster>()
					.Where(m => m.m_bCarriageParty).Select(m => m.m_uniqId).ToArray());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void AMonsterAddedFromTheListTakesAPlaceOnTheDish()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				_open(run);
				run.commands("tap setMonsterBtn", "wait 60",
					"tap ListPartsFormation/monster6Mc", "wait 30", "tap MonsListFormationMc/baseMc/fix_btn", "wait 200");
				Assert.Contains("\"HornRabbit Lv:４\"", run.tree());
				run.commands("tap FormationMc/fix_btn", "wait 60", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 300), run.tree());

				// Saved with three places on the dish: x from its left edge, y between 317 and 512.
				ServerMonster[] party = run.m_server.m_aPlayer.Single().m_aMonster.Where(m => m.m_bParty).ToArray();
				Assert.Equal(3, party.Length);
				Assert.All(party, m => Assert.InRange(m.m_formationX, 0, 384));
				Assert.All(party, m => Assert.InRange(m.m_formationY, 317, 512));
				ServerMonster added = party.Single(m => m.m_id > 2);

				run.commands("wait 60");
				_open(run);
				Assert.Contains("\"HornRabbit Lv:４\"", run.tree());
				ProfileMonster read = ProfileSystem.m_profileUser.m_aMonsterList.Cast<ProfileMonster>().Single(m => m.m_uniqId == added.m_id);
				Assert.True(read.m_bCarriageParty);
				Assert.Equal(added.m_formationX, read.m_formationPos.x);
				Assert.Equal(added.m_formationY, read.m_formationPos.y);
				run.assertNoException();
			}
		});
	}
}
