using System.Linq;
using Xunit;

// Formation: the party chosen on the formation screen is decided, saved on the server (1021) and
// read back (1020) on the next visit.
public class FormationTests
{
	[Fact]
	public void AMonsterTakenOutOfThePartyStaysOutOnTheNextVisit()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn");
				run.until(() => run.tree().Contains("\"Monster Book\""), 300);
				run.commands("wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
				Assert.Contains("\"BatWing Lv:３\"", run.tree());
				// The party list: the second member is tapped off, the list decided, the party decided.
				run.commands("tap setMonsterBtn", "wait 60", "tap ListPartsFormation/monster2Mc", "wait 30",
					"tap MonsListFormationMc/baseMc/fix_btn", "wait 60", "tap FormationMc/fix_btn", "wait 60",
					"tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => PlayerRun.find<HomeMenuProcess>() != null, 300), run.tree());

				run.commands("wait 60", "tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn");
				run.until(() => run.tree().Contains("\"Monster Book\""), 300);
				run.commands("wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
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
}
