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
}
