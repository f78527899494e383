/*
 * Keyboard event carrying a Unity KeyCode plus shift and control state, under its own KEY_DOWN and
 * KEY_UP type names.
 */
using UnityEngine;
using pumpkin.events;

public class KeyboardEventArk : CEvent
{
	public const string KEY_DOWN = "ARKkeyDown";
	public const string KEY_UP = "ARKkeyUp";

	private KeyCode mKeyCode;
	private bool mShift;
	private bool mControl;

	//============================================================================
	// コンストラクタ
	//============================================================================
	public KeyboardEventArk( string _Type, KeyCode _KeyCode )
	: base( _Type )
	{
		mKeyCode = _KeyCode;
		// Modifier state is sampled at construction from either the left or right key, so it
		// reflects when the event was created, not when it is handled.
		mShift = Input.GetKey( KeyCode.RightShift ) || Input.GetKey( KeyCode.LeftShift );
		mControl = Input.GetKey( KeyCode.RightControl ) || Input.GetKey( KeyCode.LeftControl );
	}

	//============================================================================
	// プロパティ
	//============================================================================
	public KeyCode keyCode
	{
		get { return mKeyCode; }
	}
	public bool shiftKey
	{
		get { return mShift; }
	}
	public bool ctrlKey
	{
		get { return mControl; }
	}
}
