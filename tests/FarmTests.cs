using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The farm: the farewell of a monster (5905) pays its price and lowers the farm's count; the sort
// window orders the list.
public class FarmTests
{
	// From home: the monsters menu, then the farm.
	static void _open(PlayerRun run)
	{
		run.commands("tap GrandMenuHomeMc/grandMenuTopMc/monstersBtn");
		run.until(() => run.tree().Contains("\"Monster Book\""), 300);
		run.commands("wait 60", "tap subMenuTopMc/subMenuBtn2", "wait 200");
	}

	[Fact]
	public void AFarewellLowersTheCount()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				_open(run);
				Assert.Contains("\"　　６/　２１\"", run.tree());
				int gold = ProfileSystem.m_profileUser.m_gold;

				// Farewell mode; a party member cannot be chosen, the farm's own monster can.
				run.commands("tap farmMenuBtn5/farmMenuBtn", "wait 60", "tap CharaWnd_largeR_Mc", "wait 60",
					"tap ListPartsFarm/monster3Mc", "wait 30", "tap ListPartsFarm/monster6Mc", "wait 30",
					"tap farewellBtnMc", "wait 60");
				Assert.Contains("\"「Send １ monster(s) away for １０ gold?\"", run.tree());
				run.commands("tap YesNoWindow2Mc/selectWindowMc/btnNullMc/btn1");
				Assert.True(run.until(() => run.tree().Contains("ResultComeBackMc"), 120), run.tree());

				string tree = run.tree();
				Assert.Contains("\"　　５/　２１\"", tree);
				Assert.DoesNotContain("\"HornRabbit\"", tree);
				Assert.Equal(5, ProfileSystem.m_profileUser.m_aMonsterList.Count);
				Assert.Equal(gold + 10, ProfileSystem.m_profileUser.m_gold);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheSortWindowOrdersTheListByLevel()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				_open(run);
				run.commands("tap monsterListMc/sortAndNarrowMc/sortBtn", "wait 100");
				Assert.Contains("\"Date caught\"", run.tree());
				run.commands("tap MmultiWin5BtnMc/WindowMc/Btn3", "wait 60", "tap MmultiOrderWinMc/WindowMc/Btn1", "wait 100");
				string tree = run.tree();
				Assert.Contains("\"Level (high)\"", tree);
				Assert.Equal(new[] { "１０", "１０", "５", "４", "３", "１" },
					Regex.Matches(tree, "\"Lv：([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void ALongPressOpensAMonsterStatusWindow()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				run.closeLatePushNotice();
				_open(run);

				// A short touch opens no status window; a held one fills the meter and opens it.
				run.commands("hold ListPartsFarm/monster6Mc 5", "wait 60");
				Assert.DoesNotContain("statusWindowMc", run.tree());
				run.commands("hold ListPartsFarm/monster6Mc 60");
				Assert.True(run.until(() => run.tree().Contains("\"Ｓｐｅｃｉｅｓ：HornRabbit\""), 120), run.tree());
				string tree = run.tree();
				Assert.Contains("\"Monster status\"", tree);
				Assert.Contains("\"Ｆａｍｉｌｙ：Beast\"", tree);
				Assert.Contains("\"Ａｔｔａｃｋ：\"", tree);

				// Closed, the farm's list is back.
				run.commands("wait 60", "tap statusWindowMc/titleBarMc/backBtn", "wait 90");
				tree = run.tree();
				Assert.DoesNotContain("statusWindowMc", tree);
				Assert.Contains("\"　　６/　２１\"", tree);
				run.assertNoException();
			}
		});
	}
}
