/*
 * One row in the recovery point list. It keeps its AreaMapRecoveryInfo, shows the area name once
 * the clip loads, and switches the listSeatMc highlight between "on" and "off" frames.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaRecoveryPointScrollItem : ScrollViewItem
{
	//経由地スクロールバークラス

	private AreaMapRecoveryInfo _info;	//情報

	//=========================
	// 
	//=========================

	public AreaRecoveryPointScrollItem( MovieClip mc, AreaMapRecoveryInfo info )
		: base( mc )
	{
		_info = info;
	}

	public AreaMapRecoveryInfo m_info { get{ return _info; } }

	public void targetColor( bool bTarget )
	{
		// true selects the "on" frame and false the "off" frame of listSeatMc.
		string str = ( bTarget ) ? "on" : "off";
		(_mc.getChildByTree("baseMc.listSeatMc") as MovieClip).gotoAndStop( str );
	}

	//=========================
	//
	//=========================
	protected override void _afterLoad()
	{
		TextControl.setText( _mc.getChildByTree("textMc.textDt"), _info.m_areaName, false, true, null );
	}

	public void touchEnd()
	{
		// Exposes the protected _touchEnd so the menu can end the touch on a row while it handles
		// the tap.
		_touchEnd( this );
	}
	protected override bool _touch()
	{
		return true;
	}
}
