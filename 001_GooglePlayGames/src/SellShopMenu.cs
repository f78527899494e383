/*
 * Shows the sell shop's menu clip with an item-sale and an equipment-sale button and a message
 * window beneath it. open plays the in-animation and a greeting, and cbMenuIn enables the buttons
 * and notifies the owner only once the clip is in. A click disables everything, records the button
 * id and plays the out-animation; the owner polls m_bEnd and reads m_selectMenuId. endCloseMessage
 * shows a farewell that waits for its end and then calls the owner, after which close plays the
 * out-animation.
 */
using pumpkin.display;
using pumpkin.geom;


public class SellShopMenu
{
    // 参照キャッシュ
    private DisplayObjectContainer _parent;
    // 画面パーツ
    private MovieClip _baseMc;
    private InStayOutClip _iso;
    private MessageWindow2 _mesWnd;
    // ボタン
    private System.Collections.ArrayList _aButton;
    // コールバック
    private ZnCallback.DefaultCallback _cbMenuOpen;
    private ZnCallback.DefaultCallback _cbSellShopEnd;
    private ZnCallback.BoolCallback _cbTopbarEnable;
    // イベントデータ
    private AreaCampFacilitiesConversation _messageSet;
    private AreaCampFacilitiesConversation _commonSet;
    // メニューid
    private int _selectMenuId;
    /// <summary>
    /// True until the first open, which shows message 567; later opens show message 16 from the
    /// message set.
    /// </summary>
    private bool _bFirst;

    // コンストラクタ
    public SellShopMenu(DisplayObjectContainer parent, AreaCampFacilitiesConversation messageSet, AreaCampFacilitiesConversation commonSet, ZnCallback.BoolCallback cbTopbarEnable)
    {
        // 引数を記憶
        _parent = parent;
        _messageSet = messageSet;
        _commonSet = commonSet;
        _cbTopbarEnable = cbTopbarEnable;
        _bFirst = true;

        // システム初期化
        this.init();
    }
    // 解放
    public void release()
    {
        //
        foreach (ButtonBase btn in _aButton)
            ButtonManager.getInstance().delButton(btn, true);
        _aButton = null;
        //
        if(_mesWnd != null)
            _mesWnd.release();
        _mesWnd = null;
        //
        if(_iso != null)
            _iso.release();
        _iso = null;
        //
        if (_baseMc != null && _baseMc.parent != null)
        {
            _baseMc.parent.removeChild(_baseMc);
        }
        _baseMc = null;
        _parent = null;
    }
    // コントロール
    public void control()
    {
        if(_mesWnd != null)
            _mesWnd.control();
    }
    // 開く
    public void open(ZnCallback.DefaultCallback cbMenuOpen)
    {
        // -1 means nothing chosen yet; the owner only reads the id after m_bEnd, which follows a
        // click.
        _selectMenuId = -1;
        _cbMenuOpen = cbMenuOpen;
        _cbSellShopEnd = null;
        // Buttons stay disabled from init or the last click until cbMenuIn runs at the end of this
        // animation.
        _iso.startIn(this.cbMenuIn, false);
        string text = string.Empty;
        if (_bFirst)
        {
            text = MessageManager.getInstance().getMessage(567);
        }
        else
        {
            text = _messageSet.getMessage(16);
        }
        this.setMessageWindow(text, false, null);
        _bFirst = false;
    }
    // 閉じる
    public void close()
    {
        // メニュー操作不能
        setEnableMenuButton(false);
        // The buttons are disabled first, so no click can start a second out-animation.
        _iso.startOut(null, false);
        _mesWnd.close(null);
    }
    // お別れメッセージ
    public void endCloseMessage(ZnCallback.DefaultCallback cbSellShopEnd)
    {
        _cbSellShopEnd = cbSellShopEnd;
        string text = _messageSet.getMessage(13);
        text += "<end>";

        //
        setEnableMenuButton(false);
        // The message waits for its end and then calls cbEndCloseMessage.
        this.setMessageWindow(text, true, this.cbEndCloseMessage);
    }
    public bool m_bStay { get { return _iso.m_bStay; } }
    public bool m_bEnd { get { return _iso.m_bEnd; } }
    public int m_selectMenuId { get { return _selectMenuId;} }
    private void init()
    {
        _baseMc = ResourceManager.getInstance().createResource("ItemSellShopMenuMc", ItemShopMenu.getFileName);
        _parent.addChild(_baseMc);
        _iso = new InStayOutClip(_baseMc, false);
        _mesWnd = new MessageWindow2(_parent);

        // ボタン
        _aButton = new System.Collections.ArrayList();
        //
        ButtonBase btn;
        // アイテム売却ボタン
        btn = ButtonManager.getInstance().createButton(
            _baseMc.getChildByTree("baseMc.MenuBtn1"),
            this.cbButton,
            null,
            null
        );
        // Ids 2 and 3 are stored in _selectMenuId on click, and SellShopMain compares list types
        // against the same values.
        btn.setId(2);
        _aButton.Add(btn);
        // 装備売却ボタン
        btn = ButtonManager.getInstance().createButton(
            _baseMc.getChildByTree("baseMc.MenuBtn2"),
            this.cbButton,
            null,
            null
        );
        btn.setId(3);
        _aButton.Add(btn);
        // テキスト表示
        TextControl.setText(_baseMc.getChildByTree("baseMc.MenuBtn1.BtnTextMc.textDt"), _commonSet.getMessage(2), false, true, null);
        TextControl.setText(_baseMc.getChildByTree("baseMc.MenuBtn2.BtnTextMc.textDt"), _commonSet.getMessage(3), false, true, null);
        // メニュー操作不能
        setEnableMenuButton(false);
    }
    // メニューボタン操作
    private void setEnableMenuButton(bool bEnable)
    {
        foreach (ButtonBase btn in _aButton)
            btn.enable(bEnable);
    }

    private void setMessageWindow(string text, bool bWait = false, ZnCallback.DefaultCallback cbMessageEnd = null)
    {
        // The window title is message 566, the same id as the top bar's title.
        _mesWnd.startMessage(new AsPoint(0, 0), false, MessageManager.getInstance().getMessage(566), new System.Collections.ArrayList { text }, 56, bWait, cbMessageEnd, null);
    }

    // 
    // インコールバック
    // 
    private void cbMenuIn(InStayOutClip iso)
    {
        // cbMenuIn calls this without a null check, so open must receive a callback.
        _cbMenuOpen();
        setEnableMenuButton(true);
    }
    private void cbEndCloseMessage()
    {
        if (_cbSellShopEnd != null)
            _cbSellShopEnd();
        // Cleared after the call, so the farewell reaches the owner once.
        _cbSellShopEnd = null;
    }
    // 
    // ボタンコールバック
    // 
    private void cbButton(ButtonBase btn, AsPoint pos)
    {
        setEnableMenuButton(false);
        _cbTopbarEnable(false);
        // The out-animation started next makes m_bEnd true, which SellShopMain polls before
        // opening the list.
        _selectMenuId = btn.m_id;
        _iso.startOut(null, false);
        _mesWnd.close(null);
    }
}
