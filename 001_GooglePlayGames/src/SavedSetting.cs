/*
 * Keeps user options in a lazily created singleton and stores them through TemporaryFile as a
 * Hashtable. initialize must be called before use. It sets defaults, overlays stored values
 * limited to their ranges, passes the battle-log flag to ProfileSystem, and writes the merged
 * result back. Each setter limits the new value. Only when the value changes does it store it,
 * rewrite the whole file and apply any side effect, such as a sound volume.
 */
using System;
using System.Collections;

public class SavedSetting {
    //!< 保存ファイルのキー
    const string _SHARED_NAME = "SavedSetting";
    //!< 保存ファイルのパス
    const string _SHARED_PATH = "/";
    //!<BGM音量キー
    const string _BGM_VOLUME_NAME = "bgmVolume";
    //!<BGM音量デフォルト値
    const int _BGM_VOLUME_DEFAULT = 4;
    //!<BGM音量最小値
    const int _BGM_VOLUME_MIN = 0;
    //!<BGM音量最大値
    const int _BGM_VOLUME_MAX = 4;
    //!<SE音量キー
    const string _SE_VOLUME_NAME = "seVolume";
    //!<SE音量デフォルト値
    const int _SE_VOLUME_DEFAULT = 4;
    //!<SE音量最小値
    const int _SE_VOLUME_MIN = 0;
    //!<SE音量最大値
    const int _SE_VOLUME_MAX = 4;
    //!<戦闘ログ表示キー
    const string _BATTLE_LOG_NAME = "battleLog";
    //!<戦闘ログ表示デフォルト値
    const int _BATTLE_LOG_DEFAULT = 1;
    //!<戦闘ログ表示最小値
    const int _BATTLE_LOG_MIN = 0;
    //!<戦闘ログ表示最大値
    const int _BATTLE_LOG_MAX = 1;
    //!< 戦闘作戦メニューが開かれているか
    const string _STRATEGY_MENU_OPENED_KEY = "strategyOpened";
    //!< 戦闘作戦メニューが開かれているか初期値
    const bool _STRATEGY_MENU_OPENED = false;
    //!< 戦闘パレード表示が速いか
    const string _PARADE_ACCELARATED_KEY = "paradeAccelerated";
    //!< 錬金トグルキー
    const string _SYNTHESIS_NAME = "synthesisToggle";
    //!<錬金トグルデフォルト値
    const int _SYNTHESIS_DEFAULT = 0;
    //!<錬金トグル最小値
    const int _SYNTHESIS_MIN = 0;
    //!<錬金トグル最大値
    const int _SYNTHESIS_MAX = 3;
    //!< ソートキー
    const string _SORT_NAME = "sortArray";
    //!< 配列.ソート 0=フォーメーション
    public const int SORT_FORMATION = 0;
    //!< 配列.ソート 1=牧場
    public const int SORT_FARM = 1;
    //!< 配列.ソート 2=モンス交換
    public const int SORT_COUPLE = 2;
    //!< 配列.ソート 3=錬金
    public const int SORT_SYNTH = 3;
    //!< 配列.ソート 4=図鑑
    public const int SORT_BOOK = 4;
    //!< 配列.ソート 5=クエストからバー
    public const int SORT_BAR_QUEST = 5;
    //!< 配列.ソート 6=その他クエスト
    public const int SORT_OTHER_QUEST = 6;
    //!< 配列.ソート 7=その他クエスト達成
    public const int SORT_OTHER_QUEST_FINISHD = 7;
    //!< 配列.ソート 最大数
    public const int SORT_MAX = 8;
    //!< 遠征時間
    const string _EXPEDITION_TIME_NAME = "testKey";
    //!< 遠征時間デフォルト値
    const int _EXPEDITION_TIME_DEFAULT = 0;
    //!< ファイル名
    const string _FILE_NAME = "options";

    //!<BGM音量
    int _bgmVolume;
    //!<SE音量
    int _seVolume;
    //!<戦闘ログ表示
    int _battleLog;
    //!<描画品質
    int _drawQuality;
    //!<モンスシャドー
    int _monsShadow;
    //!フィルター
    int _monsFilter;
    //!<錬金トグル
    int _synthesisTpggle;
    //!<ソート回数
    ArrayList _aSortMenu;
    //!< 戦闘作戦メニューが開かれているか
    bool _bStrategyMenuOpened;
    //!< 戦闘パレード表示が速いか
    bool _bParadeAccelerated;

    /// <summary>
    /// The constructor is private, so instances come only from getInstance. _aSortMenu stays null
    /// until initialize runs, so setSort and getSort need initialize first.
    /// </summary>
    SavedSetting() { }
    //!<初期化
    public void initialize() {
        // The sort list has SORT_MAX (8) slots, indexed by the SORT_ constants.
        _aSortMenu = new ArrayList();
        for (int i = 0; i < SORT_MAX; ++i) {
            _aSortMenu.Add(0);
        }
        // Default sort numbers are 5 for formation, couple, farm and synthesis, 1 for the book,
        // and 0 for the three quest screens.
        _aSortMenu[SORT_FORMATION] = 5;
        _aSortMenu[SORT_COUPLE] = 5;
        _aSortMenu[SORT_FARM] = 5;
        _aSortMenu[SORT_SYNTH] = 5;
        _aSortMenu[SORT_BOOK] = 1;
        _aSortMenu[SORT_BAR_QUEST] = 0;
        _aSortMenu[SORT_OTHER_QUEST] = 0;
        _aSortMenu[SORT_OTHER_QUEST_FINISHD] = 0;

        _bgmVolume = _BGM_VOLUME_DEFAULT;
        _seVolume = _SE_VOLUME_DEFAULT;
        _battleLog = _BATTLE_LOG_DEFAULT;
        _synthesisTpggle = _SYNTHESIS_DEFAULT;
        
        // _bParadeAccelerated has no default constant. On the first call it is false unless the
        // file supplies a value.
        _bStrategyMenuOpened = _STRATEGY_MENU_OPENED;

        // Any exception in this block is swallowed. Values already read keep what was loaded, the
        // rest keep their defaults, and nothing is written back.
        try {
            TemporaryFile tf = new TemporaryFile(_FILE_NAME);
            //データ取得
            Hashtable htblParam = tf.load();
            //BGM音量
            if (htblParam.ContainsKey(_BGM_VOLUME_NAME) == true) {
                _bgmVolume = ZnUtils.limit(htblParam[_BGM_VOLUME_NAME], _BGM_VOLUME_MIN, _BGM_VOLUME_MAX);
            }
            if (htblParam.ContainsKey(_SE_VOLUME_NAME) == true) {
                _seVolume = ZnUtils.limit(htblParam[_SE_VOLUME_NAME], _SE_VOLUME_MIN, _SE_VOLUME_MAX);
            }
            if (htblParam.ContainsKey(_BATTLE_LOG_NAME) == true) {
                _battleLog = ZnUtils.limit(htblParam[_BATTLE_LOG_NAME], _BATTLE_LOG_MIN, _BATTLE_LOG_MAX);
            }
            // A battle log of 0 passes true. The call runs even when the key is absent, so the
            // default of 1 passes false.
            ProfileSystem.m_profileBattle.setBattleLog(_battleLog == 0);
            if (htblParam.ContainsKey(_SYNTHESIS_NAME) == true) {
                _synthesisTpggle = ZnUtils.limit(htblParam[_SYNTHESIS_NAME], _SYNTHESIS_MIN, _SYNTHESIS_MAX);
            }
            if (htblParam.ContainsKey(_SORT_NAME) == true) {
                // Stored entries overwrite slots by position, as many as the stored list holds. A
                // stored list longer than eight, or a value that is not an ArrayList, throws into
                // the catch above.
                ArrayList aT = htblParam[_SORT_NAME] as ArrayList;
                for (int i = 0; i < aT.Count; ++i) {
                    _aSortMenu[i] = aT[i];
                }
            }

            if (htblParam.ContainsKey(_STRATEGY_MENU_OPENED_KEY)) {
                _bStrategyMenuOpened = AScomp.toBoolean(htblParam[_STRATEGY_MENU_OPENED_KEY]);
            }

            if (htblParam.ContainsKey(_PARADE_ACCELARATED_KEY)) {
                _bParadeAccelerated = AScomp.toBoolean(htblParam[_PARADE_ACCELARATED_KEY]);
            }

            // Writing back right after loading stores the limited values and adds any keys the
            // file lacked.
            saveFile();
        } catch (Exception) {
            //何も起きない
        }
    }

    /// <summary>
    /// Created on first request; getInstance does not call initialize.
    /// </summary>
    static SavedSetting _inscance = null;

    //!<インスタンス取得
    public static SavedSetting getInstance() {
        if (_inscance == null) {
            _inscance = new SavedSetting();
        }
        return _inscance;
    }

    //!<BGM音量
    public int m_bgmVolume {
        get {
            return _bgmVolume;
        }
        set {
            // The comparison uses the limited value, so a request that limits to the current
            // volume writes nothing.
            int vol = ZnUtils.limit(value, _BGM_VOLUME_MIN, _BGM_VOLUME_MAX);
            if (_bgmVolume != vol) {
                _bgmVolume = vol;
                saveFile();
                // The sound manager gets the 0 to 1 factor, not the 0 to 4 step.
                AsSoundManager.getInstance().m_masterBgmVolume = m_bgmVolumeMag;
            }
        }
    }
    //!< BGM音量倍率
    public float m_bgmVolumeMag {
        get {
            // Step divided by the maximum: 3 gives 3 / 4 = 0.75. The float cast avoids integer
            // division, which would give 0.
            return _bgmVolume / (float)_BGM_VOLUME_MAX;
        }
    }

    //!<SE音量
    public int m_seVolume {
        get {
            return _seVolume;
        }
        set {
            value = ZnUtils.limit(value, _SE_VOLUME_MIN, _SE_VOLUME_MAX);
            if (_seVolume != value) {
                _seVolume = value;
                saveFile();
                AsSoundManager.getInstance().m_masterSeVolume = m_seVolumeMag;
            }
        }
    }
    //!< SE音量倍率
    public float m_seVolumeMag {
        get {
            return _seVolume / (float)_SE_VOLUME_MAX;
        }
    }

    //!<戦闘ログ表示
    public int m_battleLog {
        get {
            return _battleLog;
        }
        set {
            value = ZnUtils.limit(value, _BATTLE_LOG_MIN, _BATTLE_LOG_MAX);
            if (_battleLog != value) {
                _battleLog = value;
                saveFile();
                // Passes the same inverted flag as initialize.
                ProfileSystem.m_profileBattle.setBattleLog(_battleLog == 0);
            }
        }
    }

    //!<錬金トグル
    public int m_synthesisToggle {
        get {
            return _synthesisTpggle;
        }
        set {
            value = ZnUtils.limit(value, _SYNTHESIS_MIN, _SYNTHESIS_MAX);
            if (_synthesisTpggle != value) {
                _synthesisTpggle = value;
                saveFile();
            }
        }
    }

    //!<ソートの番号を保存
    //!<@param	type	ソートしている画面 SavedSetting.SORT_***
    //!<@param	sortId	今のソート番号
    public void setSort(int type, int sortId) {
        // type is used as a raw index, so it must be one of the SORT_ constants, 0 to 7. Each call
        // rewrites the file, even when the value is unchanged.
        _aSortMenu[type] = sortId;
        saveFile();
    }
    //!<ソートの番号を取得
    //!<@param	type	ソートしている画面 SavedSetting.SORT_***
    //!<@return	ソート番号
    public int getSort(int type) {
        // Converted with AScomp.toInt because slots loaded from the file hold whatever object the
        // file produced.
        return AScomp.toInt(_aSortMenu[type]);
    }
    //!< 戦闘時の作戦メニューが開かれているか
    public bool m_bStrategyMenuOpened {
        get { return _bStrategyMenuOpened; }
        set {
            if (_bStrategyMenuOpened != value) {
                _bStrategyMenuOpened = value;
                saveFile();
            }
        }
    }
    //!<戦闘パレード表示が速いか
    public bool m_bParadeAccelerated {
        get { return _bParadeAccelerated; }
        set {
            if (_bParadeAccelerated != value) {
                _bParadeAccelerated = value;
                saveFile();
            }
        }
    }
    //!<ファイル保存
    void saveFile() {
        // Builds a new table with every stored key each time, so a change to one setting rewrites
        // all of them.
        Hashtable htblParam = new Hashtable();

        //キーと要素を入れる
        htblParam[_BGM_VOLUME_NAME] = _bgmVolume;
        htblParam[_SE_VOLUME_NAME] = _seVolume;
        htblParam[_BATTLE_LOG_NAME] = _battleLog;
        htblParam[_SYNTHESIS_NAME] = _synthesisTpggle;
        // The live list is stored by reference, not copied.
        htblParam[_SORT_NAME] = _aSortMenu;
        htblParam[_STRATEGY_MENU_OPENED_KEY] = _bStrategyMenuOpened;
        htblParam[_PARADE_ACCELARATED_KEY] = _bParadeAccelerated;

        TemporaryFile tf = new TemporaryFile(_FILE_NAME);
        tf.save(htblParam);
    }
}
