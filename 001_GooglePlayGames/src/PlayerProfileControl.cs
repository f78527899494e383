/*
 * Runs the player profile screen as a phase state machine: _setphase does the one-time entry work
 * of a new phase, and Control, called repeatedly by the owner, runs the current phase's polling
 * and then ticks every live sub-view. The profile data is either passed in or fetched through
 * NetMediator; resources are then loaded, and PlayerProfileOutside and PlayerProfileMain are
 * built. In the main phase, button ids send the player to the icon list, title list, gem info,
 * introduction, hold item or mission screens, and each of these first disables the main and outer
 * views. Network phases do nothing per call and advance only when the response callback calls
 * _setphase. The owner must call Release to detach images and re-enable news.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;

/*
*
* プロフィール画面制御クラス
*
*/
public class PlayerProfileControl :  Sprite
{
	private const int  _BLOCK_WAIT_SECOND = 3000;
	/// <summary>メイン画面のフェーズ</summary>
	private const int _PHASE_MAIN = 0;
	/// <summary>
	/// Phases 1 to 6 wait on the network: their entry handlers send a request, and the phase
	/// changes only when the response callback calls _setphase.
	/// </summary>
	private const int _PHASE_PROFILE_CONNECTION = 1;
	private const int _PHASE_ICON_LIST_CONNECTION = 2;
	private const int _PHASE_ICON_SET_CONNECTION = 3;
	private const int _PHASE_TITLE_LIST_CONNECTION = 4;
	private const int _PHASE_TITLE_SET_CONECTION = 5;
	private const int _PHASE_INTRODUCTION_CONNECTION = 6;
	/// <summary>
	/// Load starts the resource requests and polls until they are loaded; init builds the views
	/// once and moves straight on to open.
	/// </summary>
	private const int _PHASE_RESOURCE_LOAD = 10;
	private const int _PHASE_RESOURCE_INIT = 11;
	/// <summary>
	/// Sub-screen phases are grouped by tens (30 icon, 50 title, 70 introduction); each is followed
	/// by a confirm or error phase.
	/// </summary>
	private const int _PHASE_ICON_LIST = 30;
	private const int _PHASE_ICON_SET = 31;
	private const int _PHASE_TITLE_LIST = 50;
	private const int _PHASE_TITLE_SET = 51;
	private const int _PHASE_INTRODUCTION = 70;
	private const int _PHASE_INTRODUCTION_NG = 71;
	private const int _PHASE_GEM_INFORMATION = 80;
	private const int _PHASE_HOLD_ITEM_LIST = 90;
	private const int _PHASE_MISSION = 91;
	/// <summary>プロフィール画面の開き</summary>
	private const int _PHASE_OPEN = 100;
	/// <summary>プロフィール画面の閉じるアニメーションの開始</summary>
	private const int _PHASE_CLOSE = 109;
	/// <summary>終了</summary>
	private const int _PHASE_END = 110;

	private string							 _userId;            // プロフィールのユーザのID
	private PlayerProfileMain				 _profileMain;       // プロフィールメイン画面のクラス
	private PlayerProfileOutside				 _profileOutSide;    // プロフィール背景と上下書きの品とのクラス
	/// <summary>
	/// Defaults to 0, the value of _PHASE_MAIN, so a first _setphase(_PHASE_MAIN) would run no
	/// entry handler; the constructor always chooses a different phase first.
	/// </summary>
	private int								_phase;             // 現在のフェーズ
	private PlayerProfileCreated              _created;
	private PlayerProfileInfo				 _playerProfile;     // プロフィールの基本情報
	private PngImageLoader				   _paradeImg;         // パレードに表示される画像
	private PngImageLoader				   _carriageImg;       // パレードに表示される馬車の画像
	private PlayerProfileChangeIcon		   _changeIcon;        // キャラクターアイコンの変更クラス
	/// <summary>
	/// Cached after the first fetch: while it is non-empty, _changeIconListConnection skips the
	/// request and opens the list directly.
	/// </summary>
	private List<PlayerProfileCharacterIconData>  _aCharacterIcon = new List<PlayerProfileCharacterIconData>();       // 指定される可能性のあるキャラクターアイコン
	/// <summary>
	/// Holds the server's lastOpenDate until the icon list opens, then the current epoch time, so
	/// the next opening compares against when the list was last seen.
	/// </summary>
	private int							   _beforOpenDate;     ///< アイコンが以前に開放された年月日（アイコンチェック用）
	/// <summary>
	/// -1 means no pending icon change; it is set just before the icon set request and reset once
	/// the new icon is shown.
	/// </summary>
	private int							   _selectCharacterIconId; // 選択されたキャラクターのID
	private InStayOutClip					 _popupInStayOut;    ///< ポップアップのイン＆アウトクラス
	private DisplayObjectContainer		   _parent;            ///< 画像の親
	private PriorityProfile				   _priority;          ///< アイコン表示のプライオリティ
	private CharaWnd						 _chrWnd;            //キャラファイター表示クラス
	private MessageWindow2					 _messageWnd;		 //メッセージ表示用ウィンドウクラス
	/// <summary>
	/// Cached the same way as _aCharacterIcon; it is rebuilt only by _cbRecvTitleList.
	/// </summary>
	private List<PlayerProfileTitleData>          _aTitleList = new List<PlayerProfileTitleData>();
	private PlayerProfileTitle             _pTitleSelect;
	private int                _lastOpenTime;
	/// <summary>
	/// Holds the server's current title, then the player's pick from the title screen; this is the
	/// value sent by the title set request.
	/// </summary>
	private int					   _setTitleId;
	private ProfileInputIntroduction		   _playerIntroduction;
	/// <summary>
	/// Kept after a rejected submission so that the reopened input is pre-filled with it; cleared
	/// on success or cancel.
	/// </summary>
	private string						 _inputIntroduction = string.Empty;
	private WindowYesNoWindow					_infoWindow = null;
	private WindowYesNoWindow					_gemInfoWindow;
	/// <summary>
	/// Set only when the profile is fetched in _cbRecvPlayerProfile, not when a profile is passed
	/// to the constructor.
	/// </summary>
	private Gem								_gemDetail;
	private HoldItemListMain				  _holdItem;
	/// <summary>
	/// Set by cbSellShopOpen; when the hold item list closes, it makes the screen end instead of
	/// returning to main.
	/// </summary>
	private bool							  _bClose;
	private bool							  _bProfileCheck;
	private NewsEnableController			_newsEnableController;
	private MissionList						  _missionList; //ミッション達成記録一覧管理クラス

	/// <summary>
	/// Chooses the first phase: fetch the profile when none is given, end at once when the given
	/// profile has m_bReopenBlock, and otherwise load resources. bChack is passed on to
	/// PlayerProfileMain.
	/// </summary>
	public PlayerProfileControl( PlayerProfileCreated created, DisplayObjectContainer parent, string userID, PlayerProfileInfo profile = null, bool bChack = false)
	{
		// 初期化
		_created		 = created;
		if( profile != null )
		{
			_playerProfile = profile;
		}
		_userId = userID;
		_parent = parent;
		_priority	= new PriorityProfile();
		// _priority is attached to the parent at once, before any resources load.
		_parent.addChild(_priority);
		_selectCharacterIconId = -1;
		_bProfileCheck = bChack;
		_newsEnableController = new NewsEnableController();

		// 現在のｐｈａｓｅにあわせたイベントを発生させる
		if( _playerProfile == null )
		{
			_setphase(_PHASE_PROFILE_CONNECTION);
		}
		else
		{
			if( _playerProfile.m_bReopenBlock )
			{
				//再表示がブロックされている場合は終了
				_setphase(_PHASE_END);
			}
			else
			{
				_setphase(_PHASE_RESOURCE_LOAD);
			}
		}
	}
		
	/// <summary>
	/// プロフィールが終了したか取得
	/// </summary>
	public bool m_isEnd
	{
		get
		{
			return _phase == _PHASE_END;
		}
	}

	/// <summary>
	/// ナビゲーションの移動を禁止する
	/// プロフィールから移動できないようにする
	/// </summary>
	public void NoShift()
	{
		_created.m_noShift = true;
	}

	/// <summary>
	/// ナビゲーションのボタンを押せなくする
	/// 特殊なイベントのため実装
	/// </summary>
	public void NoSwitch()
	{
		_created.m_noSwitch = true;
	}

	/// <summary>
	/// _created
	/// </summary>
	public PlayerProfileCreated m_created
	{
		get
		{
			return _created;
		}
	}

	/// <summary>
	/// _playerProfile
	/// </summary>
	public PlayerProfileInfo m_playerProfile
	{
		get
		{
			return _playerProfile;
		}
	}

	/// <summary>
	/// リソースがすでに読み込まれている状態ならスクリプト側からアニメートさせるために利用する
	/// </summary>
	public bool m_isNotResourceLoad
	{
		get
		{
			// True in every phase except resource load, including the network phase before it.
			return !(_phase == _PHASE_RESOURCE_LOAD);
		}
	}

	/// <summary>
	/// _profileMain
	/// </summary>
	public PlayerProfileMain profileMain
	{
		get
		{
			return _profileMain;
		}
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	public void Release()
	{
		// Each loader image is detached from its parent before release so no display list keeps a
		// released object.
		if( _paradeImg != null )
		{
			if( _paradeImg.parent != null )
			{
				_paradeImg.parent.removeChild(_paradeImg);
			}
			_paradeImg.release();
		}
		_paradeImg	= null;
		if( _carriageImg != null )
		{
			if( _carriageImg.parent != null )
			{
				_carriageImg.parent.removeChild(_carriageImg);
			}
			_carriageImg.release();
		}
		_carriageImg	= null;
		if( _popupInStayOut != null )
		{
			_popupInStayOut.release();
		}
		_popupInStayOut	= null;
		if( _chrWnd != null )
		{
			_chrWnd.release();
		}
		_chrWnd		= null;
		if( _messageWnd != null )
		{
			_messageWnd.release();
		}
		_messageWnd = null;
		if( _gemInfoWindow != null )
		{
			_gemInfoWindow.release();
		}
		_gemInfoWindow = null;
		if( _holdItem != null )
		{
			_holdItem.release();
		}
		_holdItem = null;
		if( _playerIntroduction != null ) 
		{
			_playerIntroduction.release();
		}
		_playerIntroduction = null;
		if( _profileMain != null )
		{
			_profileMain.Release();
		}
		_profileMain = null;
		if( _profileOutSide != null )
		{
			_profileOutSide.Release();
		}
		_profileOutSide = null;
		// Turns news back on in case the screen is released while the gem window still has it
		// disabled.
		if (_newsEnableController != null)
		{
			_newsEnableController.enableNews(true);
		}
		_newsEnableController = null;
	}


	/// <summary>
	/// phaseの切り替え
	/// </summary>
	/// <param name="phase">設定したいphase</param>
	private void _setphase(int phase)
	{
		// A repeated phase is ignored, so entry handlers run once per change. _phase is assigned
		// first because some handlers switch phase again from inside (open goes straight to main).
		if( _phase != phase )
		{
			// phaseの切り替え
			_phase	= phase;

			switch( _phase )
			{
				case _PHASE_MAIN:
					_changeMain();
					break;
				case _PHASE_PROFILE_CONNECTION:
					_changeProfileConnection();
					break;
				case _PHASE_ICON_LIST_CONNECTION:
					_changeIconListConnection();
					break;
				case _PHASE_ICON_SET_CONNECTION:
					_changeIconSetConnection();
					break;
				case _PHASE_TITLE_LIST_CONNECTION:
					_changeTitleListConnection();
					break;
				case _PHASE_TITLE_SET_CONECTION:
					_changeTitleSetConnection();
					break;
				case _PHASE_INTRODUCTION_CONNECTION:
					_changeIntroductionConnection();
					break;
				case _PHASE_RESOURCE_LOAD:
					_changeResourceLoad();
					break;
				case _PHASE_RESOURCE_INIT:
					_changeResourceInit();
					break;
				case _PHASE_ICON_LIST:
					_changeCharaIconList();
					break;
				case _PHASE_ICON_SET:
					_changeCharaIconSet();
					break;
				case _PHASE_TITLE_LIST:
					_changeTitleList();
					break;
				case _PHASE_TITLE_SET:
					_changeTitleSet();
					break;
				case _PHASE_INTRODUCTION:
					_changeIntroduction();
					break;
				case _PHASE_INTRODUCTION_NG:
					_changeIntroductionNg();
					break;
				case _PHASE_GEM_INFORMATION:
					_changeGemInformation();
					break;
				case _PHASE_HOLD_ITEM_LIST:
					_changeHoldItemList();
					break;
				case _PHASE_MISSION:
					_changeMissionList();
					break;
				case _PHASE_OPEN:
					_changeOpen();
					break; 
				case _PHASE_CLOSE:
					_changeClose();
					break; 
				case _PHASE_END:
					break; 
			}
		}
	}
		
	/// <summary>
	/// phase管理
	/// </summary>
	public void Control()
	{
		// Phases missing from this switch (the icon and title set connections, title set, open)
		// have no per-call work.
		switch( _phase )
		{
			case _PHASE_MAIN:
				_controlMain();
				break;
			case _PHASE_PROFILE_CONNECTION:
				break;
			case _PHASE_ICON_LIST_CONNECTION:
				break;
			case _PHASE_TITLE_LIST_CONNECTION:
				break;
			case _PHASE_INTRODUCTION_CONNECTION:
				break;
			case _PHASE_RESOURCE_LOAD:
				_controlResourceLoad();
				break;
			case _PHASE_RESOURCE_INIT:
				break;
			case _PHASE_ICON_LIST:
				_controlCharaIconList();
				break;
			case _PHASE_ICON_SET:
				_controlCharaIconSet();
				break;
			case _PHASE_TITLE_LIST:
				_controlTitleList();
				break;
			case _PHASE_INTRODUCTION:
				_controlIntroduction();
				break;
			case _PHASE_INTRODUCTION_NG:
				_controlIntroductionNg();
				break;
			case _PHASE_GEM_INFORMATION:
				_controlGemInformation();
				break;
			case _PHASE_HOLD_ITEM_LIST:
				_controlHoldItemList();
				break;
			case _PHASE_MISSION:
				_controlMissionList();
				break;
			case _PHASE_CLOSE:
				_controlClose();
				break; 
			case _PHASE_END:
				break; 
		}

		// Sub-views are ticked after the phase logic in every phase, and null ones are skipped.
		// The hold item list and mission list are ticked by their own phase handlers instead.
		if( _profileMain != null )
		{
			_profileMain.Control();
		}

		if( _profileOutSide != null )
		{
			_profileOutSide.control();
		}

		if( _chrWnd != null )
		{
			_chrWnd.control();
		}

		if( _messageWnd != null )
		{
			_messageWnd.control();
		}

		if( _changeIcon != null )
		{
			_changeIcon.control();
		}
		if( _pTitleSelect != null )
		{
			_pTitleSelect.control();
		}
		if( _playerIntroduction != null )
		{
			_playerIntroduction.control();
		}
	}

	/// <summary>
	/// 終了処理
	/// メニューが行えるか
	/// </summary>
	public void Close()
	{
		// Ignored once closing or ended, so the close animation starts only once.
		if( _phase != _PHASE_CLOSE && _phase != _PHASE_END )
		{
			_setphase(_PHASE_CLOSE);
		}
	}

	/// <summary>
	/// パレード用キャラクターファイルパスを取得する
	/// </summary>
	/// <returns>パス</returns>
	static public string m_passengerIconPath
	{
		get
		{
			return "Profile/Passenger/";
		}
	}

	private string m_characterIconFilePath
	{
		get
		{
			return CharacterIconTable.m_characterBigIconPath;
		}
	}


	/// <summary>
	/// 再表示処理
	/// </summary>
	private void _changeMain()
	{
		_profileMain.resetButton();
		_profileOutSide.enable(true);
	}

	private void _controlMain()
	{

		if( _profileMain != null )
		{
			// Button ids: 1 icon list, 2 title list, 3 gem info, 4 introduction, 7 hold items, 8
			// missions; any other value does nothing.
			switch (_profileMain.m_selectButtonId)
			{
				case 1:
					_setphase(_PHASE_ICON_LIST_CONNECTION);
					break;
				case 2:
					_setphase(_PHASE_TITLE_LIST_CONNECTION);
					break;
				case 3:
					_setphase(_PHASE_GEM_INFORMATION);
					break;
				case 4:
					_setphase(_PHASE_INTRODUCTION);
					break;
				case 7:
					_setphase(_PHASE_HOLD_ITEM_LIST);
					break;
				case 8:
					_setphase(_PHASE_MISSION);
					break;
			}            
		}

		// Checked after the buttons, so if a button and close are both seen in one call, the close
		// phase is set last and wins.
		if( _profileOutSide != null && _profileOutSide.bPushClose )
		{
			_setphase(_PHASE_CLOSE);
		}
	}

	/// <summary>
	/// プロフィールの情報を携帯サイトから受信
	/// </summary>
	private void _changeProfileConnection()
	{
		NetTaskPlayerProfile task;
		task = new NetTaskPlayerProfile(new ZnCallback.NetResultCallback(_cbRecvPlayerProfile), _userId);

		NetMediator mediator;
		mediator = NetMediator.getInstance();
		mediator.request(task);
	}

	/// <summary>
	/// プロフィールのデータを受信した時の処理
	/// </summary>
	/// <param name="ret">受信した情報</param>
	private void _cbRecvPlayerProfile(NetResult ret)
	{
		_playerProfile = new PlayerProfileInfo();

		_playerProfile.setPlayerProfile(ret.data);

		// The response must carry a "gem" table with "pay" and "free" counts, which are later
		// shown by the gem info window.
		Hashtable hash = ret.data["gem"] as Hashtable;

		_gemDetail = new Gem(AScomp.toInt(hash["pay"]), AScomp.toInt(hash["free"]));

		//リソースのロードへ
		_setphase(_PHASE_RESOURCE_LOAD);
	}

	/// <summary>
	/// キャラクターアイコン入れ替え用の一覧情報受信
	/// </summary>
	private void _changeIconListConnection()
	{
		//マスクをつけないと裏のクリックが
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		// Example: on the first press the list is empty, so a request is sent; on a later press
		// the cached list opens without network traffic.
		if( _aCharacterIcon.Count == 0 )
		{
			NetTaskCharacterIconList task = new NetTaskCharacterIconList(new ZnCallback.NetResultCallback(_cbRecvCharacterIcon));

			NetMediator mediator = NetMediator.getInstance();
			mediator.request(task);
		}
		else
		{
			_setphase(_PHASE_ICON_LIST);
		}
	}

	/// <summary>
	/// キャラクターアイコン変更用の情報を受信した時の処理
	/// </summary>
	/// <param name="ret"></param>
	private void _cbRecvCharacterIcon(NetResult ret)
	{
		if( ret.data["aCharacterIcon"] != null )
		{
			// The list is replaced only when present, but lastOpenDate is read either way.
			_aCharacterIcon = (List<PlayerProfileCharacterIconData>)ret.data["aCharacterIcon"];
		}
		//アイコンが最後に開放された日付を保持
		_beforOpenDate	= AScomp.toInt(ret.data["lastOpenDate"]);
		_setphase(_PHASE_ICON_LIST);
	}

	/// <summary>
	/// 通信データを送信するための通信を開始
	/// </summary>
	private void _changeIconSetConnection()
	{
		NetTaskCharacterIconSet task = new NetTaskCharacterIconSet(new ZnCallback.NetResultCallback(_cbRecvCharacterIconSet), _selectCharacterIconId);

		NetMediator mediator = NetMediator.getInstance();
		mediator.request(task);
	}

	/// <summary>
	/// キャラクターアイコンの変更が成功したかどうかを取得
	/// </summary>
	/// <param name="ret"></param>
	private void _cbRecvCharacterIconSet(NetResult ret)
	{
		// The server's id is stored here, but _controlCharaIconSet later overwrites it with
		// _selectCharacterIconId.
		_playerProfile.m_charaIconId = AScomp.toInt(ret.data["characterIconId"]);
		_setphase(_PHASE_ICON_SET);
	}

	/// <summary>
	/// プレイヤーの称号の一覧を取得
	/// </summary>
	private void _changeTitleListConnection()
	{
		//マスクをつけないと裏のクリックが
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		if( _aTitleList.Count == 0 )
		{
			NetTaskPlayerProfileTitleList task = new NetTaskPlayerProfileTitleList(new ZnCallback.NetResultCallback(_cbRecvTitleList), _userId);

			NetMediator mediator = NetMediator.getInstance();
			mediator.request(task);
		}
		else
		{
			_setphase(_PHASE_TITLE_LIST);
		}
	}

	/// <summary>
	/// プレイヤーの称号一覧の受けとり
	/// </summary>
	/// <param name="res"></param>
	private void _cbRecvTitleList(NetResult res)
	{
		_aTitleList		= new List<PlayerProfileTitleData>();
		// Each received entry is resolved to a TitleInfo through PlayerProfileManager by its id,
		// and its acquisition time is read from the same table.
		foreach( Hashtable hashTitle in (res.data["aTitle"] as ArrayList) )
		{
			//プレイヤーの称号一覧を追加
			PlayerProfileTitleData data = new PlayerProfileTitleData();
			TitleInfo info			  = PlayerProfileManager.getInstance().getTitleInfoById(AScomp.toInt(hashTitle["id"]));
			data.setTitleInfo(info);
			data.setGetTitleTime(hashTitle);
			_aTitleList.Add(data);
		}
		_lastOpenTime		= AScomp.toInt(res.data["lastOpenDate"]);
		_setTitleId			= AScomp.toInt(res.data["nowTitleId"]);
		_setphase(_PHASE_TITLE_LIST);
	}

	/// <summary>
	/// 通信データを送信するための通信を開始
	/// </summary>
	private void _changeTitleSetConnection()
	{
		NetTaskPlayerProfileTitleSet task = new NetTaskPlayerProfileTitleSet(new ZnCallback.NetResultCallback(_cbRecvTitleSet), _setTitleId);

		NetMediator mediator = NetMediator.getInstance();
		mediator.request(task);
	}

	/// <summary>
	/// 称号の送信が成功したかどうかを受けとる
	/// </summary>
	/// <param name="res"></param>
	private void _cbRecvTitleSet(NetResult res)
	{
		_setphase(_PHASE_TITLE_SET);
	}

	/// <summary>
	/// 自己紹介文変更のため通信を開始
	/// </summary>
	private void _changeIntroductionConnection()
	{
		NetTaskProfileIntroduction task = new NetTaskProfileIntroduction(new ZnCallback.NetResultCallback(_cbRecieveProfileIntroduction), _inputIntroduction);

		NetMediator mediator = NetMediator.getInstance();
		mediator.request(task);
	}

	private void _cbRecieveProfileIntroduction(NetResult res)
	{
		// Any result other than 0 leads to the error dialog; the text then stays in
		// _inputIntroduction for the retry.
		int rslt = AScomp.toInt(res.data["result"]);
		switch( rslt )  //0が正常に書き込み，101か1が外部配信リンク
		{
			case 0:   //成功した場合
				_playerProfile.m_introduction = _inputIntroduction;
				_profileMain.updateIntroduction();
				_inputIntroduction = string.Empty;  //成功した場合はclear
				_setphase(_PHASE_MAIN);
				break;
			case 1:
			case 101:
			default:
				//不正のダイアログを表示する
				_setphase(_PHASE_INTRODUCTION_NG);
				break;
		}
	}

	/// <summary>
	/// リソースのロード処理を開始する
	/// </summary>
	private void _changeResourceLoad()
	{
		ArrayList aFileName = new ArrayList();

		// 描画に必要な画像が読み込んでいない場合
		ResourceManager.getInstance().load("Profile/UI_Profile.swf", null, null, false);

		//アイコンの描画を複数をスプリクト側で管理するのは，先に取得したほうがいいはず
		//キャラファイターを取得
		CharacterIconBase iconData = CharacterIconTable.GetCharacterIcon(_playerProfile.m_charaIconId);
		// When the icon id has no table entry, only the UI swf is requested.
		if( iconData != null )
		{
			aFileName.Add(m_characterIconFilePath + iconData.m_fileName);
		}

		ResourceManager.getInstance().loadArray(aFileName);
	}

	/// <summary>
	/// リソースが揃ったかどうか
	/// </summary>
	private void _controlResourceLoad()
	{
		// Polled each call with an empty name; the phase moves on only once the resource manager
		// reports loaded.
		if( ResourceManager.getInstance().isLoaded(string.Empty) )
		{
			_setphase( _PHASE_RESOURCE_INIT );
		}
	}

	/// <summary>
	/// ロードしたリソースを取得し，
	/// </summary>
	private void _changeResourceInit()
	{
		// The outer view is built first because the main view's container is its "profileMainNull"
		// child; _profileMain is still null on the first pass here.
		_profileOutSide	= new PlayerProfileOutside(_profileMain, _parent);

		_profileMain = new PlayerProfileMain( _created, (_profileOutSide.m_mc.getChildByName("profileMainNull") as DisplayObjectContainer), _userId, _playerProfile, _bProfileCheck);

		// 通信完了
		_setphase(_PHASE_OPEN);
	}

	/// <summary>
	/// キャラクターアイコン一覧画面を作成
	/// </summary>
	private void _changeCharaIconList()
	{
		//マスクをつけないと裏のクリックが
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		// The old date is passed in before being replaced with the current time, so the list can
		// tell which icons were unlocked since it was last viewed.
		_changeIcon = new PlayerProfileChangeIcon(_parent, _playerProfile.m_charaIconId, _aCharacterIcon, _beforOpenDate);
		//プレイヤーのアイコンチェック日付を取得
		_beforOpenDate = ProfileSystem.getInstance().getNowEpochTime();
	}

	/// <summary>
	/// キャラクターアイコンを選択後の処理
	/// </summary>
	private void _controlCharaIconList()
	{
		if( _changeIcon.m_isEnd )
		{
			int changeId	= _changeIcon.m_selectIconId;
			_changeIcon.Release();
			_changeIcon	 = null;
			// A negative id or the current id skips the request. Example: the current icon is 5
			// and 5 is picked, so the phase goes to open, which moves straight on to main.
			if( changeId >= 0 && _playerProfile.m_charaIconId != changeId )
			{
				//キャラクターIDを変えた場合
				_selectCharacterIconId = changeId;
				_setphase(_PHASE_ICON_SET_CONNECTION);
			}
			else
			{
				//戻る場合はもう１回行う必要があるのでそのまま戻すだけ
				_setphase(_PHASE_OPEN);
			}
		}
	}

	/// <summary>
	/// キャラクターアイコン変更成功後の際に実行する
	/// </summary>
	private void _changeCharaIconSet()
	{
		//アイコンを作成することでキャラクターの画像自体が変わる
		CharacterIconBase iconData = CharacterIconTable.GetCharacterIcon(_playerProfile.m_charaIconId);
		if( iconData != null )
		{
			// Loads the image of the id confirmed by the server; _controlCharaIconSet waits for
			// it.
			ResourceManager.getInstance().load(m_characterIconFilePath + iconData.m_fileName);
		}
	}

	/// <summary>
	/// プロフィールのキャラクターアイコンを設定した後の処理
	/// </summary>
	private void _controlCharaIconSet()
	{
		if( ResourceManager.getInstance().isLoaded(string.Empty) )
		{
			// The locally held selection replaces the id stored from the response before the icon
			// is redrawn.
			_playerProfile.m_charaIconId = _selectCharacterIconId;   //内部に保持したものでOK
			//プロフィールのアイコンを再度作成しなくてはならない
			_profileMain.updateIcon();

			_selectCharacterIconId = -1;

			// 通信完了
			_setphase(_PHASE_OPEN);
		}
	}

	/// <summary>
	/// タイトル表示を開始
	/// </summary>
	private void _changeTitleList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		// Built on every entry, and it receives the cached list, the last open time and the
		// current title.
		_pTitleSelect		= new PlayerProfileTitle(_parent, _aTitleList, _lastOpenTime, _setTitleId);
	}

	/// <summary>
	/// 称号の一覧の管理
	/// </summary>
	private void _controlTitleList()
	{
		if( _pTitleSelect.m_isClose )
		{
			// The set request is always sent on close, even when the title is unchanged.
			_setTitleId		= _pTitleSelect.m_isTitleId;
			_lastOpenTime	= _pTitleSelect.m_isLastOpenTime;
			_pTitleSelect.release();
			_pTitleSelect	= null;
			_setphase(_PHASE_TITLE_SET_CONECTION);
		}
	}

	/// <summary>
	/// 通信後のタイトル再表示を行う
	/// </summary>
	private void _changeTitleSet()
	{
		// The profile and main view are updated only after the server has answered the set
		// request.
		_playerProfile.m_titleId = _setTitleId;
		_profileMain.updateTitle();
		_setphase(_PHASE_MAIN);
	}

	/// <summary>
	/// 自己紹介文の入力
	/// </summary>
	private void _changeIntroduction()
	{
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		string preIntroduction = _playerProfile.m_introduction;
		// An empty _inputIntroduction means no pending retry, so the saved introduction is shown
		// instead.
		if( _inputIntroduction != string.Empty )
		{
			preIntroduction = _inputIntroduction;
		}
		_playerIntroduction		= new ProfileInputIntroduction(_parent, preIntroduction);
	}

	private void _controlIntroduction()
	{
		if( _playerIntroduction.bEnd )
		{
			if( !_playerIntroduction.m_bCancel )
			{
				// The text is stored before the phase change because the connection phase's entry
				// handler sends it immediately.
				_inputIntroduction = _playerIntroduction.getInputText();
				_setphase(_PHASE_INTRODUCTION_CONNECTION);
			}else{
				//変更をやめたときのリセットを忘れずに
				_inputIntroduction = string.Empty;	 //入力をキャンセル
				_setphase(_PHASE_MAIN);
			}
			// Released after _setphase, so the next phase's entry handler runs while the input
			// view still exists.
			_playerIntroduction.release();
			_playerIntroduction = null;
		}
	}

	/// <summary>
	/// 自己紹介文の作成が失敗した場合
	/// </summary>
	private void _changeIntroductionNg()
	{
		// Shows message 959. Closing it calls _cbCloseIntroductionNg, which reopens the input
		// pre-filled with the rejected text.
		_infoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
													.addTexts(new int[]{959})
													.addCloseButton(_PHASE_RESOURCE_LOAD)
													.addClosedCallback(_cbCloseIntroductionNg)
												);
	}

	/// <summary>
	/// Nothing to poll: the dialog's close callback moves the phase on.
	/// </summary>
	private void _controlIntroductionNg()
	{

	}

	/// <summary>
	/// 閉じるボタンを押された瞬間の処理
	/// </summary>
	/// <param name="wnd"></param>
	private void _cbCloseIntroductionNg(WindowYesNoWindow wnd)
	{
		_infoWindow.release();
		_infoWindow = null;
		_setphase(_PHASE_INTRODUCTION);
	}

	private void _changeGemInformation()
	{
		// News is disabled while the gem window is open and re-enabled in its close callback or in
		// Release.
		_newsEnableController.enableNews(false);
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		// Message 933 is formatted with the paid and free gem counts from _gemDetail.
		_gemInfoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
														.addTitle(932)
														.addTexts(new string[]{Printf.printf(new object[]{MessageManager.getInstance().getMessage(933), _gemDetail.m_pay, _gemDetail.m_free})})
														.addCloseButton(_PHASE_RESOURCE_LOAD)
														.addClosedCallback(_cbCloseGemInformation)
													);
	}

	private void _controlGemInformation()
	{

	}

	private void _cbCloseGemInformation(WindowYesNoWindow wnd)
	{
		_gemInfoWindow.release();
		_gemInfoWindow = null;
		_newsEnableController.enableNews(true);
		_setphase(_PHASE_MAIN);
	}

	/// <summary>
	/// 後から追加したホールドアイテム拡張機能
	/// </summary>
	private void _changeHoldItemList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		// cbSellShopOpen is passed in so that opening the sell shop can close the whole profile.
		_holdItem	= new HoldItemListMain(_parent, false, new ZnCallback.DefaultCallback(cbSellShopOpen));
	}

	/// <summary>
	/// ホールドアイテム一覧の管理
	/// </summary>
	private void _controlHoldItemList()
	{
		if( _holdItem != null )
		{
			_holdItem.control();
			//ホールドアイテム一覧終了
			if( _holdItem.m_bClose )
			{
				_holdItem.release();
				_holdItem	= null;
				// The end is reached here, not through _controlClose, because cbSellShopOpen
				// starts the close animation while the phase is still the hold item list.
				if( _bClose )
				{
					_setphase(_PHASE_END);		//終了
				}
				else
				{
					_setphase(_PHASE_MAIN);		//デフォルト
				}
			}
		}
	}

	private void _changeMissionList()
	{
		_profileMain.enable(false);
		_profileOutSide.enable(false);
		_missionList = new MissionList(_parent);
	}

	private void _controlMissionList()
	{
		// Ticked here instead of in Control's common section, then released as soon as it reports
		// the end.
		_missionList.control();
		if( _missionList.m_bEnd )
		{
			_missionList.release();
			_missionList = null;
			_setphase(_PHASE_MAIN);
		}
	}

	/// <summary>
	/// 売却ショップを開く際にプロフィールを閉じるコールバック
	/// </summary>
	private void cbSellShopOpen()
	{
		if( _bClose )
		{
			return;
		}
		// The guard makes repeated callbacks start the close only once.
		_bClose = true;

		//クローズを行う
		_profileOutSide.close();
	}

	/// <summary>
	/// フェーズチェンジオープン
	/// </summary>
	private void _changeOpen()
	{
		//開いた後は通常処理に切り替える
		_setphase(_PHASE_MAIN);
	}

	private void _changeClose()
	{
		// Starts the outer close animation; _controlClose waits for it to finish.
		_profileOutSide.close();
	}

	private void _controlClose()
	{
		// The end phase is set only after the outer view reports it has finished closing.
		if( _profileOutSide.bClosed )
		{
			_setphase(_PHASE_END);
		}
	}

	/// <summary>
	/// 説明文付きのウィンドウを作成
	/// </summary>
	/// <param name="msg">説明文テキスト</param>
	/// <param name="cb">説明完了後に呼ばれるコールバック関数</param>
	private void _createMessage(string msg, ZnCallback.CharWndCallback cb = null)
	{
		ArrayList arrMsg = MessageUtil.splitMessage(msg);

		// Needs _chrWnd to have been created; the split message pieces are passed with 2, cb and
		// false.
		_chrWnd.setMessage(arrMsg, 2, cb, false);
	}

	// ブロック処理用メッセージ画面
	private void _createBlockMessage(string msg, ZnCallback.DefaultCallback cb)
	{
		ArrayList arrMsg = MessageUtil.splitMessage(msg);

		// Needs _messageWnd to have been created; cb is handed to startMessage along with the
		// split message.
		_messageWnd.startMessage(new AsPoint(), false, "", arrMsg, 56, true, cb);
	}

}
