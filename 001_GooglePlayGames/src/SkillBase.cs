/*
 * Base class for monster skills in battle, built on AbilityBase and specialised by skill
 * subclasses. A caller checks a target with checkHit, which clears _hitResult and runs the
 * skill-effect check, the per-parameter check and the reflect check in that order, then calls
 * checkHitAfter, which reads the _hitResult left by that checkHit. Damage flows from _calcDamage
 * through one damage-type formula, then _calcDamageResist, an optional critical, and
 * _calcDamageRevise. The m_bound code of the SkillParam drives both targeting predicates and
 * searchBoundMonster, and simulation strings these together to score a skill without applying it.
 * The _bCritical flag is set from outside and cleared by actionEnd.
 */
using System.Collections;
using System;
using pumpkin.geom;
using UnityEngine;

/// <summary>
/// スキルベース.
/// </summary>
public class SkillBase : AbilityBase
{
    // hitCheckで使う返値
    protected const	int		_HIT_RESULT_SUCCESS = 0x0;
    /// <summary>
    /// Hit outcome codes stored in _hitResult; -1 means no check has run since the last reset.
    /// </summary>
    protected const	int		_HIT_RESULT_FAILURE = 0x1;
    protected const	int		_HIT_RESULT_REFLECT = 0x2;
    /// <summary>
    /// Marks a miss caused by the target's mamorinokiri condition, so checkHitAfter knows to remove
    /// that condition.
    /// </summary>
    protected const	int		_HIT_RESULT_MAMORINOKIRI = 0x3;

    protected const	float	_CIRCUL_SCALE_DOWN	= 0.8f;

 	/// <summary>
 	/// Set through setCritical before damage is calculated; every damage formula here multiplies by
 	/// m_critical only while this is true.
 	/// </summary>
 	protected bool					_bCritical;	// スキル成功でのクリティカルか
    protected ProfileMonsterSkill	_profMonsSkill;
    /// <summary>
    /// Raw flag; m_useFlag also needs the parade rule's approval before it reports true.
    /// </summary>
    protected bool					_useFlag;
    /// <summary>
    /// When false, _calcDamageRevise skips the attacker's passive-skill damage step.
    /// </summary>
    protected	bool				_bPassiveValid;
	protected	int					_hitResult;
    protected int                   _evalAI;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="skillId">スキルID</param>
	public SkillBase(int skillId, BattleMonster mons):base(skillId, mons)
	{
        _profMonsSkill = null;
        _useFlag = true;
		_bPassiveValid	= true;
        // Starts at -1 so that checkHitAfter does nothing until a real checkHit has run.
        _hitResult      = -1;

        _abilityType = _ABILITY_TYPE_SKILL;
	}

	/// <summary>
	/// パラメータクラスの生成.
	/// </summary>
	protected override void	_createParam()
	{
		// The parameter comes from the SkillManager table by skill id; the assert reports the id
		// if no entry exists.
		_param = SkillManager.getInstance().getSkillParam(_id);
		DebugUtil.assert(_param!=null, Printf.printf("スキルパラメータ参照失敗 _id = %d", _id));		
	}

	public override void release()
	{
		base.release();
	}

    /// <summary>
    /// アクション終了時の処理
    /// </summary>
    public void actionEnd()
    {
        // Clearing the flag here keeps one critical action from carrying over into the next one.
        setCritical(false);
    }
	public virtual SkillParam m_skillParam {
		get {
			// Null when _param is not a SkillParam; most members below read it without a check, so
			// they depend on that cast working.
			return _param as SkillParam;
		}
    }

    public virtual ProfileMonsterSkill m_profMonsSkill {
        get { return _profMonsSkill; }
        set { _profMonsSkill = value; }
    }
    /// <summary>
    /// テンションゲージをクリアするか
    /// </summary>
    public virtual bool m_bClearTension() { return true; }

    public virtual bool m_useFlag {
        set { _useFlag = value; }
        // Usable only when the local flag is set and the battle's parade rule allows this skill;
        // either one alone can block it.
        get { return _useFlag && _mons.m_manager.m_battleParam.m_paradeRule.canUseSkill(m_skillParam); }
    }

    public	virtual bool		m_bUseCritical { get {
         // While tutorial resources are loaded no skill can critical, whatever its parameters say.
         if(ResourceManager.getInstance().m_bTutorialResourceLoad){
              return false;
         }
        // Only main-hierarchy skills whose critical multiplier is above 1 can critical; with a
        // multiplier of exactly 1 a critical would change nothing.
        return m_skillParam.m_hierarchy == SkillParam._HIERARCHY_MAIN &&					// 奥義スキル
               m_skillParam.m_critical > 1;
    }}

    /// <summary>
    /// クリティカル状態の設定
    /// </summary>
    public void setCritical(bool bCritical){
        _bCritical = bCritical;
    }

    /// <summary>
    /// クリティカル状況の取得
    /// </summary>
    public bool getCritical(){
        return _bCritical;
    }

    protected bool _isCriticalGuard(BattleMonster targetMons){
        // If the target has the crit-guard trait, the trait is executed as a side effect, so every
        // call that finds it counts as one guard.
        var critGuard = targetMons.getTrait(TraitData.ID_CRIT_GUARD);
        if (critGuard != null) {
            critGuard.execute();	// 必ずクリティカルガードする
            return true;
        }
        return false;
    }

    /// <summary>
    /// クリティカル率の取得
    /// </summary>
    protected override float _criticalPer(BattleMonster targetMons = null)
    {
        // Falls back to the base rate when this skill is not flagged critical or when the target
        // guards; the guard check runs only if _bCritical is true, because of short-circuit
        // evaluation.
        if (!_bCritical || _isCriticalGuard(targetMons))
        {
            // Otherwise the skill's own critical value stands in for the rate.
            return base._criticalPer(targetMons);
        }
        return m_skillParam.m_critical;     // スキルクリティカル
    }

    /// <summary>
    /// クリティカル計算.
    /// </summary>
    protected DamageInfo _calcCritical(DamageInfo dmg, BattleMonster targetMons)
    {
        // The guard check runs first, so the trait is executed even for a healing skill; a healing
        // skill then goes on to the critical multiply anyway.
        if (_isCriticalGuard(targetMons) && (m_skillParam.m_category != SkillParam._CATEGORY_HEALING))
        {
            dmg.m_value = 0;
        }
        else
        {
            // For example a value of 100 with m_critical 1.5 becomes 150 and is flagged critical.
            dmg.m_value = AScomp.toInt(dmg.m_value * m_skillParam.m_critical);
            dmg.m_bCritical = true;
        }

		return dmg;
    }
	public virtual int		calcNeedMp()
	{
		int needMp = m_skillParam.m_needMp;
		// When the skill spends more than it needs, the raw required MP is returned with no
		// metal-body, trait or passive changes.
		if (m_skillParam.m_expendMp>needMp){	// 消費MPの方が必要MPより大きければ
			return needMp;
		}
        // The metal-body trait changes the requirement whenever expend does not exceed need.
        TraitMetalBody metalval = _mons.findTraitByClass(TraitData.CLS_METALBODY) as TraitMetalBody;
		if (metalval != null)
		{
			needMp = TraitMetalBody.CalcNeedMpMetalBody(needMp);
		}
        // Trait bonuses and passive skills adjust the requirement only when expend and need are
        // equal in the table.
        if (m_skillParam.m_expendMp == m_skillParam.m_needMp)
        {
            needMp = _mons.calcTraitBonusNeedMp(needMp, this);
        }
        if (m_skillParam.m_expendMp == m_skillParam.m_needMp)
        {
			// The passive calculation takes the caster's living allies on its own side as input.
			needMp = _mons.m_profMons.m_passiveSkill.calcExpendMp(needMp, _mons, _mons.m_manager.getAliveMonsters(_mons.m_division));
		}
        return needMp;
	}
	
	public virtual int		calcExpendMp()
	{
		// Consumption never goes above the caster's maximum MP, then never below the required MP
		// (after the metal-body change).
		int	 expendMp    = ZnUtils.min(m_skillParam.m_expendMp, _mons.m_mpMax);
		int needMp = m_skillParam.m_needMp;
        TraitMetalBody metalval = _mons.findTraitByClass(TraitData.CLS_METALBODY) as TraitMetalBody;
        if (metalval != null)
        {
            needMp = TraitMetalBody.CalcNeedMpMetalBody(needMp);
        }
		expendMp = ZnUtils.max(expendMp, needMp);
        // As in calcNeedMp, trait and passive adjustments apply only when expend equals need in
        // the table.
        if (m_skillParam.m_expendMp == m_skillParam.m_needMp)
        {
            expendMp = _mons.calcTraitBonusExpendMp(expendMp, this);
        }
		if (m_skillParam.m_expendMp == m_skillParam.m_needMp)
        {
			expendMp = _mons.m_profMons.m_passiveSkill.calcExpendMp(expendMp, _mons, _mons.m_manager.getAliveMonsters(_mons.m_division));
			// 必要MPが1以上消費が0なら強制的に1にする
			expendMp = Mathf.Max(expendMp, Mathf.Min(m_skillParam.m_needMp, 1));
		}

        return expendMp;
    }
    /// <summary>
    /// 当たりチェック
    /// </summary>
    public virtual HitTypeInfo checkHit(BattleMonster targetMons, bool bSimulation, bool bReflect = false)
    {
		// Reset so that the result left for checkHitAfter always comes from this call.
		_hitResult = -1;

		HitTypeInfo hitTypeInfo = new HitTypeInfo();
		hitTypeInfo.hitType = _checkHitBySkillEffect(targetMons, bSimulation, bReflect);
		// A mamorinokiri miss stops here; the parameter and reflect checks are skipped and
		// _hitResult stays MAMORINOKIRI.
		if(hitTypeInfo.hitType == HitTypeInfo._FAILURE) return hitTypeInfo;

        // スキル毎の効果でチェック
        _checkHitBySkillParam(
            targetMons, bReflect,
            out hitTypeInfo.hitType, out hitTypeInfo.resistLevel
        );

        // 反射チェック
        _checkHitReflect(targetMons, hitTypeInfo, bReflect);

		return hitTypeInfo;
    }

	///
	/// スキルの効果によって成否を決めます  SkillBase
	///
	protected virtual int		_checkHitBySkillEffect(BattleMonster targetMons, bool bSimulation, bool bReflect)
	{
		// Simulation and reflected hits never trigger the mamorinokiri miss, so simulation does
		// not use up or predict that condition.
		if(bSimulation){
			return 	HitTypeInfo._SUCCESS;
		}
		if(bReflect){
			return 	HitTypeInfo._SUCCESS;
		}
		if (targetMons.checkMamorinokiri(m_skillParam))
		{
			_hitResult = _HIT_RESULT_MAMORINOKIRI;
			return HitTypeInfo._FAILURE;
		}
		return HitTypeInfo._SUCCESS;
	}
	protected virtual void	_checkHitBySkillParam(BattleMonster targetMons, bool bReflect, out int hitType, out int resistLevel)
	{
		// An m_hitCheck value that no case handles leaves INVALID for a normal hit, or SUCCESS for
		// a reflected one.
		hitType = bReflect ? HitTypeInfo._SUCCESS : HitTypeInfo._INVALID;
		resistLevel = 1;
            
		switch (_param.m_hitCheck) // 当たりチェック
        {
			case	SkillParam._HIT_CHECK_HITATK:
                // A reflected hit skips the accuracy roll and keeps the SUCCESS default.
                if (bReflect) break;
                hitType = _mons.m_status.checkAttackMiss(targetMons, false) ?
                    HitTypeInfo._FAILURE :
                    HitTypeInfo._SUCCESS;
				break;

			case	SkillParam._HIT_CHECK_HIT:		 // 当たりチェック(必中)
				hitType = HitTypeInfo._SUCCESS;
				break;

			case	SkillParam._HIT_CHECK_RESIST:	 // 状態異常抵抗判定
				// The resist level is stored for the caller and also feeds the success roll.
				resistLevel = getResist(targetMons,bReflect);
				hitType = _checkSuccess(_param, resistLevel, targetMons);
				break;

 			case	SkillParam._HIT_CHECK_ITEM:		 // 状態異常抵抗判定(アイテム判定)
                // Reflected hits skip the fixed lot roll as well.
                if (bReflect) break;
				hitType = _checkSuccessFixLot();
				break;
		}

		// INVALID and REFLECT are both recorded as failure here; _checkHitReflect may overwrite
		// this afterwards.
		_hitResult = (hitType == HitTypeInfo._SUCCESS) ? _HIT_RESULT_SUCCESS : _HIT_RESULT_FAILURE;
	}
	protected virtual void	_checkHitReflect(BattleMonster targetMons, HitTypeInfo hitTypeInfo, bool bReflect)
	{
        // A hit that is already reflected is not reflected again.
        if(bReflect){
            return;
        }
		// reflectCheck returns -1 for no reflect, or a code carried out in hitTypeInfo.value.
		int resist = reflectCheck(targetMons);
		if(_param.m_reflectType != SkillParam._REFLECT_REFLECT || resist != 0){
			if(resist != -1){
				hitTypeInfo.hitType = HitTypeInfo._REFLECT;
				hitTypeInfo.value 	= resist;
			}
		}

		// _hitResult is marked REFLECT whenever reflectCheck found a reflect, even in the case
		// where the hit type above was left unchanged.
		if(resist != -1){
			_hitResult = _HIT_RESULT_REFLECT;
		}
	}
    /// <summary>
    /// シミュレーション時の当たりチェック
    /// </summary>
    public virtual HitTypeInfo checkHitForSimulation(BattleMonster targetMons)
    {
        // Runs as a simulation, which skips the mamorinokiri check, and then turns any remaining
        // failure into a success so the preview assumes the skill lands.
        HitTypeInfo ret = checkHit(targetMons, true, false);
        if (ret.hitType == HitTypeInfo._FAILURE)
        {
            ret.hitType = HitTypeInfo._SUCCESS;
        }
        return ret;
    }

	public virtual void		checkHitAfter(BattleMonster targetMons, bool bReflect)
	{
		if(bReflect){
			return;
		}

		// Consumes the mamorinokiri condition that caused the miss; this depends on checkHit
		// having run on the same target just before.
		if (_hitResult==_HIT_RESULT_MAMORINOKIRI)
		{
			DebugUtil.assert(targetMons.isCondition(ParadeRule_Normal.CONDITION_ID_MAMORINOKIRI), "相手がまもりの霧状態になっていない - SkillBase");
			targetMons.removeCondition(ParadeRule_Normal.CONDITION_ID_MAMORINOKIRI);
		}
	}

	/// <summary>
	/// 実行.
	/// </summary>
    public virtual SkillHitResult		hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
    {
        // Default does nothing and reports a result with -1 and false; subclasses that apply
        // effects override it.
        return new SkillHitResult(-1, false);
	}

	/// <summary>
	/// 実行.
	/// </summary>
	public virtual bool			exec()
	{
		return false;
	}

	/// <summary>
	/// 追加で状態異常を与える
	/// </summary>
	public virtual void			additionalReflect(BattleMonster targetMons)
	{
		// Only skills that carry conditions try to pass them on, and only after a separate success
		// roll against the target.
		if(_param.m_aConditionId.Count > 0)
		{
            int result = _checkSuccessCondition(targetMons,true);
            if (result == HitTypeInfo._SUCCESS) {
                foreach (int conditionId in getConditionAry()) {
                    targetMons.addCondition(conditionId, false);
                }
            }
		}
	}

    /// <summary>
    /// ダメージ計算
    /// </summary>
    protected virtual DamageInfo  _calcDamage(BattleMonster mons, BattleMonster targetMons, int tension, int reflectId, bool bSimulation = false)
    {
        // The dmg object is created first, so its m_bReflect is what the type-specific formulas
        // receive as bReflect.
        DamageInfo dmg = _createDmgInfo(mons, targetMons);
        dmg.m_bSimulation = bSimulation;
		dmg.m_reflectId = reflectId;

		// A damage type with no case leaves the value as _createDmgInfo set it.
		switch (m_skillParam.m_damageType)
		{
			case	SkillParam._DAMAGE_TYPE_FIX:			// キープログラム指定
				_calcDamageFix(dmg, targetMons, tension, dmg.m_bReflect, bSimulation);
				break;

			case	SkillParam._DAMAGE_TYPE_PHYSICAL:		// 攻撃&防御力
				_calcDamagePhysical(dmg, targetMons, tension, dmg.m_bReflect, bSimulation);
				break;

			case	SkillParam._DAMAGE_TYPE_INT:			// 魔法攻撃力
				_calcDamageByInt(dmg, targetMons, tension, dmg.m_bReflect, bSimulation);
				break;

			case	SkillParam._DAMAGE_TYPE_HPRATIO:		// 最大HP減少量％
				_calcDamageHpRatio(dmg, targetMons, tension, dmg.m_bReflect, bSimulation);
				break;

			case	SkillParam._DAMAGE_TYPE_MPRATIO:		// 最大MPに対する％
				_calcDamageMpRatio(dmg, targetMons, tension, dmg.m_bReflect, bSimulation);
				break;
		}
		// Root and skill id are stamped after the formula, so they are set whatever branch was
		// taken.
		dmg.m_root = 1;
		dmg.m_useSkillId = _param.m_id;

		return dmg;
	}
	/// <summary>
	/// 単体カーソルか
	/// </summary>
	public virtual bool			m_bNeedSingleTarget{ get {
        // Bounds 0, 2, 8 and 9 are the single-target ones handled together in searchBoundMonster.
        switch (m_skillParam.m_bound)
        {
			case	0:
			case	2:
			case	8:
			case	9:
				return true;
		}
		return false;
	}}

	/// <summary>
	/// ターゲット選択が必要か
	/// </summary>
	public virtual bool			m_bNeedTarget{ get {
        // Adds 5 (rival circle) and 15 (rival slash) to the single-target bounds, because those
        // areas are centred on a chosen target.
        switch (m_skillParam.m_bound)
        {
			case	0:
			case	2:
			case	5:
			case	8:
			case	9:
			case	15:
			  	return true;
		}
		return false;
	}}

	/// <summary>
	/// 味方を対象にする範囲か
	/// </summary>
	public virtual bool			isBoundFriend()
	{
        // Bounds 8 and 11 appear in both this list and isBoundRival, so searchBoundMonsterDivision
        // gathers both sides for them.
        switch (m_skillParam.m_bound)
        {
			case	0:
			case	1:
			case	7:
			case	8:
			case	9:
			case	10:
			case	11:
			case	14:
                return true;
		}
		return false;
    }
	/// <summary>
	/// 敵を対象にする範囲か
	/// </summary>
	public virtual bool			isBoundRival()
	{
        switch (m_skillParam.m_bound)
        {
			case	2:
			case	3:
			case	4:
			case	5:
			case	6:
			case	8:
			case	11:
			case	13:
			case	15:
			case	16:
                return true;
		}
		return false;
	}

	/// <summary>
	/// 生存しているモンスターが対象か
	/// </summary>
	public virtual bool			isBoundAlive()
	{
        // Every bound except 9 and 12 accepts living monsters; 10 also accepts revivable ones
        // through isBoundRivivable.
        switch (m_skillParam.m_bound)
        {
			case	0:
			case	1:
			case	2:
			case	3:
			case	4:
			case	5:
			case	6:
			case	7:
			case	8:
			case	10:
			case	11:
			case	13:
			case	14:
			case	15:
			case	16:
                return true;
		}
		return false;
	}

	/// <summary>
	/// 死亡していてもよいモンスターか
	/// </summary>
	public virtual bool			isBoundRivivable()
	{
        // Only 9 and 10 accept monsters that can be revived; 12 is in neither list, so it never
        // matches anything.
        switch (m_skillParam.m_bound)
        {
			case	9:
			case	10:
                return true;
		}
		return false;
	}
    public virtual bool isBoundTargetPlural()
    {
        switch (m_skillParam.m_bound)
        {
            case 1:
            case 3:
            case 4:
            case 5:
            case 6:
            case 10:
            case 11:
            case 15:
            case 16:
				return true;
		}
		return false;
	}
	/// <summary>
	/// 影響範囲にあるモンスターの配列を取得します
	/// </summary>
	public virtual System.Collections.ArrayList	 searchBoundMonster(BattleMonster targetMons, AsPoint targetPos = null)
	{
        // Returns a new list in every case; a target that does not fit gives an empty list, never
        // null.
        switch (m_skillParam.m_bound)
        {
			case	0:		// 単体フレンド
			case	2:		// 単体ライバル
		  	case	8:		// 単体
            case    9:		// 単体フレンド（死亡）
			{
				if(isTargettable(targetMons)){
					// A single target must be on a side that this bound allows, judged by whether
					// it is a rival of the caster.
					if(_mons.isRival(targetMons) ? isBoundRival() : isBoundFriend() ){
            			return new System.Collections.ArrayList(new BattleMonster[]{targetMons});
					}
				}
				break;
			}

		  	case	5:		// ライバル(円範囲)
            {
				// A position passed in takes priority over the target's own position; if both are
				// null the area search returns an empty list.
				if(targetMons != null && targetPos == null){
					targetPos = targetMons.m_pos;
				}
                return _searchBoundCircleMonster(targetPos);
            }
		  	case	15:		// ライバル(斬撃）
            {
				if(targetMons != null && targetPos == null){
					targetPos = targetMons.m_pos;
				}
                return _searchBoundSlashMonster(targetPos);
			}
			case	16:		// ライバル(直線)
			{
				if(targetMons != null && targetPos == null){
					targetPos = targetMons.m_pos;
				}
                return _searchBoundLineMonster(targetPos);
			}
		  	case	7:		// 自分のみ
            {
				if(isTargettable(_mons)){
            		return new System.Collections.ArrayList(new BattleMonster[]{_mons});
				}
				break;
			}

		  	case	6:		// 自分中心の円範囲
		  	{
				// The caster's position replaces any position passed in.
				targetPos = _mons.m_pos;
                return _searchBoundCircleMonster(targetPos);
			}

		  	case	13:		// ランダム(ライバル)
		  	case	14:		// ランダム(フレンド)
			{
	            // One monster is picked uniformly from the filtered candidates, whose side comes
	            // from the friend and rival lists.
	            System.Collections.ArrayList ary = searchBoundMonsterDivision();
				if(ary.Count == 0){
					return new System.Collections.ArrayList();
				}
				ZnRandom rand = new ZnRandom();
                // The upper bound passed is Count-1, so the range is read here as inclusive.
                int idx = rand.getRange16(0,ary.Count-1);
            	return new System.Collections.ArrayList(new BattleMonster[]{ary[idx] as BattleMonster});
			}

		  	case	1:		// フレンド
		  	case	3:		// ライバル
		  	case	11:		// 全体
			{
	            return searchBoundMonsterDivision();
			}

			case	10:		// フレンド（自分以外）
			{
	            System.Collections.ArrayList ary = searchBoundMonsterDivision();
				// The caster is taken out of its own side's list; if it is not there the list is
				// returned as it was.
				int idx = ary.IndexOf(_mons);
				if(idx >= 0){
					AScomp.splice(ary, idx, 1, null);
				}
	            return ary;
			}

		  	case	4:		// 放射状攻撃
	            return _searchBoundRadiationMonster(	);
			
		  	case	12:		// 対象なし
				break;
		}
        return new System.Collections.ArrayList();
	}
    protected virtual System.Collections.ArrayList _searchBoundCircleMonster(AsPoint centerPos)
    {
        var outMons = new System.Collections.ArrayList();
		if (centerPos != null)
        {
            int distance = m_skillParam.m_distance;
            // A distance of 0 becomes 1 so the division below never divides by zero.
            if (distance == 0)
            {
                distance = 1;
            }

			System.Collections.ArrayList monsAry = searchBoundMonsterDivision();
            foreach (BattleMonster mons in monsAry)
            {
                AsPoint subPos = mons.m_pos.subtract(centerPos);
				// The area is an ellipse whose vertical radius is 0.3 of the horizontal one; for
				// example with distance 100, an offset of (50, 20) gives 0.25 + 0.44 = 0.69, which
				// is inside.
				float rateX = subPos.x / distance;
				float rateY = subPos.y / (distance * 0.3f);
				float rateDst = (rateX*rateX) + (rateY*rateY);
                if (rateDst <= 1)
                {
                    outMons.Add(mons);
                }
            }
		}
		return outMons;
    }

	//
	// 斬撃
    protected virtual System.Collections.ArrayList _searchBoundSlashMonster(AsPoint centerPos)
    {
        var outMons = new System.Collections.ArrayList();
		if (centerPos != null)
        {
            // Half the distance is used, giving a band m_distance wide centred on centerPos.x.
            int distance = m_skillParam.m_distance/2;
			float slashSin = Mathf.Sin(EffectSkillBoundSlash.SLASH_ANGLE);
            System.Collections.ArrayList monsAry = searchBoundMonsterDivision();
            foreach (BattleMonster mons in monsAry)
            {
				// Each monster's x is shifted in proportion to its height from fixed offsets along
				// the slash angle, so the band is slanted rather than vertical.
				float slashX = mons.m_posX + (97.5f - (mons.m_posY - 317f)) * slashSin;
				if (Mathf.Abs(slashX - centerPos.x) < distance)
				{
					outMons.Add(mons);
				}
            }
		}

		return outMons;
	}

	//
	// 直線
    protected virtual System.Collections.ArrayList _searchBoundLineMonster(AsPoint targetPos)
    {
        var outMons = new System.Collections.ArrayList();
		if (targetPos != null)
        {
			
            int distance = m_skillParam.m_distance/2;
            System.Collections.ArrayList monsAry = searchBoundMonsterDivision();
            foreach (BattleMonster mons in monsAry)
            {
				// Only monsters beyond the target in the caster's facing are kept: further right
				// for the player side, further left for the enemy side.
				if( (_mons.m_bDivPlayer && targetPos.x < mons.m_posX) ||
					(_mons.m_bDivEnemy && targetPos.x > mons.m_posX) )
				{
					// Each kept monster must lie within half of m_distance vertically of the
					// target line.
					float subPosY =Mathf.Abs(mons.m_posY - targetPos.y);
                	if( subPosY < distance){
                	    outMons.Add(mons);
                	}
				}
            }
		}

		return outMons;
	}

    protected static readonly float  _BREATH_RADIAN = ZnUtils.deg2rad(30f);

	//
	// 放射状攻撃
    protected virtual System.Collections.ArrayList _searchBoundRadiationMonster()
    {
        var outMons = new System.Collections.ArrayList();
        // Both the breath origin and each monster's collision point are converted into the same
        // layer space before they are compared.
        AsPoint breathOwnerPos = _mons.globalToLayer(_mons.m_breathGlobalPos);

        // 角度計算(ブレス方向補正込)
        float breathRadian = ZnUtils.deg2rad(_mons.m_breathAngle);
		Matrix matrix = new Matrix();
        // Rotating by the negative breath angle aligns the breath direction with the positive x
        // axis, so the cone test becomes a simple angle range.
        matrix.rotate(-breathRadian);

        // 全てのモンスターが対象
        System.Collections.ArrayList monsAry = searchBoundMonsterDivision();

        foreach (BattleMonster mons in monsAry)
        {
            // 射程外のモンスターは除外
            AsPoint  mCollisionPos = mons.globalToLayer (mons.m_collisionGlobalPos);
			AsPoint vec = mCollisionPos.subtract(breathOwnerPos);
			// When the caster is flipped, x is mirrored so a breath facing left is measured the
			// same way as one facing right.
			vec.x *= _mons.m_bFlipX ? -1 : 1;
        	float  r = vec.length;
            // Monsters farther than m_distance from the origin are dropped before the angle is
            // tested.
            if (r > m_skillParam.m_distance) continue;

            vec = new AsPoint(matrix.transformPoint(vec.v));
            float p= Mathf.Atan2(vec.y, vec.x);

            // Keeps monsters within 30 degrees either side of the breath direction, a 60-degree
            // cone.
            if (p < -_BREATH_RADIAN || _BREATH_RADIAN < p) continue;
            outMons.Add(mons);
        }

		return outMons;
	}
    public virtual System.Collections.ArrayList	 searchBoundMonsterDivision()
    {
        System.Collections.ArrayList monsterAry = new System.Collections.ArrayList();
        // Friends are added before rivals, so this order shows up in every list built from here.
        if (isBoundFriend())
        {
            monsterAry.AddRange(_mons.m_manager.getCreatures(_mons.m_division));
        }
        if (isBoundRival())
        {
            monsterAry.AddRange(_mons.m_manager.getCreatures(_mons.m_rivalDivision));
        }

        bool bAlive      = isBoundAlive();
        bool bRivivable  = isBoundRivivable();

        System.Collections.ArrayList ary = new System.Collections.ArrayList();
        foreach (BattleMonster mons in monsterAry)
        {
            if (mons.m_bTargettable)
            {
                // Untargettable monsters are always dropped; the rest must be alive for living
                // bounds or revivable for revive bounds.
                if (bAlive     && mons.m_bAlive ||
                    bRivivable && mons.m_bRevivable)
                {
                    ary.Add(mons);
                }
            }
        }
        return ary;
    }

    /// <summary>
    /// ターゲットにすることが出来るか
    /// </summary>
    public virtual bool isTargettable(BattleMonster targetMons)
    {
        // Uses the same alive/revivable rules as searchBoundMonsterDivision, but for one monster
        // and with a null check.
        if (targetMons != null && targetMons.m_bTargettable)
        {
            if (targetMons.m_bAlive && isBoundAlive() ||
                targetMons.m_bRevivable && isBoundRivivable())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// スキル評価値
    /// </summary>
    public virtual int m_evalAI 
    {
        set { _evalAI = value; } 
        get { return _evalAI; }
    }

	/// <summary>
	/// 反射
	/// </summary>
	protected virtual int		 reflectCheck(BattleMonster targetMons)
	{
		// Hits on the caster's own side never reflect.
		if (_mons.m_division == targetMons.m_division) return -1;	// 同じ陣営への攻撃なら反射機能を使わない
        int resist = getResist(targetMons,false);
		// Resist level 4 maps to reflect code 2 and level 5 to code 1; every other level returns
		// -1.
		if (resist==4)return 2;	// 無効
		if (resist==5)return 1;	// 吸収
		return -1;
	}

	public virtual SkillSimulationInfo simulation(BattleMonster targetMons)
	{
		AsPoint targetPos;
		if (targetMons != null){
			targetPos = targetMons.m_pos;
		} else {
			targetPos = new AsPoint();
		}
        SkillSimulationInfo ret = new SkillSimulationInfo();
		// Each entry is a Hashtable with targetId and combo, counting how many search passes hit
		// that target.
		System.Collections.ArrayList ary = new System.Collections.ArrayList();		// [targetMonsId][combo]
		System.Collections.ArrayList reflectIdAry = new System.Collections.ArrayList();
		System.Collections.ArrayList refConditionAry = new System.Collections.ArrayList();

		System.Collections.ArrayList retList = new System.Collections.ArrayList();
		// The bound search runs m_numAtkMax times, so for example a single-target skill with
		// m_numAtkMax 3 gives one target with combo 3.
		for (int i=0; i<m_skillParam.m_numAtkMax; i++)
		{
			retList.AddRange(searchBoundMonster(targetMons, targetPos));
		}
        // Null, not an empty result, means the skill has nothing to act on.
        if (retList.Count == 0) return null;
        
		foreach (BattleMonster mons in retList)
		{
			HitTypeInfo hitTypeInfo;
			switch(m_id){
			// Skill 108 uses the simulation hit check, which never reports a failure.
			case 108:
            	hitTypeInfo = checkHitForSimulation(mons);
				break;
			default:
            	hitTypeInfo = checkHit(mons,true,false);
				break;
			}

			// Reflected targets are listed by id and charged back to the caster below; each entry
			// is one reflected hit, repeats included.
			if (hitTypeInfo.hitType == HitTypeInfo._REFLECT){
				reflectIdAry.Add(mons.m_uniqId);
         	}
        	else if (hitTypeInfo.hitType == HitTypeInfo._SUCCESS)
        	{
				// 同じターゲットへのヒット数を数える
				bool bNew = true;
				foreach (Hashtable array in ary)
				{
				   	if (AScomp.toInt(array["targetId"]) == mons.m_uniqId)
					{
				   		array["combo"] = AScomp.toInt(array["combo"]) + 1;
						bNew = false;
				   		break;
				   	}
				}
				if (bNew)
				{
					Hashtable array = new Hashtable();
					array["targetId"] = mons.m_uniqId;
					array["combo"] = 1;
					ary.Add(array);
				}
        	}
		}

		// ターゲット毎にシミュレートして、結果を格納。
		foreach (Hashtable array in ary)
		{
			// Targets are looked up again by id and checked again, so a target that is no longer
			// targettable is left out of the totals.
			BattleMonster mons = _mons.m_manager.getMonster(AScomp.toInt(array["targetId"]));

            if (isTargettable(mons))
			{
				SkillSimulationHitInfo simulationHit = _simulationHit(mons, _mons.m_tensionValue, AScomp.toInt(array["combo"]));
				if(mons.m_bTacticalSky){
					ret.skyTargetNum++;
				}
				if (simulationHit.bReflectAdd) refConditionAry.Add(mons.m_uniqId);
				// Absorbed hits only add to the absorb counters; they add nothing to damage,
				// priority or hit counts.
				if (simulationHit.bAbsorb) {
					ret.absorbNum++;
					ret.absorbHealHp += simulationHit.healHp;
				} else {
					if (simulationHit.prioValue > ret.prioValue)
					{
						ret.prioValue = simulationHit.prioValue;
					}
					// A hit counts towards hitNum only when it does not come out at zero.
					if (!simulationHit.bZero) ret.hitNum++;
					if (simulationHit.bKill) ret.killNum++;
					if (simulationHit.bRevive) ret.reviveNum++;
					ret.totalDamageHp += simulationHit.damageHp;
					ret.totalDamageMp += simulationHit.damageMp;
					ret.totalHealHp += simulationHit.healHp;
					ret.totalHealMp += simulationHit.healMp;
					ret.conditionValue += simulationHit.conditionValue;
				}
			}
         }

		 ret.refConditionNum += refConditionAry.Count;


		 foreach (int id in reflectIdAry)
		 {
			// Each reflected hit is simulated against the caster with combo 1, passing the
			// reflecting monster's id.
			SkillSimulationHitInfo simulationHit = _simulationHit(_mons, _mons.m_tensionValue, 1, id);
			ret.reflectNum++;
			ret.refDamageHp += simulationHit.damageHp;
         }

		ret.parent = this;
		// targetId is set only when a target monster was given.
		if (targetMons != null) ret.targetId = targetMons.m_uniqId;
		// Ratios are computed before totalHp is set, so calcRatio does not see this call's
		// totalHp.
		ret.calcRatio();
		ret.totalHp = _mons.m_hp;
		return ret;
	}
	protected virtual SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		// Default is an empty result; subclasses supply the real per-target estimate.
		return new SkillSimulationHitInfo();
	}

	public virtual System.Collections.ArrayList	filterMonster(System.Collections.ArrayList aCheckMons){ return aCheckMons; }


    public virtual int  getHitFrame(int defFrame, int hitCount)
    {
        return defFrame;
    }

	/// <summary>
    /// スキル実行指定回数
    /// </summary>
    /// <remarks>
    /// m_numAtkMin = m_numAtkMaxが通常の攻撃
    /// 数値が異なる場合はランダム攻撃
	/// </remarks>
    /// <returns></returns>
	public virtual int		getHitCount()
	{
		// For example min 2 and max 4 gives addValue 2, and a random value of 0.5 adds floor(1.5)
		// = 1, giving 3 hits.
		int hitCount = m_skillParam.m_numAtkMin;
		int addValue = m_skillParam.m_numAtkMax-m_skillParam.m_numAtkMin;
		if (addValue > 0)
		{
			hitCount += AScomp.toInt(Mathf.Floor(UnityEngine.Random.value*(addValue+1)));
		}
		return hitCount;
	}

	protected virtual void	_hitCondition(BattleMonster targetMons)
	{
		// Callers must only use this on skills that list at least one condition.
		DebugUtil.assert(_param.m_aConditionId.Count > 0, "SkillBase.as:521");
		
	  	targetMons.addConditionFromMonster(_mons,getConditionAry());
	}

	protected virtual void	_removeCondition(BattleMonster targetMons)
	{
		targetMons.removeConditionByArray(_param.m_aConditionId);
	}

	/// <summary>
	/// 相性でのダメージ結果を取得します
	/// </summary>
	protected virtual DamageInfo _calcDamageResist(DamageInfo dmg, BattleMonster targetMons, bool bReflect)
    {
        // The pre-resist value is kept in m_baseDamage; a zero value returns at once, leaving the
        // resist fields unset.
        dmg.m_baseDamage = dmg.m_value;

        if (dmg.m_value==0)
        {
            return dmg;
        }
		AbilityResistParam resist = _getResist(targetMons, bReflect);
	
		// Skills of the REFLECT type always take neutral affinity; types at or above EXERT are
		// also made neutral, and REPEL marks the damage as reflected.
		if(this.m_skillParam.m_reflectType == SkillParam._REFLECT_REFLECT){
			resist.m_type = AbilityResistParam._RESIST_NEUTRALITY;
		} else if(resist.m_type == AbilityResistParam._RESIST_REPEL){
			dmg.m_type = DamageInfo._REFLECT;
		} else if(resist.m_type >= AbilityResistParam._RESIST_EXERT){
			resist.m_type = AbilityResistParam._RESIST_NEUTRALITY;
		}

		float	ratio = SkillTable.getDamageResistRatio(resist.m_type);
		dmg.m_resistDamageRatio = ratio;
		if (ratio==0)
		{
			dmg.m_value = 0;
		}
		else
		{
			// Any non-zero ratio leaves at least 1 damage and at most 999999; for example 100 at
			// ratio 0.5 rounds to 50.
			dmg.m_value = ZnUtils.limit( AScomp.toInt( Mathf.Round(AScomp.toFloat(dmg.m_value)* ratio)), 1, 999999);	// 抵抗率でダメージ割合変化

			dmg.m_baseDamage = dmg.m_value;
		}
        dmg.m_resist = resist.m_type;
		dmg.m_resistId = resist.m_id;
		
        return dmg;
    }

	/// <summary>
	/// 防御力、攻撃力依存ダメージ
	/// </summary>
	protected virtual void _calcDamagePhysical(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
    {
		_getDamageInfo(dmg, targetMons, tension, bReflect, _param.m_damageNumber, bSimulation);
    }

	protected virtual int _getCriticalTypeForCalcDamage(){
		return StatusMonsterParam._CRITICALTYPE_NORMAL;
	}
	protected virtual void _getDamageInfo(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, float mag, bool bSimulation)
	{
        int criticalType = _getCriticalTypeForCalcDamage();

		// Physical damage comes from the attacker's status with m_damageNumber as the multiplier
		// and no critical step of its own; criticals here come from the critical type passed in.
		dmg = _mons.m_status.calcPhysicalDamage(dmg, targetMons, mag,criticalType);

		// 相性で与えるダメージを変更します
		dmg = _calcDamageResist(dmg, targetMons, bReflect);

       	// ダメージ値を修整する
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);

		// 使用したスキルを記録する(追撃スキル発動可否判定用)
		dmg.m_useSkillId = _id;
	}

	/// <summary>
	/// 魔法攻撃力依存ダメージ
	/// </summary>
	protected virtual void _calcDamageByInt(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
	{
        // The high-INT band is used only when the skill defines a cap and INT is above 999; INT
        // above 999 otherwise just gives a full rate.
        bool recognizeAsMaxLevel = (_param.m_damageCapMax > 0) && (_mons.m_status.m_int > 999);
		int  cappedInt  =  recognizeAsMaxLevel ? (_mons.m_status.m_int - 999) : _mons.m_status.m_int;
        int  intMaximum = recognizeAsMaxLevel ? 9000 :                         999;
        int  minDamage  = recognizeAsMaxLevel ? _param.m_damageMax :           _param.m_damage;
        int  maxDamage  = recognizeAsMaxLevel ? _param.m_damageCapMax :        _param.m_damageMax;

		// For example damage 50, damageMax 100, INT 500 gives a rate of about 0.5 and about 75
		// damage; with cap 200 and INT 1999 the rate is 1000/9000 and damage is about 111.
		float rate = ZnUtils.minNumber(1f, AScomp.toFloat(cappedInt) / AScomp.toFloat(intMaximum));			// 攻撃力を率に
		float damage = ((maxDamage - minDamage) * rate) + minDamage;
		// Reduces the result by up to 5 percent, assuming the random range includes both ends.
		damage *= ZnRandom.globalInstance().getRange16(95, 100) / 100.0f;	// 若干の誤差->-5%

		dmg.m_value = AScomp.toInt(damage);
		
		// 相性で与えるダメージを変更します
		dmg = _calcDamageResist(dmg, targetMons, bReflect);

		// クリティカルヒット判定
        if (_bCritical)
        {
            dmg = _calcCritical(dmg, targetMons);
		}

		// ダメージ値を修整する
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);
    }

	/// <summary>
	/// 固定ダメージ
	/// </summary>
	protected virtual void _calcDamageFix(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
	{
		// Damage is a random roll between m_damage and m_damageMax before affinity and critical
		// are applied.
		dmg.m_value = ZnRandom.globalInstance().getRange16(_param.m_damage, _param.m_damageMax);

		// 相性で与えるダメージを変更します
		dmg = _calcDamageResist(dmg, targetMons, bReflect);

		// クリティカルヒット判定
        if (_bCritical)
        {
            dmg = _calcCritical(dmg, targetMons);
        }

		// ダメージ値を修整する
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);
	}

	/// <summary>
	/// 最大HPに対する比率
	/// </summary>
	protected virtual void _calcDamageHpRatio(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
    {
		float val = _param.m_damageNumber;
		// With a maximum ratio set, the ratio is rolled in hundredths; for example 0.10 to 0.20
		// works with integers 10 to 20 and divides by 100.
		if (_param.m_damageMaxNumber > 0)
		{
			val = ZnRandom.globalInstance().getRange16( 
				AScomp.toInt(_param.m_damageNumber*100), AScomp.toInt(_param.m_damageMaxNumber*100)
			) / 100f;
		}
		
		// Based on the target's maximum HP and rounded up, so any positive ratio on a positive
		// maximum gives at least 1.
		dmg.m_value = AScomp.toInt(Mathf.Ceil(targetMons.m_status.m_hpmax * val));

		// 相性で与えるダメージを変更します
		dmg = _calcDamageResist(dmg, targetMons, bReflect);

		// クリティカルヒット判定
        if (_bCritical)
        {
            dmg = _calcCritical(dmg, targetMons);
        }

		// ダメージ値を修整する
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);
	}

	/// <summary>
	/// 最大MPに対する比率
	/// </summary>
	protected virtual void _calcDamageMpRatio(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
    {
        float val = _param.m_damageNumber;
		if (_param.m_damageMaxNumber > 0)
		{
			val = ZnRandom.globalInstance().getRange16( 
				AScomp.toInt(_param.m_damageNumber*100), AScomp.toInt(_param.m_damageMaxNumber*100)
			) / 100f;
		}
		
		// Same as the HP version but based on maximum MP.
		dmg.m_value = AScomp.toInt(Mathf.Ceil(targetMons.m_status.m_mpmax * val));

		// 相性で与えるダメージを変更します
		dmg = _calcDamageResist(dmg, targetMons, bReflect);

		// クリティカルヒット判定
        if (_bCritical)
        {
            dmg = _calcCritical(dmg, targetMons);
        }

		// ダメージ値を修整する
        dmg = _calcDamageRevise(dmg, targetMons, tension, bReflect, bSimulation);
    }

    /// <summary>
    /// HPへのダメージ時のPraise計算
    /// </summary>
    protected virtual int _decidePraiseTypeInHpDamage(BattleMonster targetMons, DamageInfo dmg, int preHp)
    {
        int praise = -1;
        // Praise 0 only when positive damage actually changed the target's HP; otherwise -1.
        if (dmg.m_value > 0 && preHp != targetMons.m_hp)
        {
            praise = 0;
        }
        return praise;
    }

    //
    // ダメージと効果の補正
    protected virtual DamageInfo _calcDamageRevise(DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, bool bSimulation)
    {
        // Order matters: slayer and parade multipliers, then attacker offence, target defence,
        // passives, the target's defensive skills, trait cuts, and the damage limit last so it
        // caps everything before it.
        dmg = _mons.m_manager.m_battleParam.m_SlayerMonster.calcSlayerDamage(dmg, _mons, targetMons);    //	SLAYEDの攻撃力に対してのダメージ計算
        if(_param is SkillParam) dmg.m_value = targetMons.m_manager.m_battleParam.m_paradeRule.calcSkillDamage(_param as SkillParam, dmg.m_value);                 //  通常バトルの攻撃力倍増

        // 攻撃的なダメージ計算
        dmg = _mons.calcDamageOffence(dmg, tension,targetMons,_param,bSimulation);

        // ターゲットによるダメージ軽減計算
        dmg = targetMons.calcDamageDefence(dmg,_mons, _param);
		if (_bPassiveValid)
		{
			// アクティブスキルによる攻撃時のパッシブスキルの効果を反映
			dmg = _mons.calcDamagePassiveSkill(dmg, targetMons, _param);
		}
		// The target's defensive skills are skipped in simulation and for reflected damage.
		if (!bSimulation && !bReflect)
		{
			dmg = targetMons.calcDamageDeffenceSkill(dmg, _param);
		}

		// 攻撃補正(トレイトの技ダメージ軽減補正)
		dmg = targetMons.calcDamagePassiveCut(dmg, _mons, _param);
        // ダメージのリミット設定
        dmg = targetMons.calcDamageLimit(dmg, _param);

        return dmg;
	}
}
