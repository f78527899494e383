/*
 * One row of the icon grid, holding up to four slot buttons from the scroll list and drawing its
 * icons lazily. Icon images and new marks are created only in _afterLoad, at most once per row,
 * and the row's scroll height comes from m_height. release() frees the icons and buttons this row
 * owns.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

public class PlayerProfileChangeIconScrollItem : ScrollViewItemBase
{
	List<PngImageLoader> _aIcon;
		
    List<PlayerProfileCharacterIconData> _aIconData;
    bool _bAfterLoad;
    uint _lastOpenTime;
    float _height;

	public PlayerProfileChangeIconScrollItem(MovieClip baseMc, List<PlayerProfileCharacterIconData> aIconData, uint lastOpenTime) : base(baseMc)
    {
        _aIconData = aIconData;
        _lastOpenTime = lastOpenTime;
        _aIcon = new List<PngImageLoader>();
        _bAfterLoad = false;
    } 

    public override void release()
	{
		foreach(PngImageLoader icon in _aIcon)
		{
			icon.release();
		}
		_aIcon = null;
		
		foreach (ButtonBase btn in _aButton)
		{
			btn.release();
		}
		_aButton = null;
		
		base.release();
	}

	/// <summary>
	/// Plain touches are accepted, while long touches and touch-downs are refused.
	/// </summary>
	protected override bool _touch()
	{
		return true;
	}

	protected override bool _longTouch()
	{
		return false;
	}

	protected override bool _touchDown()
	{
		return false;
	}
	
    public void closeItem()
    {
		// Lets the scroll list end the row's touch after recording it.
		_touchEnd(this);
    }

	public void addItemButton(ButtonBase btn)
	{
		_addButton(btn);
	}
    
	public float m_height { set{_height = value;} }
	protected override float _getScrollSize()
	{
		return _height;
	}

    /// <summary> スクロール内で作成したデータを破棄したときに呼ばれるので戻す</summary>
    protected override void _afterLoad()
    {
        if (!_bAfterLoad)
        {
            _bAfterLoad = true;

            for (int j = 0; j < _aIconData.Count; j++)
            {
                // Slot j uses child list{j+1}, matching the scroll list's layout.
                MovieClip itemMc = _mc.getChildByName("list" + (j + 1)) as MovieClip;
                PlayerProfileCharacterIconData charaIcon = _aIconData[j];

                //newマークは実際のクリア時間で獲得していれば見えるように
                itemMc.getChildByName("newIconMc").visible = charaIcon.m_getDate > _lastOpenTime;

                PngImageLoader icon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + charaIcon.m_fileName, null);
                (itemMc.getChildByName("charaIcon_L_Null") as DisplayObjectContainer).addChild(icon);

                _aIcon.Add(icon);
            }
        }
    }
}
