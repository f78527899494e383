/// <summary>
/// Scroll-list item that builds a ParadeEventBar in a fresh row clip and registers the bar's detail
/// and push buttons with the item. Rows of pre-events that have not started begin disabled.
/// control() enables them once the start passes and clears m_bPreEvent, then refreshes the time
/// text on every call. A touch counts only after the start and while remaining time is above 0.
/// Hitting a button suppresses the item callback.
/// </summary>
public class ParadeEventItemBase : ScrollViewItemBase {

  protected ParadeEventBar _bar;

  public ParadeEventItemBase(ProfileEventList profile, ParadeEventListView.callbackEventDetail cbEventDetail) : base(ResourceManager.getInstance().createResource("eventSeedListBaseBtn", "UserInterface/UI_ParadeEvent.swf")) 
  {
    _bar = new ParadeEventBar(_mc, profile, cbEventDetail);
    if (_bar.m_btnDetail != null) { _addButton(_bar.m_btnDetail); }
    if (_bar.m_btnPush != null) { _addButton(_bar.m_btnPush); }

    if(_bar.m_profile.m_bPreEvent && _bar.m_profile.isNotStart())
    {
      enable(false);
    }
    else
    {
      enable(true);
    }

    _bar.updateTime();
  }


  // プロパティ.
  public ProfileEventList m_profile { get { return _bar.m_profile; } }

  private void _cbClick(ButtonBase btn, AsPoint pos) 
	{

	}

	public override void release()
  {
    _delButton(_bar.m_btnDetail);
    _delButton(_bar.m_btnPush);
    _bar.release();
    _bar = null;

    base.release();
  }

  public override void control()
  {
    ProfileEventList profile = _bar.m_profile;
    if(profile.m_bPreEvent && !profile.isNotStart())
    {
      enable(true);
      profile.m_bPreEvent = false;
    }

    _bar.updateTime();
  }

  protected override void _afterLoad()
  {
    // The banner is attached only after the row resource has loaded.
    _bar.setImage();
    base._afterLoad();
  }


  public override void onMouse(AsPoint pos)
  {
    if(!(_bEnable))
    {
      ZnUtils.StopLabel(_mc, "disable");
      return;
    }
    base.onMouse(pos);
  }

  public override void offMouse()
  {
    if(!(_bEnable))
    {
      ZnUtils.StopLabel(_mc, "disable");
      return;
    }
    base.offMouse();
  }

  public override void enable(bool bEnable)
  {
    base.enable(bEnable);
    if(_bEnable)
    {
      ZnUtils.StopLabel(_mc, "offMouse");
    }
    else
    {
      ZnUtils.StopLabel(_mc, "disable");
    }

    // 開始前の場合はボタンは残してあるのでそのボタンも一諸に止める.(_bEnableになった時に戻す)
    if (_bar.m_btnPush != null)
      _bar.m_btnPush.enable(!bEnable);
  }


  // タッチ.
  public override bool isTouch(AsPoint pos)
  {
    // 開始前の場合は反応させない
    if(_bar.m_profile.isNotStart())
    {
      return false;
    }
    return base.isTouch(pos);
  }

  public override bool touch(AsPoint pos)
  {
		// ボタンが押された時は callback を呼びたくない
		_bCallback = false;

    return base.touch(pos);
  }

  protected override bool _touch()
  {
    // 開始前の場合は反応させない
    if(_bar.m_profile.isNotStart())
    {
      return false;
    }

    // タイムオーバーの時は反応させない
    if(_bar.m_time > 0)
    {
      return true;
    }

    return false;
  }

  // ロングタッチ.
  protected override bool _longTouch()  
  {
    return false;  
  }

	// タッチダウン.
	protected override bool _touchDown()
	{
		return false;
	}

  // スクロール制御.
  protected override float _getScrollSize()
  {
    return _baseSpr.height;
  }

  // ボタンヒットチェック.
  protected override bool _checkHitButton(AsPoint pos)
  {
    // ボタンが押された時はコールバックさせない
    bool bResult = base._checkHitButton(pos);
    if(!(bResult))
    {
      _bCallback = true;
    }

    return bResult;
  }

  public void resetTouch()
  {
    // ParadeEventListCore calls this for each item when the list is re-enabled, ending any
    // half-finished touch.
    _touchEnd(null);
  }
}
