/*
 * Builds and runs the scrolling grid of character icons in the icon popup, four per row, together
 * with the large preview and name of the selected icon. setTitleList rebuilds all rows from a list
 * and must run before enableButton, because it creates the button list. A slot click is honoured
 * only while _selectItem is set: cbTouchItem sets it to the touched row and each click clears it.
 * The preview appears only once its image file is loaded; until then control() polls each frame
 * and draws it when ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

public class PlayerProfileChangeIconScroll : ScrollViewBase
{
    MovieClip _mc;

    MovieClip _selectMc;
	
    List<PlayerProfileCharacterIconData> _aImage;
    PlayerProfileCharacterIconData _selectImage;
    ArrayList _aItemButton;
    PlayerProfileChangeIconScrollItem _selectItem;

    PngImageLoader _icon;

	/// <summary>
	/// Set while the selected icon's file is not yet loaded; control() polls until it is, then
	/// draws the preview.
	/// </summary>
	bool _bLoaded;

    public PlayerProfileChangeIconScroll(MovieClip baseMc, PlayerProfileCharacterIconData useImage)
    {
        _mc = baseMc;
        _selectImage = useImage;

        DebugUtil.assert(_selectImage != null, "PlayerProfileChangeIconScroll.jd:22");

        construct(_mc.getChildByTree("charaIconSelectMc.listMc") as MovieClip, cbTouchItem);

        _viewIconSet();
    }

	/// <summary>
	/// Slots per row; the row clip's children list1 to list4 are looked up by this count.
	/// </summary>
	public static int ITEM_MAX_IMAGE = 4;
	
	public override void release()
	{
		_mc = null;
		
		if (_icon != null) _icon.release();
		_icon = null;
		
		base.release();
	}

	public override void control()
	{
		base.control();
		
		if (_bLoaded) {
			if (ResourceManager.getInstance().isLoaded(_charaIconPath + _selectImage.m_fileName)) {
                _bLoaded = false;
                _viewIconSet();
			}
		}
	}
	
	public void setTitleList(List<PlayerProfileCharacterIconData> aImage, uint lastOpenTime)
	{
		CommonIndicator.getInstance().show();
		
		_aImage = aImage;
		
		removeListItem();
		
		// Row count rounds up: 10 icons gives 10/4 = 2 with remainder 2, so 3 rows, and the last
		// row's two empty slots are hidden.
		int itemCnt = _aImage.Count / ITEM_MAX_IMAGE;
		if (_aImage.Count % ITEM_MAX_IMAGE > 0) itemCnt++;
		
		for(int i=0;i<itemCnt;i++)
		{
            //リストメニューに登録
            MovieClip listItemMc = ResourceManager.getInstance().createResource("charaIconListMc", "Profile/UI_Profile.swf");
            
			List<PlayerProfileCharacterIconData> aRowImage =new List<PlayerProfileCharacterIconData>();
			
			float height = listItemMc.height;
			int rowButtonStart = _aItemButton.Count;
						
			for (int j = 0; j < ITEM_MAX_IMAGE; j++)
			{
				MovieClip itemMc = listItemMc.getChildByName("list"+ (j + 1)) as MovieClip;
				int index = i * ITEM_MAX_IMAGE + j;
                PlayerProfileCharacterIconData charaIcon = _aImage.Count > index ? _aImage[index] : null;

                // Cursor and new mark start hidden on each fresh row clip; the new mark is set
                // later by the row's _afterLoad.
                itemMc.getChildByName("useCusorMc").visible = false;
                itemMc.getChildByName("newIconMc").visible = false;
                
                if (charaIcon != null){
                    aRowImage.Add(charaIcon);

                    // 選択用のボタンを作成
					ButtonBase btn = new ButtonBase(itemMc, cbButtonClick);
					// The button id is the icon id, which cbButtonClick uses to find the icon
					// again.
					btn.setId(charaIcon.m_iconId);
					_aItemButton.Add(btn);
					
                    if (charaIcon.m_iconId == _selectImage.m_iconId)
                    {
                        _selectMc = itemMc;
                        _selectMc.getChildByName("useCusorMc").visible = true;
                    }
                }else{
					itemMc.visible = false;
				}
			}
			
            PlayerProfileChangeIconScrollItem item = new PlayerProfileChangeIconScrollItem(listItemMc, aRowImage, lastOpenTime);
            item.m_height = height;
            // After the loop this holds the last row built, so the first click after a rebuild is
            // not ignored.
            _selectItem = item;
            
            // Each row receives only the buttons created for its own slots, since the list
            // accumulates across rows.
            for (int k = rowButtonStart; k < _aItemButton.Count; k++)
            {
                item.addItemButton(_aItemButton[k] as ButtonBase);
            }
	
			_addItem(item);
		}
        
        CommonIndicator.getInstance().hide();
    }
	
    public void enableButton(bool bVal)
    {
        foreach (ButtonBase btn in _aItemButton)
        {
            btn.enable(bVal);
        }
        enable(bVal);
    }
	private string _charaIconPath { get { return CharacterIconTable.m_characterBigIconPath; } }

    public int m_selectImageId{
		get {
			// Falls back to INVALID_ID when nothing is selected.
			return (_selectImage != null ? _selectImage.m_iconId : CharacterIconTable.INVALID_ID);
		}
	}

    private void _viewIconSet()
    {
        if (_selectImage == null)
        {
            return;
        }

        // Only checks whether the file is loaded; if not, it sets _bLoaded and returns, leaving
        // the old preview in place until control() calls again.
        if(!ResourceManager.getInstance().isLoaded(_charaIconPath+_selectImage.m_fileName) ){
			_bLoaded = true;
			return;
		}

        //バックアイコン破棄
        if (_icon != null) _icon.release();
        _icon = null;

        // Shows the cursor again after cbButtonClick hid it, on the newly chosen slot, or on the
        // previous one if the click missed.
        if (_selectMc != null)
        {
            _selectMc.getChildByName("useCusorMc").visible = true;
        }
        //アイコンを生成
        _icon = new PngImageLoader(_charaIconPath + _selectImage.m_fileName, null);
      
        // かあど表示Mc
        (_mc.getChildByTree("charaIconSelectMc.charaIcon_L_Null") as DisplayObjectContainer).addChild(_icon);        

        //キャラ名
        TextControl.setText(_mc.getChildByTree("charaIconSelectMc.charaIconCommentMc.textDt"), _selectImage.m_name);
    }
	
	void removeListItem()
	{
        // Releases every row before clearing the list and unregisters the previous buttons from
        // ButtonManager; on the first call _aItemButton is still null.
        for (int i = 0, total = _aItem.Count; i < total; ++i)
        {
	        ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
	        item.release();
        }
        _aItem = new ArrayList();
		
		if(_aItemButton != null)
		{
			foreach (ButtonBase btn in _aItemButton)
			{
				ButtonManager.getInstance().delButton(btn);
			}
		}
		_aItemButton = new ArrayList();
	}

    /// <summary> 選択されたアイテム</summary>
    void cbTouchItem(ScrollViewItemBase a )
    {
        // Records the touched row as the one a following slot click belongs to, then ends that
        // row's touch.
        PlayerProfileChangeIconScrollItem item = a as PlayerProfileChangeIconScrollItem;
        _selectItem = item;
        item.closeItem();        
       
    }
	
	void cbButtonClick(ButtonBase btn, AsPoint pos)
	{
		btn.reset();
		
        if (_selectItem == null)
        {
            return;
        }

        if (_selectMc != null)
        {
            _selectMc.getChildByName("useCusorMc").visible = false;
        }
		// The pick counts only if the point lies inside the list mask, so icons scrolled out of
		// view can't be chosen; otherwise the selection stays as it was.
		if(AScomp.hitTestPoint(_baseMc.getChildByName("maskMc"), pos.x, pos.y))
		{
			foreach (PlayerProfileCharacterIconData chara in _aImage) 
			{
				if(chara.m_iconId == btn.m_id)
				{
					_selectImage = chara;
					_selectMc    = btn.movie;
					break;
				}
			}
		}
        _viewIconSet();
        // Once this is cleared, a further click needs a new row touch first.
        _selectItem = null;
	}
	
	void enterEvent(Event e)
	{

	}
}
