/*
 * Scroll-list row for one level of an event. It shows the level name, the stamina cost after a
 * prefix message, the required level passed through str2zenkaku, and a clear stamp. A touch
 * succeeds only while the row is enabled. Disabled rows show the "disable" label and ignore mouse
 * over and out. ParadeEventListSub enables each row from its stamina check.
 */
using pumpkin.display;

public class ParadeEventItemSub : ScrollViewItemBase {

  // 変数.
  private ProfileEventList _profile = null;
  private ProfileEventLevel _level = null;

  public ParadeEventItemSub(ProfileEventList profile, ProfileEventLevel level) : base(ResourceManager.getInstance().createResource("eventSeedListSubBtn", "UserInterface/UI_ParadeEvent.swf")) 
  {
    _profile = profile;
    _level = level;

    TextControl.setText(_mc.getChildByTree("classNameMc.textDt"), _level.m_name);
    TextControl.setText(_mc.getChildByTree("staminaNumMc.textDt"), MessageManager.getInstance().getMessage(2068) + _level.m_stamina);
    TextControl.setText(_mc.getChildByTree("textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1880), ZnUtils.str2zenkaku("" + _level.m_needLevel)));

    MovieClip clearStampMc = _mc.getChildByName("clearStampMc") as MovieClip;
    clearStampMc.visible = _level.m_bClear;
  }


  // プロパティ.
  public ProfileEventList m_profile { get { return _profile; } }
  public ProfileEventLevel m_level { get { return _level; } }

  // メソッド.
  public override void release()
  {
    base.release();
  }

  // タッチ.
  protected override bool _touch()  
  {
    // A disabled row never reports a touch.
    return _bEnable;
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
    return _mc.height; 
  }

  public void touchEnd()
  {
    // Called by ParadeEventListSub.enable(true) to end any touch pending on the row.
    _touchEnd(null);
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
  }

  // タッチ無効判定.
  protected override void _onMouseItem(AsPoint pos)
  {
    if(!_bEnable)
    {
      return;
    }

    base._onMouseItem(pos);
  }
  protected override void _offMouseItem()
  {
    if(!_bEnable)
    {
      return;
    }

    base._offMouseItem();
  }
}
