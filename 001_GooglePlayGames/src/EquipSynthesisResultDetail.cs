/*
 * Detail window shown after a synthesis result, adding a decide button and a cancel button and
 * recording which one closed it. Both buttons start disabled in _createResourceAfter and are
 * enabled only when the in animation calls cbStartIn. A press disables them again, sets
 * m_bContinue and closes the window; the owner reads m_bContinue once m_bEnd is reported.
 */
using System.Collections;
using static ZnCallback;
using pumpkin.display;
using pumpkin.events;

public class EquipSynthesisResultDetail : EquipItemDetail
{
	private ArrayList _aButton;
	private bool _bContinue;

    private static int BUTTON_DECIDE = 1;
    private static int BUTTON_CANCEL = 2;
    protected override string RESOURCE_LABEL{ get{return "equipSynthesizeItemDetailMc";} }

    /// <summary>
    /// The base receives true when selectIndex is not -1; the main process passes its stored
    /// augment index here.
    /// </summary>
    public EquipSynthesisResultDetail(DisplayObjectContainer parent, int selectIndex) : base(parent, selectIndex != -1, false, true, null)
	{
		_aButton			= new ArrayList();
		_bContinue			= false;

	}

	public bool m_bContinue
	{
		get{
			return _bContinue;
		}
	}

	protected override void _createResourceAfter()
	{
		ButtonBase btn		= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.decideBtn"), this.cbButton, null, null);
		btn.setId(BUTTON_DECIDE);
		TextControl.setIdText(btn.movie.getChildByTree("textMc.textDt"), 1, false, true);
		_aButton.Add(btn);

		btn					= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.endBtn"), this.cbButton, null, null);
		btn.setId(BUTTON_CANCEL);
		TextControl.setIdText(btn.movie.getChildByTree("textMc.textDt"), 2, false, true);
		_aButton.Add(btn);

		TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.continueTextMc.textDt"), 2010, false, true);


		setEnableButton(false);
	}

	public override void release()
	{
		base.release();
		foreach(ButtonBase btn in _aButton){
			ButtonManager.getInstance().delButton(btn, true);
		}
	}



	protected override void cbStartIn(InStayOutClip iso)
	{
		setEnableButton(true);
	}

	private void setEnableButton(bool bEnable)
	{
		if(_aButton == null || (_aButton != null && _aButton.Count == 0)){return;}

		foreach(ButtonBase btn in _aButton){
			btn.enable(bEnable);
		}
	}

	private void cbButton(ButtonBase btn, AsPoint pos)
	{
		setEnableButton(false);
		if(btn.m_id == BUTTON_DECIDE){
			// Decide means continue with the new equipment; cancel leaves _bContinue false, its
			// initial value.
			_bContinue	= true;
		}
		if(btn.m_id == BUTTON_CANCEL){
			_bContinue	= false;
		}
		close(null);
	}



}
