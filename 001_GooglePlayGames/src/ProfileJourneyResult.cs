/*
 * End-of-quest result that setProfile parses from a server hash into public fields: experience,
 * stamina, cart values, rank, scout flag, levelled-up monsters, items, treasure, equipment, dead
 * monsters and an optional event score. addItemInventory then pushes the gained items and
 * equipment into the user profile. reset clears part of this state along with the user's
 * parade-success flag. The nested EventParadeScore sorts score lines and splits them into base,
 * total and bonus entries.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class ProfileJourneyResult : ProfileBase
{
	//-----------------------------------------------------------------
	// プロフィール
	//-----------------------------------------------------------------
	// 獲得経験値
	public int m_exp = 0;

	// 体力
	public int m_stamina;

	// レベルアップしたモンス
	public ArrayList m_aLevelUpMonster;

	// 獲得アイテム
	public ArrayList m_aGetItem;

	// 宝箱
	public ArrayList m_aTreasure;
	// 宝箱エフェクト
	public ArrayList m_aTreasureEffect;

	// 装備アイテム
	public ArrayList m_aGetEquip;


    // カーゴ
    public ArrayList m_aCarriageExp; // next lebel exp
    public int m_carriageLevel; // carriage level
    public int m_carriageCost; // carriage cost (on end quest)
    public int m_carriageEntryMax; // carriage entry max
    public int m_carriageLimitMove; // moves to happen carriage effect


	// 殉職モンスター
	public ArrayList m_deadMonster;

	public int m_rank = -1;
	public bool m_bScout = false;

	public EventParadeScore m_eventParadeScore { get; set; }

	public ProfileJourneyResult()
	{
		
	}
	
	
	public override void setProfile( Hashtable objectData )
	{
		m_exp = AScomp.toInt( objectData["exp"] );
        if ( objectData["stamina"] != null ) {
            m_stamina = AScomp.toInt(objectData["stamina"]);
        } else {
            m_stamina = ProfileSystem.m_profileUser.m_move; // なければ変更されてない
        }

        // カーゴデータ変更
		Hashtable cartHash = objectData["cart"] as Hashtable;
		// The cart hash must be present, since all five carriage values are read from it.
		m_aCarriageExp = cartHash["aExpNext"] as ArrayList;
		m_carriageLevel = AScomp.toInt( cartHash["level"] );
		m_carriageCost = AScomp.toInt( cartHash["cost"] );
		m_carriageEntryMax = AScomp.toInt( cartHash["entryMax"] );
		m_carriageLimitMove = AScomp.toInt( cartHash["move"] );

		m_rank = AScomp.toInt( objectData["rank"] );
		// Convert.ToBoolean gives false when bScout is missing.
		m_bScout = Convert.ToBoolean( objectData["bScout"] );

		// レベルアップモンスター取得
		m_aLevelUpMonster = new ArrayList();
		ArrayList aLevelupMonster = objectData["aLevelUpMonster"] as ArrayList;
		foreach ( Hashtable levelupMonster in aLevelupMonster ) {
			var profileLevelup = new ProfileMonsterLevelup();
			profileLevelup.setNetData( levelupMonster );
			m_aLevelUpMonster.Add( profileLevelup );
		}
		
		// 獲得アイテム取得
		m_aGetItem = new ArrayList();
		ArrayList aGetItem = objectData["aGetItem"] as ArrayList;
		foreach ( Hashtable data in aGetItem ) {
			// The -1 category and id are placeholders that setProfile overwrites from the entry.
			var profileItem = new ProfileItem( -1, -1 );
			profileItem.setProfile( data );
			m_aGetItem.Add( profileItem );
		}
		
		// 宝箱取得
		m_aTreasure = new ArrayList();
		ArrayList aTreasure = objectData["aTreasure"] as ArrayList;
		foreach ( Hashtable data in aTreasure ) {
			var profileItem = new ProfileItem( -1, -1 );
			profileItem.setProfile( data );
			m_aTreasure.Add( profileItem );
		}
		
		// 宝箱エフェクト取得
		m_aTreasureEffect = new ArrayList();
		ArrayList aTreasureEffect = objectData["aTreasureEffect"] as ArrayList;
		// Entries must be boxed ints, since the foreach casts each one.
		foreach ( int data in aTreasureEffect ) {
			m_aTreasureEffect.Add( data );
		}
		
		// 装備アイテム取得
		m_aGetEquip = objectData["aGetEquip"] as ArrayList;

		
		// 殉職モンスター取得
		m_deadMonster = new ArrayList();
		foreach ( Hashtable deadMons in objectData["aDeadMonster"] as ArrayList ) {
			var mons = new BattleMonsterInfo();
			// Only the unique id and species id are filled in on each BattleMonsterInfo.
			mons.m_uniqueId = AScomp.toInt( deadMons["uniqueId"] );
			mons.m_speciesId = AScomp.toInt( deadMons["speciesId"] );
			m_deadMonster.Add( mons );
		}
        // Without a score entry the property keeps whatever value it already had, which is null on
        // a new instance.
        if ( objectData["score"] != null ) {
            m_eventParadeScore = new EventParadeScore(objectData["score"] as Hashtable);
        }
	}
	
	public void addItemInventory()
	{
		ProfileUser profUser = ProfileSystem.m_profileUser;

		ProfileItemInventory profInvenItem = null;
		// アイテム
		foreach ( ProfileItem profItem in m_aGetItem ) {
			// Each gained entry becomes one inventory item with count 1 and expiry -1. The same
			// item listed twice is added twice.
			profInvenItem = new ProfileItemInventory( profItem.m_category, profItem.m_id, 1, -1, 0 );
			profUser.addItem( profInvenItem );
		}
		// 宝箱
		foreach ( ProfileItem prritem in m_aTreasure ) {
            // 星だけ、ここで扱わない
            if (prritem.m_category != (int)EvolutionChartData.Item.Category.Seed) {
                profInvenItem = new ProfileItemInventory(prritem.m_category, prritem.m_id, 1, -1, 0);
                profUser.addItem(profInvenItem);
            }
		}
		// 装備
		foreach ( Hashtable itemEquip in m_aGetEquip ) {
			profUser.addEquipProfile( itemEquip, true );
		}
	}

    // 保持してるデータを削除する クエストクリアから帰ってきた時に使用
    public override void reset()
    {
        // Experience, rank, the scout flag and the item and monster lists are cleared. Stamina,
        // the carriage values, m_aGetEquip and m_eventParadeScore keep their values.
        m_bScout = false;
        m_exp = 0;
        m_rank = -1;
        m_deadMonster = new ArrayList();
        m_aLevelUpMonster = new ArrayList();
        m_aGetItem = new ArrayList();
        m_aTreasure = new ArrayList();
        m_aTreasureEffect = new ArrayList();

        ProfileSystem.m_profileUser.m_bParadeSuccess = false;
    }

    /// <summary>
    /// Score breakdown: each detail line becomes a ScoreInfo, and the lines are sorted ascending by
    /// sort. The first two are read as the base and total scores, and the rest are bonuses.
    /// </summary>
    public sealed class EventParadeScore {
        public struct ScoreInfo {
            public string title;
            public string sign;
            public float socre;
            public int sort;
            public bool bDispScoreNashi;
            public bool bNumber;
        }
        List<ScoreInfo> _scoreList = new List<ScoreInfo>();
        public bool m_bNewRecord { get; private set; }

        public EventParadeScore(Hashtable score) {
            // bNewRecord must be a boxed bool, since it is cast directly.
            m_bNewRecord = (bool)score["bNewRecord"];
            // One struct is reused, but ScoreInfo is a value type, so each Add stores a copy of
            // the current fields.
            ScoreInfo scoreInfo = new ScoreInfo();
            foreach ( Hashtable scoreDetail in score["aScoreDetail"] as ArrayList ) {
                scoreInfo.title = (string)scoreDetail["name"];
                scoreInfo.sign = (string)scoreDetail["operator"];
                scoreInfo.socre = AScomp.toFloat(scoreDetail["score"]);
                scoreInfo.sort = (int)scoreDetail["sort"];
                /**
                    記号判定
                    +:0:数値が入る
                    -:0:数値が入る
                    /:1:計算結果が*
                    *:1:〃
                */
                scoreInfo.bNumber = false;
                // The comparison ignores case, so an upper-case X also counts as multiplicative.
                if (string.Compare(scoreInfo.sign, "/", true) == 0 || string.Compare(scoreInfo.sign, "*", true) == 0 ||
                    string.Compare(scoreInfo.sign, "x", true) == 0 || string.Compare(scoreInfo.sign, "×", true) == 0 || string.Compare(scoreInfo.sign, "÷", true) == 0) {
                        scoreInfo.bNumber = true;
                }
                scoreInfo.bDispScoreNashi = false;
                // Marks a neutral score: 1.0 for multiplicative signs, 0.0 for the others.
                // Example: sign x with 1.0, or sign + with 0.0, sets the flag, while sign x with
                // 1.5 does not.
                if ((scoreInfo.bNumber && scoreInfo.socre == 1.0f) || (!scoreInfo.bNumber && scoreInfo.socre == 0.0f)) {
                    scoreInfo.bDispScoreNashi = true;
                }
                _scoreList.Add(scoreInfo);
            }
            // a.sort - b.sort orders the lines by ascending sort, so 2 comes before 5.
            _scoreList.Sort( (a,b)=> { return a.sort-b.sort; } );
        }

        public ScoreInfo m_baseScore {
            // Requires at least one score line; the one with the lowest sort value is the base.
            get { return _scoreList[0]; }
        }
        public ScoreInfo m_totalScore {
            // Requires at least two score lines; the second-lowest sort value is read as the
            // total.
            get { return _scoreList[1]; }
        }
        public List<ScoreInfo> m_bonusScoreList {
            get {
                // Copies the list and drops the first two entries, so five lines leave three
                // bonuses.
                List<ScoreInfo> reItems = new List<ScoreInfo>(_scoreList.ToArray());
                reItems.RemoveAt(0);
                reItems.RemoveAt(0);
                return reItems;
            }
        }
    }
}
