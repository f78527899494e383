/*
 * Lazily created singleton holding session-wide client state: a server-adjusted clock, banners,
 * login bonus, information, system switches, missions, parade briefing, URL strings and
 * sub-profiles. Alongside it sit static shared profile objects that exist apart from the instance.
 * The constructor builds the sub-objects and restores an inquiry id and tag name from the
 * TempLogin temporary file, which saveTempData writes back. setSystemProfile anchors the clock to
 * a server epoch, and getNowEpochTime, getNowDate, calcRemainingTime and calcDiffDay build on it.
 * The switch list is null until reset or varifySystemSwitch runs, so one of them must precede
 * setSystemSwitch, isSystemSwitch and isClearMission.
 */
using UnityEngine;
using System.Collections;

public class ProfileSystem
{
    /// <summary>
    /// The constructor's read and saveTempData's write share this file name and both keys, so
    /// changing one side loses the stored values.
    /// </summary>
    private const string _TEMP_FILENAME_LOGIN = "TempLogin";
    private const string _TEMP_KEY_INQUIRY_ID  = "InquiryId";
    private const string _TEMP_KEY_BRIDGE_USER_ID  = "BridgeUserId";

    // クエスト開始時に進むプロセス
    public const int QUEST_MODE_FIELD = ProcessBase.PROCESS_ID_BATTLE_JOURNEY;
    public const int QUEST_MODE_BOSS = ProcessBase.PROCESS_ID_BOSS_BATTLE;

    // システムスイッチ（isSystemSwitch の番号）. 0 から ConstDefine.NUM_SYSTEM_SWITCH - 1 はサーバーが配る
    // ConstDefine.SYSTEM_SWITCH_*; 以下はその表にないスイッチなので、その先の番号（配られず false）.
    public static class EFlags {
        public const int SUBMENU = ConstDefine.NUM_SYSTEM_SWITCH + 0;                          // グランドメニューを作らない
    }
    /// <summary>
    /// setSystemSwitch ignores ids at or past the list length, so these ids can only change if the
    /// list given to varifySystemSwitch is longer than NUM_SYSTEM_SWITCH.
    /// </summary>
    public const int SYSTEM_SWITCH_CAMP = ConstDefine.NUM_SYSTEM_SWITCH + 1;                    // キャンプ中：プロフィールのステータスバーを出さない
    public const int SYSTEM_SWITCH_ID_SEED = ConstDefine.NUM_SYSTEM_SWITCH + 2;                 // Seed・装備ボタンを出さない
    public const int SYSTEM_SWITCH_ID_RELEASE_TUTORIAL = ConstDefine.NUM_SYSTEM_SWITCH + 3;     // ステータス開放チュートリアル済み
    public static class sSwitchLabel {
        public const int SWITCH_IS_VIEW_OLD_TEAM_CHARA_ICON = ConstDefine.NUM_SYSTEM_SWITCH + 4; // 掲示板に書いた時のアイコンを出す
    }
    public static class SYSTEM_SWITCH {
        public const int EXPLORE_ONLY = ConstDefine.NUM_SYSTEM_SWITCH + 5;                     // 探索のみ（隊列からはエリアマップへ）
    }

    /// <summary>
    /// Server epoch seconds from the last setSystemProfile; a value of 0 makes getNowEpochTime fall
    /// back to the device clock.
    /// </summary>
    protected uint _serverTime;
    protected uint _timeAdjustMiriSec;
    protected uint _loginAcceptTime;

    protected ArrayList _aBannerInfo;

    private bool _bAreaMove;
    private AreaMapFieldBitmap _areaMapFieldBitmap;
    private bool _bWingMoveIn;
    private bool _bChangeDay;
    private AreaCampList _areaCampList;
    private bool _bLogin;

    /// <summary>
    /// Set once in the constructor; calcDiffDay subtracts it before splitting a time into days.
    /// </summary>
    protected int _timezoneOffsetSec;

    public int m_resumeType { get; set; }

    private BattleDataSaver   _battleResumData;
    private ProfileInformation _profileInformation;
    private bool _bAllMonsterRecieve;

    // パッチ切り替え
    private int _firstPatchVersion;
    private int _patchVersion;

    // 隊列設定
    protected ProfileBriefing _paradeBriefingInfo;
    protected int _paradeBriefingBaseId;
    protected string _paradeBriefingNotice;

    // ログインボーナス
    private ProfileLoginBonus _profileLoginBonus;

    // PVP対戦相手ID
    private string _pvpBattleUser;

    // チュートリアルが途中か？
    public bool m_bProlouge;
    public bool m_bExploration;

    // 初期化フラグ
    public bool m_bInitialize;

    // お知らせフラグ
    private ArrayList _aSystemSwitch;

    protected uint _frameCount;

    protected string _resourceBundleUrl;
    protected string _shopUrl;
    protected string _backupUrl;
    protected string _backupRegistUrl;

    public string m_contactUrl { get; set; }
    public string m_webinfoUrl { get; set; }
    public string m_helpUrl { get; set; }
    public string m_agreeUrl { get; set; }
    public string m_legallyUrl { get; set; }
    public string m_creditUrl { get; set; }
    public string m_licenseUrl { get; set; }
    public string m_rsettlementUrl { get; set; }
    public string m_eIconUrl { get; set; }
    public string m_urlSchemeLauncherUrl { get; set; }

    private uint _inquiryId;
    public string m_tagName { get; set; }

    private ProfileGrandMenu _profileGrandMenu;
    private ProfileExpedition _profileExpedition;

    /// <summary>
    /// Filled only through varifyMission, and only while m_bReadyMission (the species manager's
    /// m_bEndLoad) is true.
    /// </summary>
    private ProfileMission _mission = new ProfileMission();

    private ProfileSystem()
    {
        _areaCampList = new AreaCampList();
        _areaMapFieldBitmap = new AreaMapFieldBitmap();
        _profileInformation = new ProfileInformation();
        _battleResumData = new BattleDataSaver();
        _profileLoginBonus = new ProfileLoginBonus();
        _profileGrandMenu = new ProfileGrandMenu();
        _profileExpedition = new ProfileExpedition();

        m_bInitialize = true;
        m_bLogin = true;
        m_resumeType = 0;
        _bAllMonsterRecieve = false;
        // The AsDate offset is multiplied by 60 and passed through AScomp.toInt, so an offset of
        // 60 gives 3600.
        _timezoneOffsetSec = AScomp.toInt( AsDate.timezoneOffset * 60.0 );

        _inquiryId = 0;

        TemporaryFile tempFileLogin = new TemporaryFile( _TEMP_FILENAME_LOGIN, false );
        Hashtable tempLogin = tempFileLogin.load();
        // A missing key leaves _inquiryId at 0 and m_tagName at string.Empty.
        if ( tempLogin.ContainsKey( _TEMP_KEY_INQUIRY_ID ) ) {
            _inquiryId = AScomp.toUint( tempLogin[_TEMP_KEY_INQUIRY_ID] );
        }

        m_tagName = string.Empty;
        if ( tempLogin.ContainsKey( _TEMP_KEY_BRIDGE_USER_ID ) ) {
            m_tagName = AScomp.toString( tempLogin[_TEMP_KEY_BRIDGE_USER_ID] );
        }

        clearParadeBriefingData();
    }

    private static ProfileSystem _inscance = null;

    /// <summary>
    /// These are static and created at type initialization, so they exist before and apart from the
    /// singleton; of them, reset touches only m_profileUser.
    /// </summary>
    public static ProfileUser m_profileUser = new ProfileUser();
    public static ProfileJourneyResult m_profileJourneyResult = new ProfileJourneyResult();
    public static ProfileBattle m_profileBattle = new ProfileBattle();
    public static ProfileItemDataManager m_pItemDataManager = new ProfileItemDataManager();

    /// <summary>
    /// Creates the instance on the first call, which is also when the constructor reads the
    /// temporary file.
    /// </summary>
    public static ProfileSystem getInstance()
    {
        if(_inscance == null)
            _inscance = new ProfileSystem();
        return _inscance;
    }

//=========================================================================
//!	アクセサ
//=========================================================================
    public uint m_loginAcceptTime{ get{ return _loginAcceptTime; } }
    public ArrayList m_aBannerInfo { get { return _aBannerInfo; } }

    public uint m_frameCount{ get{ return _frameCount; } }

    public bool m_bAreaMove{ get{return _bAreaMove;} set{_bAreaMove = value;} }
    public AreaMapFieldBitmap m_areaMapFieldBitmap{ get{return _areaMapFieldBitmap;} }
    public bool m_bWingMoveIn{ get{return _bWingMoveIn;} set{_bWingMoveIn = value;} }
    public bool m_bChangeDay{ get{return _bChangeDay;} set{_bChangeDay = value;} }
    public AreaCampList m_areaCampList{ get{return _areaCampList;} }
    public bool m_bLogin{ get{ return _bLogin; } set{_bLogin = value;} }

    public bool m_bNetRetryCancelToTitle{ get; set; }

    public int m_timezoneOffsetSec{ get{ return _timezoneOffsetSec; } }

    public BattleDataSaver m_battleResumData { get { return _battleResumData; } }

    public ProfileInformation m_profileInformation { get { return _profileInformation; } }

    public bool m_bAllMonsterRecieve { get { return _bAllMonsterRecieve; } set { _bAllMonsterRecieve = value; } }

    // パッチ切り替え
    public int m_firstPatchVersion { get { return _firstPatchVersion; } set { _firstPatchVersion = value; } }
    public int m_patchVersion { get { return _patchVersion; } set { _patchVersion = value; } }

    // 隊列設定
    public ProfileBriefing m_paradeBriefingInfo { get { return _paradeBriefingInfo; } }
    public int m_paradeBriefingBaseId { get { return _paradeBriefingBaseId; } }
    public string m_paradeBriefingNotice { get { return _paradeBriefingNotice; } }
    
    /// <summary>
    /// Omitted arguments give base id -1 and an empty notice, the same state
    /// clearParadeBriefingData leaves except that the briefing is kept.
    /// </summary>
    public void setParadeBriefingData( ProfileBriefing briefing, int baseId = -1, string notice = "" )
    {
        _paradeBriefingInfo = briefing;
        _paradeBriefingBaseId = baseId;
        _paradeBriefingNotice = notice;
    }

    public void clearParadeBriefingData()
    {
        _paradeBriefingInfo = null;
        _paradeBriefingBaseId = -1;
        _paradeBriefingNotice = string.Empty;
    }

    // ログインボーナス
    public ProfileLoginBonus m_profileLoginBonus { get { return _profileLoginBonus; } }

    public string m_pvpBattleUser { get { return _pvpBattleUser; } set { _pvpBattleUser = value; } }

    public uint m_inquiryId { get { return _inquiryId; } set { _inquiryId = value; } }

//=========================================================================
//!	関数
//=========================================================================
    public void reset()
    {
        _frameCount = 0;
        m_profileUser.reset();
        m_bProlouge = false;
        _bAreaMove = true;
        // Replacing the switch list with an empty one makes every isSystemSwitch return false
        // until varifySystemSwitch supplies data.
        _aSystemSwitch = new ArrayList();
    }

    public void control()
    {
        // Counts control calls since the last reset; because it is a uint, it wraps instead of
        // going negative.
        _frameCount ++;
    }

    public void setSystemProfile( Hashtable systemStatus )
    {
        _serverTime = AScomp.toUint( systemStatus[ "epochTime" ] );

        // Storing the server epoch and resetting the timer together makes the timer measure time
        // since this epoch, and getNowEpochTime relies on that pairing.
        AScomp.resetTimer();

    }

    public void setBannerInfo( ArrayList aInfo )
    {
        // The list is replaced first, so a null argument leaves an empty list rather than the old
        // banners; before any call, m_aBannerInfo is null.
        _aBannerInfo = new ArrayList();
        
        if( aInfo == null )
            return;
        
        for( int i = 0 ; i < aInfo.Count ; i ++ ){
            BannerInfo banner = new BannerInfo(string.Empty, string.Empty, string.Empty);
            banner.setInfo( aInfo[i] as Hashtable );
            _aBannerInfo.Add( banner ); 
        }
    }

    //ログイン演出の待ち時間
    public void setLoginWaitingSec( int sec )
    {
        _loginAcceptTime = AScomp.toUint( sec );

    }

    public void setLoginBonus( Hashtable loginBonus )
    {
        // A null table is ignored and the previous login bonus is kept; clearLoginBonus is the way
        // to drop it.
        if ( loginBonus != null ) {
            _profileLoginBonus.setProfile( loginBonus );
        }
    }

    public void clearLoginBonus()
    {
        _profileLoginBonus.reset();
    }

    public void setInformation( Hashtable information )
    {
        if ( information != null ) {
            _profileInformation.setProfile( information );
        }
    }

    public int getNowEpochTime()
    {
        // With a server time, now is that epoch plus the timer divided by 1000 and truncated, so
        // epoch 1000000 and timer 2500 give 1000002. Otherwise the device clock in seconds is
        // used.
        if( _serverTime != 0 ){
            int timer = AScomp.toInt( AScomp.getTimer() ) / 1000;
            return AScomp.toInt( _serverTime + timer );
        }
        return AScomp.toInt( new AsDate().time / 1000L );
    }

    public AsDate getNowDate()
    {
        // Converts back to milliseconds, so the date has whole-second precision.
        return new AsDate( ((double)getNowEpochTime()) * 1000.0 );
    }

    public int calcRemainingTime( uint time )
    {
        int nowTime = this.getNowEpochTime();

        // In C#, uint minus int is computed as long, so a past time gives a negative difference
        // that max clamps to 0. For example, time 100 and now 160 give 0, while time 160 and now
        // 100 give 60.
        return ZnUtils.max( AScomp.toInt( time - nowTime ), 0 );
    }

    /// <summary>
    /// 日付の差を返す。
    /// </summary>
    public int calcDiffDay( int time )
    {
        int dayInSec = 86400;
        int offsetSec = _timezoneOffsetSec;

        // Both times are shifted by the offset, and integer division drops the time of day. With
        // offset 0, time 864005 (day 10) and now 1040400 (day 12) give 2.
        int base_num = (time - offsetSec) / dayInSec;
        int now_num = (this.getNowEpochTime() - offsetSec) / dayInSec;
        int res = now_num - base_num;

        return res;
    }

//=========================================================================
//!	お知らせフラグ
//=========================================================================
    public void varifySystemSwitch( ArrayList aSwitch )
    {
        // ArrayList.Clone is a shallow copy, so later edits to the caller's list do not reach
        // these switches.
        _aSystemSwitch = aSwitch.Clone() as ArrayList;
    }

    public void setSystemSwitch( int id, bool flag )
    {
        // Ids at or past the list length are ignored, and the list never grows.
        if( _aSystemSwitch.Count > id ){
            _aSystemSwitch[id] = flag;
        }
    }

    public bool isSystemSwitch( int id )
    {
        // An out-of-range id or a null entry reads as false.
        if( _aSystemSwitch.Count > id && _aSystemSwitch[id] != null )
            return AScomp.toBoolean( _aSystemSwitch[ id ] );
        return false;
    }

    public void varifyMission( ArrayList aMission )
    {
        // If m_bReadyMission is false, the mission list is dropped rather than held for later.
        if ( this.m_bReadyMission ) {
            _mission.setProfile( aMission );
        }
    }

    public ProfileMission m_mission{ get{ return _mission; } }

    public bool m_bReadyMission
    {
        get
        {
            return ProfileMonsterSpeciesManager.getInstance().m_bEndLoad;
        }
    }

    /// <summary>
    /// チュートリアルの差分をロードしたか
    /// </summary>
    public bool m_bTutorialPatchEnd { get; set; }

    public bool isClearMission( int id )
    {
        // While system switch 5 is on, every mission reads as not cleared, whatever _mission
        // holds.
        if ( isSystemSwitch( 5 ) ) {
            return false;
        }
        return _mission.isClearMission( id );
    }

    public void saveTempData()
    {
        // Writes a new table holding only the two values the constructor reads back.
        TemporaryFile tempFileLogin = new TemporaryFile( _TEMP_FILENAME_LOGIN, false );
        Hashtable tempInfo = new Hashtable();

        tempInfo[_TEMP_KEY_INQUIRY_ID] = _inquiryId;
        tempInfo[_TEMP_KEY_BRIDGE_USER_ID] = m_tagName;

        tempFileLogin.save( tempInfo );
    }

    public string m_resourceBundleUrl { get{ return _resourceBundleUrl; } set{ _resourceBundleUrl = value; } }
    public string m_shopUrl { get{ return _shopUrl; } set{ _shopUrl = value; } }
    public string m_backupUrl { get{ return _backupUrl; } set{ _backupUrl = value; } }
    public string m_backupRegistUrl { get{ return _backupRegistUrl; } set{ _backupRegistUrl = value; } }
    public ProfileGrandMenu m_profileGrandMenu { get { return _profileGrandMenu; } }
    public ProfileExpedition m_profileExpedition { get { return _profileExpedition; } }

}
