using Xunit;

// The reinforce menu: monster synthesis of a new player's party monster with its spare farm monster,
// breeding of its two level-10 Blue Jellies, and equipment synthesis of its two pieces of equipment
// and the removal of the bonus gained.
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

	[Fact]
	public void SynthesisRefusesEveryPartyMonsterAsMaterial()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
				// The base: a farm Blue Jelly (level 10, first); the materials: both party monsters (third and fourth).
				run.commands("tap setABtn", "wait 60", "tap monster1Mc", "wait 30", "tap decisionBtn", "wait 60");
				run.commands("tap setBBtn", "wait 60", "tap monster3Mc", "wait 30", "tap monster4Mc", "wait 30", "tap decisionBtn", "wait 60");
				Assert.Contains("You cannot use every party monster as material.", run.tree());
				Assert.DoesNotContain("Base EXP", run.tree());
				run.assertNoException();
			}
		});
	}

	// With every party monster dead, a farm monster is taken as material without the party's warning.
	[Fact]
	public void SynthesisWithTheWholePartyDeadTakesAFarmMaterial()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home(p => p.m_aMonster.ForEach(m => m.m_bDead |= m.m_bParty))) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn1", "wait 200");
				// The base: a farm Blue Jelly (level 10, first); the material: the spare Bat Wing (fifth).
				run.commands("tap setABtn", "wait 60", "tap monster1Mc", "wait 30", "tap decisionBtn", "wait 60");
				run.commands("tap setBBtn", "wait 60", "tap monster5Mc", "wait 30", "tap decisionBtn", "wait 60");
				Assert.DoesNotContain("You cannot use every living party monster as material.", run.tree());
				Assert.Contains("Base EXP", run.tree());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void BreedingTwoJelliesGivesOneChildOfTheirLevelAndNoPairIsLeft()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn2", "wait 300");
				// The parents: the farm's two Blue Jellies at level 10, first in the list.
				run.commands("tap setMonsterBtn", "wait 100", "tap monster1Mc", "wait 30", "tap monster2Mc", "wait 30", "tap decisionBtn", "wait 200");
				run.commands("tap fixBtn", "wait 100", "tap CharaWnd_largeR_Mc", "wait 100", "tap selectSexMc/sex2Mc", "wait 30", "tap baseMc/decideBtn", "wait 100");
				Assert.Contains("Pair these two?", run.tree());
				run.commands("tap yesBtn", "wait 400");
				Assert.Contains("A child was born!", run.tree());
				run.commands("tap CharaWnd_largeR_Mc", "wait 200", "tap statusWindowMc/titleBarMc/backBtn", "wait 300");

				// The parents are gone; the child is a Blue Jelly of level 10 whose cap rose by one.
				Assert.Null(ProfileSystem.m_profileUser.getMonsterProfile(4));
				Assert.Null(ProfileSystem.m_profileUser.getMonsterProfile(5));
				ProfileMonster child = ProfileSystem.m_profileUser.getMonsterProfile(8);
				Assert.Equal(10, child.m_level);
				Assert.Equal(1, child.m_numCouple);
				Assert.Equal(5, ProfileSystem.m_profileUser.m_aMonsterList.Count);
				Assert.Contains("GameServer: pairing, monsters 4 and 5 gone, monster 8 born at level 10", run.m_log.ToString());

				// The list holds the child, and no other monster of its family at level 10 is left to pair.
				run.commands("tap setMonsterBtn", "wait 100");
				Assert.Contains("No two monsters can be paired", run.tree());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void EquipmentSynthesisForgesOneCollarIntoTheOtherAndABonusIsRemovedForItsPrice()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home(p => p.m_gold = 1000)) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn3", "wait 300",
					"tap CharaWnd_largeR_Mc", "wait 100", "tap SynthesizeBtn", "wait 200", "tap tab2Btn", "wait 60");
				// A row takes a touch on its selectBase, which the row makes when it is first touched.
				run.commands("tap listPartsNull/#2/itemListBtn/itemNull", "wait 30", "tap listPartsNull/#2/itemListBtn/selectBase", "wait 100",
					"tap synthesizeListSetMc/listSetMc/listMc/listPartsNull/#3/itemListBtn/itemNull", "wait 30",
					"tap synthesizeListSetMc/listSetMc/listMc/listPartsNull/#3/itemListBtn/selectBase", "wait 100",
					"tap decideBtnSetMc/decideBtn", "wait 100");
				Assert.Contains("Forge Leather Collar into Leather Collar?", run.tree());
				run.commands("tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 300");
				Assert.Contains("It gained ＨＰ＋５!", run.tree());

				// One collar is left, with the other's bonus; the 500 gold price is paid.
				Assert.Contains("GameServer: equipment synthesis, equipment 1 gone into equipment 2 (+1), 500 gold spent, 500 left", run.m_log.ToString());
				Assert.Single(ProfileSystem.m_profileUser.m_aEquipItem);
				Assert.Equal("Leather Collar+1", (ProfileSystem.m_profileUser.m_aEquipItem[0] as ProfileEquip).m_dispPlusName);
				Assert.Equal(500, ProfileSystem.m_profileUser.m_gold);

				// The forge's result closes back to its menu, where one piece is left and nothing can be forged.
				run.commands("tap resultWindowMc/windowSetMc/decideBtn", "wait 200", "tap endBtn", "wait 200", "tap SynthesizeBtn", "wait 200");
				Assert.Contains("You have no equipment that can be forged.", run.tree());

				// Its bonus removed (3301) for 500 gold: the plain collar is left.
				run.commands("tap CharaWnd_largeR_Mc", "wait 100", "tap deleteBtn", "wait 200", "tap tab2Btn", "wait 60",
					"tap itemDeleteMc/windowSetMc/itemListSetMc/listMc/listPartsNull/#1/itemListBtn/itemNull", "wait 30",
					"tap itemDeleteMc/windowSetMc/itemListSetMc/listMc/listPartsNull/#1/itemListBtn/selectBase", "wait 100",
					"tap delete1Btn", "wait 60", "tap itemDeleteMc/windowSetMc/decideBtnSetMc/decideBtn", "wait 100",
					"tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1", "wait 400");
				Assert.Contains("GameServer: equipment augment removal, equipment 2 keeps 0 augment(s), 500 gold spent", run.m_log.ToString());
				Assert.Contains("\"Leather Collar\"", run.tree());
				Assert.Equal(0, ProfileSystem.m_profileUser.m_gold);
				run.assertNoException();
			}
		});
	}

	// A forge list row sorted by attack and told to show names before it is first shown: once shown,
	// it shows the equipment's name, not its attack.
	[Fact]
	public void AForgeRowToldToShowNamesBeforeItLoadsShowsTheName()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/reinforceBtn", "wait 60", "tap subMenuTopMc/subMenuBtn3", "wait 300");
				// A row as the forge's list makes it: a placeholder clip until the list first shows it.
				EquipSynthesisScrollItem row = new EquipSynthesisScrollItem(new pumpkin.display.MovieClip(),
					(ProfileEquip)ProfileSystem.m_profileUser.m_aEquipItem[0], true, null);
				row.setSortType(EquipConst.PARAM_ATK);
				row.setTitleText(true);
				pumpkin.display.MovieClip list = new pumpkin.display.MovieClip();
				list.name = "testListMc";
				Player.stage.addChild(list);
				// The list attaches its rows each frame: the first time, the row loads its clip.
				row.setParent(list);
				row.setParent(list);
				string tree = run.tree();
				Assert.Contains("[BitmapTextField] \"Leather Collar\"", tree.Substring(tree.IndexOf("testListMc")));
				run.assertNoException();
			}
		});
	}
}
