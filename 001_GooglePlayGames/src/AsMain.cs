/*
 * Entry clip: Main subscribes to the added-to-stage event. The handler unsubscribes before
 * starting ProcessMain with this clip, so setup runs once. The public static fields hold
 * initial-loading state any code can read.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;


//----------------------------------------------------------------
/**
*	メインプロセス　繋ぎ
*/

//----------------------------------------------------------------
//  本体保持クラス
//----------------------------------------------------------------

public class AsMain : pumpkin.display.MovieClip
{
	public static bool m_bEndInitialLoading = false;
	public static DisplayObjectContainer m_initialLoadingParent = null;
	public static double m_initialLoadingProgress;					//__COMMON__
	public static Hashtable m_loadParameters;						//__COMMON__

	public void Main()
	{
		this.addEventListener(CEvent.ADDED_TO_STAGE, _onAddedToStage);
	}

	protected void _onAddedToStage(CEvent cevent)
	{
		this.removeEventListener(CEvent.ADDED_TO_STAGE, _onAddedToStage);

		ProcessMain.getInstance().initialize(this);
	}
}
