/*
 * Shows a small area map as a Sprite. It loads one map clip per world and area pair, shows flag
 * icons and travelled roads from profile data, and lays symbol clips over base positions. Symbols
 * placed by setSymbol are keyed by base id, split into camp and non-camp dictionaries. Symbols
 * from addSymbol and addSymbolByPoint go into dictionaries keyed by count. Rula marks placed by
 * setSymbol also get a registered ButtonBase; its click, over and out events are traced back to a
 * base id and passed to the callbacks given to setRulaMarkCallback. Changing the map clears all
 * symbols.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.swf;

public class MiniAreaMap: Sprite 
{
    /// <summary>
    /// Library path that every symbol clip is created from; the map clips themselves come from a
    /// path chosen in setWorldAndArea.
    /// </summary>
    public const string RESOURCE_PATH = "map/miniAreaMap/minimapBase.swf";

    // シンボルタイプ 
    public const int SYMBOL_TYPE_INVALID = 0; // ゴミ
    /// <summary>
    /// Flag symbols are not created anew: each one reuses the single _pointMc, so placing a second
    /// flag moves the same clip to the new spot.
    /// </summary>
    public const int SYMBOL_TYPE_FLAG = 1; // フラグ
    public const int SYMBOL_TYPE_FLAG_ORDER = 2; // フラグ優先度
    public const int SYMBOL_TYPE_AREA = 3; // マップエリア
    public const int SYMBOL_TYPE_MARK = 4; // 地点マーク
    public const int SYMBOL_TYPE_RULA_MARK = 5;	// ルラの地点マーク

	/// <summary>
	/// Both start at -1, so the constructor's first setWorldAndArea call sees a different map and
	/// loads it, unless both ids passed are -1.
	/// </summary>
	private int _worldId = -1;
	private int _areaId = -1;

    /// <summary>
    /// Current map clip; symbols are added as its children, and base positions are read from its
    /// "iconMc" child.
    /// </summary>
    private MovieClip _baseMc = null; // ベースのムービークリップ
    /// <summary>
    /// Symbols from setSymbol for CAMP bases, keyed by base id; clearSymbol leaves the key in place
    /// with a null value.
    /// </summary>
    private Dictionary<int, MovieClip> _aSetSymbolMc = new Dictionary<int, MovieClip>();	// シンボルのムービークリップ
	/// <summary>
	/// Symbols from addSymbol and addSymbolByPoint for CAMP bases, keyed 0, 1, 2… by insertion
	/// count, so they can only be removed all at once by clearAllSymbol.
	/// </summary>
	private Dictionary<int, MovieClip> _aAddSymbolMc = new Dictionary<int, MovieClip>();	// シンボルのムービークリップ
	/// <summary>
	/// The two dictionaries below mirror the two above for every base type other than CAMP.
	/// </summary>
	private Dictionary<int, MovieClip> _aSetDungeonMc = new Dictionary<int, MovieClip>();	// シンボルのムービークリップ
	private Dictionary<int, MovieClip> _aAddDungeonMc = new Dictionary<int, MovieClip>();	// シンボルのムービークリップ

	/// <summary>
	/// Buttons for rula marks placed by setSymbol, keyed by base id; _notifyMarkSymbolClick
	/// searches these to turn a pressed button back into a base id.
	/// </summary>
	private Dictionary<int, ButtonBase> _aCampSymbolButton = new Dictionary<int, ButtonBase>();
	private Dictionary<int, ButtonBase> _aDungeonSymbolButton = new Dictionary<int, ButtonBase>();

	/// <summary>
	/// Created on the first symbol request and shared by all flag symbols; clearAllSymbol only
	/// detaches it and keeps it for reuse.
	/// </summary>
	private MovieClip _pointMc = null;	// フラグ点
	/// <summary>
	/// Targets of the rula mark button events, set by setRulaMarkCallback; a null one makes that
	/// event do nothing.
	/// </summary>
	private setRulaMarkCallbackCallback _cbRulaMarkClick = null;
	private setRulaMarkCallbackCallback _cbRulaMarkOver = null;
	private setRulaMarkCallbackCallback _cbRulaMarkOut = null;

	public MiniAreaMap(int worldId, int areaId)
	{
		setWorldAndArea(worldId, areaId);
	}

	/*ファイナライズ*/
	public void release()
	{
		// Teardown is final: the symbol and button dictionaries end up null, so this must be the
		// last call on the object, and any later symbol call would dereference them.
		_cbRulaMarkClick = null;
		_cbRulaMarkOver = null;
		_cbRulaMarkOut = null;

		this.clearAllSymbol();
		
		// The flag clip may already have been detached by clearAllSymbol, so its parent is checked
		// first.
		if (_pointMc != null && _pointMc.parent != null)
		{
			_pointMc.parent.removeChild(_pointMc);
		}
		
		this.removeChild(_baseMc);
		_baseMc = null;
		_pointMc = null;

		// 辞書のクリア
		_aSetSymbolMc = null;
		_aAddSymbolMc = null;
		_aSetDungeonMc = null;
		_aAddDungeonMc = null;

		if (_aCampSymbolButton != null)
		{
			foreach (var _button in _aCampSymbolButton.Values)
			{
				ButtonManager.getInstance().delButton(_button , true);
			}
			_aCampSymbolButton = null;
		}
		if (_aDungeonSymbolButton != null)
		{
			foreach (var _button in _aDungeonSymbolButton.Values)
			{
				ButtonManager.getInstance().delButton(_button , true);
			}
			_aDungeonSymbolButton = null;
		}
	}

	// 地図の変更
	public void setWorldAndArea(int worldId, int areaId)
	{
		// すでに表示されているマップなら変更しない
		if (_worldId != worldId || _areaId != areaId)
		{
			// 地図が見つからなければ抜ける
			WorldAreaInfo info = AreaMapFlagManager.getInstance().getWorldAreaInfo(worldId , areaId);
			DebugUtil.assert(info != null , "MiniAreaMap.as:93");
			// The unique name is both the symbol name of the map clip inside the swf and the key
			// for choosing which swf to load.
			string uniqueName = info.m_uniqueName;
			DebugUtil.assert(uniqueName != null , "MiniAreaMap.as:95");
			DebugUtil.assert(uniqueName != string.Empty , "MiniAreaMap.as:96");

			// The ids are stored before loading, so isWorld and the button callbacks report the
			// new map.
			_worldId = worldId;
			_areaId = areaId;

			// 管理している地図データを破棄する
			if (_baseMc != null)
			{
				// The old map clip is detached before the new one is made; its symbols are cleared
				// at the end of the method, which also happens when the map is unchanged.
				this.removeChild(_baseMc);
				_baseMc = null;
			}

			// リソースパス
			string _pathSwf = "miniAreaMap/w01_minimap.swf";
			// Most maps share w01_minimap.swf; only these two unique names load their own files,
			// e.g. "w99_turtleMc" loads "map/miniAreaMap/w99_turtle.swf".
			if (uniqueName == "w99_slimeMc")
			{
				_pathSwf = "miniAreaMap/w99_slime.swf";
			}
			else if (uniqueName == "w99_turtleMc")
			{
				_pathSwf = "miniAreaMap/w99_turtle.swf";
			}

			// 新しい地図を設定
			_baseMc = ResourceManager.getInstance().createResource(uniqueName , "map/" + _pathSwf);
			
			DebugUtil.assert(_baseMc != null , "MiniAreaMap.as:110");
			// Flag icons and getBasePoint both read the "iconMc" child, so a map without it can't
			// be used.
			DebugUtil.assert(_baseMc.getChildByName("iconMc") != null , "MiniAreaMap.as:111");

			this.addChild(_baseMc);

			// フラグしているか
			var flagDataList = AreaMapFlagManager.getInstance().getFlagDataArrayByArea(_worldId, _areaId);
			// Each flag of this area maps to the icon "obj" plus its id padded to three digits
			// (flag 7 gives "obj007"). A nonzero value shows the icon and zero hides it; icons
			// with no flag data keep the visibility the clip was made with.
			foreach (AreaMapFlagData data in flagDataList)
			{
				var name = Printf.printf("obj%03d", data.m_flagId);
				var childMc = _baseMc.getChildByTree("iconMc").getChildByName(name) as MovieClip;
				if (childMc != null)
				{
					if(data.m_value != 0)
					{
						childMc.visible = true;
					}
					else
					{
						childMc.visible = false;
					}
				}
			}


			// パーツ、ルートの表示非表示の初期化
			var iconList = ASutil.getChildList(_baseMc.getChildByName("moveMc") as MovieClip);
			// Every road under "moveMc" starts in its plain state: "partsMc" shown, "routeMc"
			// hidden.
			foreach (MovieClip chidMc in iconList)
			{
				if (chidMc.getChildByName("partsMc") != null)
					chidMc.getChildByName("partsMc").visible = true;
				if (chidMc.getChildByName("routeMc") != null)
					chidMc.getChildByName("routeMc").visible = false;
			}

			// 道の表示用データ?
			var data4RoadShow = ProfileSystem.m_profileUser.m_miniMap.getRoadData(_worldId , _areaId);
			// For each road id saved in the player's mini map data, the road param gives the child
			// name under "moveMc", and the two layers are swapped to show the route; names with no
			// clip are skipped.
			if (data4RoadShow != null)
			{
				// 表示してたら
				foreach (int flagId in data4RoadShow.m_aRoadId)
				{
					var data = ProfileSystem.getInstance().m_areaCampList.getRoadParam(flagId);
					var roadMc = _baseMc.getChildByTree("moveMc." + data.m_name) as MovieClip;
					if (roadMc != null)
					{
						if (roadMc.getChildByName("partsMc") != null)
							roadMc.getChildByName("partsMc").visible = false;
						if (roadMc.getChildByName("routeMc") != null)
							roadMc.getChildByName("routeMc").visible = true;
					}
				}
			}
		}
		
		// 設定していたシンボルは破棄
		this.clearAllSymbol();
	}

	// フラグの参照
	// baseId ... 拠点ID
	// type ... 拠点の種別
	// 拠点IDで指定している点のムービークリップを取得する
	// 使用していない場合はnullを返す
	private MovieClip _getBaseMovieClipByBaseId(int baseId, int type = 0)
	{
		// CAMP and any unknown type use "city%03d", and DANGEON uses "dungeon%03d"; e.g. base 12
		// of DANGEON looks up "iconMc.dungeon012". Returns null when the map has no such icon.
		var header = "";
		switch (type)
		{
			case (int)MapInfo.TYPE.CAMP:	header = "city%03d";
				break;
			case (int)MapInfo.TYPE.DANGEON:	header = "dungeon%03d";
				break;
			default:	header = "city%03d";
				break;
		}
		var objchildName = Printf.printf(header , baseId);
		MovieClip fieldMc = _baseMc.getChildByTree("iconMc." + objchildName) as MovieClip;

		// ポイント用のムービークリップが用意されていない場合がある

		return fieldMc;
	}
    
	// シンボルを作成する
	// point ... 設置する座標
	// symbolType ... シンボルタイプ(MiniMap参照)
	private MovieClip _createSymbolMovieClipByPoint(AsPoint point, int symbolType)
    {
		// 移動ポイントがなければ作る
		if (_pointMc == null)
		{
			// リソースを関数でとる！
			_pointMc = ResourceManager.getInstance().createResource("pointMc", RESOURCE_PATH);
		}

		// シンボルを初期化
		MovieClip symbolMc = null;

		// シンボルによってインスタンスを分ける
		if (symbolType == SYMBOL_TYPE_FLAG)
		{
			// Flag symbols return the shared _pointMc itself, so setting x and y below moves it,
			// and addChild puts it on the current map.
			symbolMc = _pointMc;
		}

		// オーダー拠点のシンボルを生成
		else if (symbolType == SYMBOL_TYPE_FLAG_ORDER)
		{
			// リソースを関数でとる！
			symbolMc = ResourceManager.getInstance().createResource("orderMc", RESOURCE_PATH);
		}

		// マップエリアのシンボルを生成
		else if (symbolType == SYMBOL_TYPE_AREA)
		{
			// リソースを関数でとる！
			symbolMc = ResourceManager.getInstance().createResource("areaMc", RESOURCE_PATH);
		}
		// 地点のシンボルを生成
		else if (symbolType == SYMBOL_TYPE_MARK)
		{
			// リソースを関数でとる！
			symbolMc = ResourceManager.getInstance().createResource("markMc", RESOURCE_PATH);
		}
		// ルラ地点のシンボルを生成
		else if (symbolType == SYMBOL_TYPE_RULA_MARK)
		{
			// リソースを関数でとる！
			symbolMc = ResourceManager.getInstance().createResource("rulaMarkMc", RESOURCE_PATH);
		}
		else
		{
			// An unknown type leaves symbolMc null, which the next assert then reports.
			DebugUtil.assert(false, "MiniAreaMap.as:185"); // ありえない分岐をするならエラー
		}
		DebugUtil.assert(symbolMc != null, "MiniAreaMap.as:186");

		// シンボルが求まったら設置する
		symbolMc.x = point.x;
		symbolMc.y = point.y;
        // Symbols live in _baseMc's coordinate space, which is why getBasePoint converts icon
        // positions out of iconMc's scale and offset.
        _baseMc.addChild(symbolMc);

		return symbolMc;
	}
    
	/*
	 * シンボルを作成する
	 * baseId ... 設置する拠点
	 * symbolType ... シンボルタイプ
	 */
	private MovieClip _createSymbolMovieClip(int baseId, int symbolType, int type = (int)MapInfo.TYPE.CAMP)
    {
		// 拠点IDで指定している点のムービークリップを取得する
		AsPoint point = this.getBasePoint(baseId, type);
		// A base with no icon on this map yields null, and callers then place nothing.
		if (point != null)
		{
			return this._createSymbolMovieClipByPoint(point, symbolType);
		}
		return null;
	}
    
	/*
	 * 辞書に格納しているシンボルを一括削除する
	* aSymbolMc ... 指定するシンボルリスト(_aSetSymbolMcや、_aAddSymbolMc)
	 */
	private void _removeSymbolMovieClipArray(Dictionary<int, MovieClip> aSymbolMc)
    {
		// Clips are only detached; the caller replaces the dictionary itself. Null values left by
		// clearSymbol are skipped.
		DebugUtil.assert((aSymbolMc != null), "MiniAreaMap.as:203");

		// 辞書に格納しているシンボルを一括削除する
		foreach (MovieClip mc in aSymbolMc.Values)
		{
			if (mc != null && mc.parent != null)
			{
				mc.parent.removeChild(mc);
			}
		}
	}

	/*
	 * 拠点IDでポイントを参照する
	* baseId ... 拠点ID
	 * type ... 拠点の種別定数
	 * 座標を返す。使用してない場合はnullを返す
	 */
	public AsPoint getBasePoint(int baseId, int type = (int)MapInfo.TYPE.CAMP)
    {
		MovieClip mc = this._getBaseMovieClipByBaseId(baseId, type);
		if (mc != null)
		{
			// フラグのvisibleは0になっている場合があるので、スケール・座標から求める。
			AsPoint point = new AsPoint();
			// The position comes from the transform, not visibility: iconMc scale times icon
			// position, plus iconMc offset; e.g. scaleX 0.5, icon x 200 and iconMc.x 30 give
			// 0.5*200+30 = 130.
			point.x = _baseMc.getChildByName("iconMc").scaleX * mc.x;
			point.y = _baseMc.getChildByName("iconMc").scaleY * mc.y;
			point.x += _baseMc.getChildByName("iconMc").x;
			point.y += _baseMc.getChildByName("iconMc").y;

			return point;
		}

		return null;
    }

    // フラグを設置する
    // baseId ... 設置する拠点ID
    // symbolType ... シンボルタイプ(MiniMap参照)
	// type ... 拠点の種別
	public void setSymbol(int baseId, int symbolType = SYMBOL_TYPE_FLAG , int type = (int)MapInfo.TYPE.CAMP)
    {
		// 管理している地図データが破棄済みなら無視
		DebugUtil.assert((_baseMc != null), "MiniAreaMap.as:223");

		// 設定してたら既存のシンボルを破棄
		clearSymbol(baseId, type);

		// シンボルを作成
		var mc = _createSymbolMovieClip(baseId, symbolType, type);

		// 拠点マップに合わせて辞書の格納先をかえる
		if (mc != null)
		{
			// clearSymbol has just removed any earlier symbol and button for this base and type,
			// so one base holds at most one set symbol.
			if (type == (int)MapInfo.TYPE.CAMP)
			{
				_aSetSymbolMc[baseId] = mc;

				// 地点マーカーの場合クリックでタッチできる用に
				if (symbolType == SYMBOL_TYPE_RULA_MARK)
				{
					// Only rula marks become buttons; the button wraps the symbol clip, and its
					// handlers find the base id by matching this button.
					_aCampSymbolButton[baseId] = new ButtonBase(
						mc,
						_cbMarkSymbolClick,
						_cbMarkSymbolOver,
						_cbMarkSymbolOut,
						null
					);
					ButtonManager.getInstance().addButton(
						_aCampSymbolButton[baseId],
						0,
						false
					);
				}
			}
			else
			{
				// Every type other than CAMP is stored here, keyed by base id alone, and its
				// button is reported back as DANGEON.
				_aSetDungeonMc [baseId] = mc;

				// 地点マーカーの場合クリックでタッチできる用に
				if (symbolType == SYMBOL_TYPE_RULA_MARK)
				{
					_aDungeonSymbolButton[baseId] = new ButtonBase(
						mc,
						_cbMarkSymbolClick,
						_cbMarkSymbolOver,
						_cbMarkSymbolOut,
						null
					);
					ButtonManager.getInstance().addButton(
						_aDungeonSymbolButton[baseId],
						0,
						false
					);
				}
			}
		}
    }

    // フラグを破棄する(setSymbolのシンボルを指定するバージョン)
    // baseId ... 破棄する拠点ID
	// type ... 拠点の種別
    public void clearSymbol(int baseId , int type = (int)MapInfo.TYPE.CAMP)
    {
		// The type picks the dictionaries exactly as setSymbol does: CAMP or everything else.
		MovieClip symbolMc = null;

		if (type == (int)MapInfo.TYPE.CAMP)
		{
			// 管理しているフラグが存在すれば破棄して、辞書から削除する
			if (_aSetSymbolMc.ContainsKey(baseId))
			{
				symbolMc = _aSetSymbolMc[baseId];
				// The key stays with a null value rather than being removed, so later loops over
				// this dictionary meet the null and skip it.
				_aSetSymbolMc[baseId] = null; // 辞書から削除
			}

			if (_aCampSymbolButton.ContainsKey(baseId))
			{
				ButtonManager.getInstance().delButton(_aCampSymbolButton[baseId] , true);
			}
		}
		else
		{
			// 管理しているフラグが存在すれば破棄して、辞書から削除する
			if (_aSetDungeonMc.ContainsKey(baseId))
			{
				symbolMc = _aSetDungeonMc [baseId];
				_aSetDungeonMc [baseId] = null; // 辞書から削除
			}

			if (_aDungeonSymbolButton.ContainsKey(baseId))
			{
				ButtonManager.getInstance().delButton(_aDungeonSymbolButton[baseId] , true);
			}
		}

		// Detaching is what takes the symbol off the map; for a flag this detaches the shared
		// _pointMc.
		if (symbolMc != null && symbolMc.parent != null)
		{
			symbolMc.parent.removeChild(symbolMc);
		}
    }

    // シンボルを設置する(ベースマップのフィールドIDを指定するバージョン)
    // baseId ... 設置する拠点
    // symbolType ... シンボルタイプ(MiniMap参照)
	// type ... 拠点の種別
	public void addSymbol(int baseId , int symbolType = SYMBOL_TYPE_FLAG , int type = (int)MapInfo.TYPE.CAMP)
    {
		// 管理している地図データが破棄済みなら無視
		DebugUtil.assert((_baseMc != null), "MiniAreaMap.as:258");

		// ベースのムービークリップのgetSから座標を取得
		var point = this.getBasePoint(baseId, type);

		// 座標を指定するversionを呼ぶ
		if (point != null)
		{
			// Bases with no icon on this map are skipped without notice.
			addSymbolByPoint(point, symbolType, type);
		}
    }

    /*
	 * シンボルを設置する(座標を指定するversion)。
     * point ... 設置する座標
     * symbolType ... シンボルタイプ(MiniMap参照)
	 * type ... 拠点の種別
     */
	public void addSymbolByPoint(AsPoint point , int symbolType = SYMBOL_TYPE_FLAG , int type = (int)MapInfo.TYPE.CAMP)
    {
		// Unlike setSymbol, nothing is cleared first, so repeated calls stack symbols; flag types
		// still reuse the single _pointMc.
		var symbolMc = _createSymbolMovieClipByPoint(point, symbolType);

		// 拠点マップに合わせて辞書の格納先をかえる
		if (symbolMc != null)
		{
			if (type == (int)MapInfo.TYPE.CAMP)
			{
				// The key is the current count, giving 0, 1, 2…; entries are never removed one by
				// one, so keys stay unique until clearAllSymbol replaces the dictionary.
				_aAddSymbolMc.Add(_aAddSymbolMc.Count, symbolMc);
			}
			else
			{
				_aAddDungeonMc.Add(_aAddDungeonMc.Count, symbolMc);
			}
		}
    }

    /*
	 * 全てのシンボルをクリアする
     * 辞書の内容をクリアする
     */
	public void clearAllSymbol()
    {
		// ベースで登録してたやつ
		this._removeSymbolMovieClipArray(_aSetSymbolMc);
		// New dictionaries replace the old ones after their clips are detached; the clips,
		// including _pointMc, are not destroyed.
		_aSetSymbolMc = null;
		_aSetSymbolMc = new Dictionary<int, MovieClip>();

		// 追加やつ
		this._removeSymbolMovieClipArray(_aAddSymbolMc);
		_aAddSymbolMc = null;
		_aAddSymbolMc = new Dictionary<int, MovieClip>();

		// ベースで登録してたやつ
		this._removeSymbolMovieClipArray(_aSetDungeonMc);
		_aSetDungeonMc = new Dictionary<int, MovieClip>();
		
		// 追加やつ
		this._removeSymbolMovieClipArray(_aAddDungeonMc);
		_aAddDungeonMc = new Dictionary<int, MovieClip>();

		// クリックするボタン
		foreach (var _button in _aCampSymbolButton.Values)
		{
			ButtonManager.getInstance().delButton(_button , true);
		}
		_aCampSymbolButton = new Dictionary<int, ButtonBase>();
		foreach (var _button in _aDungeonSymbolButton.Values)
		{
			ButtonManager.getInstance().delButton(_button , true);
		}
		_aDungeonSymbolButton = new Dictionary<int,ButtonBase>();
	}
	
	// ベースのムービークリップを取得
	public MovieClip m_baseMc
	{
		get{ return _baseMc; }
	}

    /// <summary>
    /// Receives the current world and area, the base id, and CAMP or DANGEON for the pressed mark.
    /// </summary>
    public delegate void setRulaMarkCallbackCallback(
		int worldId, int areaId, int baseId, int iconType
	);

	public bool isWorld(int worldId, int areaId)
	{
		return (_worldId == worldId && _areaId == areaId);
	}

	/// <summary>
	/// This can be called before or after marks exist, since the handlers read these fields when an
	/// event fires.
	/// </summary>
	public void setRulaMarkCallback
	(
		setRulaMarkCallbackCallback click,
		setRulaMarkCallbackCallback over,
		setRulaMarkCallbackCallback sout
	)
	{
		_cbRulaMarkClick = click;
		_cbRulaMarkOver = over;
		_cbRulaMarkOut = sout;
	}

	private void _notifyMarkSymbolClick
	(
		ButtonBase buttonMc, AsPoint pt,
		setRulaMarkCallbackCallback cbFunction
	)
	{
		// With no callback set, the event is dropped. Otherwise the pressed button is matched by
		// reference, first against camp buttons and then against the others, and each dictionary
		// calls cbFunction for its first match.
		if(cbFunction == null){ return; }

		foreach(var pair in _aCampSymbolButton)
		{
			var baseId = pair.Key;
			var _button = pair.Value;
			if(buttonMc == _button)
			{
				cbFunction(_worldId, _areaId, baseId, (int)MapInfo.TYPE.CAMP);
				break;
			}
		}
		foreach(var pair in _aDungeonSymbolButton)
		{
			var baseId = pair.Key;
			var _button = pair.Value;
			if(buttonMc == _button)
			{
				cbFunction(_worldId, _areaId, baseId, (int)MapInfo.TYPE.DANGEON);
				break;
			}
		}
	}

	/// <summary>
	/// The three handlers differ only in which stored callback they forward to.
	/// </summary>
	private void _cbMarkSymbolClick(ButtonBase buttonMc, AsPoint pt)
	{
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkClick);
	}
	private void _cbMarkSymbolOver(ButtonBase buttonMc, AsPoint pt)
	{
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkOver);
	}
	private void _cbMarkSymbolOut(ButtonBase buttonMc, AsPoint pt)
	{
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkOut);
	}

}
