/*
 * Caches information pages and banner data from the server profile. setProfile stores the page
 * maximum, appends the received entries as a new page with already-seen ids dropped, replaces the
 * banners only when the payload carries them, and stamps the request time. Pages are read back by
 * index as shallow copies. clearCache empties the pages, the seen-id set and the banners together.
 */
using System;
using System.Collections;

/// <summary>
/// インフォメーションプロフィール.
/// </summary>
public class ProfileInformation
{
	bool		_isFirst;
	int			_requestTime;
	int			_pageNumMax;
	ArrayList	_aInfoCache;
	/// <summary>
	/// Every id cached so far, across all pages, used only as a key set so later pages skip repeats
	/// until clearCache.
	/// </summary>
	Hashtable	_infoIdList;
	ArrayList	_aBannerCache;

	public ProfileInformation()
	{
		_isFirst       = false;
		_requestTime   = 0;
		_aInfoCache    = new ArrayList();
		_infoIdList    = new Hashtable();
		_aBannerCache  = new ArrayList();
	}
	
	public bool			m_isFirst { get { return _isFirst; } }

	public void	validateFirst()
	{
		_isFirst = false;
	}

	public int			m_requestTime		{ get { return _requestTime; } }
	public void setRequest()
	{
		_requestTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	/// <summary>
	/// ページ数MAX
	/// </summary>
	/// <value>The max page num.</value>
	public int			m_pageNumMax { get { return _pageNumMax;  } set { _pageNumMax = value; } }

	/// <summary>
	/// インフォメーション.
	/// 一回で取得した分のうち、IDが前回取得したものとかぶる場合、削除された後になる
	/// </summary>
	/// <value>The m information.</value>
	public ArrayList	m_aInformation	{ get { return _aInfoCache.Clone() as ArrayList; } }
	
	/// <summary>
	/// バナー情報
	/// </summary>
	/// <value>The m_a banner cache.</value>
	public ArrayList m_aBannerCache	{ get { return _aBannerCache; } set { _aBannerCache = value.Clone() as ArrayList; } }
	
	public virtual void	setProfile( Hashtable objectData )
	{
		_pageNumMax = AScomp.toInt(objectData["numBridgeInfoPages"]);
		
		// インフォメーションの取得
		ArrayList informationList  = objectData["aBridgeInfomation"] as ArrayList;
		cacheInformation( informationList );
		
		// バナー情報の取得
		ArrayList bannerList = objectData["aBannerInfo"] as ArrayList;
		if( bannerList != null )
		{
			_aBannerCache = bannerList;
		}
		
		setRequest();
	}

	public void	clearCache()
	{
		_aInfoCache   = new ArrayList();
		_infoIdList   = new Hashtable();
		_aBannerCache = new ArrayList();
	}

	/// <summary>
	/// Appends exactly one page per call, even an empty one. For example, ids 1,2 and then 2,3 give
	/// page 0 = [1,2] and page 1 = [3]. The caller receives a copy of the new page.
	/// </summary>
	public ArrayList cacheInformation( ArrayList aInfo )
	{
		ArrayList realInfo = new ArrayList();
		foreach(Hashtable info in aInfo) {
			if (_infoIdList.ContainsKey(info["id"])) {
				continue;
			}
			realInfo.Add(info);
			_infoIdList[info["id"]] = true;
		}
		_aInfoCache.Add(realInfo);
		return realInfo.Clone() as ArrayList;
	}

	public ArrayList getInformarionCache(int page)
	{
		if (page >= _aInfoCache.Count) {
			return null;
		}
		return (_aInfoCache[page] as ArrayList).Clone() as ArrayList;
	}
}
