/*
 * Holds the team item and item-category master data read from one XML parameter file, and answers
 * lookups and filtered lists over it. ProfileTeamItemManager.load asks ResourceManager for the
 * file. Its callback builds one ProfileTeamItem per TeamItem node and one ProfileTeamItemCategory
 * per ItemCategory node, keyed by their ids in two Hashtables. m_bInit turns true only when that
 * callback finishes, so earlier queries see the empty tables made by the constructor. After
 * release both tables are null, so queries belong between load completion and release, or after a
 * new load.
 */
using System.Collections.Generic;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

// 団アイテム
public class ProfileTeamItem {
    private int _itemId; // アイテムID
    private int _categoryId; // カテゴリID
    private string _name; // アイテム名
    private int _preId; // 前提アイテムID
    private int _type; // タイプ
    private int _timeSec; // 持続時間（s）
    private float _value; // 効果値
    private BigNum _price;
    private int _requireLevel; // アイテムを選択できる必要団レベル（Lv40以下，41以上）
    private string _explanation; // アイテム説明文

    // 初期化
    public ProfileTeamItem() {
    }

    // 参照させるための関数（プロパティ）
    public int m_itemId {
        get
        {
            return _itemId;
        }
    }
    public int m_categoryId {
        get
        {
            return _categoryId;
        }
    }
    public string m_name {
        get
        {
            return _name;
        }
    }
    public int m_preId {
        get
        {
            return _preId;
        }
    }
    public int m_type {
        get
        {
            return _type;
        }
    }
    public int m_timeSec {
        get
        {
            return _timeSec;
        }
    }
    /// <summary>
    /// True only for a positive duration; a _timeSec of zero or below marks an item without a time
    /// limit.
    /// </summary>
    public bool m_bTerm {
        get
        {
            return _timeSec > 0;
        }
    }
    public float m_value {
        get
        {
            return _value;
        }
    }
    public BigNum m_price {
        get
        {
            return _price;
        }
    }
    public int m_requireLevel {
        get
        {
            return _requireLevel;
        }
    }
    public string m_explanation {
        get
        {
            return _explanation;
        }
    }

    // Xml
    public void setXml( XMLNode xml ) {
        _itemId = AScomp.toInt( xml[ "@id" ] );
        _categoryId = AScomp.toInt( xml[ "@category" ] );
        _name = AScomp.toString( xml[ "@name" ] );
        _preId = AScomp.toInt( xml[ "@preId" ] );
        _type = AScomp.toInt( xml[ "@type" ] );
        _timeSec = AScomp.toInt( xml[ "@timesec" ] );
        _value = AScomp.toFloat( xml[ "@value" ] );
        _price = BigNum.StringToBigNum( AScomp.toString( xml[ "@price" ] ) );
        _requireLevel = AScomp.toInt( xml[ "@level" ] );
        _explanation = AScomp.toString( xml[ "@explanation" ] );
    }
}

// 団アイテムカテゴリ
public class ProfileTeamItemCategory {
    private int _categoryId; // カテゴリID
    private string _name; // カテゴリ名
    private string _effectName; // 効果名
    private string _explanation; // 説明文

	// 初期化
    public ProfileTeamItemCategory() {
    }

    // 参照させるための関数（プロパティ）
    public int m_categoryId {
        get
        {
            return _categoryId;
        }
    }
    public string m_name {
        get
        {
            return _name;
        }
    }
    public string m_effectName {
        get
        {
            return _effectName;
        }
    }
    public string m_explanation {
        get
        {
            return _explanation;
        }
    }
    public int m_iconType
    {
        get;
        private set;
    }

    // Xml
    public void setXml( XMLNode xml ) {
        _categoryId = AScomp.toInt( xml[ "@id" ] );
        _name = AScomp.toString( xml[ "@name" ] );
        _effectName = AScomp.toString( xml[ "@effectName" ] );
        _explanation = AScomp.toString( xml[ "@explanation" ] );
        m_iconType = AScomp.toInt( xml["@iconType"] );
    }
}


public class ProfileTeamItemManager {
    /// <summary>
    /// Set only at the end of _cbXmlLoaded, and nothing here sets it back to false.
    /// </summary>
    private bool _bInit; // 初期化完了したか
    private Hashtable/*< int, ProfileTeamItem >*/ _oItemData; // 団アイテムのデータ
    private Hashtable/*< int, ProfileTeamItemCategory >*/ _oItemCategoryData; // 団アイテムカテゴリのデータ

    // 初期化
    public ProfileTeamItemManager() {
        _bInit = false;
        _oItemData = new Hashtable();
        _oItemCategoryData = new Hashtable();
    }
    // 参照させるための関数（プロパティ）
    public bool m_bInit {
        get {
            return _bInit;
        }
    }

    // 登録ファイル名を取得する
    static public string getRegistFileName() {
        return "parameter/teamItem.xml";
    }

    // ロード
    public void load() {
        ResourceManager.getInstance().load( getRegistFileName(), _cbXmlLoaded );
    }

    // 全XMLロード完了
    private void _cbXmlLoaded( ResourceManager.IResourceLoader a ) {
        XMLNode parentXml = ResourceManager.getInstance().createXml( getRegistFileName() );

        // アイテムデータの作成
        _oItemData = new Hashtable();
        foreach( XMLNode xml in parentXml.GetNodeList( "TeamItem") ) {
            ProfileTeamItem data = new ProfileTeamItem();
            data.setXml( xml );

            // Keyed by the parsed id; a later node with an id already seen overwrites the earlier
            // entry, so each id keeps the last node read.
            _oItemData[ data.m_itemId ] = data;
        }

        // アイテムカテゴリデータの作成
        _oItemCategoryData = new Hashtable();
        foreach( XMLNode xml in parentXml.GetNodeList("ItemCategory") ) {
            ProfileTeamItemCategory data = new ProfileTeamItemCategory();
            data.setXml( xml );

            _oItemCategoryData[ data.m_categoryId ] = data;
        }
        // 初期化完了
        _bInit = true;
    }

    // 解放
    public void release() {
        // After this every getter dereferences a null table, so callers must stop querying until
        // load has run again.
        _oItemData = null;
        _oItemCategoryData = null;
    }

    // アイテムデータの取得
    public ProfileTeamItem getItemData( int itemId ) {
        // Unknown ids give null. The cast holds because only ProfileTeamItem values are ever
        // stored in this table.
        if ( _oItemData.ContainsKey( itemId ) ) {
            return (ProfileTeamItem) _oItemData[ itemId ];
        }
        return null;
    }

    // アイテムデータリストの取得
    public ArrayList getItemDataList() {
        // Copies the values into a new list on each call, so callers may change it freely; the
        // order follows Hashtable enumeration, not the order of nodes in the file.
        ArrayList oTempList = new ArrayList();
        foreach( ProfileTeamItem item in _oItemData.Values ) {
            oTempList.Add( item );
        }
        return oTempList;
    }

    // 全アイテムリストの取得
    public HashSet<int> getAllItemIdList() {
        // Ids are already unique as table keys, so the set mainly gives callers a fast membership
        // test.
        HashSet<int> oIdList = new HashSet<int>();
        foreach( ProfileTeamItem item in _oItemData.Values ) {
            oIdList.Add( item.m_itemId );
        }
        return oIdList;
    }

    // アイテムデータリストの取得（タイプで絞込み）
    public ArrayList getItemDataListFromType( int type ) {
        // Linear scan over all items, returning a new list that is empty when no item has this
        // type.
        ArrayList oTempList = new ArrayList();
        foreach( ProfileTeamItem item in _oItemData.Values ) {
            if ( item.m_type == type ) {
                oTempList.Add( item );
            }
        }
        return oTempList;
    }

    // アイテムデータリストの取得（カテゴリで絞込み）
    public ArrayList getItemDataListFromCategory( int category ) {
        // Linear scan like getItemDataListFromType, but matching on category id; the result is
        // empty when nothing matches.
        ArrayList oTempList = new ArrayList();
        foreach( ProfileTeamItem item in _oItemData.Values ) {
            if ( item.m_categoryId == category ) {
                oTempList.Add( item );
            }
        }
        return oTempList;
    }

    // アイテムのカテゴリリストを取得（必要団レベルで絞込み）
    public List<int> getItemCategoryListRangeLevel( int lowLevel, int highLevel ) {
        HashSet<int> tempSet = new HashSet<int>();
        foreach ( ProfileTeamItem item in _oItemData.Values ) {
            if ( lowLevel <= item.m_requireLevel && item.m_requireLevel <= highLevel ) {
                tempSet.Add( item.m_categoryId );
            }
        }
        return new List<int>( tempSet );
    }

    // 必要団レベルで範囲内のアイテムが存在するかチェック
    public bool hasItemRangeLevel( int lowLevel, int highLevel ) {
        // Uses the same inclusive test as getItemCategoryListRangeLevel, but returns at the first
        // match instead of scanning every item.
        foreach ( ProfileTeamItem item in _oItemData.Values ) {
            if ( lowLevel <= item.m_requireLevel && item.m_requireLevel <= highLevel ) {
                return true;
            }
        }
        return false;
    }

    // アイテムカテゴリデータの取得
    public ProfileTeamItemCategory getItemCategoryData( int categoryId ) {
        // Mirrors getItemData for categories and returns null for an unknown id.
        if ( _oItemCategoryData.ContainsKey( categoryId ) ) {
            return (ProfileTeamItemCategory) _oItemCategoryData[ categoryId ];
        }
        return null;
    }

    // アイテムカテゴリデータリストの取得
    public ArrayList getItemCategoryDataList() {
        ArrayList oTempList = new ArrayList();
        foreach( ProfileTeamItemCategory item in _oItemCategoryData.Values ) {
            oTempList.Add( item );
        }
        return oTempList;
    }
}
