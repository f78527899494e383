/*
 * Button that carries a fixed int id given at construction, readable through m_buttonId from
 * callbacks that receive the ButtonBase.
 */
using pumpkin.display;

/// <summary>
/// プロフィールリスト選択ボタン
/// </summary>
public class ProfileListItemButton : ButtonBase
{
	private int			_buttonId;

	public ProfileListItemButton( int id, MovieClip mc, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null ) :
		base( mc, clickFunc, onFunc, offFunc )
	{
		_buttonId = id;
	}

#region -プロパティ-	ーーー
	/// <summary>
	/// 内部ID参照
	/// </summary>
	public int m_buttonId
	{
		get { return( _buttonId ); }
	}
#endregion -プロパティ-	ーーー
}
