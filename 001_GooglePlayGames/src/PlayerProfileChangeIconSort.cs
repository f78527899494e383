/*
 * Sort-mode menu for the icon popup: it offers three order options under a title message and
 * records which one was chosen. m_selectId stays SORT_INVALID until a button fires, and
 * PlayerProfileChangeIcon reads it after the window closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class PlayerProfileChangeIconSort : WindowSelectSingleWindowBase
{
    int _selectId;

	public PlayerProfileChangeIconSort(DisplayObjectContainer parent)
	{
        _selectId = PlayerProfileChangeIcon.SORT_INVALID;

        MessageManager message = MessageManager.getInstance();

        List<WindowSelectButtonBase> aMenuButton = new List<WindowSelectButtonBase>()
        {
            new WindowSelectButtonSelect(message.getMessage(943), _cbSortId, PlayerProfileChangeIcon.SORT_NEW),
            new WindowSelectButtonSelect(message.getMessage(944), _cbSortId, PlayerProfileChangeIcon.SORT_OLD),
            new WindowSelectButtonSelect(message.getMessage(945), _cbSortId, PlayerProfileChangeIcon.SORT_ABC),
        };

        construct(parent, message.getMessage(940), new ArrayList(), aMenuButton);
	}

	public int m_selectId { get { return _selectId; } }

	/// <summary>
	/// Each button passes its own SORT constant, so the last one pressed wins.
	/// </summary>
	void _cbSortId(int selectId){
        _selectId = selectId;
	}
}
