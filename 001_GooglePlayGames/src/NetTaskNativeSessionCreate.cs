/*
 * Creates a native session outside the protocol path. request posts a hand-built JSON body to
 * NetManager's native session URL with sendRequest. receive turns the reply bytes into text,
 * parses it as a flat list of key:value pairs, and stores the shared security key and native
 * session id in NetManager. Any step that finds too few parts returns false before anything is
 * stored.
 */
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zip;
using Ionic.Zlib;

public class NetTaskNativeSessionCreate : NetTask
{
    public NetTaskNativeSessionCreate(ZnCallback.NetResultCallback cbRecv)
        : base(cbRecv, false)
    {
    }

    public override void release()
    {
        base.release();
    }

    public override int m_protocolId { get { return 0; } }

    public override void request(NetSender.EndCallback cbResult)
    {
        string url = NetManager.getInstance().nativeSessionCreateUrl;
        // UUID and nativeToken are written inside quotes, while deviceType is inserted without
        // them.
        string content = "{\"UUID\":\"" + Preference.getInstance().m_uuid + "\",\"deviceType\":" + Preference.getInstance().m_deviceType + ",\"nativeToken\":\"" + NetManager.getInstance().m_nativeToken + "\"}";
        NetManager.getInstance().sendRequest(url, content, cbResult, _cbRetry);
    }

    //	返却値説明
    //	{"code":"0","sharedSecurityKey":"[暗号化を行う共通鍵]","securityCode":"[暗号化送信禁止フラグ]","nativeSessionId":"[セッションID]"}
    //	返却値は暗号化されている
    //	ErrorCode一覧
    //	送信禁止失敗             ["42103"]                    #暗号化通信に移行していなけでば、暗号化処理を禁じる
    //	数値変換エラー           ["42104","42105"]            #数値変換に失敗（セッションID）
    //	暗号化通信必須           ["42118"]                    #通信に対して暗号化が必要であるのに、暗号化されていない
    //	暗号化通信失敗           ["42119"]                    #暗号化通信の結果、解読ができなかった			
    public override bool receive(NetResult res)
    {
        if (res.errorCode == ERROR_CODE.ERR_NONE)
        {
            ByteArray bytes = (ByteArray)res.data["result"];
            try
            {
                // If gunzip throws, the exception is dropped and decoding goes on with whatever
                // bytes then holds.
                bytes.gunzip();
            }
            catch (System.Exception)
            {
                // gzipで解凍出来ない時があるが、現状は無視する
            }

            string plainText = System.Text.Encoding.UTF8.GetString(bytes.bytes);
            // This drops the closing brace and anything after it.
            // For example, {"a":"1","b":"2"}x becomes a:1,b:2 after the next two steps.
            plainText = System.Text.RegularExpressions.Regex.Replace(plainText, "}.*$", string.Empty);
            plainText = plainText.Replace("{", string.Empty);
            plainText = plainText.Replace("\"", string.Empty);
            // Splitting the example a:1,b:2 gives a:1 and b:2; fewer than two parts rejects the
            // reply.
            string[] elements = plainText.Split(new char[] { ",".ToCharArray()[0] });
            if (elements.Length < 2) return false;

            Hashtable decodedResult = new Hashtable();
            for (int i = 0; i < elements.Length; i++)
            {
                // The part a:1 splits into key a and value 1. An element with no colon rejects the
                // reply, and a value that contains a colon keeps only the text before that colon.
                string[] kv = elements[i].Split(new char[] { ":".ToCharArray()[0] });
                if (kv.Length < 2) return false;
                decodedResult[kv[0]] = kv[1];
            }

            // A key absent from the parsed table reads as null and is passed on as null.
            NetManager.getInstance().setSharedSecurityKey((string)decodedResult["sharedSecurityKey"]);
            NetManager.getInstance().setNativeSessionId((string)decodedResult["nativeSessionId"]);

            return true;
        }
        else
        {
            return false;
        }
    }
}
