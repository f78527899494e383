using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The journey battle: from the area map's camp arrow and the briefing, the battle on the server's
// quest of the route runs by the client's own rules to its result, which the server takes (1011),
// and the win turns to the field scout of the defeated monsters, whose catch joins the player. A journey
// left in battle is resumed at the next login; the story's event boss is fought from its place on the
// map (5500, 5501).
public class BattleTests
{
	// From home: the map, Harbor Town's arrow to Green Plains, the Plains Road's briefing and Depart (1010).
	static void _depart(PlayerRun run)
	{
		run.closeLatePushNotice();
		run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn");
		Assert.True(run.until(() => run.tree().Contains("\"Old Well\""), 900));
		run.commands("wait 120", "tap MoveCampMc/inCityMc/baseMc/buttonMc");
		Assert.True(run.until(() => run.tree().Contains("\"Green Plains Road\""), 600));
		run.commands("wait 60", "tap windowSetMc/YesBtn");
		Assert.True(run.until(() => PlayerRun.find<BattleJourney>() != null, 600));
	}

	// The running journey battle's creatures (BattleBase._creatureManager), or null while there is none.
	static CreatureManager _creatures()
	{
		BattleJourney battle = PlayerRun.find<BattleJourney>();
		return battle != null ? (CreatureManager)typeof(BattleBase).GetField("_creatureManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(battle) : null;
	}

	// On the field scout: the jelly scouted with no food (3410), its outcome told, and on to the map.
	static void _scoutTheJelly(PlayerRun run, string told)
	{
		run.commands("wait 300", "tap selectMonsMc/monsSelectBtn", "wait 200", "tap scoutBtnAnimMc/scoutBtn");
		Assert.True(run.until(() => run.tree().Contains(told), 900));
		run.commands("wait 60", "tap CharaWnd_largeR_Mc");
		Assert.True(run.until(() => PlayerRun.find<AreaMap>() != null, 900));
	}

	[Fact]
	public void AJourneyBattleRunsFromTheMapToItsResult()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				int gold = ProfileSystem.m_profileUser.m_gold;
				_depart(run);

				// Its two waves fall to the party; the result screen shows what the server returned: the
				// jelly and the bat defeated, the cart's level gained (the player's exp passes level 2's mark).
				// Both sides strike, each at the pace of its attack delay, which outlasts the wait of one
				// that closes in again (AIManager2: half of MONSTER_DELAY_MAX_WAIT), so that one side's
				// blows do not keep the other out of reach: the level-1 wild monsters hit the party (levels
				// 5 and 3), less often than it hits them.
				ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
				int[] hits = new int[2];
				int delay = int.MaxValue;
				Dictionary<BattleMonster, int> hp = new Dictionary<BattleMonster, int>();
				Assert.True(run.until(() => {
					CreatureManager manager = _creatures();
					for (int side = 0; manager != null && side < 2; side++) {
						foreach (BattleMonster mons in manager.getAliveMonsters(side)) {
							if (hp.ContainsKey(mons) && mons.m_hp < hp[mons]) hits[side]++;
							hp[mons] = mons.m_hp;
							delay = System.Math.Min(delay, mons.m_status.m_attackDelay);
						}
					}
					return ProfileSystem.m_profileJourneyResult != before;
				}, 9000));
				Assert.True(delay > Config.MONSTER_DELAY_MAX_WAIT / 2);
				Assert.InRange(hits[CreatureManager.ALIVE_PLAYER], 1, hits[CreatureManager.ALIVE_ENEMY] - 1);
				Assert.True(run.until(() => PlayerRun.find<BattleResult>() != null, 900));
				Assert.True(ProfileSystem.m_profileJourneyResult.m_exp > 0);
				Assert.Equal(new[] { 1, 2 }, ProfileSystem.m_profileJourneyResult.m_deadMonster.Cast<BattleMonsterInfo>().Select(m => m.m_speciesId));
				Assert.Equal(1, ProfileSystem.m_profileJourneyResult.m_carriageLevel);
				Assert.True(ProfileSystem.m_profileUser.m_gold > gold);
				Assert.Contains("\"　　　　　" + ZnUtils.str2zenkaku(ProfileSystem.m_profileUser.m_gold.ToString()) + "Ｇ\"", run.tree());

				// The win offers a scout (bScout): the result turns to the field scout, which shows the
				// two wild monsters that the server offers from the kills (3400).
				Assert.True(ProfileSystem.m_profileJourneyResult.m_bScout);
				run.commands("wait 600", "tap result/endBtn");
				Assert.True(run.until(() => run.tree().Contains("\"BlueJellyLv１\"") && run.tree().Contains("\"BatWingLv１\""), 900));
				Assert.Contains("GameServer: scout list, 2 offered", run.m_log.ToString());

				// The jelly, scouted with no meat held: the server's roll catches it (3410), the catch is
				// told and the screen goes back to the map.
				int monsters = ProfileSystem.m_profileUser.m_aMonsterList.Count;
				_scoutTheJelly(run, "BlueJelly joined you!");
				Assert.Contains("GameServer: protocol 3410", run.m_log.ToString());
				Assert.Equal(monsters + 1, ProfileSystem.m_profileUser.m_aMonsterList.Count);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheAICountsThePartyByItsMonstersNotTheirSkills()
	{
		PlayerRun.fresh(() => {
			// The jelly has learned Headbutt beside its Spark: two skills, one monster.
			using (PlayerRun run = PlayerRun.home(p => p.m_aMonster[0].m_aSkillId.Add(3))) {
				_depart(run);
				// The AI's first count of the party (AIManager2) against the party alive then.
				int[] count = { 0, 0 };
				Assert.True(run.until(() => {
					CreatureManager manager = _creatures();
					if (manager != null) count = new[] { manager.m_aiManager.getNumEnemy(false), manager.getAliveMonsters(CreatureManager.ALIVE_PLAYER).Count };
					return count[0] != 0;
				}, 900));
				Assert.Equal(count[1], count[0]);
				run.assertNoException();
			}
		});
	}

	// The result's gained exp (BattleResultCarriageLvup, MonsterLevelupParam) is shown with a plus sign in
	// the digit clip above the highest digit; a gain that fills every digit clip shows its digits.
	[Fact]
	public void AGainThatFillsEveryDigitIsShown()
	{
		pumpkin.display.MovieClip clip = new pumpkin.display.MovieClip();
		for (int i = 0; i < 3; i++) clip.addChild(new pumpkin.display.MovieClip { name = "n" + i });
		MCNumeric exp = new MCNumeric(clip, 0, true, 0, null);
		exp.SetShowZero(MCNumeric.DEF_SHOW_PLUS);
		exp.SetNumeric(999);
		Assert.Equal(999, exp.GetNumeric());
		Assert.All(Enumerable.Range(0, 3), i => Assert.True(clip.getChildByName("n" + i).visible));
	}

	[Fact]
	public void AScoutedMonsterThatGetsAwayLeavesTheScoutForTheMap()
	{
		PlayerRun.fresh(() => {
			// A seventh monster: the server's roll for the jelly then fails (ServerProtocol._scoutDone).
			using (PlayerRun run = PlayerRun.home(p => p.addMonster(2, 1, false, GameServer.now()))) {
				_depart(run);
				Assert.True(run.until(() => PlayerRun.find<BattleResult>() != null, 9000));
				run.commands("wait 600", "tap result/endBtn");
				Assert.True(run.until(() => run.tree().Contains("\"BlueJellyLv１\""), 900));

				// The jelly's smoke plays to its end (EffectSmokeProf), the screen tells that it got away
				// and goes back to the map.
				int monsters = ProfileSystem.m_profileUser.m_aMonsterList.Count;
				_scoutTheJelly(run, "BlueJelly got away.");
				Assert.Contains("GameServer: scout, monster 100000 got away", run.m_log.ToString());
				Assert.Equal(monsters, ProfileSystem.m_profileUser.m_aMonsterList.Count);

				// The next route's journey departs.
				run.commands("wait 300", "tap prio_10/#1/MoveCampMc/inCityMc/baseMc/buttonMc", "wait 200", "tap windowSetMc/YesBtn");
				Assert.True(run.until(() => PlayerRun.find<BattleJourney>() != null, 600));
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void ABattleBackdropLeftWhileItsMapLoadsIsReleased()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				// As a battle makes its backdrop (BattleBase._bgLoad) and releases it when left before the
				// map's description has come in; a frame's control after release does nothing.
				BGManager bg = new BGManager(new PriorityBattle(), new BGInfo());
				bg.loadInfo("map/bgInfo/field01_bg_info.xml");
				bg.release();
				bg.control();
				run.commands("wait 30");
				run.assertNoException();
			}
		});
	}

	// A start on saved files of its own (the client's and the server stand-in's), as the returning player's.
	static readonly string SAVES = Path.Combine(Path.GetTempPath(), "battle-resume-test");

	// The second start on the saves: the login asks to go back (LoginProcess, ResumeChecker), and Yes.
	static void _goBack(PlayerRun run, string question)
	{
		run.commands("wait 150", "tap playBtn");
		Assert.True(run.until(() => run.tree().Contains(question), 600));
		run.commands("wait 60", "tap btn1");
	}

	[Fact]
	public void AScoutLeftAfterAWonJourneyResumesAtTheNextLogin()
	{
		if (Directory.Exists(SAVES)) Directory.Delete(SAVES, true);
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				_depart(run.toHome());
				ProfileJourneyResult before = ProfileSystem.m_profileJourneyResult;
				Assert.True(run.until(() => ProfileSystem.m_profileJourneyResult != before, 9000));
				Assert.True(run.until(() => PlayerRun.find<BattleResult>() != null, 900));
				Assert.True(ProfileSystem.m_profileJourneyResult.m_bScout);
				run.assertNoException();
			}
		});
		// The game stopped on the result: the login asks to go back (resume type 3), and the scout resumes.
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				_goBack(run, "Your quest has ended. Go back to it?");
				Assert.True(run.until(() => PlayerRun.find<ScoutResumeProcess>() != null, 600));
				Assert.True(run.until(() => run.tree().Contains("\"BlueJellyLv１\"") && run.tree().Contains("\"BatWingLv１\""), 900));
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void AJourneyLeftInBattleResumesAtTheNextLogin()
	{
		if (Directory.Exists(SAVES)) Directory.Delete(SAVES, true);
		PlayerRun.fresh(() => {
			// A new player departs; the game stops with the party on the field (the quest's answer taken).
			using (PlayerRun run = new PlayerRun(SAVES)) {
				_depart(run.toHome());
				Assert.True(run.until(() => PlayerRun.find<MCBattleMonster>() != null, 900));
				run.assertNoException();
			}
		});
		// The game stopped in the battle: the login asks to go back (resume type 1), and Yes returns to
		// the journey's battle (1010 again), its stamina not spent twice.
		PlayerRun.fresh(() => {
			using (PlayerRun run = new PlayerRun(SAVES)) {
				_goBack(run, "A battle is under way. Go back to it?");
				Assert.True(run.until(() => run.m_log.ToString().Contains("GameServer: journey resumed on Plains Road to camp 2 from wave 0, stamina 29"), 600));
				Assert.NotNull(PlayerRun.find<BattleJourney>());
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void TheEventBossIsFoughtFromItsPlaceOnTheMap()
	{
		PlayerRun.fresh(() => {
			// The caravan stands at Old Well, the Well Path's boss beaten: the map's script calls up the event boss.
			using (PlayerRun run = PlayerRun.home(p => { p.m_baseId = 3; p.m_aBeatenBoss.Add(1); })) {
				run.closeLatePushNotice();
				run.commands("tap GrandMenuHomeMc/grandMenuTopMc/paradeBtn", "wait 60", "tap subMenuTopMc/paradeStoryBtn");
				Assert.True(run.until(() => run.tree().Contains("A Stone Guard rises to bar the way!"), 900));
				run.commands("tap MessageWndMc", "wait 100", "tap YesNoWindow1Mc/selectWindowMc/btnNullMc/btn1", "wait 100", "tap MessageWndMc");
				Assert.True(run.until(() => run.m_log.ToString().Contains("GameServer: event boss battle at Old Well, stamina 28"), 900));
				Assert.NotNull(PlayerRun.find<EventBossBattle>());
				Assert.True(run.until(() => run.m_log.ToString().Contains("GameServer: event boss battle end, won, exp +30"), 9000));
				Assert.True(run.until(() => PlayerRun.find<EventBossResult>() != null, 900));
				run.assertNoException();
			}
		});
	}
}
