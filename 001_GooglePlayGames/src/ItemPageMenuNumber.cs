/*
 * A paged item menu whose entries are buttons built from each item's data, with the item count
 * shown. The constructor stores the text scale and button type, then calls construct. If a title
 * is given, it adds a separator and the title text to the item menu. The empty-list case shows a
 * text at the same scale.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

//**************************************************************
//
// アイテム表示付きページメニュー
//
//**************************************************************
public class ItemPageMenuNumber : WindowPageMenuAndInfo
{
	protected float				_itemTextScale;
	protected int				_buttonType;


	//====================
	// コンストラクタ
	//====================
	public ItemPageMenuNumber( ArrayList aItems, int numPageItem, WindowPageMenu.CallbackFunc cbNotify, DisplayObject parent, AsPoint position, AsPoint infoPosition, float itemTextScale = 1.5f, string title = null, string noItemMessage = "", int buttonType = 0 )
	{
		_itemTextScale = itemTextScale;
		_buttonType = buttonType;
		construct( aItems, numPageItem, cbNotify, parent, position, infoPosition, noItemMessage );

		// Without a title, no separator or title line is added.
		if ( title != null )
		{
			// 表示の初期化処理
			_itemWindowMenu.addWindowItem( new WindowSeparator(), true );
			_itemWindowMenu.addWindowItem( new WindowText( title, 1.0f, false, true ), true );
		}
	}


	//====================================================================================
	// 以下、内部処理関数
	//====================================================================================
	
	//====================
	// 初期化
	//====================
	override protected void _initialize()
	{
		// The number flag is set before base initialization runs.
		_bNumberVisible = true;
		base._initialize();
	}

	//====================
	// ウインドウ作成
	//====================
	override protected WindowItem _createWindowItem( int index, int num )
	{
		ProfileItem profileItem = _aItems[ index ] as ProfileItem;
		ProfileItemData		itemData		= ProfileSystem.m_pItemDataManager.getItemObject( profileItem );
		// Button ids are offset by 100, so num 3 gives id 103.
		WindowItem windowItem = new WindowItemButton( itemData, 100 + num, _bNumberVisible, -1, _itemTextScale, null, _buttonType );
		windowItem.setMouseCallback( this._itemOnMouseCallBack , this._itemOffMouseCallBack );

		return windowItem;
	}

	//====================
	// ウィンドウ作成(アイテムなし)
	//====================
	override protected WindowItem _createNoItemWindow( string noItemMessage )
	{
		// The text comes from the _noItemMessage field, shown at the item text scale.
		return new WindowText( _noItemMessage, _itemTextScale, false, true );
	}
}
