/*
 * Plays background music (BGM), jingles (ME) and sound effects (SE) through a SeadBridge
 * component, as a single shared instance. The load methods start a bundle load and record a bank
 * entry whose bank id is -1. control(), called once per frame, turns each loaded bundle into a
 * registered bank, and none of the playback logic runs until every entry has one. A BGM change
 * requested while music plays is held in _nextBgmId until the old sound is gone. ME playback is a
 * phase machine (fade BGM out, play, blank, fade BGM back in) that control() advances.
 * initialize() must run first, since it obtains the bridge and creates the tables.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// サウンド管理クラス
/// </summary>
public class AsSoundManager
{

    #region ENUM CONSTANTS

    /// <summary>サウンド分類：BGM</summary>
    public const int SOUND_BGM = 0;
    /// <summary>サウンド分類：ME</summary>
    public const int SOUND_ME = 1;
    /// <summary>サウンド分類：SE</summary>
    public const int SOUND_SE = 2;

    /// <summary>SE カテゴリ：ME</summary>
    public const int SE_CATEGORY_ME = 0;
    /// <summary>SE カテゴリ：COMMON</summary>
    public const int SE_CATEGORY_COMMON = 1;
    /// <summary>SE カテゴリ：BATTLE</summary>
    public const int SE_CATEGORY_BATTLE = 2;
    /// <summary>SE カテゴリ数</summary>
    public const int NUM_SE_CATEGORY = 3;

    /// <summary>ME停止時BGM停止フェードアウト時間</summary>
    public const int ME_BGM_FADE_OUT_TIME = 600;
    /// <summary>ME停止後ブランク時間</summary>
    public const int ME_BGM_FADE_OUT_BLANK = 200;
    /// <summary>ME停止前ブランク時間</summary>
    public const int ME_BGM_FADE_IN_BLANK = 500;
    /// <summary>ME停止時BGMフェードイン時間</summary>
    public const int ME_BGM_FADE_IN_TIME = 500;

    // 音の番号（sound/SoundData.xml の Bgm / Se の並び順）
    /// <summary>ジングル（ME、Se 表）</summary>
    public static class BGM
    {
        public const int GAMEOVER = 0;
        public const int BRAVE = 1;
        public const int FIAL = 2;
        public const int STORY = 4;
        public const int GACHA = 5;
        public const int BATTLE = 6;
        public const int HOME_EVENT = 7;
        public const int NATURALEVENT = 8;
        public const int BATTLE_EVENT = 9;
        public const int HOME = 10;
        public const int EXTRAQUEST_WORLD = 11;
        public const int FIELD_BOSS = 12;
        public const int FIELD = 13;
        public const int FIELD_ON = 14;
        public const int BATTLE_LAST_BOSS = 15;
        public const int BATTLE_BOSS = 16;
    }
    /// <summary>
    /// ME numbers are passed to playMe or loadMeResource, which look them up in the shared SE/ME
    /// bank table under the number plus _BGM2SE_ID.
    /// </summary>
    public static class MeId
    {
        public const int BGM_GETITEM_FANFA = 3;
        public const int BGM_GETHOSYO_FANFA = 10;
    }
    /// <summary>効果音（Se 表）</summary>
    public static class SE_ID
    {
        /// <summary>
        /// These reuse the BGM.GAMEOVER and BGM.BRAVE values (0 and 1), but as SE numbers, so they
        /// are looked up in the SE table rather than the BGM one.
        /// </summary>
        public const int BATTLE_L = BGM.GAMEOVER;
        public const int BATTLE_W = BGM.BRAVE;
        public const int DECIDE_1 = 17;
    }
    public static class SeInfo
    {
        // 番号付きで使われる効果音（〜221）の次から
        public const int SE_SWITCH_ON = 222;
        public const int SE_GRAB_START = 223;
        public const int SE_GRAB_END = 224;
        public const int SE_RESULT_COUNTUP = 225;
        public const int SE_GET_EGGSTONE = 226;
    }
    /// <summary>BGM（Bgm 表）</summary>
    public static class BgmInfo
    {
        public const int BGM_FORMATION = 12;     // 番号付きで使われる曲（0〜11）の次から
        public const int BGM_OUT_FORMATION = 21;    // 隊列を出るときのフェードアウトフレーム数
    }
    public static class CATEGORY_BG
    {
        public const int SHOP = 13;
    }
    public static class BGM_ID
    {
        public const int MG_GHOST = 15;             // フェードアウトフレーム数
    }
    /// <summary>playSe の同時再生制限フレーム</summary>
    public const int DEACTIVE_LOCATION = 2;
    public static class BTL_VOICE_CHANNEL
    {
        public const int SKILL = 2;
    }

    /// <summary>音量上限値</summary>
    private const float _VOLUME_MAG_MAX = 1.0f;

    /// <summary>SE素材転用BGM のSE登録ID</summary>
    private const int _BGM2SE_ID = 100;

    #endregion

    #region PROPERTIES

    /// <summary>
    /// 再生中BGM取得
    /// </summary>
    /// <value>再生中BGM</value>
    public int m_playingBgmId
    {
        get
        {
            // Returns -1 when no BGM is being tracked.
            return _bgmId;
        }
    }

    /// <summary>
    /// BGM無音フラグアクセサ
    /// </summary>
    public bool m_BGMMute
    {
        get
        {
            return _bBGMMute;
        }
        set
        {
            // control() overwrites _bBGMMute on every frame from the other-audio check, so a value
            // set here only lasts until the next control() call.
            _bBGMMute = value;

            // BGM再生中の場合、ゲーム側無音フラグによる音量を適用
            if (_bgmId != -1)
            {
                // The volume depends on _bgmMuteCount, not on this flag, so this call re-sends the
                // current level; the actual fade is done step by step in control().
                _sead.setVolume(_bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)));
            }
        }
    }

    /// <summary>
    /// BGM全体ボリュームアクセサ
    /// </summary>
    public float m_masterBgmVolume
    {
        get
        {
            return _masterBgmVolume;
        }
        set
        {
            // Volume is pushed only when the value really changes and _isBgmEnable() holds,
            // meaning BGM is enabled and both the BGM id and the sound handle are set.
            if (_masterBgmVolume != value)
            {
                _masterBgmVolume = value;

                // BGM再生中の場合、ゲーム側無音フラグによる音量を適用
                if (_isBgmEnable())
                {
                    _sead.setVolume(_bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)));
                }
            }
        }
    }

    /// <summary>
    /// SE全体ボリュームアクセサ
    /// </summary>
    public float m_masterSeVolume
    {
        get
        {
            return _masterSeVolume;
        }
        set
        {
            if (_masterSeVolume != value)
            {
                _masterSeVolume = value;

                // Re-applies the level to every tracked SE; the current ME sound is not in
                // _aSeParam, so its volume is left as it was.
                _setSeVolume();
            }
        }
    }

    #endregion

    //変数をここに記述-------------------------------

    private SeadBridge _sead;

    /// <summary>
    /// Stays false if the plugin fails to initialize, which keeps control() inert.
    /// </summary>
    private bool _bInitialized = false;

    /// <summary>使用するBankの管理</summary>
    private Hashtable _aSoundBankData;

    /// <summary>
    /// Sound handle returned by SeadBridge.CreateSound for the current BGM; -1 when there is none.
    /// </summary>
    protected int _bgmSoundId;
    /// <summary>
    /// Id of the BGM being tracked. It stays set during a fade-out until control() sees that the
    /// sound no longer exists.
    /// </summary>
    private int _bgmId = -1;
    /// <summary>
    /// One SeParam per started SE. control() drops the entries whose sound has ended.
    /// </summary>
    protected System.Collections.ArrayList _aSeParam;

    /// <summary>
    /// BGM to be restarted later, and the position to start it from. _bResumeStart must also be
    /// true before control() restarts it itself.
    /// </summary>
    private int _resumeBgmId = -1;
    private int _resumePoint = 0;
    private bool _bResumeStart = false;

    /// <summary>
    /// Number of control() calls to stay silent before a queued or resumed BGM starts;
    /// _isSilentFinish() counts it down.
    /// </summary>
    private int _silentCount = 0;

    /// <summary>
    /// BGM that control() starts once the current BGM sound has gone and no ME is active.
    /// </summary>
    private int _nextBgmId = -1;

    /// <summary>
    /// Current ME phase; one of the _ME_PHASE_* values.
    /// </summary>
    protected int _mePhase = _ME_PHASE_NONE;
    private int _meId = -1;
    protected int _meSoundId;
    /// <summary>
    /// Frame countdown shared by the post-fade-out blank, the pre-fade-in blank and the fade-in
    /// phase.
    /// </summary>
    protected int _bgm2meFrame = 0;
    /// <summary>
    /// Set when the ME sound has finished. From then on isPlayMe(true) reports false, so SEs may
    /// play again during the blank and the fade-in.
    /// </summary>
    private bool _bMeEnd = false;
    protected bool _bMeStopBgm = false;
    /// <summary>
    /// BGM to fade in after the ME; -1 means the ME ends without restarting any music.
    /// </summary>
    protected int _me2bgmId = -1;

    /// <summary>
    /// Checked before every BGM and ME operation (for _bEnableBgm) or SE operation (for
    /// _bEnableSe).
    /// </summary>
    protected bool _bEnableBgm = true;
    protected bool _bEnableSe = true;

    /// <summary>
    /// Master volume multipliers loaded from SavedSetting in initialize().
    /// </summary>
    private float _masterBgmVolume;
    private float _masterSeVolume;

    private bool _bBGMMute = false;
    /// <summary>
    /// Moves one step per control() call, toward 30 while _bBGMMute is true and toward 0 while it
    /// is false. BGM volume is scaled by count/30, so 0 is silent and 30 is full volume.
    /// </summary>
    private int _bgmMuteCount = 0;

    /// <summary>サウンドリソース全ロード完了状態</summary>
    private bool _bLoaded = false;

    /// <summary>サスペンド状態</summary>
    private bool _bSuspend = false;

    /// <summary>SE同時発音数制御テーブル</summary>
    protected Hashtable _aSePlayer;

    #region PROTECTED CONSTANTS

    /// <summary>
    /// The numeric order matters, because playBgm compares _mePhase with &lt;
    /// _ME_PHASE_FADE_IN_BGM.
    /// </summary>
    protected const int _ME_PHASE_NONE = 0;
    protected const int _ME_PHASE_FADE_OUT_BGM = 1;
    protected const int _ME_PHASE_PLAY = 2;
    protected const int _ME_PHASE_FADE_IN_BLANK = 3;
    protected const int _ME_PHASE_FADE_IN_BGM = 4;

    #endregion

    /// <summary>
    /// サンドバンク情報データクラス
    /// </summary>
    public class SoundBankData
    {
        /// <summary>カテゴリID：BGM=0, ME=1, SE=2</summary>
        public int category;
        /// <summary>サウンドバンクID</summary>
        public int bankId;
        /// <summary>停止時も読み込んだままにしておくフラグ</summary>
        public bool bResident;
    };

    /// <summary>
    /// SEパラメータクラス
    /// </summary>
    public class SeParam
    {
        /// <summary>SE ID</summary>

        public int id;
        /// <summary>音ID</summary>
        public int soundId;
        /// <summary>バンクID</summary>
        public int bankId;
    };

    /// <summary>
    /// 型特定のためのダミークラス
    /// </summary>
    public class Blocker
    {
    };

    /// <summary>
    /// ブロッカーチェックインスタンス
    /// </summary>
    public AsSoundManager(Blocker a) { }

    protected static AsSoundManager _inscance = null;

    /// <summary>
    /// AsSoundManagerクラスのインスタンスを取得
    /// </summary>
    /// <returns>AsSoundManagerのインスタンス</returns>
    public static AsSoundManager getInstance()
    {

        // Created on the first call and returned on every call after that.
        if (_inscance == null)
        {

            _inscance = new AsSoundManager(new Blocker());

        }
        return _inscance;
    }

    /// <summary>
    /// 初期化処理
    /// SEAD等
    /// </summary>
    public void initialize()
    {

        // SEADの初期化処理呼び出し
        SmartDeviceUtility.audioInitialize();

        // Requires a GameObject named "Main" that carries a SeadBridge component.
        _sead = GameObject.Find("Main").GetComponent("SeadBridge") as SeadBridge;
        bool bRet = _sead.InitializePlugin();

        // On failure the method returns before the tables are created and before _bInitialized is
        // set.
        if (bRet == false) { return; }

        // 音量を取得
        _masterBgmVolume = SavedSetting.getInstance().m_bgmVolumeMag;
        _masterSeVolume = SavedSetting.getInstance().m_seVolumeMag;

        // インスタンス初期化		
        _bBGMMute = false;
        // With the count at 0 the BGM volume factor is 0, so music stays silent until control()
        // ramps the count up.
        _bgmMuteCount = 0;

        _bgmId = -1;

        _resumeBgmId = -1;
        _resumePoint = 0;
        _bResumeStart = false;

        _nextBgmId = -1;

        _mePhase = _ME_PHASE_NONE;
        _meId = -1;

        _bLoaded = false;

        //バンクデータの登録初期化
        _aSoundBankData = new Hashtable();

        // -1 handles mean that no sound exists.
        _bgmSoundId = -1;
        _meSoundId = -1;

        _aSePlayer = new Hashtable();
        _aSeParam = new System.Collections.ArrayList();

        // SE素材転用 
        loadSeResource(17, true);
        // Together with the call above, queues three SE/ME entries as resident, so releaseResource
        // keeps their banks.
        loadSeResource(62, true);
        loadSeResource(42, true);

        // サスペンド状態初期化
        _bSuspend = false;

        // 初期化完了
        _bInitialized = true;

        // 初回は他アプリのオーディオデータチェック強制
        if (SmartDeviceUtility.isOtherAudioPlaying() == true) {
            // _bgmId is -1 at this point, so the setter only stores the flag; the next control()
            // call replaces it anyway.
            m_BGMMute = true;
        }
    }

    /// <summary>
    /// 常時稼働制御
    /// </summary>
    public void control()
    {

        // Runs once per frame. It ramps the BGM mute volume, finishes bank registration, starts
        // queued or resumed BGM, advances the ME phase, and ages the SE counters.
        if (_bInitialized == false) { return; }

        // 他アプリのオーディオ再生状態取得
        bool bOtherPlaying = SmartDeviceUtility.isOtherAudioPlaying();
        // The flag becomes true whenever no other app is playing audio, and that is the state in
        // which BGM ramps up to full volume.
        _bBGMMute = !bOtherPlaying;

        // 無音タイミングなら、音量をフェードで下げていく。
        if (_bBGMMute == true && _bgmMuteCount < 30) {
            // A full ramp takes 30 calls. For example, after 15 calls from 0 the factor is 15/30 =
            // 0.5.
            _bgmMuteCount++;
            if (_bgmId != -1) {
                _sead.setVolume(_bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)));
            }
        }
        else if (_bBGMMute == false && _bgmMuteCount > 0) {	// 無音タイミングでないなら、音量をフェードで戻していく
            _bgmMuteCount--;
            if (_bgmId != -1) {
                _sead.setVolume(_bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)));
            }
        }

        // サスペンド状態なら共通部分の制御は行わない
        if (_bSuspend == true) { return; }

        ////全てのサンドバンクを読み込み
        if (_bLoaded == false)
        {
            // Stays true only if every entry already has a bank or gets one on this pass.
            bool isAllLoaded = true;

            SoundBankData data = null;
            string bundlename = string.Empty; // "sound_bgm"
            string filename = string.Empty; // BGM物理ファイル名指定

            bool hasLoaded = false;
            int id = 0;
            int bankId = -1;

            //コレクション列挙中に、値を変更するのでクローンをつくる
            Hashtable cloneHash = _aSoundBankData.Clone() as Hashtable;

            foreach (string key in cloneHash.Keys)
            {
                data = cloneHash[key] as SoundBankData;
                // Keys are strings: the BGM id itself for BGM, or the SE/ME number plus
                // _BGM2SE_ID.
                id = AScomp.toInt(key);

                switch (data.category)
                {
                    case SOUND_BGM:     // BGM読み込み

                        bundlename = SoundData.selectBgmBandleFileName(id); // "sound_bgm"	// 暗号ファイル
                        filename = SoundData.selectBgmFileName(id); // BGM物理ファイル名指定

                        bankId = data.bankId;

                        hasLoaded = true;//読み込みが完了したかフラグ

                        //ロード出来ていない場合
                        if (bankId == -1)
                        {
                            // _resistBank returns -1 while the bundle is still loading, so the
                            // entry stays pending and is retried on the next frame.
                            hasLoaded = false;

                            //再度読み込み
                            //PCDのファイル名からsoundを特定し、angouから読み込みpcdから登録
                            bankId = _resistBank(bundlename, filename);

                            //SEAD登録出来た場合
                            if (bankId != -1)
                            {
                                //バンクIDを保存
                                data.bankId = bankId;
                                _aSoundBankData[key] = data;
                                hasLoaded = true;
                            }
                        }
                        break;

                    case SOUND_ME:
                    case SOUND_SE:
                        data = cloneHash[key] as SoundBankData;

                        // The _BGM2SE_ID offset is subtracted to get back the SE number; for
                        // example, key "117" gives SE 17.
                        bundlename = SoundData.selectSeBandleFileName(id - _BGM2SE_ID); // 暗号ファイル
                        filename = SoundData.selectSeFileName(id - _BGM2SE_ID);  // SE物理ファイル名指定

                        bankId = data.bankId;

                        hasLoaded = true;//読み込みが完了したかフラグ

                        //ロード出来ていない場合
                        if (bankId == -1)
                        {
                            hasLoaded = false;

                            //再度読み込み
                            //PCDのファイル名からsoundを特定し、angouから読み込みpcdから登録
                            bankId = _resistBank(bundlename, filename);

                            //SEAD登録出来た場合
                            if (bankId != -1)
                            {
                                //バンクIDを保存
                                data.bankId = bankId;
                                _aSoundBankData[key] = data;
                                hasLoaded = true;
                            }
                        }
                        break;
                }

                //読み込みが完了してない場合はfalseに変更
                if (isAllLoaded == true && hasLoaded == false)
                {
                    isAllLoaded = false;
                }
            }

            // Any load method called later sets _bLoaded back to false, which sends control()
            // through this loop again.
            _bLoaded = isAllLoaded;
            cloneHash = null;

            // Playback control below waits until every queued bank has been registered.
            if (_bLoaded == false) { return; }	// ローディング開始前は制御部分ここまで
        }

        if (_bEnableBgm && !_bSuspend) {
            // BGM再生終了チェック
            if (_bgmId != -1 && !_sead.isExist(_bgmSoundId))
            {
                _bgmId = -1;
                _bgmSoundId = -1;
            }

            // Me再生中以外
            if (_meId == -1 && !_sead.isExist(_bgmSoundId))
            {
                // BGM再生予約中
                if (_nextBgmId != -1 && _isSilentFinish())
                {
                    // Started at full level from position 0; the volume was already set inside
                    // _createBgm.
                    _bgmSoundId = _createBgm(_nextBgmId);

                    _sead.play(_bgmSoundId, 0);
                    _bgmId = _nextBgmId;
                    _nextBgmId = -1;
                }
                // Only fires after resumeBgm has set _bResumeStart. It fades the stored BGM in
                // over ME_BGM_FADE_IN_TIME, starting at _resumePoint.
                if (_resumeBgmId != -1 && _bResumeStart && _isSilentFinish())
                {
                    _bgmId = _resumeBgmId;
                    _bgmSoundId = _createBgm(_bgmId);
                    _sead.fadeIn(_bgmSoundId, ME_BGM_FADE_IN_TIME, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)), _resumePoint);

                    _resumeBgmId = -1;
                    _bResumeStart = false;
                }
            }

            // Each frame, runs the control step of the current ME phase; those steps switch phase
            // through _setMePhase.
            if (_mePhase == _ME_PHASE_FADE_OUT_BGM)
            {
                _controlMeFadeOutBgm();
            }
            else if (_mePhase == _ME_PHASE_PLAY)
            {
                _controlMePlay();
            }
            else if (_mePhase == _ME_PHASE_FADE_IN_BLANK)
            {
                _controlMeFadeInBlank();
            }
            else if (_mePhase == _ME_PHASE_FADE_IN_BGM)
            {
                _controlMeFadeInBgm();
            }
        }

        if (_bEnableSe && !_bSuspend) {
            // Ages the SE repeat counters by one per call. For example, playSe stores 2; the next
            // two calls leave 1 and then 0; the call after that drops the entry. Only a counter
            // above 0 blocks a repeat.
            int cnt = 0;
            Hashtable hash = new Hashtable();
            foreach (string key in _aSePlayer.Keys)
            {
                cnt = AScomp.toInt(_aSePlayer[key]);
                if (cnt > 0)
                {
                    hash[key] = --cnt;
                }
            }
            _aSePlayer = (Hashtable)hash.Clone();

            System.Collections.ArrayList work = new System.Collections.ArrayList();

            // Keeps only SEs whose sound still exists, so finished sounds are no longer stopped or
            // re-volumed.
            foreach (SeParam seParam in _aSeParam)
            {
                if (_sead.isExist(seParam.soundId)) {
                    work.Add(seParam);
                }
            }
            _aSeParam = new System.Collections.ArrayList();
            _aSeParam = work;
        }
    }

    /// <summary>
    /// 無音カウンタをデクリメントし、無音時間の終了を判定
    /// </summary>
    private bool _isSilentFinish()
    {
        // Returns true when the count is already 0, or when this decrement brings it to 0. A count
        // of 3 gives false, false, then true over three calls.
        if (_silentCount <= 0)
        {
            return true;
        }
        if (--_silentCount == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// BGM有効判定
    /// </summary>
    private bool _isBgmEnable()
    {
        if (_bEnableBgm && _bgmId != -1 && _bgmSoundId != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 指定音IDでBGMを生成
    /// </summary>
    private int _createBgm(int bgmId)
    {
        // Requires an entry under the plain BGM id, as recorded by loadBgmResource. It only
        // creates the sound and sets its volume; the caller starts playback.
        int bgmSoundId = -1;

        SoundBankData data = _aSoundBankData[bgmId.ToString()] as SoundBankData;
        bgmSoundId = _sead.CreateSound(data.bankId);
        _sead.setVolume(bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(bgmId)));

        return bgmSoundId;
    }

    /// <summary>
    /// リソースのロード状態
    /// true:   ロード済み
    /// false:  未ロード
    /// </summary>
    /// <returns><c>true</c>, if loaded was ised, <c>false</c> otherwise.</returns>
    public bool isLoaded()
    {
        // False from any load call until control() has registered every pending bank.
        return _bLoaded;
    }

    /// <summary>
    /// BGM素材を読込み・登録する。
    /// </summary>
    /// <param name="bgmId">音ID</param>
    public void loadBgmResource(int bgmId)
    {
        // 登録済みなら登録をスキップ
        if (_aSoundBankData.ContainsKey(bgmId.ToString())) { return; }

        // void load(String bundlename, Object compbj, Handler handler, bool isLargeSize);
        string bandleName = SoundData.selectBgmBandleFileName(bgmId);
        // Only starts the bundle load. control() registers the bank once ResourceManager reports
        // the bundle loaded.
        ResourceManager.getInstance().load(bandleName, null, null, false);

        SoundBankData data = new SoundBankData();
        data.category = SOUND_BGM;
        // A bank id of -1 marks the entry as pending for control().
        data.bankId = -1;
        // BGM entries are never resident; releaseResource keeps only the BGM that is playing.
        data.bResident = false;

        _aSoundBankData[bgmId.ToString()] = data;

        // 読込み状態を、読込み中に。
        _bLoaded = false;
    }

    /// <summary>
    /// SE素材を読込み・登録する。
    /// 例外： SE素材転用BGM素材も、 loadSeResource にて指定する。
    /// </summary>
    /// <param name="seId">音ID</param>
    /// <param name="bResident">読込み状態を保持する</param>
    public void loadSeResource(int seId, bool bResident = false)
    {
        // 特別処理：　ME音のときは、loadMeResourceへ誘導する
        if (isMe(seId))
        {
            // Lets callers load jingles through the SE loader as well.
            loadMeResource(seId, bResident);
            return;
        }

        // 登録済みなら登録をスキップ
        if (_aSoundBankData.ContainsKey((seId + _BGM2SE_ID).ToString()))
        {
            // Already queued or registered, so the bundle is not loaded a second time.
            return;
        }

        // void load(String bundlename, Object compbj, Handler handler, bool isLargeSize);
        // SE素材転用
        string bandleName = SoundData.selectSeBandleFileName(seId);
        ResourceManager.getInstance().load(bandleName, null, null, false);

        SoundBankData data = new SoundBankData();
        data.category = SOUND_SE;
        data.bankId = -1;
        // Resident entries survive releaseResource.
        data.bResident = bResident;

        // ※ SE素材転用でも、key値は_BGM2SE_IDにない値とする
        _aSoundBankData[(seId + _BGM2SE_ID).ToString()] = data;

        // 読込み状態を、読込み中に。
        _bLoaded = false;
    }

    /// <summary>
    /// ME素材を読込み・登録する。
    /// 例外：Se素材転用ME素材も、 loadMeResource にて指定する。
    /// </summary>
    /// <param name="meId">音ID</param>
    /// <param name="bResident">読込み状態を保持する</param>
    public void loadMeResource(int meId, bool bResident = false)
    {
        // ME素材は、SE素材と番号と同様。　で、key衝突を避けるため、置き換える。
        if (_aSoundBankData.ContainsKey((meId + _BGM2SE_ID).ToString()))
        {
            // MEs share the SE key space (number plus _BGM2SE_ID), so one number has only one
            // entry, and its category comes from whichever loader ran first.
            return;
        }

        // void load(String bundlename, Object compbj, Handler handler, bool isLargeSize);
        string bandleName = SoundData.selectSeBandleFileName(meId);
        ResourceManager.getInstance().load(bandleName, null, null, false);

        SoundBankData data = new SoundBankData();
        // The category is only read by the switches in control() and releaseResource, which treat
        // ME and SE the same way.
        data.category = SOUND_ME;
        data.bankId = -1;
        data.bResident = bResident;

        // ※ SE素材転用でも、key値は_BGM2SE_IDにない値とする
        _aSoundBankData[(meId + _BGM2SE_ID).ToString()] = data;

        // 読込み状態を、読込み中に。
        _bLoaded = false;
    }

    /// <summary>
    /// サンドバンク情報を登録する
    /// </summary>
    /// <param name="bundlename">バンドルネーム</param>
    /// <param name="filename">ファイルネーム</param>
    private int _resistBank(string bundlename, string filename)
    {

        // Returns -1 if the bundle is not loaded yet. On success it registers the bytes as a bank
        // and unloads the bundle, so the next call for the same bundle returns -1 until it is
        // loaded again.
        int bankId = -1;
        if (ResourceManager.getInstance().isLoaded(bundlename))
        {
            //取得してきたバイト配列データを登録
            byte[] bankData = ResourceManager.getInstance().createBytes(bundlename);
            bankId = _sead.RegisterBank(bankData);

            //必要なくなったのでリソースを解放
            ResourceManager.getInstance().unload(bundlename);
        }
        return bankId;
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="bgmId">BGM ID</param>
    /// <param name="fadems">フェードイン・フェードアウトにかける時間(ms)</param>
    /// <return>再生に成功しているか</return>
    public bool playBgm(int bgmId, int fadems = 1000)
    {

        // A request for the BGM already tracked, or for the one waiting to resume, returns false
        // and changes nothing.
        if (_bEnableBgm && _bgmId != bgmId && _resumeBgmId != bgmId) {

            // A new request cancels any resume that resumeBgm had armed.
            _bResumeStart = false;

            if (_meId != -1)
            {

                // ME制御に流す
                if (_mePhase < _ME_PHASE_FADE_IN_BGM)
                {
                    _me2bgmId = bgmId;
                    return true;
                }
                else if (_mePhase == _ME_PHASE_FADE_IN_BGM && _bgmId == -1)
                {
                    _me2bgmId = bgmId;
                    return true;
                }
                else
                {
                    // Otherwise the request is queued; control() or _changeMeFadeInBgm picks it
                    // up.
                    _nextBgmId = bgmId;
                    return true;
                }
            }
            else if (_bgmId != -1 && _bgmSoundId != -1)
            {   // 再生中のBGMがあれば、それをフェードアウトで止める
                // The current BGM fades out over fadems (1000 ms by default), and control() starts
                // _nextBgmId once the old sound no longer exists.
                _nextBgmId = bgmId;
                _sead.stop(_bgmSoundId, fadems);
                return true;
            }

            // 再生中のBGMがなければ新規に再生

            // 音ＩＤセットアップ
            _bgmId = bgmId;
            _bgmSoundId = -1;			// 新規生成なので音Idはクリア

            //プログラムで取得したbankIDの格納用変数
            SoundBankData data = _aSoundBankData[_bgmId.ToString()] as SoundBankData;
            // 再生いたします
            _bgmSoundId = _sead.CreateSound(data.bankId);
            _sead.setVolume(_bgmSoundId, _calcBgmVolume(SoundData.getBgmVolume(_bgmId)));
            // A return of true means the request was accepted or queued, not that music is audible
            // yet.
            _sead.play(_bgmSoundId, 0);
            return true;
        }
        return false;
    }

    /// <summary>
    /// BGMフェードアウト
    /// </summary>
    /// <param name="frame">フレーム数</param>
    public void fadeOutBgm(int frame = 15, bool bRecordResume = false)
    {
        // The frame count is converted to ms for the bridge. The resume point is the current
        // position plus the fade length, so a resumed track starts where the fade-out ends. _bgmId
        // stays set until control() sees the sound gone.
        if (_isBgmEnable())
        {
            int ms = ZnUtils.frame2ms(frame);
            if (bRecordResume)
            {
                _resumeBgmId = _bgmId;
                _resumePoint = _sead.getPosition(_bgmSoundId) + ms;
                _bResumeStart = false;
            }
            _sead.stop(_bgmSoundId, ms);
        }
    }

    /// <summary>
    /// BGM停止
    /// </summary>
    public void stopBgm()
    {
        // Unlike fadeOutBgm, this clears the BGM ids at once, so control() does not wait for the
        // sound to end.
        if (_isBgmEnable())
        {
            _sead.stop(_bgmSoundId);
        }
        _bgmId = -1;
        _bgmSoundId = -1;
    }

    /// <summary>
    /// 中断されたBGMの再生再開
    /// </summary>
    /// <param name="bgmId"></param>
    public void resumeBgm(int bgmId, int silentCount = 0, bool bAfterMe = false)
    {
        if (_bEnableBgm)
        {
            // Each branch below either starts bgmId now, arms a delayed resume of it, or cancels a
            // pending resume when it is already current.
            if (_bgmId != bgmId)    // 再生中でないなら
            {
                _silentCount = silentCount;
                if (bAfterMe)
                {
                    // After an ME, the given silentCount is replaced by ME_BGM_FADE_IN_BLANK
                    // converted to frames.
                    _silentCount = ZnUtils.ms2frame(AsSoundManager.ME_BGM_FADE_IN_BLANK);
                }
                else if (_bgmId == -1 && _resumeBgmId == -1) // ME制御中でないなら
                {
                    // Nothing is playing and no resume is pending, so bgmId is started at once
                    // through playBgm with its default fade.
                    _silentCount = 0;
                    _bResumeStart = false;
                    playBgm(bgmId);
                    return;
                }

                if (_resumeBgmId == -1)	// 未停止なら
                {
                    // The first request fades the current sound out over 30 frames. It records
                    // that sound's position plus the fade as the start point for bgmId, and arms
                    // _bResumeStart so control() fades bgmId in once the silence count runs out.
                    int ms = ZnUtils.frame2ms(30);
                    _sead.stop(_bgmSoundId, ms);
                    _resumePoint = _sead.getPosition(_bgmSoundId) + ms;	// 位置取得を停止中に行うとフェードアウト位置ではなく、停止位置になる。
                    _resumeBgmId = bgmId;
                    _bResumeStart = true;
                }
            }
            else // 再生中なら
            {
                // bgmId is already current, so any pending resume is dropped.
                _resumeBgmId = -1;
                _bResumeStart = false;
            }
        }
    }

    /// <summary>
    /// BGM再生チェック
    /// </summary>
    /// <param name="id ">チェックするBGMのID </param>
    public bool isPlayBgm(int id = -1)
    {
        if (_bEnableBgm) {
            if (id == -1) {
                // With the default -1 this reports any tracked BGM, including one still fading
                // out; that is why the ME fade-out phase waits on it.
                return (_bgmId == -1) ? false : true;
            }
            else {
                return (_bgmId == id) ? true : false;
            }
        }
        return false;
    }

    /// <summary>
    /// BGMフェードアウトチェック
    /// </summary>
    public bool isFadeOutBgm()
    {
        // True when no BGM is tracked or BGM is disabled; false while a fade-out is still running.
        if (_bEnableBgm && _bgmId != -1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// BGMの再開位置を記録
    /// </summary>
    public void recordResumeBgm()
    {
        if (_bEnableBgm && _bgmId != -1)
        {
            _resumeBgmId = _bgmId;
            // Records the raw position, with no fade offset, and does not arm _bResumeStart.
            _resumePoint = _sead.getPosition(_bgmSoundId);
        }
    }


    // ---------------------------------------
    // SE周り
    // ---------------------------------------

    /// <summary>
    /// 全体ボリュームによるBGMボリューム計算
    /// </summary>
    /// <returns>実ボリューム</returns>
    /// <param name="vol">指定ボリューム</param>
    private float _calcBgmVolume(float vol)
    {
        // Example: vol 0.8, master 0.5 and mute count 15 give 0.8 × 0.5 × 0.5 = 0.2.
        float volume = vol * _masterBgmVolume * _calcBgmMuteVolume();
        return volume;
    }

    /// <summary>
    /// 全体ボリューム調整
    /// </summary>
    private void _setSeVolume()
    {
        // Sounds with handle -1 are skipped.
        foreach (SeParam param in _aSeParam) {
            if (param.soundId != -1) {
                _sead.setVolume(param.soundId, _calcSeVolume(SoundData.getSeVolume(param.id)));
            }
        }
    }

    /// <summary>
    /// ME判定
    /// </summary>
    public bool isMe(int seId)
    {
        return SoundData.isMe(seId);
    }

    /// <summary>
    /// SE/ME再生
    /// </summary>
    public void playSeMe(int seId, float volumeMag = 1f)
    {
        // Sends ME numbers to the jingle path and all other numbers to the SE path.
        if (isMe(seId))
        {
            playMe(seId, volumeMag);
        }
        else
        {
            playSe(seId, volumeMag);
        }
    }

    /// <summary>
    /// Plays only when SE is enabled, the number is not an ME, its bank is registered, no repeat
    /// counter above 0 is running for it, and no ME is playing.
    /// </summary>
    public void playSe(int seId, float volumeMag = 1f, int exclusiveFrame = 2, int numLoop = 0)
    {
        if (_bEnableSe == false) {
            return;
        }

        SoundBankData data = null;

        // SEでME対応
        if (isMe(seId)) {
            return;
        }

        // SE素材転用
        if (_aSoundBankData.ContainsKey((seId + _BGM2SE_ID).ToString()) == false)
        {
            return;
        }
        data = _aSoundBankData[(seId + _BGM2SE_ID).ToString()] as SoundBankData;

        // SE素材転用
        int bankId = data.bankId;
        if (bankId == -1) {
            return;
        }

        // SE同時発音数制限
        if (_checkSeExclusive(seId)) {
            return;
        }

        // もしMeが再生中なら、SEの再生は行わない。
        if (isPlayMe(true)) {
            return;
        }

        // 登録しておく（不可視再生含む）
        _aSePlayer[seId.ToString()] = exclusiveFrame;

        // SE再生
        int soundId = _sead.CreateSound(data.bankId);
        _sead.setVolume(soundId, _calcSeVolume(SoundData.getSeVolume(seId)));
        _sead.play(soundId, 0);

        SeParam seParam = new SeParam();
        seParam.id = seId;
        seParam.soundId = soundId;
        seParam.bankId = data.bankId;
        // Tracked so that volume changes, stopping and releaseResource can reach it.
        _aSeParam.Add(seParam);
    }

    /// <summary>
    /// SE排他制御チェック
    /// </summary>
    /// <param name="seId">SEId</param>
    protected bool _checkSeExclusive(int seId)
    {
        // Returns true only while the stored counter is above 0.
        if (!_aSePlayer.ContainsKey(seId.ToString()))
        {
            return false;
        }
        int exclusiveFrame = AScomp.toInt(_aSePlayer[seId.ToString()]);
        if (exclusiveFrame > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SE再生チェック
    /// </summary>
    /// <param name="seId">SEID</param>
    public bool isPlaySe(int seId)
    {
        // Checks every tracked instance of the number; true if any of them still exists.
        if (_aSoundBankData.ContainsKey((seId + _BGM2SE_ID).ToString())) {
            foreach (SeParam param in _aSeParam) {
                if(param.id != seId){
                    continue;
                }
                if (_sead.isExist(param.soundId)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// SE停止
    /// </summary>
    /// <param name="seId">停止するSEを指定するSEID</param>
    public void stopSe(int seId)
    {
        if (_aSoundBankData.ContainsKey((seId + _BGM2SE_ID).ToString())) {
            foreach (SeParam param in _aSeParam) {
                if(param.id != seId){
                    continue;
                }
                // Each instance stops with a 100 ms fade.
                _sead.stop(param.soundId, 100);
            }
        }
    }

    /// <summary>
    /// SE全停止
    /// </summary>
    public void stopSeAll()
    {
        // Entries stay in _aSeParam until control() finds their sounds gone.
        foreach (SeParam param in _aSeParam) {
            _sead.stop(param.soundId, 100);
        }
    }

    /// <summary>
    /// 装備会話ボイス（声）再生チェック
    /// </summary>
    public bool isPlayTalkSe()
    {
        // Always returns false.
        return false;
    }

    /// <summary>
    /// 装備会話ボイス（声）停止
    /// </summary>
    public void stopTalkSe()
    {
    }

    /// <summary>
    /// SE全体ボリュームによるSEボリューム計算
    /// </summary>
    /// <returns>実ボリューム</returns>
    /// <param name="vol">指定ボリューム</param>
    private float _calcSeVolume(float vol)
    {
        // No mute ramp here, unlike BGM. Example: vol 0.8 with master 0.5 gives 0.4.
        return vol * _masterSeVolume;
    }

    // ---------------------------------------
    // ME周り
    // ※BGM再生中のME割り込み再生では、
    // 　無音時間を挿入して、これまでのBGMを完全に鳴りやませた後になる。
    // 　ME再生終了後、再びBGMを再生する。
    // ※BGM未再生中のME再生では、開始と同時に再生する。
    // ---------------------------------------

    /// <summary>
    /// ME再生中フラグ
    /// </summary>
    public bool isPlayMe()
    {
        return isPlayMe(false);
    }


    /// <summary>
    /// ME再生中フラグ
    /// </summary>
    /// <param name="bJustEnd">ME再生終了後のフェーズを除外する</param>
    public bool isPlayMe(bool bJustEnd)
    {
        if (bJustEnd)
        {
            // With bJustEnd, phases after the ME sound has finished count as not playing.
            return (!_bMeEnd && _mePhase != _ME_PHASE_NONE);
        }
        return (_mePhase != _ME_PHASE_NONE);
    }

    /// <summary>
    /// ME再生
    /// </summary>
    public void playMe(int meId, float volumeMag = 1.0f, bool bStopBgm = false, bool bMeMute = true)
    {
        // Jingles are gated by the BGM enable flag, not the SE one.
        if (_bEnableBgm)
        {
            SoundBankData data = null;

            // ＭＥ用の素材か確認する
            if (!isMe(meId))
            {
                return;
            }

            // SE素材転用
            if (_aSoundBankData.ContainsKey((meId + _BGM2SE_ID).ToString()) == false)
            {
                return;
            }
            data = _aSoundBankData[(meId + _BGM2SE_ID).ToString()] as SoundBankData;

            // SE素材転用
            int bankId = data.bankId;
            if (bankId == -1)
            {
                return;
            }

            // 他ME再生中なら、停止
            if (isPlayMe())
            {
                // Stops the current jingle at once and sets the phase back to NONE, so the
                // _setMePhase call below sees a change and runs the fade-out step again.
                _sead.stop(_meSoundId);
                _endMe();
            }

            // ME設定
            _bMeEnd = false;
            // Picks the BGM to return to: a pending resume wins; otherwise none if bStopBgm is
            // set; otherwise the current BGM. For example, with BGM 10 playing, no resume and
            // bStopBgm false, the result is 10.
            _me2bgmId = (_resumeBgmId != -1) ? _resumeBgmId : (bStopBgm) ? -1 : _bgmId;
            _meId = meId;
            // Entering the fade-out phase stops all SEs and starts the BGM fade.
            _bMeStopBgm = bStopBgm;

            // 再生フェーズ更新
            _setMePhase(_ME_PHASE_FADE_OUT_BGM);
        }
    }

    /// <summary>
    /// ME再生時状態遷移
    /// </summary>
    protected void _setMePhase(int phase)
    {
        // Runs the entry step only when the phase really changes, and a step may itself move to
        // another phase.
        if (_mePhase != phase)
        {
            _mePhase = phase;
            if (_mePhase == _ME_PHASE_FADE_OUT_BGM)
            {
                _changeMeFadeOutBgm();
            }
            else if (_mePhase == _ME_PHASE_PLAY)
            {
                _changeMePlay();
            }
            else if (_mePhase == _ME_PHASE_FADE_IN_BLANK)
            {
                _changeMeFadeInBlank();
            }
            else if (_mePhase == _ME_PHASE_FADE_IN_BGM)
            {
                _changeMeFadeInBgm();
            }
        }
    }

    /// <summary>
    /// ME再生時状態遷移：「BGMフェードアウト」
    /// </summary>
    protected void _changeMeFadeOutBgm()
    {
        // SEを停止
        stopSeAll();

        // 再生中BGMがなければ、ME再生へ
        if (!isPlayBgm())
        {
            // With no BGM tracked, the jingle starts immediately.
            _setMePhase(_ME_PHASE_PLAY);
            return;
        }

        // BGM休止からの復帰リストに乗っているかチェック
        bool bResume = (_bgmId == _resumeBgmId || (_resumeBgmId == -1 && !_bMeStopBgm));

        // Records a resume point when the playing BGM is the one already waiting to resume, or
        // when no resume is pending and the ME was not asked to stop BGM; the later fade-in then
        // continues from where this fade ends.
        fadeOutBgm(ZnUtils.ms2frame(ME_BGM_FADE_OUT_TIME), bResume);

        // Blank after the fade, counted only once control() has cleared the BGM.
        _bgm2meFrame = ZnUtils.ms2frame(ME_BGM_FADE_OUT_BLANK);
    }

    /// <summary>
    /// ME再生時制御：「BGMフェードアウト」
    /// </summary>
    protected void _controlMeFadeOutBgm()
    {
        // Waits until control() sees the faded BGM gone; then it subtracts the frames that have
        // elapsed since the last frame.
        if (isPlayBgm())
        {
            return;
        }

        _bgm2meFrame -= ASutil.GetProgressFrame();

        if (_bgm2meFrame <= 0)
        {
            _setMePhase(_ME_PHASE_PLAY);
        }
    }

    /// <summary>
    /// ME再生時状態遷移：「ME再生」
    /// </summary>
    protected void _changeMePlay()
    {
        // ※登録されていること前提
        SoundBankData data = _aSoundBankData[(_meId + _BGM2SE_ID).ToString()] as SoundBankData;

        // 再生いたします
        _meSoundId = _sead.CreateSound(data.bankId);
        // Jingles use the SE volume table and the SE master volume.
        _sead.setVolume(_meSoundId, _calcSeVolume(SoundData.getSeVolume(_meId)));
        _sead.play(_meSoundId, 0);
    }

    /// <summary>
    /// ME再生時制御：「ME再生」
    /// </summary>
    protected void _controlMePlay()
    {
        //MEの再生が終わっていれば
        if (!_sead.isExist(_meSoundId)) { _setMePhase(_ME_PHASE_FADE_IN_BLANK); }
    }

    /// <summary>
    /// ME再生時状態遷移：「BGMフェードイン前ブランク」
    /// </summary>
    protected void _changeMeFadeInBlank()
    {
        // Marks the jingle as over, so SEs are allowed again.
        _bMeEnd = true;
        _bgm2meFrame = ZnUtils.ms2frame(ME_BGM_FADE_IN_BLANK);
    }

    /// <summary>
    /// ME再生時制御：「BGMフェードイン前ブランク」
    /// </summary>
    protected void _controlMeFadeInBlank()
    {
        _bgm2meFrame -= ASutil.GetProgressFrame();

        if (_bgm2meFrame <= 0)
        {
            _setMePhase(_ME_PHASE_FADE_IN_BGM);
        }
    }

    /// <summary>
    /// ME再生時状態遷移：「BGMフェードイン」
    /// </summary>
    protected void _changeMeFadeInBgm()
    {
        // No BGM to return to, so the ME sequence ends here.
        if (_me2bgmId == -1)
        {
            _endMe();
            return;
        }
        // A BGM queued through playBgm during the jingle replaces the return target.
        if (_nextBgmId != -1)
        {
            _me2bgmId = _nextBgmId;
            _nextBgmId = -1;
        }

        int bgmSoundId = _createBgm(_me2bgmId);

        // Starts at _resumePoint, which is then reset to 0.
        _sead.fadeIn(bgmSoundId, ME_BGM_FADE_IN_TIME, _calcBgmVolume(SoundData.getBgmVolume(_me2bgmId)), _resumePoint);

        _bgmId = _me2bgmId;
        _bgmSoundId = bgmSoundId;

        _resumeBgmId = -1;
        _resumePoint = 0;
    }

    /// <summary>
    /// ME再生時制御：「BGMフェードイン」
    /// </summary>
    protected void _controlMeFadeInBgm()
    {
        // The ME is treated as finished once the shared countdown is at or below zero.
        _bgm2meFrame -= ASutil.GetProgressFrame();

        if (_bgm2meFrame <= 0)
        {
            _endMe();
        }
    }

    /// <summary>
    /// ME再生終了設定
    /// </summary>
    protected void _endMe()
    {
        // Setting the phase to NONE has no entry step; it only clears the phase.
        _setMePhase(_ME_PHASE_NONE);
        _meId = -1;
        _meSoundId = -1;
        _me2bgmId = -1;
    }


    /// <summary>
    /// ME再生中の音無音フラグ取得
    /// </summary>
    public bool isMeMute()
    {
        // Always returns false.
        bool bSoundMute = false;

        return bSoundMute;
    }

    /// <summary>
    /// リソース一括解放
    /// </summary>
    public void releaseResource()
    {
        releaseResource(false);
    }

    /// <summary>
    /// リソース一括解放
    /// </summary>
    public void releaseResource(bool bStopBGM)
    {
        // Stops the BGM (only if bStopBGM is set), the jingle and every tracked SE, then rebuilds
        // the bank table. It keeps the BGM that is still playing, resident SE/ME entries, and
        // SE/ME entries whose key number equals the bankId of a tracked SE that still exists;
        // every other bank is released.
        SoundBankData data = null;
        Hashtable nextSoundBankData = null;

        if (bStopBGM) {
            if (_bgmSoundId != -1) {
                _sead.stop(_bgmSoundId);
            }
            // With _bgmId cleared, no BGM entry matches below, so every BGM bank is released.
            _bgmId = -1;
        }

        if (_meSoundId != -1) {
            _sead.stop(_meSoundId);
        }

        foreach (SeParam param in _aSeParam) {
            if (param.soundId != -1) {
                _sead.stop(param.soundId);
            }
        }

        // Se素材転用BGMの解放 と、すでに解放済みのサウンド情報削除
        nextSoundBankData = new Hashtable();

        int id = 0;
        bool bResident = false;

        foreach (string key in _aSoundBankData.Keys)
        {
            data = _aSoundBankData[key] as SoundBankData;
            id = AScomp.toInt(key);

            switch (data.category)
            {
                case SOUND_BGM:     // BGM読み込み
                    if (_bgmId == id && _bgmSoundId != -1 && _sead.isExist(_bgmSoundId))
                    {   // 再生中のBGM
                        nextSoundBankData[key] = data;
                        continue;
                    }
                    break;
                case SOUND_ME:
                case SOUND_SE:
                    if (data.bResident)
                    {  // ざんりゅう
                        nextSoundBankData[key] = data;
                        continue;
                    }
                    bResident = true;
                    foreach (SeParam param in _aSeParam) {
                        if (param.bankId == id && _sead.isExist(param.soundId)) {
                            bResident = false;
                            break;
                        }
                    }
                    if (bResident == false) {
                        nextSoundBankData[key] = data;
                        continue;
                    }
                    break;
            }
            _sead.ReleaseBank(data.bankId);
        }
        // Entries that were dropped would need a fresh load call before they can play again.
        _aSoundBankData = nextSoundBankData.Clone() as Hashtable;

        // The handle is kept only when a BGM survives the release.
        if (_bgmId == -1)
        {
            _bgmSoundId = -1;
        }

        _nextBgmId = -1;

        _resumeBgmId = -1;
        _resumePoint = 0;
        _bResumeStart = false;

        _silentCount = 0;

        _meId = -1;
        _meSoundId = -1;
        _mePhase = _ME_PHASE_NONE;
        _bgm2meFrame = 0;
        _bMeStopBgm = false;
        _me2bgmId = -1;

        // Repeat counters and SE tracking are reset, since those sounds were stopped above.
        _aSePlayer = new Hashtable();
        _aSeParam = new System.Collections.ArrayList();
    }

    /// <summary>
    /// サンドバンクの停止
    /// </summary>
    public void suspend()
    {
        // While suspended, control() still ramps the mute volume but skips loading and all
        // playback control.
        _sead.ApplicationPause(true);
        _bSuspend = true;
    }

    /// <summary>
    /// サウンドの再開
    /// </summary>
    public void resume()
    {

        _sead.ApplicationPause(false);
        _bSuspend = false;
    }

    /// <summary>
    /// ファイナライズ処理
    /// サウンドの解放処理
    /// </summary>
    public void finalize()
    {
        // Nothing to stop if initialize never obtained the bridge.
        if (_sead == null) { return; }

        if (_bgmSoundId != -1)
        {
            _sead.stop(_bgmSoundId);
        }
        if (_meSoundId != -1)
        {
            _sead.stop(_meSoundId);
        }

        foreach (SeParam param in _aSeParam) {
            if (param.soundId != -1) {
                _sead.stop(param.soundId);
            }
        }

        // Called after stopping every tracked sound.
        _sead.ApplicationQuit();
    }

    /// <summary>
    /// BGM無音時ボリューム
    /// </summary>
    private float _calcBgmMuteVolume()
    {
        // count/30; for example, a count of 12 gives 0.4.
        float volume = 1.0f;
        volume *= (float)_bgmMuteCount / 30.0f;
        return volume;
    }

}
