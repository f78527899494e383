/*
 * Holds one quest's data, loaded from an XML file in two steps. loadFile starts an XmlLoader. When
 * it finishes, _cbEndXmlLoad decodes the document, releases the loader, and then calls the
 * caller's callback once. _decodeXml reads the Quest header attributes, adds each Phase element in
 * order as an EquestPhaseData, and stores each Reward as either the first-clear or the repeat
 * reward. The static decode helpers turn attribute sets into FieldSpec, PlaceSpec and ItemSpecNum,
 * and the goal classes use them too. release frees the loader and all phases.
 */
using System.Collections;
using pumpkin.events;

/// <summary>
/// エクエスト１本分のデータを管理するクラス
/// </summary>
public class EquestData
{
	// 達成条件の種類（EquestAttainData.m_attainType）
	public enum ATTAIN_TYPE {
		ATTAIN_TYPE_HUNT = ConstDefine.EQUEST_ATTAIN_TYPE_HUNT,
		ATTAIN_TYPE_MOVE = ConstDefine.EQUEST_ATTAIN_TYPE_MOVE,
		ATTAIN_TYPE_DELIVERY = ConstDefine.EQUEST_ATTAIN_TYPE_DELIVERY,
	}

	/*===    デリゲート    ===*/
    #region delegate

    public delegate void EquestDataCallback(EquestData eqData);

    #endregion delegate

    /*===    変数    ===*/
    #region member variables

    protected int _id;								/*	クエスト固有ID   */
    protected int           _questNo;               /*クエストNo*/
    /// <summary>
    /// Compared with TYPE_DAILY (0) and TYPE_NEWS (1); the detail display uses 0 to show a kind
    /// label.
    /// </summary>
    protected int _type;								/*	クエストタイプ：0ボードクエスト、1メインストーリー中のクエスト	通常クエスト　*/	
    public const int TYPE_DAILY = 0;				/*	ボードクエスト	*/
    public const int TYPE_NEWS = 1;					/*	メインストーリー中のクエスト	*/
    protected bool			_bCancelAccept;         /*受託クエスト*/
    protected int _category;							/*	クエストカテゴリ	*/	
    protected bool			_bVisible;              /*クエストを表示するかどうか*/
    protected int           _charge;				/*ジェム料金*/	
    protected int			_honor;                 /*名誉ポイント追加*/
    protected bool			_isHard;				/*高難易度クエストかどうか*/
    protected int _acceptTerms;							/*	受託条件	*/	
    protected int _acceptParam1;						/*	受託条件パラメータ1		*/		
    protected int _acceptParam2;						/*	受託条件パラメータ2		*/	
    protected int _acceptParam3;						/*	受託条件パラメータ3		*/		

    /// <summary>
    /// Filled in Phase element order; index 0 supplies m_title.
    /// </summary>
    protected ArrayList _aPhaseData;					/*  フェーズデータ	*/

    protected EquestRewardData _rewardFirst;			/* １回目の報酬   */	
    /// <summary>
    /// Set by any Reward element whose bFirst attribute isn't "true"; a non-null value makes
    /// m_bRepeatable true.
    /// </summary>
    protected EquestRewardData _rewardSecond;			/* ２回目以降の報酬  */	

    protected XmlLoader		_xmlLoader;             /*マップファイル用XMLローダー*/
    /// <summary>
    /// Cleared just before it is invoked, so it fires once per completed load.
    /// </summary>
    protected EquestDataCallback _cbEndLoad;		/*  読み込み終了コールバック   */	

    #endregion member variables


	/*===    メソッド    ===*/
    #region member functions	

    public EquestData(int id)
    {
        _id = id;
        // Only the id is set here; the remaining fields keep their defaults until the XML is
        // decoded.
        _aPhaseData = new ArrayList();
    }	

    public void release()
    {
        _releaseXmlLoader();

        if(_aPhaseData != null) {
            foreach (EquestPhaseData val in _aPhaseData) {
                val.release();
            }

            // After release, members that read _aPhaseData, such as m_numPhase or getPhaseData,
            // throw a NullReferenceException.
            _aPhaseData = null;
        }
    }
    #endregion member functions

    #region properties

    public int m_id { get { return _id; } }

    public int m_questNo { get { return _questNo; } }
    /// <summary>
    /// The title comes from the first phase, so at least one Phase element must have been decoded.
    /// </summary>
    public string m_title { get { EquestPhaseData val = _aPhaseData[0] as EquestPhaseData; if(val != null) { return val.m_title; } else { return null; } } }

    public int m_type { get { return _type; } }
    public bool m_bCancelAccept { get{ return _bCancelAccept; } }
    public int m_category { get { return _category; } }
    public bool m_bVisible { get{ return _bVisible; } }
    public int m_acceptTerms { get { return _acceptTerms; } }
    public int m_acceptParam1 { get { return _acceptParam1; } }
    public int m_acceptParam2 { get { return _acceptParam2; } }
    public int m_acceptParam3 { get { return _acceptParam3; } }
    public int m_numPhase { get { return _aPhaseData.Count; } }
    /// <summary>
    /// Returns the stored list itself, not a copy.
    /// </summary>
    public ArrayList m_aPhaseData { get { return _aPhaseData; } }
    public int m_charge { get { return _charge; } }
    public int m_honor { get { return _honor; } }
    public bool m_isHard { get { return _isHard; } }

    public EquestPhaseData getPhaseData(int no) { return (_aPhaseData[no] as EquestPhaseData); }

    public EquestRewardData m_rewardFirst { get { return _rewardFirst; } }
    public EquestRewardData m_rewardSecond { get { return _rewardSecond; } }
    public bool m_bRepeatable { get { return (_rewardSecond != null); } }

    #endregion properties
	
	/*===   エクエスト　フェイズ、セクションデータを読み込む  ===*/
    #region public functions

    public void loadFile(string filePath, EquestDataCallback cbEndLoad)
    {
        // The callback is stored before loading starts because _cbEndXmlLoad reads it when the
        // loader finishes.
        _cbEndLoad = cbEndLoad;
        _xmlLoader = new XmlLoader();
        _xmlLoader.load(filePath, new XmlLoader.CallbackFunc(_cbEndXmlLoad));
    }

    /// <summary>
    /// Reads the world, area, fromBase and toBase attributes, each converted with AScomp.toInt.
    /// </summary>
    public static FieldSpec decodeXmlFieldSpec(XMLNode xml) 
    {
        int world = AScomp.toInt(xml["@world"]);
        int area = AScomp.toInt(xml["@area"]);
        int fromBase = AScomp.toInt(xml["@fromBase"]);
        int toBase = AScomp.toInt(xml["@toBase"]);

        FieldSpec fs = new FieldSpec(world, area, fromBase, toBase);
        return fs;
    }

    /// <summary>
    /// The base attribute becomes the place id, the third argument of PlaceSpec.
    /// </summary>
    public static PlaceSpec decodeXmlPlaceSpec(XMLNode xml) 
    {
        int world = AScomp.toInt(xml["@world"]);
        int area = AScomp.toInt(xml["@area"]);
        int id = AScomp.toInt(xml["@base"]);

        PlaceSpec ps = new PlaceSpec(world, area, id);
        return ps;
    }

    /// <summary>
    /// Builds an ItemSpec from category and id, then pairs it with the num attribute.
    /// </summary>
    public static ItemSpecNum decodeXmlItemSpecNum(XMLNode xml) 
    {
        int category = AScomp.toInt(xml["@category"]);
        int id = AScomp.toInt(xml["@id"]);
        int num = AScomp.toInt(xml["@num"]);

        ItemSpec item = new ItemSpec(category, id);
        ItemSpecNum itn = new ItemSpecNum(item, num);
        return itn;
    }
    #endregion public functions
	

    #region private functions

    /*=== private関数   ===*/

    protected void _cbEndXmlLoad(XmlLoader ld)
    {
        // Decoding has to happen before _releaseXmlLoader, because that call sets _xmlLoader to
        // null.
        _decodeXml(_xmlLoader.m_xml);

        _releaseXmlLoader();

        if(_cbEndLoad != null) {
            // The callback is copied and the field cleared before the call, so a callback that
            // starts another loadFile keeps its newly set callback.
            EquestDataCallback cb = _cbEndLoad;
            _cbEndLoad = null;
            cb(this);
        }
    }
    protected void _releaseXmlLoader()
    {
        if(_xmlLoader != null) {
            _xmlLoader.release();
            _xmlLoader = null;
        }
    }
    protected void _decodeXml(XMLNode xml)
    {


        // Starts an empty list, and phases are then appended in the order their Phase elements
        // appear.
        _aPhaseData = new ArrayList();

        foreach(XMLNode val in xml.elements()) {
            switch(val.localName().ToString()) {
                case "Quest" :
                    _questNo = AScomp.toInt(val["@no"]);
                    _type = AScomp.toInt(val["@type"]);
					
                    // Flags are parsed differently: cancelAccept is true only for 1, bVisible only
                    // for the string "true", and isHard for any value above 0.
                    if(AScomp.toInt(val["@cancelAccept"]) == 1) {
                        _bCancelAccept = true;
                    } else {
                        _bCancelAccept = false;
                    }
                    _bVisible = AScomp.toString(val["@bVisible"]) == "true";
                    _acceptTerms = AScomp.toInt(val["@acceptTerms"]);
                    _acceptParam1 = AScomp.toInt(val["@acceptParam1"]);
                    _acceptParam2 = AScomp.toInt(val["@acceptParam2"]);
                    _acceptParam3 = AScomp.toInt(val["@acceptParam3"]);
                    _charge = AScomp.toInt(val["@charge"]);
                    _honor = AScomp.toInt(val["@honor"]);
                    _isHard = (AScomp.toInt(val["@isHard"]) > 0) ? true : false;
					
                    break;
                case "Phase" :
                    EquestPhaseData phase = new EquestPhaseData();
                    phase.decodeXml(val);
                    _aPhaseData.Add(phase);
                    break;
                case "Reward":
                    EquestRewardData rewardData = null;
                    // ここは１つの前提
                    XMLNode rewardNode = val.child(0)[0] as XMLNode;
					
                    switch(rewardNode.localName().ToString()) {
                        case "RewardItem" :
                            EquestRewardItemData item = new EquestRewardItemData();
                            item.decodeXml(rewardNode);
                            rewardData = item;
                            break;
                        case "RewardGold" :
                            EquestRewardGoldData gold = new EquestRewardGoldData();
                            gold.decodeXml(rewardNode);
                            rewardData = gold;
                            break;
                        case "RewardMonster" :
                            EquestRewardMonsterData mons = new EquestRewardMonsterData();
                            mons.decodeXml(rewardNode);
                            rewardData = mons;
                            break;
                        case "RewardIcon":
                            EquestRewardProfileIconData icon = new EquestRewardProfileIconData();
                            icon.decodeXml(rewardNode);
                            rewardData = icon;
                            break;
                        case "RewardGem":
                            EquestRewardGemData gem = new EquestRewardGemData();
                            gem.decodeXml(rewardNode);
                            rewardData = gem;
                            break;
                        case "RewardEquip":
                            EquestRewardEquipData equip = new EquestRewardEquipData();
                            equip.decodeXml(rewardNode);
                            rewardData = equip;
                            break;
                        // An unrecognized reward tag leaves rewardData null, and that null is
                        // still stored below.
                        default : break;
                    }
					
                    // A bFirst of "true" fills the first-clear reward. Any other value, or a
                    // missing attribute, fills the repeat reward. A later Reward of the same kind
                    // replaces an earlier one.
                    if(AScomp.toString(val["@bFirst"]) == "true") {
                        _rewardFirst = rewardData;
                    } else {
                        _rewardSecond = rewardData;
                    }
                    break;
                default :
                    break;
            }
        }
    }
    #endregion private functions

}
