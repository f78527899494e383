/*
*
* 前画面の情報格納用クラス
*
*/
public class PlayerProfileCreated
{
	/// <summary>
	/// Plain flags that start false. PlayerProfileControl sets m_noShift and m_noSwitch through
	/// NoShift and NoSwitch, and the same object is passed on to PlayerProfileMain.
	/// </summary>
	private  bool                    _noGuildButton;
	private  bool                    _noSwitch;
	private  bool                    _noSwitchGuild;
	private  bool                    _noShift;

	/// <summary>
	/// All four flags stay false until a caller sets them.
	/// </summary>
	public PlayerProfileCreated()
	{
	}

	/// <summary>タウンイベントから開いた場合</summary>
	public bool m_noGuildButton
	{
		get
		{
			return _noGuildButton;
		}
		set
		{
			_noGuildButton = value;
		}
	}

	/// <summary>ナビゲーションを封印</summary>
	public bool m_noSwitch
	{
		get
		{
			return _noSwitch;
		}
		set
		{
			_noSwitch = value;
		}
	}

	/// <summary>ナビゲーションのクラウドを封印</summary>
	public bool m_noSwitchGuild
	{
		get
		{
			return _noSwitchGuild;
		}
		set
		{
			_noSwitchGuild = value;
		}
	}

	/// <summary>ナビゲーションの移動を封印</summary>
	public bool m_noShift
	{
		get
		{
			return _noShift;
		}
		set
		{
			_noShift = value;
		}
	}
}
