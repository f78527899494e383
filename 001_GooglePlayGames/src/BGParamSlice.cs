/// <summary>
/// Describes one background slice: its asset file, its layer's scroll speed, its position, its
/// width, its start index along the layer and its asset type (PNG by default, or SWF or animation).
/// The width is stored as an int through AScomp.toInt, while the index stays 0 until
/// BGParamData.addData sets it.
/// </summary>
public class BGParamSlice
{
    //========================================================================//
    public const int TYPE_PNG = 0;
    public const int TYPE_SWF = 1;
    public const int TYPE_ANIME = 2;
    //========================================================================//
    string _filename;
    float _scrollSpeed;
    AsPoint _pos;
    int _width;
    /// <summary>
    /// Start position along the layer; BGManager links a slice to the same-speed slice whose index
    /// equals this index plus the width.
    /// </summary>
    float _index;
    int _type;
    //========================================================================//
    public BGParamSlice(string filename, float scrollSpeed, float width, AsPoint pos, int type = TYPE_PNG) {
        _filename  = filename;
        _scrollSpeed = scrollSpeed;
        _pos = pos.clone();
        _width = AScomp.toInt(width);
        _type = type;
    }
    //========================================================================//
    public string m_filename {
        get {
            return _filename;
        }
    }
    //========================================================================//
    public float m_scrollSpeed {
        get {
            return _scrollSpeed;
        }
    }
    //========================================================================//
    public AsPoint m_pos {
        get {
            return _pos;
        }
    }
    //========================================================================//
    public float m_width {
        get {
            return _width;
        }
    }
    //========================================================================//
    public float m_index {
        get {
            return _index;
        }
    }
    /// <summary>
    /// Exposed as float though stored as int; comparisons with the int TYPE_ constants still work
    /// through numeric promotion.
    /// </summary>
    public float m_type { get { return _type; } }
    //========================================================================//
    public void setIndex(float num) {
        _index = num;
    }
}
