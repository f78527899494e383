/*
 * Parses one background layer entry from a map XML node. The type string picks a layer type and
 * scroll speed. Animation entries and back entries naming a plain asset are built at once and
 * marked loaded; the rest load a slice XML from map/slice/ and parse it in _cdInfoLoad. Both paths
 * end by setting m_bLoaded and calling the optional callback.
 */
using System;
using System.Collections;

public class BGParamInfo {
    //========================================================================//
    public const int TYPE_BACK = 0;
    public const int TYPE_HALF = 1;
    public const int TYPE_FIELD = 2;
    public const int TYPE_FRONT = 3;
    public const int TYPE_ANIME = 4;
    //========================================================================//
    int      _type;
    float    _scrollSpeed;
    float    _maxWidth;
    ArrayList _aBgData;
    ArrayList                _aRectData;
    ZnCallback.DefaultCallback _cbLoaded;
    bool                     _bLoaded;
    //========================================================================//
    public BGParamInfo(XMLNode xml, string type, ZnCallback.DefaultCallback cbLoaded = null) {
        string path  = xml.attribute("name");
        // Type strings must match exactly; an unmatched string leaves _type at 0, which is
        // TYPE_BACK, with speed 0. Speeds are back 0, half 0.3, field 1, front 1.3 and anime 1.
        string[] _typeMap =new string[5]{"back", "half", "field", "front", "anime"};
        
        int[] _typeVal = new int[5]{ TYPE_BACK, TYPE_HALF, TYPE_FIELD, TYPE_FRONT, TYPE_ANIME };
        float[] _sclVal = new float[5]{ 0f, 0.3f, 1, 1.3f, 1 };

        for (int i = 0; i < _typeMap.Length; i++)
        {
            if (_typeMap[i] == type)
            {
                _type = _typeVal[i];
                _scrollSpeed = _sclVal[i];
                break;
            }
        }

        string slicePath = "map/slice/";
        _cbLoaded = cbLoaded;
        switch (_type)
        {
            case TYPE_ANIME:
                _createAnime(xml);
                break;
            case TYPE_BACK:
                // A name without ".xml" is taken as one SWF asset and finishes here, so cbLoaded
                // may run before the constructor returns.
                if (_createBgBack(xml))
                {
                    // 即終了
                    return;
                }
                else
                {
                    XmlLoader loader = new XmlLoader();
                    // _cdInfoLoad receives the loader once the slice XML is loaded.
                    loader.load(slicePath + path, _cdInfoLoad);
                }
                break;
            default:
                XmlLoader xmlLoader = new XmlLoader();
                xmlLoader.load(slicePath + path, _cdInfoLoad);
                break;
        }
    }
    //========================================================================//
    public int m_type { get { return _type; } }
    public float m_maxWidth { get { return _maxWidth; } }
    public bool m_bLoaded { get { return _bLoaded; } }
    //========================================================================//
    void _cdInfoLoad(XmlLoader loader)
    {
        XMLNode xml = loader.m_xml;

        _maxWidth = 0.0f;
        _aBgData = new ArrayList();

        XMLNodeList bgList = xml.elements("bg");
        int count = bgList.length();
        for (int i = 0; i < count; i++)
        {
            // Each bg element becomes one slice list, and _maxWidth ends as the last element's
            // maxLength.
            _aBgData.Add(_createBgInfo(bgList[i] as XMLNode));
        }
        // A single entry is padded with null so index 1 exists, and getSubData treats that null as
        // having no sub data.
        if (_aBgData.Count < 2)
        {
            _aBgData.Add(null);
        }

        _aRectData = new ArrayList();
        XMLNodeList rectList = xml.elements("rect");
        count = rectList.length();
        for (int i = 0; i < count; ++i)
        {
            var param = new BGParamRect(rectList[i] as XMLNode);
            _aRectData.Add(param);
        }

        // ロード完了
        loader.release();
        _bLoaded = true;
        if (_cbLoaded != null) _cbLoaded();
    }
    //=======================================================================================//
    private bool _createBgBack(XMLNode xml)
    {
        _aBgData = new ArrayList();
        ArrayList aSlice = new ArrayList();
        string path = xml.attribute("name");

        if (AScomp.search(path, ".xml") == -1)
        {
            // XMLではなく素材が指定されている場合
            BGParamSlice paramSlice = new BGParamSlice(path + ".swf", _scrollSpeed, 1024f, new AsPoint(), BGParamSlice.TYPE_SWF);
            aSlice.Add(paramSlice);
            _aBgData.Add(aSlice);

            // ロード完了
            _bLoaded = true;
            if (_cbLoaded != null) _cbLoaded();
            return true;
        }
        return false;
    }
    //=======================================================================================//
    private bool _createAnime(XMLNode xml) {
        _aBgData = new ArrayList();
        ArrayList aSlice = new ArrayList();
        string path = xml.attribute("name");

        // Same single 1024-wide slice as the SWF back path, but typed TYPE_ANIME; this path always
        // reports loaded.
        BGParamSlice paramSlice = new BGParamSlice(path + ".swf", _scrollSpeed, 1024f, new AsPoint(), BGParamSlice.TYPE_ANIME);
        aSlice.Add(paramSlice);
        _aBgData.Add(aSlice);
        
        // ロード完了
        _bLoaded = true;
        if (_cbLoaded != null) _cbLoaded();
        return true;
    }
    //=======================================================================================//
    private ArrayList _createBgInfo(XMLNode xml)
    {
        ArrayList aSlice = new ArrayList();
        // Each slice's y is its own y plus the bg element's y, and every slice in the element
        // shares the element's width.
        float num = AScomp.toFloat(xml.attribute("y"));
        _maxWidth = AScomp.toFloat(xml.attribute("maxLength"));
        float width = AScomp.toFloat(xml.attribute("width"));
        XMLNodeList sliceList = xml.elements("slice");
        int count = sliceList.length();
        for (int i = 0; i < count; i++)
        {
            string filename = (sliceList[i] as XMLNode).attribute("name");
            AsPoint pos = new AsPoint(AScomp.toFloat((sliceList[i] as XMLNode).attribute("x")), AScomp.toFloat((sliceList[i] as XMLNode).attribute("y")) + num);
            aSlice.Add(new BGParamSlice(filename, _scrollSpeed, width, pos));
        }
        return aSlice;
    }
    //=======================================================================================//
    public ArrayList getData()
    {
        return (_aBgData[0] as ArrayList);
    }
    //=======================================================================================//
    public ArrayList getSubData()
    {
        if (_aBgData.Count > 1 && _aBgData[1] != null)
        {
            return (_aBgData[1] as ArrayList);
        }
        return new ArrayList();
    }
    //=====================================================================================//
    public ArrayList getRectData()
    {
        // Stays null until _cdInfoLoad runs, and on the SWF-back and animation paths.
        return _aRectData;
    }
}
