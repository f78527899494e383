using System.Collections.Generic;
using Xunit;

// The reference book: the found and total counts come from the server's list of met species and
// from the species that MonsterParameter shows in the book.
public class ReferenceBookTests
{
	[Fact]
	public void NewPlayerSeesTheSpeciesOfItsMonstersFoundAmongAllInTheBook()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn", "wait 60", "tap subMenuTopMc/subMenuBtn3");
				Assert.True(run.until(() => PlayerRun.find<ListView2>() != null));
				run.commands("wait 60");

				// A new player has met only the species of the monsters it starts with.
				HashSet<int> found = new HashSet<int>();
				foreach (ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList) found.Add(mons.m_speciesId);
				int total = 0;
				foreach (object id in ProfileMonsterSpeciesManager.getInstance().getAllSpeciesIdAry(true)) {
					if (ProfileMonsterSpeciesManager.getInstance().getSpeciesData((int)id).isShowReferenceBook()) total++;
				}
				string tree = run.tree();
				Assert.Contains("Ｆｏｕｎｄ：", tree);
				Assert.Contains(ZnUtils.str2zenkaku(found.Count + " kinds"), tree);
				Assert.Contains(ZnUtils.str2zenkaku(total + " kinds"), tree);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void SortAndFilterChangeTheOrderAndATapOpensTheDetail()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn", "wait 60", "tap subMenuTopMc/subMenuBtn3");
				Assert.True(run.until(() => PlayerRun.find<ListView2>() != null));
				run.commands("wait 60");
				string tree = run.tree();
				Assert.True(tree.IndexOf("\"BlueJelly\"") < tree.IndexOf("\"BatWing\""), tree);

				// By name: BatWing comes first.
				run.commands("tap referenceListMc/sortBtnMc/sortBtn", "wait 60", "tap SingleWin2BtnMc/WindowMc/Btn2", "wait 90");
				tree = run.tree();
				Assert.Contains("\"Ｂｙ　ｎａｍｅ\"", tree);
				Assert.True(tree.IndexOf("\"BatWing\"") < tree.IndexOf("\"BlueJelly\""), tree);

				// The beast family: only the rabbit is left.
				run.commands("tap referenceListMc/filterBtnMc/sortBtn", "wait 60", "tap MmultiWin3BtnMc/WindowMc/Btn2", "wait 60",
					"tap MmultiSubWin8BtnMc/WindowMc/Btn4", "wait 90");
				tree = run.tree();
				Assert.Contains("\"HornRabbit\"", tree);
				Assert.DoesNotContain("\"BatWing\"", tree);

				// A tap on the row opens its first species: its family, skill, traits and resistances.
				run.commands("tap ReferenceListItem");
				Assert.True(run.until(() => run.tree().Contains("\"Ice breath\""), 200), run.tree());
				tree = run.tree();
				Assert.Contains("\"Ｂｅａｓｔ　ｆａｍｉｌｙ\"", tree);
				Assert.Contains("\"Ｌｖ　１　　Ｈｅａｄｂｕｔｔ\"", tree);
				Assert.Contains("\"Ｑｕｉｃｋ　Ｓｔｅｐ\"", tree);
				Assert.Contains("\"Fire\"", tree);
				run.assertNoException();
			}
		});
	}
}
