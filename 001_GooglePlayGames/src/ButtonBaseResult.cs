/*
 * Button that also carries an arbitrary result object fixed at construction and readable through
 * m_result; it has no down callback.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

public class ButtonBaseResult : ButtonBase 
{
	private object _result;
	
	public ButtonBaseResult( MovieClip mc, object result, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null )
		: base( mc, clickFunc, onFunc, offFunc )
	{
		_result		= result;
	}
	
	public object m_result{ get{ return _result; } }
}
