/*
 * Shows an MVP's name and description in a caption whose right edge sits at the detail button's
 * global origin, top-aligned with it.
 */
using pumpkin.display;

// MVPのアチーブメントのキャプションを表示
public sealed class TeamMvpPopupCaptionWindow : TeamPopupCaptionWindowBase
{
	public TeamMvpPopupCaptionWindow(DisplayObjectContainer parent, TeamMvpScrollItem mvpItem, MovieClip detailBtnMc) :
		base(parent)
	{
		setCaption(mvpItem.m_mvpParm.m_name, mvpItem.m_mvpParm.m_description);
		UnityEngine.Vector2 basePos = detailBtnMc.localToGlobal(new AsPoint().v);
		setPos(basePos.x - m_mc.width, basePos.y);
	}
}
