/*
 * Loads two XML lists asynchronously and answers zone and area name lookups from them. The
 * constructor starts both loads, and each finish callback builds its record list and releases its
 * loader. isInitialized is true only once both lists exist, so lookups must wait for it. Zone
 * names are found through a record's BelongZone list and area names by world and area id.
 * makeReferenceAreaListByWorldArea gathers every world and area pair that shares the name of a
 * given area.
 */
using System.Collections;

/** 図鑑関係のXMLマネージャー */
public class ReferenceBookXmlManager
{
    /// <summary>
    /// Both lists stay null until their load callbacks have run, which isInitialized tests.
    /// </summary>
    ArrayList _aZoneRecord;             //  看板レコード
    ArrayList _aAreaRecord;             //  エリアレコード

    //==============================================================
    //  登録関連
    //==============================================================
    //  コンストラクタ
    public ReferenceBookXmlManager()
    {
        //  XML
        XmlLoader xmlLoader = new XmlLoader();
        // Each load completes later through its callback, and the two loads may finish in either
        // order.
        xmlLoader.load("parameter" + "/" + "ReferenceBookZoneList.xml", this._cbZoneXmlLoadFinished);

        XmlLoader xmlLoaderArea = new XmlLoader();
        xmlLoaderArea.load("parameter" + "/" + "ReferenceBookAreaList.xml", this._cbAreaXmlLoadFinished);
    }

    /** 初期化が終わっているかの確認 */
    public bool isInitialized()
    {
        if (_aZoneRecord == null) return false;
        if (_aAreaRecord == null) return false;

        return true;
    }

    //==============================================================
    //  XMLの情報を取得
    //==============================================================
    /** 看板情報のXMLから名称を取得(看板がいくつか存在する場所がある為) */
    public string findReferenceZoneName(int worldId, int areaId, int zoneId)
    {
        string name = string.Empty;

        // The first record whose BelongZone list holds the world, area and zone triple supplies
        // the name. With no match the result is an empty string.
        foreach (ReferenceBookZoneListXmlRecord record in _aZoneRecord)
        {
            if (!record.isBelong(worldId, areaId, zoneId)) continue;

            name = record.m_name;
            break;
        }

        return name;
    }

    /** 看板情報のXMLから名称を取得(看板がいくつか存在する場所がある為) */
    public string findReferenceAreaName(int worldId, int areaId)
    {
        string name = string.Empty;

        foreach (ReferenceBookAreaListXmlRecord record in _aAreaRecord)
        {
            // The first record matching both ids supplies the name, and an unmatched pair gives an
            // empty string.
            if (record.m_worldId != worldId || record.m_areaId != areaId) continue;

            name = record.m_name;
            break;
        }

        return name;
    }

    /** エリア別リストのXML情報をもとに、同名のエリアIDとワールドIDを受け取る */
    public ArrayList makeReferenceAreaListByWorldArea(int worldId, int areaId)
    {
        ArrayList list = new ArrayList();

        //  名前検索
        string name = this.findReferenceAreaName(worldId, areaId);

        //  同等名称を収集した配列を作成
        foreach (ReferenceBookAreaListXmlRecord record in _aAreaRecord)
        {
            //  同名かどうか
            if (name != record.m_name) continue;

            // Each same-named record becomes a Hashtable with worldId and areaId keys, in file
            // order, and the queried pair is included when it has a record. For example, if world
            // 1 area 2 and world 3 area 0 share a name, querying either pair returns both. An
            // unmatched pair searches with an empty name, so only records with an empty name are
            // collected.
            list.Add(
                new Hashtable() {
                {"worldId", record.m_worldId},
                {"areaId", record.m_areaId}
            });
        }

        return list;
    }

    //==============================================================
    //  XMLレコード解析イベント
    //==============================================================
    //  エリアIDとエリア名の対応付けを行う場所
    //  看板、FieldLevelManager
    private void _cbZoneXmlLoadFinished(XmlLoader loader)
    {
        // The list is created before parsing, so a file with no ReferenceZone nodes still leaves a
        // non-null, empty list that counts as initialized.
        _aZoneRecord = new ArrayList();

        XMLNode xml = loader.m_xml;
        foreach (XMLNode node in xml.GetNodeList("ReferenceZone"))
        {
            _aZoneRecord.Add(new ReferenceBookZoneListXmlRecord(node));
        }

        // The loader is released once its nodes have been turned into records.
        loader.release();
    }

    //  看板、FieldLevelManager
    private void _cbAreaXmlLoadFinished(XmlLoader loader)
    {
        _aAreaRecord = new ArrayList();

        XMLNode xml = loader.m_xml;
        foreach (XMLNode node in xml.GetNodeList("ReferenceArea"))
        {
            _aAreaRecord.Add(new ReferenceBookAreaListXmlRecord(node));
        }

        loader.release();
    }


    //==============================================================
    //  XMLレコード
    //==============================================================
    /** エリアID別リスト */
    class ReferenceBookZoneListXmlRecord
    {
        int _id;                //  ID
        string _name;           //  名前
        ArrayList _aBelongZone; //  所属ゾーン情報

        //  引数
        //    xml: FieldLevelInfo.xmlの場合は、FieldLevelInfoのノード
        public ReferenceBookZoneListXmlRecord(XMLNode xml)
        {
            _id = AScomp.toInt(xml.attribute("id"));
            _name = AScomp.toString(xml.attribute("name"));

            _aBelongZone = new ArrayList();
            // The BelongZone check guards the loop, so a zone node without those children leaves
            // an empty list, and isBelong then returns false for every query.
            if (xml["BelongZone"] != null)
            foreach (XMLNode record in xml.GetNodeList("BelongZone"))
            {
                int worldId = AScomp.toInt(record.attribute("worldId"));
                int areaId = AScomp.toInt(record.attribute("areaId"));
                int zoneId = AScomp.toInt(record.attribute("zoneId"));
                // Each child is stored as a Hashtable so that isBelong can compare all three ids.
                _aBelongZone.Add(new Hashtable() {
                    {"worldId",worldId},
                    {"areaId",areaId},
                    {"zoneId",zoneId},
                });
            }
        }
        public int m_id { get { return _id; } }
        public string m_name { get { return _name; } }

        //  所属チェック
        public bool isBelong(int worldId, int areaId, int zoneId)
        {
            // All three ids must match within one entry; a partial match moves on to the next
            // entry.
            foreach (Hashtable aData in _aBelongZone)
            {
                if (AScomp.toInt(aData["worldId"]) != worldId) continue;
                if (AScomp.toInt(aData["areaId"]) != areaId) continue;
                if (AScomp.toInt(aData["zoneId"]) != zoneId) continue;

                return true;
            }
            return false;
        }
    }

    /** エリアID別リスト */
    class ReferenceBookAreaListXmlRecord
    {
        string _name;           //  名前
        int _worldId;           //  ワールドID
        int _areaId;            //  エリアID

        //  引数
        //    xml: FieldLevelInfo.xmlの場合は、FieldLevelInfoのノード
        public ReferenceBookAreaListXmlRecord(XMLNode xml)
        {
            // Each ReferenceArea node gives one record from its name, worldId and areaId
            // attributes.
            _name = AScomp.toString(xml.attribute("name"));
            _worldId = AScomp.toInt(xml.attribute("worldId"));
            _areaId = AScomp.toInt(xml.attribute("areaId"));
        }
        public string m_name { get { return _name; } }
        public int m_worldId { get { return _worldId; } }
        public int m_areaId { get { return _areaId; } }
    }

}
