using System.Collections;
using UnityEngine;


///<summary>
/// キャラバン対戦結果
/// </summary>
public class ProfileVSCaravanStatus{
    
    protected string _name;
	///<summary>
	/// name
	/// 名前
	/// </summary>
    public string m_name{
        get { return this._name; }
    }

    protected int _id;
	///<summary>
	/// id
	/// ID
	/// </summary>
    public int m_id{
        get { return this._id; }
    }

    protected int _level;
	///<summary>
	/// level
	/// レベル
	/// </summary>
    public int m_level{
        get { return this._level; }
    }

    protected int _characterIconId;
	///<summary>
	/// CharacterIconId
	/// アイコン画像ID
	/// </summary>
    public int m_characterIconId{
        get { return this._characterIconId; }
    }

    protected int _titleId;
	///<summary>
	/// titleId
	/// 称号ID
	/// </summary>
    public int m_titleId{
        get { return this._titleId; }
    }

	/// <summary>
	/// 相手の状態の値を受け取って各パラメータを更新
	/// </summary>
	/// <param name="status">Status.</param>
    public void setNetVSCaravanStatus(Hashtable status)
    {
        // Keys read here match those written by copyData, so a copied table can be fed back into
        // this method to rebuild an equal status.
        _name = AScomp.toString(status["name"]);
        // The wire key is "userId" while the field is the id; both directions keep that mapping.
        _id = AScomp.toInt(status["userId"]);
        _level = AScomp.toInt(status["level"]);
        _characterIconId = AScomp.toInt(status["characterIconId"]);
        _titleId = AScomp.toInt(status["titleId"]);
    }

	/// <summary>
	/// データコピー
	/// </summary>
	/// <returns>The data.</returns>
	public Hashtable copyData()
	{
		// Builds a new table each call, so callers may modify the result without touching this
		// object's fields.
		Hashtable data = new Hashtable();
		data ["name"] = _name;
		data ["userId"] = _id;
		data ["level"] = _level;
		data["characterIconId"] = _characterIconId;
		data ["titleId"] = _titleId;
		return data;
	}
}
