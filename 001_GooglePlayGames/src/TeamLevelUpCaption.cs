/*
 * Shows the team level-up caption: it loads Team/UI_team.swf and sound effect 10, plays an open
 * animation showing how many levels were gained, then opens a character message window with the
 * level-up text and any shop item categories newly on sale, and finally closes. _step runs a
 * phase's entry action once; control polls the current phase, then ticks the message window and
 * the base WindowInStayOut. LOADING moves to IN once resources are loaded, IN to STAY when the
 * sound has stopped and the window clip is on "stay", STAY to OUT after the message window is
 * decided and closed, and OUT to END once the base reports closed. _cbMeEnd runs once after the
 * sound ends.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using pumpkin.display;
using pumpkin.swf;

public sealed class TeamLevelUpCaption : WindowInStayOut, ITeamWindowComponent
{
    private enum _PHASE
    {
        NONE,
        LOADING,
        IN,             // 演出
        STAY,           // コメント表示中
        OUT,
        END
    }
    private const string _SWF_RESOURCE_PATH = "Team/UI_team.swf";
    private const string _MC_NAME = "lvupMc";
    /// <summary>
    /// The number clip has three digit slots, n0 to n2.
    /// </summary>
    private const int _LEVEL_UP_MAX_DIGIT = 3;
    
    private _PHASE _phase;
    private DisplayObjectContainer _parent;
    private DisplayObjectContainer _levelUpMc;
    private int _currentLevel;                                  // 現在のレベル
    /// <summary>
    /// The number of levels gained; the gained range runs from _currentLevel - _diffLvl + 1 up to
    /// _currentLevel.
    /// </summary>
    private int _diffLvl;
    private ProfileTeamItemManager _itemManager;
    private ButtonManager _buttonManager;
    private CharaWnd _lvlUpMsgWnd;     // メッセージウィンドウ
    private ZnCallback.DefaultCallback _cbMeEnd;
    
    public TeamLevelUpCaption(ButtonManager buttonManager, DisplayObjectContainer parent, int currentLvl, int diffLvl, ProfileTeamItemManager itemManager, ZnCallback.DefaultCallback cbMeEnd = null) : base(0) {
        this._buttonManager = buttonManager;
        this._parent = parent;
        this._itemManager = itemManager;
        this._currentLevel = currentLvl;
        this._diffLvl = diffLvl;
        this._cbMeEnd = cbMeEnd;

        // Loading starts in the constructor; _phase starts at NONE, so the guard in _step does not
        // skip it.
        _step(TeamLevelUpCaption._PHASE.LOADING);
    }

    public override bool m_bClosed
    {
        get {
            // Adds the LOADING check to the base state, so an owner polling m_bClosed does not see
            // the caption as closed while resources load.
            return base.m_bClosed && _phase != TeamLevelUpCaption._PHASE.LOADING;
        }
    }

    /// <summary>
    /// 解放処理
    /// </summary>
    public override sealed void release()
    {
        // The message window is released first, then the clips are detached, and base.release runs
        // last.
        if (this._lvlUpMsgWnd != null)
        {
            _lvlUpMsgWnd.release();
            _lvlUpMsgWnd = null;
        }
        
        if (_wndMc != null)
        {
            ZnUtils.removeParent(_wndMc);
        }
        
        if (this._levelUpMc != null)
        {
            ZnUtils.removeParent(this._levelUpMc);
            this._levelUpMc = null;
        }

        this._cbMeEnd = null;
        
        this._buttonManager = null;
        this._parent = null;

        base.release();
    }

    /// <summary>
    /// The body is empty, so enabling or disabling has no effect on this caption.
    /// </summary>
    public void enable(bool bEnable)
    {
        
    }

    /// <summary>
    /// 表示物生成
    /// </summary>
    private void _setup()
    {
        // リソースのセットアップ
        _levelUpMc = ResourceManager.getInstance().createResource(_MC_NAME, _SWF_RESOURCE_PATH);
        // The digit-count label is set before the clip is added to the parent.
        _changeLabel(_levelUpMc, _diffLvl);
        _parent.addChild(_levelUpMc);

        // ウィンドウのセットアップ
        var wndMc = _levelUpMc.getChildByName("baseMc") as MovieClip;
        // _setWndMc sets the base's _wndMc, which the next lookup reads, so this order matters.
        _setWndMc(wndMc);
        
        // 数字描画
        var levelUpNum = ((DisplayObjectContainer)_wndMc).getChildByName("lvupnum") as DisplayObjectContainer;
        _createNumberMc(levelUpNum);
    }

    /// <summary>
    /// 数字の変更
    /// </summary>
    private void _changeLabel(DisplayObject levelUpMc, int diffLevel)
    {
        // A gain of 12 selects "lv10"; 100 or more selects "lv100", and 1 to 9 selects "lv1".
        if (diffLevel >= 100)
        {
            ZnUtils.StopLabel(levelUpMc, "lv100");
        }
        else if (diffLevel >= 10)
        {
            ZnUtils.StopLabel(levelUpMc, "lv10");
        }
        else
        {
            ZnUtils.StopLabel(levelUpMc, "lv1");
        }
    }

    /// <summary>
    /// 数字マークの描画
    /// </summary>
    private void _createNumberMc(DisplayObjectContainer levelUpNum)
    {
        var num = 0;
        // A gain of 12 gives "12": slot n0 goes to label "n1", n1 to "n2", and n2 is hidden by the
        // loop below.
        string lvlUpDiffLevel = _diffLvl.ToString();
        for (int i = 0; i < lvlUpDiffLevel.Length; i++)
        {
            var n = lvlUpDiffLevel[i];
            var nMc = levelUpNum.getChildByName("n" + num) as MovieClip;
            ZnUtils.StopLabel(nMc, "n" + n);
            ++num;
        }
        // Hides the slots left over after the digits.
        for (int i = num; i < _LEVEL_UP_MAX_DIGIT; i++)
        {
            var nMc = levelUpNum.getChildByName("n" + i) as MovieClip;
            nMc.visible = false;
        }
    }
    
    /// <summary>
    /// メッセージリスト
    /// </summary>
    private List<string> _createMessageList(int currentLevel, int diffLevel)
    {
        // With current level 15 and a gain of 3, the checked range is levels 13 to 15.
        var startLevel = currentLevel - diffLevel + 1;
        
        bool bHasAddShopItem = _itemManager.hasItemRangeLevel(startLevel, currentLevel);

        var message = new List<string>();
        message.Add(_createFirstMessage(diffLevel, bHasAddShopItem));
        if (bHasAddShopItem)
        {
            // Shop pages follow the first message, so the window shows them as later pages.
            message.AddRange(_createAddedShopItemPageList(currentLevel, diffLevel));
        }

        return message;
    }

    /// <summary>
    /// 一つ目のメッセージ
    /// </summary>
    private string _createFirstMessage(int diffLevel, bool bHasAddShopItem)
    {
        var msg = MessageManager.getInstance().getMessage(2347);     // チームレベルが上がりました！
        // The level gain is formatted into message 2347.
        msg = Printf.printf(msg, diffLevel);
        if (bHasAddShopItem)
        {
            msg += "\n" + MessageManager.getInstance().getMessage(2348);     // レベルアップによのショップアイテム販売種類の増加
        }
        return msg;
    }

    /// <summary>
    ///  レベルアップして増えたショップアイテムページ送リメッセージ
    /// </summary>
    private List<string> _createAddedShopItemPageList(int currentLevel, int diffLevel)
    {
        var startLevel = currentLevel - diffLevel + 1;
        var itemCategoryIdList = _itemManager.getItemCategoryListRangeLevel(startLevel, currentLevel);
        // Sorting by ID puts the names in ID order, and Distinct keeps only the first of any
        // repeated name.
        itemCategoryIdList.Sort();
        var message = itemCategoryIdList
            .Select(id => _itemManager.getItemCategoryData(id))
            .Select(category => category.m_name)
            .Distinct()
            .ToList();

        // Three category names go on each page.
        return _paging(message, 3);
    }

    /// <summary>
    ///  1Pageに何件移treeるか
    /// </summary>
    private List<string> _paging(List<string> aString, int pageSize)
    {
        var result = new List<string>();

        // Seven names with pageSize 3 give pages of 3, 3 and 1 names, each joined with newlines;
        // an empty list gives no pages.
        for (int i = 0; i * pageSize < aString.Count; ++i)
        {
            var tmpList = new List<string>();

            for (int j = 0; j < pageSize && i * pageSize + j < aString.Count; ++j)
            {
                tmpList.Add(aString[i * pageSize + j]);
            }

            result.Add(String.Join("\n", tmpList.ToArray()));
        }

        return result;
    }

    private void _step(_PHASE phase)
    {
        // Repeating the current phase does nothing, so entry actions run only once.
        if (_phase == phase)
        {
            return;
        }
        _phase = phase;

        // NONE and END have no entry action.
        switch (_phase)
        {
            case _PHASE.LOADING:
	            _stepLoading();
	            break;
            case _PHASE.IN:
	            _stepIn();
	            break;
            case _PHASE.STAY:
	            _stepStay();
	            break;
            case _PHASE.OUT:
	            _stepOut();
	            break;
        }
    }

    public sealed override void control()
    {
        switch (_phase)
        {
            case _PHASE.LOADING:
                _controlLoading();
                break;
            case _PHASE.IN:
                _controlIn();
                break;
            case _PHASE.STAY:
                _controlStay();
                break;
            case _PHASE.OUT:
                _controlOut();
                break;
        }
        
        // The message window is ticked after the phase logic, and base.control runs last.
        if (_lvlUpMsgWnd != null)
        {
            _lvlUpMsgWnd.control();
        }

        base.control();
    }

    private void _stepLoading()
    {
        ResourceManager.getInstance().load(_SWF_RESOURCE_PATH);
        // Sound effect 10 is loaded with the swf and played in _stepIn.
        AsSoundManager.getInstance().loadMeResource(10);
    }

    private void _controlLoading()
    {
        if (ResourceManager.getInstance().isLoaded() && AsSoundManager.getInstance().isLoaded())
        {
            _step(_PHASE.IN);
        }
    }

    private void _stepIn()
    {
        // Building the clips needs the loaded swf, so it happens here and not in the constructor.
        _setup();
        _startOpenAnim();
        AsSoundManager.getInstance().playMe(10, 1.0f);
    }

    private void _controlIn()
    {
        // This fires the callback as soon as the sound stops, even before the clip reaches "stay",
        // and clears it so it never runs twice.
        if (!AsSoundManager.getInstance().isPlayMe() && this._cbMeEnd != null)
        {
            this._cbMeEnd();
            _cbMeEnd = null;
        }
        // 演出が終了したかを監視
        if (!AsSoundManager.getInstance().isPlayMe() && _wndMc.currentLabel == "stay")
        {
            if (this._cbMeEnd != null)
            {
                this._cbMeEnd();
                _cbMeEnd = null;
            }
            _step(_PHASE.STAY);
        }
    }

    private void _stepStay()
    {
        // The message window is created only on entering STAY and shares the owner's button
        // manager.
        _lvlUpMsgWnd = new CharaWnd(0, 745, _buttonManager);
        _lvlUpMsgWnd.setParentAndPos(_parent, new AsPoint(AScomp.toFloat(CharaWnd.LARGE_R_CENTER_W), AScomp.toFloat(568)));
        // The message list is wrapped in an ArrayList for setMessage, and the decide callback
        // starts the close.
        _lvlUpMsgWnd.setMessage(new System.Collections.ArrayList(_createMessageList(this._currentLevel, this._diffLvl)), 2, new ZnCallback.CharWndCallback(this._cbLevelUpMsgWndDecide), false);
    }

    private void _controlStay()
    {
        
    }
    
    /// <summary>
    /// メッセージウィンドウが閉じれば閉じる
    /// </summary>
    private void _cbLevelUpMsgWndDecide(CharaWnd charWnd)
    {
        // OUT begins only after the message window's own close finishes, through this callback.
        charWnd.close((CharaWnd wnd) =>
        {
            _step(_PHASE.OUT);
        });
    }

    private void _stepOut()
    {
        _startCloseAnim();
    }

    private void _controlOut()
    {
        // Past LOADING, m_bClosed follows the base, so END waits for the close animation to
        // finish.
        if (m_bClosed)
        {
            _step(_PHASE.END);
        }
    }
}
