/*
 * Fills one event row movie clip from a ProfileEventList: title, a color label chosen by event
 * kind, comment, a name for item, gacha or battle events, a detail button, and a local-push toggle
 * for events that have not started. The constructor runs _setInit and then updateTime. The owner
 * calls updateTime repeatedly and calls setImage once the clip can take the banner. Remaining-time
 * text is delegated to ParadeEventDispTime, whose seconds m_time exposes. release frees the child
 * views and buttons, then detaches the clip.
 */
using System.Collections.Generic;
using pumpkin.display;

public class ParadeEventBar {
  // 変数.--------------------------
  private ProfileEventList _profile = null;

  private ButtonBase _btnDetail = null;
  private ButtonBase _btnPush = null;
  private PngImageLoader _banner = null;
  private ParadeEventListView.callbackEventDetail _cbEventDetail = null;

  private MovieClip _mc = null;

  private ParadeEventDispTime _dispTime = null;      // 時間表示

  /// <summary>
  /// Indexed directly by _profile.m_eventKind, so entry n is the label for kind n as listed, 0 to
  /// 5.
  /// </summary>
  private List<string>_LABEL_COLOR = new List<string>(){
			"color4",     // 0:アイテム
			"color1",     // 1:クエスト
			"color3",     // 2:ミッション
			"color5",     // 3:バトル
			"color2",     // 4:ガチャ
			"color1"      // 5:フリーバトル
		};

  // スレイヤー用.------------------
  protected SlayerMonsterIconView _slayerView = null;
  private string _restText = null;

  private ParadeEventSpecialEventComponent _specialEventComponent;
  // プロパティ.-------------------
  public ProfileEventList m_profile { get { return _profile; } }
  public ButtonBase m_btnDetail { get { return _btnDetail; } }
  public ButtonBase m_btnPush { get { return _btnPush; } }       // ボタン
  /// <summary>
  /// Reports 0 when no time display exists, which the list item treats the same as time over.
  /// </summary>
  public int m_time { get { return (_dispTime != null ? _dispTime.m_time : 0); } }

  public ParadeEventBar(MovieClip mc, ProfileEventList profile, ParadeEventListView.callbackEventDetail cbEventDetail, bool bDecoration = false) {
    _profile = profile;

    _mc = mc;
    _cbEventDetail = cbEventDetail;

    _dispTime = null;

    _specialEventComponent = new ParadeEventSpecialEventComponent();

    // _setInit creates _dispTime at its end, so updateTime must come after it or it would hit a
    // null display.
    _setInit(bDecoration);

    // 時間処理.
    updateTime();

    return;
  }

  public void release()
  {
    if(_slayerView != null)
    {
      _slayerView.release();
    }
    _slayerView = null;

    if (_dispTime != null) { _dispTime.release(); }
    _dispTime = null;

    if ( _btnDetail != null ) { _btnDetail.release(); }
    _btnDetail = null;

    if ( _btnPush != null ) { _btnPush.release(); }
    _btnPush = null;

    if (_banner != null ) { _banner.release(); }
    _banner = null;

    // The clip is detached only after every child view and button built on it has been released.
    ZnUtils.removeParent(_mc);
    _mc = null;

    return;
  }

  private void _setInit(bool bDecoration)
  {
    TextControl.setText(_mc.getChildByTree("baseMc.seedNameMc.textDt"), _profile.getTitle());

    ZnUtils.StopLabel(_mc.getChildByTree("baseMc.mainListSeatMc"), _LABEL_COLOR[_profile.m_eventKind]);
    ZnUtils.StopLabel(_mc.getChildByName("BarIcon"), _LABEL_COLOR[_profile.m_eventKind]);
    TextControl.setText(_mc.getChildByTree("InformationTextMc.textDt"), _profile.m_comment);
// 名前.
    string act_name = string.Empty;
 		// Kinds 0 (item) and 4 (gacha) take the name from the item data manager, and kind 3
 		// (battle) takes the monster nick. Any other kind, or a missing item or monster, leaves
 		// the name empty.
 		switch(_profile.m_eventKind)
		{
		case 0:
    case 4:
			if(_profile.m_itemInfo != null)
			{
				ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject(_profile.m_itemInfo);
				act_name = itemData.m_name;
			}
			break;
    case 3: // 3:バトル
      if(_profile.m_mons == null)
      {
        break;
      }
      act_name = _profile.m_mons.m_nick;
      break;
    }
    TextControl.setText(_mc.getChildByTree("detailsMc.textDt"), act_name);

    // Repeats the switch's conditions, so the detail button exists only when a name source
    // existed. Otherwise the button clip is hidden and _btnDetail stays null.
    if ( ((_profile.m_eventKind == 4||_profile.m_eventKind == 0) && _profile.m_itemInfo != null )
      || (_profile.m_eventKind == 3 && _profile.m_mons != null))
    {
      _btnDetail = new ButtonBase(_mc.getChildByName("detailBtn"), _cbClickDetail);
    }
    else
    {
      _mc.getChildByName("detailBtn").visible = false;
    }

    // 開始前.
    if(_profile.isNotStart())
    {
      _btnPush = new ButtonBase(_mc.getChildByTree("checkBtn"), _cbClickPush);
      TextControl.setIdText(_btnPush.movie.getChildByTree("textMc.textDt"), 1883);
      // The key is the event id plus the start time in seconds. For example, id 5 starting at 1000
      // gives 1005. _cbClickPush builds the same key, so the check icon reflects a notification
      // registered in an earlier session.
      int mKey = _profile.m_eventId + _profile.m_startTime;
      if(PushNotificationPlugin.IsRegisteredLocalPushNotification(mKey))
      {
        _btnPush.movie.getChildByTree("checkIcon").visible = true;
      }
      else
      {
        _btnPush.movie.getChildByTree("checkIcon").visible = false;
      }
    }
    else
    {
      _mc.getChildByTree("checkBtn").visible = false;
    }

	  DisplayObject teamIconMc = _mc.getChildByTree("baseMc.mainListSeatMc.teamIconMc");
    // Special team events show "teamSP", plain team events show "term", and all others hide the
    // icon.
    if(_profile.m_bSpecialEvent && _profile.m_bTeamEvent)
    {
      ZnUtils.StopLabel(teamIconMc, "teamSP");
      teamIconMc.visible = true;
    }
    else if(_profile.m_bTeamEvent)
    {
      ZnUtils.StopLabel(teamIconMc, "term");
      teamIconMc.visible = true;
    }
    else
    {
      teamIconMc.visible = false;
    }
    // パレードSpecialイベントに参加条件.
    if(_profile.m_bSpecialEvent)
    {
      DisplayObjectContainer specialEventClearMc = _mc.getChildByName("teamSPInfoMc") as DisplayObjectContainer;
      // The participation-condition panel is shown only when the component reports it could fill
      // the panel from m_gradeInfo.
      if(_specialEventComponent.setDataToDiplayObject(specialEventClearMc, _profile.m_gradeInfo))
      {
        specialEventClearMc.visible = true;
      }
      else
      {
        specialEventClearMc.visible = false;
      }
    }

    // 背景装飾.
	  _mc.getChildByTree("baseMc.DecorationMc").visible = bDecoration;

    // モンスター情報.
    _slayerView = new SlayerMonsterIconView(_mc.getChildByTree("bonusMonsterMc") as MovieClip, _profile.m_slayerParam);

    // 時間表示.
    _dispTime = new ParadeEventDispTime(_profile.m_startTime, _profile.m_endTime, _mc);

    return;
  }

  private void _cbClickDetail(ButtonBase btn, AsPoint pos) 
  {
    _cbEventDetail(_profile);
  }


  private void _cbClickPush(ButtonBase btn, AsPoint pos) 
  {
    // now is epoch seconds, from AsDate milliseconds divided by 1000. Once the start has passed, a
    // click only flips the check icon and leaves the notification registration untouched.
    int now = AScomp.toInt(new AsDate().time / 1000);
    if( now > _profile.m_startTime)
    {
      if(!_btnPush.movie.getChildByTree("checkIcon").visible)
      {
        _btnPush.movie.getChildByTree("checkIcon").visible = true;
      }
      else if(_btnPush.movie.getChildByTree("checkIcon").visible)
      {
        _btnPush.movie.getChildByTree("checkIcon").visible = false;
      }
      return;
    }

    // Idをキーにつかう.
    int mKey = _profile.m_eventId + _profile.m_startTime;
    // Toggles registration: an unregistered key is registered to fire at the start time, and a
    // registered key is removed.
    if(!PushNotificationPlugin.IsRegisteredLocalPushNotification(mKey))
    {
      string title = MessageManager.getInstance().getMessage(2127);
      string mess = Printf.printf(MessageManager.getInstance().getMessage(2128), _profile.m_name);
      AsDate register = ZnUtils.unixTime2Date(_profile.m_startTime);

      title = MessageManager.getInstance().getMessage(2127);
      mess = Printf.printf(MessageManager.getInstance().getMessage(2128), _profile.m_name);
      // AsDate months count from 0, hence month + 1 for System.DateTime.
      System.DateTime regTime = new System.DateTime(register.fullYear,
                                                           register.month + 1,
                                                           register.date,
                                                           register.hours,
                                                           register.minutes,
                                                           register.seconds);
      PushNotificationPlugin.RegistLocalPushNotification(mKey, regTime, title, mess);
      _btnPush.movie.getChildByTree("checkIcon").visible = true;
    }
    else
    {
      PushNotificationPlugin.UnregistLocalPushNotification(mKey);
      _btnPush.movie.getChildByTree("checkIcon").visible = false;
    }
  }

  public void setImage()
  {
    // The banner is loaded only for a non-empty image path and is placed inside the imageNull
    // placeholder. The list item calls this from _afterLoad, and the sub list calls it right after
    // building the bar.
    if( _profile.m_image != string.Empty)
    {
      _banner = new PngImageLoader(_profile.m_image, null);
      DisplayObjectContainer bannerMc = _mc.getChildByTree("baseMc.mainListSeatMc.imageNull") as DisplayObjectContainer;
      bannerMc.addChild(_banner);
    }
  }

  // 時間の更新
  public void updateTime()
  {
    _dispTime.updateTime();
    return;
  }

}
