/*
 * Runs the popup where the player picks a character icon for their profile, combining a scrolling
 * icon grid with a sort menu. The owner calls control() each frame: it waits for resources, plays
 * the in-animation, registers the close and sort buttons, then stays in the main phase while the
 * scroll list handles picks. The sort button opens the menu and polls it until it closes,
 * re-sorting the list when an option was chosen. Closing copies the scroll list's selection into
 * m_selectIconId, plays the out-animation and sets m_isEnd; the owner then reads the id and calls
 * Release().
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

public class PlayerProfileChangeIcon
{
	const int _PHASE_OPEN = 1;
	const int _PHASE_MAIN = 2;
	const int _PHASE_LOAD_RESOURCE = 3;
	const int _PHASE_CLOSE = 99;
	const int _PHASE_CATEGORY = 10;
	const int _PHASE_PAGE_LEFT_IN = 12;
	const int _PHASE_PAGE_RIGHT_OUT = 13;
	const int _PHASE_PAGE_RIGHT_IN = 14;
	const int _PHASE_PAGE_FADE_OUT = 15;
	const int _PHASE_PAGE_FADE_IN = 16;
	const int _PHASE_END = 100;

	/// <summary>
	/// Sort modes shared with the sort menu, whose buttons report one of these values; SORT_INVALID
	/// means no choice was made.
	/// </summary>
	public const int SORT_INVALID = -1;
    public const int SORT_NEW = 0;
    public const int SORT_OLD = 1;
	public const int SORT_ABC = 2;
	
	int _selectIconId;
	int _phase;
	int _beforeOpenTime;
	MovieClip _mc;
	int _pageNo;
    List<PlayerProfileCharacterIconData> _aCharaIcon;

	InStayOutClip _InStayOut;

	int _nowIcon;
	
	/// <summary>
	/// Starts at 0, which equals SORT_NEW, matching the sort the constructor applies.
	/// </summary>
	int _sortId;
	
	ButtonBase _closeButton;
	ButtonBase _categoryButton;

    PlayerProfileChangeIconSort _sortWindow;

    PlayerProfileChangeIconScroll _scrollList;
	
	int _resourcePhase;
	DisplayObjectContainer _parent;

    List<PlayerProfileCharacterIconData> _aSortIcon;

    static readonly int _PAGE_ITEM_MAX = 6;

	public PlayerProfileChangeIcon(DisplayObjectContainer parent, int nowIcon, List<PlayerProfileCharacterIconData> CharIconList, int beforeOpenTime)
	{
		_parent = parent;
		_beforeOpenTime = beforeOpenTime;
		_selectIconId = CharacterIconTable.INVALID_ID;
        _mc = ResourceManager.getInstance().createResource("CharaIconSelect", "Profile/UI_Profile.swf");
        _parent.addChild(_mc);

		_aCharaIcon = CharIconList;
		
		_InStayOut = new InStayOutClip(_mc, false);
		
		_pageNo = 0;
		
		_nowIcon = nowIcon;
		
       _closeButton = new ButtonBase(_mc.getChildByTree("charaIconSelectMc.closeBtn") as MovieClip, _cbButtonClose);
        _categoryButton = new ButtonBase(_mc.getChildByTree("charaIconSelectMc.changeBtn") as MovieClip, _cbButtonCategory);

		TextControl.setIdText(_mc.getChildByTree("charaIconSelectMc.closeBtn.textMc.textDt"), 9);

        TextControl.setIdText(_mc.getChildByTree("charaIconSelectMc.popupTitleMc.textDt"), 921);
        TextControl.setIdText(_mc.getChildByTree("charaIconSelectMc.currentCharaIconMc.currentCharaIconTextMc.textDt"), 939);
        TextControl.setIdText(_mc.getChildByTree("charaIconSelectMc.changeBtn.titleMc.textDt"), 942);


        // The list has to be sorted before the scroll list is built, because setTitleList takes
        // _aSortIcon and _setSort also writes the sort button label.
        _setSort(SORT_NEW);
        PlayerProfileCharacterIconData nowProfCharaIconData = null;
        // If several entries share the current id, the last match is used; the assert expects at
        // least one.
        foreach (PlayerProfileCharacterIconData icon in _aCharaIcon)
        {
            if (icon.m_iconId == nowIcon)
            {
                nowProfCharaIconData = icon;
            }
        }

        DebugUtil.assert(nowProfCharaIconData != null, "PlayerProfileChangeIcon.js:157");

        _scrollList = new PlayerProfileChangeIconScroll(_mc, nowProfCharaIconData);

        _scrollList.setTitleList(_aSortIcon, AScomp.toUint(_beforeOpenTime));
				
		// Buttons stay off until _changeOpen; the open phase is stored in _resourcePhase and
		// entered only after loading finishes.
		_setButtonEnable(false);
		
		_resourcePhase = _PHASE_OPEN;
		_setphase(_PHASE_LOAD_RESOURCE);
	}
	
	public bool m_isEnd {
		get {
			return (_phase == _PHASE_END);
		}
	}
	
	public int m_selectIconId {
		get {
			return _selectIconId;
		}
	}
	
	/// <summary>
	/// Closes any open sort menu, detaches the clip, stops the animation helper, unregisters both
	/// buttons and releases the scroll list; each step checks for null, so a repeated call skips
	/// the parts already released.
	/// </summary>
	public void Release()
	{
		_parent = null;
		
 		_releaseCategoryMenu();
		
		if (_mc!=null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
		
		if (_InStayOut != null) _InStayOut.release();
		_InStayOut = null;
		
		if (_closeButton != null) ButtonManager.getInstance().delButton(_closeButton);
		_closeButton = null;
		if (_categoryButton != null) ButtonManager.getInstance().delButton(_categoryButton);
		_categoryButton = null;

		if (_scrollList != null) {
			_scrollList.release();
			_scrollList = null;
		}
	}
	
	public void control()
	{
		switch (_phase) {
			case _PHASE_OPEN:
				_controlOpen();
				break;
			case _PHASE_LOAD_RESOURCE:
				_controlLoadResource();
				break;
			case _PHASE_CATEGORY:
 				_controlCategory();
                break;
        }

		// The scroll list is ticked in every phase so its pending preview load keeps progressing.
		if (_scrollList != null) {
			_scrollList.control();
		}
    }
    private string _charaIconPath { get { return CharacterIconTable.m_characterBigIconPath; } }

    void _releaseCategoryMenu()
	{
		if (_sortWindow != null) {
			_sortWindow.release();
			_sortWindow = null;
		}
	}
	
    void _setButtonEnable(bool bEnable)
    {
        _closeButton.enable(bEnable);
        _categoryButton.enable(bEnable);
        if (_scrollList != null)
        {
            _scrollList.enableButton(bEnable);
        }
    }
	
	void _pageIconRelease()
	{
	}
	
	void _loadPageResource()
	{
	}
	
	/// <summary>
	/// Runs each frame in the category phase; the menu's selection and selected flag are read only
	/// once it reports closed, and both are read before it is released.
	/// </summary>
	void _controlCategory()
	{
		//ソートメニュー内から出る
		if (_sortWindow != null && 
			_sortWindow.m_bClose) {

			int nSortIndex = _sortWindow.m_selectId;
			bool bSelected = _sortWindow.m_bSelected;

			_sortWindow.release();
			_sortWindow = null;
			
			// Turns back on the scroll list and buttons that _changeCategory switched off.
			_enable(true);

			if(bSelected){
				_sortIcon(nSortIndex);
				_setphase(_PHASE_PAGE_FADE_OUT);
            }else
            {
                _setphase(_PHASE_MAIN);
            }
		}
	}

	void _changeLoadResource()
	{
		_loadPageResource();
	}
	
	void _controlLoadResource()
	{
		if(ResourceManager.getInstance().isLoaded("")) _setphase(_resourcePhase);
	}
	
    void _setphase(int phase)
	{
		// Transition work runs only on a real change; phases with no case here just record the new
		// value.
		if (_phase!=phase) {
			_phase = phase;
			switch (_phase) {
			case _PHASE_OPEN:
				_changeOpen();
				break;
			case _PHASE_MAIN:
				_changeMain();
				break;
			case _PHASE_CLOSE:
				_changeClose();
				break;
			case _PHASE_LOAD_RESOURCE:
				_changeLoadResource();
				break;
			case _PHASE_CATEGORY:
				_changeCategory();
				break;
			default:
				break;
			}			
		}
	}
	
	void _changeOpen()
	{
		_InStayOut.startIn(null, false);
		_setButtonEnable(true);
	}

	void _controlOpen()
	{
		// Buttons are registered with ButtonManager only once the in-animation reaches its stay
		// state.
		if (_InStayOut.m_bStay) {
			if (_closeButton != null) ButtonManager.getInstance().addButton(_closeButton, 0, false);
			if (_categoryButton != null) ButtonManager.getInstance().addButton(_categoryButton, 0, false);

			_setphase(_PHASE_MAIN);
		}
	}

    void _changeMain()
    {
    }

	void _changeClose()
	{
		// Takes the scroll list's current choice, which is INVALID_ID only when it has no selected
		// image.
		_selectIconId = _scrollList.m_selectImageId;
		
		_setButtonEnable(false);
		_InStayOut.startOut(_cbAnimOut, false);
	}
	
	void _changeCategory()
	{
		_scrollList.enable(false);
		
		_sortWindow = new PlayerProfileChangeIconSort(_parent);
        _sortWindow.open();

		_enable(false);
	}

    void _enable(bool sw)
    {
        _scrollList.enable(sw);
        _closeButton.enable(sw);
        _categoryButton.enable(sw);
    }
	
    void _cbIconButton(ProfileListItemButton btn, AsPoint pt)
	{
        PlayerProfileCharacterIconData selectIcon = _aSortIcon[_pageNo * _PAGE_ITEM_MAX + btn.m_buttonId];
        
        if (selectIcon.m_iconId == _nowIcon)
        {
			return;
		}
		
        _selectIconId = selectIcon.m_iconId;
	}
	
	void _cbButtonClose(ButtonBase btn, AsPoint pt)
	{
		_setphase(_PHASE_CLOSE);
	}
	
	void _cbButtonCategory(ButtonBase btn, AsPoint pt)
	{
		_setphase(_PHASE_CATEGORY);
	}
	
	/// <summary>
	/// Skips re-sorting and rebuilding the list when the chosen mode is already active, for example
	/// picking SORT_NEW right after opening.
	/// </summary>
	void _sortIcon(int ResultId)
	{
		if (_sortId == ResultId) {
			return;
		}
		
		_sortId = ResultId;
        _setSort(_sortId);        
        _scrollList.setTitleList(_aSortIcon, AScomp.toUint(_beforeOpenTime));
    }

	void _cbAnimOut(InStayOutClip wnd)
	{
		_setphase(_PHASE_END);
	}
	
	void _setSort(int sort)
	{
        // Works on a copy so _aCharaIcon keeps its original order.
        ArrayList aSortIcon = new ArrayList(_aCharaIcon);

        //New
        if (sort == SORT_NEW)
        {
            AScomp.sort(aSortIcon,
                (object a, object b) => {
                    // The new and old modes compare m_getDate with Sort.CheckNUMERIC_DESC and
                    // Sort.CheckNUMERIC respectively, the name mode compares m_kana ordinally, and
                    // each branch also relabels the sort button with the matching menu message.
                    return Sort.CheckNUMERIC_DESC(a, b, (x) => { return (x as PlayerProfileCharacterIconData).m_getDate; }) > 0;
                }
            );
            TextControl.setText(_mc.getChildByTree("charaIconSelectMc.changeBtn.textMc.textDt"), MessageManager.getInstance().getMessage(943));
        }//Old
        if (sort == SORT_OLD)
        {
            AScomp.sort(aSortIcon,
                (object a, object b) => {
                    return Sort.CheckNUMERIC(a, b, (x) => { return (x as PlayerProfileCharacterIconData).m_getDate; }) > 0;
                }
            );
            TextControl.setText(_mc.getChildByTree("charaIconSelectMc.changeBtn.textMc.textDt"), MessageManager.getInstance().getMessage(944));
        }//ABC
        if (sort == SORT_ABC)
        {
            AScomp.sort(aSortIcon,
                (object a, object b) => {
                    return string.Compare((a as PlayerProfileCharacterIconData).m_kana, (b as PlayerProfileCharacterIconData).m_kana, StringComparison.Ordinal) > 0;
                }
            );
            TextControl.setText(_mc.getChildByTree("charaIconSelectMc.changeBtn.textMc.textDt"), MessageManager.getInstance().getMessage(945));
        }
        // An unknown mode leaves the copy in its original order and the label unchanged.
        _aSortIcon = new List<PlayerProfileCharacterIconData>();

        foreach (PlayerProfileCharacterIconData element in aSortIcon)
        {
            _aSortIcon.Add(element);
        }

        // Moves the current icon to the front while keeping the sorted order of the rest: if
        // sorting gives A, B, C and C is current, the result is C, A, B; duplicates of the current
        // id all go first.
        List<PlayerProfileCharacterIconData> listTmp = new List<PlayerProfileCharacterIconData>();

        foreach (PlayerProfileCharacterIconData icon in _aSortIcon)
        {
            if (icon.m_iconId == _nowIcon)
            {
                listTmp.Add(icon);
            }
        }

        foreach (PlayerProfileCharacterIconData icon in _aSortIcon)
        {
            if (icon.m_iconId != _nowIcon)
            {
                listTmp.Add(icon);
            }
        }

        _aSortIcon = listTmp;
    }

}
