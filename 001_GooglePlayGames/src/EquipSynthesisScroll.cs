/*
 * Scroll list of EquipSynthesisScrollItem entries that forwards selection checks, sort type and
 * enable state to every item, and can scroll one item into view. Item storage and scrolling come
 * from ScrollViewBase. This class casts each stored item to its own item type, so only that type
 * should be added.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;



public class  EquipSynthesisScroll :ScrollViewBase
{
    public EquipSynthesisScroll(MovieClip listMc, CallbackFunc cbTouch, CallbackFunc cbLongTouch = null) : base(listMc, cbTouch, cbLongTouch, null, 0)
    {
    }


    public override void release()
    {
        base.release();
    }

    public void addScrollItem(EquipSynthesisScrollItem item)
    {
        _addItem(item);
    }

    public void removeScrollItem(EquipSynthesisScrollItem item, bool bRelease)
    {
        _removeItem(item, bRelease);
    }

    public void checkEquipSelect(int infoId)
    {
        foreach(ScrollViewItemBase item in _aItem){
            (item as EquipSynthesisScrollItem).checkSelectInfoId(infoId);
        }
    }

	public void setSortType(int statusType)
	{
		foreach(ScrollViewItemBase item in _aItem){
			(item as EquipSynthesisScrollItem).setSortType(statusType);
		}
	}

    public override void enable(bool bEnable)
    {
        base.enable(bEnable);
        foreach(ScrollViewItemBase item in _aItem){
            item.enable(bEnable);
        }
    }

    public void setTargetPos(ProfileEquip equipItem)
    {
        int max	= _aItem.Count;
        for(int i = 0; i < max; i++){
            EquipSynthesisScrollItem item	= _aItem[i] as EquipSynthesisScrollItem;
            if(item.m_equipData.m_uniqueId == equipItem.m_uniqueId){
                // The visible range in content coordinates runs from the negated scroll position
                // to that value plus the mask height; for example, scrollPos -100 and mask height
                // 300 give 100 to 400.
                float posMin	= _calcTouchScroll.m_scrollPos * -1.0f;
                float posMax	= _calcTouchScroll.m_scrollPos * -1.0f + _baseMc.getChildByName("maskMc").height;
                float target	= item.m_size * i;

                // Scrolling happens only when the item's top lies outside that range: with item
                // size 100 at index 5, the target of 500 exceeds 400, so scrollPos becomes -500.
                if(posMax<target || posMin>target){
                    _calcTouchScroll.m_scrollPos	= -target;
                }

                // The jump is then clamped to the scroll size, for example to -450 when
                // m_scrollSize is 450, and the scroll bar is redrawn.
                if(_calcTouchScroll.m_scrollSize < -_calcTouchScroll.m_scrollPos){
                    _calcTouchScroll.m_scrollPos	= -_calcTouchScroll.m_scrollSize;
                    _updateScrollBar();
                }

                break;
            }
        }
    }

	protected override bool _cbMouseDown(CEvent cevent){
		// A disabled list ignores presses and reports them as unhandled.
		if(_bEnable){
			return base._cbMouseDown(cevent);
		}
		return false;
	}
	public ArrayList m_aItem{
		get{
			return _aItem;
		}
	}

}
