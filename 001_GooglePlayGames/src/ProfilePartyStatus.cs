/*
 * Holds the carriage move speed, read from the moveSpeed field of a network response table.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// progress情報
/// </summary>
public class ProfilePartyStatus {

    public ProfilePartyStatus(Hashtable netResponsePartyStatus)
    {
		// 聖域馬車の移動速度を読み込みます。
		m_carriageMoveSpeed = AScomp.toInt( netResponsePartyStatus["moveSpeed"] );
    }
	
	public int m_carriageMoveSpeed { get; set; }
}
