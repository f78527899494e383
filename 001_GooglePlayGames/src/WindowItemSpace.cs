/*
 * A blank, unmasked item of fixed height that takes a whole row in the menu layout.
 */
using pumpkin.display;

public class WindowItemSpace : WindowItem
{
	public WindowItemSpace(float size)
	{
		_bMask = false;
		_bSingleHorz = true;
		_size.y = size;
	}

	override public void release()
	{
		base.release();
	}
}
