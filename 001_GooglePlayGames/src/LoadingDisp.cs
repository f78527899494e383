/*
 * Singleton that shows loading-screen elements from "Loading/Loading.swf" on priority layer 10.
 * These are a loading clip whose slime child is set to a frame picked by weighted lot, an optional
 * tips window, and a separate wait mark with in and out animations. LoadingTipsManager loads tip
 * messages from XML with a filter bitmask for each. It returns a random message whose mask bits
 * are all present in the current status, which callers build with the set, add and del methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using Language = System.Collections.Generic.Dictionary<string, string>;

public class LoadingDisp
{
	MovieClip _loadingMc;
	MovieClip _slimeMc;
	MovieClip _waitMc;
	MovieClip _tipsMc;
	/// <summary>
	/// Decremented by control() while positive, and isProgressEnd treats zero as finished.
	/// </summary>
	int _endCount;
	bool _bProcessIgnore;
	bool _bShowPause = false;

	InStayOutClip _waitClip;

	private LoadingDisp()
	{
	}

	static private LoadingDisp _inscance = null;
	static public LoadingDisp getInstance()
	{
		if (_inscance == null) _inscance = new LoadingDisp();
		return _inscance;
	}

	public bool m_bLoaded
	{
		get { return true; }
	}

	public void initialize()
	{
		_loadingMc = null;
	}

	public MovieClip createMovieClip(string symbol)
	{
		return (ResourceManager.getInstance().createResource(symbol, _file));
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public void show(bool bShowTips, bool bResourceProgress = false, int tipsType = LoadingTipsManager.TYPE_NORMAL)
	{
		// While a loading clip exists, repeated calls change nothing, including the slime type and
		// the tip.
		if (m_bShow)
		{
			return;
		}
		if (null == _loadingMc)
		{
			_loadingMc = createMovieClip("NowLoading2Mc");
			ProcessMain.getInstance().getPriority(10).addChild(_loadingMc);
			_slimeMc = _loadingMc.getChildByName("slimeMc") as MovieClip;
		}
		if (_slimeMc != null)
		{
			string[] typeLabel = new string[] { "normal", "red", "metal", "strayMetal" };
			int totalValue = 0;
			// The configured weights are summed to give the lot's total. With weights 70, 20 and
			// 10, for example, the total is 100.
			for (int i = 0; i < Config.LOADING_MONSTER_PROBABILITY.Count; i++)
			{
				totalValue += AScomp.toInt(Config.LOADING_MONSTER_PROBABILITY[i]);
			}
			LotInfo lotInfo = new LotInfo(Config.LOADING_MONSTER_PROBABILITY, totalValue, -1);
			int typeIndex = LotUtil.decideByLot(lotInfo);
			// Only four frame labels exist, so a drawn index of 4 or more leaves the slime on its
			// current frame.
			if (typeIndex < typeLabel.Length)
			{
				_slimeMc.gotoAndStop(typeLabel[typeIndex]);
			}
		}
		// The tips window is created only when asked for and not already open. Its text is chosen
		// once at creation.
		if (bShowTips && null == _tipsMc)
		{
			_tipsMc = createMovieClip("helpWindowMc");
			ProcessMain.getInstance().getPriority(10).addChild(_tipsMc);

			string titleMessage = MessageManager.getInstance().getMessage( 1364 );
			TextControl.setText( _tipsMc.getChildByTree("hintTitleMc.textDt"), titleMessage );

			string randomMessage = LoadingTipsManager.getInstance().getRandomMessage(tipsType);
			TextControl.setText(_tipsMc.getChildByTree("textMc.textDt"), randomMessage);
		}

		// Clears any earlier ignoreProcessRelease, so isProgressEnd again depends on the count and
		// the clip.
		_bProcessIgnore = (false);
	}

	/// <summary>
	/// 隠す
	/// </summary>
	public void hide()
	{
		// Only the loading clip and tips window are removed. The wait mark is handled separately
		// by hideWait.
		if (null != _loadingMc)
		{
			if (null != _loadingMc.parent)
			{
				_loadingMc.parent.removeChild(_loadingMc);
			}
			_loadingMc = null;
		}

		if (null != _tipsMc)
		{
			if (null != _tipsMc.parent)
			{
				_tipsMc.parent.removeChild(_tipsMc);
			}
			_tipsMc = null;
		}
	}

	/// <summary>
	/// ローディングの制御
	/// </summary>
	public void control()
	{
		if (_endCount > 0)
		{
			_endCount--;
		}
	}

	/// <summary>
	/// ローディング演出終了の有無
	/// </summary>
	public bool isProgressEnd()
	{
		// Reports finished when the count is zero, when no loading clip exists, or after
		// ignoreProcessRelease.
		return (_endCount == 0) || (null == _loadingMc) || _bProcessIgnore;
	}

	/// <summary>
	/// ローディング演出以外のものを駆逐しないようにする
	/// </summary>
	public void ignoreProcessRelease()
	{
		ResourceManager.getInstance().skipProcessUnload(_file, true);
		_bProcessIgnore = true;
	}

	/// <summary>
	/// ローディングの一時停止表示 
	/// </summary>
	public void showPause(bool bPause)
	{
		// Repeated calls with the same value return early. Pausing only toggles visibility, and
		// the clips stay attached.
		if (_bShowPause == bPause)
		{
			return;
		}
		_bShowPause = bPause;
		if (_loadingMc != null)
			_loadingMc.visible = !bPause;
		if (_tipsMc != null)
			_tipsMc.visible = !bPause;
	}

	/// <summary>
	/// 読み込み待ち表示中の有無
	/// </summary>
	public bool m_bShow
	{
		get { return (null != _loadingMc) ? true : false; }
	}

	//待ち時間の表示
	public void showWait()
	{
		// The wait mark is created on the first call. Later calls replay the in animation only
		// when the clip is not already in its stay state.
		if (_waitClip == null)
		{
			_waitMc = ResourceManager.getInstance().createResource("waitMarkMc", _file);
			ProcessMain.getInstance().getPriority(10).addChild(_waitMc);
			_waitClip = new InStayOutClip(_waitMc, false);
		}

		if (!_waitClip.m_bStay)
		{
			_waitClip.startIn();
		}
	}

	//待ち時間の消去
	public void hideWait()
	{
		if (_waitClip != null)
		{
			// The reference is dropped at once, so a new showWait builds a fresh mark while this
			// one plays out. _cbWaitEnd then detaches and releases the old one.
			_waitClip.startOut(_cbWaitEnd);
			_waitClip = null;
		}
	}
	protected void _cbWaitEnd(InStayOutClip wnd)
	{
		if (wnd.m_mc.parent != null)
		{
			wnd.m_mc.parent.removeChild(wnd.m_mc);
		}
		wnd.release();
	}

	private string _file
	{
		get { return "Loading/Loading.swf"; }
	}
}
public class LoadingTipsManager
{
	public const int TYPE_NORMAL = 0;
	public const int TYPE_RAID = 4;

	public class Blocker { public Blocker() { } }
	/// <summary>
	/// getInstance supplies the Blocker that this constructor requires.
	/// </summary>
	public LoadingTipsManager( Blocker blocker ) {}

  
    static private LoadingTipsManager _inscance = null;
    static public LoadingTipsManager getInstance()
    {
        if (_inscance == null) _inscance = new LoadingTipsManager(new Blocker());
        return _inscance;
    }

	public void initialize()
	{
		_aTipsMessage = null;
		_aTipsMessageOption = null;
		_currentStatus = 0;
	}

	public bool m_bEndLoad
	{
		get { return _aTipsMessage != null; }
	}

	public void loadData()
	{
		XmlLoader loader = new XmlLoader();
		// Loading is asynchronous. m_bEndLoad turns true only once _cbEndLoadXml has filled the
		// lists.
		loader.load("parameter/LoadingTipsInfo.xml", _cbEndLoadXml);
	}

	public string getRandomMessage(int type=TYPE_NORMAL)
	{
		if (null == _aTipsMessage)
		{
			// Before the XML arrives, and also when no tip passes the filter, an empty string is
			// returned.
			return string.Empty;
		}

		ArrayList aTips = new ArrayList();
		for (int i = 0; i < _aTipsMessage.Count; i++)
		{
			// The two lists run in parallel, with one option mask per message at the same index.
			if (_isFilter(type, AScomp.toInt(_aTipsMessageOption[i])))
			{
				aTips.Add(_aTipsMessage[i]);
			}
		}

		int num = aTips.Count;
		if (num == 0)
		{
			return string.Empty;
		}

		// The index is drawn from 0 to num-1 by ZnRandom's global instance.
		int index = ZnRandom.globalInstance().getRange16(0, num - 1);
		return (string)aTips[index];
	}


	protected ArrayList _aTipsMessage = null;
	protected ArrayList _aTipsMessageOption = null;
	protected int _currentStatus = 0;

	public void setFilterStatus(int value)
	{
		_currentStatus = value;
	}

	public void addFilterStatus(int value)
	{
		_currentStatus |= value;
	}

	public void delFilterStatus(int value)
	{
		// This clears the given bits. A status of 5 (1|4) with value 4, for example, becomes 1.
		_currentStatus &= ~value;
	}

	public void updateFilterStatus()
	{
		// Only adds bits and never clears them, so a status set earlier remains in effect unless
		// setFilterStatus resets it.
		if (0 < ProfileSystem.m_profileUser.getItemNumById(720896))
		{
			addFilterStatus(256);
		}
		if (EquestManager.getInstance().getEquestStatus(1) == 3)
		{
			addFilterStatus(1);
		}
		if (ProfileSystem.getInstance().isSystemSwitch(0) == false)
		{
			addFilterStatus(2);
		}
		if (ProfileSystem.getInstance().isSystemSwitch(1) == false)
		{
			addFilterStatus(4);
		}
		if (ProfileSystem.getInstance().isSystemSwitch(7) == false)
		{
			addFilterStatus(32);
		}
	}

	protected void _cbEndLoadXml(XmlLoader loader)
	{
		XMLNode node = loader.m_xml;
		_aTipsMessage = new ArrayList();
		_aTipsMessageOption = new ArrayList();
		XMLNodeList tipsList = node["Tips"] as XMLNodeList;
		foreach (XMLNode tipNode in tipsList)
		{
			int option = 0;
			string s = ((string)tipNode["@message"]);
			// "[br]" markers in the XML become newlines.
			s = s.Replace("[br]", "\n");
			_aTipsMessage.Add(s);

			// Each "true" attribute sets one bit: filterN sets 1 << (N-1). filter4 is not read, so
			// bit 8 is never set by the XML.
			if ((string)tipNode["@filter1"] == "true")
			{
				option |= 1;
			}
			if ((string)tipNode["@filter2"] == "true")
			{
				option |= 2;
			}
			if ((string)tipNode["@filter3"] == "true")
			{
				option |= 4;
			}
			if ((string)tipNode["@filter5"] == "true")
			{
				option |= 16;
			}
			if ((string)tipNode["@filter6"] == "true")
			{
				option |= 32;
			}
			if ((string)tipNode["@filter7"] == "true")
			{
				option |= 64;
			}
			if ((string)tipNode["@filter8"] == "true")
			{
				option |= 128;
			}
			if ((string)tipNode["@filter9"] == "true")
			{
				option |= 256;
			}

			_aTipsMessageOption.Add(option);
		}
		// The loader is released after parsing, since only the lists are kept.
		loader.release();
	}

	protected bool _isFilter(int type, int filter)
	{
		// A tip with no bits always passes, and otherwise every one of its bits must be set. For
		// mask 6 (2|4), status 2 fails and status 7 passes.
		if (filter == 0 || (_currentStatus & filter) == filter)
		{
			return true;
		}
		return false;
	}
}
