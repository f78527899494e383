/*
 * Holds a course's background setup and scroll state. Load reads a course XML; for scenario
 * courses it picks one bglist through the link and bgInfo tables. It then creates a BGParamInfo
 * per slice. Once every slice reports loaded, _cbLoaded groups them into far, near, ginga, task
 * and anime data, sets the scroll length from the ginga widths and calls the load-end callback.
 * control advances the scroll position each frame, and adjustScrollObject shifts scroll objects by
 * the difference from the previous position.
 */
using System;
public class BGInfo
{
    private string _xmlPath;
    private System.Collections.ArrayList _aBgDataList;
    private System.Collections.ArrayList _aRectDataList;    // BGパーツで取得した四角型の場所情報
    private ZnCallback.DefaultCallback _cbLoadEnd;

    // スクロール
    private bool _bScroll;          // スクロール可か
    private float _scrollPos;       // スクロール位置
    private float _scrollPrev;      // 前のスクロール位置
    private float _scrollLength;    // スクロール限界値
    private float _scrollSpeed;     // スクロール速度
    private int _pauseCount;        // スクロールストップカウント
    private bool _bEventScrollEnable; // スクロール可否(イベント用)

    // 画面スケール設定
    private float _screenScale;
    /// <summary>
    /// Cached result of _calcScreenMatrix. The m_screenScale and m_localMatrix setters rebuild it,
    /// but the m_screenScaleOffset setter does not.
    /// </summary>
    private pumpkin.geom.Matrix _screenMatrix;

    private pumpkin.geom.Matrix _localMatrix;       // ローカルで回転などで調整するとき用
    private AsPoint _screenScaleOffset; // ローカルズラし用

    private bool _bLoop;                            // ループするか

    public BGInfo()
    {
        _aBgDataList = new System.Collections.ArrayList();
        _aRectDataList = new System.Collections.ArrayList();
        _pauseCount = 0;
        _bEventScrollEnable = true;
        _localMatrix = new pumpkin.geom.Matrix();
        _screenScale = 1.25f;
		_screenScaleOffset = new AsPoint(0, 432);
		// _localMatrix and _screenScaleOffset must be assigned before this call, because
		// _calcScreenMatrix reads both.
		_screenMatrix = _calcScreenMatrix (_screenScale);
        _bStopScroll = false;
        // reset reads the carriage speed from ProfileSystem, so the user profile must be available
        // when a BGInfo is constructed.
        reset();
    }

    public System.Collections.ArrayList m_aBgDataList
    { get { return _aBgDataList; } }
    private BGAnimeData _bgAnimeData;
    public BGAnimeData m_bgAnimeData 
    { get { return _bgAnimeData; } }

    public float m_scrollPos
    { get { return _scrollPos; } }

    public float m_scrollLength
    { get { return _scrollLength; } }

    /// <summary>
    /// Zero after any control call that did not scroll, since control copies the position into
    /// _scrollPrev first.
    /// </summary>
    public float m_scrollDiff
    { get { return _scrollPos - _scrollPrev; } }

    // 画面スケール設定
    public float m_screenScale
    {
        get { return _screenScale; }
        set { 
            _screenScale = value;
			_screenMatrix = _calcScreenMatrix(_screenScale);
        }
    }
	public pumpkin.geom.Matrix m_localMatrix
	{
		get { return _localMatrix; }
		set { 
			_localMatrix = value;
			_screenMatrix = _calcScreenMatrix(_screenScale);
		}
	}

	public pumpkin.geom.Matrix m_screenMatrix
	{
		get{ return _screenMatrix; }
	}

    public AsPoint m_screenScaleOffset
    {
		// Setting the offset does not rebuild _screenMatrix. The new offset takes effect at the
		// next scale or local matrix assignment, or through calcScaleMatrix.
		set { _screenScaleOffset = value; }
    }

    public bool m_bEventScrollEnable
    {
        get { return _bEventScrollEnable; }
        set { _bEventScrollEnable = value; }
    }

    private bool _bStopScroll;
    public bool m_bStopScroll
    { get { return _bStopScroll; } }

    private int _mystifyType;
    public int m_mystifyType
    { get { return _mystifyType; } }

    public bool m_bLoop    // ループするか
    {
        get { return _bLoop; }
    }

    public void reset()
    {
        _scrollPos = 0;
        _scrollPrev = 0;
        // Any scale applied by setScrollSpeedScale is dropped here.
        _scrollSpeed = ProfileSystem.m_profileUser.m_carriage.getSpeed();
        _bScroll = true;
    }

    public bool isScroll()
    {
        // Scrolling needs no outstanding pause, the event flag and the enableScroll flag all at
        // once.
        return (_pauseCount == 0 && _bEventScrollEnable == true && _bScroll == true);
    }

    public bool isScrollEnd()
    {
        // Exact equality, so this turns true only once the position has been clamped to the
        // length. isOverScroll can already be true one frame earlier.
        return (_scrollPos == _scrollLength);
    }

    public void control()
    {
        _scrollPrev = _scrollPos;
        if (isScroll())
        {
            if (_scrollPos < _scrollLength
                || (_bLoop))
            {
                // An overshooting step is clamped only on the next frame. With length 100,
                // position 98 and a step of 5, this frame gives 103 and the next sets 100. Looping
                // courses are never clamped.
                _scrollPos += _scrollSpeed * ASutil.GetProgressFrame();
            }
            else
            {
                _scrollPos = _scrollLength;
            }
        }
    }

    public void addCount(float num)
    {
        // _scrollPrev is updated first so m_scrollDiff reports this move. The result is clamped at
        // 0 and, unless the course loops, at the scroll length.
        _scrollPrev = _scrollPos;
        _scrollPos += num;
        if (_scrollPos < 0f)
        {
            _scrollPos = 0f;
        }
        else if (_scrollPos >= _scrollLength && !_bLoop)
        {
            _scrollPos = _scrollLength;
        }
    }

    public bool isOverScroll()
    {
        return (_scrollPos >= _scrollLength && _bLoop == false);
    }

    public void enableScroll(bool bEnable)
    {
        _bScroll = bEnable;
    }

    /// <summary>
    /// File names that split into more than three parts at underscores count as scenario courses.
    /// </summary>
    private bool _isScenarioCourse(string path)
    {
        // Only the part after the last slash is checked. For example, a_bg_info.xml splits into 3
        // parts and is not a scenario course, while x_y_0_1_bg_info.xml splits into 6 and is.
        return (3 < path.Substring(path.LastIndexOf('/') + 1).Split('_').Length) ? true : false;
    }

    private string _safeConvPathToScenarioCoursePath(string path)
    {
        if (_isScenarioCourse(path) == false)
        { // シナリオ用コースでなければ変換しない
            return path;
        }

        // 　フォルダ用の文字列でないものについては
        // _姑_0_1_bg_info.xml -> _姑_bg_info.xml とする
        string[] folderOnlyPath  = path.Split('/');
        string[] loadObjNames = folderOnlyPath[folderOnlyPath.Length-1].Split('_');
        loadObjNames[2] = string.Empty;
        loadObjNames[3] = string.Empty;
        
        // Indices 2 and 3 are emptied, and the three underscores left between them collapse to
        // one. Only the last path segment changes.
        folderOnlyPath[folderOnlyPath.Length - 1] =  string.Join("_", loadObjNames).Replace("___", "_");
        return string.Join("/", folderOnlyPath);
    }

    public void Load(string path, ZnCallback.DefaultCallback cbLoadEnd)
    {
        _cbLoadEnd = cbLoadEnd;
        _xmlPath = path;

        // 情報ロード
        XmlLoader loader = new XmlLoader();
        // The request uses the converted path while _xmlPath keeps the original;
        // _selectBgInfoXmlNode later uses that original to pick the matching entry.
        loader.load(_safeConvPathToScenarioCoursePath(_xmlPath), _cbInfoLoaded);
    }

    public pumpkin.geom.Rectangle GetRect(string name)
    {
        // Returns the rectangle of the first entry with that name, or null when no entry matches.
        foreach (BGParamRect rectData in _aRectDataList)
        {
            if (rectData.m_name == name)
            {
                return rectData.m_rect;
            }
        }
        return null;
    }

    public void pause(bool bPause)
    {
        // Pauses nest: each pause(true) needs a matching pause(false) before isScroll can be true
        // again.
        if (bPause)
        {
            _pauseCount++;
        }
        else
        {
            _pauseCount--;
        }
        DebugUtil.assert(_pauseCount >= 0, "BGInfo.as:ポーズ解除が必要以上に呼ばれています");
        return;
    }

    // スクロール強制設定
    // イベントなど特殊に動かしたいときに
    public void setScrollPos(float pos)
    {
        _scrollPos = pos;
        // Setting both keeps m_scrollDiff at 0, so adjustScrollObject does not shift objects for
        // the jump.
        _scrollPrev = pos;
    }

    // こればスクロールタイプのオブジェクトを一括設定します
    // 各BG等で備えているオブジェクトは下記
    // BGParamInfo BGParamSlice BGAnime ScrollSprite
    public void adjustScrollObject(System.Collections.ArrayList aScrObj)
    {
        adjustScrollObject(aScrObj, false);
    }

    public void adjustScrollObject(System.Collections.ArrayList aScrObj, bool bForceSet)
    {
        AsPoint movePos = new AsPoint(m_scrollDiff, 0f);
        foreach (IScrollObject scrollObj in aScrObj)
        {
            // Objects that follow the scroll themselves are moved only when the course stops
            // background scrolling or bForceSet is passed. All other objects move by the x
            // difference every call.
            if (scrollObj.m_bScrollFollow == false || _bStopScroll || bForceSet)
            {
                scrollObj.addScrollPos(movePos);
            }
        }
    }

    public pumpkin.geom.Matrix calcScaleMatrix(float scale)
    {
        return _calcScreenMatrix(scale);
    }

	public delegate UnityEngine.Object Load_cdLoadedInfoCallback();


    // コース長の調整
    public void changeScrollLength(int width)
    {
        // 調整する画像幅の作成
        float leaveWidth = 1024f;
        // Example: a width of 3072 gives a scroll length of 2048. Widths below 1024 give a
        // negative length.
        _scrollLength = width * 1.0f - leaveWidth;
    }

    // スクロールスピード減算
    public void setScrollSpeedScale(float scale)
    {
        // Scales the current carriage speed; for example, 0.5 halves it until the next reset.
        _scrollSpeed = ProfileSystem.m_profileUser.m_carriage.getSpeed() * scale;
    }

    public int m_scrollSpeed
    {
        // The float speed is converted to int through AScomp.toInt.
        get { return AScomp.toInt(_scrollSpeed); }
    }

    private System.Collections.ArrayList _aBgInfo;

    private XMLNode _selectBgInfoXmlNode(XmlLoader loader)
    {
        if (_isScenarioCourse(_xmlPath) == false)
        { // 汎用コース操作
            return loader.m_xml;
        }

        // シナリオ用コースの操作
        // distinguish BGObj
        string[] splited = _xmlPath.Split('/');
        // Takes the file name up to bg_info; x_y_0_1_bg_info.xml gives x_y_0_1_.
        string partsName = splited[splited.Length-1].Split(new string[]{"bg_info"}, System.StringSplitOptions.None)[0];

        // 最適なlinkの取得
        string matchedLink = null;
        XMLNodeList linkNodeList = loader.m_xml.elements("link");
        foreach(XMLNode linkNode_ in linkNodeList.xml(0).elements("rec"))
        { 
            // The first rec whose key occurs in that name wins, and only the first link element is
            // searched.
            if (partsName.Contains(linkNode_.attribute("key")) == true)
            {
                matchedLink = linkNode_.attribute("val");
                break;
            }
        }

        // 一致した情報(BGInfo)を返す
        XMLNodeList linkedBgInfoNodeList = loader.m_xml.elements("bgInfo");
        // Returns the first bglist of the first rec whose key equals the matched link value, or
        // null when none does.
        foreach(XMLNode linkedBgInfo in linkedBgInfoNodeList)
        {
            foreach(XMLNode bgInfoNode_ in linkedBgInfo.elements("rec"))
            {
                if (matchedLink == bgInfoNode_.attribute("key"))
                { return bgInfoNode_.elements("bglist").xml(0); }
            }
        }

        // 一致するものなし
        return null;
    }

    private void _cbInfoLoaded(XmlLoader loader)
    {
        XMLNode bgInfoNode = _selectBgInfoXmlNode(loader);

        // ループ情報取得
        XMLNodeList loopNode = bgInfoNode.elements("loop");
        // Attribute values other than "true" count as false for looping and for the no-scroll
        // flag.
        _bLoop = loopNode.attribute("type") == "true";
        _bStopScroll    = loopNode.attribute("bBgNoScroll") == "true";
        _mystifyType    = AScomp.toInt(loopNode.attribute("mystify"));

        _aBgInfo = new System.Collections.ArrayList();

        // bg情報設定
        XMLNodeList bgNode = bgInfoNode.elements("bg");
        int bgNum = bgNode.length();

        for (int cnt = 0; cnt < bgNum; cnt++)
        {
            XMLNodeList sliceNode = (bgNode[cnt] as XMLNode).elements("slice");
            int sliceNum = sliceNode.length();
            string type = (bgNode[cnt] as XMLNode).attribute("type");
            for (int cnt2 = 0; cnt2 < sliceNum; cnt2++)
            {
                // One BGParamInfo per slice, tagged with its bg element's type. Each one calls
                // _cbLoaded when it finishes loading.
                BGParamInfo info = new BGParamInfo(sliceNode[cnt2] as XMLNode, type, _cbLoaded);
                _aBgInfo.Add(info);
            }
        }

        loader.release();
    }

    private void _cbLoaded()
    {
        // Runs once per finished slice, and goes on only when the list is non-empty and every
        // BGParamInfo reports m_bLoaded.
        if (_aBgInfo.Count == 0)return;
        // 全部読込済みのときにしかよばれないはず
        foreach (BGParamInfo bgInfo in _aBgInfo)
        {
            if (!bgInfo.m_bLoaded)return;
        }

        _bgAnimeData = new BGAnimeData(4);
        BGParamData farData = new BGParamData(0);
        BGParamData nearData = new BGParamData(1);
        BGParamData gingaData = new BGParamData(2);
        BGParamData taskData = new BGParamData(3);
        float maxScrollWidth = 0.0f;
        foreach (BGParamInfo bgInfo in _aBgInfo)
        {
            switch (bgInfo.m_type)
            {
                case 0:
                    farData.m_index = farData.addData(bgInfo.getData(), farData.m_index);
                    break;
                case 1:
                    nearData.m_index = nearData.addData(bgInfo.getData(), nearData.m_index);
                    break;
                case 2:
                    {
                        // BGにくっつくパーツ
                        taskData.addData(bgInfo.getSubData(), gingaData.m_index);
                        gingaData.m_index = gingaData.addData(bgInfo.getData(), gingaData.m_index);
                        // Only type 2 widths count toward the scroll length.
                        maxScrollWidth += bgInfo.m_maxWidth;
                    }
                    break;
                case 3:
                    // 天の川用パーツ
                    taskData.m_index = taskData.addData(bgInfo.getData(), taskData.m_index);
                    break;
                case 4:
                    _bgAnimeData.addData(bgInfo.getData(), 0.0f);
                    break;
            }
			
			if(bgInfo.getRectData() != null){
				_aRectDataList.AddRange (bgInfo.getRectData ());
			}
        }
        // タスク背景生成
        _aBgDataList = new System.Collections.ArrayList();
        // The list order is far, near, ginga, task; anime data is kept separately in _bgAnimeData.
        _aBgDataList.Add(farData);
        _aBgDataList.Add(nearData);
        _aBgDataList.Add(gingaData);
        _aBgDataList.Add(taskData);
        changeScrollLength(AScomp.toInt(maxScrollWidth));

        if (_cbLoadEnd != null)
        {
            _cbLoadEnd();
            // The callback is cleared after one call, so a later run of this method rebuilds the
            // data without notifying again.
            _cbLoadEnd = null;
        }
    }
	
	private pumpkin.geom.Matrix _calcScreenMatrix(float scale){
		pumpkin.geom.Matrix matrix = new pumpkin.geom.Matrix ();
		pumpkin.geom.Matrix translate = _localMatrix.clone();
		matrix.a = scale;
		matrix.d = scale;
		// A translation of (1 - scale) times the offset keeps the offset point fixed, since scale
		// × o + (1 - scale) × o = o. With scale 1.25 and offset y 432, ty is -108.
		float offsetBase = 1f - scale;
		matrix.tx = offsetBase * _screenScaleOffset.x;
		matrix.ty = offsetBase * _screenScaleOffset.y;
		// The local matrix is cloned so concat leaves _localMatrix unchanged.
		translate.concat (matrix);
		return translate;
	}
}
