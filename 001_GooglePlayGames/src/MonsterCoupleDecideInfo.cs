/*
 * Builds a yes/no confirmation panel for one monster. The panel shows the monster's sex icon, its
 * display name, an optional level-cap note and up to four trait rows, plus yes and no buttons. The
 * constructor creates the clip under the given parent, fills it, registers both buttons hidden and
 * plays the "in" animation. The caller then shows the buttons with setButton, polls m_bSelected
 * and m_bWasYes, and calls close to play "out". It keeps calling control until m_bOpen turns
 * false, then calls release.
 */
using System.Collections;
using pumpkin.display;

public class MonsterCoupleDecideInfo
{
        protected MovieClip _baseMc;
        protected ButtonBase _yesButton;
        protected ButtonBase _noButton;
        protected bool _bOpen;
        protected bool _bSelected;
        protected bool _bWasYes;

        // 最大選択数
        private static int MAX_SELECT = 4;



        public MonsterCoupleDecideInfo(DisplayObjectContainer parent, ProfileMonster monster, ArrayList aTrait, bool bMaxLevelUp)
        {
                _baseMc = ResourceManager.getInstance().createResource("decideMc", (string)MonsterCoupleProcess.getRegistFileNameArray()[0]);
                parent.addChild(_baseMc);
                MovieClip mcBase = _baseMc.getChildByName("baseMc") as MovieClip;
                // タイトル
                TextControl.setIdText(mcBase.getChildByName("sexTitleDt"), 1547);
                TextControl.setIdText(mcBase.getChildByName("traitTitleDt"), 1550);

                // モンスターの名前と性別
                ZnUtils.StopLabel(mcBase.getChildByTree("sexMc.sexMc"), MonsterCommon.getSexLabel(monster.m_sex, false));
                // A monster with m_bSlarin set shows its nickname; any other shows its species
                // name.
                TextControl.setText(mcBase.getChildByTree("sexMc.textMc.textDt"), monster.m_bSlarin ? monster.m_nick : monster.m_profSpecies.m_name);
                mcBase.getChildByTree("levelCapTextMc").visible = bMaxLevelUp;

                // 特性
                int id = monster.m_traitSlotNum - 1;
                for (int i = 1; i <= MAX_SELECT; i++)
                {
                        MovieClip mcTrait = mcBase.getChildByTree("traitMc.skill" + i + "Mc") as MovieClip;
                        // Rows past the end of aTrait, and entries that are not
                        // ProfileMonsterTrait, fall through to the placeholder-or-hide branch
                        // below.
                        if (aTrait.Count >= i)
                        {
                                ProfileMonsterTrait trait = aTrait[i - 1] as ProfileMonsterTrait;
                                if (trait != null)
                                {
                                        _setTrait(mcTrait, trait);
                                        if (trait.m_type == (int)ProfileMonsterTrait.TYPE.TYPE_AUTO)
                                        {
                                                id++;
                                        }
                                        // Skips the placeholder branch so a filled row is not
                                        // overwritten.
                                        continue;
                                }
                        }
                        if (i <= id)
                        {
                                TextControl.setText(mcTrait.getChildByTree("textMc.textDt"), "－－－－－－－－－－－－");
                        }
                        else
                        {
                                mcTrait.visible = false;
                        }
                }

                // Both buttons share one callback, which tells them apart by reference. They start
                // hidden so nothing can be chosen during the "in" animation; setButton shows them.
                _yesButton = new ButtonBase(mcBase.getChildByName("yesBtn"), _cbClickButton);
                TextControl.setIdText(_yesButton.getMc().getChildByTree("textMc.textDt"), 1);
                ButtonManager.getInstance().addButton(_yesButton, ButtonManager.CATEGORY_DEFAULT);
                _yesButton.visible(false);
                _noButton = new ButtonBase(mcBase.getChildByName("noBtn"), _cbClickButton);
                TextControl.setIdText(_noButton.getMc().getChildByTree("textMc.textDt"), 2);
                ButtonManager.getInstance().addButton(_noButton, ButtonManager.CATEGORY_DEFAULT);
                _noButton.visible(false);

                ZnUtils.playLabel(_baseMc, "in");

                _bOpen = true;
                _bSelected = false;
                _bWasYes = false;

                // The back key is tied to the no button, so pressing back counts as choosing no.
                _backkey = new AndroidBackKey(this, AndroidBackKey.PRIORITY.DEFAULT);
                _backkey.addBackKeyButton(_noButton);
        }
        AndroidBackKey _backkey;

        public bool m_bOpen { get { return _bOpen; } }
        public bool m_bSelected { get { return _bSelected; } }
        public bool m_bWasYes { get { return _bWasYes; } }

        /// <summary>
        /// Unregisters each button from ButtonManager before releasing it, then detaches the clip
        /// from its parent. _baseMc is read without a null check, so the panel must not have been
        /// released already.
        /// </summary>
        public void release()
        {
                if (_backkey != null)
                {
                        _backkey.release();
                }
                _backkey = null;
                if (_yesButton != null)
                {
                        ButtonManager.getInstance().delButton(_yesButton, true);
                        _yesButton.release();
                        _yesButton = null;
                }
                if (_noButton != null)
                {
                        ButtonManager.getInstance().delButton(_noButton, true);
                        _noButton.release();
                        _noButton = null;
                }

                // 自身を削除
                if (_baseMc.parent != null)
                {
                        _baseMc.parent.removeChild(_baseMc);
                }
                _baseMc = null;
        }

        /// <summary>
        /// Call every frame after close. _bOpen turns false only when the clip reaches its "end"
        /// label, which tells the caller release can run.
        /// </summary>
        public void control()
        {
                // フェードアウト
                if (AScomp.currentFrameLabel(_baseMc) == "end")
                {
                        _bOpen = false;
                }
        }

        public void setButton()
        {
                _yesButton.visible(true);
                _noButton.visible(true);
        }

        public void close()
        {
                // Buttons are disabled before the "out" animation so no further click changes the
                // recorded choice.
                _yesButton.enable(false);
                _noButton.enable(false);
                ZnUtils.playLabel(_baseMc, "out");
        }

        //================================================================================
        // private

        private void _setSkill(MovieClip skillMc, ProfileMonsterSkill skill)
        {
                skillMc.visible = true;
                TextControl.setText(skillMc.getChildByTree("textMc.textDt"), skill.m_skillParam.m_name);
        }

        private void _setTrait(MovieClip traitMc, ProfileMonsterTrait trait)
        {
                // If the trait id has no TraitParam, the row clip is left as it was, neither shown
                // nor filled.
                TraitParam traitParam = SkillManager.getInstance().getTraitParam(trait.m_id);
                if (traitParam != null)
                {
                        traitMc.visible = true;
                        TextControl.setText(traitMc.getChildByTree("textMc.textDt"), traitParam.m_name);
                }
        }

        private void _cbClickButton(ButtonBase button, AsPoint pos)
        {
                // Every click records the choice. A second click before close replaces it, because
                // the buttons stay enabled until then.
                _bWasYes = (_yesButton == button);
                _bSelected = true;
        }

}
