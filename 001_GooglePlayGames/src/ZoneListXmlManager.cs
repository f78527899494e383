/*
 * Loads the zone list XML once and answers queries over its records. The finish callback wraps
 * every top-level element in a ZoneRecord, and isInitialized stays false until then.
 * createWorldTree nests zone ids by world and area index. createZoneByMonsterId lists the zone
 * records whose monster ids include a given monster.
 */
using System;
using System.Collections;

/** マップのゾーンXMLマネージャー(ゾーン一覧) */
public class ZoneListXmlManager
{
    /// <summary>
    /// Stays null until the XML load callback has run.
    /// </summary>
    ArrayList _aRecord;

    //==============================================================
    //  登録関連
    //==============================================================
    //  コンストラクタ
    public ZoneListXmlManager()
    {
        //  XML
        XmlLoader xmlLoader = new XmlLoader();
        xmlLoader.load("map" + "/" + "zone_list.xml", this._cdXmlLoadFinished);
    }

    /** 初期化が終わっているかの確認 */
    public bool isInitialized()
    {
        if (_aRecord == null) return false;

        return true;
    }

    //==============================================================
    //  XMLの情報を取得
    //==============================================================
    /** ワールドツリーを作る */
    public ArrayList createWorldTree()
    {
        ArrayList aTree = new ArrayList();

        //  ツリー化
        foreach (ZoneRecord record in _aRecord)
        {
            // Ids are used directly as list indices, with nulls as padding: a record with world 2,
            // area 1 and zone 5 puts 5 into aTree[2][1], and aTree[0], aTree[1] and aTree[2][0]
            // stay null unless other records fill them.
            int worldId = record.m_worldId;
            int areaId = record.m_areaId;
            int zoneId = record.m_zoneId;
            while (aTree.Count <= worldId) aTree.Add(null);
            if (aTree[worldId] == null) aTree[worldId] = new ArrayList();
            while ((aTree[worldId] as ArrayList).Count <= areaId) (aTree[worldId] as ArrayList).Add(null);
            if ((aTree[worldId] as ArrayList)[areaId] == null) (aTree[worldId] as ArrayList)[areaId] = new ArrayList();

            ((aTree[worldId] as ArrayList)[areaId] as ArrayList).Add(zoneId);
        }

        return aTree;
    }

    //==========================================
    //  エリア一覧検索
    //==========================================
    /** モンスターの出現するエリア情報を取り出す */
    public ArrayList createZoneByMonsterId(int monsterId)
    {
        ArrayList aRecord = new ArrayList();
        foreach (ZoneRecord info in _aRecord)
        {
            ArrayList aMonster = info.m_aMonsId;
            // A zone is added once per matching id, so a monster listed twice in one zone adds
            // that zone twice.
            foreach(int id in aMonster)
            {
                //  不一致
                if (id != monsterId) continue;

                //  モンスターが存在しているエリア                
                aRecord.Add(info);
            }
        }
        return aRecord;
    }
    
    //==============================================================
    //  XMLレコード解析イベント
    //==============================================================
    /// ゾーンIDとワールドIDとエリアIDの対応付けを行う場所
    private void _cdXmlLoadFinished(XmlLoader loader)
    {
        _aRecord = new ArrayList();

        //  XMLレコード解析
        XMLNode xml = loader.m_xml;
        // Every child element of the root becomes a record, whatever its tag.
        XMLNodeList nodes = xml.elements();
        foreach (XMLNode node in nodes)
        {
            _aRecord.Add(new ZoneRecord(node));
        }

        loader.release();
    }
}
