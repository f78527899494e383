/// <summary>
/// Shows a battle monster's name, level, HP, MP and conditions in a status clip built from the
/// gauge swf, and can move the monster's own display clip to another parent for a while. SetMonster
/// stores the monster, its clip's original parent and child index, then calls updateMonsParam.
/// updateMonsParam fills the text fields, rebuilds the list of condition text ids and stops the
/// clip on a frame label. control, called each frame, rotates the shown condition once
/// STATUS_CHANGE_FRAME progress frames pass, but only when more than one id is listed.
/// setMonsterParent(null) returns the monster clip to the stored parent.
/// </summary>
public class BattlePauseMenuStatus : pumpkin.display.MovieClip {
    private const int STATUS_CHANGE_FRAME = 60;
    private pumpkin.display.DisplayObjectContainer _monsOrgParent;
    private int _monsOrgChildIdx;
    private BattleMonster _mons;
    private pumpkin.display.MovieClip _mcStatus;
    private pumpkin.text.TextField _textName;
    private pumpkin.text.TextField _textLV;
    private pumpkin.text.TextField _textHP;
    private pumpkin.text.TextField _textMP;
    private pumpkin.text.TextField _textHPMax;
    private pumpkin.text.TextField _textMPMax;
    private pumpkin.text.TextField _textTrust;
    private System.Collections.ArrayList _aStatus;
    private int _countChange;
    private int _showStatusIdx;

    public BattlePauseMenuStatus() {
        // The constructor loads its clip from element 0 of getRegistFileNameArray, the only path
        // in that list.
        _mcStatus = ResourceManager.getInstance().createResource("StatusMc", (string)getRegistFileNameArray()[0]);
        _textName = _mcStatus.getChildByTree("MonsterNameMC.TextDt") as pumpkin.text.TextField;
        _textLV = _mcStatus.getChildByTree("Lv.LvDt") as pumpkin.text.TextField;
        _textHP = _mcStatus.getChildByTree("HP.HPDt") as pumpkin.text.TextField;
        _textHPMax = _mcStatus.getChildByTree("HP.maxHPDt") as pumpkin.text.TextField;
        _textMP = _mcStatus.getChildByTree("MP.MpDt") as pumpkin.text.TextField;
        _textMPMax = _mcStatus.getChildByTree("MP.maxMpDt") as pumpkin.text.TextField;
        _aStatus = new System.Collections.ArrayList();
        base.addChild(_mcStatus);
    }

    public BattleMonster m_mons {
        get {
            return _mons;
        }
    }

    /// <summary>
    /// Builds a new one-element list on each call, so callers may change the result without
    /// affecting later calls.
    /// </summary>
    public static System.Collections.ArrayList getRegistFileNameArray() {
        return new System.Collections.ArrayList(new string[1]{
            "main/UI_monster_gauge.swf"
        });
    }

    /// <summary>
    /// Only clears references. Once _mons is null, setMonsterParent returns at once, so restoring
    /// the monster clip must be done before this call.
    /// </summary>
    public void release() {
        _mons = null;
        _monsOrgParent = null;
    }

    public void SetMonster(BattleMonster lpMonster) {
        _mons = lpMonster;
        // The parent and index are saved before anything else moves the clip, so
        // setMonsterParent(null) can later put it back in the same place.
        _monsOrgParent = _mons.getMc().parent;
        _monsOrgChildIdx = _mons.getMc().parent.getChildIndex(_mons.getMc());
        updateMonsParam();
    }

    public void updateMonsParam() {
        TextControl.setText(_textName, _mons.m_nick, false, true, null);
        TextControl.setText(_textLV, _mons.m_dispLevel, false, true, null);
        TextControl.setText(_textHP, AScomp.toString((object)_mons.m_hp), false, true, null);
        TextControl.setText(_textMP, AScomp.toString((object)_mons.m_mp), false, true, null);
        TextControl.setText(_textHPMax, AScomp.toString((object)_mons.m_hpMax), false, true, null);
        TextControl.setText(_textMPMax, AScomp.toString((object)_mons.m_mpMax), false, true, null);
        // Clears the ids from the previous call before the list is rebuilt.
        AScomp.splice(_aStatus, 0, -1, (System.Collections.Generic.IEnumerable<object>)null);
        // A dead monster gets a single id and its conditions are skipped. A living one gets one id
        // for each active condition, in a fixed order.
        if (!_mons.m_bAlive) {
            _aStatus.Add((object)489);
        } else {
            if (_mons.isCondition(1))
                _aStatus.Add((object)490);
            if (_mons.isCondition(2))
                _aStatus.Add((object)491);
            if (_mons.isCondition(3))
                _aStatus.Add((object)492);
            if (_mons.isCondition(5))
                _aStatus.Add((object)493);
            if (_mons.isCondition(4))
                _aStatus.Add((object)494);
        }
        // Showing starts at the first id, with a full countdown, each time the list is rebuilt.
        if (_aStatus.Count > 0) {
            TextControl.setIdText(_mcStatus.getChildByTree("conditionMc.TextDt"), AScomp.toInt(_aStatus[0]), false, true);
            _mcStatus.getChildByName("conditionMc").visible = true;
            _showStatusIdx = 0;
            _countChange = STATUS_CHANGE_FRAME;
        } else
            _mcStatus.getChildByName("conditionMc").visible = false;

        // This child may be absent from the clip, hence the null check before hiding it.
        if (_mcStatus.getChildByName("onpuNumMc") != null)
            _mcStatus.getChildByName("onpuNumMc").visible = false;

        // Labels go by priority: dead, then HP caution of 3 or more, then condition 1 or 2, else
        // normal.
        if (!_mons.m_bAlive)
            ZnUtils.StopLabel(_mcStatus, "damage2");
        else if (_mons.calcHpCautition() >= 3)
            ZnUtils.StopLabel(_mcStatus, "damage1");
        else if (_mons.isCondition(1) || _mons.isCondition(2))
            ZnUtils.StopLabel(_mcStatus, "damage3");
        else
            ZnUtils.StopLabel(_mcStatus, "normal");
    }

    public void setMonsterParent(pumpkin.display.DisplayObjectContainer parent) {
        if (_mons == null)
            return;

        // A non-null parent takes the clip. Null restores it, but only if it is not already under
        // its original parent.
        if (parent != null)
            parent.addChild(_mons.getMc());
        else if (_mons.getMc().parent != _monsOrgParent) {
            // addChildAt accepts an index up to numChildren. For example, saved index 3 with only
            // 2 children left falls back to appending the clip.
            if (_monsOrgChildIdx <= _monsOrgParent.numChildren)
                _monsOrgParent.addChildAt(_mons.getMc(), _monsOrgChildIdx);
            else
                _monsOrgParent.addChild(_mons.getMc());
        }
    }

    public void control() {
        // With zero or one id there is nothing to rotate.
        if (_aStatus.Count <= 1)
            return;

        // Subtracts the frames elapsed, so if 2 frames pass per call, the text changes every 30
        // calls.
        _countChange -= ASutil.GetProgressFrame();
        if (_countChange > 0)
            return;

        ++_showStatusIdx;
        // Wraps around, so 3 ids are shown in the order 0, 1, 2, 0.
        if (_showStatusIdx == _aStatus.Count)
            _showStatusIdx = 0;

        TextControl.setIdText(_mcStatus.getChildByTree("conditionMc.TextDt"), AScomp.toInt(_aStatus[_showStatusIdx]), false, true);
        _countChange = STATUS_CHANGE_FRAME;
    }
}
