/*
 * Popup menu built from a list of item infos. The constructor stores the list, stops the window
 * clip at a label chosen from the item count, and places the window clamped inside a 1024x576
 * area. Buttons named menu1Btn, menu2Btn and so on are filled from the items in order, each tagged
 * with its item id. A click records the chosen item, swaps the closed callback for one that runs
 * the item's callback, and closes, so the item's callback is invoked through the closed callback
 * rather than directly.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class TeamSubMenuWindow : TeamSelectMenuWindowBase
{
	/// <summary>
	/// メニュー情報
	/// </summary>
	protected List<TeamSubMenuItemInfo> _aMenuInfo;
	
	/// <summary>
	/// 選択されたメニュー情報
	/// </summary>
	protected TeamSubMenuItemInfo _selectMenuInfo;
	
	/// <summary>
	/// 表示位置
	/// </summary>
	private AsPoint _dispPos;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public TeamSubMenuWindow(DisplayObjectContainer parent, List<TeamSubMenuItemInfo> aMenuInfo, ZnCallback.DefaultCallback cbClosed, AsPoint pos) : base(parent, cbClosed)
	{
		_aMenuInfo = aMenuInfo;
		
		// _aMenuInfo must be set before this call because _getMenuLabel overrides read it.
		_setupMode(aMenuInfo);
		
		_setPos(pos.x, pos.y);
	}
	
	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		// Each item is released, which clears its callback, before the list is dropped.
		if (_aMenuInfo != null)
		{
			for (int i = 0; i < _aMenuInfo.Count; ++i)
			{
				_aMenuInfo[i].release();
			}
			_aMenuInfo = null;
		}
		_selectMenuInfo = null;
		
		base.release();
	}
	
	/// <summary>
	/// 領域を取得
	/// </summary>
	public Rectangle getBounds()
	{
		if (_wndMc != null)
		{
			return _wndMc.getBounds(_wndMc.stage);
		}
		// An empty Rectangle is returned when there is no window clip.
		return new Rectangle();
	}
	
	/// <summary>
	/// セットアップ
	/// </summary>
	protected override void _setup()
	{
		MovieClip mc = ResourceManager.getInstance().createResource("subMenuMc", "Team/UI_team.swf");
		_setWndMc(mc);
	}
	
	/// <summary>
	/// モードのセットアップ
	/// </summary>
	private void _setupMode(List<TeamSubMenuItemInfo> aMenuInfo)
	{
		ZnUtils.StopLabel(_wndMc.getChildByTree("windowMc"), _getMenuLabel());
	}
	
	protected virtual string _getMenuLabel()
	{
		// With 4 items the label is "4btn".
		return _aMenuInfo.Count + "btn";
	}
	
	/// <summary>
	/// ボタン作成
	/// </summary>
	protected override void _createBtn()
	{
		MovieClip mc = _wndMc.getChildByName("windowMc") as MovieClip;
		for (int idx = 0; idx < _aMenuInfo.Count; ++idx)
		{
			// Stops at the first missing button clip, so items beyond the buttons in the chosen
			// layout get no button.
			MovieClip btnMc = mc.getChildByName("menu" + (idx + 1) + "Btn") as MovieClip;
			if (btnMc == null)
			{
				break;
			}
			
			// The item id is attached to the button so that _cbClickMenuBtn can find the item
			// again.
			_setButtonInfo(btnMc, _aMenuInfo[idx]);
			_addBtn(btnMc, _cbClickMenuBtn, _aMenuInfo[idx].m_id);
		}
	}
	
	/// <summary>
	/// ボタンを設定します
	/// </summary>
	protected virtual void _setButtonInfo(MovieClip btnMc, TeamSubMenuItemInfo info)
	{
		TextControl.setText(btnMc.getChildByTree("textMc.textDt"), info.m_title, false, true);

		//Newマーク
		MovieClip mcNew = btnMc.getChildByName("newMc") as MovieClip;
		// Every button clip must contain a "newMc" child.
		mcNew.visible = info.m_bNew;
	}
	
	/// <summary>
	/// メニューボタンコールバック
	/// </summary>
	protected void _cbClickMenuBtn(ButtonBase btn, AsPoint pos)
	{
		// If no item matches the id, _selectMenuInfo is null and _cbClosedMenu does nothing.
		_selectMenuInfo = _getMenuInfo(btn.m_id);
		
		// Replaces the closed callback passed to the constructor.
		_cbClosed = _cbClosedMenu;
		
		close();
	}
	
	/// <summary>
	/// メニュー決定時の閉じた時コールバック
	/// </summary>
	protected void _cbClosedMenu()
	{
		if (_selectMenuInfo != null && _selectMenuInfo.m_cbMenu != null)
		{
			_selectMenuInfo.m_cbMenu();
		}
	}
	
	/// <summary>
	/// IDからメニュー情報を取得します
	/// </summary>
	protected TeamSubMenuItemInfo _getMenuInfo(int id)
	{
		// With duplicate ids the first match wins.
		foreach (TeamSubMenuItemInfo info in _aMenuInfo)
		{
			if (info.m_id == id)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// 表示位置を設定
	/// </summary>
	private void _setPos(float x, float y)
	{
		_wndMc.x = x;
		_wndMc.y = y;
		// Clamps y into 0..576. For example, height 200 at y 450 gives 650 > 576, so y becomes
		// 376. A window taller than 576 ends with a negative y.
		if (y + _wndMc.height > 576f)
		{
			_wndMc.y = 576f - _wndMc.height;
		}
		else if (y < 0)
		{
			_wndMc.y = 0;
		}
		else
		{
			_wndMc.y = y;
		}
		
		// Clamps x the same way against 1024. For example, width 300 at x 800 gives 1100, so x
		// becomes 724.
		if (x + _wndMc.width > 1024f)
		{
			_wndMc.x = 1024f - _wndMc.width;
		}
		else if (x < 0)
		{
			_wndMc.x = 0;
		}
		else
		{
			_wndMc.x = x;
		}
	}
}
