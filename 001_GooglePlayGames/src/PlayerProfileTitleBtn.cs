/*
 * Button that carries an int index, set and read through _btnIndex and 0 until set; clicks go to
 * the callbacks passed to ButtonBase.
 */
using pumpkin.display;

/// <summary>
/// プロフィールリスト選択ボタン
/// </summary>
public class PlayerProfileTitleBtn : ButtonBase
{
	private int _btnIndexId;				// ボタンのID

	public PlayerProfileTitleBtn( MovieClip mc, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null ) :
		base( mc, clickFunc, onFunc, offFunc )
	{
	}


	public int _btnIndex
	{
		get { return( _btnIndexId ); }
		set { _btnIndexId = value; }
	}
}
