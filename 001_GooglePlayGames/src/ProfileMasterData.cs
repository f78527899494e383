/*
 * Profile data holders: an action log line stamped with the current epoch time, a blocked player's
 * summary, a character icon entry completed from CharacterIconTable, the profile itself, title
 * rows, title master entries and a position-and-scale pair. Most are filled from Hashtables of
 * parsed server or XML data. PlayerProfileInfo cuts its introduction to at most two lines whenever
 * the introduction is set. PlayerProfileTitleData, filled from TitleInfo plus an obtained date or
 * straight from a Hashtable, is what the title popup sorts and lists.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

#region -行動履歴データ-	ーーー
/// <summary>
/// 行動履歴データ
/// </summary>
public class PlayerProfileActionLogData
{
	private string _msg;
	private int _color;
	private int _recordTime;

	public PlayerProfileActionLogData(string msg, int color)
	{
		_msg = msg;
		_color = color;
		// The record time is taken at construction, not passed in.
		_recordTime = ProfileSystem.getInstance().getNowEpochTime();
	}
#region  -プロパティ-------
	/// <summary>
	/// メッセージ
	/// </summary>
	public string m_msg
	{
		get { return _msg; }
	}
	/// <summary>
	/// 色
	/// </summary>
	public int m_color
	{
		get { return _color; }
	}
	/// <summary>
	/// 記録時刻
	/// </summary>
	public int m_recordTime
	{
		get { return _recordTime; }
	}
#endregion	-プロパティ-
}
#endregion -行動履歴データ-	ーーー

#region -ブロック用-	ーーー
/// <summary>
/// ブロック用のプレイヤーデータ
/// </summary>
public class PlayerProfileBlockPlayerData
{
	private string _userId;
	private int _characterIconId;
	private string _name;
	private int _level;

	public PlayerProfileBlockPlayerData()
	{
	}

#region -プロパティ-	ーーー
	public string m_userId
	{
		get { return _userId; }
	}
	public int m_characterIconId
	{
		get { return _characterIconId; }
	}
	public string m_name
	{
		get { return _name; }
	}
	public int m_level
	{
		get { return _level; }
	}
#endregion -プロパティ-	ーーー


	public void setBlockPlayerData(Hashtable obj)
	{
		_userId = (string)obj["userId"];
		_characterIconId = AScomp.toInt(obj["characterIconId"]);
		_name = (string)obj["name"];
		_level = AScomp.toInt(obj["level"]);
	}
}
#endregion -ブロック用-	ーーー

#region -ミニキャラアイコン用-	ーーー
/// <summary>
/// ミニキャラアイコン用のデータ格納クラス
/// </summary>
public class PlayerProfileCharacterIconData
{
	private int _iconId;
	private string _fileName;
	private string _name;
	private string _message;
	private string _kana;
	private int _getDate;

	public PlayerProfileCharacterIconData()
	{
	}

#region -プロパティ-	ーーー
	public int m_iconId
	{
		get { return _iconId; }
	}
	public string m_name
	{
		get { return _name; }
	}
	public string m_fileName
	{
		get { return _fileName; }
	}
	public string m_message
	{
		get { return _message; }
	}
	public string m_kana
	{
		get { return _kana; }
	}
	public int m_getDate
	{
		get { return _getDate; }
	}
#endregion -プロパティ-	ーーー

	/// <summary>
	/// 情報をセットしてきたアイコンidを表示名、ファイルにセットする
	/// </summary>
	/// <param name="o"></param>
	public void setCharacterIcon(Hashtable o)
	{
		_iconId = AScomp.toInt(o["id"]);

		_getDate = AScomp.toInt(o["getDate"]);

		// Only id and getDate come from the Hashtable; file name, name, message and kana are
		// looked up by id and stay null when the table has no entry. The message takes the table's
		// list name.
		CharacterIconBase table = CharacterIconTable.GetCharacterIcon(_iconId);

		if(table != null)
		{
			_fileName = table.m_fileName;
			_name = table.m_name;
			_message = table.m_listName;
			_kana = table.m_kana;
		}
	}
}
#endregion -ミニキャラアイコン用-	ーーー

#region -プロフィールプレイヤー-	ーーー
/// <summary>
/// プロフィールデータクラス
/// </summary>
public class PlayerProfileInfo
{
	private string _userId;
	private string _name;
	private int _level;
	private int _honor;
	private int _exp;
	private int _nextExp;
	private int _charaIconId;
	private int _titleId;
	private bool _bBlock;
	private string _introduction;

	private bool _bReopenBlock;			// プロフィール画面オープン時にブロックリストの更新が完了したか否か

	private uint _inquiryId;

	// 便宜上、ネットエラー時にデフォルト値でつくれるようしておく
	public PlayerProfileInfo(string userId="", string name="", int level=0, int honor=0, int exp=0, int nextExp=0, int charaIconId=0, int titleId=0, bool bBlock=false, string introduction="" , uint inquiryId = 0)
	{
		_userId = userId;
		_name = name;
		_level = level;
		_honor = honor;
		_exp = exp;
		_nextExp = nextExp;
		_charaIconId = charaIconId;
		_titleId = titleId;
		_bBlock = bBlock;
		// The introduction is trimmed here just as in the setter and setPlayerProfile, so
		// m_introduction holds at most two lines.
		string newIntroduction = _convText( introduction );
		_introduction = newIntroduction;
		_inquiryId = inquiryId;
	}

#region -プロパティ-	ーーー
	public string m_userId
	{
		get { return _userId; }
	}
	public string m_name
	{
		get { return _name; }
	}
	public int m_level
	{
		get { return _level; }
	}
	public int m_honor
	{
		get { return _honor; }
	}
	public int m_exp
	{
		get { return _exp; }
	}
	public int m_nextExp
	{
		get { return _nextExp; }
	}
	public int m_charaIconId
	{
		get { return _charaIconId; }
		set { _charaIconId = value ;}
	}
	public int m_titleId
	{
		get { return _titleId; }
		set { _titleId = value; }
	}
	public bool m_bBlock
	{
		get { return _bBlock; }
	}
	public string m_introduction
	{
		get { return _introduction; }
		set {
			string newIntroduction = _convText( value );
			_introduction = newIntroduction;
		}
	}
	public bool m_bReopenBlock
	{
		get { return _bReopenBlock; }
		set { _bReopenBlock = value; }
	}
	public uint m_inquiryId
	{
		get { return _inquiryId; }
	}
#endregion -プロパティ-	ーーー

	/// <summary>
	/// サーバからのデータをセットする
	/// </summary>
	/// <param name="obj"></param>
	public void setPlayerProfile( Hashtable obj )
	{
		// Keys differ from the field names: "profileUserId" fills the user id and "charaIcon"
		// fills the icon id.
		_userId = (string)obj["profileUserId"];
		_name = (string)obj["name"];
		_level = AScomp.toInt(obj["level"]);
		_honor = AScomp.toInt(obj["honor"]);
		_charaIconId = AScomp.toInt(obj["charaIcon"]);
		_charaIconId = AScomp.toInt(obj["charaIcon"]);
		_titleId = AScomp.toInt(obj["titleId"]);
		_exp = AScomp.toInt(obj["exp"]);
		_nextExp = AScomp.toInt(obj["nextExp"]);
		// Convert.ToBoolean accepts a bool or the strings True and False; a missing key yields
		// null, which converts to false.
		_bBlock = Convert.ToBoolean(obj["bBlock"]);
		string newIntroduction = _convText( obj["introduction"] as string );
		_introduction = newIntroduction;

		_inquiryId = AScomp.toUint(obj["inquiryId"]);
	}

	/// <summary>
	/// ディープコピー
	/// </summary>
	/// <returns></returns>
	public PlayerProfileInfo clone()
	{
		// Builds a new object from every constructor field; _bReopenBlock is not a parameter, so
		// the copy starts with it false.
		PlayerProfileInfo data = new PlayerProfileInfo( _userId, _name, _level, _honor, _exp, _nextExp, _charaIconId, _titleId, _bBlock, _introduction, _inquiryId);
		return data;
	}

	/// <summary>
	/// 表示用にテキストを２行までにコンバートする
	/// </summary>
	/// <param name="srcText">変換テキスト</param>
	/// <returns>コンバートしたテキスト</returns>
	private string _convText( string srcText )
	{
		// ３行以上ある場合は先頭２行に絞る（\r対策含む）
		Regex r = new Regex( "\r" );
		// Turns each carriage return into a newline before splitting. Example: "a\rb\nc" becomes
		// "a\nb\nc", splits into three lines and is cut to "a\nb"; text with one or two lines
		// comes back unchanged apart from the carriage returns.
		srcText = r.Replace( srcText, "\n" );
		ArrayList aGyo = new ArrayList( srcText.Split( '\n' ) );
		if ( aGyo.Count > 2 ) {
			srcText = aGyo[ 0 ] + "\n" + aGyo[ 1 ];
		}

		return srcText;
	}
}
#endregion -プロフィールプレイヤー-	ーーー

#region -称号データ-	ーーー

/// <summary>
/// 称号取得データを格納するクラス
/// </summary>
public class PlayerProfileTitleData
{
	private int _titleId;
	private string _titleName;
	private string _nameKana;
	private int _getDate;


	public PlayerProfileTitleData()
	{
	}

#region -プロパティ-	ーーー
	public int m_TitleId
	{
		get { return _titleId; }
	}
	public string m_TitleName
	{
		get { return _titleName; }
	}
	/// <summary>
	/// The obtained date; PlayerProfileTitle sorts by it and compares it with the last open time to
	/// decide on the New icon.
	/// </summary>
	public int m_GetTime
	{
		get { return _getDate; }
	}
	public string m_Kana
	{
		get { return _nameKana; }
	}
#endregion -プロパティ-	ーーー

	/// <summary>
	/// 対象の称号XMLデータをセットする
	/// </summary>
	/// <param name="info"></param>
	public void setTitleInfo(TitleInfo info)
	{
		// Sets id, name and kana from the master entry; the obtained date is set separately
		// through setGetTitleTime.
		_titleId = info.m_id;
		_titleName = info.m_title;
		_nameKana = info.m_kana;
	}

	/// <summary>
	/// 取得した情報をセットする
	/// </summary>
	public void setGetTitleTime(Hashtable obj)
	{
		_getDate = AScomp.toInt(obj["getDate"]);
	}
	/// <summary>
	/// パラメータをセットする
	/// </summary>
	/// <param name="obj"></param>
	public void setTitleData(Hashtable obj)
	{
		// Sets all four fields at once; the title popup builds its id -1 "none" entry this way.
		_titleId = AScomp.toInt(obj["id"]);
		_titleName = (string)obj["name"];
		_nameKana = (string)obj["kana"];
		_getDate = AScomp.toInt(obj["getDate"]);
	}
}

/// <summary>
/// 称号データクラス
/// プロフィール画面の称号画面から取得したマスターデータを格納する    
/// </summary>
public class TitleInfo
{
	// 称号なし（-1 は称号IDを持たないプロフィールの値）
	public const int UNDEFINED = -1;

	private int _id;
	private string _title;
	private string _kana;
	private string _comment;

	public TitleInfo(Hashtable xmlObject)
	{
		// Reads the id, title, kana and comment attributes of one title master element.
		_id = AScomp.toInt(xmlObject["@id"]);
		_title = (string)xmlObject["@title"];
		_kana = (string)xmlObject["@kana"];
		_comment = (string)xmlObject["@comment"];
	}

	#region -プロパティ-	ーーー
	public int m_id
	{
		get { return _id; }
	}

	public string m_title
	{
		get { return _title; }
	}

	public string m_kana
	{
		get { return _kana; }
	}
	public string m_comment
	{
		get { return _comment; }
	}
	#endregion -プロパティ- ーーー
}
#endregion -称号データ-	ーーー

#region -拡大縮小テキストのポジション用ヘルパー-	ーーー
/// <summary>
/// 拡大縮小テキストのポジション用ヘルパー
/// </summary>
public class PosScale
{
	/// <summary>
	/// Holds no position and a scale of 0 until the caller fills them.
	/// </summary>
	public AsPoint pos = null;
	public float scale = 0;

	public PosScale()
	{
	}
}
#endregion -拡大縮小テキストのポジション用ヘルパー-	ーーー
