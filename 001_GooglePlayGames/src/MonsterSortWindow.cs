/*
 * Builds the monster sort dialog as a tree of selection windows. There are five top entries, each
 * opening a child window with two choices. The status entry instead opens a list of seven stats,
 * each with its own pair. Every leaf choice carries a sort id and is built with _cbSelect, which
 * records that id in _selectId. After the dialog, callers read m_selectId, where -1 means no
 * choice has been recorded. All buttons are assembled in the constructor before construct is
 * called with title message 264 and an empty ArrayList.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

public class MonsterSortWindow : WindowSelectMultiWindowBase
{
	#region parameter

	/// <summary>
	/// Starts at -1 and holds the id of the most recent pick.
	/// </summary>
	private int _selectId; // 選択された番号

	#endregion

	#region property

	/*===========================================================================*/
	public int m_selectId
	{
		get{ return _selectId; }
	}
	
	#endregion
	
	#region public method

	/*===========================================================================*/
	public MonsterSortWindow(DisplayObjectContainer parent)
	{
		_selectId = -1;

		// The list order is the order of the top entries: name, rank, level, get, then status.
		List<WindowSelectButtonBase> aButton = new List<WindowSelectButtonBase>();
		aButton.Add(_createSortName());
		aButton.Add(_createSortRank());
		aButton.Add(_createSortLevel());
		aButton.Add(_createSortGet());
		aButton.Add(_createSortStatus());
		
		// ウィンドウ構築
		construct(parent, MessageManager.getInstance().getMessage(264), new ArrayList(), aButton);
	}
	
	/*===========================================================================*/
	public override void release()
	{
		base.release ();
	}

	#endregion

	#region private method
	
	/*===========================================================================*/
	private WindowSelectButtonBase _createSortName()
	{
		MessageManager message = MessageManager.getInstance();
		
		WindowSelectChildWindow child;
		child = _createOrderChild(message.getMessage(267), 1,    message.getMessage(268), 2);
		
		return new WindowSelectButtonBase(message.getMessage(266), child);
	}

	/*===========================================================================*/
	private WindowSelectButtonBase _createSortRank()
	{
		MessageManager message = MessageManager.getInstance();
		
		WindowSelectChildWindow child;
		// Each call lists the first-shown choice and its id, then the second. Rank and level put
		// the higher id first (8 before 7, 12 before 11), while name and get put the lower one
		// first.
		child = _createOrderChild(message.getMessage(279), 8,    message.getMessage(278), 7);

		return new WindowSelectButtonBase(message.getMessage(277), child);
	}

	/*===========================================================================*/
	private WindowSelectButtonBase _createSortLevel()
	{
		MessageManager message = MessageManager.getInstance();
		
		WindowSelectChildWindow child;
		child = _createOrderChild(message.getMessage(292), 12, message.getMessage(291), 11);

		return new WindowSelectButtonBase(message.getMessage(290), child);
	}
	
	/*===========================================================================*/
	private WindowSelectButtonBase _createSortGet()
	{
		MessageManager message = MessageManager.getInstance();
		
		WindowSelectChildWindow child;
		child = _createOrderChild(message.getMessage(275), 5,    message.getMessage(276), 6);

		return new WindowSelectButtonBase(message.getMessage(273), child);
	}

	/*===========================================================================*/
	private WindowSelectButtonBase _createSortStatus()
	{
        MessageManager message = MessageManager.getInstance();

        WindowSelectChildWindow child;
        // Built directly with false, where _createOrderChild passes true. Its entries open further
        // pair windows rather than selecting; the last one uses ids 10 and 9, outside the 13 to 24
        // run of the others.
        child = new WindowSelectChildWindow(
            new List<WindowSelectButtonBase>()
            {
			    new WindowSelectButtonBase(message.getMessage(293),
										   _createOrderChild(message.getMessage(295), 14,   message.getMessage(294), 13)),
			    new WindowSelectButtonBase(message.getMessage(296),
										   _createOrderChild(message.getMessage(298), 16,   message.getMessage(297), 15)),
			    new WindowSelectButtonBase(message.getMessage(299), 
										   _createOrderChild(message.getMessage(301), 18,  message.getMessage(300), 17)),
			    new WindowSelectButtonBase(message.getMessage(302), 
										   _createOrderChild(message.getMessage(304), 20, message.getMessage(303), 19)),
			    new WindowSelectButtonBase(message.getMessage(305), 
										   _createOrderChild(message.getMessage(307), 22,   message.getMessage(306), 21)),
			    new WindowSelectButtonBase(message.getMessage(308), 
										   _createOrderChild(message.getMessage(310), 24, message.getMessage(309), 23)),
			    new WindowSelectButtonBase(message.getMessage(280),
			                               _createOrderChild(message.getMessage(282), 10,    message.getMessage(281), 9))
            },
            false);

		// This is the only entry whose label is a literal string rather than a message id.
		return new WindowSelectButtonBase("ステータス", child);
	}

	/*===========================================================================*/
	private WindowSelectChildWindow _createOrderChild(string labelU, int sortIdU, string labelD, int sortIdD)
	{
		WindowSelectChildWindow child;
		
		// Two WindowSelectButtonSelect choices, labelU then labelD, each built with _cbSelect and
		// its own sort id.
		child = new WindowSelectChildWindow(
			new List<WindowSelectButtonBase>()
			{ 
			    new WindowSelectButtonSelect(labelU, _cbSelect, sortIdU), 
			    new WindowSelectButtonSelect(labelD, _cbSelect, sortIdD)
			},
			true);

		return child;
	}

	/*===========================================================================*/
	protected void _cbSelect(int retId)
	{
		// A later pick overwrites an earlier one, and _selectId is never reset to -1 after
		// construction.
		_selectId = retId;
	}
	#endregion
}
