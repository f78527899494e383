using System.Collections;		// Hashtable クラスを使うために必要

/// <summary>
/// バナー情報クラス
/// </summary>
public class BannerInfo
{
	public string			m_bannerImg;				// バナー画像
	public string			m_url;						// URL
	public string			m_comment;					// コメント

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BannerInfo( string img = "", string url = "", string comment = "" )
	{
		m_bannerImg = img;
		m_url = url;
		m_comment = comment;
	}

	/// <summary>
	/// 設定
	/// </summary>
	public void setInfo( Hashtable data )
	{
		// A missing key gives null rather than an exception. A value that is not a string makes
		// the cast throw.
		m_bannerImg = (string)data["fileName"];
		m_url = (string)data["url"];
		m_comment = (string)data["comment"];
	}
}
