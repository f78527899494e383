/*
 * Runs the boss-entrance sequence. The constructor hides every monster, picks the boss out by
 * unique id and parks each other monster 1024 units to the right of its formation spot. start()
 * plays the boss-name caption, and _control() waits until that caption asks to be released. It
 * then adds the boss's status display and slides the other monsters back into formation one after
 * another. Status displays made along the way are kept in _aEnemyStatus, updated each frame and
 * freed in release().
 */
using System.Collections;
using pumpkin.display;

///＊ボス演出
internal class DirectBossEntrance : DirectBase {
    /// <summary>
    /// Frames one follower takes to slide from its parked spot back to its formation spot.
    /// </summary>
    protected static readonly int _MOVE_COUNT = ASutil.Calc15FrameRateTo(15);
    /// <summary>
    /// Frames between the start of one follower's slide and the next one's.
    /// </summary>
    protected static readonly int _ADD_COUNT = ASutil.Calc15FrameRateTo(4);

    protected const int _PHASE_NONE = 0;
    protected const int _PHASE_EFFECT = 1;
    protected const int _PHASE_FOLLOW = 2;

    /// <summary>
    /// Holds one of the _PHASE_ values; _setPhase reacts only when this changes.
    /// </summary>
    protected int                      _phase; //フェーズ
    protected BattleMonster            _boss; //ボス
    /// <summary>
    /// Every monster except the boss, in the order of aMons; this order sets the stagger in
    /// _controlFollow.
    /// </summary>
    protected ArrayList                _aFollow; //配下
    protected EffectCaptionBossEntrance _effEntrance; //ボス名
    private CreatureManager          _creatureManager; //モンスター
    private ArrayList                _aEnemyStatus; //敵ステータス

    protected int _followCount;

    //ボス以外をくっつく
    public DirectBossEntrance(int bossId, ArrayList aMons, EffectManager effectManager, DisplayObjectContainer effectParent) {
        // The boss is hidden too; it is only added to _aEnemyStatus after the caption finishes,
        // and nothing in this class shows it again.
        _aEnemyStatus = new ArrayList();
        _aFollow = new ArrayList();
        foreach (BattleMonster mons in aMons) {
            // If no monster matches bossId, _boss stays null and the caption is built with null.
            if (bossId == mons.m_uniqId) {
                _boss = mons;
            } else {
                mons.m_posX = mons.m_formationPos.x + 1024;
                mons.setDirectMode(true);
                _aFollow.Add(mons);
            }
            mons.visible(false);
        }
        _effEntrance = new EffectCaptionBossEntrance(effectParent, _boss);
        effectManager.addEffect(_effEntrance);
        _phase = _PHASE_NONE;
    }

    //リリース
    public override void release() {
        // Status displays are owned here, so they are freed before the base class releases.
        foreach (MonsterOnStatus status in _aEnemyStatus) {
            status.release();
        }
        _aEnemyStatus.Clear();

        base.release();
    }
    
    //ボスに取って来るオフセット値
    public float calcTargetOffset() {
        float x = _boss.m_formationPos.x;
        float posX = x - x * 0.7f;
        float offsetX = 1024f;
        posX += offsetX - offsetX * 0.7f;
        return posX;
    }

    //開始
    public override void start() {
        base.start();

        // エフェクトから始まる
        _setPhase(_PHASE_EFFECT);
    }

    // 終了
    protected void _end() {
    }

    //フェーズ設定
    protected void _setPhase(int phase) {
        // Entry actions run only on a real change, so setting the same phase twice does not replay
        // its sound or effect.
        if (_phase != phase) {
            _phase = phase;
            switch (_phase) {
                case _PHASE_EFFECT:
                    _setEffect();
                    break;
                case _PHASE_FOLLOW:
                    _setFollow();
                    break;
            }
        }
    }

    //制御
    protected override void _control() {
        base._control();
        switch (_phase) {
            case _PHASE_EFFECT:
                _controlEffect();
                break;
            case _PHASE_FOLLOW:
                _controlFollow();
                break;
        }

        // Status displays are updated every frame whatever the phase, including after _bEnd is
        // set.
        foreach (MonsterOnStatus status in _aEnemyStatus) {
            status.control();
        }
    }

    //ポーズメニュー
    public override void setPauseMenu(bool bPause) {
        foreach (MonsterOnStatus status in _aEnemyStatus) {
            // The status displays are hidden while the pause menu is open and shown again when it
            // closes.
            status.m_bVisible = !bPause;
        }
    }
    
    #region _PHASE_EFFECT
    //エフェクトセット
    protected void _setEffect() {
        _effEntrance.playIn();
        AsSoundManager.getInstance().playSe(117, 1f);
    }
    //エフェクト制御
    protected void _controlEffect() {
        // The caption decides when its own animation is finished; this only polls its flag each
        // frame.
        if (_effEntrance.m_bRequestRelease) {
            _addStatus(_boss);
            // The reference is dropped because the caption was handed to the effect manager, which
            // now holds it.
            _effEntrance = null;
            _setPhase(_PHASE_FOLLOW);
        }
    }
    #endregion
    
    #region _PHASE_FOLLOW
    //配下セット
    protected void _setFollow() {
        // With no followers there is nothing to slide in, so the sequence ends right after the
        // caption.
        if(_aFollow.Count==0){
            _bEnd = true;
            return;
        }
        
        foreach (BattleMonster mons in _aFollow) {
            _addStatus(mons);
            mons.visible(true);
        }
        // The boss is held in direct mode while the followers move, and is released with them in
        // _controlFollow.
        _boss.setDirectMode(true);
        _followCount = 0;
        AsSoundManager.getInstance().playSe(66, 1f);
    }
    //配下制御
    protected void _controlFollow() {
        _followCount += ASutil.GetProgressFrame();
        int count = _followCount;
        // Each follower runs _ADD_COUNT frames behind the one before it: the first uses
        // _followCount, the second _followCount - _ADD_COUNT, and so on.
        foreach (BattleMonster mons in _aFollow) {
            mons.m_posX = Interpolate.GetF(0, _MOVE_COUNT, mons.m_formationPos.x + 1024f, mons.m_formationPos.x, 0f, count);
            if (count == _MOVE_COUNT) {
                // Fires on the frame when this follower's own count is exactly _MOVE_COUNT.
                mons.addEffectMystify();
            }
            count -= _ADD_COUNT;
        }
        // After the loop, count is _followCount minus _ADD_COUNT per follower. With two followers
        // the sequence ends once _followCount reaches _MOVE_COUNT + 2 * _ADD_COUNT, one stagger
        // after the last follower lands.
        if (count >= _MOVE_COUNT) {
            foreach (BattleMonster mons in _aFollow) {
                mons.setDirectMode(false);
            }
            _boss.setDirectMode(false);
            _bEnd = true;
        }
    }
    
    #endregion

    #region ステータス
    //ステータスを追加
    protected void _addStatus(BattleMonster mons) {
        // Each status display goes under the battle's priority sprite 107 and is updated from
        // _control.
        Sprite spr = mons.m_manager.m_battleParam.getPrioritySpr(107);
        MonsterOnStatus status = new MonsterOnStatus(spr, mons.m_manager, true);
        status.setMonster(mons);
        _aEnemyStatus.Add(status);
    }
    #endregion
}
