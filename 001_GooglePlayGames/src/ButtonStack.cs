/*
 * Groups a set of buttons with the callbacks and flags that belong to them, all exposed through
 * read-only properties; after construction only the tag flag can change, through SetTag and
 * ResetTag.
 */
using UnityEngine;
using System.Collections;

public class ButtonStack {
	private ArrayList _aButton;
	private ArrayList _aNoClickCallback;
	private InputManager.InputCallbackFunc _clickFunc;
	private InputManager.InputCallbackFunc _onFunc;
	private InputManager.InputCallbackFunc _offFunc;
	private bool _bGlobalCallback;
	private bool _bTag;
	
	public ButtonStack(ArrayList aButton, ArrayList aCallback, InputManager.InputCallbackFunc clickFunc, InputManager.InputCallbackFunc onFunc,
	InputManager.InputCallbackFunc offFunc, bool bGlobalCallback){
		// Both lists are kept by reference, so later changes the caller makes to them show through
		// m_aButton and m_aNoClickCallback.
		_aButton = aButton;
		_aNoClickCallback = aCallback;
		_clickFunc = clickFunc;
		_onFunc = onFunc;
		_offFunc = offFunc;
		_bGlobalCallback = bGlobalCallback;
		_bTag = false;
	}
	
	public ArrayList m_aButton{
		get{ return _aButton;}
	}
	
	public ArrayList m_aNoClickCallback{
		get{ return _aNoClickCallback;}
	}
	
	public InputManager.InputCallbackFunc m_clickFunc{
		get{ return _clickFunc;}
	}
	
	public InputManager.InputCallbackFunc m_onFunc{
		get{ return _onFunc;}
	}
	
	public InputManager.InputCallbackFunc m_offFunc{
		get{ return _offFunc;}
	}
	
	public bool m_bGlobalCallback{
		get{ return _bGlobalCallback;}
	}
	
	/// <summary>
	/// The tag starts false and has no effect inside this class.
	/// </summary>
	public void SetTag(){_bTag = true;}
	public void ResetTag(){_bTag = false;}
	public bool IsTag(){ return _bTag;}
}
