using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Text.RegularExpressions;

public class Preference 
{
    private static Preference _inscance = null;

    /**
     * 設定ファイルから読み込んだ設定を保存する
     */
    private Hashtable _oConfig = null;


    public const string KEY_GUIDEURL = "guideurl";

    public const string KEY_VERSION = "version";

    /**
     * コンフィグのデフォルトパラメータ
     */
    private static Hashtable _O_DEFAULT_CONFIG = new Hashtable
    {
        {"configFile", "config.txt"},
        {KEY_GUIDEURL, "https://api.game.example/guide.php"},
        {KEY_VERSION, "10202"},
        {"gateway", ""},
        {"client", "index.html"},
        {"bridgeNativeSessionCreate", ""},
        {"urlBackupRegist", ""},
        {"urlBackup", ""},
        {"userBridge", "1"},
        {"deviceType", "2"},
    };

    private string _uuid = String.Empty;
    private bool _bIssuedUUID = false;

    /**
     * イニシャライズ
     */
    private Preference()
    {
        _oConfig = ZnUtils.clone(_O_DEFAULT_CONFIG) as Hashtable;
    }

    /**
     * インスタンスの取得
     */
    public static Preference getInstance()
    {
        if (_inscance == null)
        {
            _inscance = new Preference();
        }
        return _inscance;
    }

    public void initialize()
    {
        Hashtable loadParameters = AsMain.m_loadParameters;
        if (loadParameters != null)
        {
            foreach (string key in loadParameters.Keys)
            {
                _oConfig[key] = loadParameters[key];
            }
        }
    }
    
    public string m_uuid
    {
        get{
            if(_uuid == String.Empty)
            {
                UUIDPref pref = new UUIDPref();

                // まずはTempVault？から取得を試みる
                _uuid = pref.getUUID();
    
                if (_uuid == String.Empty)
                {
                    Guid newId = Guid.NewGuid();
                    _bIssuedUUID = true;
                    _uuid = newId.ToString();
                }
            }

            return _uuid;
        }
        set
        {
            _uuid = value;
        }
    }
    public void safeSaveUUID()
    {
        if( ! _bIssuedUUID )
        {
            return;
        }

        UUIDPref pref = new UUIDPref();
        pref.saveUUID(m_uuid);
    }

    /**
     * 設定の読み込み完了を通知する
     */
    public void loadConfigFile(ZnCallback.DefaultCallback cbLoad = null)
    {
        if (cbLoad != null)
        {
            ZnCallback.DefaultCallback cb = cbLoad;
            cbLoad = null;
            cb();
        }
    }
    
    public string m_deviceType
    {
        get {
            string deviceType = string.Empty;
            deviceType = "2"; // 携帯 (0=Android, 1=iOS)
            return deviceType;
        }
    }

    /**
     * 設定ファイルの展開
     */
    private void _analysisConfig(string str)
    {
        // タブ or スペースを排除する正規表現
        Regex re = new Regex("(\t| |　)");

        Regex reLine = new Regex("(\r*\n)");
        string[] arr = reLine.Split(str);
        for (int i = 0; i < arr.Length; ++i)
        {
            // 行単位で解析
            string text = arr[i];
            text = reLine.Replace(text, string.Empty);
            text = Regex.Replace(text, "//.*", string.Empty);
            text = re.Replace(text, string.Empty);
            text = Regex.Replace(text, "\\\\/", "/");
            
            string[] arrValue = text.Split('=');
            if (arrValue.Length == 2)
            {
                string key = re.Replace(arrValue[0], string.Empty);
                string value = re.Replace(arrValue[1], string.Empty);
                object saveValue = null;

                // 文字列
                Match m = Regex.Match(arrValue[1], "\".+\"");
                if (m.Success == true)
                {
                    saveValue = Regex.Replace(m.Groups[0].Value, "\"(.+)\"", "$1");
                }

                // 文字列
                m = Regex.Match(arrValue[1], "'.+'");
                if (m.Success == true)
                {
                    saveValue = Regex.Replace(m.Groups[0].Value, "'(.+)'", "$1");
                }

                // それ以外
                if (saveValue == null)
                {
                    if (value == "true")
                    {
                        saveValue = true;
                    }
                    else if (value == "false")
                    {
                        saveValue = false;
                    }
                    else if (Regex.IsMatch(value, "^[0-9-]+$") == true)
                    {
                        // 数値
                        if (value.IndexOf(".") != -1)
                        {
                            saveValue = AScomp.toFloat(value);
                        }
                        else
                        {
                            saveValue = AScomp.toInt(value);
                        }
                    }
                    else
                    {
                        saveValue = value;
                    }
                }

                _oConfig[key] = saveValue;
                saveValue = null;
            }
            else
            {
                // コメントのみの行 or 無効な行の場合は何もしない
            }

        }

    }

    /**
     * 設定ファイルにキーが存在するか
     */
    public bool containsKey(string key)
    {
        if (_oConfig == null)
        {
            return false;
        }

        return _oConfig.ContainsKey(key);
    }
    
    /**
     * 指定のキーの値を取得
     */
    public object getConfigValue(string key)
    {
        if (_oConfig == null)
        {
            return null;
        }

        if (_oConfig.ContainsKey(key) == false)
        {
            return null;
        }

        return _oConfig[key];
    }

    /**
     * 設定ファイルに対して値を設定する
     */
    public void setConfigValue(string key, object value)
    {
        _oConfig[key] = value;
    }



    /// デバッグ機能の表示可能フラグ
    private bool _isEnableValue(string key)
    {
        object v = getConfigValue(key);
        if( v == null )
        {
            return true;
        }
        return AScomp.toBoolean(v);
    }
    public bool isEnableDebugMenuButton()
    {
        return _isEnableValue("dbEnableDebugMenuButton");
    }
    public bool isEnableDebugScreenLog()
    {
        return _isEnableValue("dbEnableDebugScreenLog");
    }

#if UNITY_ANDROID && ! (UNITY_EDITOR)

    public class UUIDPref
    {
        const string _FILE_NAME = "userkey";
        const string _HASH_KEY = "id";

        public UUIDPref()
        {
        }

        public string getUUID()
        {
            TemporaryFile saveFile = new TemporaryFile( _FILE_NAME, false);
            Hashtable save = saveFile.load();
            if (!save.ContainsKey(_HASH_KEY))
            {
                return String.Empty;
            }

            return AScomp.toString(save[_HASH_KEY]);
        }

        public void saveUUID(string uuid)
        {
            TemporaryFile saveFile = new TemporaryFile( _FILE_NAME, false);
            Hashtable save = new Hashtable();
            save[_HASH_KEY] = uuid;

            saveFile.save(save);
        }
    }
#else
    public class UUIDPref
    {
        public UUIDPref()
        {
        }

        public string getUUID()
        {
            return String.Empty;
        }

        public void saveUUID(string uuid)
        {
        }
    }
#endif
}
