/*
 * Builds the shop's top bar from the shared menu resource: a back button labelled with message 3,
 * a title, and a gold counter that control updates on each call. The back button stays disabled
 * until the in-animation ends in cbStartIn. A press disables it again before calling the owner's
 * callback, so the owner decides when it becomes usable. setTopbarEnable dereferences _backBtn
 * directly, so it is valid only between construction and release.
 */
using pumpkin.display;
using pumpkin.geom;

// トップバー
public class SellShopTopBar
{
    // 表示オブジェクト
    private MovieClip _baseMc = null;
    private InStayOutClip _iso = null;
    private ButtonBase _backBtn = null;
	private StatusGoldCounter _goldCounter = null;
	// コールバック
	private ZnCallback.DefaultCallback _cbBackButton;

	public SellShopTopBar(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbBackBtn)
	{
        _baseMc = ResourceManager.getInstance().createResource("TopBarMc", ItemShopMenu.getFileName);
        parent.addChild(_baseMc);
        _iso = new InStayOutClip(_baseMc, false);
        _cbBackButton = cbBackBtn;

        // 戻るボタン
        _backBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("titleBarMc.backBtn"), cbBackButton, null, null);
        this.setTopbarTextById(3);
        // 所持金
        _goldCounter = new StatusGoldCounter(_baseMc.getChildByTree("titleBarMc.goldLayNull"));
        // テキスト表示
        TextControl.setIdText(_baseMc.getChildByTree("titleBarMc.titleMc.textDt"), 566, false, true);
        // 操作不能
        setTopbarEnable(false);
        // cbStartIn enables the back button when this animation finishes; until then
        // setTopbarEnable(false) above keeps it off.
        _iso.startIn(this.cbStartIn, false);
    }

    // 解放
    public void release()
    {
        if(_goldCounter != null)
            _goldCounter.release();
        _goldCounter = null;
        
        if (_backBtn != null)
            ButtonManager.getInstance().delButton(_backBtn, true);
        _backBtn = null;

        if(_iso != null)
            _iso.release();
        _iso = null;
        //
        if (_baseMc != null && _baseMc.parent != null)
        {
            _baseMc.parent.removeChild(_baseMc);
        }
        _baseMc = null;
	}

    // コントロール
    public void control()
    {
        if (_goldCounter != null)
            _goldCounter.update();
    }

    // 戻るボタン操作可否
    public void setTopbarEnable(bool bEnable)
    {
        _backBtn.enable(bEnable);
    }
    // 戻るボタンテキスト
    public void setTopbarTextById(int msgId)
    {
        if (_backBtn != null)
            TextControl.setIdText(_backBtn.movie.getChildByTree("textMc.textDt"), msgId, false, true);
    }
    //
    // コールバック
    //
    // 戻るボタン
    private void cbBackButton(ButtonBase btn, AsPoint pt)
    {
        // Disabling before the callback keeps a second press from reaching the owner while it
        // reacts; SellShopMain re-enables the button when it ignores a press.
        setTopbarEnable(false);
        _cbBackButton();
    }
    // 
    // インコールバック
    // 
    private void cbStartIn(InStayOutClip iso)
    {
        _backBtn.enable(true);
    }
}
