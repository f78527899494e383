/*
 * Shows the detail popup for one mail and runs it from opening to closing. The constructor fills
 * the popup's clips from the MailInfo (layout label, type icon, sender, title, receive limit, body
 * text in the scroll list) and creates the buttons disabled. After run(), each control() call
 * advances a phase machine: it asks the MailboxManager to open the mail, writes a confirmation or
 * status message once that finishes, plays the "in" animation, enables the buttons, and on close
 * plays "out" until DONE. Callers poll isDone() and isTeamInfoOpen(), and call release()
 * afterwards. The attachment icon loads asynchronously, and _cbLoaded sizes it when the PNG
 * arrives.
 */
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.net;

/// <summary>
/// The scroll view base is built on popupMailMc.listMc, and the constructor adds the mail body to
/// it as its single item.
/// </summary>
public class MailDetailHelper : ScrollViewBase
{
    private static string _RECIEVETEXT_COLOR_NORMAL = "<color 0x000080>";
    private static string _RECIEVETEXT_COLOR_ERROR  = "<color 0xFF0000>";

    /// <summary>
    /// Phases normally go IDLE, LOAD_DATA, OPEN, PRE_SELECT, SELECT, CLOSE, DONE; each is entered
    /// once through _changePhase and then polled through control().
    /// </summary>
    private const int   _PHASE_INVALID = -1;
    private const int   _PHASE_IDLE    = 0;
    private const int   _PHASE_LOAD_DATA  = 1;
    private const int   _PHASE_OPEN       = 2;
    private const int   _PHASE_PRE_SELECT = 3;
    private const int   _PHASE_SELECT     = 4;
    private const int   _PHASE_TEAM_INFO  = 5;
    private const int   _PHASE_CLOSE      = 6;
    private const int   _PHASE_DONE     = 7;

    /// <summary>
    /// Item and monster mark which attachment kinds place a loaded icon at IconNull; the icon
    /// labels are frames of mailTypeIcon picked from m_iconId or m_isImportant.
    /// </summary>
    private const string _LABEL_ITEM                = "item";
    private const string _LABEL_MONSTER             = "monster";
    private const string _LABEL_ICON_OPERATION      = "icon1";
    private const string _LABEL_ICON_QUEST          = "icon2";
    private const string _LABEL_ICON_LOGIN          = "icon4";
    private const string _LABEL_ICON_OTHER          = "icon5";
    private const string _LABEL_ICON_CARAVAN        = "icon6";
    private const string _LABEL_ICON_IMPORTANT      = "important";
    private const int    _MULTI_LINE_COUNT  = 9;


    MovieClip       _popupMc;
    MailboxManager  _mailboxManager = null;

    MailInfo        _mailInfo;
    
    Sprite          _iconParent;
    /// <summary>
    /// Width of the IconNull placeholder; _cbLoaded scales the bitmap so its longer side matches
    /// this value.
    /// </summary>
    float           _iconSize;
    PngImageLoader  _loader;

    ButtonBase      _closeButton;
    ButtonBase      _decideButton;
    ButtonBase      _urlButton;
    /// <summary>
    /// URL taken from the mail body; the link button is shown in SELECT only when this is not
    /// empty.
    /// </summary>
    string          _url;

    int             _phase;
    /// <summary>
    /// Frame countdown for PRE_SELECT, set to 5 when that phase starts.
    /// </summary>
    int             _step;

    /// <summary>
    /// Value of m_isReceived taken before openMail, so _control_LOAD_DATA can compare it with the
    /// value after the open finishes.
    /// </summary>
    bool            _isReceived;
    /// <summary>
    /// Set when the detail button is pressed; callers read it through isTeamInfoOpen once the popup
    /// is done.
    /// </summary>
    bool            _bTeamInfoOpen;

    /// <summary>
    /// Requires a non-null base clip, manager and mail, plus the child clips asserted below; it
    /// only builds the display, and no request is sent until run() starts LOAD_DATA.
    /// </summary>
    public MailDetailHelper(DisplayObject baseMc, MailboxManager mailboxManager, MailInfo mailInfo) : base((baseMc.getChildByTree("popupMailMc.listMc") as DisplayObjectContainer), null, null, null, 0)
    {
        DebugUtil.assert(null != baseMc          ,"MailDetailHelper.as:92");
        DebugUtil.assert(null != mailboxManager  ,"MailDetailHelper.as:93");
        DebugUtil.assert(null != mailInfo        ,"MailDetailHelper.as:94");


        
        _popupMc        = baseMc as MovieClip;
        
        this._mailboxManager = mailboxManager;
        this._mailInfo = mailInfo;

        this._bEnable  = true;
        this._bTeamInfoOpen = false;

        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.newIconMc")      ,"MailDetailHelper.as:104");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.mailTypeIcon")   ,"MailDetailHelper.as:105");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.senderNameMc")   ,"MailDetailHelper.as:106");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.mailTitleMc")    ,"MailDetailHelper.as:107");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.receiptTimeMc")  ,"MailDetailHelper.as:108");
                                                                                
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.mailConfirmTextMc")     ,"MailDetailHelper.as:112");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.endbtn")            ,"MailDetailHelper.as:113");
        DebugUtil.assert(null != _popupMc.getChildByTree("popupMailMc.endbtn.textMc")     ,"MailDetailHelper.as:114");

        // Team prize mails use the "team" layout, the one that holds detailBtn, which is wrapped
        // further down only for this category.
        if (_mailInfo.m_presentCategory == (int)MailPresentCategory.PRESETN_TEAM_PRIZE)
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc"),"team");
        else
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc"),"normal");
 
       //アイコン差し替え
       MovieClip att=null;
       String attString=String.Empty;
       // Item-type and monster-type attachments keep IconNull as the anchor for the loaded icon;
       // every other mail type just hides the placeholder.
       switch(_mailInfo.m_divtype)
       {
         case   (int)MailType.MT_ATTACH_ITEM  :
         case   (int)MailType.MT_ATTACH_ITEM2 :
         case   (int)MailType.MT_ATTACH_STAMP :
         case   (int)MailType.MT_ATTACH_EQUIP :
            attString = _LABEL_ITEM;
            break;
        
         case   (int)MailType.MT_ATTACH_PAWN  :
         case   (int)MailType.MT_ATTACH_MONST :
         case    (int)MailType.MT_ATTACH_TEAM_LEVELUP:
            attString = _LABEL_MONSTER ;
            break;
        
         default:
            // Mail types without an attachment icon hide the icon placeholder.
            _popupMc.getChildByTree("popupMailMc.IconNull").visible=false;
            break;
       }
        
       // att stays null unless the switch found an attachment kind, so the icon load below also
       // needs one of those mail types.
       if(attString != String.Empty)
       {
            att =_popupMc.getChildByTree("popupMailMc.IconNull") as MovieClip;
            //アイコンの非表示
            att.visible=false;
       }

       string filename = MailboxUtility.getAttachmentSmallIconFilenameByMailInfo(mailInfo);

       //添付品アイコンを持っていたら
       if (filename!=null && filename.Length>0 && att != null)
       {
            //アイコン取得
            _iconSize=att.width;

            // The holder sits at the placeholder's position, and _cbLoaded centres the bitmap on
            // that point.
            _iconParent  = new Sprite();
            _iconParent.x = att.x;
            _iconParent.y = att.y;
            
            // Inserting at att's index puts the icon in the placeholder's slot in the parent's
            // draw order.
            att.parent.addChildAt(_iconParent,att.parent.getChildIndex(att));

            // The PNG arrives later through _cbLoaded, which needs _iconSize to be set first, as
            // it is above.
            this._loader = new PngImageLoader(filename,_cbLoaded);
            _iconParent.addChild(_loader);
       }
        

        bool          pawn  = false;

        // The monster frame and seat show only for MT_ATTACH_MONST and MT_ATTACH_TEAM_LEVELUP;
        // every other type hides them.
        if    (_mailInfo.m_divtype == (int)MailType.MT_ATTACH_MONST ||
               _mailInfo.m_divtype == (int)MailType.MT_ATTACH_TEAM_LEVELUP )
               pawn =true;

        _popupMc.getChildByTree("popupMailMc.monsFrameMc").visible=pawn;
        _popupMc.getChildByTree("popupMailMc.monsSeatMc").visible=pawn;


        if (_mailInfo .m_isNew == true)
        {
            _popupMc.getChildByTree("popupMailMc.newIconMc").visible = true;
        }
        else
        {
            _popupMc.getChildByTree("popupMailMc.newIconMc").visible = false;
        }
        
       // m_iconId 0, 1, 3 and 4 pick a label; id 4 keeps whatever text the frame has, and any
       // other id hits the assert.
       if( mailInfo .m_iconId == 0)
       {
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc.mailTypeIcon"), _LABEL_ICON_OPERATION);
            TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailTypeIcon.textMc.textDt"), MessageManager.getInstance() .getMessage(1217), false);
       }
       else if (mailInfo .m_iconId == 1)
       {
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc.mailTypeIcon"), _LABEL_ICON_QUEST);
            TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailTypeIcon.textMc.textDt"), MessageManager.getInstance() .getMessage(1218), false);
       }
       else if (mailInfo .m_iconId == 3)
       {
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc.mailTypeIcon"), _LABEL_ICON_CARAVAN);
            TextControl.setIdText(_popupMc.getChildByTree("popupMailMc.mailTypeIcon.textMc.textDt"),1783, false);
       }
       else if (mailInfo .m_iconId == 4)
       {
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc.mailTypeIcon"), _LABEL_ICON_OTHER);
       }
       else
       {
            DebugUtil.assert(false ,"MailDetailHelper.as:156");
       }

       // This runs after the m_iconId chain, so an important mail overrides both the label and the
       // text set there.
       if (mailInfo .m_isImportant == true)
       {
            ZnUtils.StopLabel(_popupMc.getChildByTree("popupMailMc.mailTypeIcon"), _LABEL_ICON_IMPORTANT);
            TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailTypeIcon.textMc.textDt"), MessageManager.getInstance() .getMessage(1220), false);
       }

        TextControl.setText(_popupMc.getChildByTree("popupMailMc.senderNameMc.textDt"),_mailInfo.m_sender, false);

        TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailTitleMc.textDt"),mailInfo .m_subject, false);
        
        // The limit text shown in receiptTimeMc is derived from the send time, not from a stored
        // deadline.
        String limitString = MailboxUtility.createReceiveLimitString(mailInfo .m_sendTime);
        TextControl.setText(_popupMc.getChildByTree("popupMailMc.receiptTimeMc.textDt"),limitString, false);

        // URLを取得する
        _url = MailboxUtility.getEmbeddedUrl(mailInfo.m_body);
        
        // -----------------------------------------------------------
        string str = MailboxUtility.convertMailText(mailInfo .m_body);
        
        // スクロール.
        MovieClip mc = ResourceManager.getInstance() .createResource("textListMc",MailboxMenu.UI_MAILBOX_SWF);
        // The body becomes one scroll item; adding it sets the scroll size checked just below.
        _addItem(new MailboxScrollItem(mc, str));

        //表示してないので矢印も要らないだろう
        if(_calcTouchScroll .m_scrollSize == 0)
        {
            // A scroll size of 0 means the body fits, so both bar clips are hidden and scrolling
            // is turned off.
            _popupMc.getChildByTree("popupMailMc.listMc.scrollBarMc").visible = false;
            _popupMc.getChildByTree("popupMailMc.listMc.scrollBarBgMc").visible = false;
            
            enable(false);
        }
        // -----------------------------------------------------------------------
        // ボタンのハイライトとか.
        
        _closeButton = new ButtonBase(_popupMc.getChildByTree("popupMailMc.endbtn"), 
                                      _clickButtonCallback, null,null,null);
        // Buttons stay disabled here and are only registered with ButtonManager and enabled in
        // _changePhase_SELECT.
        _closeButton.enable(false);
        TextControl.setText(_popupMc.getChildByTree("popupMailMc.endbtn.textMc.textDt"), MessageManager.getInstance().getMessage(1226), false);

        // パーティ情報は下のボタンで見る
        if (_mailInfo.m_presentCategory == (int)MailPresentCategory.PRESETN_TEAM_PRIZE)
        {
            // For other categories _decideButton stays null, which the SELECT, CLOSE and release
            // code checks for.
            _decideButton = new ButtonBase(_popupMc.getChildByTree("popupMailMc.detailBtn"), 
                                           _clickButtonCallback, null,null,null);
            _decideButton.enable(false);
            TextControl.setText(_popupMc.getChildByTree("popupMailMc.detailBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1216), false);
        }
   
        // URL
        _urlButton = new ButtonBase(_popupMc.getChildByTree("popupMailMc.linkBtn"), 
                                    _clickButtonCallback, null,null,null);
        // The link button is hidden until SELECT finds a non-empty _url.
        _urlButton.enable(false);
        _urlButton.movie.visible = false;
        TextControl.setText(_popupMc.getChildByTree("popupMailMc.linkBtn.textMc.textDt"), MessageManager.getInstance().getMessage(1223), false);

        // The popup waits in IDLE until run() is called.
        _phase = _PHASE_IDLE;
    }

    public override void release()
    {
        // Each button is removed from ButtonManager and nulled, so a second release skips them.
        base.release();
        if (_closeButton != null) {
            ButtonManager.getInstance().delButton(_closeButton, true);
            _closeButton = null;
        }

        if (_decideButton != null) {
            ButtonManager.getInstance().delButton(_decideButton, true);
            _decideButton = null;
        }

        if (_urlButton != null) {
            ButtonManager.getInstance().delButton(_urlButton, true);
            _urlButton = null;
        }

        // _iconParent is only detached and cleared when it has a parent; the loader is released on
        // its own.
        if (_iconParent != null && _iconParent.parent != null )
        {
            _iconParent.parent.removeChild(_iconParent);
            _iconParent = null;
        }
        
        if (_loader != null )
        {
            _loader.release();
            _loader = null;
        }
        
        _popupMc            = null;
        _mailboxManager     = null;
        _mailInfo           = null;
        
    }

    public MailInfo m_mailInfo
    {
        get { return _mailInfo; }
    }

    // ----------------------------------------------------
    // 戻り値をbooleanにしているのは特に意味はない.
    public bool run()
    {
        // Only a call made while in IDLE starts loading and returns true; later calls return false
        // and change nothing.
        if (_phase == _PHASE_IDLE) {
            _changePhase(_PHASE_LOAD_DATA);
            return true;
        }

        return false;
    }
    
    public void close()
    {
        // Closing from outside is only accepted in SELECT, the phase where the buttons were pushed
        // to ButtonManager.
        if (_phase == _PHASE_SELECT)
            _changePhase(_PHASE_CLOSE);
    }

    public bool isDone()
    {
        if (_phase == _PHASE_DONE)
            return true;
        return false;
    }

    public bool isTeamInfoOpen()
    {
        // For mails that are not team prizes this is false whatever the flag holds.
        if (_mailInfo .m_presentCategory == (int)MailPresentCategory.PRESETN_TEAM_PRIZE)
            return _bTeamInfoOpen; 
        return false;
    }

    // ----------------------------------------------------
    // 状態変更.
    void _changePhase(int phase)
    {
        // Asking for the current phase does nothing, so an entry handler never runs twice in a
        // row; a value without a case only sets the field.
        if (_phase != phase) {
            _phase = phase;
            switch (_phase) {
            case _PHASE_IDLE:         _changePhase_IDLE();          break;
            case _PHASE_LOAD_DATA:    _changePhase_LOAD_DATA();     break;
            case _PHASE_OPEN:         _changePhase_OPEN();          break;
            case _PHASE_PRE_SELECT:   _changePhase_PRE_SELECT();    break;
            case _PHASE_SELECT:       _changePhase_SELECT();        break;
            case _PHASE_CLOSE:        _changePhase_CLOSE();         break;
            case _PHASE_DONE:         _changePhase_DONE();          break;
            }
        }
    }

    // -----------------------------------------------------
    // 制御.
    public override void control()
    {
        // The base scroll logic runs first, then the handler for the current phase, once per call.
        base.control();

        switch (_phase) {
        case _PHASE_IDLE:         _control_IDLE();          break;
        case _PHASE_LOAD_DATA:    _control_LOAD_DATA();     break;
        case _PHASE_OPEN:         _control_OPEN();          break;
        case _PHASE_SELECT:       _control_SELECT();        break;
        case _PHASE_PRE_SELECT:   _control_PRE_SELECT();    break;
        case _PHASE_CLOSE:        _control_CLOSE();         break;
        case _PHASE_DONE:         _control_DONE();          break;
        }
    }
    // 待機中.
    void _changePhase_IDLE() {}
    void _control_IDLE() {}
    //　読み込み.
    void _changePhase_LOAD_DATA()
    {
        // The flag is copied before openMail so the later check can tell whether the mail was
        // received before this opening.
        _isReceived = _mailInfo.m_isReceived;
        _mailboxManager.openMail(_mailInfo);
    }

    void _control_LOAD_DATA()
    {
        // Polled every frame until the manager reports that the open finished; after that the
        // message is written and OPEN starts on the same call.
        if (_mailboxManager.isFinishedOpenMail() == true) {
            string str = string.Empty;
            
            if(_mailInfo.m_isReceived == true)
            {
               // Operation mails, and mails already received before opening that are not monster
               // or team-levelup types, get an empty confirmation line.
               if(_mailInfo.m_presentCategory == (int)MailPresentCategory.PRESENT_OPERATION  ||
                  (_isReceived  &&  _mailInfo.m_divtype != (int)MailType.MT_ATTACH_MONST &&
                                    _mailInfo.m_divtype != (int)MailType.MT_ATTACH_TEAM_LEVELUP   ))
               {
                    TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailConfirmTextMc.textDt"), string.Empty, false);
               }
               else
               {
                    //受け取り済みだと、取得メールが帰ってこない？
                    string itemName = MailboxUtility.createAttachmentNameTextByMailInfo(_mailInfo);
                    // The name and count texts are built from the MailInfo, and the message chosen
                    // by m_divtype below uses them.
                    string itemNum  = MailboxUtility.createAttachmentNumTextByMailInfo(_mailInfo, false);

                    switch(_mailInfo.m_divtype)
                    {
                        case  (int)MailType.MT_ATTACH_ITEM      :
                        case  (int)MailType.MT_ATTACH_ITEM2     :
                            str = Printf.printf(MessageManager.getInstance().getMessage(1227),itemName ,itemNum);
                            break;
                        case  (int)MailType.MT_ATTACH_PAWN     :
                            str = Printf.printf(MessageManager.getInstance().getMessage(1228),itemName);
                            break;
                        case  (int)MailType.MT_ATTACH_STAMP    :
                            str = Printf.printf(MessageManager.getInstance().getMessage(1228),itemName);
                            break;
                        case  (int)MailType.MT_ATTACH_EQUIP     :
                            // Equipment with an m_expire above 0 uses message 1269, which takes
                            // the item name twice; otherwise it uses 1228 like pawns and stamps.
                            ProfileItemData pItem = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_mailInfo.m_item.item);
                            if (pItem.m_expire > 0) {
                                // アイテム獲得、装備解除の確認表示
                                str = Printf.printf(MessageManager.getInstance().getMessage(1269), itemName, itemName);
                            }
                            else
                                str = Printf.printf(MessageManager.getInstance().getMessage(1228), itemName);
                            break;
                                
                        case  (int)MailType.MT_ATTACH_TEAM_LEVELUP:
                            // A held reply gives 1259; an accepted reply whose team id equals
                            // m_myTeamId gives 1260; any other case, including a null m_teamInfo,
                            // gives 1261.
                            if(_mailInfo.m_teamReplyStatus == ConstDefine.TEAM_MAIL_REPLY_HOLD)
                            {
                                str = MessageManager.getInstance().getMessage(1259);
                            }
                            else if(_mailInfo.m_teamReplyStatus == ConstDefine.TEAM_MAIL_REPLY_ACCEPT &&
                                    _mailInfo.m_teamInfo != null &&
                                    AScomp.toString(_mailInfo.m_teamInfo["id"]) == _mailboxManager.m_myTeamId)
                            {
                                // 自分がメンバーならそのままの文言でいいはず＝＞ミスチェック回避
                                str = MessageManager.getInstance().getMessage(1260);
                            }
                            else
                            {
                                str = MessageManager.getInstance().getMessage(1261);
                            }
                            break;
                        case  (int)MailType.MT_ATTACH_MONST    :
                            str = string.Empty;
                            break;
                        default:
                            DebugUtil.assert(false ,"MailDetailHelper.as:295");
                            break;
                    }
                    
                    str=ZnUtils.str2zenkaku(str);
                    TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailConfirmTextMc.textDt"), str, false);
                }
            }
            else  // 期限外のとき
            {
                // A mail that is still not received after the open gets its text from the
                // manager's status: 3 and 4 have their own messages, and any other value falls
                // back by mail type.
                int status = _mailboxManager.getOpenMailStatus();
                switch (status)
                {
                case 3:
                    str = MessageManager.getInstance().getMessage(1285);
                    break;
                case 4:
                    // The end time from getBridgeStopEndTime is multiplied by 1000 before it
                    // becomes an AsDate, whose fields then fill the placeholders of message 1286.
                    AsDate date = new AsDate(AScomp.toDouble(_mailboxManager.getBridgeStopEndTime()) * 1000);					
                    str = MessageManager.getInstance().getMessage(1286);
                    str = AScomp.replace(str, new RegexPack("/year/", string.Empty), date.fullYear.ToString());
                    // The month is printed as date.month + 1, so a month value of 0 shows as 1.
                    str = AScomp.replace(str, new RegexPack("/month/", string.Empty), (date.month + 1).ToString());
                    str = AScomp.replace(str, new RegexPack("/date/", string.Empty), date.date.ToString());
                    // Time fields are padded to two digits, so 7 hours prints as "07".
                    str = AScomp.replace(str, new RegexPack("/hours/", string.Empty), Printf.printf("%02d", date.hours));
                    str = AScomp.replace(str, new RegexPack("/minutes/", string.Empty), Printf.printf("%02d", date.minutes));
                    str = AScomp.replace(str, new RegexPack("/seconds/", string.Empty), Printf.printf("%02d", date.seconds));
                    break;
                default:
                    // Pawn attachments use message 1266; every other type uses 1264.
                    if (_mailInfo.m_divtype == (int)MailType.MT_ATTACH_PAWN)
                        str = MessageManager.getInstance().getMessage(1266);
                    else
                        str = MessageManager.getInstance().getMessage(1264);
                    break;
                }

				// 日付が入っている場合もあるので、全体に通常の色をいれる
                str = str.Replace("\n","\n"+TextControl.createColorTag(0xF6C577));
                // Together with the newline replacement above, every line starts with the same
                // colour tag, so "A\nB" becomes tag + "A\n" + tag + "B".
                str = TextControl.createColorTag(0xF6C577) + str;
               
                TextControl.setText(_popupMc.getChildByTree("popupMailMc.mailConfirmTextMc.textDt"), str, false);
            }
            // OPEN starts once the open finishes, whichever message was written.
            _changePhase(_PHASE_OPEN);
        }
    }
    // 開く.
    void _changePhase_OPEN()
    {
        // Playing "in" starts the open animation; _control_OPEN waits for it to reach the "stay"
        // label.
        ZnUtils.playLabel(_popupMc, "in");
    }

    void _control_OPEN()
    {
        // SELECT is not entered directly, so the sound and frame delay of PRE_SELECT run first.
        if (_popupMc.currentLabel == "stay")
            _changePhase(_PHASE_PRE_SELECT);
    }
    
    void _changePhase_PRE_SELECT()
    {
        AsSoundManager.getInstance().playSe(42, 1f, 2, 0);
        // With 5, _control_PRE_SELECT counts 5 to 0 over five calls and switches to SELECT on the
        // sixth.
        _step = 5;
    }

    void _control_PRE_SELECT()
    {
        // The check comes before the decrement, so a start of 0 would switch on the first call.
        if (_step <= 0) {
            _changePhase(_PHASE_SELECT);
        } else {
            --_step;
        }
    }

    // 選択中.
    void _changePhase_SELECT()
    {
        // push opens a new button layer for this popup; _changePhase_CLOSE pops it, so CLOSE must
        // follow SELECT, which close() and the buttons (enabled only here) ensure.
        ButtonManager.getInstance().push();
        ButtonManager.getInstance().addButton(_closeButton, 1, false);
        _closeButton.enable(true);
        ButtonManager.getInstance().updateOnMouse();

        if (_decideButton != null)
        {
            ButtonManager.getInstance().addButton(_decideButton, 1, false);
            // The detail button is registered but only clickable while the team reply is still on
            // hold.
            _decideButton.enable(_mailInfo.m_teamReplyStatus == ConstDefine.TEAM_MAIL_REPLY_HOLD);
        }

        // The link button is registered and shown only when the body had a URL.
        if( _url != string.Empty)
        {
            ButtonManager.getInstance().addButton(_urlButton, 1, false);
            _urlButton.enable(true);
            _urlButton.movie.visible = true;
        }
    }
    
    void _control_SELECT()
    {
        
    }

    void _changePhase_CLOSE()
    {
        // Pops the layer pushed in _changePhase_SELECT, then disables every button so no click
        // arrives during the "out" animation.
        ButtonManager.getInstance().pop();
        _closeButton.enable(false);
        if (_decideButton != null)
        {
            _decideButton.enable(false);
        }
        _urlButton.enable(false);
        _urlButton.movie.visible = false;
        ZnUtils.playLabel(_popupMc,"out");
    }

    void _control_CLOSE()
    {
        // DONE comes only after the "out" animation reaches its "end" label.
        if (_popupMc.currentLabel == "end")
            _changePhase(_PHASE_DONE);
    }

    void _changePhase_DONE() {}
    void _control_DONE() {}

    void _clickButtonCallback(ButtonBase buttonBase, AsPoint point)
    {
        // Callbacks are matched by button reference; close and detail both end in CLOSE.
        if (buttonBase == _closeButton) {
            _changePhase(_PHASE_CLOSE);
        }
        else if (buttonBase == _decideButton)
        {
            // パーティ参加どうする、へ.
            _bTeamInfoOpen = true;
            // The flag is set before closing so it is already true when the caller sees isDone().
            _changePhase(_PHASE_CLOSE);
        }
        else if(buttonBase == _urlButton)
        {
            // The URL opens in a new window through navigateToURL, and the popup stays in SELECT.
            URLRequest url = new URLRequest(_url);
            AScomp.navigateToURL(url, "_blank");
        }
    }

    // PNGのロード完了時
    protected void _cbLoaded(PngImageLoader loader)
    {
        Bitmap  bmp = loader.m_bmp;

        // The longer side is scaled to _iconSize; with a size of 80 and a 160x120 bitmap, width is
        // longer and the scale is 0.5, giving 80x60.
        float scaleBase=1.0f;
        if (bmp.width > bmp.height) {
            scaleBase = _iconSize / bmp.width;
        } else {
            scaleBase = _iconSize / bmp.height;
        }
        
        // The offsets are half the scaled size, so that 80x60 bitmap sits at (-40, -30) and is
        // centred on the holder's origin at the placeholder's position.
        bmp.x = -bmp.width*scaleBase/2;
        bmp.y = -bmp.height*scaleBase/2;

        bmp.scaleX=scaleBase;
        bmp.scaleY=scaleBase;
    }

    private int _getLineCountByString(string str) {
        // Starts at 1 and adds one per "\n", so an empty string gives 1 and "a\nb" gives 2.
        int res = 1;
        for (int i = 0; i < str.Length; i++) {
            string ch = AScomp.charAt(str, i);
            if (ch == "\n")
                res++;
        }
        return res;
    }
}
