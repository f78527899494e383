/*
 * Collects the slice definitions of one layer and tracks the layer's total width. addData gives
 * the slices consecutive start indices, appends them, and recomputes the width as the
 * last-starting slice's index plus its width.
 */
using System.Collections;


public class BGParamData
{
    //========================================================================//
    protected int _type;
    protected ArrayList _aSlice;
    protected float _width;
    protected float _index;
    //========================================================================//
    public BGParamData(int type)
    {
        _type = type;
        _width = 0f;
        _index = 0f;
        _aSlice = new ArrayList();
    }
    //========================================================================//
    public int m_type
    {
        get { return _type; }
    }
    //========================================================================//
    public ArrayList m_aSlice
    {
        get { return _aSlice; }
    }
    //========================================================================//
    public float m_width
    {
        get { return _width; }
    }
    //========================================================================//
    public float m_index
    {
        get { return _index; }
        set { _index = value; }
    }
    //========================================================================//
    public virtual float addData(ArrayList aData, float index)
    {
        foreach (BGParamSlice slice in aData)
        {
            slice.setIndex(index);
            _aSlice.Add(slice);
            index += slice.m_width;
        }
        // E.g. widths 512 and 256 added from index 0 get indices 0 and 512, the return value is
        // 768, and the width is 512 + 256 = 768; when two slices share an index, the later one
        // wins.
        float maxIndex = 0f;
        _width = 0f;
        foreach (BGParamSlice slice in _aSlice)
        {
            // The comparison includes equality, so a slice at index 0 also counts and a layer whose
            // only slice is at 0 takes that slice's width.
            if (maxIndex <= slice.m_index)
            {
                maxIndex = slice.m_index;
                _width = slice.m_width;
            }
        }
        _width += maxIndex;
        return index;
    }
}
