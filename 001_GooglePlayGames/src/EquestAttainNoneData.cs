/*
 * Holds the goal for a quest phase that has no target, yet decodeXml can still fill in fields, a
 * monster and a place. The constructor sets sentinel values (monster -1, place (-1, -1, -1), empty
 * field list), so the properties return them when the XML lacks the matching elements. _numMons
 * stays 0 in that case. decodeXml dispatches on each child element's name. isValidField uses the
 * same two-way base match as the hunt goal.
 */
using System.Collections;
using pumpkin.events;

/// <summary>
/// クエストの目標：なし
/// </summary>
public class EquestAttainNoneData : EquestAttainData
{
    /*===    変数    ===*/
    #region member variables

    protected ArrayList		_aField;		/*	狩猟場所	*/
    protected int			_monsId;		/*	狩猟対象	*/
    protected int			_numMons;		/*	必要数	*/
    protected PlaceSpec		_placeSpec;

    #endregion member variables

    /*===    メソッド    ===*/
    #region member functions

    public EquestAttainNoneData()
    {
        _aField		= new ArrayList();
        // -1 marks that no monster is set; _numMons is left at its default of 0.
        _monsId = -1;
        // Sentinel place, so m_placeSpec can clone it even when no AttainCamp element appears.
        _placeSpec	= new PlaceSpec(-1, -1, -1);
    }

    public override void release() 
    {
        base.release();
    }
    #endregion member functions
    
    #region properties

    /// <summary>
    /// -1 is the type code for this goal, next to 0, 1 and 2 for hunt, move and delivery.
    /// </summary>
    override public int m_attainType { get { return -1; } }

    public ArrayList m_fieldSpec { get { return _aField.Clone() as ArrayList; } }

    public int m_monsId { get { return _monsId; } }

    public int m_numMons { get { return _numMons; } }

    public PlaceSpec m_placeSpec { get { return (_placeSpec.clone()); } }

    #endregion properties

    /*===   クエストアタイブーデータを読み込む  ===*/
    #region public functions

    public void decodeXml(XMLNode xml) 
    {
        int count = 0;
        foreach(XMLNode val in xml.elements()) {
            switch(val.localName().ToString()) {
                case "AttainField" :
                    // The list is fetched again for each AttainField child, and count picks the
                    // entry matching this child's position among AttainField elements.
                    XMLNodeList xnl = xml.GetNodeList("AttainField");
                    FieldSpec fs = EquestData.decodeXmlFieldSpec(xnl[count] as XMLNode);
                    _aField.Add(fs);

                    count ++;
                    break;
                case "AttainMons":
                    xnl= xml.GetNodeList("AttainMons");
                    // Repeated AttainMons children all reread the first node.
                    _monsId = AScomp.toInt((xnl[0] as XMLNode)["@id"]);
                    _numMons = AScomp.toInt((xnl[0] as XMLNode)["@num"]);
                    break;
                case "AttainCamp":
                    xnl = xml.GetNodeList("AttainCamp");                    
                    // Overwrites the sentinel place only when an AttainCamp element exists.
                    _placeSpec = EquestData.decodeXmlPlaceSpec(xnl[0] as XMLNode);
                    break;
                default : break;
            }
        }
    }
    #endregion public functions

#region private functions

    /// <summary>
    /// Returns false for an empty field list. Otherwise it matches world and area, then the base
    /// pair in either order.
    /// </summary>
    public bool isValidField(int id_world, int id_area, int id_base, int id_tobase)
    {
        /* フィールドが有効かどうか判定する */

        foreach (FieldSpec val in _aField)
        {
            if (val.world == id_world && val.area == id_area)
            {
                if (val.fromBase == id_base && val.toBase == id_tobase)
                {
                    return true;
                }
                else if (val.fromBase == id_tobase && val.toBase == id_base)
                {
                    return true;
                }
            }
        }

        return false;
    }

#endregion private functions

}
