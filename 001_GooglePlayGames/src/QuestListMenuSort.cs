/*
 * Builds a single-choice sort menu with two buttons, each bound to a comparison of two Equest
 * items, and passes the title, the list to sort and the buttons to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;


/**
 * ソートメニュー.
 */
public class QuestListMenuSort : WindowSelectSingleWindowBase
{
	public QuestListMenuSort(DisplayObjectContainer parent, ArrayList aSort)
	{
		MessageManager					mm = MessageManager.getInstance();
		
		// 選択肢の作成
		List<WindowSelectButtonBase>	aButton = new List<WindowSelectButtonBase>();
		aButton.Add(new WindowSelectButtonSort(mm.getMessage(896), _cbSortNum));
		aButton.Add(new WindowSelectButtonSort(mm.getMessage(897), _cbSortOrder));
		
		base.construct(parent, mm.getMessage(885), aSort, aButton);
	}
	
	/// <summary>
	/// Both comparers return true when a's quest number or start date is greater than b's.
	/// </summary>
	private bool _cbSortNum(object a, object b)
	{
		Equest	equestA	= a as Equest;
		Equest	equestB = b as Equest;

		return (equestA.m_data.m_questNo > equestB.m_data.m_questNo);
	}

	private bool _cbSortOrder(object a, object b)
	{
		Equest	equestA	= a as Equest;
		Equest	equestB = b as Equest;

		return (equestA.m_startDate > equestB.m_startDate);
	}
}
