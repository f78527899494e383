using Xunit;

// The reinforce menu: monster synthesis of a new player's party monster with its spare farm monster.
public class ReinforceTests
{
	[Fact]
	public void SynthesisGivesTheBaseTheMaterialsExpAndTakesTheMaterialAway()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
				// The base: the party's Blue Jelly (level 5, sorted third); the material: the spare Bat Wing (level 1, fifth in the material list).
				run.commands("tap setABtn", "wait 60", "tap monster3Mc", "wait 30", "tap decisionBtn", "wait 60");
				run.commands("tap setBBtn", "wait 60", "tap monster5Mc", "wait 30", "tap decisionBtn", "wait 60");
				Assert.Contains("Base EXP", run.tree());
				run.commands("tap fixBtn", "wait 60", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 300", "tap cancelBtn", "wait 300");

				// monsterSynth.xml: rank F gives 100 exp, the material's own 0 exp at half; 160 + 100 passes level 6's 250.
				Assert.Contains("BlueJelly took in the power of BatWing!", run.tree());
				Assert.Equal(6, ProfileSystem.m_profileUser.getMonsterProfile(1).m_level);
				Assert.Equal(260, ProfileSystem.m_profileUser.getMonsterProfile(1).m_nowExp);
				Assert.Null(ProfileSystem.m_profileUser.getMonsterProfile(6));
				run.assertNoException();
			}
		});
	}
}
