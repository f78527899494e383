/*
 * Scroll view holding one ParadeEventItemBase per event, each given the event-detail callback.
 * construct raises the input priority before the base construction. restart clears the items and
 * rebuilds them from a new list. enable(true) first ends pending touches on every item.
 */
using System.Collections.Generic;
using pumpkin.display;

public class ParadeEventListCore : ScrollViewBase
{

  private ParadeEventListView.callbackEventDetail _callbackEventDetail;

  // Initializeはコールバックが決まってないので呼ばない
  public ParadeEventListCore(DisplayObjectContainer baseMc, List<ProfileEventList> aEventList, ParadeEventListView.callbackEventDetail callbackEventDetail, ScrollViewBase.CallbackFunc cbTouch) : 
	  base(baseMc, cbTouch, null, null, 0)
  {
    // Must be stored before setItem, because each new item receives it.
    _callbackEventDetail = callbackEventDetail;
    setItem(aEventList);
  }

  // 生成.
  public override void construct(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch, ScrollViewBase.CallbackFunc cbTouchDown, int cbtType = 0)
  {
    // 優先度変更
    _inputPrio = ParadeEventListView.INPUT_SCROLL;
    base.construct(baseMc, cbTouch, cbLongTouch, cbTouchDown, cbtType);
  }

  // 終了.
  public override void release()
  {
    base.release();
  }

  // 再開.
  public void restart(List<ProfileEventList> aEventList)
  {
    reset();
    setItem(aEventList);
  }

  // 設定.
  private void setItem(List<ProfileEventList> aEventList)
  {
    foreach( var one in aEventList)
    {
      _addItem(new ParadeEventItemBase(one, _callbackEventDetail));
    }
  }

  // 画面スクロール.
  public override void enable(bool bEnable)
  {
    if(bEnable)
    {
      // Every item here was created as ParadeEventItemBase by setItem, so the cast holds.
      foreach(ParadeEventItemBase one in _aItem)
      {
        one.resetTouch();
      }
    }
    
    base.enable(bEnable);
  }
}
