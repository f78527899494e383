/*
 * Holds plain data for a briefing. It covers a boss (level, name, map id), a delivery-hunt target
 * with its drop item, and a hunt target with its count and maximum. BriefingInfo groups these with
 * the route title, parade rule, level, wave count, needed points and average level. The three
 * classes expose only getters, so their values are fixed at construction.
 */
using UnityEngine;

public class BriefingBossData
{
	// プロパティ.
	public int m_enemyLv { get; private set; }				//!< 敵のレベル.
	public string m_bossName { get; private set; }			//!< ボスの名前.
	public int m_MapBossId { get; private set; }			//!< ボス.

	public BriefingBossData(int enemyLv, string bossName, int id)
	{
		m_enemyLv = enemyLv;
		m_bossName = bossName;
		m_MapBossId = id;
	}
}

public class BriefingDeliveryHuntData
{
	protected int _huntMonsId;		//!< 討伐対象のモンスターのID.
	protected ItemSpec _dropItem;	//!< 討伐対象のモンスターからドロップするアイテム.
	
	public int m_huntMonsId { get{ return _huntMonsId; } }
	public ItemSpec m_dropItem { get{ return _dropItem; } }

	public BriefingDeliveryHuntData(int huntMonsId, ItemSpec dropItem)
	{
		_huntMonsId = huntMonsId;
		// Stores whatever dropItem.clone() returns rather than the passed reference; a null
		// dropItem throws a NullReferenceException here.
		_dropItem   = dropItem.clone();
	}
}

public class BriefingHuntData
{
	// メンバ変数.
	public int m_monsId { get; private set; }				//!< juby enemy monsId.
	public int m_huntCount { get; private set; }			//!< 討伐数.
	public int m_huntMax { get; private set; }				//!< juby trup max.
	
	public BriefingHuntData(int monsId, int huntCount, int huntMax)
	{
		m_monsId = monsId;
		m_huntCount = huntCount;
		m_huntMax = huntMax;
	}
}

/// <summary>
/// As a struct, assigning a BriefingInfo copies its fields, but the data class instances inside it
/// are still shared by reference.
/// </summary>
public struct BriefingInfo
{
	// プロパティ.
	public BriefingBossData m_bossData { get; set; }		//!< ボスデータ情報.
	public BriefingHuntData m_huntData { get; set; }		//!< トラップ or じゅびじゅびデータ情報.
	public BriefingDeliveryHuntData m_deliveryHuntData { get; set; }		//!< 宅配討伐データ情報.
	public string m_routeTitle;								//!< 着せ替えONの時に出すルート名
	public IParadeRule m_paradeRule { get; set; }			//!< パレードルール情報.
	public int m_level;
	public int m_waveNum;
	public int m_needPoint;									//!< 必要なポイント.
	public int m_averageLv;	//!< 平均レベル
}
