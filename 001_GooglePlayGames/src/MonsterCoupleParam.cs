/*
 * Keeps one slot's label clip and placement circle in step with the MonsterCoupleIcon assigned to
 * it. The label clip holds the name with level, the rank and sex marks, a gauge and a rank-up
 * effect. setMonster attaches or detaches the icon and refreshes the name. control, called every
 * frame, updates the icon and moves the label clip to the icon's position. checkCircle and
 * circleEnable show or hide the circle from a drag position, and checkHit tests a pointer against
 * the icon and registers it with TargetCursor.
 */
using pumpkin.display;
using pumpkin.geom;

public class MonsterCoupleParam
{
        protected MovieClip _baseMc;
        protected MovieClip _circleMc;

        /// <summary>
        /// Width, in text-height units, that name centring assumes; a name longer than this gives a
        /// negative offset.
        /// </summary>
        protected static int NAME_LENGTH = 13;

        protected MonsterCoupleIcon _monster;

        /// <summary>
        /// True from the circle's in animation until its out animation is played.
        /// </summary>
        protected bool _bOnMonster;

        protected bool _bReverse;

        protected bool _bInfo;
        protected bool _bDispNameLv;

        public MonsterCoupleParam(DisplayObject baseMc, DisplayObject circleMc)
        {
                _baseMc = baseMc as MovieClip;
                _circleMc = circleMc as MovieClip;
                _bOnMonster = false;
                // Name, rank and sex parts start hidden until visibleGauge or visibleInfo shows
                // them.
                _baseMc.getChildByName("TextMc").visible = false;
                _baseMc.getChildByName("rankMc").visible = false;
                _baseMc.getChildByName("sexMc").visible = false;
        }

        public MonsterCoupleIcon m_monster { get { return _monster; } }

        public bool m_bReverse { set { _bReverse = value; } }

        public bool m_bDispNameLv { get { return _bDispNameLv; } set { _bDispNameLv = value; } }

        public bool m_bInfo { get { return _bInfo; } }

        public void release()
        {
        }

        public void control()
        {
                if (_monster != null)
                {
                        _monster.control();
                        _control();

                        // 位置更新
                        AsPoint globalPos = _monster.m_globalPos;
                        // The icon's global position is converted into the parent's local space,
                        // so the label follows the icon under any transform of the parent.
                        var localPos = _baseMc.parent.globalToLocal(globalPos.v);
                        AsPoint pos = new AsPoint(localPos);
                        _baseMc.x = pos.x;
                        _baseMc.y = pos.y;
                }
        }

        protected void _control()
        {
        }

        public void visibleInfo(bool bVisible)
        {
                _bInfo = bVisible;
                // Without a monster the flag is only stored and no clip is touched.
                if (_monster != null)
                {
                        _updateInfo();
                }
        }

        public void visibleGauge(bool bVisible)
        {
                _baseMc.getChildByName("TextMc").visible = true;
                _baseMc.getChildByName("rankMc").visible = true;
                _baseMc.getChildByName("sexMc").visible = true;
                _baseMc.getChildByName("gaugeMc").visible = bVisible;
                _baseMc.getChildByTree("gaugeMc.lvUpTextMc").visible = false;
        }

        public void visiblePlus(bool bVisible)
        {
        }

        protected void _updateInfo()
        {
                if (_monster != null)
                {
                        _updateNameInfo();
                        // With info on, the icon's rank and name-level displays follow
                        // m_bDispNameLv; with info off, the icon shows its rank and hides the
                        // name-level.
                        if (_bInfo)
                        {
                                _monster.m_bExtraTitleIcon = true;
                                _monster.m_bDispRank = _bDispNameLv;
                                _monster.m_bDispNameLv = _bDispNameLv;
                        }
                        else
                        {
                                _monster.m_bExtraTitleIcon = false;
                                _monster.m_bDispRank = true;
                                _monster.m_bDispNameLv = false;
                        }
                }
                // These lines run even without a monster, so afterwards the label parts always
                // match _bInfo.
                _baseMc.getChildByName("TextMc").visible = _bInfo;
                _baseMc.getChildByName("rankMc").visible = _bInfo;
                _baseMc.getChildByName("sexMc").visible = _bInfo;
        }

        public void setMonster(MonsterCoupleIcon monster)
        {
                // Reassigning the same icon skips the setup, but a visible circle is still hidden
                // below.
                if (_monster != monster)
                {
                        bool bOriginal = (monster != null);
                        _monster = monster;
                        _setMonster(bOriginal);
                        if (bOriginal)
                        {
                                // A new icon faces the direction set by m_bReverse and has m_bIcon
                                // cleared. Passing null empties the slot without refreshing the
                                // name.
                                _monster.m_bFlipX = _bReverse;
                                _monster.m_bIcon = false;
                                _updateNameInfo();
                        }
                }
                if (_bOnMonster)
                {
                        // The out animation is skipped if the circle clip already sits at its end
                        // label; the flag is cleared either way.
                        if (AScomp.currentFrameLabel(_circleMc) != "end")
                        {
                                circleEnable(false);
                        }
                        _bOnMonster = false;
                }
        }

        protected void _setMonster(bool bMonster)
        {

        }

        public bool checkCircle(AsPoint pos)
        {
                // Positions with y below 676 enable the circle. The in or out animation plays only
                // when this differs from the current state, so repeated calls do not restart it.
                // Example: y 500 with the circle off plays "in" and returns true; y 700 next plays
                // "out" and returns false.
                bool bEnable = pos.y < 676f;
                if (_bOnMonster != bEnable)
                {
                        circleEnable(bEnable);
                }
                return bEnable;
        }

        public void circleEnable(bool bEnable)
        {
                if (bEnable)
                {
                        ZnUtils.playLabel(_circleMc, "in");
                }
                else
                {
                        ZnUtils.playLabel(_circleMc, "out");
                }
                _bOnMonster = bEnable;
        }

        protected bool _checkCirclePosX(float pos)
        {
                return false;
        }

        public bool isHitPositon(AsPoint pos)
        {
                // Requires a monster. checkHit guards this, so direct callers must check m_monster
                // first.
                return _monster.isHitGlobalPos(pos, false, 0);
        }

        public bool checkHit(AsPoint pos, object keyObj)
        {
                if (_monster != null)
                {
                        if (isHitPositon(pos))
                        {
                                // A hit is registered with TargetCursor under keyObj at the icon's
                                // collision position. The icon's selected flag records the result,
                                // and the method returns it.
                                TargetCursor.getInstance().addPointedPos(keyObj, TargetCursor.PRIORITY_DEFAULT, _monster.m_collisionGlobalPos, TargetCursor.AREA_TYPE_NOMAL);
                                _monster.m_bSelected = true;
                        }
                        else
                        {
                                _monster.m_bSelected = false;
                        }

                        return _monster.m_bSelected;
                }

                return false;
        }

        public void rankupIn()
        {
                ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"), "in");
        }
        public bool isRankupStay()
        {
                return AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "stay";
        }
        public bool isRankupEnd()
        {
                return AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "end";
        }
        public void rankupOut()
        {
                // From stay the effect plays its out animation; in any other state it jumps
                // straight to the stop label.
                if (isRankupStay())
                {
                        ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"), "out");
                }
                else
                {
                        ZnUtils.StopLabel(_baseMc.getChildByName("rankupMc"), "stop");
                }
        }

        protected string _getName(out int nameLen)
        {
                string name = _monster.m_profMons.m_nick/*モンスターの名前*/ + "　" + MessageManager.getInstance().getMessage(212)/*レベルはこの文字の後*/;
                // nameLen is counted before the level is appended: nickname, full-width space and
                // prefix message, plus the digit count of m_level. Example: a five-letter nick, a
                // one-character prefix and level 12 give 5 + 1 + 1 + 2 = 9.
                nameLen = (name.Length + _monster.m_profMons.m_level.ToString().Length);
                name += _monster.m_profMons.m_dispLevel;
                return name;
        }

        protected void _updateNameInfo()
        {
                int nameLen;
                string name = _getName(out nameLen);
                TextControl mcText = TextControl.setText(_baseMc.getChildByTree("TextMc.TextDt"), name);
                // x is half the unused width of NAME_LENGTH characters, each taken as one text
                // height wide. Example: nameLen 9 and text height 20 give (13 - 9) * 20 / 2 = 40.
                float x = AScomp.toFloat((NAME_LENGTH - nameLen) * mcText.m_textHeight) / 2;
                MovieClip mcRank = _baseMc.getChildByName("rankMc") as MovieClip;
                float scaleX = mcRank.scaleX;
                // The offset is divided by the parent clip's horizontal scale so it covers the
                // same on-screen distance; a zero scale uses x unchanged. Example: 40 with scaleX
                // 0.5 becomes 80.
                _baseMc.getChildByTree("rankMc.baseMc").x = (scaleX != 0) ? (x / scaleX) : x;
                // Rank labels are numbered from 1, so rank 0 shows label 1.
                ZnUtils.StopLabel(_baseMc.getChildByTree("rankMc.baseMc"), (_monster.m_profMons.m_rank + 1));
                MovieClip mcSex = _baseMc.getChildByName("sexMc") as MovieClip;
                scaleX = mcSex.scaleX;
                _baseMc.getChildByTree("sexMc.baseMc").x = (scaleX != 0) ? (x / scaleX) : x;
                ZnUtils.StopLabel(_baseMc.getChildByTree("sexMc.baseMc"), MonsterCommon.getSexLabel(_monster.m_profMons.m_sex, false));
        }
}
