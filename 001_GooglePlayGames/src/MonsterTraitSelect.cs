/*
 * Lets the player choose which traits a monster keeps, from a base list and an inherited list,
 * while previewing the result. The constructor splits fixed traits (m_type 1) from normal ones
 * (m_type 2), works out the slot count and hands both lists to construct. _settingTrait then makes
 * a candidate button for each removable trait and auto-selects the others. Candidates live in
 * three parallel lists, _aButton, _aList and _aCheck, and chosen traits live in _aSelect by slot.
 * Each change to the selection rebuilds _monster's trait list for the status window. Pressing a
 * detail button or the monster icon opens a popup or menu, and mouse-up closes a detail popup.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using static ZnCallback;
using pumpkin.geom;
using UnityEngine;

public class MonsterTraitSelect : MonsterSelectBase
{
    /// <summary>
    /// Rows in the inherited (plus) area. SELECT_MAX is the row count of the base area and of the
    /// chosen area, so list entries past these counts get no row.
    /// </summary>
    private static int INHERIT_MAX = 2;
    private static int SELECT_MAX = 4;
    /// <summary>
    /// Values of ProfileMonsterTrait.m_type: fixed traits never become removable candidates and are
    /// left out of the list passed to updateTrait.
    /// </summary>
    private const int _TRAIT_TYPE_FIX = 1;
    private const int _TRAIT_TYPE_NORM = 2;
    /// <summary>
    /// Taken from _aSelect.Count once locked traits are auto-selected; _cbReset only clears slots
    /// from this index on, and _getSelectedListMax adds it.
    /// </summary>
    private int _noSelect;

    /// <summary>
    /// Per-candidate flag, parallel to _aButton and _aList, true while that candidate row counts as
    /// picked.
    /// </summary>
    private ArrayList _aCheck;

    /// <summary>
    /// Fixed traits read from the monster, used to keep them out of the normal lists and to pick
    /// the trait type shown in the detail popup.
    /// </summary>
    private ArrayList _aFixTrait;

    /// <summary>
    /// True when no trait is removable, in which case _initialize hides the controls and sets
    /// _bSelect at once.
    /// </summary>
    public bool m_bNoneSelect
    {
        get { return _bNoneSelect; }
    }

    private bool _bNoneSelect;

    /// <summary>
    /// Detail buttons for base and plus rows. _aSelectDetailBtn holds one per chosen slot, null
    /// while the slot is empty. Neither has a callback, because _cbMouseDown hit-tests them.
    /// </summary>
    private ArrayList _aDetailBtn;
    private ArrayList _aSelectDetailBtn;
    private MonsterAbilityDetailWindow _abilityWindow;
    private MonsterIconProf _monsterIcon = null;
    private MonsterShortCutMenu _monsterMenu = null;
    /// <summary>
    /// Copy of the monster whose trait list mirrors the current selection and is shown by the
    /// status window.
    /// </summary>
    private TraitSelectMonsProf _monster;
    /// <summary>
    /// Horizontal offset for popups opened from a chosen slot; base and plus rows place the popup
    /// at their right edge instead.
    /// </summary>
    private const float _SELECT_DETAIL_POS_X = -800f;

    // [: モンスターステータスウィンドウ
    private MonsterStatusWindow _statusWindow = null;
    // ]: モンスターステータスウィンドウ

    public MonsterTraitSelect(DisplayObjectContainer parent, ArrayList aTrait, ArrayList aNewTrait, bool bNewFixTrait, MonsterIconProf monsterIcon, ProfileMonster monster, DefaultCallback cbWarning)
        : base()
    {
        _monsterIcon = monsterIcon;

        _monster = new TraitSelectMonsProf();
        // The copy starts with no normal traits and updateTrait fills it as traits are chosen;
        // m_profLvup is assigned after copy.
        _monster.copy( monster );
        _monster.m_profLvup = monster.m_profLvup;
        _monster.updateTrait(new ArrayList());
        _aCheck = new ArrayList();
        _aDetailBtn = new ArrayList();
        _aSelectDetailBtn = new ArrayList();

        // モンスターメニュー
        _monsterMenu = new MonsterShortCutMenu();

        // The slot count starts at m_traitSlotNum - 1 and grows by the number of fixed traits when
        // they are released: with 4 slots and 2 fixed traits, max is 3 + 2 = 5.
        int max = _monster.m_traitSlotNum - 1;         // 基本特性は3つだけADDなし特性、トレードで取得した系統達成特性を含まない(_aFixTraitを参照)

        /// 固定特性、引継特性の取得
        _aFixTrait = new ArrayList();

        foreach( ProfileMonsterTrait trait in monster.m_aTrait ){
            // 種族の固定特性は覚えて置く
            if( trait.m_type == _TRAIT_TYPE_FIX ){
                _aFixTrait.Add( new ProfileMonsterTrait(trait.m_id,_TRAIT_TYPE_FIX) );
            }
        }

        ArrayList aInhert = new ArrayList();
        ArrayList aBase = new ArrayList();

        // [:固定特性もリストにいれて表示する。強化合成で遺伝した特性が変化しただけでも固定特性枠に変更が発生し、固定特性枠数が変わるため
        // 固定特性、引継特性はあるかどうか、固定特性が解放されているかどうか
        if( _aFixTrait.Count > 0 && monster.isTraitRelease() )
        {
            // bNewFixTrait decides which area shows the fixed traits: the base area when false,
            // the plus area when true.
            if( bNewFixTrait == false )
            {
                // 遺伝特性更新がなかった場合はモンスターからの固定特性。
                aBase.AddRange( _aFixTrait );
            }
            else
            {
                // 遺伝特性に更新が入った場合は
                aInhert.AddRange( _aFixTrait );
            }

            max += _aFixTrait.Count;
        }

        // ]:

        foreach ( int id in aTrait)
        {
            // Ids already among the fixed traits are skipped so a fixed trait never appears twice;
            // the rest enter the base list as normal traits.
            bool bAdd = true;
            // 一応固定特性は除外する。モンスターから直接固定特性をもってくるので、アレだけど。
            foreach (ProfileMonsterTrait fixtrait in _aFixTrait)
            {
                if (fixtrait.m_id == id)
                {
                    bAdd = false;
                }
            }
            if (bAdd)
            {
                aBase.Add(new ProfileMonsterTrait(id, _TRAIT_TYPE_NORM));
            }
        }

        foreach (int id in aNewTrait)
        {
            // Same filter for the new traits, which fill the plus list after any fixed traits
            // placed there above.
            bool bAdd = true;
            // 一応固定特性は除外する。モンスターから直接固定特性をもってくるので、アレだけど。
            foreach (ProfileMonsterTrait fixtrait in _aFixTrait)
            {
                if (fixtrait.m_id == id)
                {
                    bAdd = false;
                }
            }
            if (bAdd)
            {
                aInhert.Add(new ProfileMonsterTrait(id, _TRAIT_TYPE_NORM));
            }
        }

        // モンスターの詳細を開くとき用のクリック判定
        InputManager.getInstance().addMouseCallback(this, 1, null, null, _cbMouseUp, _cbMouseDown, 0);

        // ここで初期化終了
        MovieClip mc = ResourceManager.getInstance().createResource("traitSelectMc", (string)MonsterCoupleProcess.getRegistFileNameArray()[0]);
        // max is the slot count computed above; aBase is the base-area list and aInhert the
        // plus-area list.
        construct(parent, mc, aBase, aInhert, max, cbWarning);

        // The cancel button gets its own label because _cbCancel here only opens the status
        // window.
        TextControl.setIdText(_mc.getChildByTree("baseMc.cancelBtn.textMc.textDt"), 92);

        _backkey.clearButton();
    }

    public override void release()
    {
        base.release();
        if (_monsterMenu != null)
        {
            _monsterMenu.release();
        }
        _monsterMenu = null;
        // Removes the mouse callbacks registered in the constructor.
        InputManager.getInstance().delMouseCallback(this);
        _aFixTrait = null;
        _aDetailBtn = null;
        _aSelectDetailBtn = null;
    }

    /// <summary>
    /// Clears the player's picks and returns to step 2 with selection reopened; locked picks before
    /// _noSelect remain.
    /// </summary>
    public void restart()
    {
        _bSelect = false;
        _cbReset(null, null);
        _step(2);
    }

    public override void control()
    {
        // The status window and the shortcut menu need per-frame updates while they exist.
        base.control();
        if (_statusWindow != null)
        {
            _statusWindow.control();
        }
        if (_monsterMenu != null)
        {
            _monsterMenu.control();
        }
    }

    /// <summary>
    /// Finds row skill(num+1)Mc inside mc; num is zero-based.
    /// </summary>
    private MovieClip _getTraicMc(DisplayObject mc, int num)
    {
        MovieClip traitMc = (MovieClip)(mc.getChildByName("skill" + (num + 1) + "Mc"));
        return traitMc;
    }

    protected override void _initialize(ArrayList aTrait, ArrayList aNewTrait)
    {
        TextControl.setIdText(_mc.getChildByTree("baseMc.baseTitleDt"), 1531);
        TextControl.setIdText(_mc.getChildByTree("baseMc.plusTitleDt"), 1532);
        TextControl.setIdText(_mc.getChildByTree("baseMc.skillMaleTitleDt"), 1533);
        TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text1Mc.textDt"), 1527);
        TextControl.setIdText(_mc.getChildByTree("baseMc.warningMc.text2Mc.textDt"), 1528);

        int i = 0;
        // Chosen slots below _selectMax start as placeholders. _aSelectDetailBtn gets one null per
        // slot before _settingTrait runs, because auto-selecting a locked trait writes
        // _aSelectDetailBtn[num] by index.
        for (; i < _selectMax; i++)
        {
            MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), i);
            TextControl.setText(traitMc.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－");

            ((MovieClip)traitMc.getChildByName("DetailsBtnMc")).visible = false;
            _aSelectDetailBtn.Add(null);
        }

        // 取得してある特性をならべる
        _settingTrait(_mc.getChildByTree("baseMc.baseMc"), aTrait, SELECT_MAX);
        _settingTrait(_mc.getChildByTree("baseMc.plusMc"), aNewTrait, INHERIT_MAX);

        // 残りを透明にして終わりかな
        _noSelect = _aSelect.Count;
        // Continues from _selectMax: chosen slots the layout has beyond the slot count are hidden.
        for (; i < SELECT_MAX; i++)
        {
            MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), i);
            traitMc.visible = false;
        }

        // 同化装置を持っていなかったら何一つやることがないので抜け出させます
        if(_aButton.Count == 0)
        {
            // No removable candidate means there is nothing to choose, so the controls are hidden
            // and the screen counts as already decided.
            _decideBtn.visible(false);
            _cancelBtn.visible(false);
            _resetBtn.visible(false);
            _bSelect = true;        // 抜け出させます
            _bNoneSelect = true;    // 固定フラグつけます
        }

        // 取得した特性で選択中の特性数がマックスでなかったらすべてのスキルを有効にする
        _checkSelectButton();
    }

    /// <summary>
    /// Lays out up to num rows from aTrait in container mc. A removable normal trait becomes a
    /// candidate whose button, trait and false check flag are appended together to _aButton, _aList
    /// and _aCheck. Any other trait is auto-selected and shown with the disable label. Each shown
    /// row gets a detail button tagged with the trait id.
    /// </summary>
    private void _settingTrait(DisplayObject mc, ArrayList aTrait, int num)
    {
        for (int i = 0; i < num; i++)
        {
            bool bView = false;
            MovieClip traitMc = _getTraicMc(mc, i);
            if (i < aTrait.Count)
            {
                // 色々をセットする
                ProfileMonsterTrait trait = aTrait[i] as ProfileMonsterTrait;

                bView = true;
                _setTrait(traitMc, trait);
                if (_monster.canRemoveTrait(trait.m_id) && trait.m_type != _TRAIT_TYPE_FIX)
                {
                    // 消すことが可能
                    ButtonBase selectBtn = new ButtonBase(traitMc,
                                                        _cbTraitClick,
                                                        null,
                                                        null,
                                                        null);
                    _aButton.Add(selectBtn);
                    _aList.Add(trait);
                    _aCheck.Add(false);
                    ButtonManager.getInstance().addButton(selectBtn, 0, false);
                }
                else
                {
                    // 消すことは不可能なのでとりあえず選択しておく
                    _noSelect++;
                    _selectTrait(trait);

                    // 非有効コードに切り替える
                    ZnUtils.StopLabel(traitMc, "disable");
                }

                ((MovieClip)((DisplayObjectContainer)traitMc).getChildByName("checkIcon")).visible = false;

                // 詳細ボタンも用意しとく
                ButtonBase detailBtn = new ButtonBase(((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc"), null, null, null, null);
                detailBtn.setId(trait.m_id);
                _aDetailBtn.Add(detailBtn);
            }
            // Rows past the end of aTrait stay hidden.
            traitMc.visible = bView;
        }
    }

    private void _setTrait(MovieClip traitMc, ProfileMonsterTrait trait)
    {
        // With no TraitParam for the id, the row's text and visibility are left unchanged.
        TraitParam param = (TraitParam)SkillManager.getInstance().getTraitParam(trait.m_id);
		if (param != null) {
			traitMc.visible = true;
			TextControl.setText (traitMc.getChildByTree ("textMc.textDt"), param.m_name);
		}
    }

    protected override void _cbReset(ButtonBase button, AsPoint pt)
    {
        // Clears only the player's picks: when _noSelect is 2, entries from index 2 up are nulled
        // and get placeholders, while entries 0 and 1 keep the locked traits.
        int i = _noSelect;
        for (; i < _aSelect.Count; i++)
        {
            // _resetSelectMc takes a 1-based slot number.
            _resetSelectMc(i + 1);

            _aSelect[i] = null;

		    if ( i<_aSelectDetailBtn.Count ) {
                _aSelectDetailBtn[i] = null;
			}
        }
        foreach(ButtonBase btn in _aButton)
        {
            btn.enable(true);
            ((MovieClip)((DisplayObjectContainer)btn.movie).getChildByName("checkIcon")).visible = false;
        }
        for (i = 0; i < _aCheck.Count; i++)
        {
            _aCheck[i] = false;
        }
        // With nothing locked, the whole list is also spliced from index 0.
        if(_noSelect == 0)
        {
            AScomp.splice(_aSelect, 0, -1, null);
        }

        // 削除
        for (i = 0; i < _aSelectButton.Count; i++)
        {
            // Each slot's delete button is unregistered and its entry nulled. Locked slots are
            // included, but they already hold null.
            ButtonBase deleteBtn = _aSelectButton[i] as ButtonBase;
            if (deleteBtn != null)
            {
                ButtonManager.getInstance().delButton(deleteBtn, true);
            }
            _aSelectButton[i] = null;
        }

        // 取得した特性で選択中の特性数がマックスでなかったらすべてのスキルを有効にする
        _checkSelectButton();

        // Only player-chosen traits are cleared from the preview. The locked ones are kept in the
        // rebuilt list.
        ArrayList aTrait = new ArrayList();
        foreach (ProfileMonsterTrait traitcheck in _aSelect)
        {
            if (traitcheck != null && traitcheck.m_type != _TRAIT_TYPE_FIX)
            {
                aTrait.Add(traitcheck.m_id);
            }
        }
        // Preview keeps only the remaining non-fixed ids.
        _monster.updateTrait(aTrait);
    }

    protected override void _resetSelectMc(int num)
    {
        // num is 1-based; the offMouse label replaces any disable label the slot had, and the
        // detail button is hidden along with the text.
        MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), num - 1);
        ZnUtils.StopLabel(traitMc, "offMouse");
        TextControl.setText(((DisplayObjectContainer)traitMc).getChildByTree("textMc.textDt"), "－－－－－－－－－－－－");
        ((MovieClip)((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc")).visible = false;
    }

    private void _cbTraitClick(ButtonBase button, AsPoint pt)
    {
        // 選択したやつを格納
        int index = AScomp.indexOf(_aButton, button);
        ((MovieClip)((DisplayObjectContainer)button.movie).getChildByName("checkIcon")).visible = true;
        // The check flag is set before _selectTrait so that its _disableSelectButton pass disables
        // the clicked candidate.
        _aCheck[index] = true;
        ProfileMonsterTrait trait = _aList[index] as ProfileMonsterTrait;

        // 選択された 
        _selectTrait(trait);
        ((MovieClip)((DisplayObjectContainer)button.movie).getChildByName("checkIcon")).visible = true;
    }

    /// <summary>
    /// Puts trait into the next chosen slot, unless the same id is already chosen and its
    /// TraitParam lacks m_bDuplication; in that case nothing changes. Otherwise the preview, the
    /// slot display, its delete and detail buttons and all candidate states are updated.
    /// </summary>
    private void _selectTrait(ProfileMonsterTrait trait)
    {
        // 今までのもので選択中の特性は、選択できなくする
        foreach (ProfileMonsterTrait selectTrait in _aSelect)
        {
            if (selectTrait != null)
            {
                if (selectTrait.m_id == trait.m_id)
                {
                    // パッシブ上書きの場合は、選択できる
                    TraitParam traitParam = (TraitParam)SkillManager.getInstance().getTraitParam(trait.m_id);
                    bool dup = (traitParam != null && traitParam.m_bDuplication == true);
                    if (!dup)
                    {
                        return;
                    }
                }
            }
        }       

        // 選択された 属性だけ行列へ
        int num = _addSelect(trait);

        // ここでステータスで使う特性リストを組替え
        ArrayList aTrait = new ArrayList();
        // The preview list holds only non-fixed chosen ids, in slot order; empty slots are
        // skipped.
        foreach (ProfileMonsterTrait traitcheck in _aSelect)
        {
            if (traitcheck != null && traitcheck.m_type != _TRAIT_TYPE_FIX)
            {
                aTrait.Add(traitcheck.m_id);
            }
        }
        _monster.updateTrait(aTrait);

        // マークをセットしていく
        MovieClip traitMc = _getTraicMc(_mc.getChildByTree("baseMc.getTraitMc"), num);
        _setTrait(traitMc, trait);

        // もしtraitが固定特性ではないなら削除ボタン追加
        if(_monster.canRemoveTrait(trait.m_id) && trait.m_type != _TRAIT_TYPE_FIX)
        {
            // Only removable normal traits get a delete button, so a locked slot cannot be cleared
            // by clicking it.
            ButtonBase deleteBtn = new ButtonBase(traitMc,
                                                _cbRemoveClick,
                                                null,
                                                null,
                                                null);
            _aSelectButton[num] = deleteBtn;
            ButtonManager.getInstance().addButton(deleteBtn, 0, false);
        }
        else
        {
            _aSelectButton[num] = null;                                 // 入っていた場合それぞれの移動が面倒になるため、削除できないスキルは"全部" _cbRemoveButtonを入れないようにする
            ZnUtils.StopLabel(traitMc, "disable");
        }

        // 選択できないボタンに切り替える
        _disableSelectButton();

        // 詳細ボタンも用意しとく
        ButtonBase detailBtn = new ButtonBase(((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc"), null, null, null, null);
        detailBtn.setId(trait.m_id);
        detailBtn.visible(true);
        // Stored by slot so _cbRemoveClick can release it when the slot empties and _cbMouseDown
        // can hit-test it.
        _aSelectDetailBtn[num] = detailBtn;

        return;
    }

    /// <summary>
    /// Applies the slot cap only. Every candidate is enabled while fewer than _selectMax entries
    /// are chosen, and all are disabled once the count reaches it; with _selectMax 5 and five
    /// non-null entries, no candidate can be clicked.
    /// </summary>
    private void _checkSelectButton()
    {
        int selectNumber = 0;
        foreach (ProfileMonsterTrait selectTrait in _aSelect)
        {
            if (selectTrait != null)
            {
                selectNumber++;
            }
        }

        foreach (ButtonBase enableButton in _aButton)
        {
            if (selectNumber < _selectMax)
            {
                enableButton.enable(true);
            }
            else
            {
                enableButton.enable(false);
            }
        }
    }

    /// <summary>
    /// After the cap, picked candidates are disabled, and so is any candidate whose id is already
    /// chosen unless its TraitParam allows duplicates. _aButton is read at the _aList index because
    /// the two lists are filled together.
    /// </summary>
    protected override void _disableSelectButton()
    {
        _checkSelectButton();

        for (int i = 0; i < _aList.Count; i++)
        {
            ButtonBase button = _aButton[i] as ButtonBase;
            if (AScomp.toBoolean(_aCheck[i]))
            {
                button.enable(false);
            }
            else
            {
                ProfileMonsterTrait trait = _aList[i] as ProfileMonsterTrait;

                // 現在の選択している特性に含まれるかどうか！
                foreach (ProfileMonsterTrait selectTrait in _aSelect)
                {
                    if (selectTrait != null)
                    {
                        if (trait.m_id == selectTrait.m_id)
                        {
                            // パッシブ重複可能型は、無視
                            TraitParam traitParam = (TraitParam)SkillManager.getInstance().getTraitParam(trait.m_id);
                            bool dup = (traitParam != null && traitParam.m_bDuplication == true);
                            if (!dup)
                            {
                                button.enable(false);
                            }
                        }
                    }
                }
            }
        }
    }

    protected override void _cbRemoveClick(ButtonBase button, AsPoint pt)
    {
        base._cbRemoveClick(button, pt);

        // Slots that the base removal left null lose their detail button, which is unregistered
        // and released.
        int i = 0;
        for (; i < _aSelect.Count; i++)
        {
            if (_aSelect[i] == null)
            {
                ButtonBase btn = _aSelectDetailBtn[i] as ButtonBase;
                if (btn != null)
                {
                    ButtonManager.getInstance().delButton(btn, true);
                    btn.release();
                }
                _aSelectDetailBtn[i] = null;
            }
        }

        // 削除をしたので、選択するものをつけておく必要があるし、同じ特性削除の場合も、消す。
        ArrayList aSelectClone = _aSelect.Clone() as ArrayList;

        // 選択中の特性を削除したので、再選択可能にする処理
        // (削除したのがシングル特性で含まれていたら、削除できないように殺しておく)
        i = 0;
        // Rebuilds each candidate's state from a clone of the selection. A candidate that matches
        // a chosen id is disabled and checked; for a duplicable trait the matched clone entry is
        // nulled so it covers one candidate only. With two candidates of duplicable id 7 and one
        // chosen copy left, the first is marked picked and the second becomes selectable, while a
        // non-duplicable id keeps every matching candidate disabled.
        for (; i < _aList.Count; i++)
        {
            ProfileMonsterTrait trait = _aList[i] as ProfileMonsterTrait;

            // デフォで選択できる
            bool bEnable = true;

            // 現在の選択している特性に削除した特性が含まれるかどうか！
            for (int j = 0; j < aSelectClone.Count; j++)
            {
                ProfileMonsterTrait selectTrait = aSelectClone[j] as ProfileMonsterTrait;
                if (selectTrait != null)
                {
                    if (trait.m_id == selectTrait.m_id)
                    {
                        // パッシブ重複可能型は、無視
                        TraitParam traitParam = (TraitParam)SkillManager.getInstance().getTraitParam(trait.m_id);
                        bool dup = (traitParam != null && traitParam.m_bDuplication == true);
                        if (dup)
                        {
                            aSelectClone[j] = null;
                        }

                        // 選択不可能
                        bEnable = false;

                        // 再選択するまでもなくどちらにしろ、同じ特性はない
                        break;
                    }
                }
            }
            ButtonBase btn = _aButton[i] as ButtonBase;
            btn.enable(bEnable);
            ((MovieClip)((DisplayObjectContainer)btn.movie).getChildByName("checkIcon")).visible = !bEnable;
            _aCheck[i] = !bEnable;
        }

        // 選択不可能なスキルを削除し終わったので、チェック
        _disableSelectButton();

        // ここでステータスで使う特性リストを組替え
        ArrayList aTrait = new ArrayList();
        // The preview is rebuilt last so the status window reflects the removal.
        foreach (ProfileMonsterTrait traitcheck in _aSelect)
        {
            if (traitcheck != null && traitcheck.m_type != _TRAIT_TYPE_FIX)
            {
                aTrait.Add(traitcheck.m_id);
            }
        }
        _monster.updateTrait(aTrait);
    }


    /// <summary>
    /// Ignored while the status window is open. A press on the monster icon opens the shortcut
    /// menu. Otherwise the detail buttons are hit-tested in stage coordinates, and the last match
    /// supplies the trait id and popup anchor. Returns true when the press was consumed.
    /// </summary>
    private bool _cbMouseDown(CEvent cevent)
    {
        AsPoint pt = InputManager.getInstance().getPoint();
        int id = -1;
        AsPoint tmppt = new AsPoint();

        if (_statusWindow == null)
        {
            if (_monsterIcon != null)
            {
                MovieClip monsterIconMc = _monsterIcon.getMc();
                if (AScomp.hitTestPoint(monsterIconMc, pt.x, pt.y))
                {
                    // ショートカットメニューの表示
                    _monsterMenu.open(ProcessMain.getInstance().getPriority(1), _cbMonsterMenu, true, 1);
                    return true;
                }
            }

            foreach (ButtonBase btn in _aDetailBtn)
            {
                MovieClip traitMc = btn.getMc();
                Rectangle mcSize = traitMc.getBounds(traitMc.stage);
                if (mcSize.contains(pt.x, pt.y))
                {
                    Vector2 vec = traitMc.parent.localToGlobal(new Vector2(traitMc.x, traitMc.y));
                    id = btn.m_id;
                    tmppt = new AsPoint(vec);
                    // Popups for base and plus rows open at the row's right edge.
                    tmppt.x += traitMc.width;
                }
            }
            foreach (ButtonBase btn in _aSelectDetailBtn)
            {
                if (btn == null) continue;

                MovieClip traitMc = btn.getMc();
                Rectangle mcSize = traitMc.getBounds(traitMc.stage);
                if (mcSize.contains(pt.x, pt.y))
                {
                    Vector2 vec = traitMc.parent.localToGlobal(new Vector2(traitMc.x, traitMc.y));
                    id = btn.m_id;
                    tmppt = new AsPoint(vec);
                    // Popups for chosen slots are shifted left by _SELECT_DETAIL_POS_X instead.
                    tmppt.x += _SELECT_DETAIL_POS_X;
                }
            }

            if (id != -1 && _abilityWindow == null)
            {
                // モンスターの詳細が開ける

                // 固定特性の場合は、ステータスを参照するようにしたいのでそのアレ
                bool bFixTrait = false;             // デフォは固定特性ではない
                // A fixed id opens the popup with the fixed type, other ids with the normal type.
                foreach (ProfileMonsterTrait trait in _aFixTrait)
                {
                    if (trait.m_id == id)
                    {
                        bFixTrait = true;           // 固定特性、ステータス参照
                    }
                }

                if (_abilityWindow != null)
                {
                    _abilityWindow.release();
                }
                // Placement goes through _cbTraitSetPosition, and _cbMouseUp releases the window.
                _abilityWindow = new MonsterAbilityDetailWindow(ProcessMain.getInstance().getPriority(1), tmppt, _cbTraitSetPosition);
                _abilityWindow.setTrait( 
                    new ProfileMonsterTrait(id,(bFixTrait)?_TRAIT_TYPE_FIX:_TRAIT_TYPE_NORM) );
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Centres the popup vertically on the anchor and clamps it between 0 and 576. With height 200,
    /// an anchor at y 40 gives -60, clamped to 0; one at y 520 gives 420, and since 420 + 200
    /// exceeds 576 it becomes 376.
    /// </summary>
    private AsPoint _cbTraitSetPosition(AsPoint pos, MovieClip mc)
    {
        AsPoint retPos = pos.clone();
        float height = mc.height;
        retPos.y -= height / 2.0f;
        if (retPos.y < 0)
        {
            retPos.y = 0;
        }

        // 下端判定もしておく！
        if (retPos.y + mc.height > 576)
        {
            retPos.y = 576 - mc.height;     // 576（視野領域Y）
        }

        return retPos;
    }

    /// <summary>
    /// Releasing the press closes any open detail popup, so it stays up only while held.
    /// </summary>
    private bool _cbMouseUp(CEvent cevent)
    {
        if (_abilityWindow != null)
        {
            _abilityWindow.release();
            _abilityWindow = null;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the chosen traits in slot order without empty slots, locked ones included.
    /// </summary>
    public ArrayList getSelectTrait()
    {
        ArrayList ret = new ArrayList();
        foreach (ProfileMonsterTrait trait in _aSelect)
        {
            if (trait != null)
            {
                ret.Add(trait);
            }
        }
        return ret;
    }

    protected void _openStatusWindow()
    {
        // Pairs with the pop in _cbStatusExit, which runs when the window raises
        // APPEVENT_WND_END_CLOSE; the window shows the _monster preview.
        ButtonManager.getInstance().push();
        _statusWindow = new MonsterStatusWindow(_mc.parent);

        _statusWindow.open(_monster, false, true, false, false, null, false, false, true);

        _statusWindow.addEventListener("APPEVENT_WND_END_CLOSE", _cbStatusExit);
    }

    protected override void _cbCancel(ButtonBase button, AsPoint pt)
    {
        _openStatusWindow();
    }

    private void _cbStatusExit(CEvent cevent)
    {
        ButtonManager.getInstance().pop();
        _statusWindow.release();
        _statusWindow = null;
    }

    protected void _cbMonsterMenu(int select)
    {
        // Only menu entry 2 is handled, and it opens the status window.
        switch( select ){
            case 2 :
                        // インベントリを開けるようにしたい。
                        _openStatusWindow();
                break;
        }
    }

    protected override int _getSelectedNum()
    {
        // Counts chosen traits, locked ones included.
        return getSelectTrait().Count;
    }

    /// <summary>
    /// Counts what can be chosen: each non-duplicable id once and each duplicable candidate
    /// separately, plus _noSelect. For candidate ids 3, 3 and 5 this is 2 + _noSelect when 3 is not
    /// duplicable and 3 + _noSelect when it is.
    /// </summary>
    protected override int _getSelectedListMax()
    {
        ArrayList aTrait = new ArrayList(); // 特性の情報を入手
        foreach (ProfileMonsterTrait trait in _aList)
        {
            // パッシブ重複可で、選択されていないなら保存、それ以外の単体属性で持っていないものは保存(aTraitのIndexOf == -1)
            TraitParam traitParam = (TraitParam)SkillManager.getInstance().getTraitParam(trait.m_id);
            bool dup = (traitParam != null && traitParam.m_bDuplication == true);
            if (dup || AScomp.indexOf(aTrait, trait.m_id) == -1)
            {
                aTrait.Add(trait.m_id);
            }
        }
        return aTrait.Count + _noSelect;
    }

    protected override void _decideNext()
    {
        // Marks the selection done and disables the buttons before moving to step 5.
        _bSelect = true;
        _enableButton(false);
        _step(5);
    }
}
