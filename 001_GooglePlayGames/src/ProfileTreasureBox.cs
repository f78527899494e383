/*
 * Caches a treasure count and the opened monsters from a server hash; setProfile replaces the
 * monster list with fresh ProfileMonster objects, and the getter hands out a shallow clone.
 */
using UnityEngine;
using System.Collections;


/*--------------------------------------------------------------------------*/
/**
 *  宝箱 プロフィールクラス
 *
 *	対戦相手への通知
 */
public class ProfileTreasureBox : ProfileBase
{
	protected int			_numTreasure;
	protected ArrayList		_aProfMons;

	public ProfileTreasureBox() : base()
	{
		_numTreasure	= 0;
		_aProfMons		= new	ArrayList();
	}

	//	宝箱情報
	public int		m_numTreasure	{ get{ return _numTreasure; } }
	//	開封モンスター
	public ArrayList	m_aProfMons	{ get{ return	_aProfMons.Clone() as ArrayList; } }
	
	//	基本情報
	public override void setProfile( Hashtable treasureObj )
	{
		_numTreasure = AScomp.toInt(treasureObj["numTreasure"]);
		_aProfMons = new ArrayList();
		// The old list is replaced, not merged; a missing "aMonster" entry would fail the loop.
		foreach(Hashtable monsObj in treasureObj["aMonster"] as ArrayList)
		{
			ProfileMonster profMons = new ProfileMonster();
			profMons.setProfile(monsObj);
			_aProfMons.Add(profMons);
		}
	}
}
