using pumpkin.display;

/// <summary>
/// The team screens' fixed help captions. Each caption id (1 to 3 search, 10 and 11 join and
/// create, 30 and 31 shop) is a frame label of the caption clip, which holds its text.
/// </summary>
public class TeamPopupCaptionWindow : TeamPopupCaptionWindowBase
{
	public TeamPopupCaptionWindow(DisplayObjectContainer parent) : base(parent)
	{
	}

	public void setCaption(int captionId)
	{
		ZnUtils.StopLabel(_mc, captionId.ToString());
	}
}
