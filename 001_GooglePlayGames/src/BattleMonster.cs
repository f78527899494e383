using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using UnityEngine;
using Sprite = pumpkin.display.Sprite;


public class BattleMonster : CreatureBase, IItemUsable, IMonsterHp, IMonsterMp, IPickupObject {

  /// <summary>
  /// Values held in _aiAccept. setRequstAction drops a request only when the value is
  /// AI_ACCEPT_IMPOSSIBLE. _setMode lowers _aiAccept to IMPOSSIBLE on every change, and only the
  /// start handlers that accept requests raise it again.
  /// </summary>
  public const int AI_ACCEPT_NOW = 0;
  public const int AI_ACCEPT_POSSIBLE = 1;
  public const int AI_ACCEPT_IMPOSSIBLE = 2;

  // 状態異常（ConditionID）: 呪文をはね返す／斬撃をはね返す、など.
  public const int CONDITION_CONFUSION = ConditionID.CONFUSION;
  public const int CONDITION_HACK = ConditionID.HACK;
  public const int CONDITION_MAGIC_BARRIER = ConditionID.MAGIC_BARRIER;
  public const int CONDITION_GUARD_GOOD_SKILL = ConditionID.MAHOKANTA;
  public const int CONDITION_GUARD_GOOD_BLOW = ConditionID.ATTACKKANTA;
  // 耐性レベル（ConstDefine.RESIST_*）.
  public const int RESIST_WEAK = ConstDefine.RESIST_WEAK;
  public const int RESIST_NORMAL = ConstDefine.RESIST_NORM;
  // 陣営.
  public static class EnumDivision {
    public const int Player = MonsterCommon.DIVISION_PLAYER;
    public const int Enemy = MonsterCommon.DIVISION_ENEMY;
  }

  /// <summary>
  /// Values held in _mode. _setMode dispatches start and end hooks on them, and _controlMode
  /// dispatches per-frame handlers. A value with no case in a switch, such as _MODE_NONE, gets only
  /// the shared resets in _setMode and does nothing per frame.
  /// </summary>
  protected const int _MODE_NONE = 0;
  protected const int _MODE_DIRECT = 1;
  protected const int _MODE_STOP = 2;
  protected const int _MODE_MARCH = 3;
  protected const int _MODE_ATTACK_APPROACH = 4;
  protected const int _MODE_ACTION = 5;
  protected const int _MODE_DAMAGE = 6;
  protected const int _MODE_DRAG = 7;
  protected const int _MODE_DROP = 8;
  protected const int _MODE_LANDING = 9;
  protected const int _MODE_SLEEP = 10;
  protected const int _MODE_PARALYZE = 11;
  protected const int _MODE_MIND = 12;
  protected const int _MODE_CARRIAGE_APPROACH = 13;
  protected const int _MODE_ESCAPE = 14;
  protected const int _MODE_COFFIN = 15;
  protected const int _MODE_DASH = 17;
  protected const int _MODE_ENTRY = 18;
  protected const int _MODE_FIGHT = 19;
  protected const int _MODE_ACCEPT_NOW = 20;
  protected const int _MODE_DEAD = 30;
  protected const int _MODE_REVIVED = 31;
  protected const int _MODE_AUTO_REVIVED = 32;
  protected const int _MODE_SHOOT = 35;
  protected const int _MODE_BASIRURA = 36;
  protected const int _MODE_METAL_DASH = 40;
  protected const int _MODE_EAT_CURSOR = 50;
  protected const int _MODE_EXTRA = 60;
  protected const int _MODE_HIDE = 90;
  protected const int _MODE_DB_CHANT = 90;

  /// <summary>
  /// _controlDragFailed uses these for the height arc of a failed drag. Starting at speed 8 and
  /// losing 3 on each control call, the height goes 8, 13, 15, 14, 10, 3 and then -7, so the
  /// monster lands on the seventh call.
  /// </summary>
  protected const float _DRAG_FAILED_SPEED = 8;
  protected const float _DRAG_FAILED_ACCEL = -3;

  /// <summary>
  /// _setModeDrag seeds _dragSpeedH with _DRAG_UP_START_SPEED. _controlModeDrag applies
  /// _DRAG_UP_ACCEL only while that speed stays positive, and _controlModeDrop applies
  /// _DRAG_DOWN_ACCEL until the monster reaches its resting height.
  /// </summary>
  protected static readonly float _DRAG_UP_START_SPEED = ASutil.Calc15FrameRateToFloat2(6);
  protected static readonly float _DRAG_UP_ACCEL = ASutil.Calc15FrameRateToFloat2(-0.5f);
  protected static readonly float _DRAG_DOWN_ACCEL = ASutil.Calc15FrameRateToFloat2(-9);

  /// <summary>
  /// Number of frames, counted through _animFrame, that _controlModeLanding spends on the squash
  /// scale before it returns to accept-now.
  /// </summary>
  protected static readonly int _LANDING_FRAME = ASutil.Calc15FrameRateTo( 4 );

  /// <summary>
  /// _metalDashIdToLabel picks one of these motion labels for the metal dash ids 0 to 3.
  /// </summary>
  protected const string _LABEL_METAL_DASH_LU = "dash_lu";
  protected const string _LABEL_METAL_DASH_LD = "dash_ld";
  protected const string _LABEL_METAL_DASH_RU = "dash_ru";
  protected const string _LABEL_METAL_DASH_RD = "dash_rd";

  /// <summary>
  /// _setModeHide converts this global point into layer coordinates and parks the hidden monster
  /// there.
  /// </summary>
  protected static AsPoint _HIDE_GLOBAL_POS = new AsPoint( 512, -1000 );

  /// <summary>
  /// Stored in _autoReviveType by _checkAutoReviveType when the monster dies. _controlModeDead and
  /// _setModeAutoRevived read it, and _setModeRevived clears it back to NONE.
  /// </summary>
  protected const int _REVIVE_TYPE_NONE = 0;
  protected const int _REVIVE_TYPE_REZAORARU = 1;
  protected const int _REVIVE_TYPE_TENSHI = 2;

  /// <summary>
  /// Phases of _MODE_EAT_CURSOR. Outside that mode, _eatCursorPhase is -1, which m_bEat tests.
  /// _controlEatCursorLoop adds 1 per control call, so _EAT_CURSOR_LOOP_FRAME counts calls, not
  /// progress frames.
  /// </summary>
  protected const int _EAT_CURSOR_PHASE_NONE = 0;
  protected const int _EAT_CURSOR_PHASE_START = 2;
  protected const int _EAT_CURSOR_PHASE_LOOP = 3;
  protected const int _EAT_CURSOR_PHASE_END = 4;
  protected const int _EAT_CURSOR_APPEAR_FRAME = 10;
  protected const int _EAT_CURSOR_LOOP_FRAME = 150;

  /// <summary>
  /// PvP coffin countdown. _setModeCoffin sets it to start plus fade. Dragging stops once the count
  /// reaches the fade length, the alpha fades over the last fade frames, and at zero the monster
  /// goes to hide mode.
  /// </summary>
  protected static readonly int _COFFIN_START_FADE_OUT_FRAME_PVP = ASutil.Calc15FrameRateTo(37);
  protected static readonly int _COFFIN_FADE_OUT_FRAME_PVP = ASutil.Calc15FrameRateTo(8);

  public delegate void AddInfoCallback( DamageInfo dmg );
  public delegate AsPoint CalcFormationCallback( AsPoint pt, bool flag );
  /// <summary>
  /// When this callback is set, it replaces the built-in tactical mapping. resetFormationPos calls
  /// it with false for the forward mapping, and getOriginalFormationPos calls it with true for the
  /// reverse.
  /// </summary>
  protected CalcFormationCallback _cbCalcFormationPos;
  public delegate void LandingCallback();

  /// <summary>
  /// Only the constructor assigns this, to false. updateSkillStatusOffset leaves monsters with this
  /// flag out of the party list it passes to the status.
  /// </summary>
  protected bool _bFriend;
  /// <summary>
  /// While true, m_bAlive is false even with HP above zero. addDamage sets it when the damage
  /// carries a Zaki extension, and controlAft clears it after the deferred dieInstantly.
  /// </summary>
  private bool _bZaki;

  /// <summary>
  /// Mode to restore when setDirectMode(false) leaves _MODE_DIRECT.
  /// </summary>
  protected int _modeBackDirect;

  /// <summary>
  /// Hits landed in the current combo. hitAttackToTarget resets it when attackCount is 0 and adds
  /// one per non-miss hit. Condition traits roll only on hit 1, and the count is passed to
  /// addDamage as numCombo.
  /// </summary>
  private int _hitComboNum;

  /// <summary>
  /// One-shot flag read by addDamage when this monster is the attacker. addDamage clears it on the
  /// attacker after every call.
  /// </summary>
  protected bool _bKougekiHitchu;

  protected EffectMonsTraitMessage _effectMonsTraitMessage;

  protected EffectTraitTarget _effectTraitTarget;

  private MovieClip _operationsBalloonMc;
  /// <summary>
  /// Control calls left before _controlStrategyGuide starts the balloon's "end" animation.
  /// decideStrategyGuide sets it to 60.
  /// </summary>
  private int _dispStrategyGuideFrameCountdown;

  protected MCBattleMonster _mcMons;
  /// <summary>
  /// Metal dash id taken from a request with action 12 and turned into a motion label by
  /// _metalDashIdToLabel.
  /// </summary>
  protected int _aiRequestParam;
  protected BattleAbilityManager _abilityManager;
  protected ConditionManager _conditionManager;
  /// <summary>
  /// True while the monster is a coffin. The constructor sets it for a division-player monster
  /// whose profile is already dead, _changeCoffin sets it on death, and _revived clears it.
  /// </summary>
  protected bool _bCoffin;
  protected bool _bRevivable;
  protected int _targetId;
  protected int _animFrame;
  protected bool _bSlainMessage;
  protected DamageInfo _deadDmgInfo;
  protected float _knockBackDist;
  protected float _knockBackX;
  /// <summary>
  /// Pending exclusion length set by startBasirura, with -1 meaning none pending. isExclude already
  /// treats a pending value as excluded, before setExclude actually runs.
  /// </summary>
  protected int _reserveExcludeEndFrame;
  protected int _numLevelup;
  protected ArrayList _aLevelupMessage;
  protected ArrayList _aLevelupPopup;
  /// <summary>
  /// Set by _endModeDrop so _limitPosition eases x back toward the field limit after a drop. It is
  /// cleared once x is back inside the limit.
  /// </summary>
  private bool _bDropLimit;
  /// <summary>
  /// Guard that makes _checkDead act once per death. _setModeRevived resets it.
  /// </summary>
  protected bool _bCheckDead;
  protected AsPoint _dashPos;
  /// <summary>
  /// Zaki kill recorded by the EffectZaki callback. controlAft applies it and then clears both
  /// fields, so the kill happens once.
  /// </summary>
  protected DamageInfo _zakiKogekiDamageInfo;
  protected BattleMonster _zakiKogekiTargetMonster;

  /// <summary>
  /// Order matters here: the profile, the clip and the managers must exist before _initParam runs,
  /// because _initParam builds effects on the clip, resets the status and enters the first mode.
  /// </summary>
  public BattleMonster( CreatureManager manager, int division, ProfileMonster profMons )
    : base( manager, division ) {

    _profMons = profMons;
    _bRetire = _bCoffin = ( _profMons.m_bDead && m_bDivPlayer );

    _bFriend = false;

    // The clip is built in coffin form when _bCoffin is already true.
    _mcMons = new MCBattleMonster( this, _bCoffin );
    _mcMons.m_shadowLayer = _manager.m_battleParam.m_depthField.m_sprShadow;
    _aiProf = new AIProfile( this );

    _formationPos = new AsPoint();

    _abilityManager = new BattleAbilityManager( this );
    // Skills are created from the profile right away. changeMc releases and recreates them when
    // the displayed profile changes.
    _abilityManager.createSkill();

    _conditionManager = new ConditionManagerEx( this );

    _status = new MonsterStatus( this );

    _effectManager = new EffectManager();

    _dragSpeed = new AsPoint();
    _dragTargetPos = new AsPoint();
    _bDragFailed = false;

    _cbLandingEnd = null;

    _attackDistRatio = 1;

    _bRevivable = _bCoffin;
    _bRevived = false;

    _deadPos = null;
    _deadEffectPos = null;

    _bItemForbid = false;
    _aEmission = new ArrayList();

    _bMarchStopStay = false;

    _bEnemyDeadOnce = false;

    _bTensionCooldown = true;

    _bCheckDead = false;

    // A parade rule can seal traits. The flag lives on the shared profile, so release puts it back
    // to false, and the trait offset is recomputed only when the seal applies.
    _profMons.m_bParadeRuleSealTrait = !_manager.m_battleParam.m_paradeRule.m_bCanTrait;
    if ( _profMons.m_bParadeRuleSealTrait ) {
      _profMons.updateTraitOffset( true );
    }

    _initParam();
  }

  /// <summary>
  /// Teardown order matters. clearSkillStatusOffset reads _status and _profMons, so it runs before
  /// those are released and set to null. Effects, emissions, the action and the death object go
  /// first, while the clip they attach to still exists.
  /// </summary>
  public override void release() {
    _releaseStrategyGuide();
    _releaseTensionEffect();

    _releaseAllEmission();
    _releaseAction();
    _releaseDead();
    _releaseEffect();

    _profMons.m_bParadeRuleSealTrait = false;
    clearSkillStatusOffset();

    if( _aiProf != null ) {
      _aiProf.release();
      _aiProf = null;
    }

    if( _mcMons != null ) {
      _mcMons.release();
      _mcMons = null;
    }

    if( _status != null ) {
      _status.release();
      _status = null;
    }

    if( _abilityManager != null ) {
      _abilityManager.release();
      _abilityManager = null;
    }

    if( _conditionManager != null ) {
      _conditionManager.release();
      _conditionManager = null;
    }

    _profMons = null;
  }
  /// <summary>
  /// Returns the battle clip as the creature's display object.
  /// </summary>
  public override MovieClip getMc() {
    return _mcMons;
  }



  //===============================================
  //==
  //== prop
  //==
  //===============================================
  public override int m_classType {
    get {
      return 2;
    }
  }

  public MCBattleMonster m_mcMons {
    get {
      return _mcMons;
    }
  }

  public ConditionManager m_conditionManager {
    get {
      return _conditionManager;
    }
  }


  public EffectManager m_effectManager {
    get {
      return _effectManager;
    }
  }

  public void setScrollFollow( bool val ) {
    _bScrollFollow = val;
  }

  public bool isPVP() {
    return _manager.m_battleParam.m_bPvp;
  }

  public bool checkDashMode() {
    if ( _bDashRequest ) return true;
    return false;
  }


  //===============================================
  //== 各種ステート
  //===============================================
  public override bool m_bPause {
    // Pausing is counted. The getter is true while _pauseCount is above zero, and the setter
    // forwards to _pause, mirrors the count onto the clip and pauses this monster's effects.
    get {
      return _pauseCount > 0;
    }
    set {
      _pause( value );
      _effectManager.pause( value );
      _mcMons.m_bPause = ( _pauseCount > 0 );
      _effectManager.pause( value );
    }
  }

  //------------ モンスタープロフィール関係 ------------
  public int m_uniqId {
    get {
      return _profMons.m_uniqId;
    }
  }
  protected ProfileMonster _profMons;
  public ProfileMonster m_profMons {
    get {
      return _profMons;
    }
  }

  /// <summary>
  /// While a Mosyasu profile from changeMc is set, every display and species query reads that
  /// profile instead of the monster's own. Stats, nick and level still come from _profMons.
  /// </summary>
  public ProfileMonster m_dispProfMons {
    get {
      return ( _mosyasuProfile != null ) ? _mosyasuProfile : _profMons;
    }
  }
  public ProfileMonsterSpecies m_dispProfSpecies {
    get {
      return m_dispProfMons.m_profSpecies;
    }
  }
  /// <summary>
  /// -1 when no Mosyasu profile is set.
  /// </summary>
  public int m_dispProfId {
    get {
      return ( m_mosyasuProfile != null ) ? m_mosyasuProfile.m_uniqId : -1;
    }
  }

  /// <summary>
  /// The tactical form code comes from the displayed species. The properties below test it as 0
  /// ground, 1 remote, 2 sky and 3 large.
  /// </summary>
  public int m_tacticalForm {
    get {
      return m_dispProfSpecies.m_tacticalForm;
    }
  }
  public bool m_bTacticalGround {
    get {
      return ( m_tacticalForm == 0 );
    }
  }
  public bool m_bTacticalSky {
    get {
      return ( m_tacticalForm == 2 );
    }
  }
  public bool m_bTacticalRemote {
    get {
      return ( m_tacticalForm == 1 );
    }
  }
  public bool m_bTacticalLarge {
    get {
      return ( m_tacticalForm == 3 );
    }
  }
  public bool m_bCloseRemote {
    get {
      return m_dispProfSpecies.m_bCloseRemote;
    }
  }
  public string m_swfExName {
    get {
      return ( _mosyasuProfile != null ) ? _mosyasuProfile.m_profSpecies.m_swfExName
                                        : _profMons.m_profSpecies.m_swfExName;
    }
  }

  //------------ 人工知能用 ------------
  protected AIProfile _aiProf;
  public AIProfile m_aiProf {
    get {
      return _aiProf;
    }
  }


  //------------ 配置情報 ------------
  protected AsPoint _formationPos;
  /// <summary>
  /// Returns a clone so callers cannot move the stored formation. _formationPos is kept without the
  /// background scroll; _calcMarchPos and getDistanceFromFormation add m_scrollPos when they use
  /// it.
  /// </summary>
  public AsPoint m_formationPos {
    get {
      return _formationPos.clone();
    }
  }
  public bool m_bFlipX {
    get {
      return _mcMons.m_bFlipX;
    }
  }
  /// <summary>
  /// Converts the logical _pos through the clip's parent. m_globalPos instead reads the clip's own
  /// origin, which controlAft copies from _pos once per frame.
  /// </summary>
  public AsPoint m_logicalGlobalPos {
    get {
      return layerToGlobal( _pos );
    }
  }
  public override AsPoint m_globalPos {
    get {
      return new AsPoint( _mcMons.localToGlobal( new AsPoint().v ) );
    }
  }
  public AsPoint m_fieldNormalizePos {
    get {
      return _manager.m_battleParam.m_depthField.calcNormalizePos( _pos );
    }
  }
  public AsPoint m_orgGlobalPos {
    get {
      return _mcMons.m_orgGlobalPos;
    }
  }
  public AsPoint m_collisionGlobalPos {
    get {
      return _mcMons.m_collisionGlobalPos;
    }
  }
  public Rectangle m_collisionGlobalRect {
    get {
      return _mcMons.m_collisionGlobalRect;
    }
  }
  public Rectangle m_globalFixShadowRect {
    get {
      return _mcMons.m_globalFixShadowRect;
    }
  }
  public AsPoint m_captionGlobalPos {
    get {
      return _mcMons.m_captionGlobalPos;
    }
  }
  public AsPoint m_magicGlobalPos {
    get {
      return _mcMons.m_magicGlobalPos;
    }
  }
  public AsPoint m_breathGlobalPos {
    get {
      return _mcMons.m_breathGlobalPos;
    }
  }
  public AsPoint m_catchGlobalPos {
    get {
      return _mcMons.m_catchGlobalPos;
    }
  }
  public override float m_collisionSize {
    get {
      return _mcMons.m_collisionSize;
    }
  }
  public AsPoint m_bottomGlobalPos {
    get {
      return _mcMons.m_bottomGlobalPos;
    }
  }

  public AsPoint m_drawCenterGlobalPos {
    get {
      return _mcMons.m_drawCenterGlobalPos;
    }
  }
  /// <summary>
  /// Both conversions go through the clip's parent container, which is the layer that _pos is
  /// measured in.
  /// </summary>
  public AsPoint globalToLayer( AsPoint pos ) {
    return new AsPoint( _mcMons.parent.globalToLocal( pos.v ) );
  }
  public AsPoint layerToGlobal( AsPoint pos ) {
    return new AsPoint( _mcMons.parent.localToGlobal( pos.v ) );
  }


  //------------ 表示に使用している情報 ------------
  public float m_drawScale {
    get {
      return _mcMons.m_drawScale;
    }
  }
  public AsPoint m_drawScaleFlip {
    get {
      return _mcMons.m_drawScaleFlip;
    }
  }
  public float m_effectScale {
    get {
      return _mcMons.m_effectScale;
    }
  }


  //------------ 戦闘 ------------
  public bool m_bSwoon {
    get {
      return _conditionManager.m_bSwoon;
    }

  }

  public bool m_bDeActive {
    get {
      return _conditionManager.m_bDeActive;
    }
  }

  /// <summary>
  /// A coffin can still be touched though dead, so a revive item can be aimed at it. Excluded
  /// monsters and no-drag mode block touch.
  /// </summary>
  public bool m_bMouseOn {
    get {
      return ( !_bNoDragMode && ( _bCoffin || m_bAlive ) && !( m_bExclude ) );
    }
  }

  /// <summary>
  /// Also false while a Basirura exclusion is only pending.
  /// </summary>
  public bool m_bTouch {
    get {
      return m_bMouseOn && !( isExclude() );
    }
  }

  //------------ 引っ張れるときtrue ------------
  public bool m_bDraggable {
    // Only a touchable division-0 monster without condition 3 can be dragged.
    get {
      return ( m_bTouch && !( isCondition( 3 ) )
               && _division == 0 );
    }
  }

  protected AsPoint _dragSpeed;
  protected AsPoint _dragTargetPos;
  public AsPoint m_dragTargetPos {
    set {
      // Cloned so the caller's point can change later without moving the drag target.
      _dragTargetPos = value.clone();
    }
  }

  protected float _dragSpeedH;
  protected float _dragFailedH;
  protected float _dragFailedSpeedH;
  protected bool _bDragFailed;
  public bool m_bDragFailed {
    get {
      return _bDragFailed;
    }
  }

  /// <summary>
  /// Thin wrappers over the clip's setMotion, always with the third argument false. Every mode
  /// change here goes through setMotionLog.
  /// </summary>
  private void setMotionLog( string label ) {
    setMotionLog( label, false );
  }

  private void setMotionLog( string label, bool bForce ) {
    _mcMons.setMotion( label, bForce, false );
  }

  public void setMotion( string label, bool bForce = false ) {
    _mcMons.setMotion( label, bForce, false );
  }

  public bool m_bSelected {
    get {
      return _mcMons.m_bSelected;
    }
    set {
      _mcMons.m_bSelected = value;
    }
  }
  protected bool _bSelectedPauseMenu;
  public bool m_bSelectedPauseMenu {
    get {
      return _bSelectedPauseMenu;
    }
    set {
      if ( _bSelectedPauseMenu != value ) {
        _bSelectedPauseMenu = value;
      }
    }
  }

  /// <summary>
  /// 1 unless the trait found for class 1 is a TraitCombo, in which case the count comes from that
  /// trait.
  /// </summary>
  public virtual int m_numCombo {
    get {
      int num = 1;
      TraitCombo trait = findTraitByClass( 1 ) as TraitCombo;
      if( trait != null ) num = trait.m_numCombo;
      return num;
    }
  }

  protected float _breathAngle;
  public float m_breathAngle {
    get {
      return _breathAngle;
    }
  }

  public bool m_bTargettableAlive {
    get {
      return ( m_bTargettable && m_bAlive );
    }
  }

  //------------ ターゲットにできるとき true
  public bool m_bTargettable {
    // Normally targetable unless no-target mode or exclusion is set. A division-1 monster in entry
    // mode stays targetable even though _setModeEntry turns on no-target mode.
    get {
      if ( !( _bNoTargetMode || isExclude() ) ) return true;
      return( _division == 1 && m_bEntry );
    }
  }

  public void setNoTargetMode( bool val ) {
    _bNoTargetMode = val;
  }

  public void setNoDragMode( bool val ) {
    _bNoDragMode = val;
  }

  protected AsPoint _reboundAccel;
  public AsPoint m_reboundAccel {
    get {
      return _reboundAccel;
    }
    set {
      _reboundAccel = value;
    }
  }
  protected Sprite _reboundArea;

  protected bool _bDashNowMode;
  protected bool _bDashRequest;

  //------------ もんすたーの発話などに使用する ------------
  public bool m_bEntry {
    get {
      return ( _mode == _MODE_ENTRY );
    }
  }

  public bool m_bNormalAttack {
    get {
      return ( _action != null && ( _action as MonsterAttack ) != null );
    }
  }

  public bool m_bBadTemper {
    get {
      if ( _action == null ) return false;
      return ( _action as MonsterBadtemper ) != null;
    }
  }

  public bool m_bCarriageApproch {
    get {
      return ( _mode == _MODE_CARRIAGE_APPROACH );
    }
  }

  /// <summary>
  /// Fight mode counts as approaching along with both approach modes.
  /// </summary>
  public bool m_bApproch {
    get {
      return ( ( _mode == _MODE_ATTACK_APPROACH ) ||
               ( _mode == _MODE_CARRIAGE_APPROACH ) ||
               ( _mode == _MODE_FIGHT ) );
    }
  }

  public override bool m_bEffect {
    get {
      // True while the effect manager holds any effect of type 3.
      return _effectManager.isExsistEffectType( 3 );
    }
  }
  public bool hasEffect( System.Type classRef ) {
    return ( 0 < _effectManager.findEffectAryByClass( classRef ).Count ) ? true : false;
  }


  /// <summary>
  /// True only while the current action is a MonsterSkill that reports chanting.
  /// </summary>
  public bool m_bChant {
    get {
      bool is_chant = false;
      MonsterSkill ms = _action as MonsterSkill;
      if( ms != null ) {
        is_chant = ms.m_bChant;
      }
      return is_chant;
    }
  }

  public string m_nick {
    get {
      return _profMons.m_nick;
    }
  }
  public int m_level {
    get {
      return _profMons.m_level;
    }
  }
  /// <summary>
  /// Formats the level right-aligned to two digits with "%2d" and converts it to full-width, so
  /// level 7 becomes a space and 7. At the profile's maximum level the text is wrapped in color tag
  /// 0xFFE600 and reset with 0xFFFFFFFF.
  /// </summary>
  public string m_dispLevel {
    get {
      string dispLevelStr = ZnUtils.str2zenkaku( Printf.printf( "%2d", m_level ) );
      if( m_level >= m_profMons.m_levelMax ) {
        dispLevelStr = TextControl.createColorTag( 0xFFE600 ) + dispLevelStr +
          TextControl.createColorTag( 0xFFFFFFFF );
      }
      return dispLevelStr;
    }
  }

  //------------ ステータス ------------
  protected MonsterStatus _status;
  public MonsterStatus m_status {
    get {
      return _status;
    }
  }

  public int m_hp {
    get {
      return _status.m_hp;
    }
  }
  public int m_hpMax {
    get {
      return _status.m_hpmax;
    }
  }
  public int m_mp {
    get {
      return _status.m_mp;
    }
  }
  public int m_mpMax {
    get {
      return _status.m_mpmax;
    }
  }
  public int m_atk {
    get {
      return _status.m_atk;
    }
  }
  public int m_def {
    get {
      return _status.m_def;
    }
  }


  /// <summary>
  /// Any positive stored tension counts, and addTension keeps the value between 0 and
  /// Config.TENSION_UP_VAL_MAX.
  /// </summary>
  public bool m_bTension {
    get {
      return _tensionValue > 0;
    }
  }

  public int m_tensionValue {
    get {
      return _tensionValue;
    }
  }

  protected ArrayList _aCollisionList;
  public int m_collisionTouchMonsterNum {
    get {
      return _aCollisionList.Count;
    }
  }

  protected bool _bCloseAttack;
  public bool m_bCloseAttack {
    get {
      return _bCloseAttack;
    }
    set {
      _bCloseAttack = value;
    }
  }

  /// <summary>
  /// Returns the target only while in attack-approach mode and while the target is still targetable
  /// and alive; otherwise null.
  /// </summary>
  public BattleMonster m_attackTarget {
    get {
      if ( _mode == _MODE_ATTACK_APPROACH ) {
        BattleMonster target = _manager.getMonster( _targetId );
        if ( target != null && target.m_bTargettableAlive ) {
          return target;
        }
      }
      return null;
    }
  }

  /// <summary>
  /// Positive while the praise window opened by startAcceptEvaluate is running.
  /// </summary>
  public bool m_bAcceptEvaluate {
    get {
      return ( _evaluateFrame > 0 );
    }
  }
  public int m_numPraise {
    get {
      return _numPraises;
    }
  }

  protected bool _bDispEncountName;
  public bool m_bDispEncountName {
    get {
      return _bDispEncountName;
    }
    set {
      _bDispEncountName = value;
    }
  }

  /// <summary>
  /// True only in dead mode when _checkDead chose a rocket death.
  /// </summary>
  public bool m_bModeDeadRocket {
    get {
      return ( _mode == _MODE_DEAD && _bDeadRocket );
    }
  }
  public int m_killType {
    get {
      return _killType;
    }
  }


  protected ProfileMonster _mosyasuProfile;
  public ProfileMonster m_mosyasuProfile {
    get {
      return _mosyasuProfile;
    }
  }

  protected bool _bExclude;
  public bool m_bExclude {
    get {
      return _bExclude;
    }
    set {
      _bExclude = value;
    }
  }
  protected int _excludeEndFrame;
  public int m_excludeEndFrame {
    get {
      return _excludeEndFrame;
    }
  }
  /// <summary>
  /// Counts both an active exclusion and a pending Basirura one, the second shown by
  /// _reserveExcludeEndFrame not being -1.
  /// </summary>
  public bool isExclude() {
    return m_bExclude || !( _reserveExcludeEndFrame == -1 );
  }

  protected int _eatCursorPhase;
  /// <summary>
  /// _eatCursorPhase stays -1 outside _MODE_EAT_CURSOR, so this is true only during that mode.
  /// </summary>
  public bool m_bEat {
    get {
      return !( _eatCursorPhase == -1 );
    }
  }

  protected bool _bMarchStopStay;
  public bool m_bMarchStopStay {
    set {
      _bMarchStopStay = value;
    }
  }

  protected bool _bEnemyDeadOnce;
  public bool m_bEnemyDeadOnce {
    get {
      return _bEnemyDeadOnce;
    }
  }

  protected AsPoint _deadPos;
  public AsPoint m_deadPos {
    get {
      return _deadPos;
    }
  }
  protected AsPoint _deadEffectPos;
  public AsPoint m_deadEffectPos {
    get {
      return _deadEffectPos;
    }
  }

  /// <summary>
  /// -1 when the current action is not a MonsterSkill.
  /// </summary>
  public int m_skillSingleTargetId {
    get {
      MonsterSkill skillAction = _action as MonsterSkill;
      if ( skillAction != null ) {
        return skillAction.m_singleTargetId;
      }
      return -1;
    }
  }

  public MonsterSkill m_actionMonsterSkill {
    get {
      MonsterSkill skillAction = _action as MonsterSkill;
      return skillAction;
    }
  }

  protected bool _bSkipResistSimulation;
  public bool m_bSkipResistSimulation {
    get {
      return _bSkipResistSimulation;
    }
    set {
      _bSkipResistSimulation = value;
    }
  }


  //===============================================
  //==
  //== 操作
  //==
  //===============================================
  public void acceptNow( bool bActionStop ) {
    // Coffins and deactivated monsters ignore the call. Acceptance is raised only outside action
    // and drag, and the mode is forced to accept-now only while marching or when bActionStop asks
    // to cut the action short; in any other mode the current mode keeps running.
    if ( !_bCoffin && !( _conditionManager.m_bDeActive ) ) {
      if ( _mode != _MODE_ACTION && !( isDrag() ) ) {
        _aiAccept = AI_ACCEPT_NOW;
      }
      if ( _mode == _MODE_MARCH || bActionStop ) {
        _setMode( _MODE_ACCEPT_NOW );
      }
    }
  }

  public void visible( bool bDisp ) {
    _mcMons.m_bVisible = bDisp;
  }

  //------------ アイテム追加効果 ------------
  protected EffectBase _itemBoundEffect;
  /// <summary>
  /// Replaces any existing bound circle. A distance of -1 only removes it.
  /// </summary>
  public void setItemBoundDistance( int distance ) {
    if( _itemBoundEffect != null ) {
      _effectManager.releaseEffect( _itemBoundEffect );
      _itemBoundEffect = null;
    }

    if( distance != -1 ) {
      _itemBoundEffect = new EffectItemBoundCircle( m_globalPos, _manager.m_battleParam.m_depthField.m_sprShadow,
                                                    distance );
      _effectManager.addEffect( _itemBoundEffect );
    }
  }


  //===============================================
  //==
  //== 戦闘
  //==
  //===============================================
  public bool isRival( BattleMonster mons ) {
    // True only for opposite sides. Two monsters of the same division are never rivals.
    if( m_bDivPlayer && mons.m_bDivEnemy || m_bDivEnemy && mons.m_bDivPlayer ) {
      return true;
    }
    return false;
  }

  public bool m_bFriend {
    get {
      return _bFriend;
    }
  }

  protected bool _bNoDamageMotionMode;
  protected bool _bNoTargetMode;
  protected bool _bNoDragMode;
  protected bool _bNoCollisionMode;


  //===============================================
  //==
  //== 位置計算
  //==
  //===============================================
  protected int _skyFluctuation;
  protected int _moveFluctuationX;
  protected int _moveFluctuationY;

  public bool isHitGlobalPos( AsPoint pos, bool bIgnoreCollision = false, float assistLen = 0 ) {
    return _mcMons.isHitGlobalPos( pos, bIgnoreCollision, assistLen );
  }

  /// <summary>
  /// Distance with the y gap doubled, so vertical gaps weigh twice as much. Example: dx 30 and dy
  /// 20 give the vector (30, 40), of length 50.
  /// </summary>
  public override float getDistanceWeightY( CreatureBase creature ) {
    AsPoint pos = creature.m_pos;
    AsPoint vec = m_pos.subtract( pos );
    vec.y *= 2;
    float dist = vec.length;
    return dist;
  }

  /// <summary>
  /// For an enemy, mons is backward when its x is greater than this monster's (dx &lt; 0); for
  /// other divisions, when its x is smaller. Equal x is never backward.
  /// </summary>
  public bool isBackward( BattleMonster mons ) {
    bool bBackward = false;
    float dx = m_pos.x - mons.m_pos.x;
    if( m_bDivEnemy ) {
      if( dx < 0 ) bBackward = true;
    }
    else {
      if( dx > 0 ) bBackward = true;
    }
    return bBackward;
  }

  public int getResistVal( int resistId ) {
    // Resistances follow the Mosyasu profile while one is set.
    ProfileMonster pm = ( _mosyasuProfile != null ) ? _mosyasuProfile : _profMons;
    return pm.getResistVal( resistId );
  }


  //===============================================
  //==
  //== 処理
  //==
  //===============================================
  public override void controlPre() {
    // The base pre-step is skipped while paused.
    if ( m_bPause == false ) {
      base.controlPre();
    }
  }

  /// <summary>
  /// When excluded, the frame stops here until the exclusion count runs out. On the call where it
  /// ends, _endExclude runs and normal control continues in the same call. The strategy balloon and
  /// praise timers tick even while paused.
  /// </summary>
  public override void control() {
    if( !m_bPause ) {
      if( m_bExclude ) {
        if( !_controlExclude() ) return;
      }
      base.control();
      _controlDragFailed();
      _controlEvaluate();

      _controlMode();
    }

    _controlStrategyGuide();
    _controlPraise();
  }

  /// <summary>
  /// Returns true only on the call that ends the exclusion. A count of -1, as left by
  /// excludeCountStop, never ends on its own. Example: with 10 frames and a progress of 2 per call,
  /// the fifth call ends it.
  /// </summary>
  protected bool _controlExclude() {
    if ( _excludeEndFrame == -1 ) return false;
    _excludeEndFrame -= ASutil.GetProgressFrame();
    if( _excludeEndFrame <= 0 ) {
      _endExclude();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Undoes every flag setExclude set, then puts the monster just off an edge: division 0 one
  /// collision size left of global x 0, others one collision size right of global x 1024. It
  /// announces the return and marches back in.
  /// </summary>
  protected void _endExclude() {
    _excludeEndFrame = -1;
    _reserveExcludeEndFrame = -1;
    m_bExclude = false;
    _mcMons.alpha = 1;
    _mcMons.m_adjustRotation = 0;
    _bNoTargetMode = false;
    _bNoDragMode = false;
    _bNoCollisionMode = false;
    _bScrollFollow = true;
    _bLimitPosition = true;
    _aiAccept = AI_ACCEPT_NOW;
    if( m_division == 0 ) {
      m_posX = globalToLayer( new AsPoint(0, 0) ).x - m_collisionSize;
    }
    else {
      m_posX = globalToLayer( new AsPoint( 1024, 0 ) ).x + m_collisionSize;
    }
    dispatchEvent( new BattleEvent( "BATEVENT_RETURN_EXCLUDE", this, null ));
    _setMode( _MODE_MARCH );
  }

  public void controlEmission() {
    if ( m_bPause == false ) {
      // Iterates a clone because _releaseEmission splices the original list while the loop is
      // running.
      ArrayList temp = _aEmission.Clone() as ArrayList;
      foreach( Emission e in temp ) {
        e.control();
        if( e != null && e.m_bRequestRelease ) {
          _releaseEmission( e );
        }
      }
    }
  }

  /// <summary>
  /// Order matters: pinch display first, then knockback and rebound move _pos, conditions and
  /// status tick, and _limitPosition clamps the result before it is copied into the clip. The
  /// pending Zaki kill is checked after the effects run, because an effect callback is what records
  /// it.
  /// </summary>
  public override void controlAft() {
    _updatePinch( true );

    if ( m_bPause == false ) {
      base.controlAft();
      _procKnockBack();
      _reboundPos();
    }

    _conditionManager.control( m_bPause, _bEventMode );
    if ( m_bPause == false ) {
      _status.control();
    }

    _limitPosition();

    _mcMons.x = _pos.x;
    _mcMons.y = _pos.y;
    _mcMons.control( m_bPause );

    _effectManager.control();
    _effectManager.adjustScrollObject( _manager.m_battleParam.m_bgInfo );

    // Both fields are set by _cbTraitEffectDamage. Clearing them right after keeps dieInstantly
    // from running on later frames.
    if ( _zakiKogekiDamageInfo != null && _zakiKogekiTargetMonster != null ) {
      dieInstantly( 0, _zakiKogekiDamageInfo, _zakiKogekiTargetMonster );
      _bZaki = false;
      _zakiKogekiDamageInfo = null;
      _zakiKogekiTargetMonster = null;
    }
    
    _abilityManager.control();
  }

  //------------ 戦闘によろめいたら左にずれないように制御 ------------
  protected void _limitPosition() {
    if ( _bLimitPosition ) {
      // y is always taken from the field limit. x is eased back only after a drop (_bDropLimit)
      // and only while it is past the limit, formation limiting is on and there is no direct
      // pause.
      AsPoint limitPos = _manager.m_battleParam.m_depthField.limitPosition( _pos, m_bDivPlayer );
      _pos.y = limitPos.y;

      if ( limitPos.x < _pos.x && _bDropLimit ) {
        if ( _manager.m_bLimitFormation && !_manager.m_battleParam.m_bDirectPause ) {
          // Moves x back by at most 0.3 per call. Example: x 500 with a limit of 499.8 lands
          // exactly on 499.8; x 510 takes 34 calls to come back.
          _pos.x = ( _pos.x <= limitPos.x )
                   ? limitPos.x : ( _pos.x - Math.Min( _pos.x - limitPos.x, 0.3f ) );
        }
      }
      else {
        _bDropLimit = false;
      }
    }
  }

  public override void draw() {
    _mcMons.draw();

    // When the dbReboundDisp config value is present, _reboundArea is sized to the collision
    // rectangle, placed in layer coordinates.
    if ( Preference.getInstance().getConfigValue( "dbReboundDisp" ) != null ) {
      Rectangle rec = _mcMons.m_collisionGlobalRect;
      AsPoint pt = _mcMons.m_collisionGlobalPos;
      pt = new AsPoint( _mcMons.parent.globalToLocal( pt.v ) );
      _reboundArea.x = pt.x;
      _reboundArea.y = pt.y;
      _reboundArea.width = rec.width;
      _reboundArea.height = rec.height;
    }
  }

  public void changeScale() {
    if( _effectTension != null ) {
      _effectTension.updateScale();
    }
  }

  //------------ 階層 ------------
  protected int _specialDepth;
  /// <summary>
  /// A special depth such as 576 while dragging wins, then the fixed 676 while the praise
  /// production runs; otherwise the depth is the layer y.
  /// </summary>
  public override float getDepth() {
    if( _specialDepth != 0 ) return _specialDepth;
    if( _praiseProductionFrame > 0 ) return 676;
    return _pos.y;
  }
  public int m_specialDepth {
    set {
      _specialDepth = value;
    }
  }


  //===============================================
  //==
  //== 配置情報
  //==
  //===============================================
  public void resetFormationPos( bool bTactical = true, float mul = 1 ) {
    // Starts from the profile formation. With a callback, the callback alone decides and bTactical
    // and mul are ignored. Without one, division-player monsters get the tactical mapping when
    // bTactical is set, and then x is scaled by mul, so 365 with mul 2 becomes 730.
    _formationPos = _profMons.m_formationPos.clone();

    if( _cbCalcFormationPos != null ) {
      _formationPos = _cbCalcFormationPos( _formationPos, false );
    }
    else {
      //配置計算
      if( m_bDivPlayer && bTactical ) {
        calcFormationPos();
      }
      _formationPos.x *= mul;
    }
  }
  public void resetNowPositionFormation() {
    // Stores the current position as the formation, taking out the scroll so later scroll changes
    // carry the monster along.
    _formationPos.x = _pos.x - _manager.m_battleParam.m_bgInfo.m_scrollPos;
    _formationPos.y = _pos.y;
  }

  public void addFormationPos( float ix, float iy ) {
    _formationPos.x += ix;
    _formationPos.y += iy;
  }

  public void calcFormationPos() {
    _formationPos.x = _getTacticalPos( _formationPos.x, false );
  }
  /// <summary>
  /// Maps a raw formation x to tactical space (pos * scale + adjust). bReverse applies the inverse.
  /// For example, tactic 0 turns 100 into 100*0.65+300 = 365. The reverse maps 365 back to
  /// (365-300)/0.65 = 100.
  /// </summary>
  private float _getTacticalPos( float pos, bool bReverse ) {
    float adjust = 300;
    float scale = 0.65f;
    // Tactical ids other than 0 and 1 keep the starting values, which match case 0.
    switch( _manager.m_tacticalId ) {
      case 0:
        adjust = 300;
        scale = 0.65f;
        break;
      case 1:
        adjust = 160;
        scale = 0.5f;
        break;
      default: break;
    }
    if( bReverse ) return ( pos - adjust ) / scale;
    return pos * scale + adjust;
  }
  /// <summary>
  /// Inverse of resetFormationPos. With a callback, y is first mapped from the depth field rect
  /// into the 317 to 512 band; for example, top 300, height 200 and y 400 give 100 / 200 * 195 +
  /// 317 = 414.5. Without one, the tactical mapping is reversed and both axes are rounded.
  /// </summary>
  public AsPoint getOriginalFormationPos() {
    AsPoint tmpFormationPos = _formationPos.clone();
    if( _cbCalcFormationPos != null ) {
      tmpFormationPos.y = ( _formationPos.y - _manager.m_battleParam.m_depthField.m_fieldRect.top ) /
        _manager.m_battleParam.m_depthField.m_fieldRect.height * 195f + 317;
      tmpFormationPos = _cbCalcFormationPos( tmpFormationPos, true );
    }
    else {
      tmpFormationPos.x = _getTacticalPos( tmpFormationPos.x, true );
      tmpFormationPos.x = Mathf.Round( tmpFormationPos.x );
      tmpFormationPos.y = Mathf.Round( tmpFormationPos.y );
    }
    return tmpFormationPos;
  }

  public override void addScrollPos( AsPoint pos ) {
    base.addScrollPos( pos );
  }


  //===============================================
  //==
  //== 性能情報
  //==
  //===============================================
  public bool isValidGlobalMinMax() {
    // A dead division-player monster has no place in the min/max range, but a dead enemy still
    // counts. Excluded monsters never count.
    if ( !m_bAlive && !m_bDivEnemy ) return false;
    if ( isExclude() ) return false;
    return true;
  }

  public bool m_bAlive {
    get {
      // Zero HP or a pending Zaki kill both count as dead.
      return ( m_hp > 0 && !_bZaki );
    }
  }

  //------------ 表示時復活可能 ------------
  public bool m_bRevivable {
    get {
      // A coffin or hidden monster can be revived only while it is not excluded.
      return _bRevivable && !isExclude() ;
    }
  }

  //------------ 臨場中に復活したことを示すフラグ ------------
  protected bool _bRevived;
  public bool m_bRevived {
    get {
      return _bRevived;
    }
  }

  //------------ 自分で、自分にアイテムを使用することを禁止 ------------
  protected bool _bItemForbid;
  public bool m_bItemForbid {
    get {
      return _bItemForbid;
    }
    set {
      _bItemForbid = value;
    }
  }

  public int calcHpCautition() {
    return _status.calcHpCautition();
  }

  public void battleStart() {
    // Enemies, and every monster in PvP, start with a random amount from getRange16(0, 5) taken
    // off their action delay, so they do not all act at once.
    _abilityManager.battleStart();
    m_aiProf.startDelayCount();
    if ( m_bDivEnemy || _manager.m_battleParam.m_bPvp ) {
      m_aiProf.addDelayCount( -ZnRandom.globalInstance().getRange16( 0, 5 ) );
    }
  }

  /// <summary>
  /// This and the hooks below forward unchanged to _abilityManager. hitAttackToTarget and addDamage
  /// call them at fixed points of the damage flow.
  /// </summary>
  public void doSkillHit( SkillParam skill ) {
    _abilityManager.doSkillHit( skill );
  }

  public void doAttackHit() {
    _abilityManager.doAttackHit();
  }

  public void doCheckHit( BattleMonster fromMons, SkillParam skill ) {
    _abilityManager.doCheckHit( fromMons, skill );
  }

  public void criticalDamage( BattleMonster attack, BattleMonster defence ) {
    _abilityManager.criticalDamage( attack, defence );
  }

  public void doHitHpDamage( BattleMonster targetMons) {
    _abilityManager.doHitHpDamage( targetMons );
  }

  public void doDamageEnd( BattleMonster targetMons ) {
    _abilityManager.doDamageEnd( targetMons );
  }

  public void haveDamageEnd( BattleMonster fromMons, DamageInfo dmg ) {
    _abilityManager.haveDamageEnd( fromMons, dmg );
  }

  public void haveSlipDamageEnd( BattleMonster fromMons, DamageInfo dmg ) {
    _abilityManager.haveSlipDamageEnd( fromMons, dmg );
  }

  public int calcTraitResist( AbilityParam param, int resist ) {
    return _abilityManager.calcTraitResist( param, resist );
  }

  public int calcTraitResistTarget( AbilityParam param, int resist, bool bReflect ) {
    return _abilityManager.calcTraitResistTarget( param, resist, bReflect );
  }

  public virtual void dispTraitPreChant( AbilityParam param ) {
    _abilityManager.dispTraitPreChant( param );
  }

  public void dispTraitResist( AbilityParam param ) {
    _abilityManager.dispTraitResist( param );
  }

  public void dispTraitResistTarget( AbilityParam param ) {
    _abilityManager.dispTraitResistTarget( param );
  }

  protected int _aiAccept;
  public int m_aiAccept {
    get {
      return _aiAccept;
    }
  }

  public void setRequstAction( AIRequestData requestData ) {
    // Requests are dropped only when acceptance is impossible; _startRequstAction maps the rest
    // onto modes.
    if ( _aiAccept == AI_ACCEPT_IMPOSSIBLE ) return;
    _startRequstAction( requestData );
  }

  public void addConditionFromMonster( BattleMonster fromMons, ArrayList aConditionId ) {
    // Only a rival's conditions alert the AI and go through the ability manager. The conditions
    // themselves are always applied, and addCondition ignores them once the monster is dead.
    if ( isRival( fromMons ) ) {
      _aiProf.noticeAttacked( fromMons );
      _abilityManager.addCondition( fromMons, aConditionId );
    }
    foreach ( int id in aConditionId ) {
      addCondition( id );
    }
  }
  public bool isCondition( int conditionId ) {
    return _conditionManager.isCondition( conditionId );
  }
  public void addCondition( int conditionId, bool bEternal = false ) {
    // A monster that is already dead gets no condition.
    if ( m_bAlive ) {//すでに死んでいる場合は、状態は入らない
      _conditionManager.addCondition( conditionId, bEternal );
    }
  }
  public void removeCondition( int conditionId ) {
    _conditionManager.removeCondition( conditionId );
  }
  public void removeConditionByArray( ArrayList aCond ) {
    foreach( int cond in aCond ) {
      _conditionManager.removeCondition( cond );
    }
  }

  public bool isGoodCondition() {
    return _conditionManager.isGoodCondition();
  }


  //===============================================
  //==
  //== エフェクト
  //==
  //===============================================
  protected EffectPinch _effectPinch;
  protected bool _bPinchFilter;
  protected EffectHomete _effectHomete;
  protected EffectTargetMarker _effectTargetMarker;

  public void setTargetMarker( bool enable ) {
    // Only enemies get a target marker, in _initParam, so the call does nothing for
    // division-player monsters. The sound plays only when the marker is turned on.
    if( _effectTargetMarker == null ) return;
    _effectTargetMarker.setDisp( enable );

    if( enable ) {
      AsSoundManager.getInstance().playSe( 118 , 1f, 2 );
    }
  }

  protected EffectManager _effectManager;

  //===============================================
  //==
  //== スキル系設定
  //==
  //===============================================
  public bool canUseSpell() {
    // Each skill family is blocked by its own conditions: spells by 17 or 33, Zangeki by 7, breath
    // by 8, dance by 9 and Taigi by 6.
    return ( !isCondition( 17 ) && !isCondition( 33 ) );
  }
  public bool canUseZangeki() {
    return( !isCondition( 7 ) );
  }
  public bool canUseBreath() {
    return( !isCondition( 8 ) );
  }
  public bool canUseDance() {
    return( !isCondition( 9 ) );
  }
  public bool canUseTaigi() {
    return( !isCondition( 6 ) );
  }

  public bool checkMamorinokiri( SkillParam skill ) {
    // Only condition 32 allows the Mamorinokiri check; without it the result is false.
    if ( isCondition( 32 ) ) {
      return ConditionMamorinokiri.checkValid( skill );
    }
    return false;
  }


  //===============================================
  //==
  //== 状態異常
  //==
  //===============================================
  public int getResistStage( int resistType ) {
    return _conditionManager.getResistStage( resistType );
  }

  public void startCondition( int conditionId ) {
    // Keeps the clip icon, the status and the mode in step with a condition that has just started.
    // _chengeModeCondition may switch to sleep, paralyze or mind mode.
    _mcMons.addCondition( conditionId );
    _status.startCondition( conditionId );
    _chengeModeCondition();
  }

  public void endCondition( int conditionId, bool bEndMes = true ) {
    _mcMons.removeCondition( conditionId );
    _status.endCondition( conditionId );
    _chengeModeCondition();
    // The recovery message shows only when the caller allows it and checkRecoveryMessage agrees.
    if ( bEndMes && checkRecoveryMessage( conditionId ) ) {
      _setConditionRecoveryMessage( conditionId, m_nick );
    }
  }

  protected bool checkRecoveryMessage( int conditionId ) {
    // Enemies never show recovery messages. Condition 20 never does, and 26 and 25 do only when
    // the monster lacks the matching Canta ability; every other condition does.
    if( m_bDivEnemy ) return false;
    switch ( conditionId ) {
      case 20:
        return false;
      case 26:
        return ( !_abilityManager.hasAttackCanta() );
      case 25:
        return ( !_abilityManager.hasMahoCanta() );
      default:
        return true;
    }
  }

  public void updateConditionStage() {
    _status.changeConditionStage();
    _mcMons.updateConditionIcon();
  }


  //===============================================
  //==
  //== 行動
  //==
  //===============================================
  public void setEntryMode() {
    _setMode( _MODE_ENTRY );
  }
  public void eatCursor() {
    // Only enemies can eat the cursor. Any other monster just logs a warning.
    if( m_bDivEnemy ) {
      _setMode( _MODE_EAT_CURSOR );
    }
    else {
      DebugUtil.printf( "WARNING : 敵じゃないモンスターで eatCursor が呼ばれた。" );
    }
  }
  public void setDirectMode( bool bFlag ) {
    // Entering direct mode remembers march or approach modes to come back to, and any other mode
    // falls back to accept-now. A second true call while already direct keeps the first saved
    // mode.
    if ( bFlag ) {
      if ( _mode != _MODE_DIRECT ) {
        if ( _mode == _MODE_MARCH || _mode == _MODE_ATTACK_APPROACH || _mode == _MODE_CARRIAGE_APPROACH ) {
          _modeBackDirect = _mode;
        }
        else {
          _modeBackDirect = _MODE_ACCEPT_NOW;
        }
        _setMode( _MODE_DIRECT );
      }
    }
    else {
      if ( _mode == _MODE_DIRECT ) {
        _setMode( _modeBackDirect );
      }
    }
  }

  public void dash() {
    // The request is stored either way. If the current mode does not allow an immediate dash,
    // _setModeAcceptNow honors the request later.
    _bDashRequest = true;
    if ( _bDashNowMode ) _setMode( _MODE_DASH );
  }

  public void setDirectQue() {
    if ( _action != null ) _action.setDirectQue();
  }

  public HitAttackResult hitAttackToTarget( BattleMonster targetMons, int tension, bool bClearTension,
                                            int attackCount, int numCombo, float ratio = 1,
                                            AddInfoCallback _cbAddInfo = null, int criticalType = 0 ) {
    // A new combo starts when attackCount is 0, before any target check. A miss does not add to
    // the count, so after an opening miss the next hit is still hit 1.
    if ( attackCount == 0 ) _hitComboNum = 0;
    // Result 0 is a plain hit or miss, 1 means condition 26 reflected the attack, and 2 means a
    // condition trait took effect on a surviving target.
    HitAttackResult ret = new HitAttackResult( 0, 0 );

    if( targetMons != null && targetMons.m_bTargettableAlive ) {
      // The tension clear is reserved before the miss roll, so it is spent even when the attack
      // misses.
      if( bClearTension ) reserveClearTension();

      bool bMiss = false;
      bool bGambleBodyDodge = false;
      if ( _status.checkAttackMiss( targetMons, true ) ) {
        bMiss = true;
      }
      else {
        // Only an attack that passes the miss check can be dodged by the target's gamble-body
        // trait.
        bGambleBodyDodge = targetMons.checkTraitGambleBody();
      }

      _status.checkHitAfter( targetMons );

      if( bMiss ) {
        targetMons.attackedMiss( this, false, -1, false );
      }
      else {
        _hitComboNum++;

        DamageInfo dmg = null;
        // A gamble-body dodge becomes a zero-damage hit, and condition traits still roll on it.
        if( bGambleBodyDodge ) {
          dmg = new DamageInfo( m_uniqId, targetMons.m_uniqId, 0, 0, 0 );
          dmg.m_value = 0;
          dmg.m_baseDamage = dmg.m_value;
        }
        else {
          // Condition 26 on the target reflects the attack. The function returns before any
          // damage, condition traits or doAttackHit, with the frame count from reflectEffect.
          if ( targetMons.isCondition( 26 ) ) {
            ret.m_result = 1;
            ret.m_frame = targetMons.reflectEffect( this, 1 );
            return ret;
          }
          dmg = calcDamageAttack( targetMons, tension, criticalType, numCombo, ratio );
        }

        // Condition traits of class 5 roll only on the first landed hit of a combo.
        if ( _hitComboNum == 1 ) {//2回目以降は、コンディションは無し
          ArrayList aAery = findTraitAryByClass( 5 );
          foreach( TraitAttackCondition atc in aAery ) {
            int result = atc.checkAddCondition( targetMons, false );
            // In a combo, any non-zero first result is rolled once more.
            if ( numCombo > 1 && result != 0 ) {
              result = atc.checkAddCondition( targetMons, false );
            }
            ArrayList aCond = atc.getConditionAry();
            // Result 0 attaches the conditions, Mahotora and Zaki to the DamageInfo, so addDamage
            // applies them. Result 2 instead records the trait in ret for the reflect effect
            // below.
            if ( result == 0 ) {
              atc.addCondition( targetMons, aCond );
              foreach( int cond in aCond ) {
                dmg.addCondition( cond );
              }
              dmg.addMahotoraAttack( atc.m_bExtendMahotora, atc.calcAbsorbMp ( this, targetMons ) );
              dmg.addZakiAttack( atc.m_bExtendZaki );
              atc.notifyHitTiming( null );
            }
            else if ( result == 2 ) {
              atc.addCondition( targetMons, aCond );
              ret.m_targetMonster = targetMons;
              ret.m_aCondition.Add( atc );
              atc.notifyHitTiming( null );
            }
          }
        }

        // Lets the caller adjust the DamageInfo after all attack modifiers and before the target
        // applies it.
        if ( _cbAddInfo != null ) {
          _cbAddInfo( dmg );
        }
        // The running hit count goes in as numCombo, so knockback shrinks with each later hit: the
        // third hit divides it by 3. bZeroMiss is off for a gamble dodge, so the dodge is not
        // shown as a miss.
        targetMons.addDamage( this, dmg, tension, true, true, -1, _hitComboNum, true, true, !bGambleBodyDodge );

        // A result-2 trait shows its reflect effect only when the target survived the hit.
        if ( !targetMons.m_profMons.m_bDead && ret.m_aCondition.Count > 0 ) {
          ret.m_result = 2;
          ret.m_frame = targetMons.reflectEffect( this, 0 );
        }

        doAttackHit();
      }
    }
    return ret;
  }
  public DamageInfo calcDamageAttack( BattleMonster targetMons, int tension, int criticalType, int numCombo,
                                     float ratio = 1, int reflectId = -1, bool bSimulation = false ) {

    // The stages run in a fixed order: base physical damage, slayer bonus, the attacker's tension
    // and traits, the defender's traits, equipment, metal body and gamble body, the attacker's
    // passives, the defender's condition defence, the defender's passive cut, and the defender's
    // limits.
    DamageInfo dmg = _status.calcPhysicalDamage( null, targetMons, 1, criticalType );
    // m_baseDamage keeps the value before any modifier.
    dmg.m_baseDamage = dmg.m_value;
    dmg.m_reflectId = reflectId;
    dmg.m_totalNumCombo = numCombo;

    dmg = m_manager.m_battleParam.m_SlayerMonster.calcSlayerDamage( dmg, this, targetMons );
    dmg = calcDamageOffence( dmg, tension, targetMons, null, bSimulation );
    dmg = targetMons.calcDamageDefence( dmg, this, null );
    dmg = calcDamagePassiveSkill( dmg, targetMons, null );
    dmg = targetMons.calcDamageDeffenceSkill( dmg, null );
    dmg = targetMons.calcDamagePassiveCut( dmg, this, null );
    dmg = targetMons.calcDamageLimit( dmg, null );

    //コンボの場合はダメージを分散させる
    if ( dmg.m_value > 0 && numCombo > 1 ) {
      dmg.m_value = ZnUtils.limit( AScomp.toInt( Mathf.Round( dmg.m_value / numCombo ) ), 1, 999999 );
    }
    // ratio is applied last, after the combo split, and the result goes through AScomp.toInt.
    dmg.m_value = AScomp.toInt( dmg.m_value * ratio );

    return dmg;
  }

  public void hitAttackReflect( string targetNick, int targetId, int tension ) {
    // Reflected damage makes this monster hit itself, with reflectId naming the monster that
    // reflected it. Condition traits are only attached to the DamageInfo, so addDamage applies
    // them through addConditionFromMonster.
    if ( m_bTargettableAlive ) {
      BattleMonster targetMons = m_manager.getMonster( targetId );
      DamageInfo dmg = calcDamageAttack( this, tension, 0, 1, 1, targetId );
      ArrayList aAery = findTraitAryByClass( 5 );
      foreach ( TraitAttackCondition atc in aAery ) {
        int result = atc.checkAddCondition( this, false );
        if ( result == 0 ) {
          ArrayList aCond = atc.getConditionAry();
          foreach( int cond in aCond ) {
            dmg.addCondition( cond );
          }
          dmg.addMahotoraAttack( atc.m_bExtendMahotora, atc.calcAbsorbMp ( this, targetMons ) );
          dmg.addZakiAttack( atc.m_bExtendZaki );
        }
      }
      
      // The reflect message replaces the usual one, which is why addDamage gets bMessage false.
      // Knockback is off, and the zero-miss display and the praise trigger are on and off in that
      // order.
      setReflectMessage( this, targetNick, dmg );
      addDamage( this, dmg, tension, true, false, -1, 1, false, true, true, true );
    }
  }

  public void hitAttackAdditionalReflect( BattleMonster targetMonster, ArrayList aSkillAc ) {
    // Condition traits in aSkillAc roll against this monster and apply straight away. Zaki adds
    // the timed effect, and Mahotora moves MP from this monster to targetMonster.
    foreach( TraitAttackCondition atc in aSkillAc ) {
      int result = atc.checkAddCondition( this, true );
      if ( result == 0 ) {
        ArrayList aCond = atc.getConditionAry();
        foreach( int cond in aCond ) {
          addCondition( cond );
        }
        if ( atc.m_bExtendZaki ) {
          _effectManager.addEffect( _cretateZakiAttackEffect( targetMonster ) );
        }
        if( atc.m_bExtendMahotora ) {
          int mp =  atc.calcAbsorbMp ( targetMonster, this );
          _doMahotoraAttackDamage( mp, targetMonster, this );
        }
      }
    }
  }

  public DamageInfo calcDamageTension( DamageInfo damageInfo, int tension, AbilityParam skill ) {
    // Tension boosts everything except skills whose category and damage type are both 3. Zero
    // damage and zero tension stay unchanged.
    bool onTenshionValid = true;
    SkillParam targetSkill = null;
    if( skill != null ) {
      targetSkill = skill as SkillParam;
      if( targetSkill != null ) {
        onTenshionValid = ( targetSkill.m_category != 3 ||
                            targetSkill.m_damageType != 3 );
      }
    }

    if ( onTenshionValid && damageInfo.m_value != 0 && tension > 0 ) {
      damageInfo.m_tension = tension;
      // Tension level n reads entry n-1 of A_TENSION_UP_DATA. If its "mag" were 1.5, a 100 damage
      // hit would become 150, limited to 0 to 999999.
      Hashtable a_sub_tensionup = Config.A_TENSION_UP_DATA[tension-1] as Hashtable;
      if ( a_sub_tensionup != null ) {
        damageInfo.m_value = ZnUtils.limit( AScomp.toInt( Mathf.Round( damageInfo.m_value
                                                                      * AScomp.toFloat( a_sub_tensionup[ "mag" ] ) ) )
                                           , 0, 999999 );
      }
    }
    return damageInfo;
  }

  public DamageInfo calcDamageOffence( DamageInfo damageInfo, int tension,
                                      BattleMonster targetMons, AbilityParam skill, bool bSimulation ) {
    // A target with the metal body trait ignores the attacker's tension. The method is called on
    // the target, but it reads only its arguments.
    if ( ! targetMons.hasMetalBodyTrait() ) {
      damageInfo = targetMons.calcDamageTension( damageInfo, tension, skill );
    }
    return _abilityManager.calcDamageTraitOffence( damageInfo, targetMons, skill, bSimulation );
  }

  public DamageInfo calcDamageDefence( DamageInfo damageInfo, BattleMonster attackMons, AbilityParam ability ) {
    damageInfo = _abilityManager.calcDamageTraitDefence( damageInfo, attackMons, ability );
    damageInfo = m_profMons.m_equipStatus.calcEquipDamageCut( damageInfo, ability );
    damageInfo = calcDamageMetalBody( damageInfo, ability, attackMons.checkMetalKiller( damageInfo, this ) );
    // Gamble-body scaling applies only to non-reflected damage with no ability, which means plain
    // attacks.
    if ( ! damageInfo.m_bReflect && ability == null ) {
      damageInfo = calcGambleBodyDamage( damageInfo );
    }
    return damageInfo;
  }

  public DamageInfo calcDamageMetalBody( DamageInfo damageInfo, AbilityParam skill, bool bHasMetalKiller ) {
    // Metal handling applies to plain attacks and to skills of hierarchy 2 only. A metal killer on
    // the attacker skips the metal body reduction.
    bool is_min_damage_enable = true;
    if ( skill != null ) {
      is_min_damage_enable = ( skill.m_hierarchy == 2 );
    }

    if ( is_min_damage_enable ) {
      if ( ! bHasMetalKiller ) {
        damageInfo = _abilityManager.calcMetalBodyDamage( damageInfo );
      }

      // The tribe-metal bonus adds a fifth of max HP, at least 1: 23 max HP adds 4, and 3 max HP
      // adds 1.
      if ( SkillZangekiTribe.checkTribeMetal( this, skill ) ) {
        damageInfo.m_value += Mathf.Max( 1, _status.m_hpmax / 5 );
      }
    }

    return damageInfo;
  }

  public DamageInfo calcDamagePassiveSkill( DamageInfo damageInfo, BattleMonster targetMons, AbilityParam skill ) {
    int ret_damage = damageInfo.m_value;

    ArrayList aliveMonsters = _manager.getAliveMonsters( _division );
    ArrayList rivalMonsters = _manager.getAliveMonsters( m_rivalDivision );

    // The passive-skill formula is chosen by hierarchy and category. Combinations not listed, such
    // as a hierarchy 1 skill of category 1, leave the value as it is.
    if( skill == null ) {
      ret_damage = m_profMons.m_passiveSkill.calcPhysicalDamage( ret_damage, this, aliveMonsters, targetMons,
                                                                 rivalMonsters );
    }
    else {
      SkillParam skillParam = skill as SkillParam;
      if( skill.m_hierarchy == 1 ) {
        if ( skillParam.m_category == 0 ) {
          ret_damage = m_profMons.m_passiveSkill.calcSpellDamage( ret_damage, this,
                                                                  aliveMonsters, targetMons, rivalMonsters );
        }
        else if ( skillParam.m_category == 2 ||
              skillParam.m_category == 3 ||
               skillParam.m_category == 4 ) {
          ret_damage = m_profMons.m_passiveSkill.calcHealDamage( ret_damage, this,
                                                                 aliveMonsters, targetMons, rivalMonsters );
        }
      }
      else if( skill.m_hierarchy == 2 ) {
        if ( skillParam.m_category == 0 ) {
          ret_damage = m_profMons.m_passiveSkill.calcZangekiDamage( ret_damage, this,
                                                                    aliveMonsters, targetMons, rivalMonsters );
        }
      }
      else if( skill.m_hierarchy == 3 ) {
        if ( skillParam.m_category == 0 ) {
          ret_damage = m_profMons.m_passiveSkill.calcBreathDamage( ret_damage, this,
                                                                   aliveMonsters, targetMons, rivalMonsters );
        }
      }
      else if( skill.m_hierarchy == 5 ) {
        if ( skillParam.m_category == 0 ) {
          ret_damage = m_profMons.m_passiveSkill.calcTaigiDamage( ret_damage, this,
                                                                  aliveMonsters, targetMons, rivalMonsters );
        }
      }
    }

    // The result never goes below zero.
    damageInfo.m_value = Mathf.Max( ret_damage, 0 );
    return damageInfo;
  }

  public DamageInfo calcConditionPassiveSkill( DamageInfo damageInfo, int conditionId ) {
    int ret_damage = damageInfo.m_value;

    ArrayList aliveMonsters = _manager.getAliveMonsters( _division );
    ArrayList rivalMonsters = _manager.getAliveMonsters( m_rivalDivision );

    // Conditions 1 and 2 use the poison formula against the rivals, and 19 the Rihoimi formula
    // with the allies. Others pass through, with no clamp here.
    if( conditionId == 1 ||
        conditionId == 2 ) {
      ret_damage = m_profMons.m_passiveSkill.calcPoisonDamage( ret_damage, this, rivalMonsters );
    }
    else if( conditionId == 19 ) {
      ret_damage = m_profMons.m_passiveSkill.calcRihoimiDamage( ret_damage, this, aliveMonsters );
    }
    damageInfo.m_value = ret_damage;
    return damageInfo;
  }

  public DamageInfo calcDamageDeffenceSkill( DamageInfo damageInfo, AbilityParam skill ) {
    // The defender's condition defence, floored at zero.
    damageInfo = _conditionManager.calcDamageDeffence( damageInfo, skill );
    damageInfo.m_value = Mathf.Max( damageInfo.m_value, 0 );
    return damageInfo;
  }

  public DamageInfo calcDamagePassiveCut( DamageInfo damageInfo, BattleMonster fromMons, AbilityParam skill ) {
    bool bDamageCutEnable = true;
    // The passive cut applies to plain attacks, to abilities that are not SkillParam, and to
    // skills of category 0 or 1.
    SkillParam sp = ( skill != null ) ? skill as SkillParam : null;
    if ( sp != null ) {
      if ( !( sp.m_category == 0 ||
              sp.m_category == 1 ) ) {
        bDamageCutEnable = false;
      }
    }

    int ret_damage = damageInfo.m_value;
    if ( bDamageCutEnable ) {
      ArrayList aliveMonsters = _manager.getAliveMonsters( _division );
      ArrayList rivalMonsters = _manager.getAliveMonsters( m_rivalDivision );
      ret_damage = m_profMons.m_passiveSkill.calcDamageCut( ret_damage, fromMons, aliveMonsters, this, rivalMonsters );
    }

    damageInfo.m_value = Mathf.Max( ret_damage, 0 );
    return damageInfo;
  }

  public DamageInfo calcDamageLimit( DamageInfo damageInfo, AbilityParam skill ) {
    // Ability limits run first, then the display base value is updated. The skill's own cap, when
    // not -1, and the zero floor come after that update.
    damageInfo = _abilityManager.calcDamageLimit( damageInfo, skill );
    damageInfo.updateDispBaseDamageValue();

    //ダメージ上限チェック
    if ( skill != null && skill.m_damageLimit != -1 ) {
      damageInfo.m_value = Mathf.Min( damageInfo.m_value, skill.m_damageLimit );
    }

    //0未満にならないようにする
    damageInfo.m_value = Mathf.Max( damageInfo.m_value, 0 );

    return damageInfo;
  }

  public int reviseTraitMahotora( BattleMonster target, int damage, TraitParam trait, int limit ) {
    return _abilityManager.reviseTraitMahotora( target, damage, trait, limit );
  }

  public void addDamage( BattleMonster fromMons, DamageInfo dmg, int tension, bool bFlash, bool bKnockback, int hierarchy,
                        int numCombo = 1, bool bMessage = true, bool bNormal = false,
                        bool bZeroMiss = false, bool bDisableHomete = false ) {

    // Damage tagged with trait id 196, which _doMahotoraAttackDamage sets, still lands on a
    // monster that is not targetable or no longer alive.
    if( dmg.m_useTraitId != 196 && !m_bTargettableAlive ) return;

    // A critical flag on zero damage is dropped, so no critical event or effect follows.
    dmg.m_bCritical = ( dmg.m_bCritical && dmg.m_value != 0 );
    dmg.m_numCombo = numCombo;

    dmg.m_value = Mathf.Max( dmg.m_value, 0 );
    _aiProf.enableEnemyAI();
    // In tutorial battles, HP damage to a division-player monster stops one point short of death:
    // at 20 HP a 50 hit becomes 19, and at 1 HP it becomes 0 and counts as a miss.
    if ( _manager.m_bTutorialBattleMode && m_bDivPlayer && dmg.m_type == 0 ) {
      dmg.m_value = ZnUtils.min( dmg.m_value, m_hp - 1 );
      if ( dmg.m_value == 0 ) {
        attackedMiss( this, false, hierarchy, false );
        return;
      }
    }

    // A trait hit from a plain attack, or from an attacker with the KougekiHitchu flag that is not
    // reflected, runs the attacker's trait 208 and cancels the zero-miss display.
    if ( dmg.m_bTrait ) {
      bool invalid = dmg.m_bNormalAttack;
      invalid |= ( fromMons.m_bKougekiHitchu && !dmg.m_bReflect );
      if ( invalid ) {
        TraitBase trait = fromMons.getTrait( 208 );
        if ( trait != null ) {
          bZeroMiss = false;
          trait.execute();
        }
      }
    }
    // The attacker's flag is consumed on every call, whether or not it was used.
    fromMons.m_bKougekiHitchu = false;

    if ( bZeroMiss && dmg.m_type == 0 && dmg.m_value == 0 ) {
      attackedMiss( this, true, hierarchy, false );
    }
    else {
      // A critical opens the attacker's praise window with an icon delay of 24, unless praise is
      // turned off for this hit.
      if ( !bDisableHomete && dmg.m_bCritical ) {
        fromMons.startAcceptEvaluate( 24 );
      }
      bool bDamaged = false;
      int value = 0;
      switch( dmg.m_type ) {
        // Type 0 is HP damage. Death events and effects are raised by _addEffectHpDamage before HP
        // changes, so they can compare the old HP with the damage.
        case 0:
          bDamaged = true;
          int beforeHp = _status.m_hp;
          _addEffectHpDamage( fromMons, dmg, tension );
          _aiProf.noticeAttacked( fromMons );
          value = _damageHp( dmg );
          _manager.m_battleParam.addDamage( _division == 1, value );
          _manager.m_battleParam.addDamageInfo( this, dmg );
          dispatchEvent( new BattleEvent( "BATEVENT_MONSTER_DAMAGE", this, dmg.m_value ) );

          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }

          // Trait follow-ups run only for trait damage. A critical notifies both sides, but the
          // attacker only once when it hit itself.
          if ( dmg.m_bTrait ) {
            _abilityManager.haveHitHpDamage( fromMons, dmg, value - beforeHp );
            fromMons.doHitHpDamage( this );

            if ( dmg.m_bCritical ) {
              criticalDamage( fromMons, this );
              if ( fromMons != this ) {
                fromMons.criticalDamage( fromMons, this );
              }
            }
          }
          break;
        // Type 1 heals HP, 2 drains MP, 3 and 4 restore MP, 5 restores HP with the absorb look and
        // a sound, and 6 shows an invalid miss.
        case 1:
          value = _healHp( dmg.m_value );
          _addEffectHpMpHeal( value, true, false );
          break;
        case 2:
          bDamaged = true;
          _aiProf.noticeAttacked( fromMons );
          value = _damageMp( dmg.m_value );

          _hitEffect( _mcMons.m_collisionGlobalRect, value, dmg.m_resist, _status.m_hpmax, false,
                      dmg.m_bCritical, tension, true, dmg.m_dispBaseDamageValue, dmg.m_bSlayerDamage,
                      dmg.calcDispDamageRatio(), dmg.m_bReflect );
          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }
          break;
        case 3:
          value = _healMp( dmg.m_value );
          _addEffectHpMpHeal( value, false, false );
          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }
          break;
        case 4:
          value = _healMp( dmg.m_value );
          _addEffectHpMpHeal( value, false, true );
          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }
          break;
        case 5:
          value = _healHp( dmg.m_value );
          _addEffectHpMpHeal( value, true, true );
          _aiProf.noticeAttacked( fromMons );
          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }
          AsSoundManager.getInstance().playSe( 38 );
          break;
        case 6:
          _aiProf.noticeAttacked( fromMons );
          attackedMiss( this, true, hierarchy, true  );
          if ( bMessage ) {
            _setDamageMessage( this, fromMons, dmg );
          }
          break;
      }

      // Conditions and a Zaki mark are added only to a survivor. The Zaki mark makes m_bAlive
      // false until controlAft kills the monster.
      if ( m_bAlive ) {
        addConditionFromMonster( fromMons, dmg.m_aConditionId );
        if ( dmg.m_bExtendZaki ) {
          _effectManager.addEffect( _cretateZakiAttackEffect( fromMons ) );
          _bZaki = true;
        }
      }

      // Mahotora moves MP even when the target died from this hit.
      if( dmg.m_bExtendMahotora ) {
        int mp =  dmg.m_extendMahotoraAbsorbMp;
        _doMahotoraAttackDamage( mp, fromMons, this );
      }

      if( bKnockback ) {
        _knockBack( dmg, numCombo );
      }

      // Only damaging types play the damage motion, and not during modes that turn it off.
      if ( bDamaged && !_bNoDamageMotionMode ) {
        _setMode( _MODE_DAMAGE );
      }

      // Tension or a critical makes the death a rocket candidate; _checkDead still needs an enemy
      // and rockets enabled.
      _checkDead( dmg, dmg.m_killType, tension > 0 || dmg.m_bCritical );
      // A kill credits the attacker and reopens its praise window unless the hit was a plain
      // attack or praise is off. A plain hit that does not kill lets a split trait run.
      if ( _profMons.m_bDead ) {
        if ( !dmg.m_bNormalAttack && !bDisableHomete ) {
          fromMons.startAcceptEvaluate( 24 );
        }
        fromMons.m_status.m_kill++;
      }
      else if ( bNormal ) {
        TraitSplit split = findTraitByClass( 3 ) as TraitSplit;
        if ( split != null ) {
          split.splitExec();
        }
      }

      if ( dmg.m_bTrait ) {
        haveDamageEnd( fromMons, dmg );
        fromMons.doDamageEnd( this );
      }
    }
  }

  public void attackedMiss( BattleMonster fromMons, bool bZeroMiss, int hierarchy, bool bInvalid ) {
    // The display depends on the path. A normal miss of hierarchy 1 shows message 979; other
    // normal misses play the dodge and show 1000. A zero miss shows 979 for hierarchies 4 and 5
    // and 1001 otherwise. "/monster/" is replaced with the nick.
    if ( !m_bTargettableAlive ) return;

    _aiProf.noticeAttacked( fromMons );

    Sprite spr = _manager.m_battleParam.m_sprEffect;
    AsPoint pt = calcRandomDamageGlobalPos();
    _manager.m_effectManager.addEffect( new EffectMiss( spr, pt, _division, bInvalid ) );

    int se_id = m_bDivPlayer ? 24 : 128;
    AsSoundManager.getInstance().playSe( se_id, 1f, 2 );

    string str = string.Empty;
    if ( !bZeroMiss ) {
      if( hierarchy == 1 ) {
        str = MessageManager.getInstance().getMessage( 979 );
      }
      else {
        // The dodge direction takes whether this is division 0 and whether it stands lower
        // (greater y) than the attacker.
        _mcMons.avoidStart( _division == 0, ( m_posY > fromMons.m_posY ) );
        str = MessageManager.getInstance().getMessage( 1000 );
      }
    }
    else if ( hierarchy == 5 || hierarchy == 4 ) {
      str = MessageManager.getInstance().getMessage( 979 );
    }
    else {
      str = MessageManager.getInstance().getMessage( 1001 );
    }
    str = str.Replace( "/monster/", m_nick );
    _manager.addMessage( str );
  }

  public void absorbMiss( BattleMonster targetMons, bool bPlaySe ) {
    Sprite spr = _manager.m_battleParam.m_sprEffect;
    AsPoint pt = calcRandomDamageGlobalPos();
    // The miss effect uses the target's division for its look, while its position comes from this
    // monster's hit area.
    _manager.m_effectManager.addEffect( new EffectMiss( spr, pt, targetMons._division, false ) );

    if ( bPlaySe ) {
      int se_id = m_bDivPlayer ? 24 : 128;
      AsSoundManager.getInstance().playSe( se_id, 1f, 2 );
    }
  }

  public void reviveMiss() {
    Sprite spr = _manager.m_battleParam.m_sprEffect;
    AsPoint pt = calcRandomDamageGlobalPos();
    _manager.m_effectManager.addEffect( new EffectMiss( spr, pt, _division, false ) );
    
    string str = MessageManager.getInstance().getMessage( 1002 ); //復活なし
    str = str.Replace( "/monster/", m_nick );
    _manager.addMessage( str );
  }

  public int reflectEffect( BattleMonster fromMons, int type ) {
    // The effect is added to the attacker's manager. The returned frame count is what
    // hitAttackToTarget stores in m_frame.
    EffectReflect effect = new EffectReflect( this, type );
    fromMons.m_effectManager.addEffect( effect );
    AsSoundManager.getInstance().playSe( 218 );
    return effect.m_nextFrame;
  }

  //状態異常などダメージで死ぬ場合
  public void addDamagePoison( int damagePoint, int id ) {
    // Damage over time skips the attacker-side chain and defence traits: it gets only equipment
    // cut, the condition passive, the passive cut and ability limits. In tutorial battles it
    // cannot kill a division-player monster.
    if ( !m_bAlive ) return;

    if ( _manager.m_bTutorialBattleMode && m_bDivPlayer ) {
      damagePoint = ZnUtils.min( damagePoint, m_hp - 1 );
    }

    DamageInfo damageInfo = new DamageInfo( m_uniqId, m_uniqId, 0, damagePoint, 2 );
    damageInfo.m_conditionId = id;
    damageInfo.m_bSlipDamage = true;
    damageInfo.m_baseDamage = damageInfo.m_value;
    damageInfo = m_profMons.m_equipStatus.calcEquipDamageCut( damageInfo, null );
    damageInfo = calcConditionPassiveSkill( damageInfo, id );
    damageInfo = calcDamagePassiveCut( damageInfo, null, null );

    damageInfo = _abilityManager.calcDamageLimit( damageInfo, null );

    _manager.m_battleParam.addDamageInfo( this, damageInfo );

    Sprite spr = _manager.m_battleParam.m_sprEffect;
    AsPoint pt = calcRandomDamageGlobalPos();

    int dispRate = damageInfo.calcDispDamageRatio();
    _manager.m_effectManager.addEffect( new EffectHit( spr, pt, damageInfo.m_value, 1, _status.m_hpmax, _division,
                                                      false, false, 0, false,
                                                      damageInfo.m_dispBaseDamageValue,
                                                      damageInfo.m_bSlayerDamage, dispRate, damageInfo.m_bReflect ) );

    AsSoundManager.getInstance().playSe( 131 );
    dispatchEvent( new BattleEvent( "BATEVENT_MONSTER_DAMAGE", this, damageInfo.m_value ) );
    _damageHp( damageInfo );
    // The slip-damage hook runs before the death check, with killType 0 and no rocket.
    haveSlipDamageEnd( null, damageInfo );
    _checkDead( damageInfo, 0, false );
  }

  /// <summary>
  /// HP is forced to 0 and the damage total is set to max HP. dmgInfo is optional; _checkDead
  /// clones it only when it is given.
  /// </summary>
  public void dieInstantly( int killType, DamageInfo dmgInfo = null, BattleMonster fromMons = null ) {
    int se_id = m_bDivPlayer ? 18 : 19;
    AsSoundManager.getInstance().playSe( se_id );
    if ( dmgInfo != null ) {
      // The recorded DamageInfo is retagged as type 8 before it is stored.
      dmgInfo.m_type = 8;
      _manager.m_battleParam.addDamageInfo( this, dmgInfo );
    }
    _status.m_damage = _status.m_hpmax;
    _status.m_hp = 0;
    _checkDead( dmgInfo, killType, false );
  }

  public void dieInAction( int killType, bool bRocket = false, bool bMsg = false ) {
    // Only zeroes HP and stores the kill details on the current action, which must exist. The
    // death itself is processed when the action ends, in _controlModeAction.
    _status.m_hp = 0;
    _action.m_killType = killType;
    _action.m_bDeadRocket = bRocket;
    _action.m_bDeadMsg = bMsg;
  }

  protected bool _bShoot;
  protected MonsterShoot _shoot;
  public void shootInAction() {
    // When the current action ends, the monster goes to shoot mode instead of the death check.
    _bShoot = true;
  }

  public bool isAttackableTacticalForm( BattleMonster toMons ) {
    // A sky target can be hit only by a monster whose form is not 0, or by a close-remote one.
    // Targets on the ground can always be hit.
    if( toMons.m_bTacticalSky == false ) return true;
    return ( m_tacticalForm != 0 || m_bCloseRemote );
  }

  public bool isContactTacticalForm( BattleMonster toMons ) {
    // Contact needs both monsters to be sky or both not sky.
    return( m_bTacticalSky == toMons.m_bTacticalSky );
  }

  public bool isAttackablePos( BattleMonster toMons, float adjust=1 ) {
    return _checkAttackablePos( toMons.m_pos, toMons.m_collisionSize, adjust );
  }

  public float getAttackableDistance( BattleMonster toMons ) {
    // Half the summed collision sizes plus the attack distance, scaled by Interpolate.GetF over
    // the layer y between 317 and 512 with end values 0.70 and 1.
    float maxCollisionSize = toMons.m_collisionSize;
    float length = ( m_collisionSize + maxCollisionSize ) * 0.5f;

    float attackLength = ( length + _calcAttackDist() );
    attackLength *= Interpolate.GetF( 317, 512, 0.70f, 1, 0, (int)_pos.y );

    return attackLength;
  }

  public float getHpCautionRate() {
    int type;
    // AI command 2 reads entry 0 of A_HP_CAUTION_TBL; every other command reads entry 1.
    if( m_aiProf.m_aiCommand == 2 ) {
      type = 0;
    }
    else {
      type = 1;
    }

    float rate = AScomp.toFloat( Config.A_HP_CAUTION_TBL[ type ] );
    return rate;
  }

  public float getMpCautionRate() {
    return 0.5f;
  }


  //===============================================
  //==
  //== 戦闘状態
  //==
  //===============================================
  public bool isAttackMode() {
    int mode = _mode;
    if( mode == _MODE_ACTION ) {
      return true;
    }
    return false;
  }

  public bool isMarchMode() {
    return ( _mode == _MODE_MARCH );
  }

  public bool isDrag() {
    return( _mode == _MODE_DRAG || _mode == _MODE_DROP );
  }

  public bool isReadyAttackCarriage() {
    // Uses this monster's collision size for the carriage as well.
    CreatureCarriage carriage = _manager.getCarriage();
    return( _checkAttackablePos( carriage.m_pos, m_collisionSize ) );
  }
  public bool startDrag () {
    // Only division 0 can be dragged. An action that can be cancelled shows a cancel caption that
    // follows the monster.
    if ( m_bDraggable && m_division == 0 ) {
      if ( _action != null && _action.m_bDispCancel ) {
        Sprite layer = _manager.m_battleParam.getPrioritySpr( 109 );
        MovieClip icon = ResourceManager.getInstance().createResource( "effectCancelMc",
                                                                      "UserInterface/UI_ParadeMenu.swf" );
        EffectFollowMonsCaption cancel = new EffectFollowMonsCaption( icon, layer, _mcMons );
        _effectManager.addEffect( cancel );
      }
      _setMode( _MODE_DRAG );
      return true;
    }
    return false;
  }

  protected LandingCallback _cbLandingEnd;
  public void endDrag( LandingCallback cbEnd ) {
    // The landing callback is stored even when no drag is running. _endModeLanding calls it.
    _cbLandingEnd = cbEnd;
    if ( _mode == _MODE_DRAG ) {
      _setMode( _MODE_DROP );
    }
  }

  public void startDragFailed() {
    // _controlDragFailed advances the arc each frame, and _updateNormalSkyHeight adds its height
    // to the sky height.
    _bDragFailed = true;
    _dragFailedH = 0;
    _dragFailedSpeedH = _DRAG_FAILED_SPEED;
    AsSoundManager.getInstance().playSe( 35 );
  }

  public void startActionDelay() {
    _aiProf.startDelayCount();
  }

  public PosScale calcBottomPosScale( DisplayObjectContainer cbase ) {
    return _mcMons.calcBottomPosScale( cbase );
  }

  public void addEffectMystify() {
    PosScale posScale = _mcMons.calcBottomPosScale( _mcMons.m_sprFrontNorm );
    _effectManager.addEffect( new EffectMystify( _mcMons.m_sprFrontNorm, posScale.scale,
                                                 _manager.m_battleParam.m_bgInfo.m_mystifyType ) );
  }

  public float getDistanceFromFormation() {
    // The formation is stored without scroll, so the current scroll is added before measuring.
    AsPoint pt = new AsPoint( _formationPos.x + _manager.m_battleParam.m_bgInfo.m_scrollPos, _formationPos.y );
    return getDistancePos( pt );
  }

  public float getDistanceFromCarriage() {
    return getDistance( _manager.getCarriage() );
  }
  public float getXDistanceFromCarriage() {
    return getXDistance( _manager.getCarriage() );
  }

  public void addEmission( Emission emission ) {
    _aEmission.Add( emission );
  }
  public bool isExistEmission( Emission emission ) {
    // Membership test used before an emission is touched again, since _releaseEmission can remove
    // it at any time.
    if ( _aEmission == null ) return false;
    if( AScomp.indexOf( _aEmission, emission ) == -1 ) {
      return false;
    }
    return true;
  }

  //------------ ダメージ用のランダム座標 ------------
  public AsPoint calcRandomDamageGlobalPos() {
    // A random point inside the collision rectangle, used to spread damage and miss numbers.
    return( MonsterCommon.calcRandomRectPos( _mcMons.m_collisionGlobalRect ) );
  }

  //===============================================
  //==
  //== アビリティ情報
  //==
  //===============================================
  public ArrayList getAvailableSkillAry() {
    return _abilityManager.getAvailableSkillAry();
  }
  public ArrayList getAvailableTraitAry() {
    return _abilityManager.getAvailableTraitAry();
  }
  public TraitBase findTraitByClass( int classType ) {
    return _abilityManager.findTraitByClass( classType );
  }
  public ArrayList findTraitAryByClass( int classType ) {
    return _abilityManager.findTraitAryByClass( classType );
  }
  public ArrayList findTraitAryByType( int type ) {
    return _abilityManager.findTraitAryByType( type );
  }
  public bool isKougekiHitchu() {
    // Tells whether trait 208 is present. m_bKougekiHitchu is a separate one-shot flag that
    // addDamage consumes.
    return !( _abilityManager.getTrait( 208 ) == null );
  }

  public bool m_bKougekiHitchu {
    get {
      return _bKougekiHitchu;
    }
    set {
      _bKougekiHitchu = value;
    }
  }

  public bool isExistHappyEffect() {
    return ( _effectHappy != null && _effectManager.isExist( _effectHappy ) );
  }
  public bool isExistHometeEffect() {
    return( _effectHomete != null && _effectHomete.m_bDisp );
  }
  public int getTensionValue() {
    return 0;
  }

  public AsPoint calcTopIconGlobalPos() {
    return _mcMons.calcTopIconGlobalPos();
  }
  public AsPoint calcTopEffectGlobalPos() {
    return _mcMons.calcTopEffectGlobalPos();
  }


  //===============================================
  //==
  //== アイテムユーザーインターフェース
  //==
  //===============================================
  public bool bCanUseItem( int itemCategory, int itemId ) {
    // Forbidden or excluded monsters accept no item. Consumables are checked by category: 0, 1 and
    // 7 need life, 2 and 3 need missing HP or MP, 6 needs one of the item's conditions, 4 needs
    // room for tension, and 5 needs a revivable monster. Any other category is refused.
    if( _bItemForbid || isExclude() ) return false;

    switch( itemCategory ) {
      case 0: {
        ProfileItemConsume item = ProfileSystem.m_pItemDataManager.getItemObjectFromId( itemCategory, itemId )
                                  as ProfileItemConsume;
        // For category 0 the item lookup must return a ProfileItemConsume, because
        // m_consumeCategory is read without a null check.
        switch( item.m_consumeCategory ) {
          case 0:
          case 1:
          case 7:
            return m_bAlive;
          case 2:
            return ( m_bAlive && m_hp < m_hpMax );
          case 3:
            return ( m_bAlive && m_mp < m_mpMax );
          case 6:
            bool bRecoverCond = false;
            foreach( int cond in item.m_aConditionId ) {
              bRecoverCond = isCondition( cond );
              if( bRecoverCond ) break;
            }
            return ( m_bAlive && bRecoverCond );
          case 4:
            return ( m_bAlive && _tensionValue < Config.TENSION_UP_VAL_MAX );
          case 5:
            return m_bRevivable;
        }
        break;
      }
      case 4: {
        return m_bAlive;
      }
    }

    return false;
  }


  //===============================================
  //==
  //== 遷移
  //==
  //===============================================
  public void procGameEnd() {
    // Only moving or acting modes are stopped. Drag, dead, coffin and the others keep running
    // while emissions, abilities, AI, conditions, tension and exclusion are shut down.
    switch( _mode ) {
      case _MODE_MARCH:
      case _MODE_ATTACK_APPROACH:
      case _MODE_ACTION:
      case _MODE_CARRIAGE_APPROACH:
      case _MODE_FIGHT:
        _setMode( _MODE_STOP );
        break;
      default: break;
    }
    _releaseAllEmission();
    _abilityManager.gameEnd();
    _aiProf.setAIType( -1 );
    _conditionManager.clearCondition();
    clearTension();
    _excludeEndFrame = -1;
  }


  //===============================================
  //==
  //== 緊張
  //==
  //===============================================
  protected int _temperTimeFrmae;

  protected int _tensionValue;
  protected int _reserveTensionValue;
  protected bool _bReserveClearTension;

  protected EffectTension _effectTension;

  public void addTension( int val ) {
    // Tension is ignored once the monster is dead. A reserved clear is applied first, so the new
    // value starts from 0, and the sum is limited: with a maximum of 4, 2 plus 3 becomes 4.
    if ( !m_bAlive ) return;
    if ( _bReserveClearTension ) {
      clearTension();
    }

    int next_val = ZnUtils.limit( _tensionValue + val, 0, Config.TENSION_UP_VAL_MAX );

    // The effect is rebuilt only when the value changes. Gaining tension breaks a bad-temper
    // action by switching to accept-now.
    if ( _tensionValue != next_val ) {
      _tensionValue = next_val;
      _updateTensionEffect();
      
      if ( m_bTension ) {
        AsSoundManager.getInstance().playSe( 67 );
        if ( m_bBadTemper ) {
          _setMode( _MODE_ACCEPT_NOW );
        }
      }
    }
    
  }

  public void reserveAddTension( int val ) {
    // Reserved tension is added at the next mode change through _checkReserveAddTension.
    _reserveTensionValue = ZnUtils.limit( _reserveTensionValue + val, 0, Config.TENSION_UP_VAL_MAX );
  }

  protected void _checkReserveAddTension() {
    if ( _reserveTensionValue > 0 ) {
      addTension( _reserveTensionValue );
    }
    _reserveTensionValue = 0;
  }

  public void clearTension() {
    // Also cancels any reserved clear.
    _bReserveClearTension = false;

    if( _tensionValue > 0 ) {
      _tensionValue = 0;
      _updateTensionEffect();
    }
  }

  public void reserveClearTension() {
    // Does nothing when the tension cooldown is off. A clear is reserved only when tension is
    // currently positive, and it is spent at the next addTension or mode change.
    if( m_bTensionCooldown ) {
      _bReserveClearTension = m_bTension;
    }
  }


  //===============================================
  //==
  //== チュートリアル用
  //==
  //===============================================
  protected EffectInStayOut _effectTutoArrow;

  public void setTutorialArrow( bool bVisible, string title ) {
    // The arrow is created once. Hiding plays the out animation and forgets the effect, which
    // stays with the effect manager.
    if( bVisible ) {
      if( _effectTutoArrow == null ) {
        string SWF_EVENT = "Event/howToWindow.swf";
        string LINK_GAGE = "CatchArrowMc";

        MovieClip mcArrow = ResourceManager.getInstance().createResource( LINK_GAGE, SWF_EVENT );
        TextControl.setText( mcArrow.getChildByTree( "textMc.textDt" ), title );

        _effectTutoArrow = new EffectInStayOut( mcArrow, _mcMons.m_sprCaption );
        _effectManager.addEffect( _effectTutoArrow );
        _effectTutoArrow.playIn();
      }
    }
    else {
      if( _effectTutoArrow != null ) {
        _effectTutoArrow.playOut();
        _effectTutoArrow = null;
      }
    }
  }


  //===============================================
  //==
  //== ほめる
  //==
  //===============================================
  protected bool _bWarningDisp;
  protected EffectInStayOut _effectWarning;
  protected bool _bLimitPosition;
  protected EffectHappy _effectHappy;

  protected int _evaluateFrame;
  protected int _numPraises;
  protected int _praiseFrame;
  protected int _hometeDispDelay;
  protected int _praiseProductionFrame;

  public void startAcceptEvaluate( int effectDelay ) {
    // Only a living division-player monster without condition 3 opens the window, and only while
    // the manager allows it. The icon delay is taken only when no window is open, so a repeated
    // trigger extends the window without restarting the delay.
    if ( m_bDivPlayer && m_bAlive && !( isCondition( 3 )) && _manager.m_bHometeEnable ) {
      dispatchEvent( new BattleEvent( "BATEVENT_HOMETE", null, null ) );
      if( _evaluateFrame == 0 ) {
        _hometeDispDelay = effectDelay;
      }
      _evaluateFrame = Config.MONSTER_EVALUATE_FRAME;
    }
  }

  public void endAcceptEvaluate() {
    _evaluateFrame = 0;
    if( _effectHomete != null ) {
      _effectHomete.setDisp( false );
    }
  }

  public bool praise() {
    // Praise needs an open window. It closes the window, plays the praise effect, starts the wait
    // before the happy effect and a 30-frame depth boost, pauses the battle for 30 and heals.
    if ( m_bDivPlayer && m_bAcceptEvaluate ) {
      endAcceptEvaluate();
      Sprite layer = _manager.m_battleParam.getPrioritySpr( 110 );
      _effectManager.addEffect( new EffectPraise( _mcMons, layer ) );
      _praiseFrame = Config.MONSTER_PRAISE_WAIT_FRAME;
      _praiseProductionFrame = 30;
      AsSoundManager.getInstance().playSe( 78 );
      dispatchEvent( new BattleEvent( "BATEVENT_INSTANT_PAUSE", 30, null ) );

      _praiseHeal();
      return true;
    }
    return false;
  }

  protected void _praiseHeal() {
    if ( m_bDivPlayer ) {
      // Heals 5% of max HP, rounded down, plus a random -3 to 3, then limited to 5 to 15. 200 max
      // HP gives 10 ± 3, 500 gives 25, which caps at 15, and 40 gives 2, which rises to 5.
      int value = (int)Mathf.Floor( m_hpMax / 100.0f * 5f );
      value += ZnRandom.globalInstance().getRange16( -3, 3 );
      value = Mathf.Max( Mathf.Min( value, 15 ), 5 );
      DamageInfo dmg = new DamageInfo( m_uniqId, m_uniqId, 1, value, 0 );
      addDamage( this, dmg, 0, false, false, -1, 1, true, false, false, false );
    }
  }

  public void changeMc( ProfileMonster target, bool bMess = true ) {
    // A null target restores the monster's own species. Skills are rebuilt because the displayed
    // profile decides them. Message 1003 names the copied species and 1004 announces the return.
    _mcMons.changeMc( target != null ? target.m_speciesId : _profMons.m_profSpecies.m_speciesId );
    _mosyasuProfile = target;
    _status.changeMosyasu();
    _abilityManager.releaseSkill();
    _abilityManager.createSkill();

    if ( !bMess ) return;

    MessageManager msgMgr = MessageManager.getInstance();
    string msg;
    if ( target != null ) {
      msg = msgMgr.getMessage( 1003 );
      msg = msg.Replace( "/monster/", _profMons.m_nick );
      msg = msg.Replace( "/target/", target.m_profSpecies.m_name );
    }
    else {
      msg = msgMgr.getMessage( 1004 );
      msg = msg.Replace( "/monster/", _profMons.m_nick );
    }
    _manager.addMessage( msg );
  }

  protected bool _bEndMosyasuMode;
  protected bool _bReserveEndMosyasu;

  public bool endMosyasu() {
    // Returns true only when the change back happens at once. During a drag it ends the drag and
    // defers; in modes that do not allow it, it defers until _setMode sees _bReserveEndMosyasu.
    if ( _mosyasuProfile == null ) return false;

    if ( _mode == _MODE_DRAG ) {
      _manager.endDrag();
      _bReserveEndMosyasu = true;
      return false;
    }

    if ( !_bEndMosyasuMode ) {
      _bReserveEndMosyasu = true;
      return false;
    }

    _endMosyasu( true );
    return true;
  }

  protected void _endMosyasu( bool bMess ) {
    if ( _mosyasuProfile == null ) return;

    // The current motion label is saved and played again after the clip swap, so the animation
    // does not jump.
    string beforeMotion = _mcMons.m_motionLabel;
    EffectSmoke effect = new EffectSmoke( this );
    _effectManager.addEffect( effect );
    changeMc( null, bMess );
    setMotionLog( beforeMotion );
    AsSoundManager.getInstance().playSe( 80 );
  }

  public void startBasirura( int frame ) {
    // Stores the exclusion length and starts the Basirura shoot. setExclude runs only when that
    // shoot ends.
    _reserveExcludeEndFrame = frame;
    _setMode( _MODE_BASIRURA );
  }

  public void setExclude( int frame ) {
    // Hides the monster and cuts it off from targeting, dragging, collision, scroll and AI.
    // _controlExclude counts the frames down.
    m_bExclude = true;
    _excludeEndFrame = frame;
    _reserveExcludeEndFrame = -1;
    _mcMons.alpha = 0;
    _bNoTargetMode = true;
    _bNoDragMode = true;
    _bNoCollisionMode = true;
    _bScrollFollow = false;
    _bLimitPosition = false;
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;
  }

  public void excludeCountStop() {
    // With both counts at -1, the exclusion never ends by itself.
    m_bExclude = true;
    _reserveExcludeEndFrame = -1;
    _excludeEndFrame = -1;
  }
  public void conditionMessage( int conditionId ) {
    string sting = string.Empty;
    // Only conditions 10 and 11 show a floating message, message 1005.
    switch( conditionId ) {
      case 10:
      case 11:
        sting = MessageManager.getInstance().getMessage( 1005 );
        break;
    }
    if ( sting != string.Empty ) {
      EffectMonsMessage effect_mess = new EffectMonsMessage( this, _manager.m_battleParam.m_sprEffectFront,
                                                            sting, 0, Config.CONDITION_MSG_FRAME );
      _manager.m_battleParam.m_effectManager.addEffect( effect_mess );
    }
  }

  public void scoutAppearanceup( Sprite effLayer = null ) {}

  public void useItemHealHp( int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng ) {
    // Heals numUse times, then shows the HP actually gained, measured before and after, rather
    // than healVal times numUse.
    int dispValue = m_hp;
    int value = healVal;
    for ( int count = 0; count < numUse; count++ ) {
      _healHp( value );
    }
    int showValue = m_hp - dispValue;
    _useItemEffect( 0, showValue, effParent, effMng, true );
  }

  public void useItemHealMp( int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng ) {
    int dispValue = m_mp;
    for ( int count = 0; count < numUse; count++ ) {
      _healMp( healVal );
    }
    int showValue = m_mp - dispValue;
    _useItemEffect( 1, showValue, effParent, effMng, true );
  }

  public void useItemCure( ArrayList aCondId, int healVal, int numUse, DisplayObjectContainer effParent,
                          EffectManager effMng ) {
    for( int count = 0; count < numUse; count++ ) {
      foreach( int id in aCondId ) {
        removeCondition( id );
      }
    }
    // A healVal of -1 skips the heal, and the -1 passes on so _useItemEffect shows no number.
    int dispValue = -1;
    if( healVal != -1 ) {
      dispValue = m_hp;
      for( int count = 0; count < numUse; count++ ) {
        _healHp( healVal );
      }
      dispValue = m_hp - dispValue;
    }
    _useItemEffect( 2, dispValue, effParent, effMng, true );
  }

  public void useItemTensionUp( int tension, int numUse, DisplayObjectContainer effParent, EffectManager effMng ) {
    addTension( tension );
  }

  public void useItemRevival( int healVal, int numUse, DisplayObjectContainer effParent, EffectManager effMng ) {
    // Only a coffin can be revived. The clip is drawn at once so the effect below reads the
    // revived position.
    if( _bCoffin ) {
      _revived( healVal );
      _mcMons.draw();

      if( effParent != null ) {
        PosScale posScale = calcBottomPosScale( null );
        EffectRevive effect = new EffectRevive( effParent, posScale.pos, posScale.scale );
        effMng.addEffect( effect );
      }

      _useItemEffect( 0, m_hp, effParent, effMng, false );
    }
  }

  public int getMpMax() {
    return m_mpMax;
  }

  public int getMpNow() {
    return m_mp;
  }

  public void setCalcFormationPosCallback( CalcFormationCallback func ) {
    _cbCalcFormationPos = func;
  }


  //===============================================
  //==
  //== 特性の効果
  //==
  //===============================================
  public void updateSkillPermit( ProfileMonsterSkill targetSkill, bool enable ) {
    _abilityManager.updateSkillPermit( targetSkill, enable );
  }

  public void dispTraitName( string name ) {
    if( _effectManager == null ) return;
    // One message effect is reused while it is alive, and each name is queued into it.
    if( !( _effectManager.isExist( _effectMonsTraitMessage ) ) ) {
      _effectMonsTraitMessage = new EffectMonsTraitMessage( this, _manager.m_battleParam.m_sprEffectFront, 0,
        Config.CONDITION_MSG_FRAME );
      _effectManager.addEffect( _effectMonsTraitMessage );
    }
    _effectMonsTraitMessage.insertMessage( name );
  }

  public void dispTraitEffect( string swf ) {
    // A new target effect is made only when the previous one has ended; while it lives, swf is
    // ignored.
    if ( !( _effectManager.isExist( _effectTraitTarget ) ) ) {
      _effectTraitTarget = new EffectTraitTarget ( this, swf );
      _effectManager.addEffect( _effectTraitTarget );
    }
  }

  public delegate void getTraitCallback( TraitBase a );
  public void notifyTraitHitTiming( ArrayList aTraitId ) {
    // Names with no trait on this monster stop the loop early, as _foreachTrait returns at the
    // first missing trait.
    _foreachTrait( aTraitId, ( traitBase ) => {
      traitBase.notifyHitTiming( null );
    } );
  }

  public void notifyTraitStartTiming( ArrayList aTraitId ) {
    _foreachTrait( aTraitId, ( traitBase ) => {
      traitBase.notifyStartTiming( null );
    } );
  }
  
  public bool hasMetalBodyTrait() {
    return _abilityManager.hasMetalBody();
  }
  
  public bool hasMetalKillerTrait() {
    return _abilityManager.hasMetalKiller();
  }
  
  public void dispPhysicalAttackTraitName() {
    ArrayList aTrait = _abilityManager.getAvailableTraitAry();

    // Only traits of type 5 are notified.
    ArrayList aOrder = new ArrayList( new int[]{
      5
    });

    foreach ( TraitBase trait in aTrait ) {
      if ( AScomp.indexOf( aOrder, trait.m_param.m_traitType ) == -1 ) continue;
      trait.notifyStartTiming( null );
    }
  }

  public float calcAddLotTraitBonus( AbilityParam param ) {
    // Bonuses multiply, starting at 1: traits returning 1.2 and 1.5 give 1.8.
    float ret = 1;
    foreach ( TraitBase trait in _abilityManager.getAvailableTraitAry() ) {
      ret *= trait.calcAddLotTraitBonus( param );
    }
    return ret;
  }

  public float calcAddConditionBonusByResistIds ( ArrayList aResistId ) {
    // Bonuses add over every trait and every resist id.
    float ret = 0;
    foreach ( TraitBase trait in _abilityManager.getAvailableTraitAry() ) {
      foreach( int resistId in aResistId ) {
        ret += trait.calcAddConditionBonusByResistId( resistId );
      }
    }
    return ret;
  }

  public float calcDecConditionGuardByResistIds ( ArrayList aResistId ) {
    float ret = 0;
    // Guard chance sums the type 13 traits and the equipment.
    ArrayList aTrait = _abilityManager.findTraitAryByType( 13 );
    foreach( TraitBase guardTrait in aTrait ) {
      ret += guardTrait.calcDecConditionGuardByResistIds( aResistId );
    }
    ret += m_profMons.m_equipStatus.calcEquipGuardProb( aResistId );

    return ret;
  }
  public void dispDecConditionGuard ( bool bSuccess ) {
    ArrayList aTrait = _abilityManager.findTraitAryByType( 13 );
    foreach ( TraitGuardProbability guardTrait in aTrait ) {
      guardTrait.disp( bSuccess );
    }
  }

  public int calcTraitBonusNeedMp( int needMp, SkillBase skill ) {
    // Each trait gets the previous trait's result, so the order of the available traits decides
    // the result.
    foreach ( TraitBase trait in _abilityManager.getAvailableTraitAry() ) {
      needMp = trait.calcNeedMp( needMp, skill );
    }
    return needMp;
  }

  public int calcTraitBonusExpendMp( int expendMp, SkillBase skill ) {
    foreach ( TraitBase trait in _abilityManager.getAvailableTraitAry() ) {
      expendMp = trait.calcExpendMp( expendMp, skill );
    }
    return expendMp;
  }

  public TraitBase getTrait( int id ) {
    return _abilityManager.getTrait( id );
  }

  public bool checkTraitBadTemper() {
    return _abilityManager.checkBadTemper();
  }

  public bool checkTraitGambleBody() {
    return _abilityManager.checkGambleBody();
  }

  public DamageInfo calcGambleBodyDamage( DamageInfo damageInfo ) {
    return _abilityManager.calcGambleBodyDamage( damageInfo );
  }
  /// <summary>
  /// Stops at the first id with no trait, so later ids in the list are not visited.
  /// </summary>
  protected void _foreachTrait( ArrayList aTraitId, getTraitCallback traitFunc ) {
    if ( _abilityManager == null ) return;

    foreach( int id in aTraitId ) {
      TraitBase trait = _abilityManager.getTrait( id );
      if( trait == null ) return;
      traitFunc( trait );
    }
  }

  public float calcBadConditionHealFrameScale( float scale ) {
    return _abilityManager.calcBadConditionHealFrameScale( scale );
  }

  public bool checkMetalKiller( DamageInfo dmgInfo, BattleMonster tagetMonster ) {
    return _abilityManager.checkMetalKiller( dmgInfo, tagetMonster );
  }
  
  public bool checkSkillValid( int skillId ) {
    return _abilityManager.checkSkillValid( skillId );
  }
  
  //===============================================
  //==
  //== 作戦
  //==
  //===============================================
  private void _releaseStrategyGuide() {
    if ( _operationsBalloonMc != null && _operationsBalloonMc.parent != null ) {
      _operationsBalloonMc.parent.removeChild( _operationsBalloonMc );
    }
    _operationsBalloonMc = null;
  }

  private void _controlStrategyGuide() {
    // The balloon is scaled by the inverse of its ancestors' x scales so its on-screen size stays
    // the same: a parent scale of 2 gives 0.5.
    if ( _operationsBalloonMc != null && _operationsBalloonMc.parent != null ) {
      float fix = 1 / _calcTotalScale( _operationsBalloonMc );//スケール
      _operationsBalloonMc.scaleY = fix;
      _operationsBalloonMc.scaleX = fix;

      //--減らす
      if ( 0 < _dispStrategyGuideFrameCountdown ) {
        _dispStrategyGuideFrameCountdown--;
      }

      //--隠す
      if ( _dispStrategyGuideFrameCountdown <= 0
           && !_operationsBalloonMc.isPlaying && _operationsBalloonMc.currentLabel != "end" ) {
        ZnUtils.playLabel( _operationsBalloonMc, "end" );
      }

      //--削除
      if ( _operationsBalloonMc.parent != null
           && !_operationsBalloonMc.isPlaying && _operationsBalloonMc.currentLabel == "end" ) {
        _operationsBalloonMc.parent.removeChild( _operationsBalloonMc );
      }
    }
  }

  public void decideStrategyGuide( int nextStrategyId ) {
    // The balloon clip is created once and reused.
    if ( _operationsBalloonMc == null ) {
      _operationsBalloonMc = ResourceManager.getInstance().createResource( "OperationsBalloonMc",
                                                                          "UserInterface/UI_ParadeMenu.swf" );
    }
    //--吹き出しを表示
    if ( _operationsBalloonMc.parent == null ) {
      _mcMons.m_sprCaption.addChild( _operationsBalloonMc );
    }

    //--アセットのText切り替え
    int[] stGuide = { 2109, 2108, 2110, 2111, 2112, 2113 };
    DisplayObject tfd = _operationsBalloonMc.getChildByTree( "operationsBalloonAnimMc.operationsTextMc.textMc" );
    // The text comes from the profile's m_strategy, which changeStrategy sets, and it must be
    // between 0 and 5 to index stGuide.
    TextControl.setIdText( tfd, stGuide[m_profMons.m_strategy] );

    //--ランク表示、ラベル設定
    DisplayObject mcRank = _operationsBalloonMc.getChildByTree( "operationsBalloonAnimMc.rankMc" );
    ZnUtils.StopLabel( mcRank, MonsterCommon.A_LABEL_RANK[ m_profMons.m_rank ] );

    //--テキストフィールド更新
    DisplayObject tfName = _operationsBalloonMc.getChildByTree( "operationsBalloonAnimMc.nameLvMc.textDt" );
    TextControl.setText( tfName, Printf.printf( "%s Lv:%d", m_profMons.m_nick, m_profMons.m_level ) );

    ZnUtils.playLabel( _operationsBalloonMc, "in" );

    //--表示カウント
    _dispStrategyGuideFrameCountdown = 60;
  }

  public void openCloseStrategyGuide( bool open ) {
    if ( open ) {
      AsSoundManager.getInstance().playSe( 17 );
    }
  }

  public void changeStrategy( int strategyId ) {
    //--作戦変更
    int prevStrategyId = m_aiProf.m_aiCommand;
    // The AI thinking is reset only when the command actually changes. The profile keeps the
    // choice.
    m_aiProf.m_aiCommand = strategyId;

    if ( prevStrategyId != m_aiProf.m_aiCommand ) {
      m_aiProf.resetAIThink();
    }

    m_profMons.m_strategy = strategyId;
  }

  private float _calcTotalScale( DisplayObject target ) {
    float res = 1f;
    // Multiplies the x scales of the ancestors only, not the target's own scale.
    while ( target.parent != null ) {
      res *= target.parent.scaleX;
      target = target.parent;
    }
    return res;
  }

  public bool getAlive() {
    return m_bAlive;
  }

  public int getHpNow() {
    return m_hp;
  }

  public int getHpMax() {
    return m_hpMax;
  }

  //===============================================
  //==
  //== 内部ルーチン
  //==
  //===============================================
  protected void _initParam() {
    _moveFluctuationX = 0;
    _moveFluctuationY = 0;

    _action = null;
    _bShoot = false;

    _bDeadRocket = false;
    _knockBackDist = 0;

    _evaluateFrame = 0;
    _numPraises = 0;
    _praiseProductionFrame = 0;

    _mosyasuProfile = null;

    _bExclude = false;
    _excludeEndFrame = -1;
    _reserveExcludeEndFrame = -1;

    _eatCursorPhase = -1;

    _clearLevelupInfo();

    // Enemies face the other way.
    _mcMons.m_bFlipX = m_bDivEnemy;
    _initFilter();

    _skyFluctuation = 0;
    _updateNormalSkyHeight();

    _breathAngle = _mcMons.calcBreathAngle();

    // The pinch, praise and, for enemies, target marker effects live for the whole battle and are
    // added before the first mode starts.
    _effectPinch = new EffectPinch( _mcMons.m_sprDamMark );
    _effectManager.addEffect( _effectPinch );
    _bPinchFilter = false;

    _effectHomete = new EffectHomete( this, _manager.m_battleParam.getPrioritySpr( 110 ) );
    _effectManager.addEffect( _effectHomete );

    _effectTargetMarker = null;
    if( m_bDivEnemy ) {
      _effectTargetMarker = new EffectTargetMarker( _mcMons, _manager.m_battleParam.getPrioritySpr( 11 ) );
      _effectManager.addEffect( _effectTargetMarker );
    }


    _aCollisionList = new ArrayList();

    _reboundAccel = new AsPoint();

    _tensionValue = 0;
    _reserveTensionValue = 0;
    _bReserveClearTension = false;
    // Builds the tension display from zero. addTension then adds the profile's starting tension,
    // which it ignores if m_bAlive is false at this point.
    _updateTensionEffect();

    _bTrainMode = false;

    _bSkipResistSimulation = false;

    addTension( _profMons.m_initTension );

    _status.reset();

    _updatePinch( false );

    _bSelectedPauseMenu = false;
    // The first mode is coffin for a dead player-side monster and march for any other.
    if( !_bCoffin ) {
      _setMode( _MODE_MARCH );
    }
    else {
      _setMode( _MODE_COFFIN );
    }
  }

  protected void _initFilter() {}

  protected void _startRequstAction( AIRequestData requestData ) {
    // Maps AI action codes onto modes. Code 5, close attack, is ignored by remote forms; code 6,
    // remote attack, only works for remote or close-remote ones. Codes 5, 6 and 7 may become a
    // bad-temper action, and code 7 also starts the pre-chant.
    switch ( requestData.m_action ) {
      case 2:
        _setMode( _MODE_MARCH );
        break;
      case 13:
        _setMode( _MODE_FIGHT );
        break;
      case 4:
        _targetId = requestData.m_targetId;
        _setMode( _MODE_ATTACK_APPROACH );
        break;
      case 5: {
        if( m_bTacticalRemote ) {
          break;
        }

        bool bIsBadTemper = doBadtemper() && checkTraitBadTemper();
        if( bIsBadTemper ) {
          _setMode( _MODE_ACTION );
          _action = _createAction( requestData, true );
        }
        else {
          _setMode( _MODE_ACTION );
          _action = _createAction( requestData, false );
        }
        break;
      }
      case 6: {
        if ( !m_bTacticalRemote && !m_bCloseRemote ) {
          break;
        }

        bool bIsBadTemper = doBadtemper() && checkTraitBadTemper();
        if( bIsBadTemper ) {
          _setMode( _MODE_ACTION );
          _action = _createAction( requestData, true );
        }
        else {
          _setMode( _MODE_ACTION );
          _action = _createAction( requestData, false );
        }
        break;
      }
      case 7: {
        bool bIsBadTemper = doBadtemper() && checkTraitBadTemper();
        _setMode( _MODE_ACTION );
        _action = _createAction( requestData, bIsBadTemper );
        _manager.preChant( this );
        break;
      }
      case 8: {
        _setMode( _MODE_CARRIAGE_APPROACH );
        break;
      }
      case 9: {
        _setMode( _MODE_ACTION );
        _action = _createAction( requestData, false );
        break;
      }
      case 3: {
        // The escape message is shown only when the carriage attack did not succeed.
        _bEscapeAftCarriageAttack =  !requestData.m_attackResult;
        _setMode( _MODE_ESCAPE );
        break;
      }
      case 12: {
        // Action 12 reuses m_targetId as the metal dash id. The dash happens only when the clip
        // has the matching motion.
        _aiRequestParam = requestData.m_targetId;
        if ( isExistMetalDashMotion() ) {
          _setMode( _MODE_METAL_DASH );
        }
        break;
      }
      case 0: {
        _setMode( _MODE_ACCEPT_NOW );
        break;
      }
    }
  }

  protected MonsterAction _createAction( AIRequestData requestData, bool bBad ) {
    MonsterAction action = null;

    // A trait that forces a skill wins over everything, then bad temper, then the requested code.
    // Codes other than 5, 6, 7 and 9 return null.
    TraitUseSkill useSkill = _abilityManager.checkSkillAction();
    if( useSkill != null ) {
      return new MonsterSkillByTrait( this, useSkill.getSkill(), useSkill.getTargetId(), useSkill );
    }

    if( bBad ) {
      return new MonsterBadtemper( this );
    }

    switch( requestData.m_action ) {
      case 5: {
        action = new MonsterCloseAttack( this, requestData.m_targetId );
        break;
      }
      case 6: {
        TraitDouble doubled = findTraitByClass( 2 ) as TraitDouble;
        //Double系能力で連続攻撃中を取得
        bool bDoubled = ( doubled != null && doubled.getRestCount() > 0 );
        action = new MonsterRemoteAttack( this, requestData.m_targetId, bDoubled );
        break;
      }
      case 7: {
        action = new MonsterSkill( this, (SkillBase)requestData.m_skill, requestData.m_targetId );
        // Skill actions are registered with the manager as they are created.
        _manager.addSkillArray( this );
        break;
      }
      case 9: {
        action = new MonsterCarriageAttack( this, m_manager.getCarriage() );
        break;
      }
    }
    

    return action;
  }

  //------------ 状態 ------------
  protected int _mode;
  protected void _setMode( int mode, bool bForce = false ) {
    // bForce re-enters the current mode. The old mode's end hook runs first, then the shared
    // cleanup, then the new mode's start hook.
    if( _mode != mode || bForce ) {
      switch( _mode ) {
        case _MODE_ACTION: _endModeAction(); break;
        case _MODE_DROP: _endModeDrop(); break;
        case _MODE_LANDING: _endModeLanding(); break;
        case _MODE_DEAD: _endModeDead(); break;
        case _MODE_SHOOT: _endModeShoot(); break;
        case _MODE_ATTACK_APPROACH: _endModeAttackApproach(); break;
        case _MODE_CARRIAGE_APPROACH: _endModeCarriageApproach(); break;
        case _MODE_EAT_CURSOR: _endModeEatCursor(); break;
        default: break;
      }

      _mcMons.avoidStop();

      // Reserved tension changes and a deferred Mosyasu end are applied at every mode change,
      // before the new mode starts.
      if ( _bReserveClearTension ) {
        clearTension();
      }
      _checkReserveAddTension();

      _clearDragFailed();
      if ( _bReserveEndMosyasu ) {
        _bReserveEndMosyasu = false;
        _endMosyasu( true );
      }

      // Every mode starts from these defaults, and its start handler overrides only what it needs.
      _bNoDamageMotionMode = false;
      _bNoTargetMode = false;
      _bNoDragMode = false;
      _bNoCollisionMode = false;
      _aiAccept = AI_ACCEPT_IMPOSSIBLE;
      _bScrollFollow = true;
      _bDashNowMode = false;

      _specialDepth = 0;

      _bLimitPosition = true;

      _bEndMosyasuMode = false;

      // Start hooks may call _setMode again, for example accept-now moving on to a condition mode
      // or a dash. That inner call runs the end hook of the mode set just here.
      _mode = mode;
      switch( _mode ) {
        case _MODE_STOP: _setModeStop(); break;
        case _MODE_MARCH: _setModeMarch(); break;
        case _MODE_FIGHT: _setModeFight(); break;
        case _MODE_ATTACK_APPROACH: _setModeAttackApproach(); break;
        case _MODE_ACTION: _setModeAction(); break;
        case _MODE_DAMAGE: _setModeDamage(); break;
        case _MODE_DRAG: _setModeDrag(); break;
        case _MODE_DROP: _setModeDrop(); break;
        case _MODE_LANDING: _setModeLanding(); break;
        case _MODE_SLEEP: _setModeSleep(); break;
        case _MODE_PARALYZE: _setModeParalyze(); break;
        case _MODE_MIND: _setModeMind(); break;
        case _MODE_ACCEPT_NOW: _setModeAcceptNow(); break;
        case _MODE_DEAD: _setModeDead(); break;
        case _MODE_SHOOT: _setModeShoot(); break;
        case _MODE_BASIRURA: _setModeBasirura(); break;
        case _MODE_REVIVED: _setModeRevived(); break;
        case _MODE_AUTO_REVIVED: _setModeAutoRevived(); break;
        case _MODE_CARRIAGE_APPROACH: _setModeCarriageApproach(); break;
        case _MODE_ESCAPE: _setModeEscape(); break;
        case _MODE_COFFIN: _setModeCoffin(); break;
        case _MODE_DASH: _setModeDash(); break;
        case _MODE_ENTRY: _setModeEntry(); break;
        case _MODE_DIRECT: _setModeDirect(); break;
        case _MODE_METAL_DASH: _setModeMetalDash(); break;
        case _MODE_EAT_CURSOR: _setModeEatCursor(); break;
        case _MODE_HIDE: _setModeHide(); break;
        case _MODE_EXTRA: _setModeExtra(); break;
      }
    }
  }

  protected void _controlMode() {
    // _MODE_NONE, _MODE_DIRECT and _MODE_AUTO_REVIVED have no per-frame handler, so they last
    // until a call from outside this switch changes the mode.
    switch( _mode ) {
      case _MODE_STOP: _controlModeStop(); break;
      case _MODE_MARCH: _controlModeMarch(); break;
      case _MODE_FIGHT: _controlModeFight(); break;
      case _MODE_ATTACK_APPROACH: _controlModeAttackApproach(); break;
      case _MODE_ACTION: _controlModeAction(); break;
      case _MODE_DAMAGE: _controlModeDamage(); break;
      case _MODE_DRAG: _controlModeDrag(); break;
      case _MODE_DROP: _controlModeDrop(); break;
      case _MODE_LANDING: _controlModeLanding(); break;
      case _MODE_SLEEP: _controlModeSleep(); break;
      case _MODE_MIND: _controlModeMind(); break;
      case _MODE_PARALYZE: _controlModeParalyze(); break;
      case _MODE_ACCEPT_NOW: _controlModeAcceptNow(); break;
      case _MODE_DEAD: _controlModeDead(); break;
      case _MODE_SHOOT: _controlModeShoot(); break;
      case _MODE_BASIRURA: _controlModeBasirura(); break;
      case _MODE_REVIVED: _controlModeRevived(); break;
      case _MODE_CARRIAGE_APPROACH: _controlModeCarriageApproach(); break;
      case _MODE_ESCAPE: _controlModeEscape(); break;
      case _MODE_COFFIN: _controlModeCoffin(); break;
      case _MODE_DASH: _controlModeDash(); break;
      case _MODE_ENTRY: _controlModeEntry(); break;
      case _MODE_METAL_DASH: _controlModeMetalDash(); break;
      case _MODE_EAT_CURSOR: _controlModeEatCursor(); break;
      case _MODE_HIDE: _controlModeHide(); break;
      case _MODE_EXTRA: _controlModeExtra(); break;
    }
  }

  //------------ モード設定 ------------
  protected void _setModeAcceptNow() {
    // A coffin cannot accept actions and goes back to coffin mode. A blocking condition takes over
    // next. Otherwise the monster idles, accepts actions, allows Mosyasu to end and honors a
    // pending dash.
    if ( _bCoffin ) {
      _setMode( _MODE_COFFIN );
      return;
    }

    int new_mode = _decideModeCondition();
    if( new_mode != -1 ) {
      _setMode( new_mode );
    }
    else {
      _bDashNowMode = true;
      _aiAccept = AI_ACCEPT_NOW;
      _bEndMosyasuMode = true;
      setMotionLog( "walk" );
      
      if ( _bDashRequest ) {
        _setMode( _MODE_DASH );
      }
    }
  }

  protected void _controlModeAcceptNow() {
    _updateNormalSkyHeight();
  }

  protected void _setModeStop() {
    _aiAccept = AI_ACCEPT_POSSIBLE;
    setMotionLog( "walk" );
  }

  protected void _controlModeStop() {
    _updateNormalSkyHeight();
  }

  protected void _setModeMarch() {
    // Enemies follow the scroll while marching; the other side does not.
    _bScrollFollow = m_bDivEnemy;
    _bDashNowMode = true;
    _aiAccept = AI_ACCEPT_POSSIBLE;
    _bEndMosyasuMode = true;
    setMotionLog( _isMarchStay() ? "stay" : "walk" );
  }

  protected void _controlModeMarch() {
    // Division-player monsters, and every monster in PvP, walk toward their formation with a
    // wobble. PvE enemies walk to a screen x instead.
    if ( m_bDivPlayer || _manager.m_battleParam.m_bPvp ) {
      bool bMarchStay = _isMarchStay();
      if ( !bMarchStay ) {
        _updateMoveFluctuation();
      }

      setMotionLog( bMarchStay ? "stay" : "walk" );

      AsPoint v = _calcMarchVector( Config.MONSTER_TACTICAL_RETURN_MOVE );
      _pos = _pos.add( v );
    }
    else {
      // The PvE enemy stops at scroll + 450, or further right when the walk limit demands it. From
      // the right it moves left by twice the speed times the approach scale, so at speed 2 and
      // scale 1 it moves 4 per call.
      float dest_screen_x = _manager.m_battleParam.m_bgInfo.m_scrollPos + 450f;
      AsPoint limitedPos = _limitWalkWidth( null );
      if( limitedPos != null ) {
        if( dest_screen_x < limitedPos.x ) {
          dest_screen_x = limitedPos.x;
        }
      }
      if( _pos.x > dest_screen_x ) {
        _pos.x -= _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale * 2f;
      }
      else {
        // Once at or left of the stop x, a monster still more than one double step short moves
        // right by one step and toward y 414.5. In any case it enables its AI and switches to
        // accept-now on that call.
        if( ( dest_screen_x - _pos.x ) >
           ( _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale * 2f ) ) {
          _pos.y += ( _pos.y < 414.5f ? 1 : -1 );
          _pos.x += _profMons.m_moveSpeed * ProfileSystem.m_profileBattle.m_approachScale;
        }
        _aiProf.enableEnemyAI();
        _setMode( _MODE_ACCEPT_NOW );
      }
    }

    // When the dbMonsterAutoSkill config value is set, the skill with that name is requested
    // against the first rival that can be targeted.
    if( Preference.getInstance().getConfigValue( "dbMonsterAutoSkill" ) != null ) {
      foreach( BattleMonster mons in _manager.getCreatures( m_rivalDivision ) ) {
        if( mons.m_bTargettableAlive ) {
          string skillName = Preference.getInstance().getConfigValue( "dbMonsterAutoSkill" ) as string;
          foreach( SkillBase skill in _abilityManager.m_aSkill ) {
            if( skill.m_name == skillName ) {
              AIRequestData requestData = new AIRequestData( this );
              requestData.m_action = 7;
              requestData.m_skill = skill;
              requestData.m_targetId = mons.m_uniqId;
              setRequstAction( requestData );
              break;
            }
          }
          break;
        }
      }
    }

    // When the dbMonsterAutoAction config value is set, a division-player monster asks to follow
    // each living rival in turn.
    if( m_bDivPlayer && Preference.getInstance().getConfigValue( "dbMonsterAutoAction" ) != null ) {
      foreach( BattleMonster mons in _manager.getCreatures( m_rivalDivision ) ) {
        if( mons.m_bTargettableAlive ) {
          AIRequestData requestData = new AIRequestData( this );
          requestData.setActionFollow( mons.m_uniqId  );
          setRequstAction( requestData );
        }
      }
    }
    _updateNormalSkyHeight();
  }

  protected bool _isMarchStay() {
    // The monster stands still only when asked to, while the background is not scrolling, and once
    // its remaining march step is at most half the return speed: with a speed of 4, within 2
    // units.
    if ( !_bMarchStopStay ) return false;
    if ( _manager.m_battleParam.m_bgInfo.isScroll() ) {
      return false;
    }
    AsPoint v = _calcMarchVector( Config.MONSTER_TACTICAL_RETURN_MOVE );
    return ( v.length <= Config.MONSTER_TACTICAL_RETURN_MOVE / 2 );
  }

  protected void _updateMoveFluctuation() {
    // Moves two wobble angles, in degrees and modulo 360, by random steps scaled by the progress
    // frames. _calcMarchPos turns them into sine offsets.
    int fluctuationX = (int)ASutil.Calc15FrameRateToFloat2(9);
    int fluctuationY = (int)ASutil.Calc15FrameRateToFloat2(4);
    fluctuationX *= ASutil.GetProgressFrame();
    fluctuationY *= ASutil.GetProgressFrame();
    ZnRandom rand = ZnRandom.globalInstance();
    _moveFluctuationX = ( _moveFluctuationX + rand.getRange16( 0, fluctuationX ) ) % 360;
    _moveFluctuationY = ( _moveFluctuationY + rand.getRange16( 0, fluctuationY ) ) % 360;
  }

  protected AsPoint _calcMarchPos() {
    // The formation plus the sine wobble. The scroll is added for division-player monsters and in
    // PvE; PvP enemies keep an absolute formation.
    AsPoint resultPos = _formationPos.clone();
    resultPos.x += Mathf.Sin( ZnUtils.deg2rad( _moveFluctuationX ) ) * _mcMons.m_moveXAmplitude;
    resultPos.y += Mathf.Sin( ZnUtils.deg2rad( _moveFluctuationY ) ) * _mcMons.m_moveYAmplitude;
    if ( m_bDivPlayer || !_manager.m_battleParam.m_bPvp ) {
      resultPos.x += _manager.m_battleParam.m_bgInfo.m_scrollPos;
    }
    return resultPos;
  }

  protected void _updateNormalSkyHeight( bool bStepFluctuation = true ) {
    // Only sky-form monsters that are not coffins hover, at 80 plus a sine swing. A failed-drag
    // height is added for every form. Passing false freezes the swing phase, as the sleep,
    // paralyze and mind modes do.
    float skyHeight = 0;
    if ( m_bTacticalSky && !_bCoffin ) {
      if ( bStepFluctuation ) {
        int fluctuationY = (int)ASutil.Calc15FrameRateToFloat2(10);
        int fluctuationStepWidth = (int)ASutil.Calc15FrameRateToFloat2(18);
        fluctuationY *= ASutil.GetProgressFrame();
        fluctuationStepWidth *= ASutil.GetProgressFrame();
        _skyFluctuation = ( _skyFluctuation + ZnRandom.globalInstance().getRange16( fluctuationY, fluctuationStepWidth ) ) % 360;
      }
      float nonFixSkyHeight = Mathf.Sin( ZnUtils.deg2rad( _skyFluctuation ) ) * 
                              _mcMons.m_skySwingAmplitude;
      skyHeight = nonFixSkyHeight + 80;
    }
    if ( _bDragFailed ) {
      skyHeight += _dragFailedH;
    }
    _mcMons.m_skyHeight = skyHeight;
  }

  protected void _setModeEntry() {
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;
    _bNoTargetMode = true;
    _bLimitPosition = false;
    _bEndMosyasuMode = true;
    setMotionLog( "walk" );
  }

  protected void _controlModeEntry() {
    // Walks left by the status move speed until the global x is 960 or less, then accepts actions.
    _pos.x -= _status.m_moveSpeed;
    AsPoint pos = new AsPoint ( _mcMons.parent.localToGlobal ( _pos.v ) );
    if ( pos.x <= 960 ) {
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected void _setModeDirect() {
    _bLimitPosition = false;
  }
  
  protected float _calcAttackDist( float adjust = 1 ) {
    // Species attack distance times the current draw scale relative to the initial one, times the
    // ratio, 1.2 and adjust. 50 at a scale of 0.8 over 1.0 gives 48.
    float length = _profMons.m_profSpecies.m_attackDist * ( _mcMons.m_drawScale / _mcMons.m_initialScale );
    length *= _attackDistRatio * 1.2f * adjust;
    return length;
  }

  protected bool _checkAttackablePos( AsPoint toPos, float toCollisionSize, float adjust = 1 ) {
    // In range when the distance lies between half the summed collision sizes and that plus the
    // y-scaled attack distance. The target must also lie ahead (to the right for the player side,
    // left for the other side) within the configured angle.
    AsPoint v = toPos.subtract( _pos );
    float dist = v.length;
    float length = ( m_collisionSize + toCollisionSize ) * 0.5f;

    float attackLength = ( length + _calcAttackDist( adjust ) );
    attackLength *= Interpolate.GetF( 317, 512, 0.70f, 1, 0, (int)_pos.y );

    bool enable = false;
    if( dist >= length && dist <= attackLength ) {
      if ( m_bDivPlayer ) {
        // The sign test on v.x comes first, so a zero x never reaches the division. Example: v
        // (80, 20) gives a tangent of 0.25, to be compared with MONSTER_ATTACK_ANGLE_TAN.
        enable = ( v.x > 0 && Mathf.Abs( v.y / v.x ) <= Config.MONSTER_ATTACK_ANGLE_TAN );
      }
      else {
        enable = ( v.x < 0 && Mathf.Abs( v.y / v.x ) <= Config.MONSTER_ATTACK_ANGLE_TAN );
      }
    }
    return enable;
  }

  protected void _setModeFight() {
    _bScrollFollow = m_bDivEnemy;
    _bDashNowMode = true;
    _aiAccept = AI_ACCEPT_POSSIBLE;
    _bEndMosyasuMode = true;
    setMotionLog( "fight" );
  }

  protected void _controlModeFight() {
    _updateNormalSkyHeight();
    if ( m_bDivPlayer || _manager.m_battleParam.m_bPvp ) {
      // With no attack command from the AI, fight mode moves like march.
      if ( !_aiProf.isAttackCommand() ) {
        _controlModeMarch();
      }
    }
  }

  protected void _setModeAttackApproach() {
    _bScrollFollow = m_bDivEnemy;
    _bDashNowMode = true;
    _aiAccept = AI_ACCEPT_POSSIBLE;
    _bEndMosyasuMode = true;
    setMotionLog( "fight" );
  }

  protected void _controlModeAttackApproach() {
    BattleMonster targetMons = _manager.getMonster( _targetId );
    // Once in attack range the monster holds still. A lost target sends it back to accept-now.
    if ( targetMons != null && targetMons.m_bTargettableAlive ) {
      if( isAttackablePos( targetMons ) ) {
        _updateNormalSkyHeight();
        return;
      }

      AsPoint pos = _limitWalkWidth( targetMons );
      AsPoint v = pos.subtract( _pos );
      // The step is the status speed times the progress frames. In PvE, leftward steps, and every
      // enemy step, are doubled in x, and both axes are then scaled by the approach scale.
      v.normalize( _status.m_moveSpeed * ASutil.GetProgressFrame() );

      if ( !_manager.m_battleParam.m_bPvp ) {
        if ( v.x < 0 || m_bDivEnemy ) {
          v.x *= 2;
        }
      }
      v.x *= ProfileSystem.m_profileBattle.m_approachScale;
      v.y *= ProfileSystem.m_profileBattle.m_approachScale;
      _pos = _pos.add( v );

      _updateNormalSkyHeight();
    }
    else {
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected void _endModeAttackApproach() {
  }

  protected AsPoint _limitWalkWidth( BattleMonster targetMons ) {
    // With no target given, the nearest monster is used, and null is returned when there is none
    // or this form cannot attack it.
    if( targetMons == null ) {
      targetMons = _manager.getNearMonsrer( this );
      if ( targetMons == null ) {
        return null;
      }
      if ( !isAttackableTacticalForm( targetMons ) ) {
        return null;
      }
    }

    // && binds tighter than ||, so the test is: this cannot reach the target, or, for division 1,
    // the target cannot reach back. In that case the point sits beside the target on this
    // monster's own side, at the smaller of half the collision sum and the attack distance.
    if( !isAttackablePos( targetMons ) || !targetMons.isAttackablePos( this ) && ( m_division == 1 ) ) {
      float signX = ( m_bDivPlayer ) ? -1 : 1;
      float collisionAdjust = m_collisionSize + targetMons.m_collisionSize;
      float length = collisionAdjust * 0.5f;
      float attackLength = Mathf.Min( length, _calcAttackDist() );

      AsPoint pos = targetMons.m_pos.clone();
      pos.x += attackLength * signX;
      return pos;
    }

    // Otherwise the goal is 0.8 of the attackable distance to the target's right.
    float lengthScale = getAttackableDistance( targetMons ) * 0.8f;

    AsPoint targetPos = targetMons.m_pos;
    targetPos.x += lengthScale;
    return targetPos;
  }

  //------------ キャリッジめがけて移動 ------------
  protected void _setModeCarriageApproach() {
    // Approaching the carriage raises the warning icon and registers this monster with the
    // carriage until the mode ends.
    _bScrollFollow = m_bDivEnemy;
    _aiAccept = AI_ACCEPT_POSSIBLE;
    _bEndMosyasuMode = true;
    setMotionLog( "fight" );
    _enableCarriageWarning( true );
  }

  protected void _controlModeCarriageApproach() {
    CreatureCarriage carriage = _manager.getCarriage();

    if( carriage != null ) {
      if ( !isReadyAttackCarriage() ) {
        float signX = ( m_bDivPlayer ) ? -1 : 1;
        // The goal lies one own collision size plus half the attack distance beside the carriage,
        // toward this monster's side. Steps use the profile speed without progress frames, and x
        // steps pointing the same way as signX are doubled.
        float collisionAdjust = m_collisionSize + m_collisionSize;
        float length = collisionAdjust * 0.5f;
        float attackLength = length + _calcAttackDist() * 0.5f;
        AsPoint pos = carriage.m_pos.clone();
        pos.x += attackLength * signX;
        AsPoint dist = pos.subtract( _pos );
        dist.normalize( _profMons.m_moveSpeed );

        if( ( dist.x * signX ) > 0 ) {
          dist.x *= 2;
        }
        _pos = _pos.add( dist );
      }
      _updateNormalSkyHeight();
    }
    else {
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected void _endModeCarriageApproach() {
    _enableCarriageWarning( false );
  }

  protected void _enableCarriageWarning( bool bDisp ) {
    // Acts only on a change. The icon is created on show and released on hide, and the carriage's
    // warning list is kept in step.
    if( _bWarningDisp != bDisp ) {
      if ( bDisp ) {
        if( _effectWarning == null ) {
          MovieClip mc = ResourceManager.getInstance().createResource(
            "StatusIconMc", "UserInterface/UI_ParadeMenu.swf" );
          ZnUtils.StopLabel( mc, "warning" );

          _effectWarning = new EffectInStayOut( mc.getChildByName( "iconMc" ) as MovieClip, _mcMons.m_sprCaption );
          _effectManager.addEffect( _effectWarning );
        }
        _manager.getCarriage().addWarningMonster( m_uniqId );
      }
      else {
        if( _effectWarning != null ) {
          _effectManager.releaseEffect( _effectWarning );
        }
        _effectWarning = null;
        _manager.getCarriage().removeWarningMonster( m_uniqId );
      }
      _bWarningDisp = bDisp;
    }
  }


  protected EffectInStayOut _effectTrans;
  public void enableTransMonster() {
    // The icon is shown now and again after each revival, and _setModeDead removes it.
    _bEnableTransMonster = true;

    _addTransMonsterIcon();
  }

  protected void _addTransMonsterIcon () {
    if ( _effectTrans != null ) return;

    MovieClip mc = ResourceManager.getInstance().createResource(
      "StatusIconMc", "UserInterface/UI_ParadeMenu.swf" );
    ZnUtils.StopLabel( mc, "tensei" );
    _effectTrans = new EffectInStayOut( mc.getChildByName( "tenseiMc" ) as MovieClip, _mcMons.m_sprCaption );
    _effectManager.addEffect( _effectTrans );
  }

  protected void _removeTransMonsterIcon () {
    if ( _effectTrans == null ) return;

    _effectManager.releaseEffect( _effectTrans );
    _effectTrans.release();
    _effectTrans = null;
  }

  protected bool _bWaitAction;

  protected void _setModeAction() {
    // The manager's AI delay stays stopped until _endModeAction. The actor takes no damage motion
    // and has no collision.
    _conditionManager.endCheckConditionNextTurn();
    _manager.m_bStopAiDelay = true;
    _bNoDamageMotionMode = true;
    _bNoCollisionMode = true;
    _abilityManager.actionStart();
  }

  protected void _controlModeAction() {
    // A wait-type action pauses here while waitAction(true) holds.
    if( _bWaitAction ) {
      return;
    }
    _action.control();
    if ( _action.m_bEnd ) {
      if( m_bDivPlayer ) {
        _manager.m_battleParam.addAction();
      }
      // A pending shoot wins over the death check when the action ends.
      if ( _bShoot ) {
        _setMode( _MODE_SHOOT );
      }
      else {
        DamageInfo dmg = new DamageInfo( m_uniqId, m_uniqId, 7, 0, 0 );
        // The death check uses the kill details dieInAction stored on the action. Only a survivor
        // ends the action in the ability manager and may repeat it through TraitDouble.
        if ( !_checkDead( dmg, _action.m_killType, _action.m_bDeadRocket, _action.m_bDeadMsg ) ) {
          _abilityManager.actionEnd();
          _setMode( _MODE_ACCEPT_NOW );

          TraitDouble doubled = findTraitByClass( 2 ) as TraitDouble;
          if( doubled != null ) {
            doubled.execDouble();
          }
        }
      }
    }
  }

  protected void _endModeAction() {
    // Tension stored during the action, by the critical passive in _addEffectHpDamage, is applied
    // here only when passive skills are on, and then reset.
    _manager.m_bStopAiDelay = false;
    _action.end();
    _releaseAction();
    _bWaitAction = false;

    if ( _manager.m_battleParam.m_bEnablePassiveSkill ) {
      addTension( m_addTensionValueAtActionEnd );
      m_addTensionValueAtActionEnd = 0;
    }

    _manager.actionEnd();
  }

  protected void _releaseAction() {
    if( _action != null ) {
      _action.release();
      _action = null;
    }
  }

  protected MonsterAction _action;

  public override bool isAction() {
    return !( _action == null );
  }
  public override void waitAction( bool val ) {
    // Only a wait-type action in action mode can be paused.
    if( _mode == _MODE_ACTION && _action.isWaitType() ) {
      _bWaitAction = val;
    }
  }
  public void decActionDelay() {
    if( _action != null ) {
      _action.decDelay();
    }
  }

  protected bool _bMotionDamageAnime;
  /// <summary>
  /// One-shot: the next damage motion resumes from where it was instead of restarting, and the flag
  /// clears.
  /// </summary>
  public void setNextMotionDamageAnimeEnable( bool bEnable ) {
    _bMotionDamageAnime = bEnable;
  }

  protected void _setModeDamage() {
    _bNoDamageMotionMode = true;
    _bNoCollisionMode = true;
    setMotionLog( "damage" );
    if( _bMotionDamageAnime ) {
      _mcMons.resumePlayMotion();
    }
    _bMotionDamageAnime = false;
  }

  protected void _controlModeDamage() {
    // Damage mode lasts exactly one play of the damage motion.
    if( _mcMons.m_bEndMotion ) {
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected void _setModeSleep() {
    _bEndMosyasuMode = true;
    _conditionManager.endCheckConditionNextTurn();
    setMotionLog( "sleep" );
  }

  protected void _controlModeSleep() {
    _updateNormalSkyHeight( false );
    // During manager mode 2, a sleeping monster with trait 159 runs that trait every frame.
    if ( _manager.m_mode == 2 ) {
      TraitNegaeri negaeri = _abilityManager.getTrait( 159 ) as TraitNegaeri;
      if ( negaeri != null ) {
        negaeri.execute();
      }
    }
  }

  protected void _setModeParalyze() {
    _bEndMosyasuMode = true;
    _conditionManager.endCheckConditionNextTurn();
    _bNoDamageMotionMode = true;
    setMotionLog( "stop" );
    // Paralysis also closes any open praise window.
    endAcceptEvaluate();
  }

  protected void _controlModeParalyze() {
    _updateNormalSkyHeight( false );
  }

  protected void _setModeMind() {
    _bEndMosyasuMode = true;
    _conditionManager.endCheckConditionNextTurn();
    setMotionLog( "walk" );
  }

  protected void _controlModeMind() {
    _updateNormalSkyHeight( false );
  }

  protected void _setModeDrag() {
    _bScrollFollow = false;
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;
    _bLimitPosition = false;
    _bEndMosyasuMode = true;
    setMotionLog( "catch" );
    // The dragged monster draws at depth 576 and starts rising at the lift speed.
    _specialDepth = 576;
    _dragSpeedH = _DRAG_UP_START_SPEED;
    _animFrame = 0;
  }

  protected void _controlModeDrag() {
    _animFrame += ASutil.GetProgressFrame();
    AsPoint dragTargetPos = _dragTargetPos.clone();
    // Works in global space: the offset to the pointer, capped at 300, gives a pull of min(amount
    // / 3 - 1, 100) and a brake of 0.35 - amount / 600. At 60 units the pull is 19 and the brake
    // 0.25.
    AsPoint globalPos = new AsPoint( _mcMons.parent.localToGlobal( _pos.v ) );
    dragTargetPos.x -= globalPos.x;
    dragTargetPos.y -= globalPos.y;

    if( dragTargetPos.x != 0 || dragTargetPos.y != 0 ) {
      float dragAmount = Mathf.Min( dragTargetPos.length, 300f );
      float speed = Mathf.Min( dragAmount / 3f - 1, 100f );
      float brakeRatio = 0.35f - dragAmount / 600f;

      dragTargetPos.normalize( speed );

      _dragSpeed.x += dragTargetPos.x;
      _dragSpeed.y += dragTargetPos.y;
      globalPos.x += _dragSpeed.x;
      globalPos.y += _dragSpeed.y;
      _dragSpeed.x *= brakeRatio;
      _dragSpeed.y *= brakeRatio;

      // The velocity is carried over and multiplied by the brake each call, and the new global
      // point is turned back into layer space.
      _pos = new AsPoint( _mcMons.parent.globalToLocal( globalPos.v ) );

      globalPos.x = 924f;
      Vector3 masterAxis = _mcMons.parent.localToGlobal( globalPos.v );
      globalPos.x = 0;
      Vector3 playerAxis = _mcMons.parent.localToGlobal( globalPos.v );
      // Layer x is capped at the background's solid offset plus the global span between
      // parent-local x 924 and x 0.
      if ( _pos.x >= _manager.m_battleParam.m_bgManager.m_solidOffset + ( masterAxis.x - playerAxis.x ) ) {
        _pos.x = _manager.m_battleParam.m_bgManager.m_solidOffset + ( masterAxis.x - playerAxis.x );
      }

      // The formation follows the drag so the monster stays where it is dropped.
      _setTacticalFomation( _pos );
    }

    if( _dragSpeedH > 0 ) _dragOrDropAccel( _DRAG_UP_ACCEL );
  }

  protected void _setModeDrop() {
    _bScrollFollow = false;
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;
    // The drop keeps a stunned look if swooning.
    setMotionLog( ( m_bSwoon ) ? "stop" : "walk" );
    _dragSpeedH = 0;
    _animFrame = 0;
  }

  protected void _controlModeDrop() {
    _animFrame += ASutil.GetProgressFrame();
    _dragOrDropAccel( _DRAG_DOWN_ACCEL );
    float z = ( m_bTacticalSky ) ? 80 : 0;
    // Landing happens once the height reaches the resting height, 80 for sky forms and 0
    // otherwise.
    if ( _mcMons.m_skyHeight <= z ) {
      _mcMons.m_skyHeight = z;
      _setMode( _MODE_LANDING );
    }
  }

  protected void _endModeDrop() {
    float z = ( m_bTacticalSky ) ? 80 : 0;
    //コンマ以下の誤差が出ていることがあるので、それを決済
    if( _mcMons.m_skyHeight > z ) {
      _mcMons.m_skyHeight = z;
    }
    // Turns on the x easing in _limitPosition and applies it once right away.
    _bDropLimit = true;
    _limitPosition();
  }

  protected void _dragOrDropAccel( float accel ) {
    // The height rises by speed times progress frames on every call. The speed changes only once
    // _animFrame reaches one converted frame, by accel times the frames that passed.
    _mcMons.m_skyHeight += _dragSpeedH * ASutil.GetProgressFrame();
    if( _animFrame >= ASutil.Calc15FrameRateTo( 1 ) ) {
      _dragSpeedH += accel * ( _animFrame / ASutil.Calc15FrameRateTo( 1 ) );
      _animFrame = 0;
    }
  }

  protected void _setModeLanding() {
    // Sky forms skip the squash and return to accept-now at once, which still runs _endModeLanding
    // and its callback.
    if ( m_bTacticalSky ) {
      _skyFluctuation = 0;
      _aiProf.resetAIThink();
      _setMode( _MODE_ACCEPT_NOW );
      return;
    }

    addEffectMystify();
    _bScrollFollow = false;
    setMotionLog( ( m_bSwoon ) ? "stop" : "walk" );
    _animFrame = 0;
  }

  protected void _controlModeLanding() {
    _animFrame += ASutil.GetProgressFrame();
    if( _animFrame < _LANDING_FRAME ) {
      AsPoint scale = new AsPoint();
      // The squash scale comes from Interpolate.GetF with end values 1 and extra arguments 0.2 for
      // x and -0.1 for y.
      scale.x = Interpolate.GetF( 0, _LANDING_FRAME, 1.0f, 1.0f, 0.2f, _animFrame );
      scale.y = Interpolate.GetF( 0, _LANDING_FRAME, 1.0f, 1.0f, -0.1f, _animFrame );
      _mcMons.m_adjustScale = scale;
    }
    else {
      _aiProf.resetAIThink();
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected void _endModeLanding() {
    // Restores the scale and then runs the callback endDrag stored.
    _mcMons.m_adjustScale = new AsPoint( 1, 1 );
    if( _cbLandingEnd != null ) _cbLandingEnd();
  }

  protected void _setTacticalFomation( AsPoint pos ) {
    // Inverse of _calcMarchPos: the scroll and the current wobble are taken out so adding them
    // back gives this position. Division-player formations are capped at x 800.
    AsPoint tmpPos = pos.clone();
    tmpPos.x -= _manager.m_battleParam.m_bgInfo.m_scrollPos;
    tmpPos.x -= Mathf.Sin( ZnUtils.deg2rad( _moveFluctuationX ) ) * _mcMons.m_moveXAmplitude;
    tmpPos.y -= Mathf.Sin( ZnUtils.deg2rad( _moveFluctuationY ) ) * _mcMons.m_moveYAmplitude;
    
    if ( m_bDivPlayer && tmpPos.x > 800 ) {
      tmpPos.x = 800;
    }

    _formationPos.x = tmpPos.x;
    _formationPos.y = tmpPos.y;
  }

  protected void _addEffectHpDamage( BattleMonster fromMons, DamageInfo dmg, int tension ) {
    // Measured before HP changes, so the dead events fire for the blow that will kill.
    bool bMortal = ( _status.m_hp - dmg.m_value <= 0 );
    if ( bMortal ) {
      if ( dmg.m_bCritical ) {
        dispatchEvent ( new BattleEvent ( "BATEVENT_MONSTER_CRITICAL_DEAD", this, fromMons ) );
      }
      else {
        dispatchEvent ( new BattleEvent ( "BATEVENT_MONSTER_DEAD", this, fromMons ) );
      }
    }
    else if ( dmg.m_bCritical ) {
      dispatchEvent ( new BattleEvent ( "BATEVENT_MONSTER_CRITICAL", this, fromMons ) );
    }

    if ( dmg.m_bCritical ) {
      Sprite spr = _manager.m_battleParam.m_sprEffect;
      AsPoint pt = _mcMons.m_captionGlobalPos;
      // The critical effect is chosen by side, with a magic variant for hierarchy 1 skills; a hit
      // with resist 0 waits a converted 8 frames.
      string key = ( m_bDivPlayer ) ? "criticalHitEnemyMc" : "criticalHitPlayerMc";
      int wait = 0;
      if ( dmg.m_useSkillId != -1 ) {
        //クリティカルが魔法攻撃か判定
        SkillParam skillParam = SkillManager.getInstance().getSkillParam( dmg.m_useSkillId );
        if( skillParam.m_hierarchy == 1 ) {
          key = ( m_bDivPlayer ) ? "criticalMagicEnemyMc" : "criticalMagicPlayerMc";
        }
        if ( dmg.m_resist == 0 ) {
          wait = ASutil.Calc15FrameRateTo(8);
        }
      }
      _manager.m_effectManager.addEffect( new EffectOneShot( key, "Effect/ParadeEffect.swf", spr, pt, true, wait ) );

      if( _manager.m_battleParam.m_bEnablePassiveSkill ) {
        BattleMonster mons;
        ArrayList aliveMonsters = new ArrayList();
        int tensionDiff = 0;
        // With passive skills on, a critical on an enemy stores the attacker's Kaisin tension gain
        // for action end, keeping the larger value. A critical on the player side gives each
        // living ally its Tukon gain at once.
        if ( m_bDivEnemy ) {
          mons = fromMons;
          aliveMonsters = fromMons.m_manager.getAliveMonsters( fromMons.m_division );
          tensionDiff = mons.m_tensionValue;
          tensionDiff = mons.m_profMons.m_passiveSkill.calcKaisinTenstion( tensionDiff, mons, aliveMonsters );
          tensionDiff -= mons.m_tensionValue;
          if ( mons.m_addTensionValueAtActionEnd < tensionDiff ) {
            mons.m_addTensionValueAtActionEnd = tensionDiff;
          }
        }
        else {
          mons = this;
          aliveMonsters = m_manager.getAliveMonsters ( m_division );
          foreach ( BattleMonster alive in aliveMonsters ) {
            tensionDiff = alive.m_tensionValue;
            tensionDiff = mons.m_profMons.m_passiveSkill.calcTukonTension( tensionDiff, mons, alive );
            tensionDiff -= alive.m_tensionValue;
            alive.addTension( tensionDiff );
          }
        }
      }
    }

    _hitEffect( _mcMons.m_collisionGlobalRect, dmg.m_value, dmg.m_resist, _status.m_hpmax, bMortal,
               dmg.m_bCritical, tension, false, dmg.m_dispBaseDamageValue, dmg.m_bSlayerDamage, dmg.calcDispDamageRatio(), dmg.m_bReflect );
  }

  protected void _addEffectHpMpHeal( int value, bool bHp, bool bAbsorb ) {
    Sprite spr = _manager.m_battleParam.m_sprEffect;
    AsPoint pt = MonsterCommon.calcRandomRectPos( _mcMons.m_collisionGlobalRect );
    // The heal number appears at a random point of the hit area, relative to the draw center.
    pt = pt.subtract( m_drawCenterGlobalPos );
    _manager.m_effectManager.addEffect( new EffectHpMpHeal( spr, this, pt, bHp, bAbsorb, value, _division ) );
  }

  protected int _damageHp( DamageInfo dmg ) {
    int value = dmg.m_value;
    int beforeHp = _status.m_hp;

    // Damage totals the missing HP after the hit. Example: 60 of 100 HP hit for 30 gives a damage
    // of 70 and HP of 30. The return is the HP the status actually lost.
    _status.m_damage = _status.m_hpmax - _status.m_hp + value;
    _status.m_hp = _status.m_hp - value;

    int ret = beforeHp - _status.m_hp;

    return ret;
  }

  protected int _damageMp( int value ) {
    int beforeMp = _status.m_mp;
    _status.m_mp = _status.m_mp - value;
    int ret = beforeMp - _status.m_mp;
    return ret;
  }

  protected int _healHp( int value ) {
    int before_hp = _status.m_hp;
    _status.m_hp = _status.m_hp + value;
    int ret = _status.m_hp - before_hp;
    // Only heals on the division-player side add to the battle heal total.
    if ( m_bDivPlayer ) {
      _manager.m_battleParam.addHealValue( ret );
    }
    return ret;
  }

  protected int _healMp( int value ) {
    int beforeMp = _status.m_mp;
    _status.m_mp = _status.m_mp + value;
    int ret = _status.m_mp - beforeMp;
    return ret;
  }

  public void skillRevive( int value ) {
    // The heal number shows the HP after revival.
    _revived( value );
    _addEffectHpMpHeal( m_status.m_hp, true, false );
  }

  protected void _useItemEffect( int type, int val, DisplayObjectContainer effParent, EffectManager effMng, bool bHearbHeal ) {
    // Without a parent no effect is shown. Type 0 shows HP, 1 MP and 2 an optional HP number, each
    // at its own offset.
    if ( effParent == null ) return;

    if( bHearbHeal ) {
      effMng.addEffect( _createEffectHerbHeal( effParent )    );
    }
    switch( type ) {
      case 0:
        effMng.addEffect( new EffectHpMpHeal( effParent, this, new AsPoint( -15, 5 ), true, false,
                                            val, m_division ) );
        break;
      case 1:
        effMng.addEffect( new EffectHpMpHeal( effParent, this, new AsPoint( 20, -20 ), false, false,
                                            val, m_division ) );
        break;
      case 2:
        if ( val != -1 ) {
          effMng.addEffect( new EffectHpMpHeal( effParent, this, new AsPoint(), true, false,
                                              val, m_division ) );
        }
        break;
    }
  }

  protected int _killType;
  protected bool _bDeadRocket;
  protected int _autoReviveType;
  /// <summary>
  /// Runs only once per death. _bCheckDead blocks re-entry until revival clears it. Rocket deaths
  /// are for PvE enemies only, and only when enabled. dmgInfo is cloned when it is non-null.
  /// </summary>
  protected bool _checkDead( DamageInfo dmgInfo, int killType, bool bDeadRocket, bool bDeadMsg = true ) {
    if ( _status.m_hp == 0 ) {
      if ( _bCheckDead ) {
        return true;
      }
      _bDeadRocket = ( m_bDivEnemy && bDeadRocket  && _manager.m_bDeadRocketEnable );
      _killType = killType;
      // The auto-revive kind is fixed at the moment of death and decides how the death animation
      // ends.
      _autoReviveType = _checkAutoReviveType( dmgInfo );
      _bSlainMessage = bDeadMsg;
      _deadDmgInfo = ( dmgInfo != null ) ? dmgInfo.clone() : null;
      _bCheckDead = true;
      // A true return tells _controlModeAction to skip its post-action steps.
      _setMode( _MODE_DEAD );
      return true;
    }
    return false;
  }

  protected int _checkAutoReviveType( DamageInfo dmgInfo ) {
    // Rezaoraru comes before the Tenshi trait when both apply.
    if ( ConditionRezaoraru.checkValid( this ) ) {
      return _REVIVE_TYPE_REZAORARU;
    }
    if ( _abilityManager.checkTenshinokimagure( dmgInfo ) ) {
      return _REVIVE_TYPE_TENSHI;
    }
    return _REVIVE_TYPE_NONE;
  }

  protected bool _isAutoReviveExec() {
    switch ( _autoReviveType ) {
      case _REVIVE_TYPE_NONE:
        return false;
      case _REVIVE_TYPE_REZAORARU:
        return true;
      case _REVIVE_TYPE_TENSHI:
        // Tenshi revival also needs trait 165 to still be present when the death animation ends.
        TraitTenshinokimagure trait = _abilityManager.getTrait( 165 ) as
                                      TraitTenshinokimagure;
        return ( trait != null );
    }
    return false;
  }

  protected MonsterDead _dead;
  protected void _setModeDead() {
    // Mosyasu ends silently. Conditions, skill offsets, tension, emissions, praise and the
    // reincarnation icon are all cleared before the death animation starts.
    _endMosyasu( false );
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;
    _bLimitPosition = false;

    // Only division 1 remembers where it died, for revival. A rocket death keeps its bottom point
    // for the revive effect.
    _deadPos = ( m_division == 1 ) ? new AsPoint( _pos.x, _pos.y ) : null;
    _deadEffectPos = ( _bDeadRocket ) ? m_bottomGlobalPos.clone() : null;

    _profMons.m_bDead = true;
    _conditionManager.clearCondition();
    clearSkillStatusOffset();
    clearTension();
    _releaseAllEmission();
    endAcceptEvaluate();
    _status.reset();
    _removeTransMonsterIcon();

    if( _effectTargetMarker != null ) {
      m_manager.setTarget( m_uniqId, false );
    }

    // Rocket deaths happen only outside PvP.
    if( !_manager.m_battleParam.m_bPvp ) {
      if( _bDeadRocket ) {
        _dead = new MonsterDeadRocket( this, _autoReviveType == _REVIVE_TYPE_NONE );
      }
      else {
        _dead = new MonsterDeadNormal( this, _autoReviveType == _REVIVE_TYPE_NONE );
      }
    }
    else {
      _dead = new MonsterDeadNormal( this, _autoReviveType == _REVIVE_TYPE_NONE );
    }

    TraitSaigonoagaki trait = _abilityManager.getTrait( 166 ) as TraitSaigonoagaki;
    // Without an auto-revive, trait 166 may take over the death. A rocket is swapped for a normal
    // death, and the trait receives the amount by which damage exceeded max HP.
    if ( trait != null && _autoReviveType == _REVIVE_TYPE_NONE && trait.checkExecute( _deadDmgInfo ) ) {
      if ( _dead is MonsterDeadRocket ) {
        _dead.release();
        _dead  = new MonsterDeadNormal( this, _autoReviveType == _REVIVE_TYPE_NONE );
      }
      trait.executeDamage( _status.m_damage - _status.m_hpmax, _dead );
    }
    else {
      _dead.start();
    }
    
    // Party stat offsets are recalculated without this monster.
    _manager.updateSkillStatusOffset();
  }

  protected void _controlModeDead() {
    TraitSaigonoagaki trait = _abilityManager.getTrait( 166 ) as TraitSaigonoagaki;
    // While trait 166 is running, the death animation is on hold.
    if ( trait != null && trait.isExecute() ) {
      return;
    }
    _dead.control();
    if( _dead.m_bEnd ) {
      // The slain message uses 448 for division players and 449 for others. An enemy's first real
      // death, with no auto-revive, also records the kill with its overkill: 130 damage against
      // 100 total HP records 30.
      if ( _bSlainMessage ) {
        if( m_bDivPlayer ) {
          _manager.addMessage( Printf.printf( MessageManager.getInstance().getMessage( 448 ), _profMons.m_nick ) );
        }
        else {
          _manager.addMessage( Printf.printf( MessageManager.getInstance().getMessage( 449 ), _profMons.m_nick ) );

          if ( !_bEnemyDeadOnce && _autoReviveType == _REVIVE_TYPE_NONE ) {//レザオラール対応
            _manager.m_battleParam.addKillMonster( _profMons, _killType, _status.m_damage - _profMons.m_totalHp );
          }
        }
      }
      // An auto-revive makes sure a revive point exists and waits in auto-revived mode for the
      // revival event.
      if ( _isAutoReviveExec() ) {
        _deadEffectPos = ( _deadEffectPos == null ) ? m_bottomGlobalPos.clone() : _deadEffectPos;
        _deadPos = globalToLayer( _deadEffectPos );
        _setMode( _MODE_AUTO_REVIVED );
      }
      else {
        // Otherwise the monster retires. In PvE, enemies hide and player-side monsters become
        // coffins unless coffins are turned off; in PvP, both sides become coffins.
        _autoReviveType = _REVIVE_TYPE_NONE;
        _bRetire = true;
        if( !_manager.m_battleParam.m_bPvp ) {
          if ( !_manager.m_battleParam.m_bNotCoffin ) {
            if ( m_bDivEnemy ) {
              _bEnemyDeadOnce = true;
              _setMode( _MODE_HIDE );
            }
            else {
              _changeCoffin();
            }
          }
          else {
            _setMode( _MODE_HIDE );
          }
        }
        else {
          if ( m_bDivEnemy ) {
            _bEnemyDeadOnce = true;
          }
          _changeCoffin();
        }
      }
    }
  }

  protected void _endModeDead() {
    _releaseDead();
  }

  protected void _releaseDead() {
    if( _dead != null ) {
      _dead.release();
      _dead = null;
    }
  }

  protected void _setModeShoot() {
    // The shoot clears all combat state. When it ends, the mode becomes NONE and the monster asks
    // to be released.
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;
    _bLimitPosition = false;

    _conditionManager.clearCondition();
    clearTension();
    _releaseAllEmission();
    endAcceptEvaluate();

    _shoot = new MonsterShoot( this );
  }

  protected void _controlModeShoot() {
    _shoot.control();
    if( _shoot.m_bEnd ) {
      _setMode( _MODE_NONE );
      _bRequestRelease = true;
    }
  }

  protected void _endModeShoot() {
    _releaseShoot();
  }

  protected void _releaseShoot() {
    if( _shoot != null ) {
      _shoot.release();
      _shoot = null;
    }
  }

  protected void _setModeBasirura() {
    // Basirura clears combat state, loses its target marker and plays the damage motion before the
    // shoot starts.
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;
    _bLimitPosition = false;

    _conditionManager.clearCondition();
    clearTension();
    _releaseAllEmission();
    endAcceptEvaluate();

    if( _effectTargetMarker != null ) {
      m_manager.setTarget( m_uniqId, false );
    }
    _mcMons.setMotion( "damage", false, false );
    _shoot = new MonsterShootBasirura( this, _reserveExcludeEndFrame );
  }

  protected void _controlModeBasirura() {
    // When the shoot ends, the reserved frame count becomes the exclusion.
    _shoot.control();
    if( _shoot.m_bEnd ) {
      _shoot.release();
      _shoot = null;

      setExclude( _reserveExcludeEndFrame );
    }
  }

  protected void _setModeEscape() {
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bNoCollisionMode = true;

    // The message is skipped when the escape follows a successful carriage attack. Enemy escapes
    // are recorded.
    if ( !_bEscapeAftCarriageAttack ) {
      string str = MessageManager.getInstance().getMessage( 969 );
      str = str.Replace( "/monster/", m_nick );
      EffectMonsMessage effMesg = new EffectMonsMessage( this, _manager.m_battleParam.m_sprEffectFront,
                                                        str, 0, Config.ESCAPE_MSG_FRAME );
      _manager.m_battleParam.m_effectManager.addEffect( effMesg );
    }
    setMotionLog( "escape" );
    AsSoundManager.getInstance().playSe( 39 );
    if( m_bDivEnemy ) {
      _manager.m_battleParam.addEscapeMonster( _profMons );
    }

    _animFrame = Config.MONSTER_ESCAPE_FRAME;
  }

  protected void _controlModeEscape() {
    _animFrame -= ASutil.GetProgressFrame();
    // The alpha follows the frames left: 15 of 30 gives 0.5. At zero the monster asks to be
    // released.
    float alpha = ZnUtils.limitNumber( (float)_animFrame / (float)Config.MONSTER_ESCAPE_FRAME, 0, 1 );
    _mcMons.alpha = alpha;
    if( _animFrame <= 0 ) {
      _setMode( _MODE_NONE );
      _bRequestRelease = true;
    }
  }

  protected bool _bEscapeAftCarriageAttack;

  //------------ 陣地へ帰参 ------------
  protected void _changeCoffin() {
    // Only a monster that is not yet a coffin changes. Its x snaps to the clip's bottom point
    // before it joins the carriage.
    if( !_bCoffin ) {
      _bCoffin = true;
      _bRevivable = true;

      AsPoint globalPos = _mcMons.m_bottomGlobalPos;
      AsPoint localPos = new AsPoint( _mcMons.parent.globalToLocal( globalPos.v ) );
      _pos.x = localPos.x;
      _mcMons.setDispCoffin( true );
      _setMode( _MODE_COFFIN );
      setMotionLog( "appear" );
      AsSoundManager.getInstance().playSe( 28 );
    }
  }

  protected void _setModeCoffin() {
    _bNoDamageMotionMode = true;
    // The PvP countdown covers the wait and the fade together.
    _coffinCountPvp = _COFFIN_START_FADE_OUT_FRAME_PVP + _COFFIN_FADE_OUT_FRAME_PVP;
    _bLimitPosition = false;
    setMotionLog( "walk" );
  }

  protected int _coffinCountPvp;
  protected void _controlModeCoffin() {
    _updateNormalSkyHeight();

    CreatureCarriage carriage = _manager.getCarriage();
    if ( carriage != null ) {
      float nextPos = carriage.getCoffinPos( this );
      // The coffin joins the carriage's line once its slot x is ahead of the coffin. After that it
      // follows the slot x and halves its y gap each call: y 400 behind a carriage at 300 becomes
      // 350, then 325.
      if ( !_bTrainMode ) {
        if ( nextPos > _pos.x ) {
          carriage.addCoffin( this );
          _bTrainMode = true;
        }
      }
      else {
        _pos.x = nextPos;
        _pos.y = ( _pos.y + carriage.m_pos.y ) / 2;
      }
    }
    if( _manager.m_battleParam.m_bPvp ) {
      _coffinCountPvp -= ASutil.GetProgressFrame();
      if( _coffinCountPvp <= _COFFIN_FADE_OUT_FRAME_PVP ) {
        _bNoDragMode = true;
      }
      if( _coffinCountPvp < _COFFIN_FADE_OUT_FRAME_PVP ) {
        _mcMons.alpha = Interpolate.GetF( _COFFIN_FADE_OUT_FRAME_PVP, 0, 1f, 0, 0, _coffinCountPvp );
      }
      if( _coffinCountPvp <= 0 ) {
        _mcMons.alpha = 1;
        _setMode( _MODE_HIDE );
      }
    }
  }

  protected void _setModeHide() {
    // Hidden monsters stay revivable and are parked at _HIDE_GLOBAL_POS.
    _bNoDamageMotionMode = true;
    _bNoCollisionMode = true;
    _bScrollFollow = false;
    _bLimitPosition = false;
    _bRevivable = true;

    AsPoint pt = globalToLayer( _HIDE_GLOBAL_POS );
    _pos.x = pt.x;
    _pos.y = pt.y;
  }

  protected void _controlModeHide() {

  }


  protected AsPoint _dashSmokePos;
  protected void _setModeDash() {
    // The pending request is used up. _dashSmokePos marks where the last smoke appeared.
    _bDashRequest = false;
    _bScrollFollow = false;
    _bDashNowMode = true;
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;
    _bEndMosyasuMode = true;
    setMotionLog( "walk" );
    _dashSmokePos = _pos.clone();
  }

  protected void _controlModeDash() {
    // A dash cancels rebound and halves the wobble each call, with integer division (90 becomes
    // 45, then 22), so it heads for the plain formation point.
    _reboundAccel.x = 0;
    _reboundAccel.y = 0;
    _moveFluctuationX /= 2;
    _moveFluctuationY /= 2;

    AsPoint v = _calcMarchVector( Config.MONSTER_TACTICAL_CHANGE_MOVE );
    _pos = _pos.add( v );
    _updateNormalSkyHeight();

    // The dash ends within one step of the formation. Until then, smoke appears every 32 units of
    // x.
    if ( getDistanceFromFormation() < Config.MONSTER_TACTICAL_CHANGE_MOVE ) {
      _setMode( _MODE_ACCEPT_NOW );
    }
    else if ( Mathf.Abs( _pos.x - _dashSmokePos.x ) > 32f ) {
      _addDashSmoke();
      _dashSmokePos = _pos.clone();
    }
  }

  protected void _addDashSmoke() {
    AsPoint pos = m_globalPos;
    // Smoke points away from the way the monster is heading: -1 when it stands right of its
    // formation.
    float signX = ( _pos.x - _manager.m_battleParam.m_bgInfo.m_scrollPos > _formationPos.x ) ? -1 : 1;
    EffectDashMystify effect = new EffectDashMystify( _manager.m_battleParam.m_sprEffectFront, pos,
                                                     signX, _manager.m_battleParam.m_bgInfo.m_mystifyType, true );
    _manager.m_effectManager.addEffect( effect );
  }

  protected AsPoint _calcMarchVector( float maxSpeed ) {
    // The step toward the march point is capped at maxSpeed times progress frames: 10 away with a
    // cap of 4 moves 4, and 3 away moves 3.
    AsPoint formationPos = _calcMarchPos();
    AsPoint v = formationPos.subtract( _pos );

    float z = ZnUtils.minNumber( v.length, maxSpeed * ASutil.GetProgressFrame() );
    v.normalize( z );
    return v;
  }

  protected void _chengeModeCondition() {
    // Dead, dragged or dropping monsters keep their mode. Sleep does not interrupt a damage
    // motion, and recovering from a condition mode returns to accept-now.
    if ( !m_bAlive ) return;

    if ( _mode == _MODE_DRAG || _mode == _MODE_DROP ) return;
    int next_mode = _decideModeCondition();
    if ( next_mode != -1 ) {
      if ( _mode == _MODE_DRAG ) return;
      if ( _mode == _MODE_DAMAGE && next_mode == _MODE_SLEEP ) return;
      _setMode( next_mode );
    }
    else {
      //「目が回った」「眠った」「呆然としてる」から復帰した時の動作
      switch ( _mode ) {
        case _MODE_SLEEP:
        case _MODE_PARALYZE:
        case _MODE_MIND:
          _setMode( _MODE_ACCEPT_NOW );
          break;
      }
    }
  }

  protected int _decideModeCondition() {
    // Condition 3 outranks 5, which outranks 10 and 11; -1 means no condition mode.
    if( _conditionManager.isCondition( 3 ) ) {
      return _MODE_PARALYZE;
    }
    else if( _conditionManager.isCondition( 5 ) ) {
      return _MODE_SLEEP;
    }
    else if( _conditionManager.isCondition( 10 ) ||
            _conditionManager.isCondition( 11 ) ) {
      return _MODE_MIND;
    }
    return -1;
  }

  //------------ エミッション ------------
  protected ArrayList _aEmission;

  protected void _releaseEmission( Emission emission ) {
    // Releases and removes the emission only when it is still in the list, so a second call does
    // nothing.
    if( _aEmission != null ) {
      int idx = AScomp.indexOf( _aEmission, emission );
      if( idx != -1 ) {
        emission.release();
        AScomp.splice( _aEmission, idx, 1 );
      }
    }
  }

  protected void _releaseAllEmission() {
    foreach( Emission emission in _aEmission ) {
      emission.release();
    }
    _aEmission.Clear();
  }

  protected virtual void _updatePinch( bool bPlaySe ) {
    // A dead monster shows caution 0. The division-player pinch state turns on at caution 3 or
    // more, with a sound only when bPlaySe is set, as in controlAft but not at init.
    int caut = 0;
    if ( m_bAlive ) {
      caut = calcHpCautition();
    }
    _effectPinch.setHpCoutition( caut );

    if( !m_bDivPlayer ) return;

    bool enable = ( caut >= 3 );

    if( _bPinchFilter != enable ) {
      _bPinchFilter = enable;
      if( _bPinchFilter ) {
        if ( bPlaySe ) {
          AsSoundManager.getInstance().playSe( 138 );
        }
      }
    }
  }

  protected void _reboundPos() {
    // The rebound push is used up each call: the move is 10% of its length, capped at half the
    // collision size, so 30 moves 3. A rightward push past 921.6 minus the collision size is
    // dropped under formation limits.
    if( _mode != _MODE_DIRECT && _mode != _MODE_COFFIN && _mode != _MODE_ENTRY ) {
      if( _pos.x + _reboundAccel.x > 921.6f - m_collisionSize && _manager.m_bLimitFormation &&
         _reboundAccel.x > 0 ) {
        _reboundAccel.x = 0;
      }
      float ratio = _reboundAccel.length * 0.1f;
      if( ratio > m_collisionSize * 0.5f ) {
        ratio = m_collisionSize * 0.5f;
      }
      _reboundAccel.normalize( ratio );
      _pos = _pos.add( _reboundAccel );
    }
    else if ( _mode == _MODE_COFFIN && _reboundAccel.x < 0 ) {
      _reboundAccel.normalize( 0.25f );
      _reboundAccel.y = 0;
      _pos = _pos.add( _reboundAccel );
    }
    _reboundAccel.x = _reboundAccel.y = 0;
  }

  public bool doBadtemper() {
    // Bad temper is possible only for a living monster that is not swooning.
    if( m_bAlive && !( _conditionManager.m_bSwoon ) ) {
      bool bActive = true;
      return bActive;
    }
    return false;
  }
  public void clearCollisionList() {
    _aCollisionList = new ArrayList();
  }
  public void addCollisionList( BattleMonster monster ) {
    // Only monsters of other divisions are recorded as touching.
    if( m_division != monster.m_division ) {
      _aCollisionList.Add( monster );
    }
  }

  public bool m_bCollisionEnable {
    get {
      if( m_bPause ) return false;
      if( _bNoCollisionMode ) return false;
      return true;
    }
  }

  protected EffectBase _createEffectHerbHeal( DisplayObjectContainer effParent ) {
    EffectHerbHeal eff;
    eff = new EffectHerbHeal( effParent, this, null, 1 );
    return eff;
  }

  protected void _updateTensionEffect() {
    // The effect is rebuilt from scratch for each value and left out at zero.
    _releaseTensionEffect();
    if ( m_bTension ) {
      _effectTension = new EffectTension( this, _tensionValue );
      _effectManager.addEffect( _effectTension );
    }
  }

  protected void _releaseTensionEffect() {
    if ( _effectTension != null ) {
      _effectManager.releaseEffect( _effectTension );
      _effectTension = null;
    }
  }

  public void winEncount() {
    // Ends Mosyasu if the current mode allows it, otherwise reserves it, then ends the abilities
    // for the battle.
    _conditionManager.endCheckConditionNextTurn();
    endMosyasu();

    _abilityManager.battleEnd();
  }
  public ProfileMonsterLevelup battleEndAddExp( int addedExp, int addNumKill ) {
    return battleEndAddExp( addedExp, addNumKill, false );
  }
  public ProfileMonsterLevelup battleEndAddExp( int addedExp, int addNumKill, bool bResume ) {
    ProfileMonsterLevelup questLevelup = null;

    _clearLevelupInfo();

    // Dead monsters gain nothing unless resuming. Experience is added only while a next level
    // exists (m_nextExp not -1).
    if ( !m_bAlive && !bResume ) return null;//生きてないモンスターは経験値加算なし
    if( _profMons.m_nextExp != -1 ) {
      _profMons.m_nowExp += addedExp;
    }

    ProfileJourneyLevelup bjLevelup = _manager.m_battleParam.m_profJourney.findLevelup( _profMons.m_uniqId );
    ProfileJourneyLevelupParam bjLevelupParam = null;
    ArrayList aLevelup = new ArrayList();
    int preExp = _profMons.m_preExp;
    int beforeMaxHp = _profMons.m_totalHp;
    int beforeMaxMp = _profMons.m_totalMp;

    ArrayList a_bj_levels = bjLevelup.m_aLevelup;
    // Each pass compares against the profile's current level, so several levels in one call chain
    // only as setBjLevelup moves m_level forward. At the maximum level the next experience becomes
    // -1.
    for( int i = 0; i < a_bj_levels.Count; i++ ) {
      ProfileJourneyLevelupParam levelup = a_bj_levels[i] as ProfileJourneyLevelupParam;
      if( levelup.level == _profMons.m_level + 1 && levelup.exp <= _profMons.m_nowExp ) {
        int nextExp = 0;
        if( levelup.level == _profMons.m_levelMax ) {
          nextExp = -1;
          m_profMons.m_nowExp = m_profMons.m_nextExp;
        }
        else if( i + 1 < a_bj_levels.Count ) {
          ProfileJourneyLevelupParam next_level = a_bj_levels[i + 1] as ProfileJourneyLevelupParam;
          if( next_level != null ) {
            nextExp = next_level.exp;
          }
        }

        _profMons.setBjLevelup( levelup, nextExp );

        //レベルアップ情報一時保存
        if( bjLevelupParam == null ) {
          bjLevelupParam = new ProfileJourneyLevelupParam();
        }
        // Adds up the levels and stat gains, only for the message and popup text.
        bjLevelupParam.level++;
        bjLevelupParam.ofsHp += levelup.ofsHp;
        bjLevelupParam.ofsMp += levelup.ofsMp;
        bjLevelupParam.ofsAtk += levelup.ofsAtk;
        bjLevelupParam.ofsDef += levelup.ofsDef;
        bjLevelupParam.ofsInt += levelup.ofsInt;
        bjLevelupParam.ofsAgl += levelup.ofsAgl;

        aLevelup.Add( levelup );
      }
    }


    //--レベルアップしていたらステ情報再設定
    if ( bjLevelupParam != null ) {
      _status.levelup( false );

      //---レベルアップしていたら上がった分だけhp/mp増加
      if ( !bResume ) {
        // HP and MP rise by exactly what the maximums grew by. Resuming skips this and all
        // messages.
        int addHp = _profMons.m_totalHp - beforeMaxHp;
        int addMp = _profMons.m_totalMp - beforeMaxMp;
        _status.m_hp = _status.m_hp + addHp;
        _status.m_mp = _status.m_mp + addMp;

        _numLevelup = bjLevelupParam.level;
        MessageManager msgMgr = MessageManager.getInstance();
        string msg;

        ArrayList aSkillName = new ArrayList();
        msg = msgMgr.getMessage( 1008 );
        msg = msg.Replace( "/monster/", _profMons.m_nick );
        _aLevelupMessage.Add( msg );

        // beforeLevel holds the level after leveling and currentLevel the level before it, so
        // skills learned in (old, new] are announced: from 10 to 12, skills at 11 and 12 but not
        // 10.
        int beforeLevel = _profMons.m_level;
        int currentLevel = beforeLevel - bjLevelupParam.level;
        foreach( ProfileMonsterSkill prof_skill in _profMons.m_aMonsSkill ) {
          if( beforeLevel >= prof_skill.m_level && currentLevel < prof_skill.m_level ) {
            string popupMessage = msgMgr.getMessage( 1006 );
            popupMessage = popupMessage.Replace( "/skill/", prof_skill.m_skillParam.m_name );
            aSkillName.Add( popupMessage );
          }
        }

        foreach( string skillName in aSkillName ) {
          _aLevelupPopup.Add( skillName );
          msg = msgMgr.getMessage( 1007 );
          msg = msg.Replace( "/skill/", skillName );
          msg = msg.Replace( "/monster/", _profMons.m_nick );
          _aLevelupMessage.Add( msg );
        }
      }

      questLevelup = new ProfileMonsterLevelup();
      questLevelup.setQuestLevelupParam( _profMons.m_uniqId, addedExp, aLevelup, preExp, _profMons.m_nextExp );
    }

    return questLevelup;
  }

  protected bool _bTensionCooldown;
  protected bool _bEnableTransMonster;

  public bool m_bLevelupNowEncount {
    get {
      return _numLevelup > 0;
    }
  }

  public bool m_bTensionCooldown {
    get {
      return _bTensionCooldown;
    }
    set {
      _bTensionCooldown = value;
    }
  }

  protected int _addTensionValueAtActionEnd;
  public int m_addTensionValueAtActionEnd {
    get {
      return _addTensionValueAtActionEnd;
    }
    set {
      _addTensionValueAtActionEnd = value;
    }
  }


  //===============================================
  //==
  //== レベルアップ表示
  //==
  //===============================================
  public bool checkDispLevelup() {
    // The effects and messages are shown only for a living monster that leveled. Popups stack at
    // 30, 50, 70 and so on, and the stored info is cleared on every call.
    bool ret = ( _numLevelup > 0 && m_bAlive );
    if ( ret ) {
      _effectManager.addEffect( new EffectLevelup( _mcMons, this, _numLevelup ) );
      int add = 30;
      foreach ( string skillName in _aLevelupPopup ) {
        _effectManager.addEffect( new EffectPopupMessage( _mcMons, _mcMons, skillName, add ) );
        add += 20;
      }

      foreach ( string message in _aLevelupMessage ) {
        _manager.addMessage( message );
      }

      // Mission 25 is requested once it is not yet cleared, at level 15 or more and rank 2.
      if ( !ProfileSystem.getInstance().isClearMission( 25 ) &&
           _profMons.m_level >= 15 &&
           _profMons.m_rank == 2 ) {
        NetMediator.getInstance().request( new NetTaskMissionClear( null, 25 ) );
      }
    }
    _clearLevelupInfo();

    return ret;
  }

  protected void _clearLevelupInfo() {
    _numLevelup = 0;
    _aLevelupMessage = new ArrayList();
    _aLevelupPopup = new ArrayList();
  }

  protected void _knockBack( DamageInfo dmg, int numCombo ) {
    if( dmg.m_type == 0 && dmg.m_value > 0 ) {
      // The knockback grows with damage over max HP, limited to 0 to 1, through
      // Interpolate.getRatioN(20, 40, ratio). It is scaled by species and side, divided by the
      // combo count and negated for division-player monsters.
      float ratio = ZnUtils.limitNumber( (float)dmg.m_value / m_hpMax, 0, 1 );
      _knockBackDist = Interpolate.getRatioN( 20, 40, ratio );
      _knockBackDist *= _profMons.m_profSpecies.m_knockBackScale;
      if ( !_manager.m_battleParam.m_bPvp ) {
        _knockBackDist *= ( m_bDivPlayer ) ? _manager.m_nockBackRatioPlayer : _manager.m_nockBackRatioEnemy;
      }
      else {
        _knockBackDist *= _manager.m_nockBackRatioPlayer;
      }

      if( numCombo > 1 ) {
        _knockBackDist /= numCombo;
      }
      if( m_bDivPlayer ) {
        _knockBackDist *= -1;
      }
      _knockBackX = 0;
    }
  }

  protected void _procKnockBack() {
    if( _knockBackDist != 0 ) {
      float x = _knockBackX;
      // Eases _knockBackX toward the target and applies only this call's change. Enemies move only
      // while left of scroll + 921.6, and division-player monsters only while right of scroll + 32
      // times the background scale.
      _knockBackX = Interpolate.getDeceleration2N( _knockBackX, _knockBackDist, 0.5f, 1f, 32f );
      float diff = _knockBackX - x;
      if( ( m_bDivEnemy && _pos.x < 921.6f + _manager.m_battleParam.m_bgInfo.m_scrollPos ) ||
         ( m_bDivPlayer &&
         _pos.x > _manager.m_battleParam.m_bgInfo.m_scrollPos +
          32f * _manager.m_battleParam.m_bgManager.m_scale )
        ) {
        _pos.x += diff;

        if( _knockBackX == _knockBackDist ) {
          _knockBackDist = 0;//目標に着いてからゆれるのが何か微妙だったので、ぴたっと止める。
        }
      }
    }
  }

  //------------ アイテムとか特性によって落ちているときの処理 ------------
  protected bool _bTrainMode;

  protected void _controlDragFailed() {
    // The height rises and falls by the speed and accel constants. On reaching zero, ground forms
    // show a landing puff and the state resets.
    if( _bDragFailed ) {
      _dragFailedH += _dragFailedSpeedH;
      _dragFailedSpeedH += _DRAG_FAILED_ACCEL;
      if( _dragFailedH <= 0 ) {
        if( !m_bTacticalSky ) addEffectMystify();
        _clearDragFailed();
      }
    }
  }

  protected void _clearDragFailed() {
    _bDragFailed = false;
    _dragFailedH = 0;
  }

  protected float _attackDistRatio;

  //===============================================
  //==
  //== メタルダッシュ
  //==
  //===============================================
  protected bool isExistMetalDashMotion() {
    // Metal dash runs only when the clip has the label for the stored id.
    string metalDashLabel = _metalDashIdToLabel( _aiRequestParam );
    bool isExistLabel = _mcMons.isValidMotion( metalDashLabel );
    return isExistLabel;
  }

  protected string _metalDashIdToLabel( int metalDashId ) {
    // Ids 0 to 3 map to the four labels; any other id gives null.
    switch( metalDashId ) {
      case 3:
        return _LABEL_METAL_DASH_LD;
      case 2:
        return _LABEL_METAL_DASH_LU;
      case 1:
        return _LABEL_METAL_DASH_RD;
      case 0:
        return _LABEL_METAL_DASH_RU;
      default:
        return null;
    }
  }

  protected void _setModeMetalDash() {
    _bScrollFollow = false;
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;

    string metalDashLabel = _metalDashIdToLabel( _aiRequestParam );
    setMotionLog( metalDashLabel );

    // _dashPos records the starting shadow point in layer space.
    _dashPos = globalToLayer( _mcMons.m_shadowGlobalPos );
  }

  protected void _controlModeMetalDash() {
    // The motion itself moves the drawing, so at its end the logical position jumps to the shadow.
    // PvP division-1 monsters store that point as their formation directly, and the rest go
    // through _setTacticalFomation.
    if ( _mcMons.m_bEndMotion == true) {
      _pos = globalToLayer( _mcMons.m_shadowGlobalPos );
      _limitPosition();
      if ( isPVP() && m_division == 1 ) {
        _formationPos.x = _pos.x;
        _formationPos.y = _pos.y;
      }
      else {
        _setTacticalFomation( _pos );
      }

      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  //===============================================
  //==
  //== カーソルを食べる
  //==
  //===============================================
  protected AsPoint _eatCursorEndCursorPos;

  protected void _setModeEatCursor() {
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;

    // Input stays off for the whole mode. The phase is set to NONE first so the switch to START
    // always runs its entry code.
    InputManager.getInstance().inputEnable( false );
    _eatCursorEndCursorPos = null;
    _eatCursorPhase = _EAT_CURSOR_PHASE_NONE;
    _setEatCursorPhase( _EAT_CURSOR_PHASE_START );
  }

  protected void _controlModeEatCursor() {
    switch( _eatCursorPhase ) {
      case _EAT_CURSOR_PHASE_START:
        _controlEatCursorStart();
        break;
      case _EAT_CURSOR_PHASE_LOOP:
        _controlEatCursorLoop();
        break;
      case _EAT_CURSOR_PHASE_END:
        _controlEatCursorEnd();
        break;
    }
  }

  protected void _endModeEatCursor() {
    // The action delay restarts. The cursor reappears and moves back from where the monster spat
    // it out, or from its hit center.
    startActionDelay();

    _eatCursorPhase = -1;
    TargetCursor.getInstance().setCharCursorVisible( true );
    AsPoint dest_pos = ( _eatCursorEndCursorPos != null ) ? _eatCursorEndCursorPos : m_collisionGlobalPos;
    TargetCursor.getInstance().startMove( dest_pos );
    TargetCursor.getInstance().clearMove();
    InputManager.getInstance().inputEnable( true );
  }

  protected void _setEatCursorPhase( int phase ) {
    if ( _eatCursorPhase != phase ) {
      _eatCursorPhase = phase;
      switch( _eatCursorPhase ) {
        case _EAT_CURSOR_PHASE_START:
          _changeEatCursorStart();
          break;
        case _EAT_CURSOR_PHASE_LOOP:
          _changeEatCursorLoop();
          break;
        case _EAT_CURSOR_PHASE_END:
          _changeEatCursorEnd();
          break;
      }
    }
  }

  protected void _changeEatCursorStart() {
    TargetCursor.getInstance().setCharCursorVisible( false );
    setMotionLog( "eat" );
  }

  protected void _controlEatCursorStart() {
    if ( _mcMons.m_bEndMotion ) {
      _setEatCursorPhase( _EAT_CURSOR_PHASE_LOOP );
    }
  }

  protected void _changeEatCursorLoop() {
    // Targeting is allowed again during the loop.
    _bNoTargetMode = false;
    setMotionLog( "eat_loop" );
    _animFrame = 0;
  }

  protected void _controlEatCursorLoop() {
    _animFrame++;
    if ( _animFrame >= _EAT_CURSOR_LOOP_FRAME ) {
      _setEatCursorPhase( _EAT_CURSOR_PHASE_END );
    }
  }

  protected void _changeEatCursorEnd() {
    setMotionLog( "eat_end" );
  }

  protected void _controlEatCursorEnd() {
    if ( _mcMons.m_bEndMotion ) {
      _eatCursorEndCursorPos = _mcMons.m_charCursorGlobalPos;
      _setMode( _MODE_ACCEPT_NOW );
    }
  }

  protected override void _procChangeEventMode() { }

  protected void _controlEvaluate() {
    // The praise window counts down in progress frames. The icon shows once the delay runs out
    // while the window is still open, and at zero the window closes. With a window of 60 and a
    // delay of 24, the icon shows for the last 36 frames.
    if( _evaluateFrame > 0 ) {
      _evaluateFrame -= ASutil.GetProgressFrame();
      if( _evaluateFrame > 0 && _hometeDispDelay >= 0 ) {
        _hometeDispDelay -= ASutil.GetProgressFrame();
        if( _hometeDispDelay <= 0 && _effectHomete != null ) {
          _effectHomete.setDisp( true );
        }
      }
      if( _evaluateFrame <= 0 ) {
        endAcceptEvaluate();
      }
    }
  }

  protected void _controlPraise() {
    // When the wait after a praise ends, the happy effect plays and the praise count rises. The
    // 30-frame production counter raises the depth while it runs.
    if( _praiseFrame > 0 ) {
      _praiseFrame -= ASutil.GetProgressFrame();
      if( _praiseFrame <= 0 ) {
        Sprite layer = _manager.m_battleParam.getPrioritySpr( 111 );
        _effectHappy = new EffectHappy( layer, _mcMons, 1 );
        _effectManager.addEffect( _effectHappy );
        _numPraises++;
      }
    }
    if( _praiseProductionFrame > 0 ) {
      _praiseProductionFrame -= ASutil.GetProgressFrame();
    }
  }

  protected void _revived( int hp = -1 ) {
    // Clears the coffin state and restores HP, full when hp is -1. The battle heal total gains max
    // HP for division players whatever hp was given.
    _bCoffin = false;
    _bRevivable = false;
    _bRevived = true;

    _killType = -1;

    _profMons.m_bDead = false;
    _bRetire = false;

    _status.m_hp = ( hp != -1 ) ? hp : _status.m_hpmax;
    if ( m_bDivPlayer ) {
      _manager.m_battleParam.addHealValue ( _status.m_hpmax );
    }

    // A remembered death point wins. Otherwise, in PvE with x at or past the scroll, the formation
    // is reset from the limited position, and the monster is placed at its march point.
    if( _deadPos != null ) {
      _pos.x = _deadPos.x;
      _pos.y = _deadPos.y;
    }
    else {
      if ( _pos.x >= _manager.m_battleParam.m_bgInfo.m_scrollPos && !_manager.m_battleParam.m_bPvp ) {
        _setTacticalFomation( _manager.m_battleParam.m_depthField.limitPosition( _pos, true ) );
      }
      AsPoint pos = _calcMarchPos();
      _pos.x = pos.x;
      _pos.y = pos.y;
    }

    _mcMons.x = _pos.x;
    _mcMons.y = _pos.y;
    _mcMons.alpha = 1;
    // Sky forms come back at the hover height.
    if( m_bTacticalSky ) _mcMons.m_skyHeight = 80;

    _setMode( _MODE_REVIVED );
  }

  protected void _setModeRevived() {
    _bNoDamageMotionMode = true;
    _bNoTargetMode = true;
    _bScrollFollow = false;
    _bLimitPosition = false;
    _aiAccept = AI_ACCEPT_IMPOSSIBLE;

    // Announces the revival, leaves the carriage line for division 0, fills tension when the
    // cooldown is off, restores the reincarnation icon and recalculates party offsets.
    string revivedStr = MessageManager.getInstance().getMessage( 972 );
    revivedStr = revivedStr.Replace( "/monster/", m_nick );
    _manager.addMessage( revivedStr );
    _mcMons.setDispCoffin( false );
    setMotionLog( "stay" );
    _initFilter();
    _aiProf.resetAI();

    if( _division == 0 ) {
      _bTrainMode = false;
      if ( _manager.getCarriage() != null ) {
        _manager.getCarriage().delCoffin( this );
      }
    }
    if( !_bTensionCooldown ) {
      addTension( Config.TENSION_UP_VAL_MAX );
    }
    
    if ( _bEnableTransMonster ) {
      _addTransMonsterIcon();
    }

    _manager.updateSkillStatusOffset();

    if ( _autoReviveType == _REVIVE_TYPE_REZAORARU ) {
      ConditionRezaoraru.conditionRemoveMessage( this );
    }
    // Clearing the guard lets the next death be processed.
    _autoReviveType = _REVIVE_TYPE_NONE;
    _bCheckDead = false;
    startActionDelay();
    changeScale();
  }

  protected void _controlModeRevived() {
    // Revived mode lasts one control call before accept-now.
    _setMode( _MODE_ACCEPT_NOW );
  }

  protected void _setModeAutoRevived() {
    DebugUtil.assert( !(_autoReviveType == _REVIVE_TYPE_NONE), "フラグ的に蘇生出来ない - BattleMonster._setModeAutoRevived" );

    DirectQuestReviveParam param = null;
    // Builds the revival parameters for the event. The Tenshi trait also counts its use.
    switch ( _autoReviveType ) {
      case _REVIVE_TYPE_REZAORARU:
        param = ConditionRezaoraru.createDirectParam( this );
        break;
      case _REVIVE_TYPE_TENSHI:
        TraitTenshinokimagure trait = _abilityManager.getTrait( 165 )
          as TraitTenshinokimagure;
        param = trait.createDirectParam();
        trait.addCount();
        break;
    }

    dispatchEvent( new BattleEvent( "BATEVENT_MONSTER_REVIVAL", param, null ) );
  }


  //===============================================
  //==
  //== 解放/リリース
  //==
  //===============================================
  protected void _releaseEffect() {
    // The effect manager owns the effects, so the direct references are dropped with it.
    if( _effectManager != null ) {
      _effectManager.release();
    }
    _effectManager = null;
    _effectPinch = null;
    _effectHomete = null;
    _effectTargetMarker = null;
  }


  public void updateSkillStatusOffset() {
    // Offsets are rebuilt from the base values, then the saved HP and MP are put back. A higher
    // maximum adds the difference: 50 of 100 becomes 70 of 120, while a lower maximum keeps 50.
    int hp = _status.m_hp;
    int hpmax = _status.m_hpmax;
    int mp = _status.m_mp;
    int mpmax = _status.m_mpmax;

    clearSkillStatusOffset();

    System.Collections.ArrayList aPartyMons = _manager.getAliveMonsters( _division );

    System.Collections.ArrayList aAliveProfMons = new System.Collections.ArrayList();
    // Living party members flagged m_bFriend are left out of the offset calculation.
    foreach( BattleMonster partyMons in aPartyMons ) {
      if( !partyMons.m_bFriend ) {
        aAliveProfMons.Add( partyMons.m_profMons );
      }
    }

    _status.addSkillStatusOffset( _abilityManager, aAliveProfMons, m_division );

    int addHpMax = _status.m_hpmax - hpmax;
    if( addHpMax > 0 ) {
      _status.m_hp = Mathf.Min( hp + addHpMax, _status.m_hpmax );
    }
    else {
      _status.m_hp = hp;
    }

    int addMpMax = _status.m_mpmax - mpmax;
    if( addMpMax > 0 ) {
      _status.m_mp = Mathf.Min( mp + addMpMax, _status.m_mpmax );
    }
    else {
      _status.m_mp = mp;
    }
  }

  public void clearSkillStatusOffset() {
    // Puts the maximums and current values back to the profile's stored totals and current HP and
    // MP.
    _profMons.clearPassiveSkillOffset();
    _profMons.clearTraitOffset();

    _status.m_hpmax = _profMons.m_totalHp;
    _status.m_mpmax = _profMons.m_totalMp;

    _status.m_hp = _profMons.m_nowHp;
    _status.m_mp = _profMons.m_nowMp;
  }




  protected void _cbTraitEffectDamage ( EffectZaki effectZaki ) {
    // Called by the Zaki effect. The kill happens in the next controlAft, not inside the effect.
    if ( effectZaki.m_zakiDamage != null && effectZaki.m_fromMons != null ) {
      _zakiKogekiDamageInfo = effectZaki.m_zakiDamage;
      _zakiKogekiTargetMonster = effectZaki.m_fromMons;
    }
  }
  protected EffectZaki _cretateZakiAttackEffect ( BattleMonster battleMonster ) {
    // The Zaki DamageInfo runs from battleMonster to this monster, tagged with trait 198.
    EffectZaki effectZaki = new EffectZaki( this, _cbTraitEffectDamage  );
    effectZaki.m_zakiDamage = new DamageInfo( battleMonster.m_uniqId,
                                              m_uniqId,
                                              0,
                                              0,
                                              3 );
    effectZaki.m_zakiDamage.m_useTraitId = 198;
    effectZaki.m_zakiDamage.m_baseDamage = effectZaki.m_zakiDamage.m_value;
    effectZaki.m_fromMons = battleMonster;
    return effectZaki;
  }
  protected void _doMahotoraAttackDamage ( int mp, BattleMonster healMonster, BattleMonster damageMonster ) {
    // Two paired transfers tagged with trait 196: an MP drain (type 2) on damageMonster and an MP
    // restore (type 3) on healMonster, both using the hierarchy of skill 55. The tag lets
    // addDamage apply them even to a monster that is down.
    SkillParam skillParam = SkillManager.getInstance().getSkillParam( 55 );
    int tension = 0;
    DamageInfo dmgDamage = new DamageInfo( healMonster.m_uniqId,
                                           damageMonster.m_uniqId,
                                           2,
                                           mp,
                                           3 );
    dmgDamage.m_useTraitId = 196;
    damageMonster.addDamage( healMonster, dmgDamage, tension, false, false, skillParam.m_hierarchy,
                             1, true, false, false );

    DamageInfo dmgHeal = new DamageInfo( damageMonster.m_uniqId,
                                         healMonster.m_uniqId,
                                         3,
                                         mp,
                                         3 );
    dmgHeal.m_useTraitId = 196;
    healMonster.addDamage( healMonster, dmgHeal, tension, false, false, skillParam.m_hierarchy,
                             1, true, false, false );
  }
  
  //===============================================
  //==
  //== 余白:現在未使用
  //==
  //===============================================
  protected void _setModeExtra() {
  }
  protected void _controlModeExtra() {
  }
  public void setExtraParam( int numPraise, int numKill ) {
    // Overwrites the praise and kill counts directly.
    _numPraises = numPraise;
    _status.m_kill = numKill;
  }

  public void changeCoffinMonster() {
    // Turns the monster into a coffin with zero HP straight away, with no death mode or animation.
    _profMons.m_bDead = true;
    _profMons.setNowHp( 0 );
    _status.m_hp = 0;
    _changeCoffin();
  }
}
