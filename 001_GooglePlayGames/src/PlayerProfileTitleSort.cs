/*
 * Window offering the three sort modes under message 941. Each button stores its mode id in
 * _selectId, which the title popup reads through m_selectId after the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// プロフィール称号一覧の並び順選択ウインドウ
/// </summary>
public class PlayerProfileTitleSort : WindowSelectSingleWindowBase
{
	/// <summary>
	/// Stays -1 until a sort button is pressed.
	/// </summary>
	private int						_selectId = -1;


	//// constructor / destructor /////////////////////////////////////////////

	/// <summary>
	/// constructor
	/// </summary>
	/// <param name="parent"></param>
	public PlayerProfileTitleSort( DisplayObjectContainer parent)
	{	
		_selectId = -1;

		MessageManager mm = MessageManager.getInstance();

		// The labels use the same messages 943 to 945 that _setSort writes on the popup's sort
		// button.
		List<WindowSelectButtonBase> listItemBtn = new List<WindowSelectButtonBase>() {

			new WindowSelectButtonSelect( mm.getMessage( 943 ),  _cbSortId, PlayerProfileTitle.SORT_NEW, null ),
			new WindowSelectButtonSelect( mm.getMessage( 944 ),  _cbSortId, PlayerProfileTitle.SORT_OLD, null ),
			new WindowSelectButtonSelect( mm.getMessage( 945 ),     _cbSortId, PlayerProfileTitle.SORT_ABC, null ),
		};

		construct( parent, 
			mm.getMessage( 941 ), 
			new ArrayList(),
			listItemBtn );
	}	

	public int m_selectId
	{
		get{ return( _selectId ); }
	}



	/// <summary>
	/// ソートのコールバック
	/// </summary>
	/// <param name="selectId"></param>
	void _cbSortId( int selectId ) 
	{
		_selectId = selectId;
	}
}
