/*
 * Holds one battle monster's combat stats and the hit and damage rules that use them. HP, MP,
 * their maxima, attack, defence, agility and intelligence are stored XORed with
 * MonsterCommon.FAKE_CODE and restored by their properties, so they must be read and written
 * through the properties, never the fields. reset loads level, HP/MP and rewards from m_profMons
 * and combat stats from m_dispProfMons; _calcCondisionStatus reloads the combat stats and applies
 * stage multipliers from the condition manager whenever conditions, stages, level or skills
 * change. checkAttackMiss records _hitResult, which checkHitAfter reads afterwards, so the two
 * must be called in that order.
 */
using System.Collections;
using UnityEngine;

// モンスターステータスカテゴリ
public class MonsterStatus
{
	protected const int _HIT_RESULT_SUCCESS = 0;
	protected const int _HIT_RESULT_FAILURE = 1;
	protected const int _HIT_RESULT_MAMORINOKIRI = 2;

	/// <summary>
	/// Defence reported while the DEFENCE_LICK condition is active.
	/// </summary>
	protected const int _DEFENCE_LICK		= 1;// 守備力1

	BattleMonster	_mons;	// バトルモンスター
	int				_level;	// LV
	int				_hp;	// HP
	int				_mp;	// MP
	int				_exp;	// 獲得経験値
	int				_gold;	// 獲得ゴールド
	int				_hpmax;	// 最大HP
	int				_mpmax;	// 最大MP
	int				_atk;	// 攻撃
	int				_def;	// 守備
	int				_agl;	// 素早さ
	int				_int;	// 賢さ
	float			_ddg;	// 回避率
	float			_crt;	// クリティカル率
	float			_moveSpeed;	// 移動速度
	int				_attackDelay;	// 攻撃ディレイ

	/// <summary>
	/// Counter and its limit for the turn-end phase; reset clears both.
	/// </summary>
	int				_count;	// ターンエンド開始後のカウンタ
	int				_countmax;	// ターンエンド開始後のカウンタの上限

	int				_turn;	// ターン数
	int				_kill;	// 倒した数

	/// <summary>
	/// Outcome of the last checkAttackMiss; -1 until one has run.
	/// </summary>
	protected int	_hitResult;	// ヒット結果
	protected int	_damage;	// ダメージ


	public MonsterStatus(BattleMonster mons)
	{
		_mons = mons;
	}


	/// <summary>
	/// Stage multipliers indexed by stage + 2: stage -2 → 0.25, -1 → 0.5, 0 → 1.0, +1 → 1.5, +2 →
	/// 2.0.
	/// </summary>
	static protected ArrayList _A_COND_STAGE_PARAM_MAG = new ArrayList(new float[]{ 0.25f, 0.5f, 1.0f, 1.5f, 2.0f });
   
	public void release()
	{
		_mons = null;
	}


	//---------------------------------
	// HP
	//---------------------------------
	public int m_hp
	{
		get
		{
			// XOR with the same code twice gives the original value back.
			return _hp ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			// Clamped to 0..m_hpmax first; example with max 100, setting 130 stores 100. The
			// profile is updated only when the value really changes.
			value = ZnUtils.limit(value, 0, m_hpmax);
			if (this.m_hp != value)
			{
				_hp = value ^ MonsterCommon.FAKE_CODE;
				_mons.m_profMons.setNowHp(value);
			}
		}
	}


	//---------------------------------
	// MP
	//---------------------------------
	public int m_mp
	{
		get
		{
			return _mp ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			value = ZnUtils.limit(value, 0, m_mpmax);
			if (this.m_mp != value)
			{
				_mp = value ^ MonsterCommon.FAKE_CODE;
				_mons.m_profMons.setNowMp(value);
			}
		}
	}


	//---------------------------------
	// 最大HP
	//---------------------------------
	public int m_hpmax
	{
		get
		{
			return _hpmax ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_hpmax = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// 最大MP
	//---------------------------------
	public int m_mpmax
	{
		get
		{
			return _mpmax ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_mpmax = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// モンスター攻撃力
	//---------------------------------
	public int m_atk
	{
		get
		{
			return _atk ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_atk = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// モンスター守備力
	//---------------------------------
	public int m_def
	{
		get
		{
			// The condition overrides the stored defence with 1; the stored value itself is left
			// untouched.
			if (_mons.isCondition(ConditionID.DEFENCE_LICK))
			{
				return _DEFENCE_LICK;
			}

			return _def ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_def = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// モンスター素早さ
	//---------------------------------
	public int m_agl
	{
		get
		{
			return _agl ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_agl = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// モンスター賢さ
	//---------------------------------
	public int m_int
	{
		get
		{
			return _int ^ MonsterCommon.FAKE_CODE;
		}
		set
		{
			_int = value ^ MonsterCommon.FAKE_CODE;
		}
	}


	//---------------------------------
	// 回避率
	//---------------------------------
	public float m_ddg
	{
		get { return _ddg; }
		set { _ddg = value; }
	}


	//---------------------------------
	// クリティカル率
	//---------------------------------
	public float m_crt
	{
		get { return _crt; }
		set { _crt = value; }
	}


	//---------------------------------
	// 移動速度
	//---------------------------------
	public float m_moveSpeed
	{
		get
		{
			// Scaled by Config.BattleMonsterMoveSpeedScale on every read; the stored base is
			// unscaled.
			return _moveSpeed * Config.BattleMonsterMoveSpeedScale;
		}
	}


	//---------------------------------
	// ディレイ
	//---------------------------------
	public int m_attackDelay
	{
		get
		{
			return (int)(_attackDelay * 1.0f);
		}
	}


	//---------------------------------
	// 経験値
	//---------------------------------
	public int m_exp
	{
		get { return _exp; }
	}


	//---------------------------------
	// ゴールド
	//---------------------------------
	public int m_gold
	{
		get { return _gold; }
	}


	//---------------------------------
	// レベル
	//---------------------------------
	public int m_level
	{
		get { return _level; }
	}


	//---------------------------------
	// 倒した数
	//---------------------------------
	public int m_kill
	{
		get { return _kill; }
		set { _kill = value; }
	}

	//---------------------------------
	// ダメージ
	//---------------------------------
	public int m_damage
	{
		get{ return _damage; }
		set{ _damage = value; }
	}


	//---------------------------------
	// 状態を初期化する
	//---------------------------------
	public void reset()
	{
		// Level, HP/MP and rewards come from m_profMons; the combat stats below come from
		// m_dispProfMons.
		ProfileMonster monsPf = _mons.m_profMons;
		_level = monsPf.m_level;
		// Maxima are set before current HP/MP so the setters clamp against the new limits.
		this.m_hpmax = monsPf.m_totalHp;
		this.m_mpmax = monsPf.m_totalMp;
		this.m_hp = monsPf.m_nowHp;
		this.m_mp = monsPf.m_nowMp;
		_exp = monsPf.m_enemyExp;
		_gold = monsPf.m_enemyGold;

		monsPf = _mons.m_dispProfMons;
		this.m_atk = monsPf.m_totalAtk;
		this.m_def = monsPf.m_totalDef;
		this.m_agl = monsPf.m_totalAgl;
		this.m_int = monsPf.m_totalInt;
		this.m_ddg = monsPf.m_totalDdg;
		this.m_crt = monsPf.m_totalCrt;
		_moveSpeed = monsPf.m_moveSpeed;
		_attackDelay = monsPf.m_attackDelay;

		_count = 0;
		_countmax = 0;
		_turn = 0;

		// -1 marks that no hit check has run since the reset.
		_hitResult = -1;
	}


	//---------------------------------
	// カウンタ
	//---------------------------------
	public int m_count
	{
		get { return _count; }
	}


	//---------------------------------
	// カウンタの上限
	//---------------------------------
	public int m_countmax
	{
		get { return _countmax; }
	}


	//---------------------------------
	// ターン数
	//---------------------------------
	public int m_turn
	{
		get { return _turn; }
	}


	//=================================
	// 毎フレーム行う処理群
	//=================================
	public void control()
	{
	}


	//---------------------------------
	// 攻撃当たり判定を予測する
	//---------------------------------
	public bool checkAttackMiss(BattleMonster targetMons, bool bNormalAttack = false)
	{
		// Starts as failure; each early exit below sets or keeps the outcome for checkHitAfter.
		// The return value is true for a miss.
		_hitResult = _HIT_RESULT_FAILURE;

		// Event battles always hit.
		if (_mons.m_manager.m_battleParam.m_bEventBattleMode == true)
		{
			_hitResult = _HIT_RESULT_SUCCESS;
			return false;    
		}

		// まもりのきりなら、必ずミス
		if (targetMons.checkMamorinokiri(null) == true)
		{
			_hitResult = _HIT_RESULT_MAMORINOKIRI;
			return true;
		}

		// 命中の追撃中なら必ず当たる
		if (_mons.isKougekiHitchu() == true)
		{
			_hitResult = _HIT_RESULT_SUCCESS;
			// A follow-up hit always lands and flags the monster.
			_mons.m_bKougekiHitchu = true;
			return false;
		}

		// みちづれ状態なら、1/16で必ずミス
		if (_mons.isCondition(ConditionID.RESCUE_DOWN) == true)
		{
			// 1 in 16 misses straight away; if not missed here, the normal checks
			// below continue.
			if (ZnRandom.globalInstance().getRange16(0, 15) == 0)
			{
				return true;
			}
		}

		// Non-PvP attacks on our division always hit, but only after the RESCUE_DOWN roll above,
		// which can still miss.
		if (targetMons.m_division == Config.MONS_DIV_OUR && _mons.m_manager.m_battleParam.m_bPvp == false)
		{
			_hitResult = _HIT_RESULT_SUCCESS;
			return false;
		}

		// 回避率抽選
		if (LotUtil.lotNumber(targetMons.m_status.m_ddg, 10) == true)
		{
			return true;
		}

		int permilage = 0;
		int diffAgl = targetMons.m_status.m_agl - _mons.m_status.m_agl;
		// The table is scanned in order, and the first entry whose diff is negative or greater
		// than diffAgl gives the miss chance. Example: target agility 60 against own 50 gives
		// diffAgl 10, so the first entry with diff above 10 applies.
		foreach (Hashtable ja in Config.A_NORMAL_ATTACK_MISS_PROBABILITY)
		{
			int diff = AScomp.toInt(ja["diff"]);
			if (diff < 0 || diffAgl < diff)
			{
				permilage = AScomp.toInt(ja["prob"]);
				break;
			}
		}

		// Rolled in permille; true means the attack misses.
		bool bRet = LotUtil.lotIntPermillage(permilage);
		if (bRet == false)
		{
			_hitResult = _HIT_RESULT_SUCCESS;
		}

		return bRet;
	}


	//---------------------------------
	// 攻撃結果で行う処理
	//---------------------------------
	public void checkHitAfter(BattleMonster targetMons)
	{
		// Acts only when the last checkAttackMiss recorded a fog miss.
		if (_hitResult == _HIT_RESULT_MAMORINOKIRI)
		{
			DebugUtil.assert(targetMons.isCondition(ConditionID.MAMORINOKIRI) == true, "相手がまもりの霧状態になっていない - MonsterStatus");
			targetMons.removeCondition(ConditionID.MAMORINOKIRI);
		}
	}


	//---------------------------------
	// 通常攻撃のダメージを計算する
	//---------------------------------
	public DamageInfo calcPhysicalDamage(DamageInfo dmg, BattleMonster targetMons, float damageMag, int criticalType)
	{
		// Event battles compute damage with no randomness.
		bool bNoRandom = _mons.m_manager.m_battleParam.m_bEventBattleMode;

		return calcPhysicalDamageCore(dmg, targetMons, damageMag, criticalType, bNoRandom);
	}


	//---------------------------------
	// 通常攻撃のクリティカル状態か判定する
	//---------------------------------
	public bool isCriticalResult(int criticalType, bool bNoRandom)
	{
		bool bCritical = false;
		switch (criticalType)
		{
		case TraitID.TRAIT_CRITICAL_ASSURED:
			bCritical = true;
			break;
		case TraitID.TRAIT_CRITICAL_SUPPRESS:
			bCritical = false;
			break;
		default:
			// Outside the trait cases, the critical chance is m_crt; with no randomness every hit
			// counts as critical.
			bCritical = (bNoRandom == true ? true : LotUtil.lotNumber(m_crt, 10));//クリティカル率抽選
			break;
		}

		// These overrides come after the roll, so they cancel even an assured critical.
		if (ProfileSystem.getInstance().isSystemSwitch(AsConstants.SW_PROHIBIT_CRITICAL_TO_ENEMY) && _mons.m_bDivEnemy == true)
		{
			bCritical = false;
		}

		if (_mons.m_manager.m_battleParam.m_paradeRule.m_bCanCritical == false)
		{
			bCritical = false;
		}

		return bCritical;
	}


	//---------------------------------
	// 通常攻撃のダメージを計算する
	//---------------------------------
	public DamageInfo calcPhysicalDamageCore(DamageInfo dmg, BattleMonster targetMons, float damageMag, int criticalType, bool bNoRandom)
	{
		ZnRandom random = ZnRandom.globalInstance();

		if (dmg == null)
		{
			// A new DamageInfo with value 0 is made when the caller passes none.
			dmg = new DamageInfo(_mons.m_profMons.m_uniqId, targetMons.m_profMons.m_uniqId, 0);
		}

		int damage = 0;

		// クリティカル
		bool bCritical = isCriticalResult(criticalType, bNoRandom);
		if (bCritical == true)
		{
			// 相手がシガレットミストかマモルキリの場合はクリティカルが起きない
			TraitBase trait = targetMons.getTrait(TraitID.TRAIT_CRITICAL_DEF_UP);
			if (trait != null)
			{
				trait.execute();
				dmg.m_value = 0;

				return dmg;
			}

			dmg.m_bCritical = true;

			// クリティカル時は攻撃力を返す
			damage = m_atk;

			// 乱数0〜10%
			if (bNoRandom == false)
			{
				damage += random.getRange16(0, m_atk / 10) - m_atk / 20;
			}
		}
		else
		{
			// バランス調整ファクター（半減）
			int balanceFactor = (m_atk - (targetMons.m_status.m_def / 2)) / 2;

			// 左右下限ランダム幅
			int randomWidth = m_atk / 16;

			// 左右上限ランダム幅
			int randomWidth2 = balanceFactor / 16;//CI8でバランス再調整

			// ダメージがない場合は0〜1のダメージを与える
			if (balanceFactor <= 0)
			{
				if (bNoRandom == true)
				{
					damage = 1;
				}
				else
				{
					damage = random.getRange16(0, 1);
				}
			}
			else if (balanceFactor <= randomWidth)
			{
				if (bNoRandom == true)
				{
					damage = randomWidth;
				}
				else
				{
					damage = random.getRange16(0, randomWidth);
				}
			}
			else
			{
				if (bNoRandom == true)
				{
					damage = balanceFactor;
				}
				else
				{
					damage = balanceFactor
						   + random.getRange16(0, randomWidth2 * 2) - randomWidth2
						   + random.getRange16(0, 2) - 1;
				}
			}

			// Non-critical damage is multiplied by damageMag, rounded up and clamped to
			// 0..MAX_COMMAND_DAMAGE.
			damage = ZnUtils.limit(AScomp.toInt(Mathf.Ceil(damage * damageMag)), 0, AsConstants.MAX_COMMAND_DAMAGE);
		}

		dmg.m_value = damage;

		return dmg;
	}


	//---------------------------------
	// 状態異常開始処理
	//---------------------------------
	public void startCondition(int conditionId)
	{
		// The full recomputation reloads base stats first, so repeated condition changes never
		// stack multipliers.
		_calcCondisionStatus();
	}


	//---------------------------------
	// 状態異常終了処理
	//---------------------------------
	public void endCondition(int conditionId)
	{
		_calcCondisionStatus();
	}


	//---------------------------------
	// ステータス変化
	//---------------------------------
	public void changeConditionStage()
	{
		_calcCondisionStatus();
	}


	//---------------------------------
	// 減少HPQの基運帚`を求める
	//---------------------------------
	public int calcHpCautition()
	{
		return MonsterCommon.calcHpCaution(this.m_hp, this.m_hpmax);
	}


	//---------------------------------
	// レベルアップ
	//---------------------------------
	public void levelup(bool bVariableSet = false)
	{
		// Maxima follow the profile; current HP/MP are copied only when bVariableSet is true.
		_level = _mons.m_profMons.m_level;
		this.m_hpmax = _mons.m_profMons.m_totalHp;
		this.m_mpmax = _mons.m_profMons.m_totalMp;

		if (bVariableSet == true)
		{
			this.m_hp = _mons.m_profMons.m_nowHp;
			this.m_mp = _mons.m_profMons.m_nowMp;
		}

		_calcCondisionStatus();
	}


	//---------------------------------
	// スキル修正が入ったステータスに更新する
	//---------------------------------
	public void addSkillStatusOffset(BattleAbilityManager abilityManager, ArrayList aAliveProfMons, int battleDivision)
	{
		ProfileMonster profMons = _mons.m_profMons;

		// Old maxima are kept to tell whether the monster was at full HP/MP before the skill
		// changes.
		int oldHpMax = this.m_hpmax;
		int oldMpMax = this.m_mpmax;

		if (_mons.m_manager.m_battleParam.m_bEnablePassiveSkill == true)
		{
			profMons.updatePassiveSkillOffset(aAliveProfMons);
		}
		profMons.updateTraitOffsetBattle(abilityManager, aAliveProfMons);

		// 最大値に入れ変える
		this.m_hpmax = profMons.m_totalHp;
		this.m_mpmax = profMons.m_totalMp;

		_calcCondisionStatus();

		// この後の修正より前に、最大HPになったらHPを最大にしておく
		if (oldHpMax <= this.m_hp)
		{
			this.m_hp = this.m_hpmax;
		}
		if (oldMpMax <= this.m_mp)
		{
			this.m_mp = this.m_mpmax;
		}

		// 今のHPが最大HPを超えていたら最大にしておく
		this.m_hp = Mathf.Min(this.m_hp, this.m_hpmax);

		// 今のMPが最大MPを超えていたら最大にしておく
		this.m_mp = Mathf.Min(this.m_mp, this.m_mpmax);
	}


	//---------------------------------
	// もしゃすのみでステータスが変わったときの調整
	//---------------------------------
	public void changeMosyasu()
	{
		_calcCondisionStatus();
	}


	//---------------------------------
	// ディレイ計算
	//---------------------------------
	public void updateDelay()
	{
		// Recomputes only the delay from the profile value and the agility stage, without touching
		// the other stats.
		_attackDelay = _mons.m_dispProfMons.m_attackDelay;
		int aglStage = _mons.m_conditionManager.m_aglUpStage+2;
		if(aglStage >= 0 && aglStage < 5)
		{
			float mag = AScomp.toFloat(_A_COND_STAGE_PARAM_MAG[_mons.m_conditionManager.m_aglUpStage+2]);
			// The delay is divided by the multiplier; example: delay 60 at stage +1 becomes 60 /
			// 1.5 = 40.
			_attackDelay = AScomp.toInt(_attackDelay / mag);
		}
	}


	//---------------------------------
	// 状態異常用ステータス計算
	//---------------------------------
	void _calcCondisionStatus()
	{
		ConditionManager condMng = _mons.m_conditionManager;

		float mag;

		// Base values are reloaded every time, so each multiplier applies to the profile value
		// exactly once.
		ProfileMonster monsPf = _mons.m_dispProfMons;
		this.m_atk = monsPf.m_totalAtk;
		this.m_def = monsPf.m_totalDef;
		this.m_agl = monsPf.m_totalAgl;
		this.m_int = monsPf.m_totalInt;
		this.m_ddg = monsPf.m_totalDdg;
		this.m_crt = monsPf.m_totalCrt;
		_moveSpeed = monsPf.m_moveSpeed;
		_attackDelay = monsPf.m_attackDelay;

		// A stage outside -2..2 leaves that stat unscaled.
		int num = condMng.m_atkUpStage+2;
		if(num >= 0 && num < 5)
		{
			mag = AScomp.toFloat(_A_COND_STAGE_PARAM_MAG[condMng.m_atkUpStage+2]);
			// Each staged stat is capped at MONS_STATUS_MAX after scaling.
			this.m_atk = AScomp.toInt(Mathf.Min(this.m_atk * mag, ConstDefine.MONS_STATUS_MAX));
		}

		num = condMng.m_defUpStage+2;
		if(num >= 0 && num < 5)
		{
			mag = AScomp.toFloat(_A_COND_STAGE_PARAM_MAG[condMng.m_defUpStage+2]);
			this.m_def = AScomp.toInt(Mathf.Min(this.m_def * mag, ConstDefine.MONS_STATUS_MAX));
		}

		num = condMng.m_aglUpStage+2;
		if(num >= 0 && num < 5)
		{
			mag = AScomp.toFloat(_A_COND_STAGE_PARAM_MAG[condMng.m_aglUpStage+2]);
			this.m_agl = AScomp.toInt(Mathf.Min(this.m_agl * mag, ConstDefine.MONS_STATUS_MAX));
			// The agility stage also scales move speed and divides the attack delay, as
			// updateDelay does.
			_moveSpeed *= mag;
			_attackDelay = AScomp.toInt(_attackDelay / mag);
		}

		num = condMng.m_intUpStage+2;
		if(num >= 0 && num < 5)
		{
			mag = AScomp.toFloat(_A_COND_STAGE_PARAM_MAG[condMng.m_intUpStage+2]);
			this.m_int = AScomp.toInt(Mathf.Min(this.m_int * mag, ConstDefine.MONS_STATUS_MAX));
		}
	}
}
