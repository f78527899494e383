/*
 * A monster selection window for synthesis with two modes: choosing one base monster that gets
 * experience, or choosing up to 10 material monsters that give it. _setSelectBase switches the
 * mode and reloads the working selection _aSelectMons from the stored base or material list.
 * _decide copies the selection back into _baseMonster or _aAddMonster, in some cases only after a
 * warning or yes/no dialog. Sorting puts the base and the reserved monsters first, and each list
 * item is marked when its monster is already chosen in the other mode. Locked monsters are removed
 * from the material list on status update, on back, and when the base is decided.
 */
using pumpkin.display;
using pumpkin.events;
using System.Collections;

public class MonsterSynthesizeSelectWindow : MonsterSelectWindowBase
{
    protected ProfileMonster        _baseMonster;           // 強化先モンスター
    protected MonsterImageIcon      _baseMonsterIcon = null;// 強化先モンスタアイコン
    protected ArrayList             _aAddMonster;           // 素材モンスター
    protected bool                  _bSelectBase;           // 強化先を選択中
    /// <summary>
    /// A value of -1 means the count is not taken yet; setMonsterList then counts the
    /// m_bCarriageParty monsters.
    /// </summary>
    protected int                   _stamemNum;             // ステ持ちの数
    protected int                   _stamemDeadNum;         // ステ持ちの死亡数
    protected WindowYesNoWindow     _warningWindow = null;  // ウォーニングウィンドウ

    public static string LABEL_MONSTER_NUM_OFF = "off";     // 選択モンスター数 選択なし
    public static string LABEL_MONSTER_NUM_ADD = "add";     // 選択モンスター数 選択あり
    public static string LABEL_MONSTER_NUM_MAX = "max";     // 選択モンスター数 最大

    public ProfileMonster m_baseMonster
    {
        get { return _baseMonster; }
    }

    /// <summary>
    /// ArrayList.Clone gives a shallow copy, so callers can reorder or clear the result without
    /// touching _aAddMonster. The monsters themselves are shared.
    /// </summary>
    public ArrayList m_aAddMonster
    {
        get { return _aAddMonster.Clone() as ArrayList; }
    }

    // constructor
    public MonsterSynthesizeSelectWindow()
    {
    }

    public MonsterSynthesizeSelectWindow(DisplayObjectContainer parent, int cbtType = 0)
    {
        construct(parent, cbtType);
    }

    public override void construct(DisplayObjectContainer parent, int cbtType = 0)
    {
        _baseMonster = null;
        _aAddMonster = new ArrayList();
        // The -1 sentinel makes the first setMonsterList count the carriage-party monsters.
        _stamemNum = -1;
        _stamemDeadNum = 0;

        _listSymbolName = "MonsListSynthesizeMc";
        _itemSymbolName = "ListPartsSynthesize";
        _listInstanceName = "baseMc.monsterListMc.listMc";
        _sortBtnInstanceName = "baseMc.monsterListMc.sortAndNarrowMc.sortBtn";
        _decideBtnInstanceName = "baseMc.decisionBtn";
        _backBtnInstanceName = "baseMc.backBtn.backBtn";
        _sortSetting = 3;
        _bEnableStrategyButton = false;
        _bEnableSeedButton = false;
        _bEquipChange = false;
        _topMargin = 10f;
        _bottomMargin = -50f;

        base.construct(parent, cbtType);
    }

    public override void release()
    {
        _releaseBaseMonsterIcon();

        if (_warningWindow != null)
        {
            _warningWindow.release();
        }
        _warningWindow = null;

        _baseMonster = null;
        _aAddMonster = null;

        base.release();
    }

    public override void setMonsterList(ArrayList aMonster, bool bSort)
    {
        base.setMonsterList(aMonster, bSort);

        // The count runs only once per reset, over the full list given here, so later list
        // refreshes keep the first totals. resetSelect sets it back to -1.
        if (_stamemNum == -1)
        {
            _stamemNum = 0;
            _stamemDeadNum = 0;
            foreach (ProfileMonster pm in aMonster)
            {
                if (pm.m_bCarriageParty)
                {
                    ++_stamemNum;
                    if (pm.m_bDead)
                    {
                        ++_stamemDeadNum;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The mode is set before open() so the title, panels, selection and sorted list already match
    /// it when the window opens.
    /// </summary>
    public void open(bool bSelectBase)
    {
        _setSelectBase(bSelectBase);
        setBackBtnTestById(3);
        open();
    }

    public void resetSelect()
    {
        _aSelectMons.Clear();
        // This forces a recount on the next setMonsterList.
        _stamemNum = -1;
    }

    public void resetBaseMonster()
    {
        _releaseBaseMonsterIcon();
        _baseMonster = null;
    }

    public void resetAddMonster()
    {
        _aAddMonster.Clear();
    }

    protected override bool _cbMouseDown(CEvent cevent)
    {
        // The monster whose icon was touched is the pending selection in base mode and the stored
        // base in material mode. With no monster, the icon is ignored.
        ProfileMonster prof = null;
        if (_bSelectBase)
        {
            if (_aSelectMons.Count > 0)
            {
                prof = _aSelectMons[0] as ProfileMonster;
            }
        }
        else
        {
            prof = _baseMonster;
        }

        if (prof != null)
        {
            AsPoint point = InputManager.getInstance().getPoint();
            MovieClip iconMc =  _wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip;
            // A hit on the base icon opens the short-cut menu and remembers the monster for
            // _cbBaseMonsterMenu. The event is still passed to the base handler below.
            if (AScomp.hitTestPoint(iconMc, point.x, point.y))
            {
                _shortCutMenu.open(ProcessMain.getInstance().getPriority(1), _cbBaseMonsterMenu);
                _touchMonster = prof;
            }
        }

        return base._cbMouseDown(cevent);
    }

    protected void _cbBaseMonsterMenu(int select)
    {
        // Only menu choice 2 is handled here; any other choice does nothing.
        switch (select)
        {
        case 2:// ステータスを見る
            _openStatusWindow(_touchMonster);
            break;
        }
    }

    protected override void _cbSelectMonster()
    {
        if (_bSelectBase)
        {
            ProfileMonster bpm = null;
            // The icon is released first, so _createBaseMonsterIcon builds a new one for the new
            // species. With an empty selection the slot is cleared by passing null.
            _releaseBaseMonsterIcon();
            if (_aSelectMons.Count > 0)
            {
                bpm = _aSelectMons[0] as ProfileMonster;
                _createBaseMonsterIcon(bpm.m_speciesId);
            }

            _setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, bpm);
        }
        else
        {
            _setAddMonsterNum(_aSelectMons.Count);
        }

        // The back button text depends only on whether anything is currently selected.
        if (_aSelectMons.Count > 0)
        {
            setBackBtnTestById(6);
        }
        else
        {
            setBackBtnTestById(3);
        }
    }

    protected override void _back()
    {
        _updateAddMonsterLockStatus();
        base._back();
    }

    protected override void _decide()
    {
        if (_bSelectBase)
        {
            // Locked materials are dropped first, so a monster that was a material and then locked
            // is not kept as both.
            _updateAddMonsterLockStatus();
            _baseMonster = _aSelectMons.Count > 0 ? _aSelectMons[0] as ProfileMonster : null;
        }
        else
        {
            int stamemCnt = 0;
            int stamemRankCnt = 0;
            foreach (ProfileMonster profMons in _aSelectMons)
            {
                if (profMons.m_bCarriageParty)
                {
                    ++stamemCnt;
                }

                if (profMons.m_rank > 5)
                {
                    ++stamemRankCnt;
                }
            }

            // Example: 4 carriage-party monsters with 1 dead gives a limit of 3. Selecting 3 of
            // them shows the warning, which has only a close button. Message 397 is used when any
            // carriage-party monster is dead, otherwise 396.
            if (stamemCnt > 0 && stamemCnt >= _stamemNum - _stamemDeadNum)
            {
                int texId = _stamemDeadNum > 0 ? 397 : 396;
                WindowYesNoWindowConfig yesNoConfig = new WindowYesNoWindowConfig();
                yesNoConfig.addTexts(new string[] { MessageManager.getInstance().getMessage(texId) });
                yesNoConfig.addCloseButton(MessageManager.getInstance().getMessage(10));
                yesNoConfig.addClosedCallback(_cbWarning);
                _warningWindow = new WindowYesNoWindow(yesNoConfig);
                enable(false);
                return;
            }

            int texYesNoMessageId = 0;

            // Monsters with m_rank above 5 and carriage-party monsters each add a confirmation.
            // The message is chosen by which of the two kinds are present. When neither is
            // present, the selection is stored at once.
            if (stamemCnt > 0 && stamemRankCnt == 0)
            {
                texYesNoMessageId = 393;//パルワを合成に使用しますが良いですか？「はい」を選択すると、モンスターが強化されます。
            }
            else if (stamemCnt == 0 && stamemRankCnt > 0)
            {
                texYesNoMessageId = 394;//星ランク6以上のモンスターを合成に使用しますが良いですか？「はい」を選択すると、モンスターが強化されます。
            }
            else if (stamemCnt > 0 && stamemRankCnt > 0)
            {
                texYesNoMessageId = 395;//星ランク6以上のモンスターとパルワを合成に使用しますが良いですか？「はい」を選択すると、モンスターが強化されます。
            }

            if (texYesNoMessageId > 0)
            {
                WindowYesNoWindowConfig yesNoConfig = new WindowYesNoWindowConfig();
                yesNoConfig.addTexts(new string[] { MessageManager.getInstance().getMessage(texYesNoMessageId) });
                yesNoConfig.addYesNoButton(MessageManager.getInstance().getMessage(1), MessageManager.getInstance().getMessage(2));
                yesNoConfig.addClosedCallback(_cbCloseYesNo);
                _warningWindow = new WindowYesNoWindow(yesNoConfig);
                enable(false);
                return;
            }

            _aAddMonster.Clear();
            _aAddMonster.AddRange(_aSelectMons);
        }
        
        base._decide();
    }

    /// <summary>
    /// After the warning, the last-selected carriage-party monster is removed from the selection
    /// and the counter and list are refreshed. The window stays in material mode without deciding.
    /// </summary>
    protected void _cbWarning(WindowYesNoWindow wnd)
    {        
        _removeLastStamem();
        _warningWindow.release();
        _warningWindow = null;
        _setAddMonsterNum(_aSelectMons.Count);
        _updateSelectStatus();
        enable(true);
    }

    protected void _cbCloseYesNo(WindowYesNoWindow wnd)
    {
        // m_bWasYes is read before release, because the window is dropped right after. Yes stores
        // the materials and decides. No keeps the current selection open for editing.
        bool bYes = (_warningWindow.m_bWasYes) == true;
        _warningWindow.release();
        _warningWindow = null;
        if (bYes)
        {
            _aAddMonster.Clear();
            _aAddMonster.AddRange(_aSelectMons);
            base._decide();
        }
        else
        {
            _updateSelectStatus();
            enable(true);
        }
    }

    protected void _removeLastStamem()
    {
        if (!_bSelectBase)
        {
            int profCnt = _aSelectMons.Count;
            // The scan runs from the end, so the carriage-party monster removed is the one added
            // most recently. Only one is removed per call.
            for (int profIdx = profCnt - 1; profIdx >= 0; --profIdx)
            {
                ProfileMonster profMons = _aSelectMons[profIdx] as ProfileMonster;
                if (profMons.m_bCarriageParty)
                {
                    _aSelectMons.RemoveAt(profIdx);
                    break;
                }
            }
        }
    }

    // 選択出来るならtrueを返す
    protected override bool _checkSelect(ProfileMonster profMons)
    {
        if (profMons == null)
        {
            return false;
        }

        // 既に選択されている？
        foreach (ProfileMonster pm in _aSelectMons)
        {
            if (profMons.m_uniqId == pm.m_uniqId)
            {
                return true;
            }
        }

        if (_bSelectBase)
        {
            // 経験値ORB（LVアップ限界ORB）が使用出来るモンスター以外は選択出来ない
            if (!profMons.m_bEnableSynthePupil || profMons.m_level >= profMons.m_levelMax || profMons.m_bDead)
            {
                return false;
            }

            // 素材に選択されていればアウト
            foreach (ProfileMonster pmons in _aAddMonster)
            {
                if (profMons.m_uniqId == pmons.m_uniqId && !pmons.m_bLock)
                {
                    return false;
                }
            }
        }
        else
        {
            // 指導Orbが使えないモンスターは選択出来ない
            if (!profMons.m_bEnableSyntheCoach || profMons.m_bLock || profMons.m_bDead || profMons.m_bSlarin)
            {
                return false;
            }

            if (_baseMonster != null)
            {
                if (profMons.m_uniqId == _baseMonster.m_uniqId)
                {
                    return false;
                }
            }

            if (_aSelectMons.Count >= 10)
            {
                return false;
            }
        }

        return true;
    }

    protected override void _updateStatus()
    {
        ProfileMonster bpm = _baseMonster;
        ArrayList lockedMonsterList = new ArrayList();
        // In base mode the icon shows the pending pick. In material mode locked monsters are
        // dropped from the selection (the list named lockedMonsterList holds the unlocked ones).
        if (_bSelectBase)
        {
            if (_aSelectMons.Count > 0)
            {
                bpm = _aSelectMons[0] as ProfileMonster;
            }
        }
        else
        {
            foreach (ProfileMonster p in _aSelectMons)
            {
                if (!p.m_bLock)
                {
                    lockedMonsterList.Add(p);
                }
            }
            _aSelectMons = lockedMonsterList;
        }

        _updateAddMonsterLockStatus();
        _setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, bpm);
        // The counter shows the stored materials in base mode and the live selection in material
        // mode.
        _setAddMonsterNum(_bSelectBase ? _aAddMonster.Count : _aSelectMons.Count);
    }

    protected void _updateAddMonsterLockStatus()
    {
        ArrayList lockedMonsterList = new ArrayList();
        foreach (ProfileMonster p in _aAddMonster)
        {
            if (!p.m_bLock)
            {
                lockedMonsterList.Add(p);
            }
        }
        _aAddMonster = lockedMonsterList;
    }

    protected override void _setExtraInfo(MonsterSelectItemBase item, int monsterIndex)
    {
        MonsterSynthesizeSelectItem item2 = item as MonsterSynthesizeSelectItem;
        if (item2 != null)
        {
            ProfileMonster profMons = _getProfile(item, monsterIndex);
            if (profMons != null)
            {
                bool bSelectOther = false;

                // An item is marked when its monster already fills the other role: an unlocked
                // stored material while the base is chosen, or the stored base while materials are
                // chosen.
                if (_bSelectBase)
                {
                    foreach (ProfileMonster pm in _aAddMonster)
                    {
                        if (profMons.m_uniqId == pm.m_uniqId && !pm.m_bLock)
                        {
                            bSelectOther = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (_baseMonster != null)
                    {
                        bSelectOther = profMons.m_uniqId == _baseMonster.m_uniqId;
                    }
                }

                item2.setSynth(monsterIndex, _bSelectBase, bSelectOther);
            }
        }
    }

    protected void _setSelectBase(bool bSelectBase)
    {
        _bSelectBase = bSelectBase;
        // _mode is 2 for base selection and 1 for material selection.
        _mode = _bSelectBase ? 2 : 1;
        TextControl.setIdText(_wndMc.getChildByTree("baseMc.tilteMc.textDt"), _bSelectBase ? 417 : 418);
        _wndMc.getChildByTree("baseMc.getExpSelectMc").visible = _bSelectBase;
        _wndMc.getChildByTree("baseMc.giveExpSelectMc").visible = !_bSelectBase;

        _setAddMonsterNum(_aAddMonster.Count);

        _releaseBaseMonsterIcon();
        if (_baseMonster != null)
        {
            _createBaseMonsterIcon(_baseMonster.m_speciesId);
        }
        _setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, _baseMonsterIcon, _baseMonster);

        // The working selection is seeded from the stored result of this mode, so reopening a mode
        // shows the earlier choice.
        _aSelectMons.Clear();
        if (_bSelectBase)
        {
            if (_baseMonster != null)
            {
                _aSelectMons.Add(_baseMonster);
            }
        }
        else
        {
            _aSelectMons.AddRange(_aAddMonster);
        }

        // Re-sorting _aDispMons applies the new mode's ordering of base and reserved monsters.
        setMonsterList(_aDispMons, true);
    }

    protected override void _setup()
    {
        base._setup();

        _setMonsterIcon(_wndMc.getChildByTree("baseMc.getExpMonsterMc") as MovieClip, null, null);
        TextControl.setIdText(_wndMc.getChildByTree("baseMc.getExpTitleMc.textDt"), 415);
        TextControl.setIdText(_wndMc.getChildByTree("baseMc.giveExpTitleMc.textDt"), 416);
        _setAddMonsterNumMax();
    }

    protected override void _createItem(int index)
    {
        MonsterSynthesizeSelectItem item = new MonsterSynthesizeSelectItem(index, _itemHeight, _sortId, _cbItemInRange, _cbItemOutRange);
        _addItem(item);
    }

    protected void _createBaseMonsterIcon(int speciesId)
    {
        // An existing icon is kept as it is. Callers release it first when the species may change.
        if (_baseMonsterIcon == null)
        {
            _baseMonsterIcon = new MonsterImageIcon(speciesId);
        }
    }

    protected void _releaseBaseMonsterIcon()
    {
        if (_baseMonsterIcon != null)
        {
            _baseMonsterIcon.release();
        }
        _baseMonsterIcon = null;
    }

    protected override ArrayList _sortMonster(ArrayList aMonster, int sortId)
    {
        ArrayList result = new ArrayList();
        
        ProfileMonster bpm = null;
        ArrayList aReservMons = new ArrayList();
        // Reserved monsters are the stored materials in base mode and the live selection in
        // material mode. They follow the base at the top in their current order.
        if (_bSelectBase)
        {
            bpm = (_aSelectMons.Count > 0) ? _aSelectMons[0] as ProfileMonster : null;
            aReservMons.AddRange(_aAddMonster);
        }
        else
        {
            bpm = _baseMonster;
            aReservMons.AddRange(_aSelectMons);
        }

        if (bpm != null)
        {
            result.Add(bpm);
        }

        if (aReservMons.Count > 0)
        {
            result.AddRange(aReservMons);
        }

        ArrayList aUnreservMons = new ArrayList();
        foreach (ProfileMonster pm in aMonster)
        {
            // Each remaining monster is skipped if it matches the base or any reserved monster by
            // m_uniqId. The rest are sorted by MonsterSorter and appended, so no monster appears
            // twice from this loop.
            if (bpm != null && bpm.m_uniqId == pm.m_uniqId)
            {
                continue;
            }

            bool bBreak = false;
            foreach (ProfileMonster pm2 in aReservMons)
            {
                if (pm.m_uniqId == pm2.m_uniqId)
                {
                    bBreak = true;
                    break;
                }
            }
            if (bBreak)
            {
                continue;
            }

            aUnreservMons.Add(pm);
        }

        aUnreservMons = MonsterSorter.sortMons(aUnreservMons, sortId, false);
        result.AddRange(aUnreservMons);
        return result;
    }

    protected void _setAddMonsterNum(int num)
    {
        MovieClip numMc = _wndMc.getChildByTree("baseMc.selectMonsNumMc.numNawMc") as MovieClip;

        // Labels: "off" at 0, "max" at 10 or more, "add" otherwise.
        if (num == 0)
        {
            ZnUtils.StopLabel(numMc, LABEL_MONSTER_NUM_OFF);
        }
        else if (num >= 10)
        {
            ZnUtils.StopLabel(numMc, LABEL_MONSTER_NUM_MAX);
        }
        else
        {
            ZnUtils.StopLabel(numMc, LABEL_MONSTER_NUM_ADD);
        }

        setMonsterNum(numMc, num);
    }

    protected void _setAddMonsterNumMax()
    {
        setMonsterNum(_wndMc.getChildByTree("baseMc.selectMonsNumMc.numMaxMc") as MovieClip, 10);
    }

    public static void setMonsterNum(MovieClip numMc, int number)
    {
        DisplayObject n0 = numMc.getChildByName("n0");
        DisplayObject n1 = numMc.getChildByName("n1");
        DisplayObject n2 = numMc.getChildByName("n2");

        // Two digits use n2 for tens and n1 for ones. A nonzero digit d is sent as d+1 and a zero
        // digit as 0. Example: 23 gives n2 = 3 and n1 = 4, 10 gives n2 = 2 and n1 = 0. Single
        // digits use n0 in the same way, so 7 gives 8.
        if (number > 9)
        {
            n0.visible = false;
            n1.visible = true;
            n2.visible = true;
            ZnUtils.StopLabel(n2, AScomp.toInt(number / 10) + 1);
            int Num = AScomp.toInt(number % 10);

            if (Num != 0)
            {
                Num++;
            }
            ZnUtils.StopLabel(n1, Num);
        }
        else
        {
            n0.visible = true;
            n1.visible = false;
            n2.visible = false;
            int Num = number;
            if (Num != 0)
            {
                Num++;
            }
            ZnUtils.StopLabel(n0, Num);
        }
    }
}
