using UnityEngine;
using System.Collections;

//! パレードイベントのランク情報
public class ParadeEventParadeGradeInfo
{
	/// <summary>
	/// ランク.
	/// </summary>
	public int m_rank { get; private set; }

	/// <summary>
	/// ランク表示するか.
	/// </summary>
	public bool m_bRankVisible { get; private set; }	

	/// <summary>
	/// スコア.
	/// </summary>
	public BigNum m_score { get; private set; }

	/// <summary>
	/// スコアの名前.
	/// </summary>
	public string m_scoreName { get; private set; }		
	
	/// <summary>
	/// レベル.
	/// </summary>
	public int m_enemyLv { get; private set; }		

	/// <summary>
	/// 各変数に値をセット
	/// </summary>
	public void setData (Hashtable obj)
	{
		m_rank = AScomp.toInt(obj["rank"]);
		m_bRankVisible = AScomp.toBoolean(obj["bRankVisible"]);

		// The score stays null when the data has no score table.
		Hashtable score = obj["score"] as Hashtable;
		if (score != null) {
			BigNum bigNum = new BigNum();
			bigNum.SetObject(score);
			m_score = bigNum;
		}

		// Missing keys go through AScomp conversion, so default values come from those helpers.
		m_scoreName = AScomp.toString(obj["scoreName"]);
		m_enemyLv = AScomp.toInt(obj["enemyLv"]);
	}
	

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public ParadeEventParadeGradeInfo(Hashtable dataHash = null) 
	{
		// Without data every value stays at its default until setData is called.
		if (dataHash != null) {
			setData(dataHash);
		}
	}
}
