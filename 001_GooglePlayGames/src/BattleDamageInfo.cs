/*
 * Collects the damage records dealt to one monster and packs them into a Hashtable for sending
 * over the network. The constructor seeds the list with one record, and the monster id is taken
 * from that first record.
 */
using System.Collections;

public class BattleDamageInfo
{
	ArrayList _aDamageInfo;
    public BattleDamageInfo(DamageInfo damageInfo)
	{
		_aDamageInfo = new ArrayList( new DamageInfo[]{ damageInfo });
	}

    //ダメージ情報を保存
    public int addDamage(DamageInfo damageInfo)
    {
        _aDamageInfo.Add(damageInfo);
        // Returns this record's value cast to int, not a running total of all records.
        return getDamagePoint(damageInfo);
    }

    //与えたダメージを計算
    public int getDamagePoint(DamageInfo damageInfo)
    {
        int point = (int)damageInfo.m_value;
        return point;
    }

    //ネット送信用データを作る
    public object createNetData()
    {
        ArrayList aDamageDetail = new ArrayList();
        // Each record becomes its own hash entry, in the order it was added.
        foreach (DamageInfo damageInfo in m_aDamageDetail)
        {
            aDamageDetail.Add(damageInfo.getDamageInfoHashData());
        }
        Hashtable retData = new Hashtable();
        retData["monsId"] = m_monsId;
        retData["aDamageDetail"] = aDamageDetail;

        return retData;
    }


    public int m_monsId
    {
        get
        { 
            // The defending monster id comes from the first record only, which the constructor
            // always sets.
            return (_aDamageInfo[0] as DamageInfo).m_defenceMonsterId;
        }
    }

    public ArrayList m_aDamageDetail
    {
        get{ return _aDamageInfo; }
    }
}
