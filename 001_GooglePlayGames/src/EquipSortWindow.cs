/*
 * Builds a multi-select sort menu for equipment and keeps a table that maps each option's label
 * text to the sort callback it stands for. The constructor makes one button per stat (attack,
 * defence, agility, intelligence, HP, MP, critical, dodge). Each button opens a child window with
 * a descending and an ascending option, and both options are registered in _hSortFunc as they are
 * made. construct is then called with message 264 as the title, and _resultLabel is seeded with
 * message 2042. Callers read the choice back through getResultSortFUnc, which returns the callback
 * for the current _resultLabel, or through getSortParameter, which turns that callback into a stat
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipSortWindow : WindowSelectMultiWindowBase
{
	/// <summary>
	/// Maps option label text to its ZnCallback.SortCallback. The keys are the displayed strings,
	/// so two options with identical text share one entry and the later registration wins.
	/// </summary>
	protected	Hashtable		_hSortFunc;

	public	EquipSortWindow(
		pumpkin.display.DisplayObjectContainer	parent,
		ArrayList								aSort
	)
	{
		// The table must exist before the _createSort* calls below, because each of them writes
		// into it.
		_hSortFunc =	new Hashtable();
		List<WindowSelectButtonBase>	aButton =	new List<WindowSelectButtonBase>();

		// Buttons are added in the order passed to construct. Each creator also registers its two
		// option labels in _hSortFunc.
		aButton.Add(_createSortAtk());
		aButton.Add(_createSortDef());
		aButton.Add(_createSortAgl());
		aButton.Add(_createSortInt());
		aButton.Add(_createSortHp());
		aButton.Add(_createSortMp());
		aButton.Add(_createSortCrt());
		aButton.Add(_createSortDdg());

		// construct runs only after every button, and so every table entry, has been made.
		construct(parent, MessageManager.getInstance().getMessage(264), aSort, aButton);
		// _resultLabel starts as the text of message 2042, the same message _createSortNumber uses
		// as its label. getResultSortFUnc finds a callback for it only if some option was
		// registered under that same text.
		_resultLabel =	MessageManager.getInstance().getMessage(2042);
	}

	/// <summary>
	/// Drops the label table before base cleanup. getResultSortFUnc and getSortParameter call
	/// _hSortFunc.ContainsKey with no null check, so neither may be called after this.
	/// </summary>
	public override void release()
	{
		_hSortFunc =	null;
		base.release();
	}

	/// <summary>
	/// Looks up the callback registered under the current _resultLabel. Returns null when no option
	/// with that text was registered.
	/// </summary>
	public ZnCallback.SortCallback	getResultSortFUnc()
	{
		if (_hSortFunc.ContainsKey(_resultLabel))
		{
			ZnCallback.SortCallback	cb =	_hSortFunc[_resultLabel] as ZnCallback.SortCallback;
			return	cb;
		}

		return	null;
	}
	
	/// <summary>
	/// Turns the selected callback into a stat index that ignores direction: HP 0, MP 1, attack 2,
	/// defence 3, agility 4, intelligence 5, critical 6, dodge 7. It returns -1 when the label has
	/// no entry or the callback is not a stat sort, such as date, rank, skill, augment or number.
	/// These indices are a separate numbering from EquipSorter's SORT_ID constants.
	/// </summary>
	public int		getSortParameter()
	{
		int		param =	-1;

		if (_hSortFunc.ContainsKey(_resultLabel))
		{
			ZnCallback.SortCallback	cb =	_hSortFunc[_resultLabel] as ZnCallback.SortCallback;

			// A freshly built delegate compares equal to the stored one because C# delegate
			// equality checks target and method, not the instance; for static methods, two
			// delegates to the same method are equal. Each branch tests both directions, so
			// cbSortAttackAsc and cbSortAttackDsc both give 2. The branches are not else-if, but a
			// callback can match at most one of them.
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortAttackAsc)		||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortAttackDsc))
			{
				param =	2;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortDefenceAsc)		||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortDefenceDsc))
			{
				param =	3;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortSpeedAsc)		||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortSpeedDsc))
			{
				param =	4;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortIntAsc)			||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortIntDsc))
			{
				param =	5;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortHpAsc)			||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortHpDsc))
			{
				param =	0;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortMpAsc)			||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortMpDsc))
			{
				param =	1;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortCriticalAsc)	||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortCriticalDsc))
			{
				param =	6;
			}
			if (cb == new ZnCallback.SortCallback(EquipSorter.cbSortDdgAsc)			||
				cb == new ZnCallback.SortCallback(EquipSorter.cbSortDdgDsc))
			{
				param =	7;
			}
		}

		return	param;
	}

	/// <summary>
	/// Registers the number sort as a single button with no child window, so choosing it selects
	/// cbSortNumber directly under message 2042's text.
	/// </summary>
	private WindowSelectButtonSort	_createSortNumber()
	{
		MessageManager			msgMan =	MessageManager.getInstance();
		string					label =		msgMan.getMessage(2042);
		ZnCallback.SortCallback	fnc =		new ZnCallback.SortCallback(EquipSorter.cbSortNumber);
		_hSortFunc[label] =	fnc;
		return	new WindowSelectButtonSort(label, fnc, null);
	}

	/// <summary>
	/// Date option whose child lists newest first (cbSortNew, message 275) above oldest first
	/// (cbSortOld, message 276). The parent button carries no callback of its own.
	/// </summary>
	private WindowSelectButtonSort	_createSortDate()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		WindowSelectChildWindow		child =		_createOrderChild(
			msgMan.getMessage(275),
			new ZnCallback.SortCallback(EquipSorter.cbSortNew),
			msgMan.getMessage(276),
			new ZnCallback.SortCallback(EquipSorter.cbSortOld)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(274), null, child);
	}

	/// <summary>
	/// Rank option: the descending order is listed first, then the ascending one.
	/// </summary>
	private WindowSelectButtonSort	_createSortRank()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		WindowSelectChildWindow		child =		_createOrderChild(
			msgMan.getMessage(2047),
			new ZnCallback.SortCallback(EquipSorter.cbSortRankDsc),
			msgMan.getMessage(2048),
			new ZnCallback.SortCallback(EquipSorter.cbSortRankAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(2046), null, child);
	}

	/// <summary>
	/// Skill option: the with-skill order (cbSortSkill) is listed above the without-skill order
	/// (cbSortNoSkill).
	/// </summary>
	private WindowSelectButtonSort	_createSortSkill()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		WindowSelectChildWindow		child =		_createOrderChild(
			msgMan.getMessage(2044),
			new ZnCallback.SortCallback(EquipSorter.cbSortSkill),
			msgMan.getMessage(2045),
			new ZnCallback.SortCallback(EquipSorter.cbSortNoSkill)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(2043), null, child);
	}

	/// <summary>
	/// Augment option: cbSortAugment (larger m_plus first) is listed above cbSortNoAugment.
	/// </summary>
	private WindowSelectButtonSort	_createSortAugment()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		WindowSelectChildWindow		child =		_createOrderChild(
			msgMan.getMessage(2050),
			new ZnCallback.SortCallback(EquipSorter.cbSortAugment),
			msgMan.getMessage(2051),
			new ZnCallback.SortCallback(EquipSorter.cbSortNoAugment)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(2049), null, child);
	}

	/// <summary>
	/// Templates 2052 and 2053 have '/param/' replaced by the attack stat name (message 37), giving
	/// the descending and ascending labels; descending is listed first. The stat creators below
	/// repeat this pattern with their own stat name and callbacks.
	/// </summary>
	private WindowSelectButtonSort	_createSortAtk()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(37));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(37));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortAttackDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortAttackAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(37), null, child);
	}

	/// <summary>
	/// Defence: the stat name comes from message 38, with the defence callbacks.
	/// </summary>
	private WindowSelectButtonSort	_createSortDef()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(38));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(38));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortDefenceDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortDefenceAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(38), null, child);
	}

	/// <summary>
	/// Agility: the stat name comes from message 39, with the speed callbacks.
	/// </summary>
	private WindowSelectButtonSort	_createSortAgl()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(39));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(39));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortSpeedDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortSpeedAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(39), null, child);
	}

	/// <summary>
	/// Intelligence: the stat name comes from message 40.
	/// </summary>
	private WindowSelectButtonSort	_createSortInt()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(40));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(40));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortIntDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortIntAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(40), null, child);
	}

	/// <summary>
	/// HP: the stat name comes from message 33.
	/// </summary>
	private WindowSelectButtonSort	_createSortHp()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(33));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(33));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortHpDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortHpAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(33), null, child);
	}

	/// <summary>
	/// MP: the stat name comes from message 34.
	/// </summary>
	private WindowSelectButtonSort	_createSortMp()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(34));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(34));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortMpDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortMpAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(34), null, child);
	}

	/// <summary>
	/// Critical: the stat name comes from message 42.
	/// </summary>
	private WindowSelectButtonSort	_createSortCrt()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(42));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(42));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortCriticalDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortCriticalAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(42), null, child);
	}

	/// <summary>
	/// Dodge: the stat name comes from message 41.
	/// </summary>
	private WindowSelectButtonSort	_createSortDdg()
	{
		MessageManager				msgMan =	MessageManager.getInstance();
		string						msgD =		msgMan.getMessage(2052);
		string						msgA =		msgMan.getMessage(2053);
		msgD =		msgD.Replace("/param/", MessageManager.getInstance().getMessage(41));
		msgA =		msgA.Replace("/param/", MessageManager.getInstance().getMessage(41));
		WindowSelectChildWindow		child =		_createOrderChild(
			msgD,
			new ZnCallback.SortCallback(EquipSorter.cbSortDdgDsc),
			msgA,
			new ZnCallback.SortCallback(EquipSorter.cbSortDdgAsc)
		);
		return	new WindowSelectButtonSort(msgMan.getMessage(41), null, child);
	}

	/// <summary>
	/// Registers both label-to-callback pairs, then wraps them as two sort buttons in a child
	/// window, with labelU on top. This registration is what lets getResultSortFUnc map a chosen
	/// label back to its callback. An option built without this method or _createSortNumber has no
	/// entry.
	/// </summary>
	private WindowSelectChildWindow	_createOrderChild(
		string						labelU,
		ZnCallback.SortCallback		cbU,
		string						labelD,
		ZnCallback.SortCallback		cbD
	)
	{
		// Hashtable indexer assignment overwrites an existing key rather than throwing, so a
		// repeated label keeps only the last callback.
		_hSortFunc[labelU] =	cbU;
		_hSortFunc[labelD] =	cbD;

		WindowSelectChildWindow		child =	new WindowSelectChildWindow(
			new List<WindowSelectButtonBase>() {
				new WindowSelectButtonSort(labelU, cbU, null),
				new WindowSelectButtonSort(labelD, cbD, null)
			},
			true
		);
		return	child;
	}
}
