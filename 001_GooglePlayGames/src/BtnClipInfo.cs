/*
 * Immutable record of a button id, its clip and an optional name; the clip is null when the given
 * object is not a MovieClip.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class BtnClipInfo
{
	protected int _id ;
	protected MovieClip _mc;
	protected string _text;				// クリックされたときのコールバック引数に渡される名前.

	public BtnClipInfo(int id, DisplayObject obj, string text=null ){
		_id = id;
		_mc = obj as MovieClip;
		_text = text;
	}

	public int id { get{ return _id; } }
	public MovieClip mc { get{ return _mc; } }
	public string text { get{ return _text; } }

	public BtnClipInfo Clone(){
		// The clone shares the same clip instance rather than duplicating it.
		return new BtnClipInfo( _id, _mc, _text );
	}
}
