/*
 * Builds a button whose display object is a fully transparent white rectangle covering a 1024 by
 * 576 area, with an arrow cursor and an optional guard priority.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using Sprite = pumpkin.display.Sprite;

public class ButtonWall : ButtonBase
{
	/* ----------------------------- initialize.--------------------------------------- */
	

	/**
	 * コンストラクタ.
	 * 壁を生成して登録する
	 * @param	clickFunc	クリック時の処理を登録（省略可能）
	 * @param	prio	多重押しガードの優先順位（省略可能）
	 */
	public ButtonWall( ZnCallback.ButtonCallback clickFunc, int prio = 0 )
	{
		var sprWallBack = new Sprite();
		sprWallBack.graphics.clear();
		Color col = ASutil.As2UnColor( 0xffffff );	// 白
		sprWallBack.graphics.drawSolidRectangle( col, 0f, 0f, 1024f, 576f );
		
		var  pDispObj = new MovieClip();
		pDispObj.addChild( sprWallBack );
		 // Alpha 0 hides the rectangle, but it is still the object passed to construct as the
		 // button.
		 pDispObj.alpha = 0f;
		construct( pDispObj, clickFunc );
		
		// マウスカーソルの種類をデフォルトセットにする
		_onMouseType = AsMouseCursor.ARROW;
		
		// 多重押しガードの優先順位をセットする
		_prio = prio;
	}
	
	
	/* ----------------------------- member method.--------------------------------------- */
	protected override void _onMouse( AsPoint pt ){}
	/// <summary>
	/// These overrides are empty, so the wall runs nothing in these ButtonBase hooks.
	/// </summary>
	protected override void _onSe() {}
	protected override void _offOnce() {}
	protected override void _offMouse( AsPoint pt ) {}

}
