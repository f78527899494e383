/*
 * Keeps one process-wide instance that owns the open profile screen, the title and passenger
 * tables loaded from XML, and queues of newly earned titles and achievements. initialize must run
 * before anything touches the title queues, and loadData fills the tables asynchronously. Open
 * replaces any current PlayerProfileControl. control, called each frame, drives that screen and
 * the new-title dialog and releases each one once it reports it has ended.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class PlayerProfileManager
{
	/// <summary>
	/// These are the possible values of _selectId. Open resets it to SELECT_ID_NON.
	/// </summary>
	public static int	SELECT_ID_NON		= 0;
	public static int	SELECT_ID_FORMATION	= 1;
	public static int	SELECT_ID_CARRIAGE	= 2;

	public static int	COLOR_WHITE			= 0; // MovieClipでの色指定のため、番号は事情があって0始まり
	public static int	COLOR_RED			= 1;
	public static int	COLOR_BLUE			= 2;
	public static int	COLOR_PINK			= 3;
	public	static int	COLOR_GREEN			= 4;

	/// <summary>
	/// Lazily created by getInstance and never reset in this class.
	/// </summary>
	private static PlayerProfileManager _inscance	= null;

	private	string						_userId;
	private PlayerProfileControl		_profile;
	private Sprite						_baseParent;
	private int							_selectId;	// メイン画面で選択しているか。
	private ArrayList					_aPassengerIcon; //list of PassengerIcon;
	private ArrayList					_aTitleInfo; // list of Titleinfo;
	private List< NewTitle >			_aNewTitle;
	private List< NewTitle >			_aNewTitleCaravanLevelUp;
	private ArrayList					_aNewAchievement;
	private	NewTitleGetMain				_newTitleGetMain;

	//-----------------------------
	// コンストラクタ/デストラクタ.
	//-----------------------------
	public PlayerProfileManager( PlayerProfileManager.Blocker a )
	{
	}

	//-----------------------------
	// インスタンス生成.
	//-----------------------------
	public static PlayerProfileManager getInstance()
	{
		// The first call creates the instance, and every later call returns that same object.
		if ( _inscance == null )
		{
			_inscance = new PlayerProfileManager( new PlayerProfileManager.Blocker() );
		}
		return _inscance;
	}

	//-----------------------------
	// 初期化処理を行う.
	//-----------------------------
	public void initialize( Sprite baseSprite, Sprite dqSprite )
	{
		// This resets the open screen and both title queues and replaces the achievement list with
		// an empty one. The passenger and title tables from loadData are kept.
		_profile		= null;
		_baseParent		= baseSprite;
		_selectId		= SELECT_ID_NON;
		_aNewTitle		= new List< NewTitle >();
		_aNewTitleCaravanLevelUp = new List<NewTitle>( );
		_newTitleGetMain = null;
		_aNewAchievement = new ArrayList();
	}

	//-----------------------------
	// 外部からアクセスできるメンバ変数.
	//-----------------------------
	public bool m_bEndLoad
	{
		// This is true only after both XML callbacks have run, in either order.
		get { return _aPassengerIcon != null && _aTitleInfo != null; }
	}

	public bool m_isProfileEnd
	{
		// This is true when no profile is open, including before the first Open and after control
		// releases a finished one.
		get { return _profile == null;	}
	}

	public int m_SelectId
	{
		get { return _selectId;	}
	}

	public int m_newTitleCount
	{
		get { return _aNewTitle.Count; }
	}

	public List< NewTitle > m_aNewTitleCaravanLevelUp
	{
		get { return _aNewTitleCaravanLevelUp; }
	}

	public ArrayList m_aNewAchievement
	{
	    get { return _aNewAchievement; }
		set	{ _aNewAchievement = value; }
	}

	/// <summary>
	/// プロフィールハウスを開く
	/// </summary>
	/// <param name="userId">表示するユーザのID</param>
	public void Open( string userId )
	{
		// プロフィールが表示されていたら一度閉じる
		if ( _profile != null )
		{
			// The old screen is released first, so only one profile screen exists at a time.
			_releaseProfileMain();
		}

		_userId = userId;
		_selectId = SELECT_ID_NON;

		// メイン画面を開き直す

		Sprite parent = _baseParent;
		PlayerProfileCreated created = new PlayerProfileCreated();
        // Every Open gets a fresh PlayerProfileCreated and builds the screen at once under the
        // base sprite given to initialize.
        _profile = new PlayerProfileControl( created, parent, _userId, null, false );
	}

	//---------------------------
	public void Close()
	{
		if( _profile != null ){
			// This only asks the screen to close. The actual release happens in control once the
			// screen reports m_isEnd.
			_profile.Close();
		}
	}


	//---------------------------
	public ArrayList m_aTitleInfo
	{
		get { return _aTitleInfo; }
	}

	//---------------------------
	public TitleInfo getTitleInfoById(int id)
	{
		// This is a linear scan that returns the first entry with a matching id, or null if there
		// is none. It needs the title XML to have loaded.
		TitleInfo retInfo = null;
		foreach( TitleInfo info in _aTitleInfo ){
			if( info.m_id == id ){
				retInfo = info;
				break;
			}
		}
		return retInfo;
	}

	//---------------------------
	public TitleInfo getTitleInfoByNmae(string name)
	{
		// This matches on the exact title string and otherwise works like getTitleInfoById.
		TitleInfo retInfo = null;
		foreach( TitleInfo info in _aTitleInfo ){
			if( info.m_title == name ){
				retInfo = info;
				break;
			}
		}
		return retInfo;
	}

	// プロフィールを表示させる.
	public void openNewTitle( DisplayObjectContainer parent, List<NewTitle > aNewTitle = null)
	{
		// With no list given, the dialog is built from the main new-title queue.
		if (aNewTitle == null) {
			aNewTitle = _aNewTitle;
		}

		// An empty list creates no dialog, so newTitleEnd stays true.
		if ( aNewTitle.Count > 0)
		{
			_newTitleGetMain = new NewTitleGetMain( parent, aNewTitle );
		}
	}

	public void openNewTitleVirtual( DisplayObjectContainer parent, ArrayList aVirtualNewTitle)
	{
		List< NewTitle > newTitle = new List<NewTitle>();
		// The list elements must be boxed ints, which are unboxed directly. Each one becomes a
		// NewTitle carrying only its id.
		foreach( int id in aVirtualNewTitle ){
			NewTitle nt = new NewTitle();
			nt.m_id = id;
			newTitle.Add( nt );
		}
		if ( newTitle.Count > 0)
		{
			_newTitleGetMain = new NewTitleGetMain( parent, new List<NewTitle>( newTitle ) );
		}
	}


	// プロフィールを表示中か
	public bool newTitleEnd()
	{
		// This is true when no new-title dialog is open or once control has released it.
		return _newTitleGetMain == null;
	}

	// 称号情報をクリアする。
	public void clearNewTitle()
	{
		// Both queues are replaced with new empty lists rather than cleared in place.
		_aNewTitle	= new List< NewTitle >( );
		_aNewTitleCaravanLevelUp = new List<NewTitle>( );
	}

	// idが指定した新規称号をGETしているかを判定する。
	public bool isNewTitleFound(int id)
	{
		foreach( NewTitle newTitle in _aNewTitle ){
			if( newTitle.m_id == id ){
				return true;
			}
		}
		return false;
	}

	public bool isNewTitleCaravanLevelUpFound( int id )
	{
		foreach ( NewTitle newTitle in _aNewTitleCaravanLevelUp )
		{
			if ( newTitle.m_id == id )
			{
				return true;
			}
		}
		return false;
	}

	//---------------------------
	// 制御.
	//---------------------------
	public void control()
	{
		// The screen is driven first and released in the same frame that it reports m_isEnd.
		if( _profile != null )
		{
			// メイン部分を制御する.
			_profile.Control();

			// 終了していたら、自身も終了.
			if( _profile.m_isEnd == true )
			{
				_releaseProfileMain();
			}

		}
		if( _newTitleGetMain != null ){
			_newTitleGetMain.control();
			if( _newTitleGetMain.m_end ){
				// 破棄.
				List< NewTitle > aNewTitle = _newTitleGetMain.m_aNewTitle;
				// When the dialog ends, the list it exposes is emptied before the dialog is
				// released and the field set to null.
				aNewTitle.Clear();
				_newTitleGetMain.release();
				_newTitleGetMain = null;
			}
		}
	}

	// ロード開始.
	// 利用するResourceを読み込む.
	public void loadData()
	{
		// The two loads are started together and finish independently; m_bEndLoad tells when both
		// are done.
		XmlLoader xmlLoader = new XmlLoader();
    	xmlLoader.load( "parameter/passenger.xml", _cbEndLoadXml);
    	XmlLoader titleLoader = new XmlLoader();
    	titleLoader.load( "parameter/Title.xml", _cbEndLoadTitleXml);
	}

    //---------------------------
	public void updateNewTitle( ArrayList aNewTile )
	{
		_addNewTitle( _aNewTitle, aNewTile );
	}

	public void updateNewTitleCaravanLevelUp( ArrayList aNewTile )
	{
		_addNewTitle( _aNewTitleCaravanLevelUp, aNewTile );
	}

	// 新しい称号を加算する
	private void _addNewTitle( List< NewTitle > aNewTitle, ArrayList aAddNewTitle )
	{
		// Each hashtable becomes one NewTitle, appended with no duplicate check.
		foreach( Hashtable hash in aAddNewTitle )
		{
			NewTitle new_title	= new NewTitle();
			new_title.setParam( hash );
			aNewTitle.Add( new_title );
		}
	}

	// 新しい実績を加算する
	public void updateNewAchievement(ArrayList aNewAchievement)
	{
		_addNewAchievement(_aNewAchievement, aNewAchievement);
	}

	// 新しい実績を加算する
	private void _addNewAchievement(ArrayList aSourceNewAchievement, ArrayList aAddNewAchievement)
	{
		// An entry is added only if no existing achievement reports contains for it. For example,
		// receiving the same achievement twice leaves one entry.
		foreach (Hashtable hash in aAddNewAchievement)
		{
			NewAchievement newAchievement = new NewAchievement();
			newAchievement.setParam(hash);
			bool isAdded = false;
			foreach (NewAchievement achievement in aSourceNewAchievement)
			{
				if (achievement.contains(newAchievement))
				{
					isAdded = true;
					break;
				}
			}
			if (!isAdded)
			{
			    //achievementIDが同じ物は1件のみ足す
			    aSourceNewAchievement.Add(newAchievement);
			}
		}
	}

	//-----------------------------
	public void setBlockListCallback( ZnCallback.DefaultCallback func )
	{
	}

	//-----------------------------
	// メッセージ置き換え処理を行う。
	//-----------------------------
	private static ArrayList _printfToArray( int msgId, ArrayList rest )
	{
		// This returns a list with the message text first, followed by the rest items in order.
		string	text	= MessageManager.getInstance().getMessage( msgId );
		ArrayList	aParam	= new ArrayList( new string[]{ text } );
		aParam.AddRange(rest);
		return aParam;
	}


	// プロフィールメインを解放する
	public void releaseProfile()
	{
		_releaseProfileMain();
	}

	private void _releaseProfileMain()
	{
		// 破棄.
		if( _profile != null ){
			// The field is set to null even when it already was, so repeated calls are harmless.
			_profile.Release();
		}
		_profile = null;
	}


	//---------------------------
	// XMLがロードされたら呼ばれる.
	//---------------------------
	protected void _cbEndLoadXml( XmlLoader loader ){
		XMLNode node = loader.m_xml;
		// The table is replaced, not appended to, with one PassengerIcon per child element.
		_aPassengerIcon	= new ArrayList();
		XMLNodeList list = node.elements();

		foreach( XMLNode el in list ){
			XMLNode n = el;
			PassengerIcon passengerIcon = new PassengerIcon();
			passengerIcon.setXmlData( n );
			_aPassengerIcon.Add( passengerIcon );
		}

	}

	//---------------------------
	// XMLがロードされたら呼ばれる.
	//---------------------------
	protected void _cbEndLoadTitleXml( XmlLoader loader ){
		XMLNode node = loader.m_xml;
		// Assigning the list here is what makes m_bEndLoad able to turn true.
		_aTitleInfo = new ArrayList();
		XMLNodeList list = node.elements();

		foreach( XMLNode el in list ){
			TitleInfo titleInfo = new TitleInfo(el);
			_aTitleInfo.Add( titleInfo );
		}
	}

	//---------------------------
	// プライベートクラス.
	//---------------------------
	public class Blocker
	{
		/// <summary>
		/// This must be passed to the constructor; getInstance supplies it.
		/// </summary>
		public Blocker()
		{
		}
	}
}
