/*
 * Sub-menu window for invite choices that puts an optional PNG icon into each button's "iconNull"
 * holder before the base fills in the title and New mark. Created icons are tracked in _aIcon so
 * that release() can detach and release them before the base window is released.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

public class TeamInviteSubMenuWindow : TeamSubMenuWindow
{
	public const string ICON_PATH_LINE = "logo/logoLine.png";
	public const string ICON_PATH_TWITTER = "logo/logoTwitter.png";
	private List<PngImageLoader> _aIcon = new List<PngImageLoader>();
	public override void release()
	{
		if( _aIcon != null )
		{
			for( int i=0; i<_aIcon.Count; ++i )
			{
				ZnUtils.removeParent(_aIcon[i]);
				_aIcon[i].release();
			}
			_aIcon = null;
		}
		base.release ();
	}

	public TeamInviteSubMenuWindow(DisplayObjectContainer parent, List<TeamSubMenuItemInfo> aMenuInfo, ZnCallback.DefaultCallback cbClosed, AsPoint pos)
		: base(parent, aMenuInfo, cbClosed, pos)
	{
	}

	protected override string _getMenuLabel()
	{
		// With three items the label is "invite3btn".
		return "invite" + this._aMenuInfo.Count + "btn";
	}

	protected override void _setButtonInfo(MovieClip btnMc, TeamSubMenuItemInfo info)
	{
		TeamInviteSubMenuItemInfo inviteInfo = info as TeamInviteSubMenuItemInfo;
		if( inviteInfo != null && inviteInfo.m_bIcon )
		{
			MovieClip mcNull = btnMc.getChildByName("iconNull") as MovieClip;
			if( mcNull != null )
			{
				PngImageLoader icon = new PngImageLoader(inviteInfo.m_iconPath);
				mcNull.addChild(icon);
				// _aIcon is null after release, so an icon created afterwards is attached but not
				// tracked.
				if( _aIcon != null )
				{
					_aIcon.Add(icon);
				}
			}
		}
		
		base._setButtonInfo(btnMc, info);
	}
}
