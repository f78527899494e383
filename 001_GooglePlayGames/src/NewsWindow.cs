/*
 * Shows one NewsInfo in a news window: it takes the first queued entry, builds the caption movie
 * clip on the popup layer, picks the background frame by category and the balloon frame by line
 * count, and fills in the joined text.
 */
using pumpkin.display;
using pumpkin.events;

public sealed class NewsWindow : NewsWindowBase{
	#region Const and Static Members ------------------------------------------
	/// <summary>
	/// NewsManager stops filling a window at this count, so m_aNewsInfo[0] is the only entry this
	/// window uses.
	/// </summary>
	private const int						_DISP_CAPACITY				= 1;		// 表示する吹き出しの最大数
	#endregion Const Static Members -------------------------------------------

	#region Public Functions --------------------------------------------------
	public						NewsWindow( ZnCallback.DefaultCallback cbClosed ) {
		_cbClosed = cbClosed;
	}
	#endregion Public Functions -----------------------------------------------

	protected override int		m_dispCapacity {
		get { return _DISP_CAPACITY; }
	}
	#region Private Functions -------------------------------------------------
	protected override void _setup() {
		// NewsManager filters out entries without text, so m_aText is non-null and non-empty here.
		NewsInfo news = m_aNewsInfo[0];

		_parent = ProcessMain.getInstance().getPriority((int)ProcessMain.eForeground.POPUP);

		_wndMc = ResourceManager.getInstance().createResource("noticeMc", NewsManager.SWF_CAPTION_RESOURCE_PATH);
		_parent.addChild(_wndMc);

		// 背景とBT
		MovieClip baseMc = _wndMc.getChildByName("baseMc") as MovieClip;
		// Categories other than quest and team leave baseMc on its current frame.
		switch (news.m_category)
		{
		case (int)NEWS_CATEGORY.GAMEPLAYER_QUEST:
			ZnUtils.StopLabel(baseMc, "mission");
			break;
		case (int)NEWS_CATEGORY.GAMEPLAYER_TEAM:
			ZnUtils.StopLabel(baseMc, "team");
			break;
		default:
			break;
		}

		// 吹き出し部分
		MovieClip windowMc = baseMc.getChildByName("windowMc") as MovieClip;
		// The balloon label is chosen by line count; for example, three text lines stop windowMc
		// at "3line".
		int loop = news.m_aText.Length;
		ZnUtils.StopLabel(windowMc, loop+"line");
		
		string finalText = string.Join("\n", news.m_aText);
		TextControl.setText(windowMc.getChildByTree("text1Mc.textDt"), finalText);

	}
	#endregion Private Functions ----------------------------------------------
}
