/// <summary>
/// The icon image of an item, loaded from the item's icon file and centred on its origin. The
/// size argument picks the icon file as ProfileItemDataManager.getFileNameFromSpec does.
/// </summary>
public class ItemIcon : PngImageLoader
{
	public ItemIcon(ItemSpec spec, int size = 0)
		: base(ProfileSystem.m_pItemDataManager.getFileNameFromSpec(spec, size, true), null)
	{
	}

	/// <summary>
	/// True once the icon image is shown.
	/// </summary>
	public bool Control()
	{
		return m_bmp != null;
	}

	public void Release()
	{
		release();
	}

	/// <summary>
	/// Back to the image's own size, undoing setIconSize.
	/// </summary>
	public void defaultSize()
	{
		_iconSize = 0;
		scaleX = 1.0f;
		scaleY = 1.0f;
		if (_bCentering)
		{
			setIconCenter();
		}
	}
}
