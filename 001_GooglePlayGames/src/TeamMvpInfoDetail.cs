/*
 * MVP entry holding an id, a user name and a user title id, which stay -1, empty and -1 until
 * setData reads "id", "userName" and "userTitle".
 */
using System.Collections;
using UnityEngine;

public class TeamMvpInfoDetail
{
  private int _id = -1;
  private string _userName = string.Empty;
  private int _userTitleId = -1;

  public TeamMvpInfoDetail()
  {
  }

  public int m_id
  {
    get
    {
      return this._id;
    }
  }

  public string m_userName
  {
    get
    {
      return this._userName;
    }
  }

  public int m_userTitleId
  {
    get
    {
      return this._userTitleId;
    }
  }

  public virtual void setData(Hashtable obj)
  {
    this._id = AScomp.toInt(obj[(object) "id"]);
    this._userName = AScomp.toString(obj[(object) "userName"]);
    this._userTitleId = AScomp.toInt(obj[(object) "userTitle"]);
  }
}
