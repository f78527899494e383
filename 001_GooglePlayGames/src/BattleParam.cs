/*
 * Holds the running state of one battle run: the journey or caravan-encounter profiles, background
 * scroll info, sprite layers taken from PriorityBattle, damage, heal, action and drag tallies, and
 * the kill records of the current encounter. The constructor sets defaults and rule adapters with
 * no core. Then setupJourney or setupCaravanEncount fills the object from network hashtables,
 * control runs once per frame, and release drops the held references. Kills flow from
 * addKillMonster into a per-encounter list, get killer ids from the setKiller methods, and
 * winOneEncount moves them into BattleResultParam. BjMonsKillInfo is one such kill record and
 * turns itself into a hashtable for sending.
 */
using pumpkin.display;
using pumpkin.geom;
using System.Collections;
using System.Collections.Generic;

public class BattleParam
{
  /// <summary>
  /// Wraps an optional IParadeRule. With a null core, skills and herbs are allowed, damage and heal
  /// values pass through unchanged, critical hits and traits are allowed, and checkSuccess is
  /// false. The display members ignore the core entirely and always return empty strings, false or
  /// null.
  /// </summary>
  public class ParadeRuleAdapter : IParadeRule
  {
    private IParadeRule _core;
    public ParadeRuleAdapter(IParadeRule core)
    {
      _core = core;
    }

    public bool canUseSkill(AbilityParam ap)
    {
      return _core == null ? true : _core.canUseSkill(ap);
    }

    public int calcSkillDamage(AbilityParam ap, int damage)
    {
      return _core == null ? damage : _core.calcSkillDamage(ap, damage);
    }

    public bool checkSuccess(AbilityParam ap)
    {
      // With no core this reports failure, unlike the permissive can-use members above.
      return _core == null ? false : _core.checkSuccess(ap);
    }

    public bool canUseHerb(ItemSpec item)
    {
      return _core == null ? true : _core.canUseHerb(item);
    }

    public float calcHerbHeal(ItemSpec item, float herb)
    {
      return _core == null ? herb : _core.calcHerbHeal(item, herb);
    }

    public List<IParadeRule> m_effects
    {
      // With no core, each read returns a new list, so anything added to it is lost.
      get { return _core == null ? new List<IParadeRule>(): _core.m_effects; }
    }

    public bool m_bCanCritical
    {
      get { return _core == null ? true : _core.m_bCanCritical; }
    }

    public bool m_bCanTrait
    {
      get { return _core == null ? true : _core.m_bCanTrait; }
    }

    public string m_dispTitle
    {
      get { return string.Empty; }
    }

    public string m_dispText
    {
      get { return string.Empty; }
    }

    public string m_iconFilePath
    {
      get { return string.Empty; }
    }

    public string m_dispTextLabel
    {
      get { return string.Empty; }
    }

    public bool m_bDispEffect
    {
      get { return false; }
    }

    public System.Action m_eventHandler
    {
      get { return null; }
      // The setter discards the value, so reading it back always yields null.
      set { }
    }
  }

    /// <summary>
    /// With a null core, slayer damage passes through unchanged and m_dispMonsIdPerDic is new and
    /// empty.
    /// </summary>
    public class SlayerMonsterAdapter : ISlayerMonster
    {
        private ISlayerMonster _core = null;
        public SlayerMonsterAdapter( ISlayerMonster core )
        {
            _core = core;
        }

        public DamageInfo calcSlayerDamage( DamageInfo damageInfo, BattleMonster attack, BattleMonster defense )
        {
            return _core != null ? _core.calcSlayerDamage( damageInfo, attack, defense ) : damageInfo;
        }

        public Dictionary<int, string> m_dispMonsIdPerDic
        {
            get { return _core != null ? _core.m_dispMonsIdPerDic : new Dictionary<int, string>(); }
        }
    }

	/// <summary>
	/// These values go in as the type argument of setupCaravanEncount and are kept in _pvpType. The
	/// constructor sets _pvpType to -1 until a caravan battle is set up.
	/// </summary>
	public const int CARAVAN_BATTLE_TYPE_GHOST = 0;
	public const int CARAVAN_BATTLE_TYPE_HITOKOTO = 1;
	public const int CARAVAN_BATTLE_TYPE_STADIUM = 2;

	// 対象なしのユニークID（AIProfile が目標を消すと -1）
	public const int UNIQID_NULL = -1;
	// キャラバンバトルの結果（m_resultFlag、ConstDefine.CARAVAN_BATTLE_RESULT_*）
	public const int RESULT_WIN = ConstDefine.CARAVAN_BATTLE_RESULT_WIN;
	// getPrioritySpr の層（PriorityBattle.PRIO_*）
	public static class LAYER {
		public const int _10_STATUS = PriorityBattle.PRIO_STATUS_WND;
		public const int _30_EFFECT = PriorityBattle.PRIO_CAPTION;
	}
	public static class PrioritySprinte {
		public const int MENU = PriorityBattle.PRIO_GOLD_DISP;
	}

	/// <summary>
	/// Stays null until setupJourney or setupCaravanEncount creates it.
	/// </summary>
	protected ProfileFieldInfo	_fieldInfo;

	protected ProfileJourney	_profJourney;	// 基底
	protected ProfileCaravanBattle _profCaravanEncount;	// 冒険の感型

	protected int				_pvpType;
	
	// フィールドマクロの深度
	protected DepthField		_depthField;
	protected bool _bUpdateLimit;
	
	protected int				_resultFlag;

	protected BattleResultParam	_resultParam;
	
	/// <summary>
	/// エフェクトのアウトラインの点滅周期.
	/// </summary>
	protected double _sOutLineCycle;
	/// <summary>
	/// Divisor for the outline phase step in control: 180/18 = 10 per frame, so the phase runs
	/// through 180 in 18 frames.
	/// </summary>
	protected double _sOutLineCycleSpeed = 18;
	
	protected BGInfo _bgInfo;
	protected BGManager _bgManager;

	protected PriorityBattle _priority;
	protected bool _bEventBattleMode;
	protected bool _bDirectPause;
	protected bool _bMenuPause;
	protected EffectManager _effectManager;
	protected int _hp_carriage;
	protected int _nowEncountExp;
	protected int _exp;
	/// <summary>
	/// Kill records for the current encounter only; winOneEncount moves them into _resultParam and
	/// clears this list.
	/// </summary>
	protected ArrayList _aNowEncountMonsKillInfo;
	protected bool _bEnableTakeBox;
	protected bool _bRevivalCheck;
	protected bool _bCheckHometeEvent;
	protected bool _bPvp;
	protected bool _bNotCoffin;
	protected bool _bTeamSkill;
	protected int _fromCampId;
	protected int _toCampId;
	protected int _giveDamage;
	protected int _sufferDamage;
	/// <summary>
	/// Per-defender BattleDamageInfo entries, filled only in PvP by addDamageInfo.
	/// </summary>
	protected ArrayList _aDamagePlayer;
	protected ArrayList _aDamageEnemy;
	protected DamageInfo _maxDamageInfo;
	protected int _damageSum;
	protected int _healSum;
	protected int _actionSum;
	protected int _dragSum;
	protected int _fps;
	protected int _timerFrame;
	protected bool _bEnablePassiveSkill;
	
	public BattleParam( PriorityBattle priority )
	{
    _profJourney = new ProfileJourney();
    _bgInfo = new BGInfo();
    _bgManager = null;
    _priority = priority;
    // m_sprField reads _priority, so this has to come after _priority is assigned.
    _depthField = new DepthField( m_sprField, _priority.getPriorityMc( 4 ) );
    _effectManager = null;
		_bEnableTakeBox = false;
		_bCheckHometeEvent = false;
		_bNotCoffin = false;
		_giveDamage = 0;
		_sufferDamage = 0;
		_aDamagePlayer = new ArrayList();
		_aDamageEnemy = new ArrayList();
		_damageSum = 0;
		_healSum = 0;
		_actionSum = 0;
		_bPvp = false;
    _pvpType = -1;
		// _reset calls _bgInfo.reset, so _bgInfo must already exist. It also creates the result
		// param and kill list and reads carriage HP from ProfileSystem.
		_reset();
    m_bEnablePassiveSkill = true;
    // Adapters with no core give the default permissive rules until setupJourney replaces them
    // with rules built from quest data.
    m_paradeRule = new ParadeRuleAdapter( null );
    m_SlayerMonster = new SlayerMonsterAdapter( null );
	}
	
	public ProfileFieldInfo m_fieldInfo
	{ get { return _fieldInfo; } }
	public ProfileJourney m_profJourney
	{ get { return _profJourney; } }
	public ProfileCaravanBattle m_profCaravanEncount
	{ get { return _profCaravanEncount; } }
	public int m_pvpType
	{ get { return _pvpType; } }
	
	// フィールドマクロの深度
	public DepthField m_depthField
	{ get { return _depthField; } }

	public bool m_bUpdateLimit
	{
		get { return _bUpdateLimit; }
		set { _bUpdateLimit = value; }
	}

	public int m_resultFlag
	{
		get { return _resultFlag; }
		set { _resultFlag = value; }
	}

	public BattleResultParam m_resultParam
	{ get { return _resultParam; } }

	/// <summary>
	/// エフェクトのアウトラインの点滅周期.
	/// </summary>
	public double m_sOutLineCycle
	{ get { return _sOutLineCycle; } }
	
	public float m_screenScale
	{ 
		get { return _bgInfo.m_screenScale; } 
		set { _bgInfo.m_screenScale = value; } 
	}
	public Matrix m_localMatrix
	{
		get { return _bgInfo.m_localMatrix; }
		set { _bgInfo.m_localMatrix = value; }
	}
	public Matrix m_screenMatrix
	{ get { return _bgInfo.m_screenMatrix; } }
	public BGInfo m_bgInfo
	{ get { return _bgInfo; } }
  public BGManager m_bgManager { get { return _bgManager; } }
  public ParadeRuleAdapter m_paradeRule { get; set; }
  public SlayerMonsterAdapter m_SlayerMonster { get; set; }

	public Sprite m_sprField
	{ get { return _priority.getPriorityMc(6); } }
	public Sprite m_sprGround
	{ get { return _priority.getPriorityMc(5); } }
	public Sprite m_sprEffectBack
	{ get { return _priority.getPriorityMc(3); } }
	public Sprite m_sprEffect
	{ get { return _priority.getPriorityMc(7); } }
	public Sprite m_sprEffectFront
	{ get { return _priority.getPriorityMc(8); } }
	public Sprite m_sprGame
	{ get { return _priority.getPriorityMc(101); } }
	public Sprite m_sprTest
	{ get { return _priority.getPriorityMc(13); } }
	
	public Sprite getPrioritySpr( int prio )
	{ return _priority.getPriorityMc(prio); }
	

	/// <summary>
	/// イベントバトルフラグ.
	/// </summary>
	public bool m_bEventBattleMode
	{
		get { return _bEventBattleMode; }
		set { _bEventBattleMode = value; }
	}

	/// <summary>
	/// ポーズをかけるか
	/// </summary>
	public bool m_bDirectPause
	{
		get { return _bDirectPause; }
		set { _bDirectPause = value; }
	}
	public bool m_bMenuPause
	{
		get { return _bMenuPause; }
		set { _bMenuPause = value; }
	}
	
	public EffectManager m_effectManager
	{ 
		get{ return _effectManager; }
		set{ _effectManager = value; }
	}

	/// <summary>
	/// 現在のキャラバンのHP.
	/// </summary>
	public int m_hp_carriage
	{ 
		get { return _hp_carriage; }
		set { _hp_carriage = value; }
	}

	/// <summary>
	/// 現いまエンカウント獲得経験値.
	/// </summary>
	public int m_nowEncountExp
	{ get { return _nowEncountExp; } }

	/// <summary>
	/// 今までバトルで獲得したた累計の経験値（冒険始めてから）.
	/// </summary>
	public int m_exp
	{ get { return _exp; } }
	public ArrayList m_aNowEncountMonsKillInfo
	{ get { return _aNowEncountMonsKillInfo.Clone() as ArrayList; } }
	public int m_numNowEncountKillMons
	{ get { return _aNowEncountMonsKillInfo.Count; } }
	

	/// <summary>
	/// 宝箱を取れるのか否か
	/// </summary>
	public bool m_bEnableTakeBox
	{ 
		get { return _bEnableTakeBox; }
		set {
			if( _bEnableTakeBox != value )
			{
				_bEnableTakeBox = value;
			}
		}
	}

	/// <summary>
	/// 復活チェックを行うか.
	/// </summary>
	public bool m_bRevivalCheck
	{
		get { return _bRevivalCheck; }
		set { _bRevivalCheck = value; }
	}

	/// <summary>
	/// 殿クエストのチェックイベントが行われているか.
	/// </summary>
	public bool m_bCheckHometeEvent
	{
		get { return _bCheckHometeEvent; }
		set { _bCheckHometeEvent = value; }
	}

	public bool m_bPvp
	{
		get { return _bPvp; }
		set { _bPvp = value; }
	}

	public bool m_bNotCoffin
	{
		get { return _bNotCoffin; }
		set { _bNotCoffin = value; }
	}
	
	public bool m_bTeamSkill
	{
		get{ return _bTeamSkill; }
		set{ _bTeamSkill = value; }
	}

  public bool m_bSpTeamSkill { get; protected set; }
	
	public int m_fromCampId
	{ get { return _fromCampId; } }
	
	public int m_toCampId
	{ get { return _toCampId; } }
	
	public int m_giveDamage
	{ get { return _giveDamage; } }
	public int m_sufferDamage
	{ get { return _sufferDamage; } }
	/// <summary>
	/// バトルでのダメージを加算する.
	/// </summary>
  /// <param name="bGive">与えたダメージか.</param>
  /// <param name="value">The damage.</param>
	public void addDamage( bool bGive, int value )
	{
		if( bGive ) _giveDamage += value;
		else		_sufferDamage += value;
	}

	
	public ArrayList m_aDamagePlayer
	{ get { return _aDamagePlayer; } }
	public ArrayList m_aDamageEnemy
	{ get { return _aDamageEnemy; } }
	
	public DamageInfo m_maxDamageInfo
	{
		get { return _maxDamageInfo; }
		set { _maxDamageInfo = value; }
	}
	

	public int m_damageSum
	{ get { return _damageSum; } }
	public int m_healSum
	{ get { return _healSum; } }
	public int m_actionSum
	{ get { return _actionSum; } }
	public int m_dragSum
	{ get { return _dragSum; } }
	
	public int m_fps
	{ 
		get { return _fps; }
		set { _fps = value; }
	}
	
	public int m_timerFrame
	{ 
		get { return _timerFrame; }
		set { _timerFrame = value; }
	}
	

	/// <summary>
	/// Stamps the display ids of the attacker (when found) and the defender into param in place, so
	/// the caller's object changes. Outside PvP it tracks only damage dealt to enemies, into the
	/// maximum hit and _damageSum, and returns 0. In PvP it merges param into the defender's
	/// BattleDamageInfo and returns the points that object computes.
	/// </summary>
	public int addDamageInfo( BattleMonster targetMons, DamageInfo param )
	{
    BattleMonster attackMons = targetMons.m_manager.getMonster( param.m_attackMonsterId );
    if( attackMons != null ) param.m_attackDispId = attackMons.m_dispProfId;
    param.m_defenceDispId = targetMons.m_dispProfId;

	  if( !m_bPvp ) {
	    if( targetMons.m_division == BattleMonster.EnumDivision.Enemy ) {
	      // 最大ダメージ取得
	      if( _maxDamageInfo == null ||
	          _maxDamageInfo.m_value <= param.m_value ) {
	        if( param.m_root != DamageInfo.ROOT.REFLECT ) {
	          _maxDamageInfo = param.clone();
	        }
	      }

	      _damageSum += param.m_value;
	    }
	    return 0;
	  }

	  // Damage taken by players goes to m_aDamagePlayer, and all other divisions go to
	  // m_aDamageEnemy.
	  ArrayList aDamageInfo = targetMons.m_division == BattleMonster.EnumDivision.Player ? m_aDamagePlayer : m_aDamageEnemy;
	  BattleDamageInfo battleDamageInfo = null;
    // Linear search by defending monster id. A new entry is added only when none matched, so each
    // id has at most one entry per list.
    foreach( BattleDamageInfo info in aDamageInfo ) {
      if( info.m_monsId == param.m_defenceMonsterId ) {
        battleDamageInfo = info;
        battleDamageInfo.addDamage( param );
        break;
      }
    }

    if( battleDamageInfo == null ) {
      battleDamageInfo = new BattleDamageInfo( param );
      aDamageInfo.Add( battleDamageInfo );
    }

    // The added sum is whatever BattleDamageInfo reports for this hit, not param.m_value directly.
    int addDamage = battleDamageInfo.getDamagePoint( param );

    _damageSum += addDamage;

    return addDamage;
	}
	
	public void addHealValue( int value )
	{ _healSum += value; }
	
	public void addAction()
	{ _actionSum++; }
	
	public void addDragMonster()
	{ _dragSum++; }
    
	public Hashtable getSumHashData()
	{
		Hashtable hash = new Hashtable();
		
		// Each sum is XORed with MonsterCommon.FAKE_CODE. setSumHashData XORs again, which
		// restores the original because x ^ k ^ k = x.
		hash["damageSum"] = _damageSum ^ MonsterCommon.FAKE_CODE;
		hash["healSum"] = _healSum ^ MonsterCommon.FAKE_CODE;
		hash["actionSum"] = _actionSum ^ MonsterCommon.FAKE_CODE;
		hash["dragSum"] = _dragSum ^ MonsterCommon.FAKE_CODE;
		
		return hash;
	}
	
	public void setSumHashData( Hashtable data )
	{
		if( data != null )
		{
			// The (int) casts throw if a key is missing or holds a non-int value. Null data leaves
			// all four sums unchanged.
			_damageSum = (int)data["damageSum"] ^ MonsterCommon.FAKE_CODE;
			_healSum = (int)data["healSum"] ^ MonsterCommon.FAKE_CODE;
			_actionSum = (int)data["actionSum"] ^ MonsterCommon.FAKE_CODE;
			_dragSum = (int)data["dragSum"] ^ MonsterCommon.FAKE_CODE;
		}
	}
	

	/// <summary>
	/// パッシブスキルの有効/無効.
	/// </summary>
	public bool m_bEnablePassiveSkill
	{ 
		get { return _bEnablePassiveSkill; }
		set { _bEnablePassiveSkill = value; }
	}
	
  // ダメージ計算のみか
  public bool m_bCalcSimulate { get; set; }
	
    /// <summary>
    /// Releases and drops the result param and depth field, then clears references. The sprite
    /// getters must not be used afterwards, because _priority is null.
    /// </summary>
    public void release()
    {
    	if( _resultParam != null )
    	{ 
    		 _resultParam.release();
    		 _resultParam = null;
    	}

		if (_depthField != null)
		{
			_depthField.release();
			_depthField = null;
		}
    	_priority = null;
    	_effectManager = null;
		_bgManager = null;
    }
    
  public void setBgManager(BGManager bgManager)
  {
    _bgManager = bgManager;
  }
    
	public void StartScroll()
	{
    _bgInfo.enableScroll(true);
	}
	public void StopScroll()
	{
    _bgInfo.enableScroll(false);
	}
	
	/// <summary>
	/// Over-scrolled when the scroll position passes the last area's encounter position by more
	/// than 1024, or when BGInfo itself reports it. For example, an encounter at 3000 with scroll
	/// 4025 gives true, while 4024 does not. Needs m_aArea to hold at least one area.
	/// </summary>
	public bool isOverScroll()
	{
    int scroll = AScomp.toInt( _bgInfo.m_scrollPos );
    ProfileJourneyArea area = _profJourney.m_aArea[_profJourney.m_aArea.Count-1] as ProfileJourneyArea;
    return area.m_encountPos + 1024 < scroll
      || _bgInfo.isOverScroll();
	}
	
	public void pause( bool bPause )
	{
		_bgInfo.pause( bPause );
	}

  // タスク取得したクエスト情報をセットする
	public void setupJourney( Hashtable netTaskQuestObject )
	{
    _profJourney.setQuestProfile( netTaskQuestObject );
    
    Hashtable netQuest = netTaskQuestObject[ "quest" ] as Hashtable;
    Hashtable netHashMstInfo = netQuest[ "info_level" ] as Hashtable;
    Hashtable netPartyStatus = netTaskQuestObject[ "partyStatus" ] as Hashtable;
    _fieldInfo = new ProfileFieldInfo();
    _fieldInfo.setMapPathAndBasicInfo( (string)netQuest["info_path"], netHashMstInfo );
    
    // One PlaceSpec serves both camps: m_placeId is read once with the start base, then again
    // after baseId is changed to toBase.
    PlaceSpec ps = new PlaceSpec( AScomp.toInt( netHashMstInfo[ "world" ] ), AScomp.toInt( netHashMstInfo[ "area" ] ), AScomp.toInt( netHashMstInfo[ "base" ] ) );
    _fromCampId = ps.m_placeId;
    ps.baseId = AScomp.toInt( netHashMstInfo[ "toBase" ] );
    _toCampId = ps.m_placeId;
		
		// Both team-skill flags are overwritten only when their key is present; otherwise the
		// earlier value stays.
		if( netTaskQuestObject[ "bTeamSkill" ] != null ) _bTeamSkill = AScomp.toBoolean( netTaskQuestObject[ "bTeamSkill" ] );

    if (netTaskQuestObject["bSpTeamSkill"] != null) m_bSpTeamSkill = AScomp.toBoolean(netTaskQuestObject["bSpTeamSkill"]);
    
    ProfilePartyStatus partyStatus = new ProfilePartyStatus( netPartyStatus );
    // Writes the party's carriage speed into the shared user profile, a side effect outside this
    // object.
    ProfileSystem.m_profileUser.m_carriage.m_moveSpeed = partyStatus.m_carriageMoveSpeed;
    m_bgInfo.reset();
    // Replaces the default adapters with rules and slayer data built from this quest.
    m_paradeRule = new ParadeRuleAdapter( ParadeRuleParam.generateFromNetData( netTaskQuestObject ) );
    m_SlayerMonster = new SlayerMonsterAdapter( SlayerMonsterParam.createSlayerMonster( netTaskQuestObject ) );
	}
	
	/// <summary>
	/// Always stores the type and a new field info first. Stadium then returns without touching
	/// _profCaravanEncount. Ghost reads field info from resultData["fieldInfo"], hitokoto uses a
	/// fixed map file, and both then pass resultData to setNetEncount.
	/// </summary>
	public void setupCaravanEncount( int type, Hashtable resultData )
	{
		_fieldInfo = new ProfileFieldInfo();
		_pvpType = type;
		switch( type )
		{
		case CARAVAN_BATTLE_TYPE_GHOST:	// ゴースト
			_profCaravanEncount = new ProfileCaravanBattle();
			_fieldInfo.setNetFieldInfo( resultData[ "fieldInfo" ] as Hashtable );
			break;
		case CARAVAN_BATTLE_TYPE_HITOKOTO:	// ひとことバトル
			_profCaravanEncount = new ProfileCaravanBattle();
			_fieldInfo.setMapPath( "hitokoto_bg_info.xml" );
			break;
		case CARAVAN_BATTLE_TYPE_STADIUM:	// スタジアム
			return;
		default:
			break;
		}
		
		_profCaravanEncount.setNetEncount( resultData );
	}
    
    // 基底速度取得（通常速度）
    public double GetDefaultJourneySpeed()
    {
        return Config.DEFAULT_SPEED;
    }
    
    /// <summary>
    /// リセット.
    /// </summary>
    protected void _reset()
    {
		// Resets per-battle state. Carriage HP starts from the user profile's current value, exp
		// counters and outline phase go to zero, and the depth limit update is on.
		_bgInfo.reset();
        _bEventBattleMode = false;
        _hp_carriage = ProfileSystem.m_profileUser.m_carriage.getHP();
        _nowEncountExp = 0;
        _exp = 0;
        _sOutLineCycle = 0;
        _resultParam = new BattleResultParam();
        _aNowEncountMonsKillInfo = new ArrayList();
        _bRevivalCheck = false;
		_bUpdateLimit = true;
    }


	/// <summary>
	/// フレーム処理.
	/// </summary>
	public void control()
	{
    // Per-frame step: background first, so the depth field limit below uses this frame's scroll
    // position and scale.
    _bgInfo.control();

		if( _bUpdateLimit )
			_depthField.setLimitScreenLeft( _bgInfo.m_scrollPos, _bgInfo.m_screenScale  );

		// エフェクトの縁取りの輝き制御
		_sOutLineCycle += 180/_sOutLineCycleSpeed;
		// The phase stays in (0, 180]. Starting from 0 it climbs 10 per frame to 180, which is not
		// above 180, and the next step gives 190 - 180 = 10.
		if( _sOutLineCycle > 180 ) _sOutLineCycle -= 180;
	}

	

	/// <summary>
	/// エンカウントのデータを削除する.
	/// </summary>
	protected void _clearNowEncountData()
	{
		_aNowEncountMonsKillInfo.Clear();
		_nowEncountExp = 0;
	}

	/// <summary>
	/// モンスが死んだ時などのイベントによるフィールドデータに加算.
	/// =============================
	/// # バトル後、エンディングの時に経験値加算します。
	/// =============================
	/// </summary>
	/// <param name="profMons">敵</param>
	/// <param name="killType">倒したタイプ</param>
	public void addKillMonster( ProfileMonster profMons, int killType, int overKill = 0 )
	{
		// The record is always appended. Exp is added only for kill types that
		// MonsterCommon.isKillTypeGetExp accepts, and it stays in _nowEncountExp until
		// winOneEncount.
		BjMonsKillInfo info = new BjMonsKillInfo( profMons, killType, overKill );
		_aNowEncountMonsKillInfo.Add( info );
    if( MonsterCommon.isKillTypeGetExp( killType ) ) {
			_nowEncountExp += profMons.m_enemyExp;
    }
	}

	public void addResumeKillMonster( ProfileMonster profMons, int killType, int overKill, ArrayList aKiller )
	{
		addKillMonster( profMons, killType, overKill );
		// The record addKillMonster just appended is last in the list, so the killer ids attach to
		// it.
		BjMonsKillInfo info = _aNowEncountMonsKillInfo[ _aNowEncountMonsKillInfo.Count-1 ] as BjMonsKillInfo;
		info.setKillerId( aKiller );
	}

	/// <summary>
	/// エンカウントでもらった１つのデータに対してモンスのユニークIDセット
	/// </summary>
	/// <param name="aMons"></param>
	public void setKillerNowEncountData( ArrayList aMons )
	{
		// Appends killer ids to every record of the current encounter; a second call adds the ids
		// again.
		foreach( BjMonsKillInfo info in _aNowEncountMonsKillInfo ) {
      info.setKiller( aMons );
    }
	}
	public void setKillerNowEncountDataId( ArrayList aMonsId )
	{
		foreach( BjMonsKillInfo info in _aNowEncountMonsKillInfo ) {
      info.setKillerId( aMonsId );
    }
	}

	/// <summary>
	/// エンカウントした結果を全て、リザルトに詰める.
	/// </summary>
	public void winOneEncount()
	{
		// Order matters: the records go to the result and the exp is added before clearing, or
		// both would be lost.
		_resultParam.addMonsKillInfo( _aNowEncountMonsKillInfo );
		_exp += _nowEncountExp;
		_clearNowEncountData();
	}

	/// <summary>
	/// 逃げたモンスをリザルトに詰める.
	/// </summary>
	/// <param name="profile"></param>
	public void addEscapeMonster( ProfileMonster profile )
	{
		// Only the species and unique ids are copied into the result.
		BattleMonsterInfo info = new BattleMonsterInfo();
		info.m_speciesId = profile.m_speciesId;
		info.m_uniqueId = profile.m_uniqId;
		_resultParam.m_aEscapeMonster.Add( info );
	}
}

public class BjMonsKillInfo
{
	// 撃破の種類（ConstDefine.MONS_KILL_TYPE_*）
	public static class TYPE
	{
		public const int ENCOUNT = ConstDefine.MONS_KILL_TYPE_NO_EXP_GOLD;	// 戦闘から外れた敵：撃破に数えるが経験値・ゴールドなし
	}

	/// <summary>
	/// Reference to the killed monster's profile; release sets it to null, after which
	/// getNetMonsKillInfo can no longer read it.
	/// </summary>
	protected ProfileMonster _profMons;
	protected int _killType;
	protected int _overKill;
	protected ArrayList _aKillerUniqId;

	public BjMonsKillInfo( ProfileMonster profMons, int killType, int overKill )
	{
		_profMons = profMons;
		_killType = killType;
		_overKill = overKill;
		_aKillerUniqId = new ArrayList();
	}

	public void release()
	{
		_profMons = null;
	}

	public ProfileMonster m_profMons
	{ get { return _profMons; } }

	public int m_killType
	{ get { return _killType; } }

	public int m_overKill
	{ get { return _overKill; } }

	/// <summary>
	/// Killer ids are not copied, so the clone starts with an empty killer list.
	/// </summary>
	public BjMonsKillInfo clone()
	{
		return new BjMonsKillInfo( _profMons, _killType, _overKill );
	}
	public object getNetMonsKillInfo()
	{
		Hashtable hash = new Hashtable();
		hash["uniqId"] = _profMons.m_uniqId;
		hash["killType"] = _killType;
		// Sends overKill plus the monster's total HP; an overKill of 30 on a 200-HP monster gives
		// 230.
		hash["overKill"] = _overKill + _profMons.m_totalHp;
        hash["sub"] = _profMons.memoryCheck();       
		// A shallow copy, so later setKiller calls do not alter a hash already built.
		hash[ "aKiller" ] = _aKillerUniqId.Clone();
		return hash;
	}

	public void setKiller( ArrayList aMons )
	{
		// Each element is cast to BattleMonster, while setKillerId expects boxed ints; a list of
		// the wrong kind throws.
		foreach( BattleMonster mons in aMons ) {
      _aKillerUniqId.Add( mons.m_uniqId );
    }
	}

	public void setKillerId( ArrayList aMonsId )
	{
		foreach( int id in aMonsId ) {
      _aKillerUniqId.Add( id );
    }
	}
}
