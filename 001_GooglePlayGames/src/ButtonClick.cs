/*
 * Button whose _stepFrame and _onSe do nothing, so hover and click never change its clip's frame
 * while its callbacks still fire.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class ButtonClick : ButtonBase 
{
	public ButtonClick( MovieClip mc, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null )
		: base( mc, clickFunc, onFunc, offFunc )
	{
	}

	protected override void _stepFrame( string id )
	{
	}

	protected override void _onSe()
	{
	}
}
