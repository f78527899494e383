/// <summary>
/// メール情報
/// </summary>
public class MailInfo
{
	/// <summary>
	/// The division types group mails for getMailbox, checkForType, openMultiMail and the capacity
	/// checks. setXML picks one from the present category. DIVTYPE_NONE is also the "no filter"
	/// value for those methods.
	/// </summary>
	public const int DIVTYPE_NONE = 0;
	public const int DIVTYPE_USEITEM = 1;
	public const int DIVTYPE_FOOD = 2;
	public const int DIVTYPE_MONSTER = 3;
	public const int DIVTYPE_EQUIP = 4;
	public const int DIVTYPE_OTHER = 5;
	public const int DIVTYPE_TEAM = 6;
	public const int DIVTYPE_TEAM_EXECUTIVE = 7;
	
	/// <summary>
	/// These fields hold one mail as setXML parsed it. _mons, _equip and _teamInfo are the raw
	/// server blocks, and the flat fields next to them are values read out of those blocks.
	/// </summary>
	protected int _id;
	protected int _divtype;
	protected bool _selectFlag;
	protected string _sender;
	protected string _subject;
	protected string _body;
	protected int _presentCategory;
	protected ItemSpecNum _item;
	protected int _itemLatestAdd;
	protected int _sendTime;
	protected int _iconId;
	protected int _status;
	protected int _receiveValidTime;
	protected bool _isNew;
    protected int _gold;
    protected int _gem;
    protected System.Collections.Hashtable _mons;
    protected int _mons_SpeciesId;
    protected int _mons_lv;
    protected int _mons_rank;
    protected string _mons_nickname;
    protected int _mons_id;
    protected int _mons_sex;
    protected int _mons_capRank;
    protected System.Collections.Hashtable _equip;
	protected int		_equip_id;
	protected int		_equip_plus;
	protected System.Collections.Hashtable _teamInfo;
	protected int		_teamReplyStatus;
	protected int		_teamLeaderIconId;
	protected bool		_isImportant;
	
	public MailInfo()
	{
		// _id and _itemLatestAdd start at -1 until setXML fills them. Every other field keeps its
		// language default.
		_id = -1;
		_itemLatestAdd = -1;
		_selectFlag = false;
	}
	public int m_id					{ get { return _id; } }
	/// <summary>
	/// The manager's check methods set and clear this flag. The delete callback removes every mail
	/// that has it set, and divideMailboxWithCapacity only considers flagged mails.
	/// </summary>
	public bool m_selectFlag		{ get { return _selectFlag; } set { _selectFlag = value; } }
	public int m_divtype			{ get { return _divtype; } }
	public string m_sender			{ get { return _sender; } }
	public string m_subject			{ get { return _subject; } }
	public string m_body			{ get { return _body; } }
	public int m_presentCategory	{ get { return _presentCategory; } }
	public ItemSpecNum m_item		{ get { return _item; } }
	public int m_itemLatestAdd		{ get { return _itemLatestAdd; } }
	public int m_receiveValidTime	{ get { return _receiveValidTime; } }
	public int m_sendTime			{ get { return _sendTime; } }
	public int m_iconId				{ get { return _iconId; } }
	/// <summary>
	/// A mail counts as received only when status is exactly 2. applyPresent, updateUnreadCount,
	/// getMailboxReceived and the multi-open merge all depend on this test.
	/// </summary>
	public bool m_isReceived		{ get { return _status == 2;  } }
	public int m_status				{ get { return _status; } }
	public bool m_isNew				{ get { return _isNew; } set { _isNew = value; } }
    /// <summary>
    /// m_gold and m_gem are writable so the merge methods can add another mail's amount into this
    /// entry.
    /// </summary>
    public int m_gold               { get { return _gold; } set { _gold = value; } }
    public int m_gem                { get { return _gem; } set { _gem = value; } }

    public System.Collections.Hashtable m_mons { get { return _mons; } }
    public int m_monsSpecies        { get { return _mons_SpeciesId; } }
    public int m_monsLevel          { get { return _mons_lv; } }
    public string m_dispMonsLevel
    {
        get
        {
            // The level is formatted as a two-character number, then turned into full-width
            // characters. m_monsRank indexes A_RANK_MAX_LEVEL, so a rank outside that array's
            // range would fail here.
            string str = ZnUtils.str2zenkaku(Printf.printf("%2d", m_monsLevel));
            if (m_monsLevel >= MonsterCommon.A_RANK_MAX_LEVEL[m_monsRank])
            {
                // At or above the rank's maximum level, the text is wrapped in a colour tag, and a
                // second tag built from uint.MaxValue follows it.
                str = TextControl.createColorTag(0xFFE600u) + str + TextControl.createColorTag(uint.MaxValue);
            }
            return str;
        }
    }
    public int m_monsRank           { get { return _mons_rank; } }
    public string m_monsNickname    { get { return _mons_nickname; } }
    public int m_monsUniqId         { get { return _mons_id; } }
    public int m_monsSex            { get { return _mons_sex; } }
    public int m_monsCapRank { get { return _mons_capRank; } }

    public System.Collections.Hashtable m_equip     { get { return _equip; } }
    public int m_equipId            { get { return _equip_id; } }
    public int m_equipPlus          { get { return _equip_plus; } }
	
	public System.Collections.Hashtable m_teamInfo	{ get { return _teamInfo; } }
	public int m_teamReplyStatus	{ get { return _teamReplyStatus; } }
	public int m_teamLeaderIconId	{ get { return _teamLeaderIconId; } }
	public bool m_isImportant		{ get { return _isImportant; } }
    

	/// <summary>
	/// Copies every field of info into this object. The item is cloned, so later changes to num on
	/// the copy leave the original alone. The monster, equip and team tables are shared references.
	/// If info has no item, this object's _item is left as it was.
	/// </summary>
	public void clone(MailInfo info)
	{
		_id = info.m_id;
		_divtype = info.m_divtype;
		_selectFlag = info.m_selectFlag;
		_sender = info.m_sender;
		_subject = info.m_subject;
		_body = info.m_body;
		_presentCategory = info.m_presentCategory;
		if( info.m_item != null ) {
			_item = info.m_item.clone();
		}
		_itemLatestAdd = info.m_itemLatestAdd;
		_receiveValidTime = info.m_receiveValidTime;
		_sendTime = info.m_sendTime;
		_iconId = info.m_iconId;
		_status = info._status;
		_isNew = info.m_isNew;
		_isImportant = info.m_isImportant;
		_gold = info.m_gold;
		_gem = info.m_gem;
		_mons = info.m_mons;
		_mons_SpeciesId = info.m_monsSpecies;
		_mons_lv = info.m_monsLevel;
		_mons_rank = info.m_monsRank;
		_mons_nickname = info.m_monsNickname;
		_mons_id = info.m_monsUniqId;
		_mons_sex = info.m_monsSex;
		_mons_capRank = info.m_monsCapRank;
		_equip = info.m_equip;
		_equip_id = info.m_equipId;
		_equip_plus = info.m_equipPlus;
		_teamInfo = info.m_teamInfo;
		_teamReplyStatus = info.m_teamReplyStatus;
		_teamLeaderIconId = info.m_teamLeaderIconId;
	}
	/// <summary>
	/// Parses one mail row from the server. divtype starts as DIVTYPE_OTHER, and only some
	/// categories override it. Fields a category does not touch keep their earlier values. This
	/// matters because the open callbacks call setXML again on mails already stored.
	/// </summary>
	public void setXML(System.Collections.Hashtable infoObj)
	{
		_id = AScomp.toInt(infoObj["idx"]);
        _divtype = MailInfo.DIVTYPE_OTHER;
		_sender = (string)infoObj["sender"];
		_subject = (string)infoObj["subject"];
		_body = (string)infoObj["body"];
		_presentCategory = AScomp.toInt(infoObj["presentCategory"]);
		switch (_presentCategory)
		{
		case 0:	// アイテム
			// An item present uses itemNum as its count. The divtype comes from the item category
			// below, and the upgrade categories are grouped with ordinary use items.
			_item = new ItemSpecNum(
					new ItemSpec(AScomp.toInt(infoObj["itemCategory"]), 
							AScomp.toInt(infoObj["itemId"])), 
					AScomp.toInt(infoObj["itemNum"]));
			switch (AScomp.toInt(infoObj["itemCategory"]))
			{
			case (int)eIconCategory.ITEM:
			case (int)eIconCategory.UPGRADE_REST:
			case (int)eIconCategory.UPGRADE_SPEED:
			case (int)eIconCategory.UPGRADE_PARTY:
			case (int)eIconCategory.UPGRADE_GUILD:
				_divtype = MailInfo.DIVTYPE_USEITEM;
				break;
			case (int)eIconCategory.FOOD:
				_divtype = MailInfo.DIVTYPE_FOOD;
				break;
            // TECIMO stays DIVTYPE_OTHER. The capacity checks still pick it out among OTHER mails
            // and apply the same stack and expiry limits used for use items and food.
            case (int)eIconCategory.TECIMO:
				_divtype = MailInfo.DIVTYPE_OTHER;
				break;
			default:
				_divtype = MailInfo.DIVTYPE_OTHER;
				break;
			}
			// latestAdd is kept only for item presents, and applyPresent passes it into the new
			// inventory entry.
			_itemLatestAdd = AScomp.toInt(infoObj["latestAdd"]);
			break;
		case 2: // モンスター
            // Only a present monster block sets DIVTYPE_MONSTER and the monster fields. Without
            // one, divtype stays OTHER, but _item below is still assigned.
            if (infoObj["monster"] != null) {
                _divtype = MailInfo.DIVTYPE_MONSTER;
                _mons = (System.Collections.Hashtable)infoObj["monster"];
                _mons_SpeciesId = AScomp.toInt(_mons["speciesId"]);
                _mons_lv = AScomp.toInt(_mons["level"]);
                _mons_rank = AScomp.toInt(_mons["rank"]);
                _mons_nickname = (string)_mons["nick"];
                _mons_id = AScomp.toInt(_mons["id"]);
                _mons_sex = AScomp.toInt(_mons["sex"]);
                _mons_capRank = AScomp.toInt(_mons["capRank"]);
            }
            // A monster mail always carries a virtual monster item with count 1. This lets the
            // merge code count monsters through m_item.num.
            ItemSpec is1 = ItemSpec.getSpecFromId( ProfileItemInventory.VIRTUAL_ITEM.MONSTER );
            _item = new ItemSpecNum(is1, 1);
			break;
		case 1: // ゴールド
            // The gold amount is stored twice: as the virtual gold item's count for display and
            // merging, and in _gold, which applyPresent adds to the user.
            ItemSpec is2 = ItemSpec.getSpecFromId( ProfileItemInventory.VIRTUAL_ITEM.GOLD );
            _item = new ItemSpecNum(is2, AScomp.toInt(infoObj["itemNum"]) );
            _gold = AScomp.toInt(infoObj["itemNum"]);
			break;
		case 4: // コイン
            // Coin and friendship presents get a virtual item with count 1; itemNum is not read
            // for them.
            ItemSpec is3 = ItemSpec.getSpecFromId( ProfileItemInventory.VIRTUAL_ITEM.COIN );
            _item = new ItemSpecNum(is3, 1);
			break;
		case 3: // フレンドポイント
            ItemSpec is4 = ItemSpec.getSpecFromId( ProfileItemInventory.VIRTUAL_ITEM.FRIENDSHIP );
            _item = new ItemSpecNum(is4, 1);
			break;
		case 7:	// ジェム
		    ItemSpec is7 = ItemSpec.getSpecFromId( ProfileItemInventory.VIRTUAL_ITEM.GEM );
		    _item = new ItemSpecNum(is7, AScomp.toInt(infoObj["itemNum"]));
		    _gem = AScomp.toInt(infoObj["itemNum"]);
		    break;
		case 8:	// 装備品
			// Without an equip block, neither divtype nor _item is set in this branch.
			if( infoObj["equip"] != null ) {
				_divtype = MailInfo.DIVTYPE_EQUIP;
				_equip = (System.Collections.Hashtable)infoObj["equip"];
				_equip_id = AScomp.toInt(_equip["equipInfoId"]);
				// _equip_plus is the number of entries in the aAugments list. addMultiMailArray
				// compares it to keep otherwise equal equipment apart.
				_equip_plus = (_equip["aAugments"] as System.Collections.ArrayList).Count;
				ItemSpec is8 = new ItemSpec(ePresentIconCategory.EQUIP, _equip_id);
				_item = new ItemSpecNum(is8, 1);
			}
			break;
		case 9:	// チームお招き
			// Team mails set divtype even without a team block. _teamInfo and _teamReplyStatus
			// change only when the block is present, while the leader icon id is always read.
			_divtype = MailInfo.DIVTYPE_TEAM;
			System.Collections.Hashtable teamBlock = (infoObj["team"] as System.Collections.Hashtable);
			if( teamBlock != null ) {
				_teamInfo = (teamBlock["teamInfo"] as System.Collections.Hashtable);
				_teamReplyStatus = AScomp.toInt(teamBlock["replyStatus"]);
			}
			_teamLeaderIconId = AScomp.toInt(infoObj["userIconId"]);
			break;
		case 10:	// チームキック
			_divtype = MailInfo.DIVTYPE_TEAM_EXECUTIVE;
			System.Collections.Hashtable teamBlock2 = (infoObj["team"] as System.Collections.Hashtable);
			if( teamBlock2 != null ) {
				_teamInfo = (teamBlock2["teamInfo"] as System.Collections.Hashtable);
				_teamReplyStatus = AScomp.toInt(teamBlock2["replyStatus"]);
			}
			_teamLeaderIconId = AScomp.toInt(infoObj["userIconId"]);
			break;
		// Category 6 and any unknown category leave _item untouched and divtype at DIVTYPE_OTHER.
		case 6:
		default:
			break;
		}
		
		// These common fields are read for every category after the switch. Missing keys end up as
		// whatever AScomp.toInt returns for them.
		_receiveValidTime = AScomp.toInt(infoObj["receiveExpireTime"]);
		_sendTime = AScomp.toInt(infoObj["sendTime"]);
		_status = AScomp.toInt(infoObj["status"]);
		_isNew = AScomp.toBoolean(infoObj["isNew"]);
		_iconId = AScomp.toInt(infoObj["iconId"]);
		_isImportant = AScomp.toBoolean(infoObj["isImportant"]);
	}

    /// <summary>
    /// Folds minfo into basearray. It adds to the first compatible entry and returns, or appends
    /// minfo itself when nothing matches, so later calls can add into minfo. Matching entries are
    /// changed in place.
    /// </summary>
    public static void addMultiMailArray(System.Collections.ArrayList basearray, MailInfo minfo)
    {
        // Mails without an item are neither merged nor appended.
        if (minfo.m_item == null) {
            return;
        }
        ItemSpec spec = minfo.m_item.item;
        foreach (MailInfo mi in basearray) {
            // Which rule applies depends on the existing entry's category. Gold and gem entries
            // merge only with the same category. Monster entries match on species id alone.
            // Equipment needs the same spec and the same m_equipPlus. Everything else compares
            // item specs.
            switch (mi.m_presentCategory) {
                case 1: // ゴールド
                    if (minfo.m_presentCategory == 1) {
                        // Example: an entry holding 100 gold plus a minfo with 50 leaves the entry
                        // with m_gold 150 and item num 150.
                        mi.m_gold += minfo.m_gold;
                        mi.m_item.num += minfo.m_item.num;
                        return;
                    }
                    break;
                case 7: // ジェム
                    if (minfo.m_presentCategory == 7) {
                        mi.m_gem += minfo.m_gem;
                        mi.m_item.num += minfo.m_item.num;
                        return;
                    }
                    break;
                case 2: // モンスター
                    if (mi.m_monsSpecies == minfo.m_monsSpecies) {
                        mi.m_item.num += minfo.m_item.num;
                        return;
                    }
                    break;
                case 8: // 装備
                    if (mi.m_item.item.isEqual(spec) && mi.m_equipPlus == minfo.m_equipPlus) {
                        mi.m_item.num += minfo.m_item.num;
                        return;
                    }
                    break;
                default:
                    if (mi.m_item.item.isEqual(spec)) {
                        mi.m_item.num += minfo.m_item.num;
                        return;
                    }
                    break;
            }
        }
        basearray.Add(minfo);
    }

    public static bool checkReceiveValid(int time)
    {
        // -1 means there is no receive deadline. Any other time is valid only while it is strictly
        // later than the current epoch time, so a deadline equal to now already counts as expired.
        return time == -1 || time > ProfileSystem.getInstance().getNowEpochTime();
    }

    /// <summary>
    /// Gives the present to the local user profile, but only once the server has marked the mail
    /// received. The open callbacks call it right after setXML reloads the mail.
    /// </summary>
    public void applyPresent()
    {
        if (!m_isReceived) {
            return;
        }
        switch (_presentCategory)
        {
            case 0: //   0 アイテム
                // The item's expiry comes from master data looked up by spec; the latestAdd value
                // comes from the mail.
                ProfileItemData pid = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_item.item);
                ProfileItemInventory newPii = new ProfileItemInventory(_item.item.m_category, _item.item.m_id, _item.num,
                                                                       pid.m_expire, _itemLatestAdd);
                ProfileSystem.m_profileUser.addItem(newPii);
                break;
            case 2:
                // The monster is added from its raw table, and only if setXML found a monster
                // block.
                if (_mons != null) {
                    ProfileSystem.m_profileUser.addMonster(_mons);
                }
                break;
            case 1: //   1 gold
                // Gold is added straight to the field, while gems go through addGem. Coin and
                // friendship point presents change nothing locally here.
                ProfileSystem.m_profileUser.m_gold += _gold;
                break;
            case 7:
                ProfileSystem.m_profileUser.addGem(_gem);
                break;
            case 8:
				ProfileSystem.m_profileUser.addEquipProfile( _equip, true );
                break;
            case 3:
                // フレンドポイント
                break;
            case 4:
                // コイン
                break;
            case 6:
            default:
                break;
        }
    }
}


/// <summary>
/// メール箱情報
/// </summary>
public class MailboxManager
{
    /// <summary>
    /// Receives one mail that was opened or deleted, set through setMailOpenCallback or
    /// setMailDeleteCallback.
    /// </summary>
    public delegate void CallbackFunc(MailInfo a);

    /// <summary>
    /// Each ready flag is cleared when its request is sent and set in the matching callback.
    /// Callers poll the is... methods to learn when the response has arrived.
    /// </summary>
    protected bool _bMailReady;					// 取得準備指示が成功しているか。
    /// <summary>
    /// The current mailbox. setMails keeps at most one entry per id for ids it merges.
    /// getReceiveExpireMail replaces the list, and the delete callback removes from it.
    /// </summary>
    protected System.Collections.ArrayList _aMail;
    protected int _mailOpenStatus;
    /// <summary>
    /// The stored mail object, not a copy, from the last single open. It is null when the response
    /// had no matching mail.
    /// </summary>
    protected MailInfo _mailOpenInfo;
    /// <summary>
    /// Stays -1 unless an open response carried a bridgeStop block.
    /// </summary>
    protected int _bridgeStopEndTime;
    /// <summary>
    /// Rebuilt from scratch on every multi-open response.
    /// </summary>
    protected System.Collections.ArrayList _aOpenMultiMail;
	protected System.Collections.ArrayList _aDeleteMail;
    protected string _myTeamId;
    protected int _joinWaitTime;

    protected bool _bMailOpenReady;					// 取得準備指示が成功しているか。
    protected bool _bMailOpenMultiReady;					// パラメータアップ情報してフラグ
    protected bool _bMailDeleteReady;					// 取得準備指示が成功しているか。

    private CallbackFunc _cbOpenCallback;
	private CallbackFunc _cbDeleteCallback;

	public MailboxManager()
	{
        _aMail = new System.Collections.ArrayList();
        _bMailReady = false;
        _bMailOpenReady = false;
        _bMailOpenMultiReady = false;
		_bMailDeleteReady = false;
        _cbOpenCallback = null;
		_cbDeleteCallback = null;
	}
    /// <summary>
    /// Drops the lists. Most other methods iterate _aMail, so they should not be called after
    /// release.
    /// </summary>
    public void release()
    {
        _aMail = null;
        _aOpenMultiMail = null;
        _aDeleteMail = null;
    }
	/// <summary>
	/// Merges a batch of server rows into the mailbox. A row replaces the stored mail with the same
	/// id, or is appended if no mail has that id.
	/// </summary>
	public void setMails(System.Collections.ArrayList aMailsObj)
	{
		// isNew is cleared first, so the flag reflects only what this batch reports.
		clearIsNew();
	    foreach (System.Collections.Hashtable rowObj in aMailsObj)
		{
            MailInfo mailinfo = new MailInfo();
            mailinfo.setXML(rowObj);

            // Rows whose receive deadline has passed are dropped. A stored mail with the same id
            // is then kept unchanged.
            if (!MailInfo.checkReceiveValid(mailinfo.m_receiveValidTime)) {
                continue;
            }

			bool addnew = true;

			// A replacement is a new object with its select flag false, so that mail loses any
			// selection. If the same id appears twice in one batch, the later row replaces the
			// earlier one.
			for (int i = 0, max = _aMail.Count; i < max; i++)
			{
                MailInfo wk = _aMail[i] as MailInfo;
                if (wk.m_id == mailinfo.m_id) {
                    _aMail[i] = mailinfo;
                    addnew = false;
                    break;
                }
			}
			if (addnew)
			{
				// 受信箱に新規メール追加。
                _aMail.Add(mailinfo);
			}
		}
	}
    public void clearIsNew()
    {
        foreach (MailInfo mailinfo in _aMail)
        {
            mailinfo.m_isNew = false;
        }
    }
    public MailInfo getMailFromID(int id)
    {
        for (int i = 0, max = _aMail.Count; i < max; i++) {
            MailInfo mi = _aMail[i] as MailInfo;
            if (mi.m_id == id) {
                return mi;
            }
        }
        return null;
    }
    /// <summary>
    /// Clears the profile's new-mail flag and sends the mailbox request. _cbRecieveMail handles the
    /// response.
    /// </summary>
    public void connectMailbox(bool bAll = false)
    {
        // 新着メールがあるかフラグをクリア
        ProfileSystem.m_profileUser.m_bNewMail = false;

        NetMediator.getInstance().request(new NetTaskMail(new ZnCallback.NetResultCallback(_cbRecieveMail), this, bAll));
		// The ready flag is cleared, so isReadyMailbox returns false until _cbRecieveMail sets it.
		_bMailReady = false;
    }
    public void updateUnreadCount()
    {
        // Counts every mail not yet received, including ones past their deadline that are still in
        // the list, and stores the count on the profile.
        int remain = 0;
        foreach (MailInfo mi in _aMail)
        {
			if( !mi.m_isReceived ) {
				++remain;
			}
        }
        ProfileSystem.m_profileUser.m_mailBoxUnreadCount = remain;
    }

    /// <summary>
    /// エフェクト用情報を投げた事
    /// </summary>
    public bool isReadyMailbox()
    {
        return _bMailReady;
    }
    /// <summary>
    /// メール取得
    /// </summary>
    public System.Collections.ArrayList getMailbox(int divtype = 0)
    {
        // Returns a new list of the stored objects; divtype 0 returns every mail. Changing a
        // returned mail changes the mailbox.
        System.Collections.ArrayList retAry = new System.Collections.ArrayList();
        foreach (MailInfo mailinfo in _aMail)
        {
            if (divtype == MailInfo.DIVTYPE_NONE || mailinfo.m_divtype == divtype)
            {
                retAry.Add(mailinfo);
            }
        }
        return retAry;
    }
    /// <summary>
    /// メール取得
    /// </summary>
    public System.Collections.ArrayList getMailboxReceived(bool bReceived)
    {
		System.Collections.ArrayList retAry = new System.Collections.ArrayList();
		foreach (MailInfo mailinfo in _aMail)
		{
			// Splits on received state alone; important or expired mails are not filtered out.
			if (mailinfo.m_isReceived == bReceived)
			{
				retAry.Add(mailinfo);
			}
		}
		return retAry;
    }
	public int getCheckedMailNum()
	{
		int nNum = 0;
		foreach (MailInfo mailinfo in _aMail)
		{
			if (mailinfo.m_selectFlag)
			{
				nNum++;
			}
		}
		return nNum;
	}
    public void checkClear()
    {
        foreach (MailInfo mailinfo in _aMail)
        {
            mailinfo.m_selectFlag = false;
        }
    }
    public bool isCheckedImportantMail()
    {
        // The whole list is scanned, and the result is true if any selected mail is marked
        // important.
        bool ret = false;
        foreach (MailInfo mailinfo in _aMail) {
            if (mailinfo.m_selectFlag && mailinfo.m_isImportant) {
                ret = true;
            }
        }
        return ret;
    }
	public void checkAll()
	{
		foreach (MailInfo mailinfo in _aMail)
		{
			mailinfo.m_selectFlag = true;
		}
	}
	public void checkForType(int divtype = 0)
	{
        bool bFlag;

		int nNum = 0;
		// The previous selection is cleared first, so afterwards exactly the mails of divtype, or
		// all mails for 0, are selected.
		checkClear();
		foreach (MailInfo mailinfo in _aMail)
		{
            if (divtype == MailInfo.DIVTYPE_NONE) {
                bFlag = true;
            } else {
                bFlag = (mailinfo.m_divtype == divtype);
            }
            
            if (bFlag)
            {
                mailinfo.m_selectFlag = true;
                nNum++;
            }
        }
	}
    public void checkReceived(bool bReceived = false)
    {
        // Replaces the selection with mails whose received state equals bReceived; the default
        // selects unreceived ones. Category 10 mails are never selected.
        checkClear();
        for (int i = 0, max = _aMail.Count; i < max; i++) {
            MailInfo mailinfo = _aMail[i] as MailInfo;
            if (bReceived == mailinfo.m_isReceived && mailinfo.m_presentCategory != 10) {
                mailinfo.m_selectFlag = true;
            }
        }
	}

    /// <summary>
    /// 空き容量を超えた際に別のメールを開封するように分ける版
    /// </summary>
    public void divideMailboxWithCapacity(System.Collections.ArrayList aSuccess, System.Collections.ArrayList aFailed)
    {
        // Splits the selected mails into ones that can be opened now (aSuccess) and ones that
        // would overflow the monster box or an item's count or expiry limit (aFailed). It works
        // oldest id first, keeping running totals of what has been accepted so far. Successes are
        // merged into combined entries; failures are kept one per mail.
        System.Collections.ArrayList aSelect = new System.Collections.ArrayList();
        int nSelectNum = 0;
        bool bDivide;
        System.Collections.Hashtable iteminfo = new System.Collections.Hashtable();
        System.Collections.Hashtable iteminfo_exp = new System.Collections.Hashtable();
        System.Collections.ArrayList monsterList = ProfileSystem.m_profileUser.m_aMonsterList;
        int monsterMax = ProfileSystem.m_profileUser.m_monsterMax;
        int monsterNum = monsterList.Count;
        ItemSpecNum wis;
        int itemtotal;
        int itemexpiretotal;
        ProfileItemData pid = null;
        ProfileItemInventory pii;
        int pii_exp;
        // Expiry limit of 999 days ahead: 60*60*24*999 = 86,313,600 seconds after now.
        int limitexp = ProfileSystem.getInstance().getNowEpochTime() + 60 * 60 * 24 * 999;
        int max;

        // 1 存在し、選択されているメールを探す
        foreach (MailInfo mailinfo in _aMail)
        {
            // Candidates must be selected and carry either an item or a monster table.
            if (mailinfo.m_selectFlag && (mailinfo.m_item != null || mailinfo.m_mons != null))
            {
                aSelect.Add(mailinfo);
            }
        }
        // バブルソート
        max = aSelect.Count;
        // Sorts candidates by ascending id. Each pass moves the smallest remaining id into slot i.
        // Example [5,3,4]: i=0 swaps 5 and 3 to give [3,5,4]; i=1 swaps 5 and 4 to give [3,4,5].
        for (int i = 0; i < max; ++i) {
            MailInfo wk = aSelect[i] as MailInfo;
            for (int j = (i + 1); j < max; ++j) {
                MailInfo wk2 = aSelect[j] as MailInfo;
                if (wk.m_id > wk2.m_id) {
                    aSelect[i] = wk2;
                    aSelect[j] = wk;
                    wk = wk2;
                }
            }
        }
        // 2 idの若い順に開封していく ※なるべく早く開封して欲しいメールの優先度を高める作戦
        foreach (MailInfo ma in aSelect)
        {
            if (ma.m_selectFlag)
            {
                // コピー
                MailInfo wk_m = new MailInfo();
                // Works on a copy so that merging counts into aSuccess entries never alters the
                // mails stored in the mailbox.
                wk_m.clone(ma);

                // 開封可能か判定
                bDivide = true;

                // So3いっぱいか
                if (wk_m.m_divtype == MailInfo.DIVTYPE_MONSTER)
                {
                    // monsterNum includes monsters accepted earlier in this call, so mails that
                    // fit one by one can still fail as a group.
                    if (monsterNum >= monsterMax)
                    {
                        bDivide = false;
                    }
                }

                // アイテムならば
                bool bHalfCapa = false;
                if (wk_m.m_divtype == MailInfo.DIVTYPE_USEITEM || wk_m.m_divtype == MailInfo.DIVTYPE_FOOD) {
                    bHalfCapa = true;
                }
                // For OTHER mails, a TECIMO item gets the item limits, and an OTHER mail without
                // an item is rejected outright.
                if (wk_m.m_divtype == MailInfo.DIVTYPE_OTHER) {
                    if (wk_m.m_item != null) {
                        if (wk_m.m_item.item.m_category == (int)eIconCategory.TECIMO) {
                            bHalfCapa = true;
                        }
                    } else {
                        bDivide = false;
                    }
                }
                if (bHalfCapa) {
                    wis = wk_m.m_item;
                    pid = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(wis.item);
                    // The total is the owned count plus this mail plus counts accepted earlier in
                    // this call for the same m_itemId. Example: owning 90, mail 5, already
                    // accepted 6 gives 101, which is over 99, so the mail is rejected.
                    itemtotal = ProfileSystem.m_profileUser.getItemNumBySpec(wis.item) + wis.num;
                    if (iteminfo.ContainsKey(wis.item.m_itemId)) {
                        itemtotal += AScomp.toInt(iteminfo[wis.item.m_itemId]);
                    }
                    if (itemtotal > 99) {
                        bDivide = false;
                    }
                    // For items that expire, each unit adds pid.m_expire seconds. The base is the
                    // running total for this item if one exists, otherwise the owned item's
                    // expiry, falling back to now. Example: per-unit expiry one day, 3 units,
                    // owned expiry now plus 10 days gives now plus 13 days, which is within the
                    // limit.
                    if (pid.m_expire > 0) {
                        if (iteminfo_exp.ContainsKey(wis.item.m_itemId) && AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) > 0) {
                            itemexpiretotal = AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) + pid.m_expire * wis.num;
                        } else {
                            pii = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(wis.item, false);
                            pii_exp = ProfileSystem.getInstance().getNowEpochTime();
                            if (pii != null && pii.m_expire > 0) {
                                pii_exp = pii.m_expire;
                            }
                            itemexpiretotal = pii_exp + pid.m_expire * wis.num;
                        }
                        if (itemexpiretotal > limitexp) {
                            bDivide = false;
                        }
                    }
                }

                // 開封情報
                if (bDivide)
                {
                    // bPreCheck true lets _addMultiMail merge into any aSuccess entry, whatever
                    // its received state.
                    _addMultiMail(wk_m, aSuccess, true);
                    ++nSelectNum;

                    if (wk_m.m_divtype == MailInfo.DIVTYPE_MONSTER) {
                        ++monsterNum;
                    }

                    // Running totals grow only for accepted mails. pid here is the lookup made by
                    // the check above for the same mail.
                    if (bHalfCapa) {
                        wis = wk_m.m_item;
                        if (iteminfo.ContainsKey(wis.item.m_itemId)) {
                            iteminfo[wis.item.m_itemId] = AScomp.toInt(iteminfo[wis.item.m_itemId]) + wis.num;
                        } else {
                            iteminfo[wis.item.m_itemId] = wis.num;
                        }
                        if (pid.m_expire > 0) {
                            if (iteminfo_exp.ContainsKey(wis.item.m_itemId) && AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) > 0) {
                                iteminfo_exp[wis.item.m_itemId] = AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) + pid.m_expire * wis.num;
                            } else {
                                pii = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(wis.item, false);
                                pii_exp = ProfileSystem.getInstance().getNowEpochTime();
                                if (pii != null && pii.m_expire > 0) {
                                    pii_exp = pii.m_expire;
                                } 
                                iteminfo_exp[wis.item.m_itemId] = pii_exp + (pid.m_expire * wis.num);
                            }
                        }
                    }
                }
                else
                {
                    // Rejected copies are appended one by one, without merging.
                    aFailed.Add(wk_m);
                }
            }
        }
    }

    /// <summary>
    /// Applies the same monster, stack and expiry limits as divideMailboxWithCapacity, but over all
    /// mails of divtype in list order. It ignores selection, makes no copies and does no merging.
    /// Important mails are never returned, and an OTHER mail without an item is not rejected here.
    /// </summary>
    public System.Collections.ArrayList getMailboxWithCapacity(int divtype = 0)
    {
        System.Collections.ArrayList retAry = new System.Collections.ArrayList();

        int nSelectNum = 0;
        System.Collections.Hashtable iteminfo = new System.Collections.Hashtable();
        System.Collections.Hashtable iteminfo_exp = new System.Collections.Hashtable();
        System.Collections.ArrayList monsterList = ProfileSystem.m_profileUser.m_aMonsterList;
        int monsterMax = ProfileSystem.m_profileUser.m_monsterMax;
        int monsterNum = monsterList.Count;

        ItemSpecNum wis;
        int itemtotal;
        int itemexpiretotal;
        ProfileItemData pid = null;
        ProfileItemInventory pii;
        int pii_exp;
        int limitexp = ProfileSystem.getInstance().getNowEpochTime() + 60 * 60 * 24 * 999;

        foreach (MailInfo mailinfo in _aMail)
        {
            bool bFlag;
            if (divtype == MailInfo.DIVTYPE_NONE) {
                bFlag = true;
            } else {
                bFlag = (mailinfo.m_divtype == divtype);
            }

            // So3いっぱいならNG
            if (mailinfo.m_divtype == MailInfo.DIVTYPE_MONSTER) {
                if (monsterNum >= monsterMax) {
                    bFlag = false;
                }
            }
            // アイテムならば
            bool bHalfCapa = false;
            if (mailinfo.m_divtype == MailInfo.DIVTYPE_USEITEM || mailinfo.m_divtype == MailInfo.DIVTYPE_FOOD)
            {
                bHalfCapa = true;
            }
            if (mailinfo.m_divtype == MailInfo.DIVTYPE_OTHER) {
                if (mailinfo.m_item != null) {
                    if (mailinfo.m_item.item.m_category == (int)eIconCategory.TECIMO) {
                        bHalfCapa = true;
                    }
                }
            }
            if (bHalfCapa)
            {
                wis = mailinfo.m_item;
                pid = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(wis.item);
                itemtotal = ProfileSystem.m_profileUser.getItemNumBySpec(wis.item) + wis.num;
                if (iteminfo.ContainsKey(wis.item.m_itemId)) {
                    itemtotal += AScomp.toInt(iteminfo[wis.item.m_itemId]);
                }
                if (itemtotal > 99) {
                    bFlag = false;
                }
                if (pid.m_expire > 0) {
                    if (iteminfo_exp.ContainsKey(wis.item.m_itemId) && AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) > 0) {
                        itemexpiretotal = AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) + pid.m_expire * wis.num;
                    } else {
                        pii = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(wis.item, false);
                        pii_exp = ProfileSystem.getInstance().getNowEpochTime();
                        if (pii != null && pii.m_expire > 0) {
                            pii_exp = pii.m_expire;
                        }
                        itemexpiretotal = pii_exp + pid.m_expire * wis.num;
                    }
                    if (itemexpiretotal > limitexp) {
                        bFlag = false;
                    }
                }
            }
            // Important mails are left out and do not add to the running totals, so they use up no
            // capacity for later mails.
            if (bFlag && !mailinfo.m_isImportant)
            {
                retAry.Add(mailinfo);
                ++nSelectNum;

                if (mailinfo.m_divtype == MailInfo.DIVTYPE_MONSTER) {
                    ++monsterNum;
                }
                if (bHalfCapa) {
                    wis = mailinfo.m_item;
                    if (iteminfo.ContainsKey(wis.item.m_itemId)) {
                        iteminfo[wis.item.m_itemId] = AScomp.toInt(iteminfo[wis.item.m_itemId]) + wis.num;
                    } else {
                        iteminfo[wis.item.m_itemId] = wis.num;
                    }
                    if (pid.m_expire > 0) {
                        if (iteminfo_exp.ContainsKey(wis.item.m_itemId) && AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) > 0) {
                            iteminfo_exp[wis.item.m_itemId] = AScomp.toInt(iteminfo_exp[wis.item.m_itemId]) + pid.m_expire * wis.num;
                        } else {
                            pii = ProfileSystem.m_profileUser.getProfileItemInventoryBySpec(wis.item, false);
                            pii_exp = ProfileSystem.getInstance().getNowEpochTime();
                            if (pii != null && pii.m_expire > 0) {
                                pii_exp = pii.m_expire;
                            } 
                            iteminfo_exp[wis.item.m_itemId] = pii_exp + (pid.m_expire * wis.num);
                        }
                    }
                }
            }
        }
        return retAry;
    }

    public int getNextReceiveExpire()
    {
        // Returns the smallest receive deadline, or -1 for an empty mailbox. A mail with -1 sets
        // the result back to -1, and the next mail's time is then taken unconditionally, so the
        // result with -1 entries depends on list order.
        int ret = -1;
        foreach (MailInfo mailinfo in _aMail)
        {
            if (ret == -1 || ret > mailinfo.m_receiveValidTime) {
                ret = mailinfo.m_receiveValidTime;
            }
        }
        return ret;
    }

    public System.Collections.ArrayList getReceiveExpireMail()
    {
        // Keeps received mails even when expired. The mailbox is replaced by the kept list, and
        // the removed unreceived expired mails are returned to the caller.
        System.Collections.ArrayList retAry = new System.Collections.ArrayList();
        System.Collections.ArrayList removeAry = new System.Collections.ArrayList();
        foreach (MailInfo mailinfo in _aMail)
        {
            if (!MailInfo.checkReceiveValid(mailinfo.m_receiveValidTime) && !mailinfo.m_isReceived)
            {
                removeAry.Add(mailinfo);
            }
            else
            {
                retAry.Add(mailinfo);
            }
        }
        _aMail = retAry;
        return removeAry;
    }

    // /////////////////////////////////////////////
    // メールを開封
    /// <summary>
    /// エフェクト用の必要情報リクエスト送信
    /// </summary>
    public void openMail(MailInfo mail)
    {
        // For an already received mail no request is sent. The ready flag is set at once, and
        // status, bridge time and _mailOpenInfo keep their previous values.
        if (mail.m_isReceived) {
            _bMailOpenReady = true;
            return;
        }
        _bMailOpenReady = false;
        // Status is preset to 2 and kept if the response carries no status. The bridge time is
        // reset to -1 until a response gives one.
        _mailOpenStatus = 2; // first設定
        _bridgeStopEndTime = -1;
        NetMediator.getInstance().request(new NetTaskMailOpen(new ZnCallback.NetResultCallback(_cbRecieveMailOpen), mail.m_id, this));
    }
    /// <summary>
    /// エフェクト用の必要情報を受け取った事
    /// </summary>
    public bool isFinishedOpenMail()
    {
        return _bMailOpenReady;
    }
    public int getOpenMailStatus()
    {
        return _mailOpenStatus;
    }
    public MailInfo getFinishedOpenMail()
    {
        return _mailOpenInfo;
    }
    public int getBridgeStopEndTime()
    {
        return _bridgeStopEndTime;
    }

    // /////////////////////////////////////////////
    // メールを開封
    /// <summary>
    /// エフェクト用の必要情報リクエスト送信
    /// </summary>
    public void openMultiMail(int divtype = MailInfo.DIVTYPE_NONE)
    {
        // The request carries divtype and this manager. _cbRecieveMailOpenMulti fills
        // _aOpenMultiMail and sets the ready flag.
        _bMailOpenMultiReady = false;
        NetMediator.getInstance().request(new NetTaskMailOpenMulti(new ZnCallback.NetResultCallback(_cbRecieveMailOpenMulti), this, divtype));
    }
    public bool isVaildOpenMultiMail(int divtype = MailInfo.DIVTYPE_NONE)
    {
        // True when getMailboxWithCapacity finds at least one mail of divtype that fits the
        // current limits.
        System.Collections.ArrayList ary = getMailboxWithCapacity(divtype);
        if (ary.Count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// エフェクト用の必要情報を受け取った事
    /// </summary>
    public bool isFinishedOpenMultiMail()
    {
        return _bMailOpenMultiReady;
    }
    public System.Collections.ArrayList getMultiMailResult()
    {
        return _aOpenMultiMail;
    }
    public void setMailOpenCallback(CallbackFunc cbOpenCallback)
    {
        _cbOpenCallback = cbOpenCallback;
    }
	// /////////////////////////////////////////////
	// メールを削除
	/// <summary>
	/// エフェクト用の必要情報リクエスト送信
	/// </summary>
	public void deleteMail()
	{
		// Sends the delete request. The callback removes mails selected at the time the response
		// arrives, so the selection should not change while it is pending.
		_bMailDeleteReady = false;
		NetMediator.getInstance().request(new NetTaskMailDelete(new ZnCallback.NetResultCallback(_cbRecieveMailDelete), this));
	}
	/// <summary>
	/// エフェクト用の必要情報を受け取った事
	/// </summary>
	public bool isFinishedDeleteMail()
	{
		return _bMailDeleteReady;
	}
	public System.Collections.ArrayList getDeleteMailResult()
	{
		return _aDeleteMail;
	}
	public void setMailDeleteCallback(CallbackFunc cbDeleteCallback)
	{
		_cbDeleteCallback = cbDeleteCallback;
	}
	
    public string m_myTeamId		{ get { return _myTeamId; } }
	public int m_joinWaitTime		{ get { return _joinWaitTime; } }

	// //////////////////////////////////////////////
	// Private

	/// <summary>
	/// MailBox取得結果
	/// </summary>
	private void _cbRecieveMail(NetResult res)
	{
		// This response handler only records the team id and join wait time and marks the mailbox
		// ready.
		_bMailReady = true;
		_myTeamId = AScomp.toString(res.data["teamId"]);
		_joinWaitTime = AScomp.toInt(res.data["joinWaitTime"]);
	}
    private void _cbRecieveMailOpen(NetResult res)
    {
        // Marks the open finished and clears the previous result before reading the response.
        _bMailOpenReady = true;
        _mailOpenInfo = null;
        if (res.data["status"] != null) {
            _mailOpenStatus = AScomp.toInt(res.data["status"]);
        }
        if (res.data["bridgeStop"] != null) {
            // The bridge stop end time is read from the end key inside the bridgeStop table.
            _bridgeStopEndTime = AScomp.toInt((res.data["bridgeStop"] as System.Collections.Hashtable)["end"]);
        }
        
        System.Collections.Hashtable mail = res.data["mail"] as System.Collections.Hashtable;
        if (mail != null)
        {
            // The mail is matched to the stored entry by idx. An unknown idx leaves _mailOpenInfo
            // null, with no present applied and no callback.
            _mailOpenInfo = getMailFromID(AScomp.toInt(mail["idx"]));
            if (_mailOpenInfo != null) {
                // setXML runs first so the received status from the response is in place before
                // applyPresent checks it.
                _mailOpenInfo.setXML(mail);
                _mailOpenInfo.applyPresent();
                if (_cbOpenCallback != null) {
                    _cbOpenCallback(_mailOpenInfo);
                }
            }
        }
		// The unread count is refreshed for every response, including one without a mail.
		updateUnreadCount();
    }
    /// <summary>
	/// パラメータアップの結果を受け取った事
	/// </summary>
	private void _cbRecieveMailOpenMulti(NetResult res)
	{
		_bMailOpenMultiReady = true;
        // A fresh result list is made for every response, even one without aMails.
        _aOpenMultiMail = new System.Collections.ArrayList();

        System.Collections.ArrayList mailary = res.data["aMails"] as System.Collections.ArrayList;
        if (mailary != null) {
            foreach (System.Collections.Hashtable mail in mailary)
            {
                // Each returned row is matched to its stored mail, reparsed, its present applied
                // and the open callback run, in that order; unknown ids are skipped.
                MailInfo wk = getMailFromID(AScomp.toInt(mail["idx"]));
                if (wk != null) {
                    wk.setXML(mail);
                    wk.applyPresent();
                    if (_cbOpenCallback != null) {
                        _cbOpenCallback(wk);
                    }
                    // The stored mail object itself goes into the result, so merging later rows
                    // adds into that object's item count and gold or gem.
                    _addMultiMail(wk, _aOpenMultiMail);
                }
            }
        }
		updateUnreadCount();
	}
	/// <summary>
	/// メール削除の結果を受け取った事
	/// </summary>
	private void _cbRecieveMailDelete(NetResult res)
	{
		_bMailDeleteReady = true;
		// Iterates over the copy from getMailbox, so removing from _aMail inside the loop does not
		// disturb the enumeration.
		System.Collections.ArrayList ary = getMailbox();
		foreach (MailInfo mi in ary)
		{
			if (mi.m_selectFlag)
			{
				_aMail.Remove(mi);
				if (_cbDeleteCallback != null)
				{
					// The delete callback runs for each removed mail after it has left the
					// mailbox.
					_cbDeleteCallback(mi);
				}
			}
		}
        updateUnreadCount();
	}
    private void _addMultiMail(MailInfo minfo, System.Collections.ArrayList aOpenMultiMail, bool bPreCheck = false)
    {
        // Mails without an item are left out of the result entirely.
        if (minfo.m_item == null) {
            return;
        }
        ItemSpec spec = minfo.m_item.item;
        // Outside the capacity pre-check, an unreceived mail is appended as its own entry and
        // never merged.
        if (!minfo.m_isReceived && !bPreCheck) {
            aOpenMultiMail.Add(minfo);
            return;
        }
        foreach (MailInfo mi in aOpenMultiMail) {
            // Merging targets only received entries, or any entry during the pre-check. The
            // category rules match addMultiMailArray except that there is no equipment case.
            // Equipment falls to the default branch and merges on spec alone, whatever m_equipPlus
            // is.
            if (mi.m_isReceived || bPreCheck) {
                switch (mi.m_presentCategory) {
                    case 1: // ゴールド
                        if (minfo.m_presentCategory == 1) {
                            mi.m_gold += minfo.m_gold;
                            mi.m_item.num += minfo.m_item.num;
                            return;
                        }
                        break;
                    case 7: // ジェム
                        if (minfo.m_presentCategory == 7) {
                            mi.m_gem += minfo.m_gem;
                            mi.m_item.num += minfo.m_item.num;
                            return;
                        }
                        break;
                    case 2: // モンスター
                        if (mi.m_monsSpecies == minfo.m_monsSpecies) {
                            mi.m_item.num += minfo.m_item.num;
                            return;
                        }
                        break;
                    default:
                        if (mi.m_item.item.isEqual(spec)) {
                            mi.m_item.num += minfo.m_item.num;
                            return;
                        }
                        break;
                }
            }
        }
        // When nothing matched, minfo itself becomes a new entry that later mails may add into.
        aOpenMultiMail.Add(minfo);
    }
}
