/*
 * Holds one news entry parsed from a server hashtable, with its group priority, category and text
 * lines; m_bIsError marks entries that must not be shown.
 */
using System.Collections;


public sealed class NewsInfo : System.IEquatable<NewsInfo> {
	/// <summary>
	/// newsObj must not be null; a missing or non-list aText yields a null m_aText.
	/// </summary>
	public						NewsInfo( Hashtable newsObj ) {
		m_groupPriority = AScomp.toInt(newsObj["groupPriority"]);
		m_category      = AScomp.toInt(newsObj["category"]);
		m_aText = _convertToStringCollection(newsObj["aText"] as ArrayList);
	}


	public int					m_groupPriority {get;set;}
	public string[]				m_aText {get;set;}
	public int					m_category {get;set;}


	/// <summary>
	/// True when the priority equals the error value or there is no text line; for example, an
	/// empty aText array gives Length 0 and marks the entry as an error.
	/// </summary>
	public bool					m_bIsError {
		get{ return (m_groupPriority == (int)NEWS_PRIORITY.ERROR) || (m_aText == null)  || !( m_aText.Length > 0 );}
	}


	#region Private Functions -------------------------------------------------
	/// <summary>
	/// Converts each element with AScomp.toString, keeping order and length.
	/// </summary>
	private string[]			_convertToStringCollection( ArrayList aTextObj ) {
		if (aTextObj == null) {return null;}
		string[] aText = new string[aTextObj.Count];
		for (int index = 0; index < aTextObj.Count; index++)
		{
			aText[index] = AScomp.toString(aTextObj[index]);
		}
		return aText;
	}
	#endregion Private Functions ----------------------------------------------

    public bool Equals( NewsInfo other) {
		return (m_groupPriority == other.m_groupPriority) && (m_aText == other.m_aText);
	}
}
