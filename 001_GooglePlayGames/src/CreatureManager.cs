/// <summary>
/// Owns every creature on the battle field (player monsters, enemy monsters, the carriage and
/// viewer monsters) and drives them once per frame through control(). Creatures are held in one
/// flat list that sets frame order, in per-division lists for side queries, and, for monsters, in a
/// table keyed by unique id; creation, deletion and release compaction keep the three in step. Each
/// frame runs pre-control, the AI manager, sorted control, after-control, removal of released
/// creatures, the mode step, drawing, hover pickup and collision push-back. Mouse calls drive
/// dragging and targeting, and creature events are re-dispatched from this manager. initialize()
/// must supply the battle callbacks before battle mode is entered.
/// </summary>
public class CreatureManager : EventDispatcherMc {
	/// <summary>
	/// Values held in _mode. Move mode has no per-frame work, encounter mode waits for the
	/// background direction to end, and battle mode checks every frame for an end.
	/// </summary>
	public	const	int			MODE_MOVE		= 0;
	public	const	int			MODE_ENCOUNT	= 1;
	public	const	int			MODE_BATTLE		= 2;
	
	/// <summary>
	/// Result codes passed to the battle-end callbacks, chosen in _modeBattle by testing in this
	/// order: enemy wipe, player wipe, carriage destroyed.
	/// </summary>
	public	const	int			DESTRUCTION_PLAYER	= 0;
	public	const	int			DESTRUCTION_ENEMY	= 1;
	public	const	int			DESTRUCTION_CARRIAGE	= 2;
	
	/// <summary>
	/// Tactics ids taken by dash(); each selects a different command message for the carriage
	/// avatar.
	/// </summary>
	public	const	int			TACTICAL_GO		= 0;
	public	const	int			TACTICAL_GATHER	= 1;
	
	// 陣営（getAliveMonsters / getCreatures の引数）
	public	const	int			ALIVE_PLAYER	= MonsterCommon.DIVISION_PLAYER;
	public	const	int			ALIVE_ENEMY		= MonsterCommon.DIVISION_ENEMY;
	/// <summary>
	/// Same two division values as the ALIVE constants, grouped under one name.
	/// </summary>
	public static class STANCE {
		public const int ALLY = MonsterCommon.DIVISION_PLAYER;
		public const int ENEMY = MonsterCommon.DIVISION_ENEMY;
	}
	// 強化なし（ダメージ補正 0）
	public	const	int			POWUP_NONE		= 0;
	
    /// <summary>
    /// CallbackFunc serves battle start and kill logging; EndCallbackFunc receives one of the
    /// DESTRUCTION codes.
    /// </summary>
    public delegate void CallbackFunc();
    public delegate void EndCallbackFunc(int n);
    //------------------------------------------------

    //------------------------------------------------
    protected   System.Collections.ArrayList    _aCreature;
    /// <summary>
    /// Monsters keyed by profile unique id, used by getMonster, collision and side listings. The
    /// carriage is not added here because addCreature does not touch this table.
    /// </summary>
    private     System.Collections.Hashtable    _oMonster;
    protected   AIManager2                      _aiManager;
    protected	BattleParam					_battleParam;
    protected	int							_mode;
	/// <summary>
	/// Three lists indexed by division. Code here treats index 0 as the player side and 1 as the
	/// enemy side, and keeps them in step with _aCreature on add, delete and release compaction.
	/// </summary>
	protected	System.Collections.ArrayList	_aaMonsters;
	protected	bool						_bButtonOn;
	/// <summary>
	/// Monster held by the cursor; non-null from a successful _startDrag until endDrag.
	/// </summary>
	protected	BattleMonster				_pickupMonster;
	/// <summary>
	/// Monster under the cursor as found by _controlPickupTarget. mouseDown acts on this cached
	/// monster instead of searching again.
	/// </summary>
	protected	BattleMonster				_pickupTargetCache;
	/// <summary>
	/// Offset from the cursor to the held monster's global position at grab time, so the monster
	/// keeps its place relative to the cursor while dragged.
	/// </summary>
	protected	AsPoint						_pickupDiffPos;
	protected	CallbackFunc				_cbBattleStart;
	protected	EndCallbackFunc				_cbBattleEnd;
	protected	EndCallbackFunc				_cbLogBattleEnd;			// ログのみ。
	protected	CallbackFunc				_cbLogBeatMonster;			// ログのみ。
    /// <summary>
    /// Queue of monsters waiting to use a skill. isTopSkill lets only the head act, and entries
    /// whose chant has ended are dropped from the front.
    /// </summary>
    protected   System.Collections.ArrayList _aSkillMonster = new System.Collections.ArrayList();
    protected   CreatureCarriage            _carriage;
    /// <summary>
    /// Nesting count of pause(true) calls. While it is above zero, AI control, hover targeting and
    /// drags are blocked, and new creatures start paused.
    /// </summary>
    protected   int                         _pauseCount;
    protected   MonsterOnStatus             _monStatus;
    protected   bool                        _bEnablePickup;             // true:エリア上のマウスアップダウンによるモンスターつかみ有効
    protected   bool                        _bTutorialPickup;
    protected   bool                        _bTutorialTarget;
    /// <summary>
    /// AI enable state saved when event mode starts and restored when it ends.
    /// </summary>
    protected   bool						_bBackAIEnable;
    protected   bool                        _bCollision;    
    protected   int							_tacticalId;
    protected   string                      _encountName;
    protected   bool                        _bEventMode;
    protected   bool                        _bTutorialBattleMode;
    protected   bool                        _bTargetCursorSelect;
    protected   bool                        _bGlobalMonsterPickup = false;
    /// <summary>
    /// Level-up results from the last addExpNowEncount that had survivors; handed out only as a
    /// copy.
    /// </summary>
    protected   System.Collections.ArrayList _aMonsLvup;
    protected   bool                        _bHometeEnable;
    protected   bool                        _bDeadRocketEnable;
    
    // 種族数の把握
    protected   System.Collections.ArrayList   _aSpeciesCount;
    /// <summary>
    /// Only stored and exposed here for other classes to read; the default of 1 leaves knock-back
    /// unchanged.
    /// </summary>
    protected   float						_nockBackRatioPlayer;
    protected   float						_nockBackRatioEnemy;
  	protected   bool 						_bStopAiDelay;
  	/// <summary>
  	/// Set by waitAction and cleared by control() once no creature still reports an effect.
  	/// </summary>
  	protected	bool						_bWaitAction;
  	protected 	BattleMonster				_ignoreWaitMonster;
    protected   bool						_bMouseOn;
    /// <summary>
    /// Unique id of the enemy the player has marked as target, or -1 for none.
    /// </summary>
    private     int                         _targetMonsId = -1;
    private     bool                        _bLimitFormation;
    /// <summary>
    /// Monster last shown in the status panel on hover, so setMonster is called only when the
    /// hovered monster changes.
    /// </summary>
    protected   BattleMonster               _nowOnMons;
    //------------------------------------------------

    //------------------------------------------------
    public CreatureManager(BattleParam battleParam) {
        // Pickup starts disabled and collision enabled; procGameStart later turns pickup and
        // cursor tracking on.
        _battleParam        = battleParam;

        _aCreature          = new System.Collections.ArrayList();
        _oMonster           = new System.Collections.Hashtable();

        _aiManager          = new AIManager2(this);

        _pickupDiffPos      = new AsPoint();

        _pauseCount         = 0;

        _bCollision         = true;

        _bEventMode         = false;
        _bTutorialBattleMode = false;
        _bHometeEnable      = true;
        _bDeadRocketEnable  = true;
        _nockBackRatioPlayer = 1f;
        _nockBackRatioEnemy  = 1f;
	    _bEnablePickup		= false;
	    _bTutorialPickup	= false;
	    _bTutorialTarget	= false;
        // HP bars in the status panel are shown only in PvP battles.
        _monStatus          = new MonsterOnStatus(_battleParam.getPrioritySpr(107), this, false);
        _monStatus.m_bDispHPBar = _battleParam.m_bPvp;

        _bGlobalMonsterPickup = false;
        
        _bLimitFormation    = true;
        resetSpeciesCount();
        
        // One list per division index 0 to 2. Division values are used directly as indices, so
        // they must stay below 3.
        _aaMonsters         = new System.Collections.ArrayList();
        for (int i = 0; i < 3; ++i) {
            _aaMonsters.Add(new System.Collections.ArrayList());
        }
        _aMonsLvup          = new System.Collections.ArrayList();
        
        _cbLogBattleEnd     = null;
        _cbLogBeatMonster   = null;
    }
	//------------------------------------------------
	public	BattleParam		m_battleParam			{ get { return _battleParam; } }
	//------------------------------------------------
	public	EffectManager	m_effectManager			{ get { return _battleParam.m_effectManager; } }
	//------------------------------------------------
	public	AIManager2		m_aiManager		{ get { return _aiManager; } }
	//------------------------------------------------
	public	int				m_mode	{ get { return _mode; } }
	/// <summary>
	/// Battle counts as part of an encounter, so encount() resets its state only when coming from
	/// move mode.
	/// </summary>
	protected	bool		_isModeEncount()	{ return (_mode == MODE_ENCOUNT || _mode == MODE_BATTLE); }
	//------------------------------------------------
	public	BattleMonster	m_pickupMonster		{ get { return _pickupMonster; } }
	//------------------------------------------------
	public	bool			bEnableAI	{ set { _aiManager.m_bEnable = value; } }
	//------------------------------------------------
	public	bool			m_bCollision		{ get { return _bCollision; } set { _bCollision = value; } }
	//------------------------------------------------
	public	int				m_tacticalId { get { return _tacticalId; } set { _tacticalId = value; } }
	//------------------------------------------------
	public	string			m_encountName { get { return _encountName; } set { _encountName = value; } }
	//------------------------------------------------
	public	bool			m_bStopAiDelay		{ set { _bStopAiDelay = value; } }
	//------------------------------------------------
  	public void	waitAction(BattleMonster ignoreWaitMonster) {
   		// Every creature except the given one is told to wait. control() ends the wait on its own
   		// once no creature reports an effect and the given monster is no longer in an action.
   		_bWaitAction		= true;
  		_ignoreWaitMonster	= ignoreWaitMonster;
   		foreach (CreatureBase creature in _aCreature) {
  			if (creature != _ignoreWaitMonster) {
   				creature.waitAction(true);
  			}
   		}
  	}
  	/// <summary>
  	/// Resumes every creature, including the one passed in; the argument is not read.
  	/// </summary>
  	public void	resumeAction(BattleMonster ignoreWaitMonster) {
   		_bWaitAction		= false;
   		foreach (CreatureBase creature in _aCreature) {
   				creature.waitAction(false);
   		}
  	}
	//------------------------------------------------
	public	bool	m_bEnablePickup		{
		get{ return _bEnablePickup; }
		set{
			// Only a real change acts. Turning pickup off drops any held monster and clears the
			// hover target and status panel.
			if (_bEnablePickup != value) {
				_bEnablePickup = value;
				if (!_bEnablePickup) {
					endDrag();
					_clearPickupTarget();
				}
			}
		}
	}
	//------------------------------------------------
    public  bool            m_bTutorialPickup   {
        get{ return _bTutorialPickup; }
        set{
            // When the flag changes, shows or hides a tutorial arrow with its message on each
            // player monster present at that moment.
            if (_bTutorialPickup != value) {
                _bTutorialPickup = value;
                System.Collections.ArrayList    aMonster = getCreatures(CreatureBase.DIVISION_PLAYER_MONSTER);
                foreach (BattleMonster mons in aMonster) {
                    mons.setTutorialArrow(_bTutorialPickup, MessageManager.getInstance().getMessage(450));
                }
            }
        }
    }
    //------------------------------------------------
    public  bool            m_bTutorialTarget   {
        get{ return _bTutorialTarget; }
        set{
            // Same as the pickup tutorial, but the arrows go on each enemy monster present.
            if (_bTutorialTarget != value) {
                _bTutorialTarget = value;
                System.Collections.ArrayList    aMonster = getCreatures(CreatureBase.DIVISION_ENEMY_MONSTER);
                foreach (BattleMonster mons in aMonster) {
                    mons.setTutorialArrow(_bTutorialTarget, MessageManager.getInstance().getMessage(451));
                }
            }
        }
    }
    //------------------------------------------------
    public  bool            m_bSomeoneCloseAttack   {
        get {
            // True as soon as any registered monster reports m_bCloseAttack; false when none do or
            // no monster exists.
            foreach (BattleMonster mons in _oMonster.Values) {
                if (mons.m_bCloseAttack) {
                    return true;
                }
            }
            return false;
        }
    }
	//------------------------------------------------
	public	bool			m_bTutorialBattleMode	{
        get{ return _bTutorialBattleMode; }
        set{
            // In tutorial battle mode the enemy AI is told not to search for the carriage; leaving
            // the mode turns that search back on.
            if (_bTutorialBattleMode != value) {
                _bTutorialBattleMode = value;
                _aiManager.setConfigSearchCarriage(CreatureBase.DIVISION_ENEMY_MONSTER, !_bTutorialBattleMode);
            }
        }
	}
	//------------------------------------------------
	public	bool			m_bGlobalMonsterPickup	{ get { return _bGlobalMonsterPickup; } set { _bGlobalMonsterPickup = value; } }
	//------------------------------------------------
	public  System.Collections.ArrayList m_aMonsLvup { get { return _aMonsLvup.Clone() as System.Collections.ArrayList; } }
	//------------------------------------------------
  	public	bool			m_bHometeEnable		{
		get{ return _bHometeEnable; }
		set{
			if (_bHometeEnable != value) {
				_bHometeEnable = value;
			}
		}
	}
	//------------------------------------------------
   	public	bool			m_bDeadRocketEnable	{ get { return _bDeadRocketEnable; } set { _bDeadRocketEnable = value; } }
   	//------------------------------------------------
   	public	float			m_nockBackRatioPlayer	{ get { return _nockBackRatioPlayer; } set { _nockBackRatioPlayer = value; } }
   	public	float			m_nockBackRatioEnemy	{ get { return _nockBackRatioEnemy; } set { _nockBackRatioEnemy = value; } }
  	//------------------------------------------------
	public	bool			isPassive(int division) {
	    // Only living monsters of the division count; returns on the first one with a passive
	    // skill.
	    foreach (BattleMonster mons in _aaMonsters[division] as System.Collections.ArrayList) {
			if (!mons.m_profMons.m_bDead && mons.m_profMons.hasPassiveSkill()) {
				return true;
			}
		}
		return false;
	}
	public	System.Collections.ArrayList	getPassiveMonsters(int division) {
		System.Collections.ArrayList	aMons = new System.Collections.ArrayList();
	    foreach (BattleMonster mons in _aaMonsters[division] as System.Collections.ArrayList) {
			if (!mons.m_profMons.m_bDead && mons.m_profMons.hasPassiveSkill()) {
				aMons.Add(mons);
			}
		}
		return aMons;
	}
	/// <summary>
	/// Passes the profiles of the whole side, dead ones included, to the passive skill's
	/// selectTarget, then maps the chosen profiles back to battle monsters by unique id. The result
	/// follows the division list's order, not the order the skill returned.
	/// </summary>
	public System.Collections.ArrayList getPassiveTarget(BattleMonster selectMonster) {
		System.Collections.ArrayList	aProfMons = new System.Collections.ArrayList();
	    foreach (BattleMonster mons in _aaMonsters[selectMonster.m_division] as System.Collections.ArrayList) {
			aProfMons.Add(mons.m_profMons);
		}
		aProfMons = selectMonster.m_profMons.m_passiveSkill.selectTarget(selectMonster.m_profMons, aProfMons);
		System.Collections.ArrayList	aSelectMons = new System.Collections.ArrayList();
	    foreach (BattleMonster mons in _aaMonsters[selectMonster.m_division] as System.Collections.ArrayList) {
			foreach (ProfileMonster profile in aProfMons) {
				if (mons.m_profMons.m_uniqId == profile.m_uniqId) {
					aSelectMons.Add(mons);
				}
			}
		}
		return aSelectMons;
	}
    //------------------------------------------------
    public override void release() {
        //------------------------
        if (_monStatus != null) {
            _monStatus.release();
            _monStatus = null;
        }
        //------------------------
        // モンスター開放
        foreach (CreatureBase creature in _aCreature) {
            creature.release();
        }
        // The lists are nulled after release, so no method that reads them may run afterwards.
        _aCreature = null;
        _aaMonsters = null;
        _oMonster = null;
        _aiManager.release();
        _aiManager = null;
        //------------------------
        //------------------------
        base.release();
    }
    //------------------------------------------------
    public void control() {
        //======================================================
        int         i           = _aCreature.Count;
        int         j;
        //------------------------
        _adjustDelay();
        //------------------------
        if (_pickupMonster != null) {
            // A held monster that stops being draggable or has m_bSwoon set is dropped before any
            // creature moves this frame.
            if (! _pickupMonster.m_bDraggable || _pickupMonster.m_bSwoon) {
                endDrag();
            }
        }
        //------------------------
        // 回転などの事前処理
        for (j = 0;j < i;j++) {
            (_aCreature[j] as CreatureBase).controlPre();
        }
        //------------------------
        // ポーズ中はスクロールストップ
        // 節目での待機中はストップ
        // スクロール開始ストップの場合はストップ
        if (_pauseCount == 0 && ! _bWaitAction && ! _bStopAiDelay) {
            // The AI step is skipped while any pause is active, during a wait-action, or when
            // m_bStopAiDelay is set; creatures still run their own control below.
            _aiManager.control();
        }
        //------------------------
        var creaturesCloneList = new System.Collections.Generic.List<CreatureBase>((_aCreature.ToArray(typeof(CreatureBase)) as CreatureBase[]));
        creaturesCloneList.Sort(_sortContolMonster);
        for (j = 0;j < i;j++) {
            creaturesCloneList[j].control();
        }
        //------------------------
        for (j = 0;j < i;j++) {
            BattleMonster   monster = _aCreature[j] as BattleMonster;
            if (monster != null) {
                monster.controlEmission();
            }
        }
        //------------------------
        // スクロールに伴う移動
        _battleParam.m_bgInfo.adjustScrollObject(_aCreature);
        //------------------------
        //------------------------
        bool            bRelease            = false;
        bool            bEffect             = false;
        //------------------------
        for (j = 0;j < i;j++) {
            (_aCreature[j] as CreatureBase).controlAft();
            // Gathers whether any creature asked to be released and whether any still shows an
            // effect. For the monster excluded from waiting, being in an action counts in place of
            // its effect flag.
            bRelease    = (bRelease || (_aCreature[j] as CreatureBase).m_bRequestRelease);
            if (_aCreature[j] != _ignoreWaitMonster) {
				bEffect     = (bEffect || (_aCreature[j] as CreatureBase).m_bEffect);
	        }
	        else {
		        bEffect     = (bEffect || (_aCreature[j] as CreatureBase).isAction());
	        }
        }
		// A wait-action ends only on a frame where no creature reports an effect; then every
		// creature resumes.
		if (_bWaitAction) {
            if (!bEffect) {
		        for (j = 0;j < i;j++) {
		      	  (_aCreature[j] as CreatureBase).waitAction(false);
		        }
				_bWaitAction = false;
	        }
	    }
        //------------------------
        if (bRelease) {
            //------------------------
            foreach (System.Collections.ArrayList aMonsters in _aaMonsters) {
                // Release compaction rebuilds the per-division lists and _aCreature from the
                // survivors, removes released monsters from the id table and releases them, then
                // updates i so drawing below skips them.
                aMonsters.Clear();
            }
            System.Collections.ArrayList           aTemp = new System.Collections.ArrayList();
            //------------------------
            foreach (CreatureBase creature in _aCreature) {
                if (creature.m_bRequestRelease) {
                    BattleMonster  monster = creature as BattleMonster;
                    if (monster != null) {
                        _oMonster.Remove(monster.m_uniqId);
                    }
                    creature.release();
                }
                else {
                    aTemp.Add(creature);
                    (_aaMonsters[creature.m_division] as System.Collections.ArrayList).Add(creature);
                }
            }
            _aCreature  = aTemp;
            i           = _aCreature.Count;
            //------------------------
        }
        //------------------------
        switch (_mode) {
        // The mode step runs after compaction, so the battle-end checks see creatures released
        // this frame as gone.
        case MODE_MOVE:
            _modeMove();
            break;
        case MODE_ENCOUNT:
            _modeEncount();
            break;
        case MODE_BATTLE:
            _modeBattle();
            break;
        }
        //------------------------
        // 描画処理
        for (j = 0;j < i;j++) {
            (_aCreature[j] as CreatureBase).draw();
        }
        //------------------------
        if (_bMouseOn) {
            _controlPickupTarget();
        }
        //------------------------
        if (_monStatus != null) {
            _monStatus.control();
        }
        //------------------------
        _controlMonsterCollisionFixShadow();
    }
    
    /*
    * 表示優先順位(クリーチャーループ)
    * @param	one		1つ目の対象
    * @param	two		2つ目の対象
    */
    protected int _sortContolMonster(CreatureBase monsL, CreatureBase monsR) {
		// Creatures that are not BattleMonsters sort first. Among monsters, those in a normal
		// attack run before those that are not, and otherwise the lower division runs first. For
		// example, an attacking enemy runs before an idle player monster, and two idle monsters of
		// divisions 0 and 1 compare as -1.
		var	monster_1	= monsL as BattleMonster;
		if (monster_1 == null) return -1;
		var	monster_2	= monsR as BattleMonster;
		if (monster_2 == null) return 1;
		int	result	= 0;
		// 通常攻撃中かどうか
		if (monster_1.m_bNormalAttack == monster_2.m_bNormalAttack) {
			result	= monster_1.m_division - monster_2.m_division;
        } else if (monster_2.m_bNormalAttack) {
			result	= 1;
		} else if (monster_1.m_bNormalAttack) {
			result	= -1;
		}
		return result;
    }
    
    
    //------------------------------------------------
    public void initialize(CallbackFunc cbBattleStart, EndCallbackFunc cbBattleEnd) {
        //------------------------
        ButtonManager.getInstance().SetCallback(null, _cbButtonOnFunc, _cbButtonOffFunc, false);
        //------------------------

        _cbBattleStart = cbBattleStart;
        // The start and end callbacks are invoked in changeBattleMode and _modeBattle without a
        // null check, so initialize must run before battle mode.
        _cbBattleEnd   = cbBattleEnd;
    }
    
    /*
    *	ログ用の処理を登録。
    * @param	LogBattleEnd		戦闘終了時
    * @param	LogBeatMonster		戦闘に勝利した際、経験値を入手する時
    */
    public	void	setLogFunction(EndCallbackFunc LogBattleEnd, CallbackFunc LogBeatMonster) {
		// Either log callback may be null; _cbLogBattleEnd is checked for null before each call.
		_cbLogBattleEnd		= LogBattleEnd;
		_cbLogBeatMonster	= LogBeatMonster;
    }
    
    //------------------------------------------------
    public BattleMonster createMonster(ProfileMonster profileMonster, int division, bool bEnemyName) {
        // Construction is split from setup so _createMonster can be overridden to build another
        // BattleMonster type while _monsterInitialize still places, registers and primes it.
        BattleMonster    mons;
        //------------------------
        mons = _createMonster(profileMonster, division);
        //------------------------
        _monsterInitialize(mons, profileMonster, division, bEnemyName);
		return	mons;
    }
    protected void _monsterInitialize(BattleMonster monster, ProfileMonster profileMonster, int division, bool bEnemyName) {
        // 陣形初期化
        monster.resetFormationPos(false);
        monster.m_pos               = monster.m_formationPos;
        //------------------------
        // AI設定
        monster.m_aiProf.m_aiCommand     = profileMonster.m_strategy;
        monster.m_aiProf.setAITypeString(profileMonster.m_profSpecies.m_aiType);
        //------------------------
        
        addCreature(monster, (bEnemyName && division == CreatureBase.DIVISION_ENEMY_MONSTER));
        // Registration is by the profile's unique id; a second monster with the same id replaces
        // the first in this table while both stay in the lists.
        _oMonster[profileMonster.m_uniqId]     = monster;
        (_aaMonsters[division] as System.Collections.ArrayList).Add(monster);
        //------------------------
        // 初期化
        monster.controlPre();
        monster.control();
        monster.controlEmission();
        monster.controlAft();
        monster.draw();
        // Skill status offsets of all living monsters are recomputed because the new monster
        // changes the set.
        updateSkillStatusOffset();
    }
    
    /*
    * モンスターの生成
    */
    protected BattleMonster _createMonster(ProfileMonster profileMonster, int division) {
        return new BattleMonster(this, division, profileMonster);
    }

    //------------------------------------------------
    public void deleteMonster(int uniqId) {
        // uniqId must belong to a registered monster, since its division is read right after the
        // lookup. The monster leaves the id table, its division list and _aCreature, then is
        // released at once, unlike the deferred release compaction in control().
        BattleMonster   mons    = getMonster(uniqId);
        _oMonster.Remove(uniqId);
        //------------------------
        System.Collections.ArrayList    aTemp   = new System.Collections.ArrayList();
        foreach (BattleMonster monster in _aaMonsters[mons.m_division] as System.Collections.ArrayList) {
            if (monster.m_profMons.m_uniqId != uniqId) {
                aTemp.Add(monster);
            }
        }
        _aaMonsters[mons.m_division] = aTemp;
        //------------------------
        
        aTemp   = new System.Collections.ArrayList();
        foreach (CreatureBase creature in _aCreature) {
            // Only creatures whose m_classType is 2 are cast and compared by profile id; every
            // other creature is kept.
            if (creature.m_classType == 2) {
                BattleMonster   monster = creature as BattleMonster;
                if (monster.m_profMons.m_uniqId != uniqId) {
                    aTemp.Add(creature);
                }
            }
            else {
                aTemp.Add(creature);
            }
        }
        _aCreature = aTemp;
        //------------------------
        mons.release();
    }
    //------------------------------------------------
    public ViewerMonster createViewerMonster(ProfileMonster profileMonster, int division) {
        // Like createMonster but builds a ViewerMonster: no AI command is set, there is no
        // one-frame priming, and enemy-division monsters always get nickname labels.
        ViewerMonster    mons;
        //------------------------
        mons = new ViewerMonster(this, division, profileMonster);
        // 陣形初期化
        mons.resetFormationPos(false);
        mons.m_pos               = mons.m_formationPos;
        //------------------------
        // AI設定
        mons.m_aiProf.setAITypeString(profileMonster.m_profSpecies.m_aiType);
        //------------------------
        addCreature(mons, (division == CreatureBase.DIVISION_ENEMY_MONSTER));
        _oMonster[profileMonster.m_uniqId]     = mons;
        (_aaMonsters[division] as System.Collections.ArrayList).Add(mons);
        //------------------------
		return	mons;
    }
    
    //------------------------------------------------
    public void addCreature(CreatureBase creature, bool bNick) {
        //------------------------
        // 名称調整
        if (bNick) {
            _speciesNickName(creature as BattleMonster);
        }
        //------------------------
        // 追加、表示優先順位
        _aCreature.Add(creature);
		_battleParam.m_depthField.addDepthObject(creature);
		// Sets the pause flag once per pending pause, so any count above zero leaves the new
		// creature paused like those added before the pause.
		for (int i = 0; i < _pauseCount; i++) {
			creature.m_bPause = true;
		}
        //------------------------
        if (creature.m_division == CreatureBase.DIVISION_CARRIAGE) {
            // The carriage is remembered for battle-end checks and dash, and returns here, so it
            // never gets the event listeners below.
            _carriage = creature as CreatureCarriage;
            return;
        }
        //------------------------
        creature.addEventListener("BATEVENT_EFFECT_FADE_START", _cbEvents);
        creature.addEventListener("BATEVENT_EFFECT_FADE_END", _cbEvents);
        creature.addEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_ITEM_DROP", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_DEAD", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_CRITICAL", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_CRITICAL_DEAD", _cbEvents);
        creature.addEventListener("BATEVENT_SET_BACK_COLOR", _cbEvents);
        creature.addEventListener("BATEVENT_INSTANT_PAUSE", _cbEvents);
        creature.addEventListener("BATEVENT_HOMETE", _cbEvents);
        creature.addEventListener("BATEVENT_CALL_MONSTER", _cbEvents);
        creature.addEventListener("BATEVENT_SPLIT_MONSTER", _cbEvents);
        creature.addEventListener("BATEVENT_RETURN_EXCLUDE", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_DAMAGE", _cbEvents);
        creature.addEventListener("BATEVENT_EFFECT_ACTION_START", _cbEvents);
        creature.addEventListener("BATEVENT_EFFECT_ACTION_END", _cbEvents);
        creature.addEventListener("BATEVENT_MONSTER_REVIVAL", _cbEvents);
    }
    /// <summary>
    /// Counts enemies per species within the current encounter to assign labels. The first of a
    /// species keeps its name; when a second arrives, the earlier enemy of that species gets label
    /// 0 and the new one label 1, a third gets label 2, and counts past the label table wrap by
    /// modulo. It runs before the creature joins _aCreature, so the search for the earlier enemy
    /// cannot find the new one.
    /// </summary>
    protected void _speciesNickName(BattleMonster mons) {
        if (mons == null) return;
        bool    bFind                   = false;
        System.Collections.Hashtable    oSpeciesCountInfo   = null;
        foreach (System.Collections.Hashtable oTable in _aSpeciesCount) {
            if (mons.m_profMons.m_speciesId == AScomp.toInt(oTable["id"])) {
                bFind               = true;
                oSpeciesCountInfo   = oTable;
                oTable["num"]       = AScomp.toInt(oTable["num"]) + 1;
                // When the count reaches 2, only the first matching enemy found is relabelled,
                // then the search stops.
                if (AScomp.toInt(oTable["num"]) == 2) {
                    for (int i = 0;i < _aCreature.Count;++i) {
                        BattleMonster        findMons    = _aCreature[i] as BattleMonster;
                        if (findMons != null && findMons.m_profMons.m_speciesId == AScomp.toInt(oTable["id"]) && findMons.m_division == CreatureBase.DIVISION_ENEMY_MONSTER) {
                            findMons.m_profMons.updateNickname(findMons.m_profMons.m_profSpecies.m_name + MonsterCommon.A_MONSTER_LABEL[0]);
                            break;
                        }
                    }
                }
                // With num 3 the new monster takes label index (3 - 1) % count, which is 2 while
                // the table holds more than two labels.
                mons.m_profMons.updateNickname(mons.m_profMons.m_profSpecies.m_name + MonsterCommon.A_MONSTER_LABEL[(AScomp.toInt(oSpeciesCountInfo["num"]) - 1) % MonsterCommon.A_MONSTER_LABEL.Count]);
                break;
            }
        }
        // A species seen for the first time is recorded with count 1, and its name is left
        // unchanged.
        if (!bFind) {
            oSpeciesCountInfo   = new System.Collections.Hashtable();
            oSpeciesCountInfo.Add("id",     mons.m_profMons.m_profSpecies.m_speciesId);
            oSpeciesCountInfo.Add("num",    1);
            _aSpeciesCount.Add(oSpeciesCountInfo);
        }
    }
    
    /*
    * 遭遇モンスター追加
    */
    public System.Collections.ArrayList encount(System.Collections.ArrayList aMonster, string encountName, bool bEntry) {
        // Encounter setup runs only when arriving from move mode. Calls during an encounter or
        // battle just add more enemies and keep the current species counts and encounter name.
        if (!_isModeEncount()) {
		    resetSpeciesCount();
		    _encountName = encountName;
			_mode = MODE_ENCOUNT;
			System.Collections.ArrayList aPlayerMons = _aaMonsters[0] as System.Collections.ArrayList;
			foreach (BattleMonster mons in aPlayerMons) {
				// Player monsters get acceptNow(false) here; _modeBattle gives acceptNow(true)
				// back to eligible monsters when the battle ends.
				mons.acceptNow(false);
			}
			// それまでの詠唱を破棄。
			System.Collections.ArrayList aTemp = new System.Collections.ArrayList();
			foreach (BattleMonster mons in _aSkillMonster) {
				if (aPlayerMons.IndexOf(mons) != -1 && mons.m_actionMonsterSkill.isPreChant()) {	// 詠唱中のプレイヤーモンスターを除くモンスターは破棄
					aTemp.Add(mons);
				}
			}
			_aSkillMonster = aTemp;
        }
        
        //------------------------
        System.Collections.ArrayList aMonsters = new System.Collections.ArrayList();
        foreach (ProfileMonster profMonster in aMonster) {
            // Each profile becomes an enemy through createEnemyMonster; the returned list keeps
            // the profile order.
            aMonsters.Add(createEnemyMonster(profMonster, bEntry));
        }
        //------------------------
        return aMonsters;
    }
    
    /*
    * 敵モンスター生成
    */
    public  BattleMonster createEnemyMonster(ProfileMonster profMons, bool bEntry = true) {
        BattleMonster	mons = createMonster(profMons, CreatureBase.DIVISION_ENEMY_MONSTER, true);
		// Entering enemies play their entry. Enemies placed without one get ground search from the
		// sky set on their AI config instead, when that config exists.
		if (bEntry) {
			mons.setEntryMode();
		} else if (mons.m_aiProf != null && mons.m_aiProf.m_AIConfigData != null) {
	    	mons.m_aiProf.m_AIConfigData.m_searchGroundFromSky = true;
        }
		return	mons;
    }
    
    
    //------------------------------------------------
    protected void resetSpeciesCount() {
        // Clears the species counts so nickname numbering starts again for the next encounter.
        _aSpeciesCount = null;
        _aSpeciesCount = new System.Collections.ArrayList();
    }
    
    //------------------------------------------------
    public System.Collections.ArrayList getCreatures(int division) {
        // Filters _aCreature by division in insertion order. A new list is returned each call, so
        // callers may change it freely.
        System.Collections.ArrayList    aList   = new System.Collections.ArrayList();
        foreach (CreatureBase creature in _aCreature) {
            if (creature.m_division == division) {
                aList.Add(creature);
            }
		}
		return aList;
    }
    
    //------------------------------------------------
    public BattleMonster getNearMonsrer(BattleMonster mons) {
        // Searches the rival division for the closest living monster not being dragged, by
        // straight-line distance between m_pos values; null when none qualify.
        System.Collections.ArrayList    aList   = getCreatures(mons.m_rivalDivision);
        BattleMonster       near    = null;
        if (aList.Count > 0) {
            float   nearDist    = float.MaxValue;
            foreach (BattleMonster monster in aList) {
                if (monster.m_bAlive && !monster.isDrag()) {
                    AsPoint     amount  = monster.m_pos.subtract(mons.m_pos);
                    if (nearDist > amount.length) {
                        nearDist    = amount.length;
                        near        = monster;
                    }
                }
            }
        }
        return near;
    }

    //------------------------------------------------
    public System.Collections.ArrayList getAliveMonsters(int division) {
        // Keeps monsters that are alive and not excluded. getDeadMonsters below returns every
        // non-living one, excluded or not.
        System.Collections.ArrayList    aMonsterList    = new System.Collections.ArrayList();
        System.Collections.ArrayList    aList           = _aaMonsters[division] as System.Collections.ArrayList;
        foreach (BattleMonster monster in aList) {
            if (monster.m_bAlive) {
                if (!monster.isExclude()) aMonsterList.Add(monster);
            }
        }
        return aMonsterList;
    }
    public System.Collections.ArrayList getDeadMonsters(int division) {
        System.Collections.ArrayList    aMonsterList    = new System.Collections.ArrayList();
        System.Collections.ArrayList    aList           = _aaMonsters[division] as System.Collections.ArrayList;
        foreach (BattleMonster monster in aList) {
            if (!monster.m_bAlive) {
                aMonsterList.Add(monster);
            }
        }
        return aMonsterList;
    }
	/// <summary>
	/// Selects by m_bRevivable alone, without looking at the alive flag.
	/// </summary>
	public System.Collections.ArrayList getRevivableMonsters(int division) {
		System.Collections.ArrayList	aMonsterList	= new System.Collections.ArrayList();
		System.Collections.ArrayList	aList			= _aaMonsters[division] as System.Collections.ArrayList;
		foreach (BattleMonster monster in aList) {
		    if (monster.m_bRevivable) {
				aMonsterList.Add(monster);
			}
		}
		return aMonsterList;
	}

    //------------------------------------------------
    public BattleMonster getMonster(int uniqId) {
        // An unknown id gives null, since a missing Hashtable entry reads as null and the cast
        // keeps it.
        return _oMonster[uniqId] as BattleMonster;
    }

    //------------------------------------------------
    public System.Collections.ArrayList getCreatureList() {
        // Shallow copy: callers may reorder or edit the list, but the creatures are the same
        // objects.
        return _aCreature.Clone() as System.Collections.ArrayList;
    }

    //------------------------------------------------
    public System.Collections.ArrayList getMonsterList() {
        // Player monsters come first, then the others; order inside each group follows Hashtable
        // enumeration, which is not fixed.
        System.Collections.ArrayList    aTemp   = new System.Collections.ArrayList();
        foreach (BattleMonster mons in _oMonster.Values) {
            if (mons.m_bDivPlayer) {
                aTemp.Add(mons);
            }
        }
        //------------------------
        foreach (BattleMonster mons in _oMonster.Values) {
            if (! mons.m_bDivPlayer) {
                aTemp.Add(mons);
            }
        }
        return aTemp;
    }

    //------------------------------------------------
    public CreatureCarriage getCarriage() {
        return _carriage;
    }
    
    //------------------------------------------------
    /*
    * プレイヤーの陣形設定。
    * @param	bUpdate		現在の座標も更新するかどうか(陣形移動時はtrue)
    * @param	bTactical	突撃での計算を使うかどうか
    */
    public void resetPlayerMonsterTacticalFormation(bool bUpdate = false, bool bTactical = true) {
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[0] as System.Collections.ArrayList) {
            // bTactical selects the tactical formation layout.
            mons.resetFormationPos(bTactical);
            if (bUpdate) {
                // With bUpdate, monsters move to the new slot at once. Player formation x is
                // relative to the scroll, so the scroll position is added to get the field
                // position.
                AsPoint   formationPos    = mons.m_formationPos;
                formationPos.x += _battleParam.m_bgInfo.m_scrollPos;
                mons.m_pos                = formationPos;
            }
        }
    }
    //------------------------------------------------
    public void resetEnemyMonsterTacticalFormation(bool bUpdate = false) {
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[1] as System.Collections.ArrayList) {
            // Enemy formation is reset without the tactical layout and, with bUpdate, used as the
            // position as is, without a scroll offset.
            mons.resetFormationPos(false);
            if (bUpdate) {
                mons.m_pos                = mons.m_formationPos;
            }
        }
    }
    
    /// <summary>
    /// Lines both sides up around offset. Players take their tactical formation with argument 0.7
    /// and shift so the frontmost stands 150 left of offset; enemies shift so their frontmost
    /// stands 150 right of it. For example, offset 600 with a front player at 320 gives a shift of
    /// 130, placing it at 450; a front enemy at 900 gives a shift of 150, placing it at 750.
    /// </summary>
    public void resetMonsterFormationCenter(float offset) {
	    float	maxX	= 0.0f;
	    foreach (BattleMonster mons in _aaMonsters[0] as System.Collections.ArrayList) {
	        mons.resetFormationPos(true, 0.7f);
	        mons.m_pos = mons.m_formationPos.clone();
	        if (mons.m_posX > maxX) {
		        maxX	= mons.m_posX;
        	}
	    }
	    maxX	= offset - (150 + maxX);
	    foreach (BattleMonster mons in _aaMonsters[0] as System.Collections.ArrayList) {
		    mons.m_posX += maxX;
		    // The player formation slot gets the same shift minus the scroll position, because
		    // player formation x is kept relative to the scroll.
		    mons.addFormationPos(maxX - _battleParam.m_bgInfo.m_scrollPos, 0f);
	    }
	    //--------------------
	    maxX		= offset + 1024f;
	    foreach (BattleMonster mons in _aaMonsters[1] as System.Collections.ArrayList) {
	        mons.resetFormationPos(false);
	        mons.m_pos = mons.m_formationPos.clone();
	        if (mons.m_posX < maxX) {
		        maxX	= mons.m_posX;
        	}
	    }
	    maxX -= offset + 150;
	    foreach (BattleMonster mons in _aaMonsters[1] as System.Collections.ArrayList) {
		    mons.m_posX -= maxX;
		    mons.addFormationPos(- maxX, 0f);
	    }
    }
    
    /*
    * 現在位置を元に陣形を更新
    */
    public void resetNowPositionFormation() {
        foreach (BattleMonster mons in _aaMonsters[0] as System.Collections.ArrayList) {
            mons.resetNowPositionFormation();
        }
    }

    //------------------------------------------------
    public void enableFormationLimit(bool bEnable) {
        _bLimitFormation = bEnable;
    }

    //------------------------------------------------
    public bool m_bLimitFormation {
        get { return _bLimitFormation; }
    }

    //------------------------------------------------
    public void procGameStart() {
        //------------------------
        if (_carriage != null) {
            //------------------------
            _carriage.procGameStart();
            // The carriage switches to motion 1 only when scrolling is not stopped.
            if (!_battleParam.m_bgInfo.m_bStopScroll) {
                _carriage.changeMotion(1);
            }
            //------------------------
            _carriage.updateCounterIcon();
        }
        //------------------------
        setMotion(CreatureBase.DIVISION_PLAYER_MONSTER, "walk");
        //------------------------
        _aiManager.m_bEnable    = true;
        //------------------------
        m_bEnablePickup     = true;
        //------------------------
        _bMouseOn           = true;
        //------------------------
        resetPlayerMonsterTacticalFormation(false);
    }
    //------------------------------------------------
    public void pause(bool bEnable) {
        // Every creature's flag follows the latest call, while _pauseCount nests. Two pause(true)
        // calls then one pause(false) leave the count at 1 although the creatures are unpaused.
        // The count never drops below 0.
        foreach (CreatureBase creature in _aCreature) {
            creature.m_bPause = bEnable;
        }
        //------------------------
        if (bEnable) {
            ++_pauseCount;
        }
        else if (_pauseCount > 0) {
            --_pauseCount;
        }
        //------------------------
    }
    //------------------------------------------------
    public void motionPlay() {
    }
    //------------------------------------------------
    public void motionStop() {
    }

    //------------------------------------------------
    public void setMotion(int division, string label) {
        //------------------------
        System.Collections.ArrayList    aCreatures  = getCreatures(division);
        // Every creature of the division is cast to BattleMonster and its motion set without
        // looping.
        foreach (BattleMonster mons in aCreatures) {
            mons.m_mcMons.setMotion(label, false);
        }
    }

    //------------------------------------------------
    public void actionEnd() {
        // Living, non-excluded monsters of both sides end their condition action.
        System.Collections.ArrayList      aList   = getAliveMonsters(CreatureBase.DIVISION_PLAYER_MONSTER).Clone() as System.Collections.ArrayList;
        aList.AddRange(getAliveMonsters(CreatureBase.DIVISION_ENEMY_MONSTER));
        foreach (BattleMonster monster in aList) {
            monster.m_conditionManager.actionEnd();
        }
    }

    //------------------------------------------------
    public void procGameEnd() {
        //------------------------
        if (_carriage != null) {
            //------------------------
            _carriage.procGameEnd();
            //------------------------
            _carriage.delCounterIcon();
            //------------------------
            _carriage.changeMotion(0);
        }
        //------------------------
        foreach (BattleMonster monster in _oMonster.Values) {
            // Each registered monster ends the game. Then the marked target is cleared, hover
            // tracking and pickup are switched off, and the mode returns to move.
            monster.procGameEnd();
        }
        //------------------------
        setTarget(_targetMonsId, false);
        _monStatus.setMonster(null);
        //------------------------
        _bMouseOn           = false;
        //------------------------
        m_bEnablePickup     = false;
        //------------------------
        _mode   = MODE_MOVE;
    }

    //------------------------------------------------
    public void addMessage(string message) {
        // Messages leave as an APPEVENT_MESSAGE event for listeners on this manager.
        dispatchEvent(new AppEvent("APPEVENT_MESSAGE", message));
    }
    //------------------------------------------------
    public void setColorTransform(pumpkin.geom.ColorTransform color) {
        foreach (CreatureBase creature in _aCreature) {
            creature.setColorTransform(color);
        }
    }

    //------------------------------------------------
    protected bool _cbButtonOnFunc(pumpkin.events.CEvent cevent) {
        // Records whether a UI button is pressed; both button handlers return false.
        _bButtonOn = true;
        return false;
    }
    //------------------------------------------------
    protected bool _cbButtonOffFunc(pumpkin.events.CEvent cevent) {
        _bButtonOn = false;
        return false;
    }

    //------------------------------------------------
    public void setPosition(ProfileMonster profile, AsPoint position) {
        // Only registered monsters move; unknown ids are ignored.
        BattleMonster    mons = getMonster(profile.m_uniqId);
        if (mons != null) {
            mons.m_pos = position;
        }
    }
    //------------------------------------------------
    public bool isDeadMonsters(int division) {
        //------------------------
        System.Collections.ArrayList    aMonsters   = _aaMonsters[division] as System.Collections.ArrayList;
        // An empty side counts as wiped out. Otherwise the side stands while any monster is alive
        // and not excluded.
        if (aMonsters.Count == 0) {
            return true;
        }
        //------------------------
        foreach (BattleMonster monsters in aMonsters) {
            if (monsters.m_bAlive && !monsters.m_bExclude) {
                return false;
            }
        }
        return true;
    }
    //------------------------------------------------
    public bool isRetireMonsters(int type) {
        //------------------------
        if ((_aaMonsters[type] as System.Collections.ArrayList).Count == 0) {
            return true;
        }
        //------------------------
        foreach (BattleMonster monsters in _aaMonsters[type] as System.Collections.ArrayList) {
            // A side counts as retired when every monster is retired or excluded, or when the side
            // is empty.
            if (monsters.m_division == type && ! monsters.m_bRetire && ! monsters.m_bExclude) {
                return false;
            }
        }
        return true;
    }
    //------------------------------------------------
    public bool isReleaseMonsters(int type) {
        // True only once release compaction or deleteMonster has emptied the division list.
        return ((_aaMonsters[type] as System.Collections.ArrayList).Count == 0);
    }
    //------------------------------------------------
    public void stopAction(ProfileMonster monster) {
    }
    //------------------------------------------------
    public void dash(int tacticsId) {
        //------------------------
        endDrag();
        //------------------------
        _battleParam.m_bgManager.changeMoveSpeedOffset(1.8f, 15);
        // Drops any held monster, speeds up the background through changeMoveSpeedOffset, stores
        // the tactic, shows its command on the carriage, and sends every player monster dashing
        // from freshly reset tactical slots. _carriage must be set when tacticsId is a TACTICAL
        // value.
        _tacticalId = tacticsId;
        switch (tacticsId) {
        case TACTICAL_GO:
            _carriage.avaterMotion("command", MessageManager.getInstance().getMessage(443));
            break;
        case TACTICAL_GATHER:
            _carriage.avaterMotion("command", MessageManager.getInstance().getMessage(444));
            break;
        }
        AsSoundManager.getInstance().playSe(53, 1f, 2, 0);
        resetPlayerMonsterTacticalFormation(false);
        foreach (BattleMonster monster in _aaMonsters[0] as System.Collections.ArrayList) {
            monster.dash();
        }
    }
    //------------------------------------------------
    public void updateSpeed() {
        // Covers both sides through getMonsterList.
        System.Collections.ArrayList    aMonster    = getMonsterList();
        foreach (BattleMonster monster in aMonster) {
            monster.m_status.updateDelay();
        }
    }

    //------------------------------------------------
    public void setEventMode(bool val) {
        // Entering event mode saves the AI state, turns AI off and drops any drag. Leaving
        // restores the saved state instead of turning AI on. Repeated calls with the same value do
        // nothing, so the saved state is not overwritten.
        if (_bEventMode != val) {
            _bEventMode = val;
            if (_bEventMode) {
                _bBackAIEnable          = _aiManager.m_bEnable;
                _aiManager.m_bEnable    = false;
            }
            else {
                _aiManager.m_bEnable    = _bBackAIEnable;
            }

            if (_bEventMode) {
                endDrag();
            }
            
            foreach (CreatureBase creature in _aCreature) {
                creature.setEventMode(_bEventMode);
            }
        }
    }
    
    
    //================================================================================
    //================================================================================
    // 移動中の戦闘発生判定の処理
    protected void _modeMove() {
        
    }
    
    //================================================================================
    //================================================================================
    // 戦闘発生演出中の処理 
    protected void _modeEncount() {
        if (_battleParam.m_bgManager.m_bDirect) return;	// 演出中は戦闘に入らない
        changeBattleMode();
    }
    //================================================================================
    // 戦闘に入ったときの始まりの処理
    //================================================================================
	public	void	changeBattleMode() {
		// The mode is set before the start callback, so the callback already sees battle mode.
		// Each monster then starts battle, and delays are adjusted at once.
		_mode = MODE_BATTLE;
		_cbBattleStart();
		foreach (CreatureBase creature in _aCreature) {
			BattleMonster   monster = creature as BattleMonster;
			if (monster != null) {
				monster.battleStart();
			}
		}
		_adjustDelay();
	}
    
    //================================================================================
    //================================================================================
    // 戦闘中の監視処理
    protected void _modeBattle() {
        //------------------------
        bool    bHomete = (!isDeadMonsters(CreatureBase.DIVISION_PLAYER_MONSTER) && _battleParam.m_bCheckHometeEvent);
        // No end check runs while the menu or a direction pauses the game, or while the homete
        // event check is on with player monsters still standing.
        if (_battleParam.m_bMenuPause || bHomete || _battleParam.m_bDirectPause)     return;
        //------------------------
        int     nEnd    = -1;
        // Victory is tested first: every enemy retired or excluded while some player monster is
        // alive and not excluded. Excluded enemies are logged as kills before the kill list is
        // turned into the encounter name.
        if (isRetireMonsters(CreatureBase.DIVISION_ENEMY_MONSTER) && !isDeadMonsters(CreatureBase.DIVISION_PLAYER_MONSTER)) {
            _addKillInfoExclude();
            // 撃破数記録
            System.Collections.ArrayList                        aKillInfo       = _battleParam.m_aNowEncountMonsKillInfo;
            System.Collections.ArrayList                        aEncountMons    = monsKillInfoEncod(aKillInfo);
            string                                              strBattle       = decideEncountName(aEncountMons);
            m_encountName   = strBattle;
            //------------------------
            nEnd            = CreatureManager.DESTRUCTION_ENEMY;
        }
        else if (!_battleParam.m_bRevivalCheck && isRetireMonsters(CreatureBase.DIVISION_PLAYER_MONSTER)) {
            // Player defeat is checked only when no revival check is pending.
            if (_cbLogBattleEnd != null) {
                _cbLogBattleEnd(CreatureManager.DESTRUCTION_PLAYER);
            }
            nEnd            = CreatureManager.DESTRUCTION_PLAYER;
        }
        else if (_carriage != null && _carriage.m_bDead) {
            // Carriage destruction is checked last, so a simultaneous side wipe takes precedence.
            if (_cbLogBattleEnd != null) {
                _cbLogBattleEnd(CreatureManager.DESTRUCTION_CARRIAGE);
            }
            nEnd            = CreatureManager.DESTRUCTION_CARRIAGE;
        }
        //------------------------
        if (nEnd != -1) {
            //------------------------
            _aiManager.noticeEncountEnd();
            //------------------------
            foreach (CreatureBase creature in _aCreature) {
                // Living, active, undragged monsters accept again before the end callback runs.
                // The mode returns to move afterwards, so the check does not repeat next frame.
                BattleMonster   monster = creature as BattleMonster;
                if (monster != null && monster.m_bAlive && !monster.m_bDeActive && !monster.isDrag()) {
                    monster.acceptNow(true);
                }
            }
            //------------------------
            _cbBattleEnd(nEnd);
            _mode   = MODE_MOVE;
        }
    }
    /// <summary>
    /// Excluded enemies not yet in the current kill list are added as encounter kills. Every
    /// excluded enemy then stops its exclude count, whether newly added or not.
    /// </summary>
    private void _addKillInfoExclude() {
        System.Collections.ArrayList    aEnemyMonsters   = _aaMonsters[CreatureBase.DIVISION_ENEMY_MONSTER] as System.Collections.ArrayList;
        foreach (BattleMonster enemyMonster in aEnemyMonsters) {
            if (enemyMonster.m_bExclude) {
                bool    bEntry  = true;
                foreach (BjMonsKillInfo profileMonster in m_battleParam.m_aNowEncountMonsKillInfo) {
                    if (enemyMonster.m_uniqId == profileMonster.m_profMons.m_uniqId) {
                        bEntry  = false;
                        break;
                    }
                }
                //------------------------
                if (bEntry) {
                    m_battleParam.addKillMonster(enemyMonster.m_profMons, (int)BjMonsKillInfo.TYPE.ENCOUNT);
                }
                //------------------------
                enemyMonster.excludeCountStop();
            }
        }
    }
    //================================================================================
    protected string _getEncountName() {
        // Message 445 formatted with the stored encounter name.
        return Printf.printf(MessageManager.getInstance().getMessage(445), _encountName);
    }
    //================================================================================
    // 勝利したときの獲得経験値の処理
    //================================================================================
    public void addExpNowEncount() {
        //------------------------
        System.Collections.ArrayList    aMons   = _aaMonsters[CreatureBase.DIVISION_PLAYER_MONSTER] as System.Collections.ArrayList;
        System.Collections.ArrayList    aTemp   = new System.Collections.ArrayList();
        //------------------------
        foreach (BattleMonster mons in aMons) {
            // Every player monster gets winEncount, but only living ones are collected to receive
            // experience.
            mons.winEncount();
            if (mons.m_bAlive) {
                aTemp.Add(mons);
            }
        }
        if (aTemp.Count > 0) {
            //------------------------
            int		exp               = _battleParam.m_nowEncountExp;
            string	strBassMess       = null;
            //------------------------
            int     numNowEncountKill = _battleParam.m_numNowEncountKillMons;
            // Messages appear only when something was killed and an encounter name is set; the
            // experience line also needs exp above 0.
            if (numNowEncountKill > 0 && _encountName != string.Empty) {
                addMessage(_getEncountName());
                if (exp > 0) {
	                string	strBassMess1		= Printf.printf(MessageManager.getInstance().getMessage(446), exp);
	                // With a party of one, the line names that monster through message 447 instead
	                // of the general message 446.
	                if (aMons.Count <= 1) {
	                	strBassMess                 = (aMons[0] as BattleMonster).m_nick;
	                    strBassMess1		        = Printf.printf(MessageManager.getInstance().getMessage(447), strBassMess, exp);
	                }
	                addMessage(strBassMess1);
	            }
            }
            // _aMonsLvup is replaced only when someone survives, so a wiped party leaves the
            // previous results in place.
            _battleParam.setKillerNowEncountData(aTemp);
            _aMonsLvup                         = new System.Collections.ArrayList();
            //------------------------
            foreach (BattleMonster mons in aTemp) {
                // The same exp and kill count are passed to each survivor; a non-null result is
                // stored for the level-up display.
                ProfileMonsterLevelup   oSimulateUpResult   = mons.battleEndAddExp(exp, numNowEncountKill);
                if (oSimulateUpResult != null) {
                    _aMonsLvup.Add(oSimulateUpResult);
                }
            }
        }
    }
    
    /// <summary>
    /// True if any player monster levelled up during this encounter.
    /// </summary>
    public  bool    m_bLevelupNowEncount {
        get{
            foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_PLAYER_MONSTER] as System.Collections.ArrayList) {
                if (mons.m_bLevelupNowEncount) return true;
            }
            return false;
        }
    }
    
    public bool dispLevelupNowEncount() {
        bool    bLevelup        = false;
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_PLAYER_MONSTER] as System.Collections.ArrayList) {
            // Every monster is checked without stopping at the first, so each can start its own
            // level-up display; the result is true if any did.
            bool    bTemp       = mons.checkDispLevelup();
            bLevelup            = (bLevelup || bTemp);
        }
        //------------------------
        return  bLevelup;
    }
    
    /// <summary>
    /// Enemies are only flagged here; control() removes and releases them in its compaction step.
    /// </summary>
    public  void    requestReleaseEnemyMonster() {
        foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_ENEMY_MONSTER] as System.Collections.ArrayList) {
            mons.requestRelease();
        }
    }
    
    /// <summary>
    /// An empty enemy side counts as retired. Excluded enemies are not skipped here, unlike in
    /// isRetireMonsters.
    /// </summary>
    public  bool    isEnemyRetire() {
        foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_ENEMY_MONSTER] as System.Collections.ArrayList) {
            if (! mons.m_bRetire) return false;
        }
        return true;
    }
    
    
    /// <summary>
    /// Largest screen x (field x minus scroll) among undragged monsters of the division; 0 when
    /// none exist or all lie left of the scroll origin.
    /// </summary>
    public  float    getMonsterGlobalFieldLength(int division) {
        float   scrollPos    = 0f;
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[division] as System.Collections.ArrayList) {
            if (mons.isDrag()) {
                continue;
            }
            float   pos  = mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
            if (scrollPos < pos) {
                scrollPos = pos;
            }
        }
        //------------------------
        return  scrollPos;
    }

    /// <summary>
    /// Returns [min, max] screen x over both sides, skipping dragged, retired and dead-rocket
    /// monsters and those failing isValidGlobalMinMax; with none counted it returns [2048, 0].
    /// </summary>
    public System.Collections.ArrayList getMonsterGlobalMinMax() {
        float   minPos      = 2048f;
        float   maxPos      = 0;
        //------------------------
        System.Collections.ArrayList    aTemp   = (_aaMonsters[0] as System.Collections.ArrayList).Clone() as System.Collections.ArrayList;
        aTemp.AddRange(_aaMonsters[1] as System.Collections.ArrayList);
        foreach (BattleMonster mons in aTemp) {
            if (mons.isDrag() || mons.m_bRetire || mons.m_bModeDeadRocket)          continue;
            //------------------------
            if (mons.isValidGlobalMinMax()) {
                float   pos = mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
                if (maxPos < pos)           maxPos  = pos;
                if (minPos > pos)           minPos  = pos;
            }
        }
        return new System.Collections.ArrayList(new float[] {minPos, maxPos});
    }
    
    /// <summary>
    /// Midpoint between the front player (largest screen x) and the front enemy (smallest screen
    /// x); player front 300 and enemy front 500 give 400. If only one side counts, both ends take
    /// its value. With neither, the first player monster's screen x is used, which needs a
    /// non-empty player list.
    /// </summary>
    public float getMonsterCenter() {
        //------------------------
        bool            bLeft   = false;
        bool            bRight  = false;
        float           minPos  = float.MaxValue;
        float           maxPos  = float.MinValue;
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_PLAYER_MONSTER] as System.Collections.ArrayList) {
            //------------------------
            if (mons.isDrag() || mons.m_bRetire)    continue;
            //------------------------
            maxPos  = UnityEngine.Mathf.Max((mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos), maxPos);
            bRight  = true;
        }
        //------------------------
        foreach (BattleMonster mons in _aaMonsters[CreatureBase.DIVISION_ENEMY_MONSTER] as System.Collections.ArrayList) {
            //------------------------
            if (mons.m_bRetire || mons.m_bModeDeadRocket)           continue;
            //------------------------
            minPos  = UnityEngine.Mathf.Min((mons.m_pos.x - _battleParam.m_bgInfo.m_scrollPos), minPos);
            bLeft   = true;
        }
        //------------------------
        if (! bLeft && ! bRight) {
            return (((_aaMonsters[CreatureBase.DIVISION_PLAYER_MONSTER] as System.Collections.ArrayList)[0]) as BattleMonster).m_pos.x - _battleParam.m_bgInfo.m_scrollPos;
        }
        //------------------------
        if (! bLeft)            minPos  = maxPos;
        if (! bRight)           maxPos  = minPos;
        //------------------------
        return (maxPos + minPos) * 0.5f;
    }
    
    //================================================================================
    public void mouseMove(AsPoint pos) {
        // A monster that loses draggability mid-drag is released as on mouse up.
        if (_pickupMonster != null) {
            if (!_pickupMonster.m_bDraggable) {
                mouseUp(pos);
            	return;
			}
            //------------------------
			_pickupMonster.m_dragTargetPos  = new AsPoint(pos.x + _pickupDiffPos.x, 
			                                            pos.y + _pickupDiffPos.y);
		}
	}
	public	bool	mouseDown(AsPoint pos) {
		//------------------------
		_controlPickupTarget();
		// The hover target is refreshed first so the press acts on what is under the cursor now.
		bool	bDrag			= false;
		bool 	bModeDispTarget	= false;
		// Presses are allowed when pickup is on outside event mode, or in either tutorial step;
		// they are ignored while something is held or a UI button is under the cursor.
		bool	bEnable			= ((_bEnablePickup && ! _bEventMode) || _bTutorialPickup || _bTutorialTarget);
		if (_pickupMonster != null || !bEnable || ButtonManager.getInstance().m_bOnButton) {
			return bDrag;
		} 
		//------------------------
		if (_pickupTargetCache != null) {
			// A monster awaiting praise (m_bAcceptEvaluate) is praised instead of dragged unless
			// the homete event check is on; a successful praise also plays the cursor's praise.
			if (_pickupTargetCache.m_bAcceptEvaluate && !_battleParam.m_bCheckHometeEvent) {
				if (_pickupTargetCache.praise()) {
	                TargetCursor.getInstance().praise();
				}
            } else if (_pauseCount == 0) {
				// Dragging is tried only when no pause is active.
				if (_pickupTargetCache.m_bDraggable) {
					bDrag	= true;
	                // A monster in the drag-failed state, or the target tutorial step, blocks the
	                // drag.
	                if (_pickupTargetCache.m_bDragFailed || _bTutorialTarget) {
	                	bDrag = false;	// ドラッグ不可能状態
	                } else {
		                // 催眠状態の場合は20%確率でドラッグ成功。催眠を消して、通常状態に戻る
		                if (_pickupTargetCache.isCondition(5)) {
		                	// getRange16(0, 99) values below 20 pass, the 20% given above; a
		                	// failed roll starts the drag-failed state.
		                	var	rand = ZnRandom.globalInstance().getRange16(0, 99);
		                	bDrag	= (rand < 20);
		                	if (bDrag) {
	                        	_pickupTargetCache.removeCondition(5);
	                        } else {
	                        	_pickupTargetCache.startDragFailed();
	                        }
		                }
	                    // Counted as a drag attempt whether or not the condition roll passed.
	                    _battleParam.addDragMonster();
	                }
				} else if (_pickupTargetCache.m_bDivEnemy && _pickupTargetCache.m_bTouch && !_bTutorialPickup) {
					// Touchable enemies are chosen only to show as target, only while alive, and
					// not during the pickup tutorial.
					bModeDispTarget = _pickupTargetCache.m_bAlive;
				}
				if (bDrag || bModeDispTarget) {
					// The status panel shows the monster even if startDrag fails below; enemies
					// then fall through to targeting.
					_monStatus.setMonster(_pickupTargetCache);
					_startDrag(_pickupTargetCache, pos);
				}
			}
		}
        //------------------------
        if (bDrag && _bTutorialPickup) {
            // Finishing a tutorial step clears its flag, which hides its arrows, and wakes the
            // event script.
            m_bTutorialPickup   = false;
            EventScriptManager.getInstance().wakeup();
        }
        // Target tutorial finishes only when a press chose an enemy for display.
        if (bModeDispTarget && _bTutorialTarget) {
            m_bTutorialTarget   = false;
            EventScriptManager.getInstance().wakeup();
        }
        //------------------------
        return bDrag;
    }
    //------------------------------------------------
    public void mouseUp(AsPoint pos) {
        //------------------------
        endDrag();
    }
    //------------------------------------------------
    protected void _startDrag(BattleMonster monster, AsPoint pos) {
        //------------------------
        if (monster.startDrag()) {
            //------------------------
            _pickupMonster = monster;
            //------------------------
            _monStatus.setMonster(_pickupMonster);
            _monStatus.m_bDrag          = true;
            //------------------------
            AsPoint     monsterGlobal   = _pickupMonster.m_globalPos;
            // Offset of the monster from the cursor at grab, which mouseMove adds back each move.
            // A monster at (400, 300) grabbed at (390, 320) gives an offset of (10, -20).
            _pickupDiffPos.x            = monsterGlobal.x - pos.x;
            _pickupDiffPos.y            = monsterGlobal.y - pos.y;
            _pickupMonster.m_dragTargetPos  = new AsPoint(pos.x + _pickupDiffPos.x, 
                                                        pos.y + _pickupDiffPos.y);
            //------------------------
            TargetCursor.getInstance().setPickupObject(_pickupMonster);
            // Each successful grab adds one to the result's catch count.
            _battleParam.m_resultParam.m_catchCount++;
            
            dispatchEvent(new AppEvent("APPEVENT_DRAG_START", _pickupMonster));
        }
        else if (monster.m_bDivEnemy) {
            // When an enemy cannot be grabbed, the press toggles it as target: a new id turns on,
            // and pressing the current target turns it off.
            setTarget(monster.m_uniqId, (monster.m_uniqId != _targetMonsId));
        }
    }

    //------------------------------------------------
    public void setTarget(int id, bool bOn) {
        //------------------------
        if (bOn) {
            // Turning on replaces any earlier target. Turning off clears only when id is the
            // current target, so another id leaves it alone.
            _targetMonsId   = id;
        }
        else {
            _targetMonsId   = (_targetMonsId == id ? -1 : _targetMonsId);
        }
        //------------------------
        foreach (BattleMonster monster in getCreatures(CreatureBase.DIVISION_ENEMY_MONSTER)) {
            monster.setTargetMarker(monster.m_uniqId == _targetMonsId);
        }
        //------------------------
        foreach (BattleMonster monster in getCreatures(CreatureBase.DIVISION_PLAYER_MONSTER)) {
            // Player AI follows the marked target, or drops its forced target when none is set.
            if (_targetMonsId != -1) {
                monster.m_aiProf.setTargetId(_targetMonsId);
            }
            else {
                monster.m_aiProf.resetTargetId();
            }
        }
    }
    
    //------------------------------------------------
    public void endDrag() {
        //------------------------
        if (_pickupMonster != null) {
            // APPEVENT_DRAG_END is sent before the held monster lands and is cleared.
            dispatchEvent(new AppEvent("APPEVENT_DRAG_END", null));

            //------------------------
            if (_pickupMonster.m_formationPos.x > 850.0f) {
                // Formation x is capped at 850 before landing, so a drop far to the right cannot
                // leave the monster's slot beyond that.
                _pickupMonster.m_formationPos.x = 850.0f;
            }
            // endLnading runs as the landing callback and sends BATEVENT_MONSTER_LANDING_END from
            // this manager.
            _pickupMonster.endDrag(endLnading);
            //------------------------
            _monStatus.m_bDrag              = false;
            //------------------------
            TargetCursor.getInstance().setPickupObject(null);
            _pickupMonster                  = null;
        }
    }
    protected void endLnading() {
		dispatchEvent(new AppEvent("BATEVENT_MONSTER_LANDING_END", null));
    }
    
    //------------------------------------------------
    protected void _controlPickupTarget() {
        //------------------------
        AsPoint         pos             = TargetCursor.getInstance().m_cursorPos;
        //------------------------
        if (_pickupMonster == null) {
            //------------------------
            BattleMonster   tempTarget      = null;
            //------------------------
            bool            bEnable         = (((_bEnablePickup && ! _bEventMode) || (_bTutorialPickup || _bTutorialTarget)) && _pauseCount == 0 && TargetCursor.getInstance().getCharCursorVisible(0));
            // Searches only when pickup is allowed, nothing is paused and character cursor 0 is
            // visible; otherwise tempTarget stays null and the cache clears.
            if (bEnable) {
                // First pass: player monsters with m_bMouseOn (both sides with global pickup),
                // favouring the cached monster and those awaiting praise.
                tempTarget  = searchMouseOnMonster(pos, _pickupTargetCache, true, false, false, true);
            }
            // The selection highlight follows the cache, for player monsters only.
            if (_pickupTargetCache != tempTarget) {
                //------------------------
                if (_pickupTargetCache != null && _pickupTargetCache.m_bDivPlayer) {
                    _pickupTargetCache.m_bSelected = false;
                }
                //------------------------
                _pickupTargetCache = tempTarget;
                //------------------------
                if (_pickupTargetCache != null && _pickupTargetCache.m_bDivPlayer) {
                    _pickupTargetCache.m_bSelected = true;
                }
                //------------------------
            }
            // The enemy pass runs only when no player monster is under the cursor and global
            // pickup is off; enemies showing an encounter name are not targeted.
            if (bEnable && _pickupTargetCache == null && ! _bGlobalMonsterPickup) {
                tempTarget  = searchMouseOnMonster(pos, _pickupTargetCache, true, false, true, false);
                if (tempTarget != null) {
                    if (tempTarget.m_bDispEncountName) {
                        tempTarget = null;
                    }
                    if (_pickupTargetCache != tempTarget) {
                        _pickupTargetCache      = tempTarget;
                    }
                }
            }
            
            // The status panel changes only when the hovered monster changes.
            if (_nowOnMons != tempTarget) {
                _monStatus.setMonster(tempTarget);
            }
            _nowOnMons  = tempTarget;

            // While dragging, the cursor pointer is left alone. Otherwise it points at the cached
            // monster's collision centre, or is removed once when hovering ends.
            if (! _monStatus.m_bDrag) {
                if (_pickupTargetCache != null) {
                    //------------------------
                    TargetCursor.getInstance().addPointedPos(this, 0, _pickupTargetCache.m_collisionGlobalPos);
                    _bTargetCursorSelect = true;
                    //------------------------
                }
                else if (_bTargetCursorSelect) {
                    //------------------------
                    TargetCursor.getInstance().removePointedPos(this, 0);
                    _bTargetCursorSelect = false;
                    //------------------------
                }
            }
            else {
                _bTargetCursorSelect = false;
            }
        }
    }
    //------------------------------------------------
    protected void _clearPickupTarget() {
        //------------------------
        if (_pickupTargetCache != null) {
            // Only acts when a target is cached: unselects it and empties the status panel.
            _pickupTargetCache.m_bSelected = false;
            _pickupTargetCache = null;
            _monStatus.setMonster(null);
        }
    }

	/// <summary>
	/// bEnemy picks the side to search, and global pickup searches both regardless. No assist
	/// radius is used.
	/// </summary>
	public	BattleMonster searchMouseOnMonster(AsPoint pos, BattleMonster casheMons, bool bMustDraggable, bool bIgnoreCollision, bool bEnemy, bool bHavePriorityHomete = false) {
		BattleMonster		result	= null;
		System.Collections.ArrayList	aTemp	= new System.Collections.ArrayList();
	    if (!bEnemy || _bGlobalMonsterPickup) {
		    aTemp.AddRange(_aaMonsters[0] as System.Collections.ArrayList);
	    }
	    if (bEnemy || _bGlobalMonsterPickup) {
		    aTemp.AddRange(_aaMonsters[1] as System.Collections.ArrayList);
	    }
		result	= _searchMouseOnMonsterDistance(aTemp, casheMons, bMustDraggable, bIgnoreCollision, bHavePriorityHomete,
							pos, 0f);
		return	result;
	}
	protected	BattleMonster _searchMouseOnMonsterDistance(System.Collections.ArrayList aMons, BattleMonster casheMons, 
			bool bMustDraggable, bool bIgnoreCollision, bool bHavePriorityHomete,
			AsPoint pos, float assistLen) {
		BattleMonster	result	= null;
		var	distanceMin	= float.MaxValue;
        foreach (BattleMonster mons in aMons) {
			// With bMustDraggable, monsters without m_bMouseOn are skipped.
			if (bMustDraggable && !mons.m_bMouseOn) continue;
            if (mons.isHitGlobalPos(pos, bIgnoreCollision, assistLen)) {
				var		amount	= pos.subtract(mons.m_collisionGlobalPos);
				// Hit monsters compete by distance from the cursor to the collision centre, scaled
				// down for priority: 0.75 for the cached monster, 0.1 for one awaiting praise when
				// requested. A cached monster at 40 scores 30 and beats another at 35.
				var		dist	= amount.length;
                // キャッシュされている座標のモンスターを優先する。
                if (mons == casheMons)			dist *= 0.75f;
                // 皆の加勢が来る場
                if (bHavePriorityHomete && mons.m_bAcceptEvaluate)		dist *= 0.1f;
				if (distanceMin > dist) {
					distanceMin = dist;
					result		= mons;
				}
			}
		}
		return	result;
	}
    //------------------------------------------------
    protected void _cbEvents(pumpkin.events.CEvent cevent) {
        // Re-dispatches a new BattleEvent with the same type and params from this manager.
        BattleEvent eve = cevent as BattleEvent;
        dispatchEvent(new BattleEvent(eve.type, eve.param, eve.paramSub));
    }

    //------------------------------------------------
    protected void _adjustDelay() {
        //------------------------
        if (_mode == MODE_BATTLE) {
            //------------------------
            BattleMonster    mons;
            //------------------------
            System.Collections.ArrayList    aTemp   = new System.Collections.ArrayList();   // ディレイ足りないリスト
            // aTemp holds idle or pre-chanting monsters, the candidates for the next action;
            // aTemp2 holds every living, active, undragged monster, all shifted together.
            System.Collections.ArrayList    aTemp2  = new System.Collections.ArrayList();   // 状態以上でないリスト
            foreach (CreatureBase creature in _aCreature) {
                mons = creature as BattleMonster;
                if (mons != null && mons.m_bAlive && ! mons.m_bDeActive && ! mons.isDrag()) {
                    if (! mons.isAction() || (mons.m_actionMonsterSkill != null && mons.m_actionMonsterSkill.isPreChant())) {
                        aTemp.Add(creature);
                    }
                    aTemp2.Add(creature);
                }
            }
            // The comparator reports whether the left monster's delay count is the larger; the
            // first entry after sorting serves as the reference.
            AScomp.sort(aTemp, (object a, object b) => {
            	var	monsterL	= a as BattleMonster;
            	var	monsterR	= b as BattleMonster;
               return monsterL.m_aiProf.m_delayCount > monsterR.m_aiProf.m_delayCount;
            });
            if (aTemp.Count > 0) {
                mons       = aTemp[0] as BattleMonster;
                // The limit depends on the reference monster's AI mode: MIN wait for mode 0, MAX
                // wait otherwise. If its delay exceeds the limit, every listed monster is lowered
                // by the excess, keeping their gaps; limit 30 and delay 50 subtract 20 from each.
                float   adjustDelay = mons.m_aiProf.m_aiMode == 0 ? Config.MONSTER_DELAY_MIN_WAIT : Config.MONSTER_DELAY_MAX_WAIT;
                float   nowDelay    = mons.m_aiProf.m_delayCount;
                if (nowDelay > adjustDelay) {
                    _adjustDelayMonster(aTemp2, adjustDelay - nowDelay);
                }
            }
        }
    }
    /// <summary>
    /// Adds the same amount to each monster's delay count; negative values shorten the wait.
    /// </summary>
    private void _adjustDelayMonster(System.Collections.ArrayList aMonster, float adjustSpeed) {
        foreach (BattleMonster mons in aMonster) {
            mons.m_aiProf.addDelayCount(adjustSpeed);
        }
    }
	/// <summary>
	/// Every other living, active, undragged monster gets decActionDelay.
	/// </summary>
	public void delayZero(BattleMonster zeroMonster) {
        foreach (CreatureBase creature in _aCreature) {
            BattleMonster   mons    = creature as BattleMonster;
            
            if (zeroMonster != mons && mons != null && mons.m_bAlive && ! mons.m_bDeActive && ! mons.isDrag()) {
				mons.decActionDelay();
            }
		}
	}
    //------------------------------------------------
    public void addSkillArray(BattleMonster monster) {
        _aSkillMonster.Add(monster);
    }
    //------------------------------------------------
    public void removeSkillArray(BattleMonster monster) {
        _aSkillMonster.Remove(monster);
        // 他全てのモンスターの行動を最大まで待機させやすくする。
		delayZero(monster);
    }
    //------------------------------------------------
    // isSkillFinish解析してないモンスター待機結果の削除だと、誰もスキル行動が行われなくなってしまう場合がある
    public bool isTopSkill(BattleMonster monster) {
        // Entries whose skill is no longer pre-chanting are dropped from the front. The monster
        // may act when it is the first pre-chanting entry, or when the queue is empty.
        while (_aSkillMonster.Count > 0) {
            BattleMonster    top = _aSkillMonster[0] as BattleMonster;
            if (!top.m_actionMonsterSkill.isPreChant()) {
                _aSkillMonster.Remove(top);
            }
            else {
                return (_aSkillMonster[0] == monster);
            }
        }
        return true;
    }
	public	void	preChant(BattleMonster chantMonster) {
		// Finds the lowest delay among the other living, active, undragged monsters, starting from
		// MIN wait. If it is below, all of them rise by the gap, so the lowest reaches MIN wait;
		// MIN wait 10 and lowest 4 add 6 to each.
		float	adjustSpeed = Config.MONSTER_DELAY_MIN_WAIT;
		var	list	= new System.Collections.ArrayList();
        foreach (CreatureBase creature in _aCreature) {
            var	monster	= creature as BattleMonster;
            if (chantMonster != monster && monster != null
            		&& monster.m_bAlive && !monster.m_bDeActive && !monster.isDrag()) {
				list.Add(monster);
				if (adjustSpeed > monster.m_aiProf.m_delayCount) {
					adjustSpeed	= monster.m_aiProf.m_delayCount;
				}
            }
		}
		if (adjustSpeed < Config.MONSTER_DELAY_MIN_WAIT) {
			_adjustDelayMonster(list, Config.MONSTER_DELAY_MIN_WAIT - adjustSpeed);
		}
	}
    //------------------------------------------------
    public void execDouble(int monsId) {
		var	list	= new System.Collections.ArrayList();
        foreach (CreatureBase creature in _aCreature) {
            var	monster	= creature as BattleMonster;
            if (monster != null && monster.m_uniqId != monsId) {
				list.Add(monster);
            }
		}
		// Every other monster, living or not, gets 2 added to its delay count.
		_adjustDelayMonster(list, 2f);
    }
    
    
    //------------------------------------------------
    protected void _controlMonsterCollisionFixShadow() {
        // Push-back runs only while collision is on.
        if (! _bCollision)      return;
        //------------------------
        pumpkin.display.Sprite  sprGame         = _battleParam.m_sprGame;
        System.Collections.Hashtable oRect          = new System.Collections.Hashtable(); // 新規作成時にキャッシュを用いると参照が同じで値が格納されてしまう
        foreach (BattleMonster mons in _oMonster.Values) {
            //------------------------
            mons.clearCollisionList();
            if (mons.m_bCollisionEnable) {
                // A hit record holding the monster's rectangle in game-sprite space, global
                // position and size is made for each collision-enabled monster; monsters without
                // one are skipped in the pair loop.
                oRect[mons.m_uniqId]       = new MonsterCollisionHitParam(ZnUtils.globalToLocalRect(mons.m_collisionGlobalRect, sprGame));
                (oRect[mons.m_profMons.m_uniqId] as MonsterCollisionHitParam).setCollision(mons.m_globalPos.x, mons.m_globalPos.y, mons.m_collisionSize);
                
                //------------------------
            }
        }
        // The contact threshold is 0.9 of the two sizes summed.
        float	e = 0.9f;
        foreach (BattleMonster monsterA in _oMonster.Values) {
            MonsterCollisionHitParam	paramA = oRect[monsterA.m_uniqId] as MonsterCollisionHitParam;
            if (paramA == null) {
            	continue;
            }
            foreach (BattleMonster mons_B in _oMonster.Values) {
                if (monsterA == mons_B) {
                    continue;
                }
                MonsterCollisionHitParam	paramB = oRect[mons_B.m_uniqId] as MonsterCollisionHitParam;
                if (paramB == null) {
                	continue;
                }
                AsPoint	basePosA	= paramA.m_pos;
                AsPoint	basePosB	= paramB.m_pos;
                float	distance = 0;
                // Pairs from opposite divisions push 1.1 times as hard.
                var	ratioLen	= monsterA.m_division == mons_B.m_division ? 1f : 1.1f;
                AsPoint	basePosDiff = basePosA.subtract(basePosB);
                distance    = basePosDiff.length;
                //------------------------
                // 半径ベース
                float	sizeLen = (paramA.m_size + paramB.m_size) * e;
                // Two sky monsters never collide, and a sky and a ground monster are not pushed
                // either, as only the all-ground branch acts.
                if (monsterA.m_bTacticalSky && mons_B.m_bTacticalSky) {
                	continue;
                }
                if (!monsterA.m_bTacticalSky && !mons_B.m_bTacticalSky) {
			   		// プレイヤー側チェック
			   		switch (monsterA.m_division) {
			   		// Each ordered pair is visited twice. The filter handles an enemy A only when
			   		// it is right of B, and a player A only when it is left of or level with B.
			   		case CreatureBase.DIVISION_ENEMY_MONSTER	:
				   		if (basePosDiff.x <= 0) continue;
				   		break;
				   	case CreatureBase.DIVISION_PLAYER_MONSTER	:
				   		if (basePosDiff.x > 0) continue;
				   		break;
			   		}
                    //------------------------
                    basePosDiff.y   /= 0.5f;       // モンスターの接触判定を平面に
                    // Halving the y scale doubles the vertical gap, so monsters stacked vertically
                    // touch less readily.
                    distance        = basePosDiff.length;
                    // Both hit records count the touch, and each monster goes on the other's
                    // collision list.
                    if (distance < sizeLen) {
                        //------------------------
                        paramA.m_touchNum++;
                        paramB.m_touchNum++;
                        //------------------------
                        monsterA.addCollisionList(mons_B);
                        mons_B.addCollisionList(monsterA);
                        //------------------------
                        float	ratio = 1 -  distance / sizeLen;
                        ratio = ratio * (sizeLen - distance) * ratioLen;
                        basePosDiff.normalize(ratio);
                        // Zero distance has no direction, so a random one with components in -1 to
                        // 1 is used.
                        if (distance == 0f) {
                            basePosDiff.x       = UnityEngine.Random.value * 2f - 1f;
                            basePosDiff.y       = UnityEngine.Random.value * 2f - 1f;
                        }
                        if (monsterA.m_division == mons_B.m_division) {
							// For same-side pairs in PvP, A is pushed twice as far in x and B not
							// at all in x; outside PvP both move equally and oppositely.
							var		nockBackRatioX	= _battleParam.m_bPvp ? 2f : 1f;
							var		nockBackRatioY	= _battleParam.m_bPvp ? 0f : 1f;
                         	monsterA.m_reboundAccel  = monsterA.m_reboundAccel.@add(new AsPoint(basePosDiff.x * nockBackRatioX, basePosDiff.y));
                         	mons_B.m_reboundAccel       = mons_B.m_reboundAccel.subtract(new AsPoint(basePosDiff.x * nockBackRatioY, basePosDiff.y));
                        } else {
                         	// Opposing pairs push apart equally and oppositely.
                         	monsterA.m_reboundAccel  = monsterA.m_reboundAccel.@add(basePosDiff);
                         	mons_B.m_reboundAccel       = mons_B.m_reboundAccel.subtract(basePosDiff);
                        }
                    }
                }
            }
        }
        foreach (BattleMonster mons in _oMonster.Values) {
            MonsterCollisionHitParam    param   = oRect[mons.m_uniqId] as MonsterCollisionHitParam;
            if (param == null)          continue;
            //------------------------
            if (param.m_touchNum > 1) {
                mons.m_reboundAccel.normalize(mons.m_reboundAccel.length / param.m_touchNum);
            }
        }
    }

    //------------------------------------------------
    public void visibleArrowPinchMonster(int numPinch) {
        //------------------------
        System.Collections.ArrayList    aMonster    = getCreatures(CreatureBase.DIVISION_PLAYER_MONSTER);
        foreach (BattleMonster mons in aMonster) {
            // Arrows mark living player monsters whose HP caution level is at least numPinch.
            if (mons.m_bAlive && mons.calcHpCautition() >= numPinch) {
                mons.setTutorialArrow(true, string.Empty);
            }
        }
        //------------------------
    }
    //------------------------------------------------
    public void invisibleArrowAllMonster() {
        //------------------------
        foreach (BattleMonster mons in _oMonster.Values) {
            mons.setTutorialArrow(false, string.Empty);
        }
        //------------------------
    }
    /*
    * 現在存命中の最高Hpcを返す
    */
    public  int getAllMonsterMaxHpc() {
        // 0 when no player monster is alive.
        int     result  = 0;
        //------------------------
        System.Collections.ArrayList    aMonster    = getCreatures(CreatureBase.DIVISION_PLAYER_MONSTER);
        foreach (BattleMonster mons in aMonster) {
            if (mons.m_bAlive) {
                int     hpc     = mons.calcHpCautition();
                if (result < hpc)   result = hpc;
            }
        }
        //------------------------
        return  result;
    }
    //------------------------------------------------
    public string decideEncountName(System.Collections.ArrayList aProfMons, int titleMonsId = -1) {
        // Builds the encounter name from the title monster's species name with spaces removed,
        // adding message 436 when species are mixed or 435 for several of one species; a single
        // monster keeps the bare name. Null or empty input gives an empty string.
        if (aProfMons == null || aProfMons.Count == 0)      return  string.Empty;
        //------------------------
        string          name        = string.Empty;
        var             titleSpeciesId    =  -1;
        bool            bHetero     = false;
        ProfileMonster  profTitleMons   = null;
        //------------------------
        if (titleMonsId == -1) {
            profTitleMons = aProfMons[0] as ProfileMonster;
        }
        else {
            // titleMonsId must match a profile in the list, as the title is read right after this
            // search.
            foreach (ProfileMonster profMons in aProfMons) {
                if (profMons.m_uniqId == titleMonsId) {
                    profTitleMons = profMons;
                    break;
                }
            }
        }
        name        = profTitleMons.m_profSpecies.m_name;
        titleSpeciesId    = profTitleMons.m_speciesId;
        //------------------------
        foreach (ProfileMonster profMons in aProfMons) {
            if (titleSpeciesId != profMons.m_speciesId) {
                bHetero = true;
            }
        }
        MessageManager  oMessage    = MessageManager.getInstance();
        name            = AScomp.replace(name, " ", string.Empty);
        //------------------------
        if (bHetero) {
            name += oMessage.getMessage(436);
        }
        else if (aProfMons.Count > 1) {
            name += oMessage.getMessage(435);
        }
        //------------------------
        return name;
    }
    //------------------------------------------------
    public  System.Collections.ArrayList    monsKillInfoEncod(System.Collections.ArrayList aKillInfo) {
        // Takes the profile from each kill record, keeping their order.
        System.Collections.ArrayList        aResult     = new System.Collections.ArrayList();
        foreach (BjMonsKillInfo killInfo in aKillInfo) {
            aResult.Add(killInfo.m_profMons);
        }
        //------------------------
        return aResult;
    }
    //------------------------------------------------
    
    public  void    updateSkillStatusOffset() {
        // Living, non-excluded monsters of both sides recompute their skill status offsets.
        System.Collections.ArrayList      aList   = getAliveMonsters(0).Clone() as System.Collections.ArrayList;
        aList.AddRange(getAliveMonsters(1));
        foreach (BattleMonster monster in aList) {
            monster.updateSkillStatusOffset();
        }
    }
}
