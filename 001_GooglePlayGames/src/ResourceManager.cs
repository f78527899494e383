using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Linq;
using System.IO;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.display;
using Ionic.Zip;
using System.Text;
using System.Text.RegularExpressions;

//////////////////////////////////////////////////////////////////////////////////////////////
/// @class  ResourceManager
/// @brief  swfリソースのロードを統括します
///
//////////////////////////////////////////////////////////////////////////////////////////////
public class ResourceManager
{
	public const string ROOT_PATH = "";
	
	public const string UI_PATH = "main/";
	public const string USER_INTERFACE_PATH = "UserInterface/";
	
	public const string MAP_PATH = "map/";			// マップSWF格納フォルダ
	public const string MAP_BGINFO_PATH = "map/bgInfo/";// マップ背景データ格納フォルダ
	public const string MAP_SLICE_PATH = "map/slice/";	// スライスデータ格納フォルダ
	public const string MAP_SLICE_PATH_SWF = ResourceManager.MAP_SLICE_PATH;	// スライスデータ格納フォルダ
	public const string AREA_MAP_PATH = "map/AreaMap/";	// エリアMAP格納フォルダ
	public const string AREA_MAP_ICON_PATH = "map/AreaMap/icon/";	// エリアMAPアイコン格納フォルダ
	public const string AREA_MAP_DUNGEON_PATH = "map/AreaMap/dungeon/";	// エリアMAPアイコンダンジョン格納フォルダ
	public const string AREA_MINIMAP_PATH = "map/miniAreaMap/";
	public const string EFFECT_PATH = "Effect/";
	public const string MONSTER_PATH = "Monster/";			// モンスター格納フォルダ
	public const string MONSTER_ICON_PNG_PATH = "monsterIcon/";	// モンスター格納フォルダ
	public const string MONSTER_VS_ICON_PATH = "";			// モンスターVSアイコン格納フォルダ

	// キャラクタ格納フォルダ
	public const string CARRIAGE_PATH = "Carriage/";
	public const string SKILL_PATH = "Skill/";	// スキル格納フォルダ
	public const string ITEM_PATH = "item/";		// アイテム格納フォルダ
	public const string ITEM_PATH_BIG = "Item/";	// アイテム格納フォルダ
	public const string ITEM_ICON_PATH = "item/Icon/";	// アイテムアイコン格納フォルダ
	public const string SKILL_ICON_PATH = "skillIcon/";	// スキルアイコン格納フォルダ
	public const string NPC_PATH = "";			// NPC格納フォルダ
	public const string DUNGEON_PATH = "dungeon/";		// ダンジョン格納フォルダ
	
	// ファイル＆フォルダパス
	public const string SWF_RESOURCE_PATH = "SwfResource/";
	
	public const string QUEST_PATH = "quest/";
	public const string QUEST_SCRIPT_PATH = QUEST_PATH+"script/";
	public const string EVENT_PATH = "Event/";
	public const string EVENT_BG_PATH = EVENT_PATH+"Bg/";
	public const string EVENT_CHAR_PATH = EVENT_PATH+"Chr/";
	public const string EVENT_NOTIFICATION_PATH = "EventNotification/";
	
	// 	ギルド関係フォルダ
	public const string GUILD_PATH = "Guild/";
	public const string GUILD_ICON_PATH = GUILD_PATH + "icon/";
	public const string GUILD_PRIVILEGE_ICON_PATH = GUILD_PATH + "PrivilegeIcon/";
	public const string GUILD_RANKER_ICON_PATH    = GUILD_PATH + "rankerIcon/";
	

	// ユーザ認証関係フォルダ
	public const string PLAYER_PROFILE_PATH = "Profile/";
	public const string PLAYER_PROFILE_PASSENGER_PATH = "Profile/Passenger/";

	// ユーザシンボル関係フォルダ
	public const string USER_SYMBOL_PATH = "UserSymbol/";
	public const string USER_SYMBOL_SiZE_L_PATH = "UserSymbol/symbol_L/";

	public const string BATTLE_PATH = "battle/";
	public const string BATTLE_MINIMAP_PATH = "battle/minimap/";
	public const string RAIDBOSS_PATH = "RaidBoss/";

	public const string NOTICE_PATH = "Notice/";
	public const string BOSS_PATH = "boss/";
	public const string MINIGAME_PATH = "MiniGame/";
	public const string CAPTION_PATH = "Caption/";	// 字幕関連
	
	public const string ACCESSORY_PATH = "Accessory/";
	public const string VIEWER_PATH = "Viewer/";
	public const string PARAMETER_PATH = "parameter/";
	public const string CART_LEVEL_PATH = "cart_level/";
	public const string ARENA_PATH = "arena/";
	public const string LOGIN_BANNER_PATH = "loginBanner/";
	public const string INFORMATION_PATH = "information/";
	public const string OTHER_MENU_PATH = "OtherMenu/";
	public const string BATTLE_FORMATION_PATH = "BattleFormation/";
	public const string MESSAGE_PATH = "message/";
	public const string FACILITIES_MESSAGE_PATH = "message/facility/";
	public const string EXPEDITION_PATH = "Expedition/";
	
	// チーム系
	public const string TEAM_PATH = "Team/";

	// ロゴ
	public const string LOGO_ICON_PATH = "logo/";
	
	public const string SOUND_SE_ID = "%seid%";
	public const string SOUND_PATH = "sound/";
	
	// EMBED用ディレクトリ
	public const string EMBED_PATH = "";

	// コンストラクタ
	private ResourceManager() 
	{
		m_patcher = new Patcher( new ConsoleLogger() );
	}
	
	//------------------------------------------------------------------------
	// アセスインスタンス
	//------------------------------------------------------------------------
	private static ResourceManager _inscance = null;
	public static ResourceManager getInstance()
	{
		if( _inscance == null ) {
			_inscance = new ResourceManager();
		}
		return _inscance;
	}
	
	public void initialize()
	{
	}
		

	public void control()
	{
		const int LOAD_NUM_PER_FRAME = 2;
	
		var loaders = new List<IResourceLoader>(_loaders);
		
		var loadTask = LOAD_NUM_PER_FRAME;
		foreach(var loader in loaders) {
			if( ! loader.preloadNext(load) ) {
				loadTask--;
				if(loadTask <= 0) break;
			}
		}
	}
	
	public void loadCancelAll()
	{
		//処理保険:ロード配列ループ中に配列を書き換えて壊れるのを防止
		var loaders = new List<IResourceLoader>(_loaders);
		foreach(var loader in loaders) {
			if( loader.m_bLoaded) continue;
			loader.unload();
			_loaders.Remove(loader);
		}
	}
	
	public string addMiddlePath( string filename )
	{
		if( filename.IndexOf( "http://" ) != -1 ||
			filename.IndexOf( "file://" ) != -1
		  ){
			return filename;
		} else if( filename.IndexOf( ".swf" ) != -1 ) {
			filename = "Swf/" + filename;
		} else if( filename.IndexOf( ".png" ) != -1 ) {
			filename = "Png/" + filename;
		} else if( filename.IndexOf(".akb" ) != -1 ){
			filename = "Sound/" + filename;
		} else if( filename.IndexOf(".prefab") == -1 ) {
			filename = "bin/" + filename;
		}
		return filename;
	}
	
	public string convSwfPathName( string swfpath )
	{
		if( swfpath.IndexOf( "http://" ) != -1 ||
			swfpath.IndexOf( "file://" ) != -1 ||
			swfpath.IndexOf( ".swf" ) == -1
		  ){
			return swfpath;
		}
		
		swfpath = swfpath.Replace( "\\", "/" );
	
		string	armPath = swfpath;
		string	topPath = swfpath.Substring( 0, swfpath.IndexOf( "/" ) +1 );
		string	rootFileName = swfpath.Replace( topPath, "" );
		if( rootFileName.IndexOf( ".swf" ) != -1 ) {
			//	extract token
			int	lastSlash = rootFileName.LastIndexOf( "/" ) +1;
			string	head = rootFileName.Substring( 0, lastSlash );
			var tail = rootFileName.Substring(lastSlash);
			
			string	swfname = "Swf_" +head.Replace( "/", "_" ) + tail;
			armPath = topPath + head + swfname;
		} else {
			armPath = topPath + rootFileName;
		}
		
		return armPath;
	}
	
	//==============================================================
	// リソースロード
	//==============================================================

	/// <summary>
	/// リソースロード
	/// </summary>
	/// <returns>エラー発生時にnull</returns>
	public IResourceLoader load( string filename, System.Action<IResourceLoader> cbLoadEnd = null, System.Action<IResourceLoader> cbError = null, bool bSkipLoadWait = false)
	{
		// サウンドSE挙動対応 / サウンドSW挙動対応
		if(filename.Contains( SOUND_SE_ID ) ) {
			//受け取った再生リクエストからファイル名を取得する
			var seIdString = filename.Replace(SOUND_SE_ID, string.Empty);
			AsSoundManager.getInstance().loadSeResource(Convert.ToInt32(seIdString), false);
			return null;
		}
		
		// エラー時コールバックが指定されていない場合は、エラーが起きた事を表示する関数を設定しておく。
		if(cbError == null) {
			cbError = _cbDefaultLoadError;
		}
		
		var loader = _selectLoader(filename);
		if(loader != null) {
			loader.load( filename, cbLoadEnd, cbError);
			loader.m_bSkipLoadWait = bSkipLoadWait;
			return loader;
		}
		
		var newLoader = _createLoader( filename );
		newLoader.load( filename, cbLoadEnd, cbError );
		newLoader.m_bSkipLoadWait = bSkipLoadWait;
		
		_loaders.Add( newLoader );
		return newLoader;
	}
	
	private IResourceLoader _selectLoader( string filePath )
	{
		return _loaders.FirstOrDefault( (a) => a.containsPath(filePath) == true );
	}
	
	public List<IResourceLoader> loadArray( System.Collections.ArrayList aFile )
	{
		var loaders = new List<IResourceLoader>();
		foreach( string str in aFile ) {
			loaders.Add(load( str ));
		}
		return loaders;
	}
	
	/// <summary>
	/// プリロード
	/// </summary>
	/// <param name='filename'>
	/// 登録リソース名
	/// </param>
	public IResourceLoader preload( string filename )
	{
		// サウンドSE挙動対応 / サウンドSW挙動対応
		if(filename.Contains( SOUND_SE_ID ) ) {
			//受け取った再生リクエストからファイル名を取得する
			var seIdString = filename.Replace(SOUND_SE_ID, string.Empty);
			filename = SoundData.selectSeBandleFileName(Convert.ToInt32(seIdString));
		}

		var loader = _selectLoader(filename);
		if(loader != null) return null;
		
		if( ! canPreloadFilePath(filename) ) {
			return null;
		}
		
		var newLoader = _createLoader( filename );
		newLoader.preload();
		_loaders.Add( newLoader );
		return newLoader;
	}
	
	/// <summary>
	/// プリロード
	/// </summary>
	/// <param name='aFile'>
	/// 登録リソース名配列
	/// </param>
	public List<IResourceLoader> preloadArray( System.Collections.ArrayList aFile )
	{
		var loaders = new List<IResourceLoader>();
		foreach( string str in aFile ) {
			var loader = preload(str);
			if(loader != null) {
				loaders.Add(loader);
			}
		}
		return loaders;
	}
	

	/// <summary>
	/// アンロード
	/// </summary>
	/// <param name='aFile'>
	/// ファイル名配列
	/// </param>
	public void unloadArray( System.Collections.ArrayList aFile )
	{
		foreach( string str in aFile ) {
			unload( str );
		}
	}

	/// <summary>
	/// アンロード
	/// </summary>
	/// <param name='fileName'>
	/// ファイル名
	/// </param>
	public void unload( string fileName )
	{
		IResourceLoader loader = _selectLoader(fileName);
		if (loader == null) {
			return;
		}
		if(loader.unload())	_loaders.Remove(loader);
	}
	
	/// <summary>
	/// 強制アンロード
	/// </summary>
	/// <param name='fileName'>
	/// ファイル名
	/// </param>
	public void forceUnload( string fileName )
	{
		IResourceLoader loader = _selectLoader(fileName);
		if (loader == null) {
			return;
		}
		if(loader.forceUnload()) _loaders.Remove(loader);
	}
	
	public void processUnload( string[] aNextResourceFileName )
	{
		var newLoader = new List<IResourceLoader>();
		
		var unloadTargetList = new List<IResourceLoader>();
		_loaders.ForEach(a => {
			if(!a.m_locked || !a.m_bLoaded) {
				unloadTargetList.Add(a);
			} else {
				newLoader.Add(a);
			}
		});
	
		//現状キャッシュサイズから利用可能な残サイズを算出
		var restCacheSize = m_cachedLoaderMax;
		newLoader.ForEach(a => restCacheSize -= a.m_size);
		
		unloadTargetList.Sort( (a,b) => b.m_cachePriority - a.m_cachePriority );
		var aNextFile = new List<string>(aNextResourceFileName);
		unloadTargetList.ForEach(a => {
			if( aNextFile.Any((filePath) => a.containsPath(filePath)) ) {
				restCacheSize -= a.m_size;
				newLoader.Add(a);
			} else if(0 < restCacheSize) {
				restCacheSize -= a.m_size;
				a.optimize();
				newLoader.Add(a);
			} else if(!a.forceUnload()) {
				newLoader.Add(a);
			}
		});

		_loaders = newLoader;
		
		McManager.Reset(); // apk用MC使い回しManager-See you !!
		AssetBundleServer.getInstance().unload(string.Empty);
	}
	
	/// <summary>
	/// リソースロード完了判定
	/// </summary>
	/// <returns>did end</returns>
	/// <param name="filename">File name.</param>
	public bool isLoaded( string filename = "" )
	{
		if( filename != string.Empty ) {
			var loader = _selectLoader(filename);
			if(loader != null) return loader.m_bLoaded;
			return false;
		}

		bool bLoadWait = false;
		_loaders.ForEach((IResourceLoader a) => {
			if(!a.m_bSkipLoadWait && ! a.m_bLoaded) {
				bLoadWait = true;
			}
		});

		return !bLoadWait && LoadingDisp.getInstance().isProgressEnd();
	}
	
	//指定配列に含まれるリソースがすべてロード完了済みか
	public bool isLoadedArray( System.Collections.ArrayList aFileName )
	{
		foreach( string str in aFileName ) {
			if( ! isLoaded( str ) ) return false;
		}
		return true;
	}
	
	//ロード失敗判定
	public bool isLoadErrorFinished( string filename )
	{
		var loader = _selectLoader(filename);
		if(loader == null)	return false;
		return loader.m_bErrorFinished;
	}

	// 内部リソースに含まれているか
	public bool isEmbedResource( string filename )
	{
		return EmbedResources.exists( filename );
	}
	
	//カレントバンドルストレージに含まれるリソースか
	public bool isPatchResource(string filename)
	{
		return m_patcher.exists(filename);
	}
	
	public string filePathToPatchFilePath(string filename)
	{
		if( filename.IndexOf( "http://" ) != -1 || filename.IndexOf( "file://" ) != -1 ) {
			return filename;
		}		

		var filePath = m_patcher.filePathToPatchFilePath(filename);
		return filePath;
	}
	
	public static bool canPreloadFilePath(string strName)
	{
		strName = strName.Replace( "\\", "/" );
		string _filename = getInstance().addMiddlePath(strName);
		
		//ローダーがswfの場合の処理
		string filename_Swf = getInstance().convSwfPathName(_filename);
		filename_Swf = EquestLoader.convEquestPathName( filename_Swf );
		filename_Swf = ScriptLoader.convScriptPathName( filename_Swf );
		string filename_Apk = filename_Swf;
		
		//ローダーがapkの場合の処理
		if( strName.Contains(".prefab") ){
			filename_Apk = "Android/" + filename_Swf + ".unity3d";
		}
		if(getInstance().isEmbedResource(_filename) || ! string.IsNullOrEmpty( getInstance().filePathToPatchFilePath(filename_Apk) ) ) {
			return true;
		}
		return false;
	}
	
	public int selectBundleVersion(string filename)
	{
		if( filename.Contains( "http://" ) || filename.Contains( "file://" ) ){
			return 1;
		}		
		
		return m_patcher.selectBundleVersion(filename);
	}
	
	public uint selectBundleCrc(string filename)
	{
		if( filename.Contains( "http://" ) || filename.Contains( "file://" ) ){
			return 0;
		}		
		
		return m_patcher.selectBundleCrc(filename);
	}

	/// <summary>
	/// リソース(SWF)からのMCインスタンス作成
	/// </summary>
	/// <returns>作成したMC 失敗したらnull</returns> 
	/// <param name="symbol">MC識別名</param>
	/// <param name="filename">リソース名</param>
	public MovieClip createResource( string symbol, string filename )
	{
		var loader = _selectLoader(filename);
		if(_useForceEmbed(filename)) {
			if(loader == null) {
				loader = _createLoader(filename);
				_loaders.Add(loader);
			}
			loader.forceEmbedLoad(filename, null, _cbDefaultLoadError);
			return loader.createMovieClip(symbol);
		} else if( ! isLoadErrorFinished(filename) && loader != null) {
			return loader.createMovieClip(symbol);
		}

		return null;		
	}

	public BitmapArk createBitmap( string filename )
	{
		var loader = _selectLoader(filename);
		if(_useForceEmbed(filename)) {
			if(loader == null) {
				loader = _createLoader(filename);
				_loaders.Add(loader);
			}
			loader.forceEmbedLoad(filename, null, _cbDefaultLoadError);
			return loader.createBitmap();
		} else if( ! isLoadErrorFinished(filename) && loader != null) {
			return loader.createBitmap();
		}

		return null;		
	}

	public byte[] createBytes( string filename )
	{
		var loader = _selectLoader(filename);
		if(_useForceEmbed(filename)) {
			if(loader == null) {
				loader = _createLoader(filename);
				_loaders.Add(loader);
			}
			loader.forceEmbedLoad(filename, null, _cbDefaultLoadError);
			return loader.createBytes();
		} else if( ! isLoadErrorFinished(filename) && loader != null) {
			return loader.createBytes();
		}

		return null;		
	}

	public XMLNode createXml( string filename )
	{
		var loader = _selectLoader(filename);
		if(_useForceEmbed(filename)) {
			if(loader == null) {
				loader = _createLoader(filename);
				_loaders.Add(loader);
			}
			loader.forceEmbedLoad(filename, null, _cbDefaultLoadError);
			return loader.createXml();
		} else if( ! isLoadErrorFinished(filename) && loader != null) {
			return loader.createXml();
		}

		return null;		
	}

	public UnityEngine.Object createMapPrefabAsset(string bundlePath, string assetPath)
	{
		var loader = _selectLoader(bundlePath);
		if( ! isLoadErrorFinished(bundlePath) && loader != null ) {
			return loader.createMapPrefabAsset( assetPath );
		}

		return null;		
	}
	
	//============================================================
	// embed
	//============================================================
	public UnityEngine.Object loadEmbed( string name )
	{
		string resName = Regex.Replace(name, ".prefab", string.Empty, RegexOptions.IgnoreCase );
		return Resources.Load( resName );
	}
	
	//============================================================
	// Patchリソース管理
	//============================================================
	
	public int m_cachedLoaderMax {
		get { return 10*1024*1024; }
	}
	public Patcher m_patcher { get; set; }
	
	public void setResourceBundleUrl( string url )
	{
		m_patcher.m_baseUrl = url + platformPrefix() + "/";
		m_patcher.localUpdate();
	}
	
	//============================================================
	// local control resource cache.
	//============================================================

	public void skipProcessUnload(string filename, bool bSkipUnload = true)
	{
		IResourceLoader loader = _selectLoader(filename);
		if (loader == null) return;
		
		loader.m_locked = bSkipUnload;
	}
	
	public bool m_bTutorialResourceLoad { get; set; }
	
	public void forceUnloadAllWherePatchUpdate()
	{
		_destroyLoaders.AddRange(_loaders);
		_loaders.Clear();
		_cachePurgeDispatcher.dispatch();
	}
	
	public void releaseDestroyLoaders()
	{
		_destroyLoaders.ForEach((a) => {
			if(a.m_locked) {
				a.m_locked = false;
			}
			a.forceUnload();
		});
		_destroyLoaders.Clear();
	}
	
	public void addLoadRefCount(string filename)
	{
		var loader = _selectLoader(filename);
		if(loader != null) loader.addLoadRefCount();
	}
	
	public void addResourceCachePurgeListener(EventDispatcher.EventCallback listenerFun)
	{
		_cachePurgeDispatcher.addListener(listenerFun);
	}
	
	public void removeResourceCachePurgeListener(EventDispatcher.EventCallback listenerFun)
	{
		_cachePurgeDispatcher.removeListener(listenerFun);
	}
	
	//============================================================
	//============================================================
	// プリフィクスを返す
	public static string platformPrefix()
	{
		#if UNITY_EDITOR
		#if UNITY_IPHONE
		return "ios";
		
		#elif UNITY_ANDROID
		return "and";
		
		#else
		return "and";
		#endif	
		
		#else
		#if UNITY_IPHONE
		return "ios";
		
		#elif UNITY_ANDROID
		return "and";
		
		#else
		return "and";
		
		#endif
		#endif
	}
	//============================================================
	//============================================================
	//============================================================
	// Private
	//============================================================
	//============================================================
	//============================================================

	private IResourceLoader _selectSwfLoader( string filename )
	{
		try {
			if(isLoadErrorFinished(filename)) return null;
			var loader = _selectLoader(filename);

			return loader;
			
		} catch( System.Exception ex ){
			DebugUtil.warning( "selectAssetBundle error." + ex);
		}
		return null;
	}

	private bool _useForceEmbed(string filename)
	{
		var exists = isEmbedResource(addMiddlePath(filename));
		var loader = _selectLoader(filename);
		var loaded = loader == null ? false : loader.m_bLoaded;
		return (exists && !loaded);
	}
	
	private void _cbDefaultLoadError( ResourceManager.IResourceLoader a)
	{
		ProcessMain.getInstance().dispLoadErrorDialog( MessageManager.getInstance().getMessage(2099) );
	}

	//============================================================
	private IResourceLoader _createLoader(string path)
	{
		return new PreloadResourceLoader(path);
	}

	private class PreloadResourceLoader : IResourceLoader
	{
		public PreloadResourceLoader( string preloadPath )
		{
			m_preloadPath = preloadPath;
			m_core = new ResourceLoader();
		}
		public void load(string filename, System.Action<IResourceLoader> cbLoadEnd, System.Action<IResourceLoader> cbError) { m_core.load(filename, cbLoadEnd, cbError); }
		public void forceEmbedLoad(string filename, System.Action<IResourceLoader> cbLoadEnd, System.Action<IResourceLoader> cbError) { m_core.forceEmbedLoad(filename, cbLoadEnd, cbError); }
		public bool unload() { return m_core.unload(); }
		public bool forceUnload() { return m_core.forceUnload(); }
		public MovieClip createMovieClip(string mcName) { return m_core.createMovieClip(mcName); }
		public BitmapArk createBitmap() { return m_core.createBitmap(); }
		public byte[] createBytes() { return m_core.createBytes(); }
		public XMLNode createXml() { return m_core.createXml(); }
		public UnityEngine.Object createMapPrefabAsset(string assetPath) { return m_core.createMapPrefabAsset(assetPath); }
		public bool hasAssetBundle() { return m_core.hasAssetBundle(); }
		public void addLoadRefCount() {	m_core.addLoadRefCount(); }
		public void optimize() { m_core.optimize(); }
		public bool containsPath(string uri) { return m_preloadPath == uri ? true : false; } 
		
		public bool m_bLoaded { get { return m_core.m_bLoaded; } }
		public bool m_bLoading { get { return m_core.m_bLoading; } }
		public bool m_bErrorFinished { get { return m_core.m_bErrorFinished; } }
		public bool m_locked { 
			get { return m_core.m_locked; }
			set { m_core.m_locked = value; }
		}
		public bool m_bSkipLoadWait {
			get { return m_core.m_bSkipLoadWait; }
			set { m_core.m_bSkipLoadWait = value;
					if(!value) { m_bPreload = false; } }
		} 
		public int m_size { get { return m_core.m_size; } }
		
		public bool m_bPreload { get; set; }
		private string m_preloadPath { get; set; }
		private IResourceLoader m_core { get; set; }
		
		public void preload()
		{
			m_bPreload = true;
			m_bSkipLoadWait = true;
		}
		
		public bool preloadNext(LoadDelegate loadDelegate)
		{
			if(!m_bPreload) return true;
			
			if(m_bLoaded) return true;
			if(m_bLoading) return false;
			loadDelegate(m_preloadPath, null, null, true);
			return false;
		}
		
		public int m_cachePriority {
			get { return m_core.m_cachePriority; }
		}
	}

	private class ResourceLoader : IResourceLoader
	{
		private const int _EMBED_RESOURCE_SIZE = 1024*300;
		
		private AbstractWWWLoader _wwwloader;
		
		public ResourceLoader()
		{
		}
		
		private static AssetBundleServer _assetBundleServer = AssetBundleServer.getInstance();

		//============================================================
		// リソースロード開始+cbFunc
		//============================================================
		private string _loadPath = string.Empty;
		private string _fileName = string.Empty;
		private string _bundleName = string.Empty;
		private bool _loacked = false;
		private bool _usedEmbed = false;
		private bool _usedPatch = false;
		private bool _movieClipCreated = false;
		private List<System.Action<IResourceLoader>> _cbLoadList = new List<System.Action<IResourceLoader>>();
		private List<System.Action<IResourceLoader>> _cbLoadErrorList = new List<System.Action<IResourceLoader>>();
		private int _loadCounter = 0;
		private float _lastLoadTime;
		
		public void load( string strName, System.Action<IResourceLoader> cbFunc = null, System.Action<IResourceLoader> cbError = null )
		{
			_lastLoadTime = Time.realtimeSinceStartup;
			_load(strName, cbFunc, cbError);
		}
		
		public void forceEmbedLoad( string fileName, System.Action<IResourceLoader> cbLoadEnd, System.Action<IResourceLoader> cbError)
		{
			_lastLoadTime = Time.realtimeSinceStartup;
			m_forceEmbed = true;
			_load(fileName, cbLoadEnd, cbError);
		}
	
		private void _load( string strName, System.Action<IResourceLoader> cbFunc, System.Action<IResourceLoader> cbError)
		{	
			++_loadCounter;
			
			strName = strName.Replace( "\\", "/" );
			_loadPath = strName;

			if( m_bLoaded ) {
				if(cbFunc != null) ASutil.GetMainDriver().AddDelayExec(()  => { cbFunc(this); return true; } );
				return ;
			}
			_cbLoadList.Add( cbFunc );
			_cbLoadErrorList.Add( cbError);

			if(m_bLoading) return;

			m_bLoading = true;
			m_bLoaded = false;
			m_bErrorFinished = false;
			m_locked = m_locked;

			string _filename = ResourceManager.getInstance().addMiddlePath(_loadPath);

			//ローダーがswfの場合の処理
			string filename_Swf = ResourceManager.getInstance().convSwfPathName(_filename);
			filename_Swf = EquestLoader.convEquestPathName( filename_Swf );
			filename_Swf = ScriptLoader.convScriptPathName( filename_Swf );
			
			//ローダーがapkの場合の処理
			string filename_Apk = filename_Swf;
			bool usedApkLoader = false;
			if( strName.Contains(".prefab") ){
				filename_Apk = "Android/" + filename_Swf + ".unity3d";
				usedApkLoader = true;
			}


			//パッチリソースに含まれているか
			string patchFileName = ResourceManager.getInstance().filePathToPatchFilePath(filename_Apk);
			
			var isDownloadResource = ! string.IsNullOrEmpty( patchFileName );
			if( isDownloadResource && ! m_forceEmbed) {
				_fileName = patchFileName;
				if(usedApkLoader) {
					_usedPatch = true;
					_loadAssetBundle(_fileName);
				} else {
					_urlload(_fileName);
				}
			} else if(ResourceManager.getInstance().isEmbedResource(_filename) || m_forceEmbed) {
				_usedEmbed = true;
				_fileName = _filename;
				//AssetBundleServerの処理に合わせて1フレーム待たせる。
				ASutil.GetMainDriver().AddDelayExec(()=>{
					m_bLoaded = true;
					m_bLoading = false;
					_localEndHandler(this);
					return true;
				});
			} else {
				if( strName.Contains("file:///") || strName.Contains("file://") || strName.Contains("http://") ){
					_urlload( strName );
					return;
				}
				_localErrorHandler( MessageManager.getInstance().getMessage(762) + "\nfile:" + strName, this);
			}
		}
		
		private void _loadAssetBundle(string strName)
		{
			_fileName = ResourceManager.getInstance().convSwfPathName(ResourceManager.getInstance().addMiddlePath(strName));
		    _bundleName = ResourceManager.getInstance().filePathToPatchFilePath(_fileName);
			m_locked = m_locked;
			
			if(_bundleName == string.Empty) DebugUtil.warning("empty url(" + strName + ")");
			_assetBundleServer.load(_bundleName, ResourceManager.getInstance().selectBundleVersion(_fileName), ResourceManager.getInstance().selectBundleCrc(_fileName));
			ASutil.GetMainDriver().AddDelayExec(()=>{
				if(!_assetBundleServer.isLoaded( _bundleName )) return false;
				
				if(_assetBundleServer.isError( _bundleName ))
				{
					m_bLoaded = true;
					m_bLoading = false;
					_localErrorHandler(_assetBundleServer.error( _bundleName ) + "\n _bundleName:" + _bundleName + "(" + _fileName + ")", this);
					m_bErrorFinished = true;
				}
				else
				{
					_localEndHandler(this);
					m_bLoaded = true;
					m_bLoading = false;
				}
				
				return true;
			});
		}

		private void _localEndHandler( ResourceManager.ResourceLoader swfLoader )
		{
			foreach( var cbFunc in _cbLoadList) {
				if(cbFunc != null) cbFunc(swfLoader);
			}
			_cbLoadList.Clear();
		}
		
		private void _localErrorHandler( string str, ResourceManager.ResourceLoader swfLoader)
		{
			foreach( var cbErr in _cbLoadErrorList) {
				if(cbErr == null) continue;
				cbErr(swfLoader);
			}
			_cbLoadErrorList.Clear();
		}

		//============================================================
		// リソースをアンロード（カウンタ利用） @return bool 完全アンロードならtrue
		//============================================================
		public bool unload()
		{
			// カウンタが 1以上, cache禁止でなければ 完全アンロードしない
			--_loadCounter;

			if( _loadCounter > 0 ) return false;
			
			if(_usedEmbed || m_locked) return false;

			if((_wwwloader as UniSwfLoader) != null) {
				(MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader).removeUniSwfLoader(_wwwloader as UniSwfLoader);
			}
			if( _wwwloader != null ){
				_wwwloader.release();
			}
			_wwwloader = null;

			var bundle = _assetBundleServer.select( _bundleName );
			if( bundle != null && _assetBundleServer.contains(_bundleName) ) {
				if( _assetBundleServer.canUnload( _bundleName ) ) {
					var brl = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;
					if( brl.bundles.IndexOf( bundle ) != -1 ) {
						brl.removeAssetBundle( bundle );
						MovieClipPlayer.unloadSwf( _swfUri() ); // キャッシュを保持したままAssetBundlesのアンロードを行うと、キャッシュのデータが残り続けてメモリーリークするため
					}
					_assetBundleServer.unload( _bundleName );
				}

				_assetBundleServer.unload( _bundleName );
			} else if(_movieClipCreated) {
				MovieClipPlayer.unloadSwf( _swfUri() ); // どのローダーか探すの面倒くさいのでやるだけやる
			}
			McManager.Reset();
			
			return true;
		}	

		//============================================================
		// リソースをアンロード（強制） @return bool 完全アンロードならtrue
		//============================================================
		public bool forceUnload()
		{
			if(m_locked) return false;
			
			_loadCounter = 1;
			unload();
			
			var bundle = _assetBundleServer.select(_bundleName);
			if( bundle != null && _assetBundleServer.contains(_bundleName) ) {
				if( _assetBundleServer.canForceUnload(_bundleName) ) {
					var brl = MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader;
					if( brl.bundles.IndexOf( bundle ) != -1 ) {
						brl.removeAssetBundle( bundle );
					}
				}
				_assetBundleServer.forceUnload( _bundleName );
			}
			
			//強制破棄の場合、上位に制御して破棄しているデータである

			return true;
		}
		
		
		public MovieClip createMovieClip(string mcName)
		{
			_movieClipCreated = true;
			
			var symbolName = string.Empty;
			if((_wwwloader as UniSwfLoader) != null) {
				symbolName = _swfUri() + ":" + mcName;
				(MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader).addUniSwfLoader(_wwwloader as UniSwfLoader);
			} else if(_usedEmbed) {
				symbolName = _swfUri() + ":" + mcName;
			}
			
			var rt = McManager.GetMc(symbolName);
			if(rt == null || rt.movieClipInfo == null) {
				rt = null;
			} else {
				ASutil.PrepareMc( rt ); // JIT InitClass
			}

			return rt;
		}
		
		private string _swfUri()
		{
			if((_wwwloader as UniSwfLoader) != null) {
				string[] tokens = _fileName.Split('/');
				return tokens[tokens.Length-1];
			} else {
				return ResourceManager.getInstance().convSwfPathName(_fileName);
			}
		}
		
		//============================================================
		// 共通化のためのリソース取得メソッド
		//============================================================
		public BitmapArk createBitmap()
		{
			Texture2D texture = null;
			
			if(_wwwloader==null && _usedEmbed) {
				var b = createBytes();
				WWWLoader.swapPow2( ref b );
				texture = WWWLoader.createTexture2d( b );
			} else {
				texture = _createAsset<Texture2D>(true);
			}
			
			return new BitmapArk( texture,texture.width,texture.height, "auto", true);
		}
		
		public byte[] createBytes()
		{
			var bytes = _createAsset<byte[]>();
			return bytes;
		}
		
		public XMLNode createXml()
		{
			byte[] b = createBytes();
			
			if (_wwwloader==null && _usedEmbed) {
			    b=PackFileLoader.decompressXml(b);
			}
			
			XMLParser parser = new XMLParser();
			return parser.Parse( Encoding.UTF8.GetString(b) );
		}
		
		public UnityEngine.Object createMapPrefabAsset(string bundleAssetPath)
		{
			return _createAsset<GameObject>(false, bundleAssetPath);
		}
		
		public bool hasAssetBundle()
		{
			var bundle = _assetBundleServer.select(_bundleName);
			return (bundle != null && _assetBundleServer.contains(_bundleName));
		}
		
		public void addLoadRefCount()
		{
			_loadCounter++;
			
			if(ResourceManager.getInstance().isPatchResource(_fileName) && !m_forceEmbed) _assetBundleServer.addLoadRefCount(_bundleName);
		}
		
		public void optimize()
		{
			//外部ファイルアクセスに関わるリソースの解放を行い
			//描画システムに関係のないメモリ領域だけ破棄保持する
			if(_usedEmbed && _movieClipCreated) _movieClipCreated = false;
			if(_wwwloader != null) _wwwloader.optimize();
			
			if((_wwwloader as UniSwfLoader) != null) {
				(MovieClipPlayer.rootResourceLoader as BuiltinResourceLoader).removeUniSwfLoader(_wwwloader as UniSwfLoader);
			}
		}
		
		public bool containsPath(string uri) { return _loadPath == uri ? true : false; }

		//============================================================
		// defer given request for expelling from LoaderQueue
		public void preload() {}
		public bool preloadNext(LoadDelegate loadDelegate) { return true; }
		//============================================================

		private AbstractWWWLoader _createLoader(string srcPath, string url)
		{
			if(url.Contains("http://")) {
				return new WWWLoader(url);
			}
			if(EquestLoader.isEquestPackPath(_loadPath)) {
				string[] tokens = _loadPath.Split('/');
				return new EquestLoader(url, tokens[tokens.Length-1]);
			}
			if(ScriptLoader.isScriptPackPath(_loadPath)) {
				string[] tokens = _loadPath.Split('/');
				return new ScriptLoader(url, tokens[tokens.Length-1]);
			}
			if(_loadPath.Contains(".png")) {
				return new PngBytesLoader(url);
			}
			if(_loadPath.Contains(".xml")) {
				return new XmlBytesLoader(url);
			}
			if(_loadPath.Contains(".swf")) {
				return new UniSwfLoader(url);
			}
			return new WWWLoader(url);
		}

		//============================================================
		// urlロードメソッド
		//============================================================
		private void _urlload( string url )
		{
			if(_wwwloader == null || _wwwloader.m_url != url) {
				if(_wwwloader != null) _wwwloader.release();
				_wwwloader = _createLoader(_loadPath, url);
				_wwwloader.request();
			}
			
			ASutil.GetMainDriver().AddDelayExec(()=>
			{
				if(_wwwloader == null) {
					m_bLoaded = true;
					m_bLoading = false;
					_localErrorHandler("url:" + url, this);
					m_bErrorFinished = true;
					return true;
				}
				
				if(!_wwwloader.m_isDone) return false;

				m_bLoaded = true;
				m_bLoading = false;

				if( !_wwwloader.m_isError ) {
					_localEndHandler(this);
				} else {
					// ロード失敗報せよ
					_localErrorHandler(_wwwloader.m_error + "\nurl:" + url, this);
					m_bErrorFinished = true;
					_wwwloader.release();
					_wwwloader = null;
				}
				
				return true;
			});
		}

		private T _createAsset<T>( bool bUseMainAsset = true, string bundleAssetPath = null) where T : class
		{
			try {if(_wwwloader != null) {
				if(typeof(T) == typeof(Texture2D)) {
					return _wwwloader.texture as T;
				} else if(typeof(T)==typeof(byte[])){
					return _wwwloader.bytes as T;
				} else if(typeof(T)==typeof(GameObject)){
					return _wwwloader.assetBundle.LoadAsset<GameObject>(bundleAssetPath) as T;
				} else {
					DebugUtil.assert(false, "invalid generic type.");
				}
			} else {
				if(_usedEmbed) {
					if(typeof(T)==typeof(byte[])) {
						return (ResourceManager.getInstance().loadEmbed( _fileName ) as TextAsset).bytes as T;
					} else {
						return ResourceManager.getInstance().loadEmbed( _fileName ) as T;
					}
				} else if(_usedPatch) {
					UnityEngine.Object main = null;
					if(bUseMainAsset) {
						main = _assetBundleServer.select( _bundleName ).LoadAsset<UnityEngine.Object>(bundleAssetPath);
					} else {
						main = _assetBundleServer.select( _bundleName ).LoadAsset<UnityEngine.Object>(bundleAssetPath);
					}
					if(typeof(T)==typeof(byte[])) {
						return (main as TextAsset).bytes as T;
					} else {
						return main as T;
					}
				}}
			} catch(Exception e) {
				DebugUtil.warning("e="+e.Message+".file="+_fileName);
			}
			return null;
		}
		
		public bool m_locked 
		{
			get { return _loacked; }
			set {
				_loacked = value;
				_assetBundleServer.unloadLock( _fileName, _bundleName, _loacked );
			}
		}
		public bool m_bLoaded { get; private set; }
		public bool m_bLoading { get; private set; }
		public bool m_bErrorFinished { get; private set; }
		public bool m_forceEmbed { get; set; }
		public bool m_bSkipLoadWait { get; set; }
		public int m_cachePriority {
			get { return Mathf.CeilToInt(_lastLoadTime * 1000f); }
		}
		
		public int m_size {
			get { return hasAssetBundle() ? _EMBED_RESOURCE_SIZE : _wwwloader != null ? _wwwloader.m_size : _EMBED_RESOURCE_SIZE; }
		}
	}
	
	private class ResourceCachePurgeDispatcher : EventDispatcher
	{
		private const string _EVENT_TYPE = "CachePurge";
		public ResourceCachePurgeDispatcher() { }
		public void addListener(EventDispatcher.EventCallback listenerFun)
		{
			addEventListener(_EVENT_TYPE, listenerFun);
		}
		
		public void removeListener(EventDispatcher.EventCallback listenerFun)
		{
			removeEventListener(_EVENT_TYPE, listenerFun);
		}
		
		public void dispatch()
		{
			dispatchEvent(new CEvent(_EVENT_TYPE));
		}
	}
	
	public interface IResourceLoader
	{
		void load( string filename, System.Action<IResourceLoader> cbLoadEnd, System.Action<IResourceLoader> cbError );
		void forceEmbedLoad( string fileName, System.Action<IResourceLoader> cbLoadEnd, System.Action<IResourceLoader> cbError );
		bool unload();
		bool forceUnload();
		MovieClip createMovieClip(string mcName);
		BitmapArk createBitmap();
		byte[] createBytes();
		XMLNode createXml();
		UnityEngine.Object createMapPrefabAsset(string assetPath);
		bool hasAssetBundle();
		void addLoadRefCount();
		void optimize();
		bool containsPath(string path);
		bool m_bLoaded { get; }
		bool m_bLoading { get; }
		bool m_bErrorFinished { get; }
		bool m_locked { get; set; }
		bool m_bSkipLoadWait { get; set; }
		int m_size { get; }
		
		// LoaderQueueへの収容量を抑えるために用意された定義
		// 通常時には使用しない
		void preload();
		bool preloadNext(LoadDelegate loadDelegate);
		int m_cachePriority { get; }
	}

	public delegate IResourceLoader LoadDelegate(string filename, 
		System.Action<IResourceLoader> cbLoadEnd=null, 
		System.Action<IResourceLoader> cbError=null, 
		bool bSkipLoadWait = false);

	private List<IResourceLoader> _loaders = new List<IResourceLoader>();
	private List<IResourceLoader> _destroyLoaders = new List<IResourceLoader>();
	
	
	// リソース更新処理でキャッシュの整合性が無くなった時にディスパッチするイベント
	private ResourceCachePurgeDispatcher _cachePurgeDispatcher = new ResourceCachePurgeDispatcher();
}
