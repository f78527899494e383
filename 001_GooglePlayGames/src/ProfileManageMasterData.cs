/*
 * Small data holders filled from parsed data: an achievement record keyed by manage id and
 * achievement id, a title id record, and a profile icon definition read from XML attributes. Each
 * is created empty and then filled through setParam or setXmlData.
 */
using System.Collections;


#region -達成-	ーーー
/// <summary>
/// 達成データ
/// </summary>
public class NewAchievement
{
	private int _manageId;                  //管理ID
	private string _achievementId;      //達成文ID

	public NewAchievement()
	{
	}

	#region -プロパティ-	ーーー
	/// <summary>
	/// 管理IDアクセサ
	/// </summary>
	public int m_manageId
	{
		get { return _manageId; }
		set { _manageId = value; }
	}

	/// <summary>
	/// 達成文IDアクセサ
	/// </summary>
	public string m_achievementId
	{
		get { return _achievementId; }
		set { _achievementId = value; }
	}
	#endregion -プロパティ-	ーーー

	/// <summary>
	/// パラメーターのセット
	/// </summary>
	/// <param name="obj"></param>
	public void setParam(Hashtable obj)
	{
		// The achievement id comes from the "achievementIdName" key.
		_manageId = AScomp.toInt(obj["manageId"]);
		_achievementId = AScomp.toString(obj["achievementIdName"]);

	}

	/// <summary>
	/// 等しい物が入っているか
	/// </summary>
	/// <param name="taget"></param>
	/// <returns></returns>
	public bool contains(NewAchievement taget)
	{
		// Compares this one record with another by both fields, using value equality for the
		// string; no collection is searched.
		if (_manageId == taget._manageId && _achievementId == taget._achievementId)
		{
			return true;
		}

		return false;
	}
}
#endregion -達成-	ーーー

#region -称号-	ーーー
/// <summary>
/// 称号IDのマスターデータ
/// </summary>
public class NewTitle
{
	private int _id;
	public NewTitle()
	{
	}

	#region -プロパティ-	ーーー
	/// <summary>
	/// IDアクセサ
	/// </summary>
	public int m_id
	{
		get { return _id; }
		set { _id = value; }
	}
	#endregion -プロパティ-	ーーー

	/// <summary>
	/// パラメーターのセット
	/// </summary>
	/// <param name="obj"></param>
	public void setParam(Hashtable obj)
	{
		_id = AScomp.toInt(obj["id"]);
	}
}
#endregion -称号-	ーーー

#region -プロフィールアイコン-	ーーー
/// <summary>
/// プロフィールアイコン用xmlデータ格納クラス
/// </summary>
public class PassengerIcon
{
	private int _id;				// ID
	private string _name;			// 名称
	private int _priority;			// 未使用
	private bool _bSub;				// 環境によって自動置換するアイコンかどうか
	private string _filename;		// ファイル名
	private string _message;		// 説明文

	public PassengerIcon()
	{
		
	}

	#region -プロパティ-	ーーー
	public int m_id
	{
		get { return _id; }
	}

	public string m_name
	{
		get { return _name; }
	}

	public int m_priority
	{
		get { return _priority; }
	}

	public bool m_bSub
	{
		get { return _bSub; }
	}

	public string m_filename
	{
		get { return _filename; }
	}

	public string m_message
	{
		get { return _message; }
	}
	#endregion -プロパティ-	ーーー

	/// <summary>
	/// アイコンの情報をセットする
	/// </summary>
	/// <param name="xml"></param>
	public void setXmlData(XMLNode xml)
	{
		_id = AScomp.toInt(xml["@id"]);
		_name = (string)xml["@name"];
		_priority = AScomp.toInt(xml["@priority"]);
		// True only when the sub attribute converts to 1; any other value gives false.
		_bSub = AScomp.toInt(xml["@sub"]) == 1;
		_filename = (string)xml["@fileName"];
		_message = (string)xml["@message"];
	}
}
#endregion -プロフィールアイコン-	ーーー
