/*
 * Popup sub list for one event, built as a new clip under the parent. It holds a scroll list of
 * ParadeEventItemSub rows, one per level, each enabled from a stamina check. It also has a header
 * bar with decoration and a close button that becomes usable only after the in animation ends. The
 * close button or the Android back key calls close(), which disables input and plays the out
 * animation. The owner watches bEnd and then calls release, which removes the buttons from
 * ButtonManager before freeing them.
 */
using System.Collections.Generic;
using pumpkin.display;

public class ParadeEventListSub : ScrollViewBase {
  // 変数.------------------------------
  private InStayOutClip _instayout = null;
  private MovieClip _mc = null;
  private ButtonBase _btnClose = null;
  private ParadeEventBar _bar = null;
  private AndroidBackKey _backkey = null;

  // プロパティ​.------------------------
  public bool m_btnCloseEnable { get { return (_btnClose != null ? _btnClose.isEnable() : false); } }
  public bool bEnd { get { return _instayout.m_bEnd; } }

  // メソッド​.--------------------------
  public ParadeEventListSub(DisplayObjectContainer parent, ProfileEventList profile, List<ProfileEventLevel> aLevel, ParadeEventListView.callbackEventDetail callbackEventDetail, CallbackFunc cbTouch)
  {
    _mc = ResourceManager.getInstance().createResource("eventSeedListSubMc", "UserInterface/UI_ParadeEvent.swf");
    parent.addChild(_mc);

    // 優先度上げ替え.
    _inputPrio = ParadeEventListView.INPUT_SCROLL;
    construct(_mc.getChildByTree("eventSubMc.listMc"), cbTouch, null, null);
    foreach(var one in aLevel)
    {
      ParadeEventItemSub itemMc = new ParadeEventItemSub(profile, one);
      // Rows whose stamina fails isParadeLimitNG start disabled.
      itemMc.enable(!ParadeEventListView.isParadeLimitNG(one.m_stamina));
      _addItem(itemMc);
    }

    // 閉じるボタン
    _btnClose = ButtonManager.getInstance().createButton(_mc.getChildByTree("eventSubMc.backBtn"), _cbClose);
    TextControl.setIdText(_mc.getChildByTree("eventSubMc.backBtn.textMc.textDt"), 3);
    // Stays disabled until the in animation's completion callback enables it.
    _btnClose.enable(false);

    // イン処理.
    _instayout = new InStayOutClip(_mc);
    _instayout.startIn(delegate(InStayOutClip isoClip)
    {
      _btnClose.enable(true);
    });

    // 詳細ボタン.
    MovieClip eventBtn = ResourceManager.getInstance().createResource("eventSeedListBaseBtn", "UserInterface/UI_ParadeEvent.swf");
    (_mc.getChildByTree("eventSubMc.eventSeedListBaseBtnNull") as DisplayObjectContainer).addChild(eventBtn);
    _bar = new ParadeEventBar(eventBtn, profile, callbackEventDetail, true);
    _bar.setImage();
    // Only the bar's detail button is registered with ButtonManager.
    if (_bar.m_btnDetail != null) { ButtonManager.getInstance().addButton(_bar.m_btnDetail); }

    // バックキー.
    _backkey = new AndroidBackKey(this, 0);
    _backkey.addBackKeyButton(_btnClose);
  }

  public override void release()
  {
    if (_backkey != null) { _backkey.release(); }
    _backkey = null;

    // 削除する前にボタンを消しておく
    if (_bar != null)
    {
      // Buttons are taken out of ButtonManager before the bar and clip that own them are released.
      if (_bar.m_btnDetail != null) { ButtonManager.getInstance().delButton(_bar.m_btnDetail, true); }
      _bar.release();
    }
    _bar = null;

    if (_instayout != null) { _instayout.release(); }
    _instayout = null;

    if (_btnClose != null) { ButtonManager.getInstance().delButton(_btnClose, true); _btnClose.release(); }
    _btnClose = null;
    
    ZnUtils.removeParent(_mc);
    _mc = null;

    base.release();
  }

  public override void enable(bool bEnable)
  {
    if(bEnable)
    {
      foreach(ParadeEventItemSub one in _aItem)
      {
        one.touchEnd();
      }
    }

    // Uses _btnClose and _bar without null checks, so it applies only before release.
    _btnClose.enable(bEnable);
    if(_bar.m_btnDetail != null)
    {
      _bar.m_btnDetail.enable(bEnable);
    }
    
    base.enable(bEnable);
  }

  public void close()
  {
    // Input is cut before the out animation, so nothing can be clicked while it plays.
    enable(false);
    _instayout.startOut();
  }

  private void _cbClose(ButtonBase btn, AsPoint pos) 
  {
    close();
  }
}
