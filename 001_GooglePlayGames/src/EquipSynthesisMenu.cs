/*
 * Builds a three-button menu from the "menuMc" symbol in EquipSynthesizeMain's resource file and
 * reports which button was pressed. cbMenuButton latches a press into _selectMenu and disables
 * every button. A caller therefore polls m_selectMenu, then calls open (which resets it to -1) and
 * setEnable(true) before another press counts. Showing and hiding are handled by an InStayOutClip,
 * whose state m_bStop, m_bEnd and m_bStay expose.
 */
using pumpkin.display;
using System.Collections;
using static ZnCallback;


public class EquipSynthesisMenu
{
    public const int BUTTON_SYNTHESIS	= 1;
    public const int BUTTON_DELETE		= 2;
    public const int BUTTON_EXPLANATION	= 3;

	private MovieClip _baseMc;
	private InStayOutClip _isoMc;

	private ArrayList _aButton;
	/// <summary>
	/// -1 means no button has been pressed since construction or the last open; otherwise it holds
	/// one of the BUTTON_ ids.
	/// </summary>
	private int _selectMenu;



	public EquipSynthesisMenu(DisplayObjectContainer parent)
	{
		_baseMc		= ResourceManager.getInstance().createResource("menuMc", EquipSynthesizeMain.fileName);
		parent.addChild(_baseMc);

		_isoMc		= new InStayOutClip(_baseMc, false);

		_selectMenu	= -1;

		// setMenu must run before setEnable, because setEnable iterates _aButton, which setMenu
		// creates.
		setMenu();
		setEnable(false);
	}

	public void release()
	{
		foreach(ButtonBase btn in _aButton){
			ButtonManager.getInstance().delButton(btn, true);
		}
		_aButton				= null;

		if(_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc	= null;

		if(_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc	= null;
	}

	public void setEnable(bool bEnable)
	{
		foreach(ButtonBase btn in _aButton){
			btn.enable(bEnable);
		}
	}

	public void open()
	{
		_selectMenu	= -1;
		_isoMc.startIn(null, false);
	}

	public void close()
	{
		_isoMc.startOut(null, false);
		setEnable(false);
	}

	public bool m_bStop
	{
		get{
			// True while the clip is not on; phaseMenuOpen in the main process uses this to avoid
			// reopening a menu that is already shown.
			return !_isoMc.m_bOn;
		}
	}

	public bool m_bEnd
	{
		get{
			return _isoMc.m_bEnd;
		}
	}

	public bool m_bStay
	{
		get{
			return _isoMc.m_bStay;
		}
	}

	public int m_selectMenu
	{
		get{
			return _selectMenu;
		}
	}




	private void setMenu()
	{
		_aButton		= new ArrayList();
		MovieClip menuMc	= _baseMc.getChildByTree("menuWindowMc") as MovieClip;

		ButtonBase button	= ButtonManager.getInstance().createButton(menuMc.getChildByTree("SynthesizeBtn"), this.cbMenuButton, null, null);
		button.setId(BUTTON_SYNTHESIS);
		_aButton.Add(button);

		TextControl.setIdText(menuMc.getChildByTree("SynthesizeBtn.textMc.textDt"), 1985, false, true);

		button	= ButtonManager.getInstance().createButton(menuMc.getChildByTree("deleteBtn"), this.cbMenuButton, null, null);
		button.setId(BUTTON_DELETE);
		_aButton.Add(button);

		TextControl.setIdText(menuMc.getChildByTree("deleteBtn.textMc.textDt"), 1986, false, true);

		button	= ButtonManager.getInstance().createButton(menuMc.getChildByTree("explanationBtn"), this.cbMenuButton, null, null);
		button.setId(BUTTON_EXPLANATION);
		_aButton.Add(button);

		TextControl.setIdText(menuMc.getChildByTree("explanationBtn.textMc.textDt"), 1987, false, true);
	}

	private void cbMenuButton(ButtonBase btn, AsPoint pos)
	{
		// Disabling right after latching the id keeps a second tap from overwriting the choice
		// before the main process reads it.
		_selectMenu	= btn.m_id;

		setEnable(false);
	}

}
