/*
 * Sub-menu item that may carry an icon path. m_bIcon is true only for a non-null, non-empty path,
 * so the default empty path means no icon.
 */
using pumpkin.display;

/// <summary>
/// チーム招待サブメニュー項目情報クラス.
/// </summary>
public class TeamInviteSubMenuItemInfo : TeamSubMenuItemInfo
{
	private string _iconPath;
	public string m_iconPath
	{
		get
		{
			return _iconPath;
		}
	}
		
	public bool m_bIcon
	{
		get
		{
			return _iconPath != null && _iconPath.Length > 0;
		}
	}

	public TeamInviteSubMenuItemInfo(int id, ZnCallback.DefaultCallback cbMenu, string title, string iconPath = "")
		: base(id, cbMenu, title)
	{
		_iconPath = iconPath;
	}
}
