/*
 * Builds the probability sheet's monster list, with one scroll item for each entry of aMons and in
 * the same order. Each item starts as an invisible placeholder clip that has zero width and the
 * height of a "probListBtn" row. This lets the base view lay out and scroll rows before each item
 * swaps in its real symbol.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;

public class ExpeditionMonsterInfoScroll : ScrollViewBase {
	public delegate UnityEngine.Object ExpeditionMonsterInfoScroll_cbTouchCallback( ScrollViewItemBase item );
	public ExpeditionMonsterInfoScroll( List<ExpeditionMonsterInfoData> aMons, DisplayObjectContainer baseMc, CallbackFunc	cbTouch, CallbackFunc cbLongTouch ) : base( baseMc, cbTouch, cbLongTouch ) {
		// This instance is only measured for its row height and is never added to the display
		// list.
		MovieClip mc	= ResourceManager.getInstance().createResource( "probListBtn", "Expedition/UI_Expedition.swf" );
		
		foreach( ExpeditionMonsterInfoData mons in aMons ) {
			MovieClip dummy	= new MovieClip();
			// A clear fill keeps the placeholder invisible while still giving it bounds of the
			// row's height.
			dummy.graphics.beginFill( UnityEngine.Color.clear );
			dummy.graphics.drawRect( 0.0f, 0.0f, 0.0f, mc.height );
			dummy.graphics.endFill();
			
			_addItem( new ExpeditionMonsterInfoScrollItem( mons, dummy ) );
		}
	}
}
