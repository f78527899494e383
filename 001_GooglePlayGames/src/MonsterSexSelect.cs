/*
 * Runs a one-pick choice between a couple's female and male profiles and reports which side was
 * chosen. The constructor builds parallel sex and nickname lists in female-then-male order.
 * _initialize turns each entry into a clickable row whose ButtonBase sits in _aButton at the same
 * index as its param in _aList. _cbSexClick, _cbRemoveClick and _cbReset then move _selectNum
 * between -1 and that index. When either profile has m_bSlarin set, _initialize makes the choice
 * itself, and the buttons that could change it stay disabled, even after later _enableButton
 * calls.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;

public class MonsterSexSelect : MonsterSelectBase
{
    /// <summary>
    /// Index of the female entry in the sex, name, _aButton and _aList lists, and the value
    /// getSelect returns for her; SELECT_MALE is the male counterpart.
    /// </summary>
    private static int SELECT_FEMALE = 0;
    private static int SELECT_MALE = 1;

    private bool _bSynth = false;
    private int _synthNum;
    private bool _bMaxLevelUp = false;

    /// <summary>
    /// Per-row data, stored in _aList at the same index as its choice button in _aButton.
    /// </summary>
    private class MonsterSexSelectParam
    {
        public int m_sex;
        public string m_name;
    };

    /// <summary>
    /// Number of result slots (sex1Mc, sex2Mc) the layout has; slots at or past _selectMax are
    /// hidden by _initialize.
    /// </summary>
    private int MAX_SELECT = 2;
    /// <summary>
    /// Index of the chosen profile in _aButton, or -1 while nothing is chosen; _cbSexClick ignores
    /// clicks unless it is -1.
    /// </summary>
    private int _selectNum;

    public MonsterSexSelect(DisplayObjectContainer parent, ProfileMonster female, ProfileMonster male)
        : base()
    {
        bool bSynth = true;
        MovieClip mc = ResourceManager.getInstance().createResource("sexSelectMc", (string)MonsterCoupleProcess.getRegistFileNameArray()[0]);

        ArrayList sex = new ArrayList();
        sex.Add(female.m_sex);
        sex.Add(male.m_sex);

        ArrayList name = new ArrayList();
        name.Add(female.m_nick);
        name.Add(male.m_nick);

        // スラリンだったらどっちかを強制選択
        _bSynth = (female.m_bSlarin || male.m_bSlarin) == bSynth ? true : false;
        if(_bSynth)
        {
            _synthNum = (female.m_bSlarin) ? SELECT_FEMALE : SELECT_MALE;
        }

        // 大量誕生Limit99なら制限をかける
        _selectNum = -1;
        // Decides whether _initialize shows the level cap notice.
        _bMaxLevelUp = MonsterCoupleProcess.testMaxLevelUp(female, male);

        // The lists are built female first because _initialize indexes them with SELECT_FEMALE and
        // SELECT_MALE.
        construct(parent, mc, sex, name, 1, null);
        // Runs after construct, so with a forced choice it is _stepSelect that sets _bDecideEnable
        // back to true.
        _bDecideEnable = false;
    }

    public override void release()
    {
        base.release();
    }

    protected override void _initialize(ArrayList aSex, ArrayList aName)
    {
        TextControl.setIdText(_mc.getChildByTree("baseMc.selectTitleDt"), 1546);
        TextControl.setIdText(_mc.getChildByTree("baseMc.getTitleDt"), 1547);

        // Both profiles use the same selectSexMc container and _settingSex picks sex1Mc or sex2Mc
        // from the index; calling female first keeps _aButton and _aList at female 0, male 1.
        _settingSex(_mc.getChildByTree("baseMc.selectSexMc"), (int)aSex[SELECT_FEMALE], (string)aName[SELECT_FEMALE], SELECT_FEMALE);
        _settingSex(_mc.getChildByTree("baseMc.selectSexMc"), (int)aSex[SELECT_MALE], (string)aName[SELECT_MALE], SELECT_MALE);

        int i = 0;
        // Result slots below _selectMax show an empty icon and the dash placeholder, and the next
        // loop hides the rest, so with _selectMax 1 sex1Mc is blank and sex2Mc is hidden.
        for (; i < _selectMax; i++)
        {
            MovieClip selectMc = (MovieClip)((DisplayObjectContainer)_mc.getChildByTree("baseMc.getSexMc")).getChildByName("sex" + (i + 1) + "Mc");
            ((MovieClip)selectMc.getChildByName("sexMc")).visible = false;
            TextControl.setText(selectMc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－");
        }
        for (; i < MAX_SELECT; i++)
        {
            MovieClip selectMc = (MovieClip)((DisplayObjectContainer)_mc.getChildByTree("baseMc.getSexMc")).getChildByName("sex" + (i + 1) + "Mc");
            if (selectMc != null)
                selectMc.visible = false;
        }

        // 決定ボタンを無効にしとく
        _bDecideEnable = false;
        _decideBtn.enable(false);

        // スラリンの取得してたらここでやっちゃう
        _mc.getChildByTree("baseMc.warningMc").visible = _bSynth;
        if(_bSynth)
        {
            TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.textDt"), 1509);
            // Runs the normal click path on the forced side so the slot, its delete button and
            // _selectNum are filled in; the delete button it creates is then disabled along with
            // both choice rows.
            _cbSexClick(_aButton[_synthNum] as ButtonBase, null);
            (_aSelectButton[0] as ButtonBase).enable(false);    // 選択欄は選択できないように殺しておく
            (_aButton[0] as ButtonBase).enable(false);          // スラリンを選択できないように殺しておく
            (_aButton[1] as ButtonBase).enable(false);          // スラリンを選択できないように殺しておく
            _decideBtn.enable(true);
        }

        // Shown only when testMaxLevelUp reported true for this pair in the constructor.
        _mc.getChildByTree("baseMc.levelCapTextMc").visible = _bMaxLevelUp;
    }

    protected override void _enableButton(bool bEnable)
    {
        base._enableButton(bEnable);
        // With a forced choice, any re-enable from the base is undone, so the choice, delete and
        // reset buttons stay disabled. The buttons are copied into a new list so AddRange leaves
        // _aButton unchanged, and null delete-slot entries are skipped.
        if(_bSynth)
        {
            // 念の為こっちも殺しておく
            ArrayList aEnable = new ArrayList(_aButton);
            aEnable.AddRange(_aSelectButton);
            foreach (ButtonBase btn in aEnable)
                if(btn != null)
                    btn.enable(false);

            _resetBtn.enable(false);
        }
    }

    /// <summary>
    /// Fills choice row num (0 female, 1 male) inside container mc and registers its button;
    /// _aButton and _aList are appended together so one index finds both.
    /// </summary>
    private void _settingSex(DisplayObject mc, int sex, string name, int num)
    {
        MonsterSexSelectParam param = new MonsterSexSelectParam();
        param.m_sex = sex;
        param.m_name = name;

        MovieClip sexMc = (MovieClip)((DisplayObjectContainer)mc).getChildByName("sex" + (num + 1) + "Mc");
        _setSex(sexMc, param);
        ((MovieClip)sexMc.getChildByName("checkIcon")).visible = false;

        ButtonBase btn = new ButtonBase(sexMc,
                                        _cbSexClick,
                                        null,
                                        null,
                                        null);
        _aButton.Add(btn);
        ButtonManager.getInstance().addButton(btn, 0, false);

        _aList.Add(param);
    }

    /// <summary>
    /// Shows the nickname and stops the icon on the label MonsterCommon.getSexLabel gives for the
    /// sex; used both for choice rows and for result slots.
    /// </summary>
    private void _setSex(MovieClip sexMc, MonsterSexSelectParam sexParam)
    {
        TextControl.setText(sexMc.getChildByTree("textMc.textDt"), sexParam.m_name);
        ZnUtils.StopLabel(sexMc.getChildByName("sexMc"), MonsterCommon.getSexLabel(sexParam.m_sex));
        sexMc.getChildByName("sexMc").visible = true;
    }

    protected override void _cbReset(ButtonBase button, AsPoint pt)
    {
        // Clears every result slot, then makes both sides clickable again with their check marks
        // hidden.
        for (int i = 0; i < MAX_SELECT; i++)
        {
            _resetSelectMc(i + 1);
        }
        foreach (ButtonBase btn in _aButton)
        {
            btn.enable(true);
            ((MovieClip)((DisplayObjectContainer)btn.movie).getChildByName("checkIcon")).visible = false;
        }

        // Splices _aSelect from index 0 before the base _resetSelect runs; _selectNum then returns
        // to -1 so _cbSexClick accepts a new pick.
        AScomp.splice(_aSelect, 0, -1, null);
        _resetSelect();

        // 決定を不可能にしとく
        _bDecideEnable = false;
        _decideBtn.enable(false);

        _selectNum = -1;
    }

    /// <summary>
    /// num is a 1-based slot number matching the sexNMc names; a missing slot is ignored.
    /// </summary>
    protected override void _resetSelectMc(int num)
    {
        MovieClip selectMc = (MovieClip)((DisplayObjectContainer)_mc.getChildByTree("baseMc.getSexMc")).getChildByName("sex" + num + "Mc");
        if (selectMc != null)
        {
            ((DisplayObjectContainer)selectMc).getChildByName("sexMc").visible = false;
            TextControl.setText(((DisplayObjectContainer)selectMc).getChildByTree("textMc.textDt"), "－－－－－－－－－－－－");
        }
    }

    protected override void _cbDecide(ButtonBase button, AsPoint pt)
    {
        // Decide does nothing until one side is chosen.
        if (_selectNum != -1)
        {
            _decideSelect();
            _decideNext();
        }
    }

    /// <summary>
    /// Handles a pick only when nothing is chosen yet. The row's param is found through its index
    /// in _aButton, and _addSelect returns result slot num. That slot gets the icon, the name and a
    /// delete button stored at _aSelectButton[num], and both choice buttons are disabled. For a
    /// male click, _selectNum becomes 1 and decide is enabled.
    /// </summary>
    private void _cbSexClick(ButtonBase button, AsPoint pt)
    {
        if (_selectNum == -1)
        {
            // 選択したやつを格納
            MonsterSexSelectParam param = _aList[AScomp.indexOf(_aButton, button)] as MonsterSexSelectParam;

            // 選択された 
            int num = _addSelect(param);
            ((MovieClip)((DisplayObjectContainer)button.movie).getChildByName("checkIcon")).visible = true;

            // マークをセットしていく
            MovieClip selectMc = (MovieClip)((DisplayObjectContainer)_mc.getChildByTree("baseMc.getSexMc")).getChildByName("sex" + (num + 1) + "Mc");
            _setSex(selectMc, param);

            // デリートを追加
            ButtonBase deleteBtn = new ButtonBase(selectMc,
                                                _cbRemoveClick,
                                                null,
                                                null,
                                                null);
            _aSelectButton[num] = deleteBtn;
            ButtonManager.getInstance().addButton(deleteBtn, 0, false);
            foreach (ButtonBase btn in _aButton)
            {
                btn.enable(false);
            }

            // 次へを選択
            _selectNum = AScomp.indexOf(_aButton, button);
            _bDecideEnable = true;
            _decideBtn.enable(true);
        }
    }

    /// <summary>
    /// After the base removal, both sides become selectable again and decide stays disabled until
    /// the next pick.
    /// </summary>
    protected override void _cbRemoveClick(ButtonBase button, AsPoint pt)
    {
        base._cbRemoveClick(button, pt);
        foreach (ButtonBase btn in _aButton)
        {
            btn.enable(true);
            ((MovieClip)((DisplayObjectContainer)btn.movie).getChildByName("checkIcon")).visible = false;
        }

        // 決定を不可能にしとく
        _selectNum = -1;
        _bDecideEnable = false;
        _decideBtn.enable(false);
    }

    /// <summary>
    /// Returns -1 when nothing is chosen, otherwise SELECT_FEMALE or SELECT_MALE, because _aButton
    /// holds the female row first.
    /// </summary>
    public int getSelect()
    {
        return _selectNum;
    }

    protected override void _stepSelect()
    {
        // A forced choice is ready to confirm, so decide is allowed before the base step runs.
        if (_bSynth)
            _bDecideEnable = true;

        base._stepSelect();
    }
}
