/*
 * Hover-only button: clickButton always returns false, so it never plays the click sound, locks
 * input or runs a click callback.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class ButtonOver : ButtonBase 
{
	public ButtonOver( MovieClip mc, ZnCallback.ButtonCallback onFunc, ZnCallback.ButtonCallback offFunc = null )
		: base( mc, null, onFunc, offFunc )
	{
	}
	
	public override bool clickButton( AsPoint pt )
	{
		return false;
	}
}
