using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Slogan picker: one button per slogan type, the current one checked. A pick sets m_selectId to
/// the slogan type and closes; cancel, or a close from outside, closes with nothing selected.
/// </summary>
public class TeamSloganChangeWindow : TeamSelectMenuWindowBase
{
	/// <summary>
	/// Slogan types run from 0 to SLOGAN_NUM - 1, as TeamUtils.getSloganTypeString knows them.
	/// </summary>
	public const int SLOGAN_NUM = 6;

	/// <summary>
	/// The slogan shown as checked; -1 checks none.
	/// </summary>
	private int _nowSloganType = -1;

	public TeamSloganChangeWindow(DisplayObjectContainer parent, int nowSloganType, ZnCallback.DefaultCallback cbClosed = null)
		: base(parent, cbClosed)
	{
		_nowSloganType = nowSloganType;
	}

	public DisplayObject m_display
	{
		get { return _wndMc; }
	}

	protected override void _setup()
	{
		_setWndMc(ResourceManager.getInstance().createResource("sloganChangeMc", "Team/UI_team.swf"));
		TextControl.setIdText(_wndMc.getChildByTree("windowMc.textMc.textDt"), 2153, false, true);
	}

	protected override void _createBtn()
	{
		MovieClip windowMc = _wndMc.getChildByName("windowMc") as MovieClip;

		for (int type = 0; type < SLOGAN_NUM; ++type)
		{
			MovieClip btnMc = windowMc.getChildByTree("menu" + (type + 1) + "Btn") as MovieClip;
			if (btnMc == null)
			{
				break;
			}
			TextControl.setText(btnMc.getChildByTree("textMc.textDt"), TeamUtils.getSloganTypeString(type), false, true);
			DisplayObject checkMc = btnMc.getChildByTree("checkIconMc");
			if (checkMc != null)
			{
				checkMc.visible = (type == _nowSloganType);
			}
			// The button id is the slogan type.
			_addBtn(btnMc, _cbClickSloganBtn, type);
		}

		MovieClip cancelBtn = windowMc.getChildByTree("cancelBtn") as MovieClip;
		if (cancelBtn != null)
		{
			TextControl.setIdText(cancelBtn.getChildByTree("textMc.textDt"), 5, false, true);
			_addBtn(cancelBtn, _cbClickCancelBtn, -1);
		}

		enable(true);
	}

	private void _cbClickSloganBtn(ButtonBase btn, AsPoint pos)
	{
		enable(false);
		m_selectId = btn.m_id;
		close();
	}

	private void _cbClickCancelBtn(ButtonBase btn, AsPoint pos)
	{
		enable(false);
		close();
	}
}
