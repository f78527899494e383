/*
 * Shows a special-event info panel from the team UI library under the given parent and plays its
 * in animation when the event component accepts the grade info. Later updates play the in or out
 * animation according to the same check. release() releases the in/stay/out animator, detaches the
 * symbol and drops the parent reference.
 */
using pumpkin.display;

/// <summary>
/// サーカススペシャルイベント情報クリップ
/// </summary>
public class TeamSpecialEventInfoClip
{
	private static readonly string _SYMBOL_NAME = "teamSPInfoMc";

	private DisplayObjectContainer _parent;

	private InStayOutClip _isoClip;
	private MovieClip _symbolMc;

	private ParadeEventSpecialEventComponent _specialEventComponent = new ParadeEventSpecialEventComponent();

	/// <summary>
	/// 解放.
	/// </summary>
	public void release()
	{
		if (_isoClip != null)
		{
			_isoClip.release();
			_isoClip = null;
		}
		
		if (_symbolMc != null)
		{
			ZnUtils.removeParent(_symbolMc);
			_symbolMc = null;
		}

		_parent = null;
	}

	/// <summary>
	/// スペシャルイベント情報のクリップを作成します。
	/// </summary>
	/// <param name="parent">Parent.</param>
	public TeamSpecialEventInfoClip(DisplayObjectContainer parent, TeamEventParadeGradeInfo info)
	{
		_parent = parent;
		_symbolMc = ResourceManager.getInstance().createResource(_SYMBOL_NAME, "Team/UI_team.swf");
        _parent.addChild(_symbolMc);

		_isoClip = new InStayOutClip(_symbolMc, false);

		// The bool result of filling the text container decides visibility. At construction, a
		// false result starts no animation.
		if (_specialEventComponent.setDataToDiplayObject(_symbolMc.getChildByTree("baseMc.textMc") as DisplayObjectContainer, info))
		{
			_isoClip.startIn();
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public void update(TeamEventParadeGradeInfo info)
	{
		if (_specialEventComponent.setDataToDiplayObject(_symbolMc.getChildByTree("baseMc.textMc") as DisplayObjectContainer, info))
		{
			_isoClip.startIn();
		}
		else
		{
			// Unlike the constructor, a false result here plays the out animation.
			_isoClip.startOut();
		}
	}
}
