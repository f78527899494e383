using pumpkin.display;

/// <summary>
/// サブメニュー項目情報クラス.
/// </summary>
public class TeamSubMenuItemInfo
{
	/// <summary>
	/// 選択コールバック用のID.
	/// </summary>
	private int _id;

	/// <summary>
	/// 選択コールバック.
	/// </summary>
	private ZnCallback.DefaultCallback _cbMenu;

	/// <summary>
	/// 選択肢名
	/// </summary>
	private string _title;

	/// <summary>
	/// ニューフラグ.
	/// </summary>
	private bool _bNew;

	/// <summary>
	/// 解放.
	/// </summary>
	public void release()
	{
		// Only the callback is dropped, so a released entry keeps its id and text.
		_cbMenu = null;
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="id">ID.</param>
	/// <param name="cbMenu">選択時コールバック.</param>
	/// <param name="title">タイトル.</param>
	/// <param name="bNew">Newフラグ.</param>
	public TeamSubMenuItemInfo(int id, ZnCallback.DefaultCallback cbMenu, string title, bool bNew = false)
	{
		_id = id;
		_cbMenu = cbMenu;
		_title = title;
		_bNew = bNew;
	}

	public int m_id
	{
		get
		{
			return this._id;
		}
	}

	public ZnCallback.DefaultCallback m_cbMenu
	{
		get
		{
			return this._cbMenu;
		}
	}

	public string m_title
	{
		get
		{
			return this._title;
		}
	}

	public bool m_bNew
	{
		get
		{
			return this._bNew;
		}
	}
}
