/// <summary>
/// クエストの目標：到達
/// </summary>
public class EquestAttainMoveData : EquestAttainData
{

    /*===    変数    ===*/
    #region member variables

    protected PlaceSpec _placeSpec;

    #endregion member variables


    /*===    メソッド    ===*/
    #region member functions

    public EquestAttainMoveData()
	{
	}

    public override void release() 
    {
        base.release();
    }
    #endregion member functions

    #region properties

    /// <summary>
    /// Type code for a move goal; the other goal classes use 0, 2 and -1.
    /// </summary>
    override public int m_attainType { get { return 1; } }

    /// <summary>
    /// Before decodeXml runs, _placeSpec is null, so reading this property earlier throws.
    /// </summary>
    public PlaceSpec m_placeSpec { get{ return (_placeSpec.clone()); } }

    #endregion properties

    /*===   クエストアタイブーデータを読み込む  ===*/
    #region public functions

    public void decodeXml(XMLNode xml) 
    {
        // Only the first AttainCamp element is read.
        _placeSpec = EquestData.decodeXmlPlaceSpec(xml.GetNodeList("AttainCamp")[0] as XMLNode);
    }
    #endregion public functions

}
