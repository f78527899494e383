/*
 * Holds one battle monster's skills and traits, and passes battle events and damage calculations
 * on to those traits. createSkill builds both lists from the monster's profile through the
 * AbilityFactory, and must run before any other method. The constructor only makes empty lists,
 * and releaseSkill sets both lists to null. Most event and query methods loop over a clone of the
 * trait list, so changes to _aTrait during the loop do not affect it. The stat methods, control
 * and gameEnd loop over the live list. Damage methods either pass one DamageInfo through the
 * matching traits in list order or add up each trait's adjustment.
 */
using System.Collections;
using UnityEngine;


public class BattleAbilityManager
{
	/// <summary>
	/// Owning monster; its division, level, MP, conditions and battle rules decide which abilities
	/// are kept and which count as usable.
	/// </summary>
	protected BattleMonster		_mons		= null;
	protected AbilityFactory	_factory	= null;
	/// <summary>
	/// SkillBase entries; replaced on each createSkill and null after releaseSkill.
	/// </summary>
	protected ArrayList			_aSkill		= null;
	/// <summary>
	/// TraitBase entries, holding at most one trait per id because _createTrait skips ids that are
	/// already registered.
	/// </summary>
	protected ArrayList			_aTrait		= null;

	public BattleAbilityManager(BattleMonster mons)
	{
		_mons = mons;
		_factory = new AbilityFactory();
		_aSkill = new ArrayList();
		_aTrait = new ArrayList();
	}

	/// <summary>
	/// After this the factory is null, so createSkill can no longer build abilities.
	/// </summary>
	public void release()
	{
		releaseSkill();
		_factory = null;
	}

	// ターン進行時に呼び出し.
	public void control() {
		// Loops over the live list, not a clone.
		foreach ( TraitBase trait in _aTrait ) {
			trait.control();
		}
	}

	// プロパティ.
	public BattleMonster m_mons { get {return _mons;} }
	/// <summary>
	/// ArrayList.Clone is shallow: callers may add to or remove from the copy without touching the
	/// manager's list, but the skill objects are shared.
	/// </summary>
	public ArrayList m_aSkill { get { return _aSkill.Clone() as ArrayList; } }
	public ArrayList m_aTrait { get { return _aTrait.Clone() as ArrayList; } }
    
	// スキルを作成.
	public void createSkill()
	{
		// The mosyasu profile takes precedence over the monster's own profile whenever it is set.
		ProfileMonster prof = (_mons.m_mosyasuProfile != null) ? _mons.m_mosyasuProfile : _mons.m_profMons;

		// スキル.
		_aSkill = new ArrayList();
		foreach ( ProfileMonsterSkill profSkill in prof.m_aMonsSkill ) {
			SkillBase skill = _factory.createSkill( profSkill.m_skillId, _mons );
			if ( skill != null ) {
				skill.m_profMonsSkill = profSkill;
				// An empty permit list means every skill is allowed; otherwise each skill is
				// allowed only if the profile permits it.
				if (prof.m_aPermitSkill.Count > 0) {
					skill.m_useFlag = prof.isSkillPermit( profSkill );
				} else {
					skill.m_useFlag = true;
				}
				// Defence-division monsters keep every ability; any other monster drops enemy-only
				// skills and releases them at once, so they never enter the list.
				bool bCreate = (_mons.m_division == (int)DIVISION.DEFENCE) ? true : !skill.m_bEnemyOnly;
				if ( bCreate ) {
					_aSkill.Add( skill );
				} else {
					skill.release();
				}
			}
		}
		// 特性.
		_aTrait = new ArrayList();
		ArrayList aTraitId = prof.m_aTraitId.Clone() as ArrayList;
		// Each id goes through _createTrait, which may also add connected traits, so the list can
		// end up longer than the profile's id list.
		foreach ( int traitId in aTraitId ) {
			_createTrait( traitId );
		}
	}

	// 特性を作成.
	private void _createTrait( int id )
	{
		// そもそも存在できない場合はスルー.
		if ( !_mons.m_manager.m_battleParam.m_paradeRule.m_bCanTrait ) {
			// If the parade rule forbids traits, nothing is added and _aTrait stays empty.
			return;
		}

		// 登録済みの場合はスルー.
		foreach ( TraitBase trait in _aTrait ) {
			// Besides removing duplicates, this ends connection loops: if trait A lists B and B
			// lists A, the second visit to A returns here.
			if ( id == trait.m_id ) {
				return;
			}
		}

		// The factory may return null; then nothing is added and that id's connections are not
		// followed.
		TraitBase trt = _factory.createTrait( id, _mons );
		if ( trt != null ) {
			bool bCreate = (_mons.m_division == (int)DIVISION.DEFENCE) ? true : !trt.m_bEnemyOnly;
			if ( bCreate ) {
				_aTrait.Add( trt );
				// Connections are added depth-first, after their parent, so a connected trait
				// comes after it in list order, which chained calculations follow.
				foreach ( int id2 in trt.m_param.m_aConnection ) {
					_createTrait( id2 );
				}
			} else {
				trt.release();
			}
		}
	}

	// スキルを解放.
	public void releaseSkill()
	{
		foreach ( SkillBase skill in _aSkill ) {
			skill.release();
		}
		// Both lists stay null until createSkill runs again, so every method that loops over them
		// needs createSkill first.
		_aSkill = null;

		foreach ( TraitBase trait in _aTrait ) {
			trait.release();
		}
		_aTrait = null;
	}

	// 使用可能なスキルを取得.
	public ArrayList getAvailableSkillAry()
	{
		// A skill is excluded if it is not permitted, needs a higher level, or costs more MP than
		// the monster has. Example: at level 10 a skill needing level 12 is left out; with mp 5 a
		// skill whose calcNeedMp is 6 is left out.
		ArrayList aSkill = new ArrayList();
		foreach ( SkillBase skill in _aSkill ) {
			if ( !skill.m_useFlag ) {
				continue;
			}
			// LVオーバー.
			if ( skill.m_profMonsSkill != null && _mons.m_level < skill.m_profMonsSkill.m_level ) {
				continue;
			}
			// MP足らなすぎ.
			if ( _mons.m_mp < skill.calcNeedMp() ) {
				continue;
			}
			aSkill.Add( skill );
		}
		return aSkill;
	}

	// 使用可能な特性を取得.
	public ArrayList getAvailableTraitAry()
	{
		return _aTrait.Clone() as ArrayList;
	}
	/// <summary>
	/// Returns the first match in list order, or null when none matches.
	/// </summary>
	public TraitBase findTraitByClass(int classType)
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_classType == classType ) {
				return trait;
			}
		}
		return null;
	}

	public ArrayList findTraitAryByClass(int classType)
	{
		ArrayList aRet = new ArrayList();
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_classType == classType ) {
				aRet.Add( trait );
			}
		}
		return aRet;
	}


	// スキルの使用許可を更新.
	public void updateSkillPermit( ProfileMonsterSkill targetSkill, bool enable )
	{
		foreach ( SkillBase skill in _aSkill ) {
			// Only the first matching skill changes. Every skill created by createSkill has
			// m_profMonsSkill set, so this call has an object to work on.
			if ( skill.m_profMonsSkill.equals( targetSkill ) ) {
				skill.m_useFlag = enable;
				break;
			}
		}
	}

	// 特性を取得.
	public TraitBase getTrait( int traitId )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_id == traitId ) {
				return trait;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true only when the SINONBI_BARRIER trait is present and the monster has the DEATH
	/// condition; for every other id it returns false, even if that trait is present.
	/// </summary>
	public bool isUsableTrait( int traitId )
	{
		// 存在するか.
		TraitBase trait = getTrait( traitId );
		if ( trait != null ) {
			switch ( trait.m_id ) {
			// 死んだシノビバリヤ.
			case TraitParam.ID.SINONBI_BARRIER:
				if ( _mons.isCondition( ConditionID.DEATH ) ) {
					return true;
				}
				break;
			}
		}
		return false;
	}

	// 特性を取得.
	public ArrayList findTraitAryByType( int type )
	{
		ArrayList aRet = new ArrayList();
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_param.m_traitType == type ) {
				aRet.Add( trait );
			}
		}
		return aRet;
	}

	// バトル開始.
	public void battleStart()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.battleStart();
		}
	}
	// バトル終了.
	public void battleEnd()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.battleEnd();
		}
	}

	// 【攻撃】スキル実行 チェック時.
	public void doCheckHit( BattleMonster fromMons, SkillParam skill )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.doCheckHit( fromMons, skill );
		}
	}
	// 【攻撃】HPダメージを与える時.
	public void doHitHpDamage( BattleMonster targetMons )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.doHitHpDamage( targetMons );
		}
	}
	// 【攻撃】ダメージを与え終わった時.
	public void doDamageEnd( BattleMonster targetMons )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.doDamageEnd( targetMons );
		}
	}
	// 【防衛】HPダメージを受けた時.
	public void haveHitHpDamage( BattleMonster fromMons, DamageInfo damageInfo, int overDamage )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.haveHitHpDamage( fromMons, damageInfo, overDamage );
		}
	}
	// 【防衛】ダメージを受け終わった時.
	public void haveDamageEnd( BattleMonster fromMons, DamageInfo damageInfo )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.haveDamageEnd( fromMons, damageInfo );
		}
	}

	/// <summary>
	/// Slip damage reaches traits through the same haveDamageEnd callback used for ordinary damage.
	/// </summary>
	public void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		foreach (TraitBase trait in getAvailableTraitAry())
		{
			trait.haveDamageEnd(fromMons, damageInfo);
		}
	}

	// 付与以降.
	public void addCondition( BattleMonster fromMons, ArrayList aConditionId  )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.addCondition( fromMons, aConditionId );
		}
	}

	// 汎用耐性判定.
	public int calcTraitResist( AbilityParam param, int resist )
	{
		// The resist value passes through each RESIST_BE_DAMAGE trait in list order, each trait
		// getting the previous result; with no such traits the input comes back unchanged.
		ArrayList aTraitResist = findTraitAryByType( TraitParam.TYPE.RESIST_BE_DAMAGE );
		foreach ( TraitBase trait in aTraitResist ) {
			resist = trait.calcTraitResist( param, resist );
		}
		return resist;
	}

	// 対象への効果の汎用耐性判定.
	public int calcTraitResistTarget( AbilityParam param, int resist, bool bReflect )
	{
		// Passes the value along in the same way as calcTraitResist, with bReflect handed to each
		// RESIST_TARGET trait.
		ArrayList aTraitResist = findTraitAryByType( TraitParam.TYPE.RESIST_TARGET );
		foreach ( TraitBase trait in aTraitResist ) {
			resist = trait.calcTraitResistTarget( param, resist, bReflect );
		}
		return resist;
	}
	
	// 詠唱中にTARGETの特性で死なないようになる場合に表示
	public void dispTraitPreChant( AbilityParam param )
	{
		ArrayList aTraitResist = findTraitAryByType( TraitParam.TYPE.FANATIC );
		foreach ( TraitBase trait in aTraitResist ) {
			trait.dispTraitPreChant( param );
		}		
	}

	// TARGETの特性で耐性がアップしたら表示
	public void dispTraitResist( AbilityParam param )
	{
		ArrayList aTraitResist = findTraitAryByType( TraitParam.TYPE.RESIST_BE_DAMAGE );
		foreach ( TraitBase trait in aTraitResist ) {
			trait.dispTraitResist( param );
		}
	}
	// 対象への効果の汎用耐性で耐性になったら表示
	public void dispTraitResistTarget( AbilityParam param )
	{
		ArrayList aTraitResist = findTraitAryByType( TraitParam.TYPE.RESIST_TARGET );
		foreach ( TraitBase trait in aTraitResist ) {
			// RESIST_TARGET traits are displayed through the same dispTraitResist callback used
			// for RESIST_BE_DAMAGE.
			trait.dispTraitResist( param );
		}		
	}

	//-------------------------------------------------------------------------

	// 金属の体 を持っているか.
	public bool hasMetalBody()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			// Compares the param's id, not trait.m_id.
			if ( trait.m_param.m_id == TraitParam.ID.METAL_BODY_BIG ) {
				return true;
			}
		}
		return false;
	}

	// 金属特攻 を持っているか .
	public bool hasMetalKiller()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_param.m_id == TraitParam.ID.METAL_DAMAGE ) {
				return true;
			}
		}
		return false;
	}

	// 攻撃力修正の装備 を持っているか.
	public bool hasAttackCanta()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_param.m_id == TraitParam.ID.CANTA_ATK_UP ) {
				return true;
			}
		}
		return false;
	}

	// 魔力修正の装備 を持っているか.
	public bool hasMahoCanta()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			if ( trait.m_param.m_id == TraitParam.ID.CANTA_MAHO_UP ) {
				return true;
			}
		}
		return false;
	}

	// 状態異常の解除時間を短くする
	public float calcBadConditionHealFrameScale(float scale)
	{
		// The scale passes through each trait in turn, so the effects of several traits multiply
		// or stack in list order.
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			scale = trait.calcBadConditionHealFrameScale(scale);
		}
		return scale;
	}
	
	public bool checkTenshinokimagure( DamageInfo dmgInfo )
	{
		// Returns false both when the FAINT_GAUGE trait is missing and when it is not a
		// TraitTenshinokimagure.
		TraitTenshinokimagure traitTenshinokimagure = getTrait(TraitParam.ID.FAINT_GAUGE) as TraitTenshinokimagure;
		if( traitTenshinokimagure == null )
		{
			return false;
		}
		
		return traitTenshinokimagure.checkValid( dmgInfo );
	}
	
	public bool checkBadTemper()
	{
		bool    isBadTemper = false;
		
		foreach( TraitBase trait in getAvailableTraitAry() )
		{
			// Because of the short-circuit ||, once one trait returns true the later traits'
			// checkBadTemper is no longer called.
			isBadTemper = ( isBadTemper || trait.checkBadTemper() );
		}
		
		return isBadTemper;
	}
	
	public bool checkGambleBody()
	{
		bool    isGambleBody = false;
		
		foreach( TraitBase trait in getAvailableTraitAry() )
		{
			// Same short-circuit: the remaining traits are skipped after the first true.
			isGambleBody = ( isGambleBody || trait.checkGambleBody() );
		}
	
		return isGambleBody;
	}
	
	public DamageInfo  calcGambleBodyDamage( DamageInfo damageInfo )
	{
		foreach( TraitBase trait in getAvailableTraitAry() )
		{
			// The return value is ignored and the same object is returned, so only changes a trait
			// makes to damageInfo itself have any effect, unlike calcMetalBodyDamage.
			trait.calcGambleBodyDamage( damageInfo );
		}
	
		return damageInfo;
	}
	
	public DamageInfo  calcMetalBodyDamage( DamageInfo damageInfo )
	{
		foreach( TraitBase trait in getAvailableTraitAry() )
		{
			damageInfo = trait.calcMetalBodyDamage( damageInfo );
		}
		
		return damageInfo;
	}
	
	public bool checkMetalKiller( DamageInfo dmgInfo,BattleMonster tagetMonster )
	{
		bool    isMetalKiller = false;
		
		foreach( TraitBase trait in getAvailableTraitAry() )
		{
			// Short-circuit as above; later traits are not asked after a true.
			isMetalKiller = ( isMetalKiller || trait.checkMetalKiller( dmgInfo,tagetMonster ) );
		}
	
		return isMetalKiller;
	}

	// スキルを打ち消すか
	public bool checkSkillValid(int skillId)
	{
		// True as soon as any GUARD_SKILL trait cancels skillId.
		ArrayList aTraitRez = findTraitAryByType(TraitParam.TYPE.GUARD_SKILL);
		foreach (TraitBase traitB in aTraitRez)
		{
			TraitGuardSkill trait = traitB as TraitGuardSkill;
			DebugUtil.assert(trait != null, "タイプと型が合ってない(TRAIT_TYPE_GUARD_SKILL) - BattleAbilityManager");
			if (trait.checkValid(skillId))
			{
				return true;
			}
		}
		return false;
	}
	
	//---------------------------------------------------------------------------
	
	// ダメージ量に修正を加える(攻撃側).
	public DamageInfo calcDamageTraitOffence( DamageInfo damageInfo, BattleMonster targetMons, AbilityParam ability, bool bSimulation )
	{
		// Each adjustment is computed from the unchanged damageInfo and summed; m_value changes
		// once at the end. With no ability (ordinary attack) KILLER traits apply; with an ability,
		// KOKOROE and FANATIC traits apply.
		int reviseDamage = 0;
		ArrayList alstTrait;
		
		// スキル以外
		if (ability == null)
		{
			alstTrait = findTraitAryByType(TraitParam.TYPE.KILLER);
			foreach (TraitBase traitB in alstTrait)
			{
				TraitKiller trait = traitB as TraitKiller;

				DebugUtil.assert(trait != null, "タイプと型が合ってない(TRAIT_TYPE_KILLER) - BattleAbilityManager");
				reviseDamage += trait.checkReviseDamage(damageInfo, targetMons, bSimulation);
			}
		}
		// スキル
		else
		{
			alstTrait = findTraitAryByType(TraitParam.TYPE.KOKOROE);
			foreach (TraitBase traitB in alstTrait)
			{
				TraitKokoroe trait = traitB as TraitKokoroe;
				DebugUtil.assert(trait != null, "タイプと型が合ってない(TRAIT_TYPE_KOKOROE) - BattleAbilityManager");
				reviseDamage += trait.checkReviseDamage(damageInfo, ability, bSimulation);
			}
			
			alstTrait = findTraitAryByType(TraitParam.TYPE.FANATIC);
			foreach (TraitBase traitB in alstTrait)
			{
				reviseDamage += traitB.calcHierarchyDamageMagnifi(damageInfo, ability);
			}
		}
		
		// Example: m_value 100 with adjustments +30 and -150 gives max(-20, 0) = 0, so damage
		// never goes negative.
		damageInfo.m_value = Mathf.Max(damageInfo.m_value + reviseDamage, 0);
		return damageInfo;
	}

	// ダメージ量に修正を加える(防御側).
	public DamageInfo calcDamageTraitDefence( DamageInfo damageInfo, BattleMonster attackMons, AbilityParam ability )
	{
		// Damage without an ability passes through unchanged; only ability damage gets
		// GUARD_DAMAGE adjustments.
		if (ability == null)
		{
		
		}
		else
		{
			int reviseDamage = 0;
			ArrayList alstTrait = findTraitAryByType(TraitParam.TYPE.GUARD_DAMAGE);
			foreach (TraitBase traitB in alstTrait)
			{
				TraitGuardDamage trait = traitB as TraitGuardDamage;
				DebugUtil.assert(trait != null, "タイプと型が合ってない(TRAIT_TYPE_GUARD_DAMAGE) - BattleAbilityManager");
				reviseDamage += trait.calcDamageDefence(damageInfo, ability);
			}
			// Summed and clamped at zero, as on the attacking side.
			damageInfo.m_value = Mathf.Max(damageInfo.m_value + reviseDamage, 0);
		}
		
		return damageInfo;
	}
	
	// 一撃ダメージ最大.
	public DamageInfo calcDamageLimit( DamageInfo damageInfo, AbilityParam skill )
	{
		// 一撃ダメージ最大
		ArrayList alstTrait = findTraitAryByType(TraitParam.TYPE.DAMAGE_CUT);
		// Unlike the offence sum, each DAMAGE_CUT trait receives the previous trait's result.
		foreach (TraitBase traitB in alstTrait)
		{
			TraitDamageCut trait = traitB as TraitDamageCut;
			DebugUtil.assert(trait != null, "タイプと型が合ってない(TRAIT_TYPE_DAMAGE_CUT) - BattleAbilityManager");
			damageInfo = trait.calcDamageLimit(damageInfo, skill);
		}
		
		return damageInfo;
	}

	// マホトラ対策
	public int reviseTraitMahotora ( BattleMonster target, int damage, TraitParam trait, int limit)
	{
		// 攻防に関わるもの(決めうち)
		DamageInfo dmgInfo = new DamageInfo(m_mons.m_uniqId, target.m_uniqId, DamageInfo.TYPE.MAGIC, damage, 3);
		dmgInfo.m_resistId = (int)ELEMENT_ID.MAHOSATSU;

		// ダメージ修正量計算
		dmgInfo = this.calcDamageTraitOffence(dmgInfo, target, trait, false);
		dmgInfo = target.calcDamageDefence(dmgInfo, this.m_mons, trait);

		return dmgInfo.m_value;
	}

	//---------------------------------------------------------------------------

	// スキルをアクションとしておこなう特性を持っているかチェックする
	public TraitUseSkill checkSkillAction()
	{
		TraitUseSkill traitUseSkill = null;

		// Every USE_SKILL entry is cast to TraitUseSkill by the foreach.
		ArrayList alstTrait = findTraitAryByType(TraitParam.TYPE.USE_SKILL);
		ArrayList alstCheckOK = new ArrayList();
		
		foreach (TraitUseSkill trait in alstTrait)
		{
			if (trait.checkValid()) alstCheckOK.Add(trait);
		}
		
		// 複数条件を満たした場合はランダム発動
		if (alstCheckOK.Count > 0)
		{
			ZnRandom zr = ZnRandom.globalInstance();
			// When several traits qualify, one is picked by an index from 0 to Count-1 using the
			// global ZnRandom; when none qualify, null is returned.
			int idx = zr.getRange16(0, alstCheckOK.Count - 1);
			traitUseSkill = alstCheckOK[idx] as TraitUseSkill;
		}
		
		return traitUseSkill;
	}

	// アクション開始
	public void actionStart()
	{
		foreach (TraitBase trait in getAvailableTraitAry())
		{
			trait.actionStart();
		}
	}

	// アクション終了
	public void actionEnd()
	{
		foreach (TraitBase trait in getAvailableTraitAry())
		{
			// TURN-type traits run execute before their own actionEnd, trait by trait.
			if (trait.m_param.m_traitType == TraitParam.TYPE.TURN) trait.execute();
			trait.actionEnd();
		}
	}

	// 全体攻撃時に使われるスキルが当たった時に発動する処理
	public void doSkillHit( AbilityParam param )
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.doSkillHit( param );
		}
	}
	
	// 「攻撃」を実行するスキルが当たった時に発動する処理
	public void doAttackHit()
	{
		foreach ( TraitBase trait in getAvailableTraitAry() ) {
			trait.doAttackHit();
		}
	}

	public void criticalDamage( BattleMonster attack, BattleMonster defence )
	{
		ArrayList aTraitRez = findTraitAryByType( TraitParam.TYPE.CRITICAL_TENSION );
		foreach ( TraitCriticalTenshion trait in aTraitRez ) {
			trait.executeTenshion(attack, defence);
		}
	}

	/// <summary>
	/// Each trait works from the original hp, and only its difference is added, so effects add up
	/// instead of compounding. Example: hp 100, trait A returns 120 (+20), trait B returns 110
	/// (+10), result 130.
	/// </summary>
	public int calcStatusHp( int hp, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusHp( hp, aAlivePartyProfMons ) - hp;
		}
		return hp + reviseValue;
	}
	public int calcStatusMp( int mp, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusMp( mp, aAlivePartyProfMons ) - mp;
		}
		return mp + reviseValue;
	}
	public int calcStatusAtk( int atk, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusAtk( atk, aAlivePartyProfMons ) - atk;
		}
		return atk + reviseValue;
	}
	public int calcStatusDef( int def, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusDef( def, aAlivePartyProfMons ) - def;
		}
		return def + reviseValue;
	}
	public int calcStatusAgl( int agl, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusAgl( agl, aAlivePartyProfMons ) - agl;
		}
		return agl + reviseValue;
	}
	public int calcStatusInt( int inte, ArrayList aAlivePartyProfMons )
	{
		int reviseValue = 0;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusInt( inte, aAlivePartyProfMons ) - inte;
		}
		return inte + reviseValue;
	}
	/// <summary>
	/// Same additive rule in float: each trait's result minus crt is summed onto crt.
	/// </summary>
	public float calcStatusCrt( float crt, ArrayList aAlivePartyProfMons )
	{
		float reviseValue = 0.0f;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusCrt( crt, aAlivePartyProfMons ) - crt;
		}
		return crt + reviseValue;
	}
	public float calcStatusDdg( float ddg, ArrayList aAlivePartyProfMons )
	{
		float reviseValue = 0.0f;
		foreach ( TraitBase trait in _aTrait ) {
			reviseValue += trait.calcStatusDdg( ddg, aAlivePartyProfMons ) - ddg;
		}
		return ddg + reviseValue;
	}

	/// <summary>
	/// Loops over the live list, not a clone.
	/// </summary>
	public void gameEnd()
	{
		foreach ( TraitBase trait in _aTrait ) {
			trait.gameEnd();
		}
	}
}
