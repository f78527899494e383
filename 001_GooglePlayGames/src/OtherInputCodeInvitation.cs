/*
 * Collects an invitation code through the system keyboard without a display panel. control()
 * tracks the keyboard text and sets the end and cancel flags, and m_inputText strips CR/LF and
 * cuts the code to INPUT_NUM characters. Unlike OtherInputCode, the keyboard is reactivated with
 * the raw text, and no full-width conversion is done.
 */
using pumpkin.display;
using pumpkin.geom;
using System;

public class OtherInputCodeInvitation
{
	private	 bool				_bEnd;
	private  bool				_bCancel;
	private  string				_inputText; 
	private MovieClip			_textMc;

	public OtherInputCodeInvitation(string inputText)
	{
		SystemKeyboard.getInstance().Open(inputText);
		_inputText = inputText;
	}

	/// <summary>
	/// The limit is static, so one value applies to every instance; with 8, "ABCDEFGHIJ" is read
	/// back as "ABCDEFGH".
	/// </summary>
	public static int INPUT_NUM = 8;

	public void release()
	{
		SystemKeyboard.getInstance().Close();
	}
	public void control()
	{
		if(_bEnd)
			return;
				
		if(SystemKeyboard.getInstance().isCancel()) {
			_bCancel = true;
			_bEnd = true;
			return;
		}
		
		string text = SystemKeyboard.getInstance().getText();
		if(_inputText != text) {
			_inputText = text; 
		}
		
		// A done state ends input; otherwise an inactive keyboard is reactivated with the raw
		// tracked text.
		if(SystemKeyboard.getInstance().isDone()) {
			_bEnd = true;
		} else {
			if(!SystemKeyboard.getInstance().isActive()) {
				SystemKeyboard.getInstance().Active(_inputText);
			}
		}
	}
	private string REPLACE_ENTER_R 	= "\r";
	private string REPLACE_ENTER_N 	= "\n";
	private string _checkCodeLength(string inputName) {
		if(inputName.IndexOf(REPLACE_ENTER_R) >= 0) {
			inputName = inputName.Replace(REPLACE_ENTER_R,string.Empty);
		}
		if(inputName.IndexOf(REPLACE_ENTER_N) >= 0) {
			inputName = inputName.Replace(REPLACE_ENTER_N,string.Empty);
		}
		if(inputName.Length > INPUT_NUM)
			inputName = inputName.Substring(0, INPUT_NUM);
			
		return inputName;
	}
		
	public bool		m_bEnd
	{
		get { return _bEnd; }
	}

	public bool		m_bCancel
	{
		get { return _bCancel; }
	}

	public string m_inputText
	{
		get { return _checkCodeLength(_inputText); }
	}
}
