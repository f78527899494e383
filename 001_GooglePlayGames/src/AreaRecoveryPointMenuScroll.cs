/*
 * Scroll list for the recovery point window. createItem loads a dungeonReturnBtn clip from the
 * same SWF as the window and wraps it with its info as a row. setEnable forwards to the base
 * enable.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaRecoveryPointMenuScroll : ScrollViewBase
{
	//スクロールをもつ宿屋情報リスト
	public AreaRecoveryPointMenuScroll( MovieClip mc, CallbackFunc cbTouch ) :	base( mc, cbTouch, null, null, 0 )
	{
	}

		public override void release()
	{
		base.release();
	}

	public void createItem( AreaMapRecoveryInfo info )
	{
		MovieClip mc = ResourceManager.getInstance().createResource( "dungeonReturnBtn", "main/UI_rulaList.swf" );
		// Rows are added in call order, which AreaRecoveryPointMenu2 relies on to match its _aItem
		// indexes.
		_addItem( new AreaRecoveryPointScrollItem( mc, info ) );
	}

	public void setEnable( bool bEnable )
	{
		base.enable( bEnable );
	}
}
