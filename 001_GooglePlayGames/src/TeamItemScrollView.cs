/*
 * Builds the rows of a team item shop list and the scrolling list that holds them. Each
 * TeamItemScroll lays out its movie clip in _afterLoad from the item's required level, the sale
 * flag and the bid data, then control refreshes a remaining-time text each frame for bought term
 * items until the time runs out. Hover and touch reach a row only while it is biddable, except the
 * detail button, which always answers. Selection and detail clicks go out through the callbacks
 * given at construction. TeamItemScrollView creates these rows and category rows, toggles their
 * disabled look around a selection and reports whether any bought row has expired.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// One row of the list: _bBid, decided in _afterLoad, gates hover, touch and disable handling, and
/// _bExpire latches once a term item's time has run out.
/// </summary>
public class TeamItemScroll : TeamItemScrollViewItemBase
{
    private const string _LABEL_ICON_FOREVER = "forever";
    private const string _LABEL_ICON_TERM = "term";
    private const string _LABEL_CONDITION_BAN = "ban";
    private const string _LABEL_CONDITION_FOREVER = "forever";
    private const string _LABEL_CONDITION_TERM = "term";
    /// <summary>
    /// Seconds per minute and per hour, used to split the remaining time into units.
    /// </summary>
    private const int _ONE_MINUTE = 60;
    private const int _ONE_HOUR = 3600;

    private ProfileTeamItem _profTeamItem;
    private TeamItemBidData _bidData;
    private bool _bBid;
    private bool _bSell;
    private bool _bExpire;
    private bool _bNew;
    private ButtonBase _detailBtn;

    private ScrollViewBase.CallbackFunc _cbSelect;
    private ScrollViewBase.CallbackFunc _cbDetail;

    //----------------------------------------------------.
    public TeamItemScroll(bool bSell, bool bNew, ProfileTeamItem profTeamItem, TeamItemBidData bidData
        , ScrollViewBase.CallbackFunc cbSelect, ScrollViewBase.CallbackFunc cbDetail)
        : base(ResourceManager.getInstance().createResource("teamSkillListBtnMc", "Team/UI_team.swf"))
    {
        _bSell = bSell;
        _bNew = bNew;
        _profTeamItem = profTeamItem;
        _bidData = bidData;

        _cbSelect = cbSelect;
        _cbDetail = cbDetail;

        _bExpire = false;

        // A row starts enabled only when the list is in selling mode.
        enable( bSell );
    }

    public ProfileTeamItem m_profTeamItem
    {
        get
        {
            return _profTeamItem;
        }
    }
    public TeamItemBidData m_bidData
    {
        get
        {
            return _bidData;
        }
    }
    public bool m_bExpire
    {
        get
        {
            // True only for an item whose bid is complete and whose countdown has reached zero;
            // the list's isExpire polls this.
            return _bExpire && null != _bidData && _bidData.m_bBidComplete;
        }
    }
    
    protected override bool m_bCanHandleDisable {
		get {
			// Rows that cannot be bid on keep the look set in _afterLoad, so setDisable ignores
			// them.
			return null != _mc && _bBid;
		}
	}

    //----------------------------------------------------.
    public override void release()
    {
        base.release();

        // The detail button exists only when the item has an explanation, so it may be null here.
        if (null != _detailBtn)
        {
            _detailBtn.release();
            _detailBtn = null;
        }

        _profTeamItem = null;
        _bidData = null;
        _cbSelect = null;
        _cbDetail= null;
    }

    public override void control()
    {
		// 有期限.
		if ( _isUpdateExpireTime() )
        {
			// Once _updateExpireTime latches _bExpire, _isUpdateExpireTime fails and the text
			// stops refreshing, leaving the zero time on screen.
			_updateExpireTime();
		}
        
        base.control();
    }

    //----------------------------------------------------.
    protected override void _afterLoad()
    {

        // The player's team level decides whether the item can be bought at all.
        ProfileTeamInfo profTeamInfo = ProfileSystem.m_profileUser.m_team;


        //-------------------------.
        _bBid = false;

        MovieClip conditionMc = _mc.getChildByName("conditionMc") as MovieClip;
        // Reset to the normal frame first; the level branch below may move it to disable.
        ZnUtils.StopLabel(_mc, "offMouse");

        // The level check wins over everything else: e.g. a required level of 10 with team level 8
        // shows the ban condition with 10, and _bBid stays false.
        if (_profTeamItem.m_requireLevel > profTeamInfo.m_teamInfo.m_level)
        {
            // 購入条件満たしていない.
            ZnUtils.StopLabel(_mc, "disable");

            conditionMc.visible = true;
            ZnUtils.StopLabel(conditionMc, _LABEL_CONDITION_BAN);
            TextControl.setIdText(conditionMc.getChildByTree("textMc.textDt"), 2291, false, true);

            TextControl.setText(conditionMc.getChildByTree("textMc.numDt")
                , ZnUtils.int2zen(_profTeamItem.m_requireLevel), false, true);

     
        }
        else
        {
            // Bid mode applies in selling mode when there is no bid or the bid is not complete; a
            // completed bid falls through to the term or forever display.
            if (_bSell
                && (null == _bidData || (null != _bidData && !_bidData.m_bBidComplete)))
            {
                _bBid = true;

                conditionMc.visible = false;

           
                TextControl.setIdText(_mc.getChildByTree("numMc.textDt"), 2293, false, true);

                // With no bid data, the shown bid amount is a fresh BigNum, printed alongside the
                // item price.
                BigNum num = (null != _bidData) ? _bidData.m_bidGold : new BigNum();
                string msg = MessageManager.getInstance().getMessage(2294);
                msg = Printf.printf(msg, num.GetString(false), _profTeamItem.m_price.GetString(false));

                TextControl.setText(_mc.getChildByTree("numMc.numDt"), msg, false, true);
            }
            else
            {
                conditionMc.visible = true;
                ZnUtils.StopLabel(conditionMc, (_profTeamItem.m_bTerm) ? _LABEL_CONDITION_TERM : _LABEL_CONDITION_FOREVER);

                //-----------.
                if (_profTeamItem.m_bTerm)
                {
                    ZnUtils.StopLabel(conditionMc, _LABEL_CONDITION_TERM);
                    // With no bid data, expireTime is 0, so the time clamps to zero and _bExpire
                    // latches at once.
                    _updateExpireTime();
                }
                else
                {
                    ZnUtils.StopLabel(conditionMc, _LABEL_CONDITION_FOREVER);
                    TextControl.setIdText(conditionMc.getChildByTree("textMc.textDt"), 2288, false, true);
                }
            }
        }

        // 売り切れ.
        MovieClip selloutMc = _mc.getChildByName("selloutMc") as MovieClip;
        bool bSellout = false;
        // Sold out is shown only in selling mode and only once the bid is complete.
        if (_bSell && null != _bidData)
        {
            bSellout = _bidData.m_bBidComplete;
        }
        selloutMc.visible = bSellout;

        // NEW.
        MovieClip newMc = _mc.getChildByName("newMc") as MovieClip;
        newMc.visible = _bNew;
        
        // itemName.
        TextControl.setText(_mc.getChildByTree("textMc.textDt"), _profTeamItem.m_name, false, true);


        // detailBtn.
        MovieClip detailBtnMc = _mc.getChildByName("detailBtn") as MovieClip;
        // An empty explanation hides the button instead of creating one, which is why _detailBtn
        // can stay null.
        if (_profTeamItem.m_explanation.Length > 0)
        {
            _detailBtn = new ButtonBase(_mc.getChildByName("detailBtn")
                , _cbClickDetailBtn, null, null, null);
            TextControl.setIdText(_detailBtn.getMc().getChildByTree("textMc.textDt"), 18, false, true);

            _addButton(_detailBtn);
        }
        else
        {
            detailBtnMc.visible = false;
        }

        
    }

    //----------------------------------------------------.
    protected bool _isUpdateExpireTime()
    {
        // Countdown refresh needs the row attached to a parent, a completed bid on a term item,
        // and no expiry seen yet.
        return (null != _baseSpr.parent && null != _bidData && _bidData.m_bBidComplete
            && _profTeamItem.m_bTerm && !_bExpire);
    }
    protected void _updateExpireTime()
    {
        MessageManager msgMng = MessageManager.getInstance();

        int expireTime = (null != _bidData) ? _bidData.m_expireTime : 0;

        int leftTimeSec = expireTime - ProfileSystem.getInstance().getNowEpochTime();
        // A past or current expiry clamps to zero and latches _bExpire; e.g. an expiry of 1000 at
        // now 1100 gives -100, shown as zero seconds.
        if (leftTimeSec <= 0)
        {
            leftTimeSec = 0;
            _bExpire = true;
        }

        // Seconds, minutes and hours: 5400 s gives 0, 30, 1 and shows
        // "1" plus the hour-level unit; only the largest nonzero unit is shown.
        int leftSec = AScomp.toInt(leftTimeSec % _ONE_MINUTE);
        int leftMin = AScomp.toInt((leftTimeSec % _ONE_HOUR) / _ONE_MINUTE);
        int leftHour = AScomp.toInt(leftTimeSec / _ONE_HOUR);

        string num = string.Empty;
        if (leftHour > 0)
        {
            num = ZnUtils.int2zen(leftHour) + msgMng.getMessage(121);
        }
        else if (leftMin > 0)
        {
            num = ZnUtils.int2zen(leftMin) + msgMng.getMessage(120);
        }
        else
        {
            num = ZnUtils.int2zen(leftSec) + msgMng.getMessage(119);
        }

        // The chosen number and unit are inserted into message 1877 and written to the condition
        // text.
        string msg = Printf.printf(msgMng.getMessage(1877), num);

        TextControl.setText(_mc.getChildByTree("conditionMc.textMc.textDt"), msg, false, true);
    

    }

    //----------------------------------------------------.
    protected override void _onMouseItem(AsPoint pos)
    {
        // The detail button gets the hover even on rows that are not biddable; everything else is
        // passed on only in bid mode.
        if (_isHitDetailBtn(pos))
        {
            _detailBtn.onButton(pos);
        }
        else if (_bBid)
        {
            base._onMouseItem(pos);
        }
    }
    private bool _isHitDetailBtn(AsPoint pos)
    {
        if (null == _detailBtn)
            return false;

        // Bounds are taken relative to the stage, so pos is compared in stage space.
        Rectangle rect = _detailBtn.movie.getBounds(_detailBtn.movie.stage);

        return rect.contains(pos.x, pos.y);
    }

	protected override void _offMouseItem() {
		if (!_bBid) {
			return;
		}
		base._offMouseItem();
	}

    protected override bool _touch()
    {
        // A touch does nothing unless the row is biddable and a select callback exists.
        if (!_bBid
            || null == _cbSelect)
            return false;

        AsPoint pos = InputManager.getInstance().getPoint();
        // Returns true only when the touch point hits the row clip and the callback has run.
        if ( AScomp.hitTestPoint(_mc, pos.x, pos.y) )
        {
            _cbSelect(this);

            return true;
        }

        return false;
    }
    protected override float _getScrollSize()
    {
        // Row height for scrolling comes from the selectBase child.
        return _mc.getChildByName("selectBase").height;
    }

    //----------------------------------------------------.
    // 外部処理のタイミングをコントロールしたい場合に使用.
    public void touchEnd()
    {
        _touchEnd(this);
    }

    //----------------------------------------------------.
    private void _cbClickDetailBtn(ButtonBase btn, AsPoint pos)
    {
        // The row passes itself, so the caller can read m_profTeamItem and m_bidData.
        if (null != _cbDetail)
            _cbDetail(this);
    }
}


/// <summary>
/// Holds TeamItemScroll and category rows, which are added through addItem and addCategoryItem.
/// </summary>
public class TeamItemScrollView : ScrollViewBase
{
    private TeamItemScroll _selectItem;

	//----------------------------------------------------.
	public TeamItemScrollView(MovieClip baseMc): base()
    {
		construct(baseMc, null, null, null, 0);

        // マスク.
        MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
        maskMc.setMaskTextureFilterMode(FilterMode.Bilinear);
    }
    public TeamItemScroll m_selectItem
    {
        get
        {
            return _selectItem;
        }
    }
    public float m_scrollPos
    {
        get
        {
            // Exposes the touch scroller's position so a caller can save and restore it.
            return _calcTouchScroll.m_scrollPos;
        }
        set
        {
            _calcTouchScroll.m_scrollPos = value;
        }
    }

    //--------------------------------------------------------.
    public override void release()
    {
        _selectItem = null;

        base.release();
    }
    public void addItem(bool bSell, bool bNew, ProfileTeamItem profTeamItem, TeamItemBidData itemBidData
        , ScrollViewBase.CallbackFunc cbItemSelect, ScrollViewBase.CallbackFunc cbItemDetail)
    {
        _addItem(_createItem(bSell, bNew, profTeamItem, itemBidData, cbItemSelect, cbItemDetail));
    }

    //--------------------------------------------------------.
    private TeamItemScroll _createItem(bool bSell, bool bNew, ProfileTeamItem profTeamItem, TeamItemBidData itemBidData
        , ScrollViewBase.CallbackFunc cbItemSelect, ScrollViewBase.CallbackFunc cbItemDetail)
    {
        TeamItemScroll item = new TeamItemScroll(bSell, bNew, profTeamItem, itemBidData, cbItemSelect, cbItemDetail);

        return item;
    }

    //--------------------------------------------------------.
    public override void enable(bool bEnable)
    {
        // Every row is toggled before the list itself.
        foreach (ScrollViewItemBase item in _aItem)
        {
            item.enable(bEnable);
        }

        base.enable(bEnable);
    }
    /// <summary>
    /// Category rows are disabled unless they are selectItem, so a null selectItem disables every
    /// category row. Item rows are all enabled when selectItem is null, and otherwise only the
    /// selected one is enabled. The loop stops at the first row of any other type.
    /// </summary>
    public void selectItemEnable(ScrollViewItemBase selectItem)
    {
        for (int i = 0; i < _aItem.Count; ++i)
        {
            ScrollViewItemBase scrollItem = _aItem[i] as ScrollViewItemBase;
            if (scrollItem is TeamCategoryItemScroll)
            {
                if (scrollItem == selectItem)
                {
                    ((TeamCategoryItemScroll)scrollItem).setDisable(false);
                }
                else {
					((TeamCategoryItemScroll)scrollItem).setDisable(true);
                }
            }
            else if (scrollItem is TeamItemScroll)
            {
                if (null == selectItem
					|| (null != selectItem && 
                    scrollItem == selectItem))
                {
                    ((TeamItemScroll)scrollItem).setDisable(false);
                }
                else
                    ((TeamItemScroll)scrollItem).setDisable(true);
            }
            else
                break;
        }
    }

    //--------------------------------------------------------.
    public void addCategoryItem(ProfileTeamItemCategory profCategory, TeamCategoryItemScroll.Parameter parm
        , ScrollViewBase.CallbackFunc cbItemSelect, ScrollViewBase.CallbackFunc cbItemDetail)
    {
        TeamCategoryItemScroll item = null;

        // The parameter's runtime type picks the category row class.
        if (parm is TeamCategoryListItemScroll.TeamCategoryItemParameter)
        {
            item = new TeamCategoryListItemScroll(profCategory, (TeamCategoryListItemScroll.TeamCategoryItemParameter)parm
                , cbItemSelect, cbItemDetail);
        }
        else
            item = new TeamCategoryItemScroll(profCategory, parm, cbItemSelect, cbItemDetail);


        _addItem(item);
    }

    //--------------------------------------------------------.
    public bool isExpire()
    {
        // True as soon as any item row reports m_bExpire; the as cast skips category rows.
        bool bExpire = false;
        for (int i = 0; i < _aItem.Count; ++i)
        {
            TeamItemScroll scrollItem = _aItem[i] as TeamItemScroll;
            if (null != scrollItem
                && scrollItem.m_bExpire)
            {
                bExpire = true;
                break;
            }
        }

        return bExpire;
    }

}
