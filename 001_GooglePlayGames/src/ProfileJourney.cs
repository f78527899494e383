/*
 * Quest-time journey data that setQuestProfile builds from the server's quest hash: encounter
 * areas ordered by encounter position, an optional treasure box, per-monster level-up records, the
 * heal flag and the effect background. The constructor leaves the lists null, so setQuestProfile
 * must run before the list getters, addAreaProfile, findLevelup or getEncountAllProfMonsAry are
 * used. The list getters hand out shallow ArrayList clones, so adding or removing entries in them
 * does not touch the stored lists.
 */
using System.Collections.Generic;
using System.Collections;

public class ProfileJourney
{
	protected ArrayList _aArea;
	public ArrayList m_aArea {
		get { return _aArea.Clone() as ArrayList; }
	}

	protected ProfileTreasureBox _treasureBox;
	public ProfileTreasureBox m_treasureBox {
		get { return _treasureBox; }
	}

	protected ArrayList _aLevelup;
	public ArrayList m_aLevelup {
		get { return _aLevelup.Clone() as ArrayList; }
	}

	protected bool _bUseHeal;
	public bool m_bUseHeal {
		get { return _bUseHeal; }
	}

	// エフェクト背景
	protected int _effectBG;
	public int m_effectBG {
		get { return _effectBG; }
	}
	

	public ProfileJourney()
	{
		_aArea = null;
		_treasureBox = null;
		_aLevelup = null;
		_bUseHeal = false;
	}
	

	public void setQuestProfile( Hashtable questData )
	{
		_aArea = new ArrayList();
		var queData = questData["quest"] as Hashtable;
		// エンカウントエリアの作成
		var aAreaData = queData["aArea"] as ArrayList;
		foreach ( Hashtable areaData in aAreaData ) {
			var profileJourneyArea = new ProfileJourneyArea();
			profileJourneyArea.setProfile( areaData );
			_aArea.Add( profileJourneyArea );
		}
		// Areas are ordered by m_encountPos through AScomp.sort, using the given greater-than
		// comparison of the two positions.
		AScomp.sort( _aArea, ( a, b ) => { 
			int ap = (a as ProfileJourneyArea).m_encountPos;
			int bp = (b as ProfileJourneyArea).m_encountPos;
			return ap > bp;
		} );

		// 宝箱の作成
		if ( queData["treasure"] != null ) {
			_treasureBox = new ProfileTreasureBox();
			_treasureBox.setProfile( queData["treasure"] as Hashtable );
		}

		_effectBG = AScomp.toInt( questData["effectBG"] );

		// レベルアップパラメータ作成
		_aLevelup = new ArrayList();
		// Each level-up record looks up its monster in ProfileSystem.m_profileUser while it is
		// being built.
		foreach ( Hashtable levelupData in questData["aLevelup"] as ArrayList ) {
			var profileLevelup = new ProfileJourneyLevelup();
			profileLevelup.setProfileObject( levelupData );
			_aLevelup.Add( profileLevelup );
		}

		_bUseHeal = AScomp.toBoolean( queData["bUseHeal"] );

		// モンス図鑑を作成
		if ( questData["aMonsterList"] != null ) {
			ProfileSystem.m_profileUser.setMonsterProfileAll( questData["aMonsterList"] as ArrayList );
		}
	}
	
	public int addAreaProfile( Hashtable area )
	{
		var profileArea = new ProfileJourneyArea();
		profileArea.setProfile( area );

		_aArea.Add( profileArea );
		// The new area is appended after the sorted ones without re-sorting. The result is its
		// index, for example 3 when three areas already exist.
		return _aArea.Count - 1;
	}
	
	public ProfileJourneyLevelup findLevelup( int monsUniqId )
	{
		// Linear search that returns the first record whose m_monsUniqId matches, or null when
		// none does.
		foreach ( ProfileJourneyLevelup levelup in _aLevelup ) {
			if ( levelup.m_monsUniqId == monsUniqId ) {
				return levelup;
			}
		}
		return null;
	}

	/// <summary>
	/// すべてのモンスデータを取得する（図鑑用）
	/// </summary>
	public ArrayList getEncountAllProfMonsAry()
	{
		var allProfMonsAry = new ArrayList();
		// 画面表示用モンスター情報を取得する
		foreach ( ProfileJourneyArea profArea in _aArea ) {
			foreach ( ProfileJourneyGroup profJorGrou in profArea.m_aGroup ) {
				allProfMonsAry.AddRange( profJorGrou.m_aMonster );
				allProfMonsAry.AddRange( profJorGrou.m_aSplitMons );
				allProfMonsAry.AddRange( profJorGrou.m_aCallMons );
			}
		}
		return allProfMonsAry;
	}
}
