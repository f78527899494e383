/*
 * Shows a code-entry panel and feeds it from the system keyboard. The constructor picks the title
 * text by codeType, shows the start text and opens the keyboard. control() is polled each frame: a
 * cancel sets both flags, otherwise the keyboard text is mirrored into the panel, input ends on
 * done, and the keyboard is reactivated with cleaned text if it went inactive.
 */
using pumpkin.display;
using pumpkin.geom;
using System;

public class OtherInputCode
{
	private	 bool				_bEnd;
	private  bool				_bCancel;
	private  string				_inputText; 
	private MovieClip			_textMc;
	
	public OtherInputCode(DisplayObjectContainer parent, string startText, int codeType)
	{
		_textMc = ResourceManager.getInstance().createResource("presentInputMc", OtherScrollMenu.FILE_PATH);
		parent.addChild(_textMc);
		
		// Title text id 517 is the default; 518 is used when codeType equals _PRESENT_CODE.
		int id = 517;
		if(codeType == OtherGiftCodeMain._PRESENT_CODE)
			id = 518;
			
		TextControl.setIdText(_textMc.getChildByName("presentTitleDt"), id,false);
		
		_inputText = startText;
		setInputText();
		SystemKeyboard.getInstance().Open(startText);
	}
	public void release()
	{
		SystemKeyboard.getInstance().Close();
		if(_textMc != null && _textMc.parent != null)
			_textMc.parent.removeChild(_textMc);
		_textMc = null;
	}
	public void control()
	{
		// Once ended, polling stops and both flags keep their final values.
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
			setInputText();
		}
		
		if(SystemKeyboard.getInstance().isDone()) {
			_bEnd = true;
			return;
		} else {
			// Reactivating the keyboard with the cleaned text also removes line breaks and excess
			// characters from the keyboard's own text.
			if(!SystemKeyboard.getInstance().isActive()) {
				SystemKeyboard.getInstance().Active(_checkCodeLength(_inputText));
			}
		}
	}
	private string REPLACE_ENTER_R 	= "\r";
	private string REPLACE_ENTER_N 	= "\n";
	/// <summary>
	/// Strips CR and LF, converts the text with str2zenkaku, then truncates it to INPUT_MAX (12),
	/// so the length limit applies to the converted string. For example, "ab\r\ncd" becomes the
	/// conversion of "abcd" and is kept whole.
	/// </summary>
	private string _checkCodeLength(string inputName) {
		if(inputName.IndexOf(REPLACE_ENTER_R) >= 0) {
			inputName = inputName.Replace(REPLACE_ENTER_R,string.Empty);
		}
		if(inputName.IndexOf(REPLACE_ENTER_N) >= 0) {
			inputName = inputName.Replace(REPLACE_ENTER_N,string.Empty);
		}
		inputName = ZnUtils.str2zenkaku(inputName);
		if(inputName.Length > INPUT_MAX)
			inputName = inputName.Substring(0, INPUT_MAX);
			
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
	private void setInputText()
	{
		TextControl.setText(_textMc.getChildByName("TextInput"),_checkCodeLength(_inputText));
	}
	private int INPUT_MAX = 12;
}
