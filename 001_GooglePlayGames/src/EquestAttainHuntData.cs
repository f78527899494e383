/*
 * Holds a hunting goal: the monster id, the number to defeat, and the fields where the hunt
 * counts. decodeXml walks the goal node's child elements in document order. AttainField children
 * are decoded into _aField in that same order, and AttainMons supplies the monster id and count.
 * isValidField accepts a route in either direction, and m_aFieldSpec returns a shallow copy of the
 * field list.
 */
using System.Collections;
using pumpkin.events;

/// <summary>
/// クエストの目標：狩猟
/// </summary>
public class EquestAttainHuntData : EquestAttainData
{

    /*===    変数    ===*/
    #region member variables

    protected ArrayList		_aField;		/*	狩猟場所	*/
    /// <summary>
    /// Stays 0 until an AttainMons element is decoded.
    /// </summary>
    protected int			_monsId;		/*	狩猟対象	*/
    protected int			_numMons;		/*	必要数	*/

    #endregion member variables


    /*===    メソッド    ===*/
    #region member functions

    public EquestAttainHuntData()
	{
        _aField = new ArrayList();
    }

    public override void release() 
    {
        base.release();
    }

    #endregion member functions

    #region properties

    override public int m_attainType { get { return 0; } }

    /// <summary>
    /// Shallow copy, so the caller can change the list but shares the FieldSpec entries.
    /// </summary>
    public ArrayList m_aFieldSpec { get { return _aField.Clone() as ArrayList; } }

    public int m_monsId { get { return _monsId; } }

    public int m_numMons { get { return _numMons; } }

    #endregion properties

    /*===   クエストイレクーデータを読み込む  ===*/
    #region public functions

    public void decodeXml(XMLNode xml) 
    {
        int count = 0;
        foreach(XMLNode val in xml.elements()) {
            switch(val.localName().ToString()) {
                case "AttainField" :
                    // count tracks how many AttainField children have been seen so far. As a
                    // result, the n-th such child in the walk reads the n-th entry of the
                    // AttainField node list.
                    FieldSpec fs = EquestData.decodeXmlFieldSpec(((xml["AttainField"] as XMLNodeList)[count] as XMLNode));
                    _aField.Add(fs);
                    count++;
                    break;
                case "AttainMons":
                    // Every AttainMons child rereads the first AttainMons node, so a repeated
                    // element sets the same values again.
                    _monsId = AScomp.toInt((((xml["AttainMons"] as XMLNodeList)[0] as XMLNode)["@id"]));
                    _numMons = AScomp.toInt((((xml["AttainMons"] as XMLNodeList)[0] as XMLNode)["@num"]));
                    break;
                default :
                    break;
            }
        }
    }
    #endregion public functions

    #region private functions

    /// <summary>
    /// Same two-way route match as the delivery goal: a field from base 3 to base 4 also accepts 4
    /// to 3.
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
