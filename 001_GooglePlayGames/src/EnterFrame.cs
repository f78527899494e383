/*
 * Static list of callbacks run once per dispatchEvent call, each receiving the same shared
 * ENTER_FRAME event object. Listeners run in registration order and duplicates are ignored.
 */
using System;
using System.Collections.Generic;
using pumpkin.events;

public class EnterFrame
{
	public delegate void addEventListener_onEnterFrameCallback( CEvent cevent );
	public delegate void removeEventListener_onEnterFrameCallback( CEvent cevent );

	//============================================================================
	// メンバ変数
	//============================================================================
	static List<EventDispatcher.EventCallback> mEventList = new List<EventDispatcher.EventCallback>();

	static List<EventDispatcher.EventCallback> mDispatchEventList = new List<EventDispatcher.EventCallback>();

	static private CEvent _enterFrameEvent = new CEvent( CEvent.ENTER_FRAME );

	//============================================================================
	// パブリックメソッド
	//============================================================================

	public static void dispatchEvent()
	{
		// The dispatch list grows to fit but never shrinks; only its first mEventList.Count
		// entries are used.
		if ( mDispatchEventList.Count < mEventList.Count ) {
			mDispatchEventList.AddRange( new EventDispatcher.EventCallback[ mEventList.Count - mDispatchEventList.Count ] );
		}

		for ( int idx = 0; idx < mEventList.Count; idx++ ) {
			// Copying first means callbacks that add or remove listeners do not disturb this pass:
			// a removed listener still runs this time, and a new one waits for the next dispatch.
			mDispatchEventList[ idx ] = mEventList[ idx ];
		}

		int listNum = mEventList.Count;
		for ( int idx = 0; idx < listNum; idx++ ) {
			mDispatchEventList[ idx ]( _enterFrameEvent );
		}
	}

	public static void addEventListener( EventDispatcher.EventCallback _AddFunc )
	{
		// Delegate equality decides duplicates, so the same method on the same target is
		// registered once.
		if( mEventList.IndexOf( _AddFunc ) != -1 ){
			return;
		}
		mEventList.Add( _AddFunc );
	}

	public static void removeEventListener( EventDispatcher.EventCallback _RemoveFunc )
	{
		mEventList.Remove( _RemoveFunc );
	}
}
