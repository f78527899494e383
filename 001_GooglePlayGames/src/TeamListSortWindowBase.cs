/*
 * Sort-order picker built on the multi-select window: each top-level entry opens a child window
 * with two choices whose ids, 1 and 2, are stored by _cbSelect. m_selectId stays -1 until a choice
 * is made.
 */
using System.Collections.Generic;


public class TeamListSortWindowBase : WindowSelectMultiWindowBase
{
	private int _selectId;


	// ------------------------------------------
	public TeamListSortWindowBase(pumpkin.display.DisplayObjectContainer parent)
	{
		_selectId = -1;
		// Called before construct, so an override of _createButton runs before the base window is
		// set up.
		List<WindowSelectButtonBase> aControlButton = _createButton();

		construct(
			parent, MessageManager.getInstance().getMessage(264), new System.Collections.ArrayList(),
			aControlButton
		);
	}


	// ------------------------------------------
	public int m_selectId
	{
		get
		{
			return _selectId;
		}
	}


	// ------------------------------------------
	protected virtual List<WindowSelectButtonBase> _createButton()
	{
		// Both entries come from _createSortName, so each offers the same choice ids, 1 and 2.
		return new List<WindowSelectButtonBase>
		{
			_createSortName()
			, _createSortName()
		};
	}


	// ------------------------------------------
	private WindowSelectButtonBase _createSortName()
	{
		MessageManager msgMng = MessageManager.getInstance();

		WindowSelectChildWindow child = _createOrderChild(
			msgMng.getMessage(267)
			, 1
			, msgMng.getMessage(268)
			, 2
		);
		return new WindowSelectButtonBase( msgMng.getMessage(266), child );
	}


	// ------------------------------------------
	private WindowSelectChildWindow _createOrderChild(
		string labelU, int sortIdU, string labelD, int sortIdD
	) 
	{
		WindowSelectChildWindow child = new WindowSelectChildWindow(
			new List<WindowSelectButtonBase>
			{
				new WindowSelectButtonSelect(labelU, _cbSelect, sortIdU)
				, new WindowSelectButtonSelect(labelD, _cbSelect, sortIdD)
			},
			true
		);
		return child;
	}


	// ------------------------------------------
	protected void _cbSelect(int retId)
	{
		_selectId = retId;
	}
}
