/// <summary>
/// Per-monster battle AI that turns each turn into one request on its AIRequestData: wait, approach
/// and attack, attack the carriage, escape, hold formation, or cast a skill. Target selection
/// (selectNearestTargets and its sky, GanGan and random variants) caches each candidate's distance
/// in m_aiProf.m_aidist and leaves _dist_neartarget and _sel_neartarget for calcPoint, getAIAlert
/// and selectAimedTargets. Skill use scores skills, gates them with checkForUseSkill and picks a
/// target, then parks the choice in _wait_Skill and _wait_SkillUniqId. doUseSkill re-decides that
/// parked choice through skill simulations once the delay count in the owner's m_aiProf runs out.
/// _mode and _uniqId carry the current plan between calls.
/// </summary>
public class AIBase2
{
	// 待機モード
	public const int MODE_NONE = 0;
	// 接近モード
	public const int MODE_APPROACH = 1;
	// 荷物までの接近モード
	public const int MODE_APPROACH_CARRIAGE = 2;
	// 離脱モード
	public const int MODE_ESCAPE = 3;
	// 技終了待ち
	public const int MODE_SKILL_WAIT = 4;

	// 警告なし
	public const int ALERT_NONE = 0;
	// 黄色ターゲット
	public const int ALERT_YELLOW = 1;
	// 赤ターゲット
	public const int ALERT_RED = 2;

	// 荷物のUniqId
	public const int UNIQID_CARRIAGE = -1;

	// 黄色警告距離
	public const int ALERT_YELLOW_DIST = 100;

	// 荷物を狙う警戒距離
	public const int DIST_AIM_CARRIAGE = 400;

	// 評価のデフォルト値
	public const int EVALUE_DEFAULT = -9999;
	// 評価の無効値
	public const int EVALUE_INVALID = -10000;

	// 検索範囲
	protected float _searchDistance;

	// オーナー
	protected BattleMonster		_owner;
	// リクエストデータ
	protected AIRequestData		_request;
	// 設定データ
	protected AIConfigData		_config;
	// モード
	protected int				_mode;
	// モードの対象UniqId
	protected int				_uniqId;
	// 行動待機カウンタ
	protected int				_aiwait;
	// 思考回数
	protected int				_dotime;
	// 攻撃済み
	protected bool				_attacked;
	// 攻撃するかの評価
	protected int				_eval_attack;
	// 近いターゲットの数
	protected int				_eval_targets;
	// 一番近いターゲットの距離
	protected float				_dist_neartarget;
	// 選択されたターゲット
	protected BattleMonster 	_sel_neartarget;
	// 逃げか玉砕か
	protected bool				_escape_flag;

	// 一度攻撃したことのある相手のUniqId
	private int					 _prevEnemyUniqId;

	// スキルＩＤのデバッグ指定
	protected int _skillDebugId;

	// 技を待っているスキルＵｎｉｑＩｄ
	protected int				_wait_SkillUniqId;
	// 技を待っているスキル
	protected SkillBase			_wait_Skill;
	// 戦闘スキップしたかのチェックリスト
	protected System.Collections.ArrayList _decisionSkillList;
	// 戦闘スキップのチェック結果
	protected bool				_decisionSkillFlag;

	// 敵戦闘開始しているか
	protected bool				_bEnemyEncount;

	// ドメイン知識で行動開始の許可が決まった
	protected bool				_bActionStart;

	//----------------------------------------------------------------------------
	/*!
		@brief	コンストラクタ
	*/
	//----------------------------------------------------------------------------
	public AIBase2(BattleMonster owner)
	{
		// _owner must be assigned first: the request object is built from it, and reset() reads
		// its m_aiProf, species search distance and battle parameters.
		_owner		= owner;
		_request	= new AIRequestData(owner);
		_config		= new AIConfigData();
		reset();
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	解放
	*/
	//----------------------------------------------------------------------------
	public void release()
	{
		// Only the config and request references are dropped; _owner stays set, and m_request and
		// m_config return null afterwards.
		_config			= null;
		_request		= null;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	リクエストデータのアクセサ
	*/
	//----------------------------------------------------------------------------
	public virtual AIRequestData m_request
	{
		get { return _request; }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	モードのアクセサ
	*/
	//----------------------------------------------------------------------------
	public virtual int m_mode
	{
		get { return _mode; }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	設定データのアクセサ
	*/
	//----------------------------------------------------------------------------
	public virtual AIConfigData m_config
	{
		get { return _config; }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃したかのアクセサ
	*/
	//----------------------------------------------------------------------------
	public virtual bool m_attacked
	{
		get { return _attacked; }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	検索範囲取得
	*/
	//----------------------------------------------------------------------------
	public virtual float m_searchDistance
	{
		get { return _searchDistance; }
		set { _searchDistance = value; }
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	検索範囲を最大にする
	*/
	//----------------------------------------------------------------------------
	public virtual void setSearchDistanceMax()
	{
		//スクロールバグ対策
		_searchDistance = 1433.6f;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	検索範囲を元にもどす
	*/
	//----------------------------------------------------------------------------
	public virtual void setSearchDistanceDefault()
	{
		// Restores the species radius even in PvP, where reset() would have used twice the scroll
		// length instead.
		_searchDistance = _owner.m_dispProfSpecies.m_searchDistance;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	検索対象のアクセサ
		AIに関係なく周囲の敵を取得する
	*/
	//----------------------------------------------------------------------------
	public virtual BattleMonster m_searchTarget
	{
		get {
			// Runs the full target selection on the list getAliveMonsters returns for ALIVE_ENEMY.
			// Reading this property therefore also rewrites the cached m_aidist values,
			// _dist_neartarget and _sel_neartarget. Under CHARM it returns a random pick.
			return selectNearestTargets(_owner.m_manager.getAliveMonsters(CreatureManager.ALIVE_ENEMY));
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃済みフラグをリセット(移動で解除処理)
	*/
	//----------------------------------------------------------------------------
	public virtual void resetAttacked()
	{
		_attacked = false;
		// Clearing the flag also restarts the owner's delay count, so the attack checks that test
		// isDelayCountWaiting hold off again.
		_owner.m_aiProf.startDelayCount();
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	リセット
	*/
	//----------------------------------------------------------------------------
	public virtual void reset()
	{
		// Returns to idle with counters cleared and _escape_flag true. _uniqId, _wait_Skill and
		// _wait_SkillUniqId keep their old values.
		_mode						= MODE_NONE;
		_aiwait						= 0;
		_dotime						= 0;
		_attacked					= false;
		_escape_flag				= true;

		// UNIQID_CARRIAGE (-1) serves as the no-previous-enemy value here.
		_prevEnemyUniqId = UNIQID_CARRIAGE;
		// Enemy-side owners outside PvP count as not yet engaged again until setAttackApproach or
		// enableEnemyAI runs (see isBeforeEnemyEncount).
		_bEnemyEncount = false;

		_owner.m_aiProf.startDelayCount();

		_searchDistance				= _owner.m_dispProfSpecies.m_searchDistance;

		// pvpやタワー対戦バトルでは検索範囲を広めに
		if(_owner.m_manager.m_battleParam.m_bPvp ||
			_owner.m_bDivPlayer)
		{
			// In PvP, or for a player-division owner, the species radius is replaced by twice the
			// background scroll length; for example, a scroll length of 800 gives 1600.
			_searchDistance	= _owner.m_manager.m_battleParam.m_bgInfo.m_scrollLength * 2;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	搭載用の空き関数(この関数が呼び出されたらおかしい)
	*/
	//----------------------------------------------------------------------------
	public virtual bool update(System.Collections.ArrayList targets)
	{
		// The base version decides nothing, ignores the list and reports false.
		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	モードの設定
	*/
	//----------------------------------------------------------------------------
	public virtual void setMode(int mode, int uniqId)
	{
		// Any mode change restarts the wait counter and the think count _dotime, which
		// getUseSkillFlagInApproach reads.
		_mode		= mode;
		_aiwait		= 0;
		_dotime		= 0;
		
		// MODE_NONE keeps the previous _uniqId rather than storing the passed id, so
		// getMonster(_uniqId) can still find the last target after going idle.
		if(_mode == MODE_NONE)
		{
		}
		else
		{
			_uniqId	= uniqId;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃対象の設定(先行攻撃)
	*/
	//----------------------------------------------------------------------------
	public virtual void setAttackApproach(BattleMonster enemy)
	{
		// The encounter flag is set before any check, so even a null or rejected enemy ends the
		// pre-encounter state that isBeforeEnemyEncount reports.
		_bEnemyEncount = true;
		if(enemy != null)
		{
			if(!_owner.isAttackableTacticalForm(enemy))
			{
				// A target in a layer the owner cannot attack is ignored without touching the
				// current mode.
				return;
			}
			//PvP/タワー用
			if (enemy.m_bTargettableAlive)
			{
				if (_prevEnemyUniqId != enemy.m_uniqId)
				{
					//PvP/タワー用
					_prevEnemyUniqId = enemy.m_uniqId;
				}
				
				// Live targets start an approach. Everything else, a null enemy included, falls
				// through to idle.
				setMode(MODE_APPROACH, enemy.m_uniqId);
				return;
			}
		}
		setMode(MODE_NONE, 0);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃対象の設定
	*/
	//----------------------------------------------------------------------------
	public virtual void setAttackAgainst(BattleMonster enemy)
	{
		// 自分が生きている状態の敵であること
		if(_owner.m_division == enemy.m_division)
		{
			// Same-division monsters are never answered with an attack.
			return;
		}

		// In stadium mode, with the config flag set and getExistAttackerEnemy false for the
		// owner's m_bDivEnemy flag, the approach is taken even when m_againstTarget is off.
		if (_config.m_searchTargetForStadium &&
			_owner.m_manager.m_aiManager.m_bStadiumMode &&
			_owner.m_manager.m_aiManager.getExistAttackerEnemy(_owner.m_bDivEnemy) == false
			)
		{
			// @stadium攻撃経由以外の接敵はカウントしない
			setAttackApproach(enemy);

			return;
		}

		// In every other case, whether the owner reacts to an attacker depends only on
		// m_againstTarget.
		if(_config.m_againstTarget)
		{
			setAttackApproach(enemy);
		}
	}
	//戦闘開始している
	public virtual void enableEnemyAI()
	{
		// Ends the pre-encounter state without choosing a target or changing mode.
		_bEnemyEncount = true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲット評価値の計算
		ターゲットの生存状態&物理ダメージ * 100 / 対象までの距離 = ポイント
	*/
	//----------------------------------------------------------------------------
	protected virtual void calcPoint(System.Collections.ArrayList targets)
	{
		// Scores every target into m_aiProf.m_aipoint from its expected physical damage, weighted
		// by how its cached distance compares with _dist_neartarget. Both values therefore come
		// from an earlier selection pass. _eval_targets counts every target that passed the layer
		// and alive test, including ones later zeroed by distance.
		_eval_targets = 0;
		foreach(BattleMonster targ in targets)
		{
			int eval = 0;

			if(_owner.isAttackableTacticalForm(targ) == true && targ.m_bTargettableAlive)
			{
				// 物理攻撃の場合の値を採用
				DamageInfo dinfo = _owner.m_status.calcPhysicalDamageCore(null, targ, 1.0f, StatusParam.CALC_EXPECT_PWR, true);
				// Example: an expected hit of 50 gives eval 5000, or 15000 when the target is in
				// the sky.
				eval = dinfo.m_value * 100;

				// 空にいる人は値を多くする
				if (targ.m_bTacticalSky)
				{
					eval *= 3;
				}
				_eval_targets++;
			}

			// 検索範囲外の場合は除外
			float dist = targ.m_aiProf.m_aidist;
			bool res = false;

			// Targets at or beyond the search radius lose their score, unless backward distance is
			// ignored and the target is behind the owner.
			res = (dist >= _searchDistance);

			if(_config.m_ignoreBackwardDistance && _owner.isBackward(targ))
			{
				res = false;
			}

			if(res)
			{
				eval = 0;
			}

			float ratio;
			float value;

			if(eval != 0)
			{
				// A zero distance is treated as 1 so the ratio below never divides by zero.
				if(dist == 0)
				{
					dist = 1;
				}
				// The nearest target gets a fixed ratio of 2; every other target gets nearest
				// distance divided by its own. Example: with eval 5000 and a nearest distance of
				// 100, a target at 200 gets ratio 0.5 and 2500 points, while the nearest itself
				// scores 10000.
				if(_dist_neartarget == dist)
				{
					ratio = 2;
				}
				else
				{
					ratio = _dist_neartarget / dist;
				}
				value = eval * ratio;
			}
			else
			{
				// Zero-scored targets get EVALUE_INVALID, which is below the EVALUE_DEFAULT floor
				// the selectors start from, so they can never be chosen.
				value = EVALUE_INVALID;
			}
			targ.m_aiProf.m_aipoint = AScomp.toInt(value);
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	スキルターゲットの評価登録
	*/
	//----------------------------------------------------------------------------
	protected virtual void calcSkillPoint(BattleMonster target, SkillBase skill)
	{
		// Writes into the same m_aipoint field that calcPoint uses, so a skill pass overwrites the
		// attack score of every target it touches.
		int cate = skill.m_skillParam.m_category;
		int eval;
		switch(cate)
		{
			case SkillParam.CATE_DB_ATTACK0:
			{
				float dist = _owner.getDistance(target);
				// Attack skills mark targets at or past the species search distance as invalid;
				// the current _searchDistance is not used here.
				if(dist >= _owner.m_dispProfSpecies.m_searchDistance)
				{
					eval = EVALUE_INVALID;
				}
				else if(skill.m_id == 130)
				{
					// Skill ids 130 and 249 give each in-range target a random score from 0 to
					// 999, so the pick among them is random.
					eval = AScomp.toInt(ZnRandom.globalInstance().getRange16(0, 999));
				}
				else if(skill.m_id == 249)
				{
					eval = AScomp.toInt(ZnRandom.globalInstance().getRange16(0, 999));
				}
				else
				{
					if(_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_GANGAN)
					{
						// The GanGan command favours the target missing the most HP. Other
						// commands score by raw distance, so farther in-range targets rank higher.
						// Sky targets then double, so 120 missing HP becomes 240.
						eval = target.m_hpMax - target.m_hp;
					}
					else
					{
						eval = AScomp.toInt(dist);
					}
					// 空を飛んでいる人なら2倍する
					if(target.m_bTacticalSky)
					{
						eval *= 2;
					}
				}
				break;
			}

			case SkillParam.CATE_DB_HEAL:
			{
				// The negative HP percentage makes the most hurt ally win: 30 of 100 HP scores
				// -30, which beats a full-HP ally at -100.
				eval = -(target.m_hp * 100 / target.m_hpMax);
				break;
			}

			case SkillParam.CATE_ABSORB:
			case SkillParam.CATE_DB_ATTUP0:
			{
				eval = AScomp.toInt(ZnRandom.globalInstance().getRange16(0, 999));
				break;
			}

			case SkillParam.CATE_DB_REVIVE:
			case SkillParam.CATE_DB_ATTDOWN:
			{
				// Negative distance makes the closest target win. At a distance of 9999 or more
				// the score is at or below EVALUE_DEFAULT, and that target cannot be picked.
				eval = AScomp.toInt(- _owner.getDistance(target));
				break;
			}
			default:
			{
				eval = AScomp.toInt(- _owner.getDistance(target));
				break;
			}
		}
		target.m_aiProf.m_aipoint = eval;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	スキル対象の評価計算
	*/
	//----------------------------------------------------------------------------
	protected virtual System.Collections.ArrayList calcPointForSkill(SkillBase skill)
	{
		System.Collections.ArrayList targets;
		// Self and party bounds search around the owner; every other bound uses the skill's
		// division search. Each found monster gets a calcSkillPoint score, and the same list is
		// returned for selectFromTargetsForSkill.
		switch(skill.m_skillParam.m_bound)
		{
			case SkillParam.BOUND_MYSELF:	// 自分とのやりとり（自分）
			case SkillParam.BOUND_DEPEND:	// 自身とパーティメンバー（全員）
				targets = skill.searchBoundMonster(_owner, null);
				break;

			default:
				targets = skill.searchBoundMonsterDivision();
				break;
		}

		// 各ターゲットの評価をする
		foreach(BattleMonster targ in targets)
		{
			calcSkillPoint(targ, skill);
		}

		return targets;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲットを評価から選択
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectFromTargets(System.Collections.ArrayList targets)
	{
		BattleMonster	select		= null;
		int				midEval		= EVALUE_DEFAULT;
		int				eval;
		bool			res;

		// Returns the live target with the highest m_aipoint above EVALUE_DEFAULT. On a tie the
		// earlier entry is kept, and null comes back when nothing qualifies.
		foreach(BattleMonster targ in targets)
		{
			res = targ.m_bTargettableAlive;
			if(res)
			{
				eval = targ.m_aiProf.m_aipoint;
				if(eval > midEval)
				{
					midEval = eval;
					select = targ;
				}
			}
		}
		return select;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲットを評価から選択（スキル）
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectFromTargetsForSkill(SkillBase skill, System.Collections.ArrayList targets)
	{
		BattleMonster	select		= null;
		int				midEval		= EVALUE_DEFAULT;
		int				eval;
		bool			res;
		int				cate = skill.m_skillParam.m_category;

		foreach(BattleMonster targ in targets)
		{
			// Revive skills look for revivable monsters instead of live ones, so only here do
			// fallen allies stay eligible.
			if(cate == SkillParam.CATE_DB_REVIVE)
			{
				res = targ.m_bRevivable;
			}
			else
			{
				res = targ.m_bTargettableAlive;
			}
			if(res)
			{
				eval = targ.m_aiProf.m_aipoint;
				if(eval > midEval)
				{
					midEval = eval;
					select = targ;
				}
			}
		}
		return select;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	スキルを評価から選択
	*/
	//----------------------------------------------------------------------------
	protected virtual SkillBase selectFromSkills(System.Collections.ArrayList skills)
	{
		SkillBase	select		= null;
		int			midEval		= EVALUE_DEFAULT;
		int			eval;

		foreach(SkillBase skill in skills)
		{
			eval = skill.m_evalAI;

			// Skills that calcSkillEval left at zero or below are skipped, so null means no skill
			// won its lottery. Among the rest the highest m_evalAI wins, with the earlier entry
			// kept on a tie.
			if(eval <= 0)
			{
				continue;
			}

			if(eval > midEval)
			{
				midEval = eval;
				select = skill;
			}
		}
		return select;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	評価の基準点を取得
	*/
	//----------------------------------------------------------------------------
	protected virtual int getSkillEvalBasePoint(SkillBase skill)
	{
		// Every category starts at a base of 100; only heal skills move it.
		int eval = 100;

		int cate = skill.m_skillParam.m_category;
		int num;

		bool bEnemy;
		bEnemy  = _owner.m_bDivEnemy;

		switch(cate)
		{
		case SkillParam.CATE_DB_HEAL:
			// HP減ったっけ
			num = _owner.m_manager.m_aiManager.getLifeWarningEnemy(bEnemy);
			// Each ally counted by getLifeWarningEnemy adds 2 for a single-target heal and 5 for
			// any other heal. For example, three warnings on an area heal give 115, which
			// calcSkillEval then accepts without a lottery.
			if(num > 0)
			{
				if(skill.m_bNeedSingleTarget)
				{
					eval += num * 2;
				}
				else
				{
					eval += num * 5;
				}
			}
			else if(_isHealSkip(skill))
			{
				// With no ally in danger, the skills listed in _isHealSkip drop to a base of 0,
				// which calcSkillEval turns into a forced zero.
				eval = 0;
			}
			break;
		}
		return eval;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	評価の比率を計算
	*/
	//----------------------------------------------------------------------------
	protected virtual int getSkillEvalRate(SkillBase skill)
	{
		// 基礎比率
		AIManager2	aimgr		= _owner.m_manager.m_aiManager;
		// The lottery table for the current AI command holds one base rate per skill category and
		// is indexed by category.
		System.Collections.ArrayList table = aimgr.getLotteryTable(_owner.m_aiProf.m_aiCommand);

		// _eval_attack is recomputed here as a side effect on every call, and checkForUseSkill
		// later reads it for attack skills. Under the GanGan command it is scaled by
		// AI_GANGAN_ATTACK_ADJUST.
		_eval_attack		= AIConfigData.AI_SKILL_ATTACK_ADJUST;
		if(_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_GANGAN)
		{
			_eval_attack	= AScomp.toInt(AIConfigData.AI_GANGAN_ATTACK_ADJUST * _eval_attack);
		}

		int rate, cate;
		SkillParam skillParam			= skill.m_skillParam;
		cate = (skillParam.m_category);

		// Negative categories get a rate of 0 rather than indexing the table.
		rate	= (cate<0 ? 0 : AScomp.toInt(table[cate]));

		if(rate == 0)
		{
			return rate;
		}

		// The per-category config adjust is a percentage applied with integer division: a table
		// rate of 60 and an adjust of 50 give 30.
		rate = rate * _config.getAdjustSkillRate(cate) / 100;

		return rate;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	技の基礎点を計算
	*/
	//----------------------------------------------------------------------------
	protected virtual void calcSkillEval(System.Collections.ArrayList skills)
	{
		int rand, rate;
		int basePoint;

		foreach(SkillBase skill in skills)
		{
			// Each skill draws one number from 0 to 99. The draw serves both as the lottery
			// against the skill's rate and, through its low three bits, as a jitter of 0 to 7.
			rand		= AScomp.toInt(ZnRandom.globalInstance().getRange16(0, 99));
			rate		= getSkillEvalRate(skill);

			// Scores are reset first, so a skill with a zero rate, or one that loses its lottery,
			// ends at 0 and selectFromSkills skips it.
			skill.m_evalAI = 0;

			if(rate > 0)
			{
				basePoint	= getSkillEvalBasePoint(skill);

				// A base above 100 (a heal with allies in danger) scores without a lottery.
				if(basePoint > 100)
				{
					skill.m_evalAI = basePoint + (rand & 7);
				}
				else
				{
					// Example: with base 100 and rate 30, a draw of 12 passes and scores 100 + (12
					// & 7) = 104, while a draw of 45 leaves the skill at 0.
					if (rand < rate)
					{
						skill.m_evalAI = basePoint + (rand & 7);
					}

					// A base of 0 overrides the lottery and keeps the skill out.
					if(basePoint == 0)
					{
						skill.m_evalAI = 0;
					}
				}
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	技の基礎点を計算一応
	*/
	//----------------------------------------------------------------------------
	protected virtual void calcSkillEvalWhenConfusion(System.Collections.ArrayList skills)
	{
		int rand;

		foreach(SkillBase skill in skills)
		{
			// Under CHARM each skill gets a plain score from 0 to 99 with no category rate; a draw
			// of 0 leaves that skill unselectable.
			rand		= AScomp.toInt(ZnRandom.globalInstance().getRange16(0, 99));
			skill.m_evalAI = rand;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲット評価値の計算(空対地)〜
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectAttackableSkyTarget(System.Collections.ArrayList targets)
	{
		AIManager2	aimgr		= _owner.m_manager.m_aiManager;
		// Returns null at once when getNumSkyEnemy reports zero for the flag opposite the owner's
		// m_bDivEnemy.
		if(aimgr.getNumSkyEnemy(!_owner.m_bDivEnemy) == 0)
		{
			return null;
		}
		BattleMonster	retTarget	= null;
		float			dist,minDist= 99999;

		// まず距離が最も近い空気キャラを探す
		float searchDist = _searchDistance;
		foreach(BattleMonster targ in targets)
		{
			if(targ.m_bTacticalSky)
			{
				dist = _owner.getDistance(targ);
				// The distance is cached for every sky target, in range or not, for later
				// getAIAlert and calcPoint reads.
				targ.m_aiProf.m_aidist = AScomp.toInt(dist);

				if(targ.m_bTargettableAlive)
				{
					//
					// < ここが判定条件
					//
					bool res = (dist < searchDist);

					// With m_ignoreBackwardDistance, backward targets pass the range test but can
					// still be dropped by the backward filter below.
					if(_config.m_ignoreBackwardDistance && _owner.isBackward(targ))
					{
						res = true;
					}
					//
					// >
					//

					if(res)
					{
						// 自分からみて後方の敵は対象外(荷物、横の常駐モンスターは除く)
						if(!_config.m_searchBackward)
						{
							// 荷物
							if(_config.m_searchCarriage || _owner.m_bDivPlayer || _owner.m_manager.m_battleParam.m_bPvp)
							{
								// 横軸距離で見る。自分より後ろだったら、無視
								if(_owner.isBackward(targ))
								{
									continue;
								}
							}
						}

						// The winner here is chosen by plain distance; selectNearestTargets then
						// stores its Y-weighted distance in _dist_neartarget.
						if(dist < minDist)
						{
							minDist = dist;
							retTarget = targ;
						}
					}
				}
			}
		}
		return retTarget;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲット評価値の計算(ガンガン用)
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectGanGanTarget(System.Collections.ArrayList targets)
	{
		BattleMonster	resultTarget	= null;
		BattleMonster	mostAlertTarget	= null;
		// minHp tracks the lowest HP per mille seen. Starting at 1000 means a target must be below
		// full health to be chosen by HP.
		int				minHp			= 1000;
		int				maxAlert		= ALERT_NONE;
		int				hp;

		minHp = 1000;
		float	searchDist = _searchDistance;
		bool	res;
		float	dist;
		int		alert;
		foreach(BattleMonster targ in targets)
		{
			dist = _owner.getDistance(targ);
			targ.m_aiProf.m_aidist = AScomp.toInt(dist);

			// ガンガンは、接触できる対象が、アタッカブルレイヤー(地上 ⇒ 同じ高さ、空 ⇒　空) に変わる
			// 地上から空は、リモートかどうかで制御
			if (_config.m_searchGroundFromSky)
			{
				// 最初から空にいる敵は、下に降りる
				res = _owner.isAttackableTacticalForm(targ);
			}
			else
			{
				// 地上にいる敵は、空に上がれない
				res = _owner.isContactTacticalForm(targ);
			}

			// Outside stadium mode the search radius applies; with m_ignoreBackwardDistance, only
			// targets in front of the owner are cut by it. In stadium mode distance never excludes
			// a target.
			if(!_owner.m_manager.m_aiManager.m_bStadiumMode)
			{
				// あヤシイ
				if(_config.m_ignoreBackwardDistance)
				{
					if(!_owner.isBackward(targ) && dist >= searchDist)
					{
						res = false;
					}
				}
				else
				{
					if(dist >= searchDist)
					{
						res = false;
					}
				}
			}

			if(res && targ.m_bTargettableAlive)
			{
				// 荷物は狙わない
				if(!_config.m_searchBackward)
				{
					if(_config.m_searchCarriage || _owner.m_bDivPlayer || _owner.m_manager.m_battleParam.m_bPvp)
					{
						if(_owner.isBackward(targ))
						{
							continue;
						}
					}
				}

				// HP低い人から狙う
				if(targ.m_hp < targ.m_hpMax)
				{
					// HP per mille: 300 of 1000 HP gives 300, which replaces any candidate with a
					// higher value.
					hp = targ.m_hp * 1000 / targ.m_hpMax;
					if(hp < minHp)
					{
						minHp = hp;
						resultTarget = targ;
					}
				}

				// Alert中の人を選ぶ
				alert = getAIAlert(targ);

				// A red-alert target overrides the HP pick. If several targets are red, the last
				// one in list order wins.
				if(alert == ALERT_RED)
				{
					mostAlertTarget = targ;
				}
			}
		}

		if(mostAlertTarget != null)
		   resultTarget = mostAlertTarget;

		if(resultTarget != null)
		{
			// _dist_neartarget changes only when a target is found, but _sel_neartarget is always
			// overwritten, possibly with null.
			_dist_neartarget = resultTarget.m_aiProf.m_aidist;
		}
		_sel_neartarget = resultTarget;

		return resultTarget;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲット評価値の計算(混乱)
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectRandomTarget(System.Collections.ArrayList targets)
	{
		//自分と無関係なオブジェクトで検索して時間を無駄遣いしない
		System.Collections.ArrayList fuseList;
		System.Collections.ArrayList validList;
		BattleMonster target;
		float distToTarget;
		float searchDist = _searchDistance;
		int findNum;

		CreatureManager mgr = _owner.m_manager;
		System.Collections.ArrayList playerList = mgr.getAliveMonsters(CreatureManager.ALIVE_PLAYER);
		System.Collections.ArrayList enemyList = mgr.getAliveMonsters(CreatureManager.ALIVE_ENEMY);

		// The passed list is not read. Candidates come from every living player-side and
		// enemy-side monster together, so a charmed owner can pick from either side.
		fuseList = new System.Collections.ArrayList(playerList);
		fuseList.AddRange(enemyList);

		validList = new System.Collections.ArrayList();
		foreach(BattleMonster mons in fuseList)
		{
			if(mons.m_bTargettableAlive)
			{
				//後ろのやつ出ねえぞ
				if(_owner.isBackward(mons))
				{
					continue;
				}

				distToTarget = _owner.getDistance(mons);

				// Only monsters in front of the owner and within the search radius qualify, and
				// their distances are cached on the way.
				if(distToTarget < searchDist)
				{
					// 距離計算のキャッシュ
					mons.m_aiProf.m_aidist = AScomp.toInt(distToTarget);
					validList.Add(mons);
				}
			}
		}
		if(validList.Count == 0)
		{
			return null;
		}

		// A uniform index draw; a single candidate is always the one chosen.
		findNum = ZnRandom.globalInstance().getRange16(0, validList.Count - 1);
		target = validList[findNum] as BattleMonster;

		// エフェクト検索用
		_dist_neartarget = 100;
		_sel_neartarget = target;

		return target;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	ターゲット評価値の計算(空)〜
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectNearestTargets(System.Collections.ArrayList targets)
	{
		// CHARM replaces the whole search with a random pick from both sides.
		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			return selectRandomTarget(targets);
		}

		BattleMonster	retTarget;
		float			dist, mindist = 99999;
		float			myndist;

		// 攻撃範囲を見て、対象がいなかったら追いかける
		bool cond = _owner.m_bTacticalRemote;
		// Remote and close-remote owners try sky targets first and return the nearest one,
		// recording its Y-weighted distance.
		if(_owner.m_bCloseRemote)
		{
			cond = true;
		}
		if(cond)
		{
			retTarget = selectAttackableSkyTarget(targets);

			if(retTarget != null)
			{
				_dist_neartarget = _owner.getDistanceWeightY(retTarget);
				_sel_neartarget = retTarget;
				return retTarget;
			}
		}

		// ガンガンはリターン
		if(_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_GANGAN)
		{
			// The GanGan command falls back to the normal nearest search only when its own pick
			// finds nothing.
			retTarget = selectGanGanTarget(targets);

			if(retTarget != null)
			{
				return retTarget;
			}
		}

		// 通常の処理
		retTarget	= null;
		mindist		= 99999;

		float searchDist = _searchDistance;
		bool res;
		foreach(BattleMonster targ in targets)
		{
			dist = _owner.getDistance(targ);
			targ.m_aiProf.m_aidist = AScomp.toInt(dist);

			if (_config.m_searchGroundFromSky)
			{
				// 最初から空にいる敵は、下に降りる
				res = _owner.isAttackableTacticalForm(targ);
			}
			else
			{
				// 地上にいる敵は、空に上がれない
				res = _owner.isContactTacticalForm(targ);
			}

			// isBeforeEnemyEncount returns true for an enemy-side owner that has not yet
			// encountered anyone outside PvP, so every live target then passes the tactical-form
			// filter regardless of layer.
			if(isBeforeEnemyEncount())
			{
				res = true;
			}

			if(res)
			{
				if(targ.m_bTargettableAlive)
				{
					//
					// < ここが判定条件
					//
					bool tem = (dist < searchDist);

					if(_config.m_ignoreBackwardDistance && _owner.isBackward(targ))
					{
						tem = true;
					}
					//
					// >
					//

					if(tem)
					{
						// 自分からみて後方の敵は対象外(荷物、横の常駐モンスターは除く)
						if(!_config.m_searchBackward)
						{
							// 荷物
							if(_config.m_searchCarriage || _owner.m_bDivPlayer || _owner.m_manager.m_battleParam.m_bPvp)
							{
								// 横軸距離で見る。自分より後ろだったら、無視
								if(_owner.isBackward(targ))
								{
									continue;
								}
							}
						}

						// The winner is chosen by Y-weighted distance, although the range test
						// above used plain distance.
						myndist = _owner.getDistanceWeightY(targ);

						if(myndist < mindist)
						{
							mindist		= myndist;
							retTarget	= targ;
						}
					}
				}
			}
		}

		// When nothing qualifies this stores 99999 and null, so later ratio and alert checks see
		// no nearby target.
		_dist_neartarget = mindist;
		_sel_neartarget = retTarget;
		return retTarget;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	指定されたターゲットを選択
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster selectAimedTargets(System.Collections.ArrayList targets)
	{
		BattleMonster retTarget;

		// 指定されたターゲットがあればそれを優先
		int aimId = _owner.m_aiProf.m_targetId;

		// A tapped target id wins over the last nearest pick. The looked-up monster is returned as
		// is, with no range or alive check.
		if(aimId != BattleParam.UNIQID_NULL)
		{
			retTarget = _owner.m_manager.getMonster(aimId);
		}
		else
		{
			retTarget = _sel_neartarget;
		}

		return retTarget;
	}

	//
	// スキル判定セクション
	//
	//----------------------------------------------------------------------------
	/*!
		@brief	技を使う使わない判定
	*/
	//----------------------------------------------------------------------------
	protected virtual bool checkForUseSkill(SkillBase skill, BattleMonster nearmons)
	{
		int rand, useRate, category;
		int needmp = skill.calcNeedMp();
		// MP is expressed in whole percent with integer division: 45 of 120 MP gives 37.
		int mpr = (_owner.m_mp * 100) / _owner.m_mpMax;
		bool cond = false;

		switch(skill.m_id)
		{
		case AISkills.MahouTaizen:
			// MahouTaizen is never used at full MP. At or below AI_MAHOTORA_MP_RATE it uses
			// AI_MAHOTORA_USE_ADJUST, otherwise the normal adjust. A draw above the rate refuses
			// the skill; a pass sets cond, which skips the refusal lottery for heal and other
			// categories below.
			if(mpr >= 100)
				return false;

			if(mpr <= AIConfigData.AI_MAHOTORA_MP_RATE)
				useRate = AIConfigData.AI_MAHOTORA_USE_ADJUST;
			else
				useRate = AIConfigData.AI_MAHOTORA_NORMAL_ADJUST;

			rand	= ZnRandom.globalInstance().getRange16(0, 99);

			if(rand > useRate)
				return false;

			cond = true;
			break;

		case AISkills.MahouTeisi:
			// MahouTeisi picks its rate from the owner's own MP percentage. On passing the draw it
			// also sets cond.
			if(mpr >= AIConfigData.AI_MAHOYARU_MY_MP_RATE)
				useRate = AIConfigData.AI_MAHOYARU_MY_USE_ADJUST;
			else
				useRate = AIConfigData.AI_MAHOYARU_NORMAL_ADJUST;

			rand	= ZnRandom.globalInstance().getRange16(0, 99);

			if(rand > useRate)
				return false;

			cond = true;
			break;

		default:
			// Skills that cost no MP face an extra draw: any draw above 100 minus
			// AI_SKILL_MP0_ADJUST refuses, so an adjust of 20 refuses draws 81 to 99.
			if(needmp == 0)
			{
				rand	= ZnRandom.globalInstance().getRange16(0, 99);
				if(rand > 100 - AIConfigData.AI_SKILL_MP0_ADJUST)
				{
					return false;
				}
			}
			break;
		}

		// MPが足りない
		if(needmp > _owner.m_mp)
		{
			return false;
		}

		category = skill.m_skillParam.m_category;
		// Enemy-side owners get their own refusal rate, except for attack skills, which reset it
		// below.
		if(_owner.m_bDivEnemy)
		{
			useRate = AIConfigData.AI_SKILL_USE_ADJUST_ENEMY;
		}
		else
		{
			useRate = AIConfigData.AI_SKILL_USE_ADJUST;
		}

		switch(category)
		{
			// With m_denyMultiSkillAttack, multi-target attacks on rivals are refused while
			// checkSkillCastingDivision reports true for the owner's side. Attack skills then face
			// two lotteries: a true result on useRate refuses, and a true result on _eval_attack
			// also refuses. cond is not consulted, and _eval_attack must have been set by
			// getSkillEvalRate earlier in the same turn.
			case SkillParam.CATE_DB_ATTACK0:
				//評価が低い場合、スキルを連続で使用しない
				if (_config.m_denyMultiSkillAttack && 
					skill.isBoundTargetPlural() && skill.isBoundRival() && _owner.m_manager.m_aiManager.checkSkillCastingDivision(_owner.m_bDivPlayer))
				{
					return false;
				}
				useRate = AIConfigData.AI_SKILL_USE_ADJUST;
				if(LotUtil.lotIntPercentage(useRate))
				{
					return false;
				}

				if(!LotUtil.lotIntPercentage(_eval_attack))
				{
					return true;
				}
				return false;

			// Under the heal command the refusal rate switches to the heal adjust, or to the
			// second heal adjust for species that isSpecialHealCharacter lists.
			case SkillParam.CATE_DB_HEAL:
			case SkillParam.CATE_DB_REVIVE:
				// 回復だけは、HPによって使い方を変える。
				if(_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_HEAL)
				{
					useRate = AIConfigData.AI_SKILL_HEAL_ADJUST;
					if(isSpecialHealCharacter())
					{
						useRate = AIConfigData.AI_SKILL_HEAL_ADJUST2;
					}
				}
				// A passed MahouTaizen or MahouTeisi draw skips this refusal lottery.
				if (!cond)
				{
					if (LotUtil.lotIntPercentage(useRate))
					{
						return false;
					}
				}
				break;

			default:
				if (!cond)
				{
					if (LotUtil.lotIntPercentage(useRate))
					{
						return false;
					}
				}				
				break;
		}
		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	蘇生判定
	*/
	//----------------------------------------------------------------------------
	protected virtual bool checkForRevive(System.Collections.ArrayList aSkill)
	{
		BattleMonster target;
		SkillBase skill = null;
		int preId;
		int tgtId;
		target = null;
		preId = -1;
		// A negative revive id means the AI manager found no one on the owner's side to revive.
		tgtId = _owner.m_manager.m_aiManager.getReviveId(_owner.m_bDivEnemy);

		if(tgtId < 0)
		{
			return false;
		}

		// The escape and GanGan commands never take the revive path.
		if(	_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_ESCAPE ||
			_owner.m_aiProf.m_aiCommand == AIConsts.AI_COM_GANGAN)
		{
			return false;
		}

		// Later matching skills replace earlier ones, with two exceptions: skill 215 never
		// replaces SejakuNoObu, and Sosei0 never replaces Sosei1. The SejakuNoObu group targets
		// the owner; the Sosei group targets the monster with the revive id.
		foreach(SkillBase skl in aSkill)
		{
			switch(skl.m_id)
			{
				// 静寂と蘇生 ⇒ 静寂
				// 毒耐性と蘇生スキルがあれば、必ず蘇生スキルを選択する
				case AISkills.SejakuNoObu:
				case 215:
					if(skl.m_id == 215 && preId == AISkills.SejakuNoObu)
					{
						break;
					}
					target	= _owner;
					preId	= skl.m_id;
					skill	= skl;
					break;

				// 再生と蘇生 ⇒ 蘇生
				case AISkills.Sosei0:
				case AISkills.Sosei1:
					if(skl.m_id == AISkills.Sosei0 && preId == AISkills.Sosei1)
					{
						break;
					}
					target = _owner.m_manager.getMonster(tgtId);
					// If the revive target is not found, skill and preId keep whatever an earlier
					// match set.
					if(target != null)
					{
						preId = skl.m_id;
						skill = skl;
					}
					break;
					
				default:
					break;
			}
		}
		if(target == null)
		{
			return false;
		}
		// The chosen skill is requested at once and parked in the wait fields for doUseSkill, with
		// the mode back to idle.
		_request.setActionSkill(target.m_uniqId, skill);

		setMode(MODE_NONE, 0);

		_wait_SkillUniqId	= target.m_uniqId;
		_wait_Skill = skill;

		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	指定MONSTERのAI警戒を取得
	*/
	//----------------------------------------------------------------------------
	protected virtual int getAIAlert(BattleMonster mons)
	{
		if(mons == null)
			return ALERT_NONE;

		// Reads the cached distance, so the caller's target selection must have refreshed m_aidist
		// for this monster.
		int distt	= mons.m_aiProf.m_aidist;

		// isAttackableを使ったときもっと前から始まってしまう。
		// パックマン状態⇒move⇒mode2だったため、範囲を両隣重なる程度にしてた。（タップ⇒赤など）
		if(mons.isAttackablePos(_owner, 1f) || _owner.isAttackablePos(mons, 1f))
		{
			return ALERT_RED;
		}
		if(distt < ALERT_YELLOW_DIST)
		{
			return ALERT_YELLOW;
		}
		return ALERT_NONE;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	技を使う
		技を発動するのに必要なトリガー。以下の条件なとき。

		1) ターゲットがizonの範囲にいる時。
		2) 自分が接触できる状態の時。
		3) 技評価値が100以上。
	*/
	//----------------------------------------------------------------------------
	protected virtual bool useSkill(System.Collections.ArrayList targets, BattleMonster nearmons)
	{
		// Under CHARM the whole decision goes to useSkillWhenConfusion.
		System.Collections.ArrayList aSkill = _owner.getAvailableSkillAry();
		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			return useSkillWhenConfusion(targets, nearmons);
		}

		int				cnt			= aSkill.Count;
		SkillBase		skill;
		BattleMonster	target;

		// When isLastMember reports true for the owner's side, a revive is tried before normal
		// skill selection, and issuing one ends the turn.
		if(cnt > 0)
		{
			// 戦闘が終わった場合、蘇生をしてみる。(しない可能性もある前提)
			if(_owner.m_manager.m_aiManager.isLastMember(_owner.m_bDivEnemy))
			{
				if(checkForRevive(aSkill))
				{
					return true;
				}
			}

			// スキルを評価計算
			calcSkillEval(aSkill);

			// スキル選択
			skill	= selectFromSkills(aSkill);

			if(skill != null)
			{
				// checkForUseSkillは、スキル種別だけ見て(default)使うかどうかを判定 @stop_skill
				if(checkForUseSkill(skill, nearmons))
				{
					// The passed list is replaced by the skill's own bound search, scored per
					// target.
					targets = calcPointForSkill(skill);
					//
					target = selectFromTargetsForSkill(skill, targets);

					// スキル対象を決める
					if(target != null)
					{
						// スキル属性により、強制的にスキル対象を変更する
						// 味方へのブースト系で、対象が状態変化中なら他の対象をさがす
						// canTargetSkillType	// @stop_skill
						if(canTargetSkillType(skill, target))
						{
							// For listed heal characters under the heal command, the delay count
							// is capped first. The skill and target are then requested, parked for
							// doUseSkill, and the mode returns to idle.
							updateWaitForHealCharacter(skill);
							_request.setActionSkill(target.m_uniqId, skill);
							setMode(MODE_NONE, 0);

							_wait_SkillUniqId	= target.m_uniqId;
							_wait_Skill = skill;

							return true;
						}
					}
					else
					{
						// 対象が指定済み（まとあ魔法陣等）
					}
				}
			}
		}

		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	技を使う
		技を発動するのに必要なトリガー。以下の条件なとき。

		1) ターゲットがizonの範囲にいる時。
		2) 自分が接触できる状態の時。
		3) 技評価値が100以上。
	*/
	//----------------------------------------------------------------------------
	protected virtual bool useSkillWhenConfusion(System.Collections.ArrayList targets, BattleMonster nearmons)
	{
		System.Collections.ArrayList aSkill = _owner.getAvailableSkillAry();
		int	cnt			= aSkill.Count;
		SkillBase		skill;
		BattleMonster	target;
		if(cnt > 0)
		{
			// A draw below AI_CONFUSION_ATTACK_RATE skips skills this turn. Otherwise the skill is
			// picked by random score, with no checkForUseSkill gate and no MP check.
			int rand = ZnRandom.globalInstance().getRange16(0, 99);
			if(rand < AIConfigData.AI_CONFUSION_ATTACK_RATE)
			{
				return false;
			}



			// スキルを計算
			calcSkillEvalWhenConfusion(aSkill);

			// スキル選択
			skill	= selectFromSkills(aSkill);

			if(skill != null)
			{
				// 技の対象になる人を選択

				targets = calcPointForSkill(skill);
				//
				target = selectFromTargetsForSkill(skill, targets);

				// スキル対象を決める
				if(target != null)
				{
					// スキル属性により、強制的にスキル対象を変更する
					// 味方へのブースト系で、対象が状態変化中なら他の対象をさがす
					// canTargetSkillType	// @stop_skill
					if(canTargetSkillType(skill, target))
					{
						updateWaitForHealCharacter(skill);
						_request.setActionSkill(target.m_uniqId, skill);
						setMode(MODE_NONE, 0);

						_wait_SkillUniqId	= target.m_uniqId;
						_wait_Skill = skill;

						return true;
					}
				}
				else
				{
					// 対象が指定済み（まとあ魔法陣等）
				}
			}
		}

		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	デバッグ用のスキル実効
	*/
	//----------------------------------------------------------------------------
	protected virtual bool useSkillForDebug()
	{
		System.Collections.ArrayList aSkill = _owner.getAvailableSkillAry();

		int cnt = aSkill.Count;
		if(cnt == 0)
		{
			return false;
		}

		// スキル選択
		SkillBase skill = null;
		// The last skill whose id matches _skillDebugId is taken, and the first result of its
		// division search becomes the target.
		foreach(SkillBase skl in aSkill)
		{
			if(skl.m_id == _skillDebugId)
			{
				skill = skl;
			}
		}

		if(skill == null)
		{
			return false;
		}

		System.Collections.ArrayList targets;
		targets = skill.searchBoundMonsterDivision();

		if(targets.Count == 0)
		{
			return false;
		}

		BattleMonster target = targets[0] as BattleMonster;

		// スキル対象を決める
		if(target != null)
		{
			// スキル属性により、強制的にスキル対象を変更する
			// 味方へのブースト系で、対象が状態変化中なら他の対象をさがす
			// canTargetSkillType	// @stop_skill
			if(canTargetSkillType(skill, target))
			{
				_request.setActionSkill(target.m_uniqId, skill);
				setMode(MODE_NONE, 0);

				_wait_SkillUniqId = target.m_uniqId;
				_wait_Skill = skill;

				return true;
			}
		}

		return false;
	}

	//
	// スキル対象 を指定する場合は、その条件もここで行う
	//
	//----------------------------------------------------------------------------
	/*!
		@brief	スキル対象を採用するか
	*/
	//----------------------------------------------------------------------------
	protected virtual bool canTargetSkillPowerUp(SkillBase skill, BattleMonster target)
	{
		AIManager2 aiMgr = _owner.m_manager.m_aiManager;

		// SamonNoBreathHp and NemuriNoBreathHp need getExistFIBreathSkill to report true, and
		// OnbaNoBreathAtk needs getExistAttackSkill to report true, each for the flag opposite the
		// owner's m_bDivEnemy. Every other skill passes.
		switch(skill.m_id)
		{
			// サモン/眠りのブレス（配下）
			case AISkills.SamonNoBreathHp:
			case AISkills.NemuriNoBreathHp:
				return aiMgr.getExistFIBreathSkill(!_owner.m_bDivEnemy);
			case AISkills.OnbaNoBreathAtk:
				return aiMgr.getExistAttackSkill(!_owner.m_bDivEnemy);

			default:
				return true;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	スキル対象を採用するか
	*/
	//----------------------------------------------------------------------------
	protected virtual bool canTargetSkillType(SkillBase skill, BattleMonster target)
	{
		bool			ret = false;

		// A sealed skill is rejected before any category check.
		if (_isSeal(skill))
		{
			return ret;
		}

		switch(skill.m_skillParam.m_category)
		{
			case SkillParam.CATE_DB_ATTACK0:
				ret = true;

				// Skill 130 is refused when getNumEnemy reports zero for the flag opposite the
				// owner's m_bDivEnemy.
				if(skill.m_id == 130)//ブリキの心臓
				{
					if(_owner.m_manager.m_aiManager.getNumEnemy(!_owner.m_bDivEnemy) == 0)
					{
						ret = false;
					}
				}
				break;

			case SkillParam.CATE_DB_HEAL:
				ret = true;
				break;

			case SkillParam.CATE_DB_ATTUP0:
			{
				// Power-up skills take their result from canTargetSkillPowerUp.
				ret = canTargetSkillPowerUp(skill, target);

				if(!ret)
				{
					break;
				}
				// オーナー以外⇒modTable.sgaをみて状態変化が、未[付与されていないこと]か確認する
				if(target != _owner)
				{
					System.Collections.ArrayList condtable = skill.getConditionAry();
					if(condtable.Count > 0)
					{
						int condTbl = AScomp.toInt(condtable[0]);
						if(!target.isCondition(condTbl))
						{
							ret = true;
						}
					}
				}
				break;
			}
			case SkillParam.CATE_DB_REVIVE:
			case SkillParam.CATE_DB_ATTDOWN:
			case SkillParam.CATE_ABSORB:
				ret = true;
				break;

			// Categories not listed above are refused.
			default:
				break;
		}
		return ret;
	}

	// @Short目 封じ対策
	protected bool _isSeal(SkillBase skill)
	{
		// Only hierarchy 1 skills can be sealed, and only while canUseSpell reports false.
		int hierarchy = skill.m_skillParam.m_hierarchy;
		switch(hierarchy)
		{
			case 1:
				if(!_owner.canUseSpell())
				{
			        return true;
				}
				break;
			default:
				return false;
		}

		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	モンスター取得
	*/
	//----------------------------------------------------------------------------
	protected virtual BattleMonster getMonster(int uniqId)
	{
		return _owner.m_manager.getMonster(uniqId);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	指定秒間待つ
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doWait()
	{
		// m_aiAccept sets the pacing: 2 forbids acting, 0 acts at once, and any other value waits
		// for the delay count.
		var accept				= _owner.m_aiAccept;
		_bActionStart			= false;

		bool f					= false;

		// A retry in progress, or an enemy-side owner not yet engaged, zeroes the delay count and
		// forces an immediate act.
		if(_owner.m_aiProf.m_retryCount != 0)
		{
			f = true;
			// リトライ中はビッグバン！
			_owner.m_aiProf.m_delayCount = 0;
		}

		if(isBeforeEnemyEncount())
		{
			f = true;
			// リトライ中はビッグバン！
			_owner.m_aiProf.m_delayCount = 0;
		}

		// The delay is adjusted before the accept checks, so it keeps ticking even on turns where
		// acting is forbidden.
		controlDelay();

		// 行動禁止
		if(accept == 2)
		{
			return false;
		}

		// 即座に行動する
		if(accept == 0 || f)
		{
			// _bActionStart stays false on the immediate path; only the delay-paced path below
			// sets it.
			_dotime++;
			return true;
		}

		if(_owner.m_aiProf.isDelayCountWaiting())
		{
			return false;
		}

		_dotime++;
		_bActionStart = true;

		return true;
	}

	/// <summary>
	/// Exposes whether the last doWait call went through the delay-paced path; outside code may
	/// also set it.
	/// </summary>
	public bool m_bActionStart
	{
		get{
			return _bActionStart;
		}
		set{
			_bActionStart = value;
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	待機時間制御
	*/
	//----------------------------------------------------------------------------
	protected virtual void controlDelay()
	{
		// While anyone is in a close attack, every AI adds this frame's progress to its delay
		// count, holding everyone back. Otherwise a waiting count drops by the same amount. Every
		// mode constant is listed, so the countdown does not depend on _mode.
		bool close = _owner.m_manager.m_bSomeoneCloseAttack;
		if(close)
		{
			// 近接攻撃をする人が一人でもいれば、みんな遅く行動する
			_owner.m_aiProf.addDelayCount(1 * ASutil.GetProgressFrame());
		}
		else
		{
			// 近くのモンスターが近接攻撃しないなら、
			switch(_mode)
			{
			case MODE_NONE:
			case MODE_APPROACH:
			case MODE_APPROACH_CARRIAGE:
			case MODE_ESCAPE:
			case MODE_SKILL_WAIT:
				if(_owner.m_aiProf.isDelayCountWaiting())
				{
					_owner.m_aiProf.addDelayCount(-1 * ASutil.GetProgressFrame());
				}
				break;
			}
		}
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃予備 ⇒　攻撃
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doAttackApproach()
	{
		// The owner never targets itself, and non-rivals are dropped unless the owner is charmed.
		var				targ		= getMonster(_uniqId);

		// 自分はタゲになれない
		if(_owner.m_uniqId == _uniqId)
		{
			targ = null;
		}

		// 敵ターゲットだけ適用
		if(targ != null)
		{
			// あやしい
			if(!_owner.isRival(targ) && !_owner.isCondition(CreatureCondition.CHARM))
			{
				targ = null;
			}
		}

		// 攻撃範囲まで接近したら、攻撃ステータスへ移行(攻撃可能範囲 > 自分の検索範囲のチェック）
		if(targ != null)
		{
			float distMyself = _owner.getDistance(targ);
			var	searchDist	= _searchDistance;

			// Beyond the search radius, the target is kept only when the attack reach exceeds the
			// radius and the owner is already inside that reach. Example: radius 300, distance 350
			// and reach 400 keep it; a reach of 250, or a distance of 420 with reach 400, drops
			// it.
			if(searchDist < distMyself)
			{
				// 自分の攻撃対象になるよー⇒攻撃する
				float attDist	= _owner.getAttackableDistance(targ);

				// 検索範囲より攻撃範囲が大きい場合（両者が遠距離）
				if(attDist > searchDist)
				{
					// 自分の距離がdistMyselfよりも離れていて
					if(distMyself >= attDist)
					{
						// かつ、現在の自分の位置が攻撃範囲より遠い
						targ = null;
					}
				}
				else
				{
					targ = null;
				}
			}
		}

		if(targ != null)
		{
			// 技が見えないから、永遠に待つなどの不具合が起こる場合があった。
			if(_owner.isAttackableTacticalForm(targ) && targ.m_bTargettableAlive)
			{
				// Close-remote owners melee when in position and not waiting. Otherwise they fire
				// remotely with probability set by m_remoteRatio: a ratio of 25 gives 250, so
				// draws of 1 to 249 out of 1000 fire.
				if(_owner.m_bCloseRemote)
				{
					if(_owner.isAttackablePos(targ, 1f) && !_owner.m_aiProf.isDelayCountWaiting())
					{
						return doAttack();
					}
					
					// 距離を見て、遠隔攻撃を使うか判定
					int ratio = AScomp.toInt(_owner.m_dispProfSpecies.m_remoteRatio * 10);

					if(ZnRandom.globalInstance().getRange16(1, 1000) < ratio &&
						!_owner.m_aiProf.isDelayCountWaiting())
					{
						// リモート攻撃
						return doRemoteAttack();
					}
				}
				else
				{
					// Purely remote owners fire as soon as the delay is over; others melee only
					// from an attackable position.
					if(_owner.m_bTacticalRemote && !_owner.m_aiProf.isDelayCountWaiting())
					{
						// リモート攻撃
						return doRemoteAttack();
					}
					else if(_owner.isAttackablePos(targ, 1f) && !_owner.m_aiProf.isDelayCountWaiting())
					{
						// 接触攻撃
						return doAttack();
					}
				}
				// 攻撃範囲に入るまではこちら
				_request.setActionFollow(_uniqId);
				// While out of reach or still waiting, the owner keeps following the target and
				// the approach stays active.
				return true;
			}
		}
		// A missing, self, non-rival, out-of-range, wrong-layer or non-targettable target ends the
		// approach.
		setMode(MODE_NONE, 0);
		
		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	攻撃
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doAttack()
	{
		BattleMonster	targ;
		bool			close	= _owner.m_manager.m_bSomeoneCloseAttack;

		targ	= getMonster(_uniqId);

		// No attack is issued while someone is in a close attack; the mode then drops to idle.
		if(targ != null && !close)
		{
			// A ground close-remote owner facing a sky target sends a remote action instead of
			// melee.
			bool cond = targ.m_bTacticalSky && _owner.m_bTacticalGround && _owner.m_bCloseRemote;

			// 地対空のリモート攻撃
			if(cond)
			{
				_request.setActionRemote(_uniqId);
			}
			else
			{
				_request.setActionAttack(_uniqId);
			}

			// The approach on the same target continues after the hit, and _attacked stays true
			// until resetAttacked clears it.
			setMode(MODE_APPROACH, _uniqId);

			_attacked = true;

			return true;
		}
		setMode(MODE_NONE, 0);
		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	リモート攻撃
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doRemoteAttack()
	{
		BattleMonster	targ;
		bool			close	= _owner.m_manager.m_bSomeoneCloseAttack;

		targ	= getMonster(_uniqId);

		// Uses the same close-attack gate and follow-up as doAttack, but always requests a remote
		// action.
		if(targ != null && !close)
		{
			_request.setActionRemote(_uniqId);
			setMode(MODE_APPROACH, _uniqId);

			_attacked = true;

			return true;
		}
		setMode(MODE_NONE, 0);

		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	荷物への攻撃
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doAttackCarriage()
	{
		CreatureCarriage	targ;

		targ	= _owner.m_manager.getCarriage();

		// With no carriage the mode ends. An unfinished delay returns false and keeps the current
		// mode for the next turn.
		if(targ == null)
		{
			setMode(MODE_NONE, 0);
			return false;
		}

		// 攻撃のDelay終了待ち
		if(_owner.m_aiProf.isDelayCountWaiting())
			return false;

		// Each carriage attack also sets a damage flag with no power-up on the request.
		_request.setActionAttackCarriage();
		_request.setDamage(true, CreatureManager.POWUP_NONE);
		_attacked = true;

		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	逃げフラグ設定
	*/
	//----------------------------------------------------------------------------
	public virtual void setEscape(bool res)
	{
		// Escape mode carries no target; the flag decides what doEscape passes to the request.
		setMode(MODE_ESCAPE, 0);
		_escape_flag = res;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	逃げ or 玉砕
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doEscape()
	{
		// Always reports that an action was issued.
		_request.setActionEscape(_escape_flag);
		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	陣形保持
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doNothing()
	{
		// Carriage-seeking owners check their horizontal distance to the carriage before holding
		// formation. Within range they switch to carriage approach and return false without a
		// formation request.
		if(_config.m_searchCarriage)
		{
			// 敵荷物への接近
			// 荷物が近くに来たら、接近する
			float dist;
			bool res = _owner.m_bTacticalRemote;

			if(_owner.m_bCloseRemote)
			{
				res = true;
			}

			// 人 ⇔　人を基準にすると、真正面にいる時に荷物へ戻れなくなるため、
			// ⇔荷物へ接近で、混戦から退避できるよう、調整
			dist = _owner.getXDistanceFromCarriage();
			var searchDist = _searchDistance;

			// For remote and close-remote owners the radius is scaled by AI_REMOTE_CARRIAGE_ADJUST
			// and then floored at AI_MIN_CARRIAGE_DIST.
			if(res)
			{
				// リモート攻撃できる際は、半分くらい近づいて攻撃していたため、
				// 修正.
				searchDist *= AIConfigData.AI_REMOTE_CARRIAGE_ADJUST;

				// リモートモンスターがある一定より近づいてこない問題
				if(searchDist < AIConfigData.AI_MIN_CARRIAGE_DIST)
				{
					searchDist = AIConfigData.AI_MIN_CARRIAGE_DIST;
				}
			}

			if(dist < searchDist)
			{
				setMode(MODE_APPROACH_CARRIAGE, UNIQID_CARRIAGE);
				return false;
			}
		}
		_request.setActionFormation();
		return true;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	リトライ指定
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doRetryAttack()
	{
		BattleMonster targ;
		// Target search needs m_searchTarget, an attack command and no CHARM; without all three
		// the AI drops to idle.
		bool doSear = _config.m_searchTarget;

		// 状態変化攻撃しかしない
		if (!isAttackCommand())
		{
			doSear = false;
		}

		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			doSear = false;
		}

		// ターゲットサーチは行わない
		if(!doSear)
		{
			setMode(MODE_NONE, 0);
			return false;
		}

		System.Collections.ArrayList targets = _owner.m_manager.m_aiManager.getEnemyMonsters(_owner);
		// The nearest search runs first even when a tapped target is used, because it refreshes
		// the cached distances and _sel_neartarget that selectAimedTargets and getAIAlert read.
		targ		= selectNearestTargets(targets);

		// In PvP neither the tap nor the alert path applies, so the AI always ends idle here.
		if(!_owner.isPVP())
		{
			int alert;

			// Tap指定されたら、先にそっち
			BattleMonster neartarg = selectAimedTargets(targets);

			// A tapped target, or else the nearest target just selected, starts an approach at
			// once.
			if(neartarg != null)
			{
				setAttackApproach(neartarg);
				return doAttackApproach();
			}
			else
			{
				// 近い敵をAlert判定にかける⇒敵が近いから攻撃モードに入る
				alert	= getAIAlert(targ);
				if(alert == ALERT_RED)
				{
					setAttackApproach(targ);
					return doAttackApproach();
				}
			}
		}

		setMode(MODE_NONE, 0);
		return false;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	スキルを使う
	*/
	//----------------------------------------------------------------------------
	protected virtual bool doUseSkill()
	{
		// Once the delay has run out, the parked skill is re-decided through simulation. While the
		// delay is still running, the AI holds MODE_SKILL_WAIT and requests a fight action.
		if(!_owner.m_aiProf.isDelayCountWaiting())
		{
			BattleMonster targ;
			SkillBase skl;
			bool doSkip;
			bool cond = true;

			// A true result means makeDecisionSkillListAll already issued a skill request, so the
			// turn ends with a fresh delay.
			doSkip = makeDecisionSkillList(_wait_Skill);
			if (doSkip)
			{
				setMode(MODE_NONE, 0);
				_owner.m_aiProf.startDelayCount();

				// 戦闘スキップしたため、終了判定
				return true;
			}
				
			// A cleared _decisionSkillFlag (no usable simulation, or a tapped target to chase)
			// sends the AI back to target search.
			if (!_decisionSkillFlag)
			{
				// 次の探索
				return doRetryAttack();
			}

			// Only in MODE_SKILL_WAIT is the parked request re-issued and re-validated. In any
			// other mode cond stays true and the AI just returns to idle.
			if(_mode == MODE_SKILL_WAIT)
			{
				_request.setActionSkill(_wait_SkillUniqId, _wait_Skill);

				skl		= _request.m_skill;
				targ	= getMonster(_request.m_targetId);

				// あやしいチェック（失敗に設定して...）
				cond = false;
				if(skl != null)
				{
					// 正しい対象を探しているか
					if(targ != null && isValidEnemyForSkill(targ, skl) && canTargetSkillType(skl, targ))
					{
						cond = true;
					}

					// 対象が特殊層ぼ場合で、まだ居なかったら
					// (ex.まとあ魔法陣に最初のタップが反応しない場合)
					if(!skl.m_bNeedTarget)
					{
						// A skill that needs no target passes when its division search finds
						// anyone, even if the stored target failed.
						System.Collections.ArrayList targets = skl.searchBoundMonsterDivision();
						if(targets.Count > 0)
						{
							cond = true;
						}
					}
				}
			}

			if(!cond)
			{
				return doRetryAttack();
			}

			setMode(MODE_NONE, 0);
			_owner.m_aiProf.startDelayCount();
			return cond;
		}

		// The mode keeps the parked target id, so the wait carries over to the turn when the delay
		// ends.
		setMode(MODE_SKILL_WAIT, _wait_SkillUniqId);
		_request.setActionFight();

		return true;
	}

	public virtual int retryDecisionSkill(SkillBase skill)
	{
		bool doSkip;
		// Simulates only the given skill, skipping the decision-skip check, and returns the chosen
		// target id, or -1 when nothing was issued.
		doSkip = makeDecisionSkillListAll(skill, true);
		_decisionSkillList = null;
		if(!doSkip)
		{
			return -1;
		}
		return _wait_SkillUniqId;
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	戦闘スキップの結果リストを作る
	*/
	//----------------------------------------------------------------------------
	protected virtual bool makeDecisionSkillList(SkillBase skill)
	{
		bool skip;
		skip = makeDecisionSkillListAll(skill, false);
		// The simulation list is cleared after each decision, so entries never carry over to the
		// next one.
		_decisionSkillList = null;
		return skip;
	}

	protected virtual bool makeDecisionSkillListAll(SkillBase skill, bool skipSkillChange)
	{
		// スキル変更が起こらない
		int cate;
		System.Collections.ArrayList aSkill = _owner.getAvailableSkillAry();
		SkillSimulationInfo maxinfo = new SkillSimulationInfo();

		// The flag starts true and is cleared only when no simulation qualifies or a tapped target
		// must be chased. doUseSkill reads it when this method returns false.
		_decisionSkillFlag = true;

		cate = skill.m_skillParam.m_category;

		// Skills in _isDecisionSkip, unless sealed, are not simulated; false comes back with the
		// flag still true.
		if (!skipSkillChange)
		{
			// 毒耐性が110%まであがったら、110%のままになる。毒耐性(lv10) の仕様
			// 味方⇒METでスキルを選択した場合、200回復が発動しない（満値回復）⇒スキップ才素しないように
			if(_isDecisionSkip(skill) && !_isSeal(skill))
			{
				return false;
			}
		}

		// 敵に戦闘スキップを抑えてもらう
		if(_owner.m_bDivEnemy && !_owner.isPVP())
		{
			// setPlayerResistSkip brackets the simulations for enemy-side owners outside PvP and
			// is switched off again right after them.
			_owner.m_manager.m_aiManager.setPlayerResistSkip(true);
		}

		// 測定
		_decisionSkillList = new System.Collections.ArrayList();

		if(skipSkillChange)
		{
			addDecisionSkillList(skill);
		}
		else
		{
			// Every available skill in the parked skill's category is simulated, so a
			// same-category alternative can replace it.
			foreach(SkillBase targSkill in aSkill)
			{
				if(targSkill.m_skillParam.m_category != cate)
					continue;

				addDecisionSkillList(targSkill);
			}
		}

		if(_owner.m_bDivEnemy && !_owner.isPVP())
		{
			_owner.m_manager.m_aiManager.setPlayerResistSkip(false);
		}

		if(_decisionSkillList.Count == 0)
		{
			_decisionSkillFlag = false;
			return false;
		}

		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			// Under CHARM a random simulated entry is issued without any scoring.
			int findNum = ZnRandom.globalInstance().getRange16(0, _decisionSkillList.Count - 1);
			maxinfo = _decisionSkillList[findNum] as SkillSimulationInfo;
			_wait_Skill = maxinfo.parent;
			_wait_SkillUniqId = maxinfo.targetId;

			_request.setActionSkill(_wait_SkillUniqId, _wait_Skill);
			return true;
		}

		// 一番点数の低かったスキルを探す（選別には vsHp を使うため）
		maxinfo.parent = skill;
		// The starting candidate is a fresh SkillSimulationInfo carrying the parked skill and
		// target, replaced whenever compare returns true.
		maxinfo.targetId = _wait_SkillUniqId;
		foreach(SkillSimulationInfo info in _decisionSkillList)
		{
			if(maxinfo.compare(info))
				maxinfo = info;
		}

		// 強化スキルかどうかだけ判断してあり、元々自分がタゲられるスキルだったので、変更
		// 条件1: 前提 (現在のモードがMODE_GathtAndAttackであり、)
		// 条件2: (現在の技と次の技が)「攻撃系だった」か「回復系」の場合
		// 条件3: 対象生存状態で
		// 条件4: エフェクトが起動したら
		if(_isChangeTarget(maxinfo))
		{
			// With a tapped target, only entries aimed at it are compared, and the first such
			// entry seeds the best.
			int aimId = _owner.m_aiProf.m_targetId;
			bool res = true;

			foreach(SkillSimulationInfo info in _decisionSkillList)
			{
				if(info.targetId == aimId)
				{
					if(res)
					{
						maxinfo = info;
						res = false;
					}
					else
					{
						if(maxinfo.compare(info))
							maxinfo = info;
					}
				}
			}

			// 射程と当たり判定に引っかかることー⇒再度 doRetryAttack で絞る
			if(aimId != maxinfo.targetId && isAttackCommand())
			{
				// If no entry hits the tapped target, the command is an attack command, and the
				// tapped monster is in an attackable layer, the decision is dropped so that
				// doUseSkill searches again.
				var tm = _owner.m_manager.getMonster(aimId);
				if(_owner.isAttackableTacticalForm(tm))
				{
					_decisionSkillFlag = false;
					return false;
				}
			}
		}

		// The winning skill and target replace the parked pair and are sent as the request.
		_wait_Skill = maxinfo.parent;
		_wait_SkillUniqId = maxinfo.targetId;
		_request.setActionSkill(_wait_SkillUniqId, _wait_Skill);

		return true;
	}

	protected bool _isChangeTarget(SkillSimulationInfo maxinfo)
	{
		// 自分優先でなければ、上記の処理を行う
		int tgtId = _owner.m_aiProf.m_targetId;
		// Retargeting needs a tapped target and an attack or absorb skill other than id 257.
		if(tgtId == BattleParam.UNIQID_NULL)
		{
			return false;
		}

		int cate = (maxinfo.parent.m_skillParam.m_category);
		if(cate != SkillParam.CATE_DB_ATTACK0 && cate != SkillParam.CATE_ABSORB)
		{
			return false;
		}

		if(maxinfo.parent.m_skillParam.m_id == 257)
		{
			return false;
		}

		return true;
	}

	// @Short目 戦闘スキップを発動しないスキルかどうか
	protected bool _isDecisionSkip(SkillBase skill)
	{
		// Skill ids 130, 245 and 249 are not simulated; 130 and 249 also score targets randomly in
		// calcSkillPoint.
		switch(skill.m_id)
		{
			case 130:
			case 245:
			case 249:
				return true;
		}

		return false;
	}

	// @Short目 回復評価を行わないスキルかどうか
	protected bool _isHealSkip(SkillBase skill)
	{
		switch(skill.m_id)
		{
			// The six Mahouzin skills get a base of 0 in getSkillEvalBasePoint when no ally is in
			// danger.
			case AISkills.Mahouzin0:
			case AISkills.Mahouzin1:
			case AISkills.Mahouzin2:
			case AISkills.Mahouzin3:
			case AISkills.Mahouzin4:
			case AISkills.Mahouzin5:
				return true;
		}

		return false;
	}

	protected virtual void addDecisionSkillList(SkillBase skill)
	{
		// @Short目 封じ対策
		if(_isSeal(skill))
			return;

		System.Collections.ArrayList targets;
		bool hitcheck, single;

		// 敵に邪魔されて増えないように
		// 上記もんだいがおきても、治療されない場合があった ⇒ スキルが未実行になる場合は実行キャンセル
		// さらに問題発生 checkSkillCasting
		if(_config.m_denyMultiSkillAttack)
		{
			// Under m_denyMultiSkillAttack, multi-target rival attacks are not simulated while the
			// owner's side reports a skill cast in progress.
			int category = skill.m_skillParam.m_category;
			if(	category == SkillParam.CATE_DB_ATTACK0 &&
				skill.isBoundTargetPlural() && skill.isBoundRival()	&&
				_owner.m_manager.m_aiManager.checkSkillCastingDivision(_owner.m_bDivPlayer))
			{
				return;
			}
		}

		// 対象が指定済み（まとあ魔法陣等）
		hitcheck = true;

		// 択一坐標で範囲が指定されていない場合
		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			// Under CHARM, simulations are kept even when they hit nothing.
			hitcheck = false;
		}

		switch(skill.m_skillParam.m_bound)
		{
			case SkillParam.BOUND_MYSELF:	// 自分とのやりとり（自分）
			case SkillParam.BOUND_DEPEND:	// 自身とパーティメンバー（全員）
				targets	= skill.searchBoundMonster(_owner, null);
				break;

			default:
				targets	= skill.searchBoundMonsterDivision();
				break;
		}

		// bSingle marks results from a skill whose bound search returned exactly one monster.
		single = (targets.Count == 1);

		foreach(BattleMonster targ in targets)
		{
			addDecisionSkillListByTarget(skill, targ, hitcheck, single);
		}
	}

	/// <summary>
	/// Monsters for which checkSkillCasting reports true are skipped before any simulation.
	/// </summary>
	protected virtual void addDecisionSkillListByTarget(SkillBase skill, BattleMonster enemy, bool hitcheck, bool single)
	{
		// @Short目 邪魔されたらキャンセルする対策
		if (_owner.m_manager.m_aiManager.checkSkillCasting(enemy))
		{
			return;
		}

		SkillSimulationInfo tgtinfo;

		// スキル詠唱をチェックした場合、
		// 別対象で同じ技の結果が必要になった場合に
		// 無限ループが発生する場合があるため、スキップ対象に積む。
		enemy.m_manager.m_battleParam.m_bCalcSimulate = true;
		tgtinfo	= skill.simulation(enemy);
		enemy.m_manager.m_battleParam.m_bCalcSimulate = false;
		// A null simulation adds nothing; with hitcheck on, only results with at least one hit are
		// kept.
		if(tgtinfo != null)
		{
			tgtinfo.bSingle = single;

			if(hitcheck)
			{
				// 当たり判定をチェック
				if(tgtinfo.hitNum > 0)
				{
					_decisionSkillList.Add(tgtinfo);
				}
			}
			else
			{
				_decisionSkillList.Add(tgtinfo);
			}
		}
	}

	protected virtual bool getChangeTargetFlag()
	{
		// Target switching follows the config, except under CHARM, where it is always off.
		bool res = _config.m_changeTarget;

		// 向かって突っ込むので、ターゲット変更処理なし
		if(_owner.isCondition(CreatureCondition.CHARM))
		{
			res = false;
		}

		return res;
	}

	//------------------------------------------------
	//
	protected virtual bool getUseSkillFlagInApproach()
	{
		int rand, rate;
		// While _dotime is below 2 (the first act since the last setMode) this returns true. After
		// that it depends on a draw below m_adjustApproachSkillRate; a rate of 30 passes draws 0
		// to 29.
		bool res = false;

		// [1回目の行動]は特殊スキルを入れない
		if(_dotime < 2)
		{
			res = true;

		}
		else
		{
			rate		= _config.m_adjustApproachSkillRate;
			rand		= ZnRandom.globalInstance().getRange16(0, 99);
			if(rand < rate)
			{
				res = true;
			}
		}
		return res;
	}

	//-----------------------------------------------------------------------
	/*
		@brief	スキル適応可能なUniqIdか
	*/
	protected virtual bool isValidEnemyForSkill(BattleMonster target, SkillBase skill)
	{
		// Revive skills need a revivable target; all others need m_bAlive, not the targettable
		// flag that the selectors check.
		int cat = skill.m_skillParam.m_category;
        switch(cat)
        {
	        case SkillParam.CATE_DB_REVIVE:
				if(target.m_bRevivable)
				{
					return true;
				}
				break;
	        default:
				if(target.m_bAlive)
				{
					return true;
				}
				break;
        }
		return false;
	}

	//-----------------------------------------------------------------------
	/*
		@brief	回復とか、補助系を使い分けるキャラか？
	*/
	protected virtual bool isSpecialHealCharacter()
	{
		// Enemy-side owners outside PvP never qualify; otherwise only the listed species ids do.
		if(_owner.m_bDivEnemy && !_owner.isPVP())
		{
			return false;
		}

		int innerId = _owner.m_profMons.m_speciesId;
		switch (innerId)
		{
			case AISpeciesEntry.MetoNPCPriest4:
			case AISpeciesEntry.MetoNPCPriest5:
			case AISpeciesEntry.MetoNPCPriest6:
			case AISpeciesEntry.MetoNPCWizard5Uniq:
			case AISpeciesEntry.MetoNPCKnight6:
			case AISpeciesEntry.PinkHat:
			case AISpeciesEntry.GreenHat:
				return true;
		}
		return false;
	}

	//-----------------------------------------------------------------------
	/*
		@brief	回復とか、補助系の場合、使う直前で待機が入る
	*/
	protected virtual bool updateWaitForHealCharacter(SkillBase skill)
	{
		// Only heal skills, under the heal command, on a listed species qualify.
		if(skill.m_skillParam.m_category != SkillParam.CATE_DB_HEAL ||
			_owner.m_aiProf.m_aiCommand != AIConsts.AI_COM_HEAL ||
			!isSpecialHealCharacter())

		{
			return false;
		}

		// The delay count is capped at 0.17 of the attack delay: an attack delay of 60 gives a cap
		// of 10.2, so a count of 30 drops to 10.2 while a count of 5 is kept.
		float sec = AScomp.toFloat(_owner.m_status.m_attackDelay) * 0.17f;

		if(_owner.m_aiProf.m_delayCount > sec)
		{
			_owner.m_aiProf.m_delayCount = sec;
		}
		return true;
	}

	public bool isAttackCommand()
	{
		// The normal and heal commands count as non-attack while getExistAttackerEnemy reports
		// true for the owner's m_bDivEnemy flag. Every other command, GanGan and escape included,
		// counts as attack.
		switch(_owner.m_aiProf.m_aiCommand)
		{
			case AIConsts.AI_COM_NORMAL:
			case AIConsts.AI_COM_HEAL:
				// 状態変化付与が見えたら、消しにいく
				// 種付けが見えたら消しにいく
				if(_owner.m_manager.m_aiManager.getExistAttackerEnemy(_owner.m_bDivEnemy))
				{
					return false;
				}
				break;
		}

		return true;
	}

	//----------------
	//戦闘開始したか
	//----------------
	public virtual bool isBeforeEnemyEncount()
	{
		// AIが正常に動かなくて初期状態のままなのに、ドメイン振る舞いだけ無効にすると
		// 永遠に戦闘が発生しないので、
		// isPVP はデバッグ用に、戦闘警戒がでたままでも戦闘が発生するようにしている
		if(_owner.m_bDivEnemy && !_bEnemyEncount && !_owner.isPVP())
		{
			// True only for enemy-side owners outside PvP whose _bEnemyEncount is still false.
			// reset() clears the flag, and setAttackApproach or enableEnemyAI sets it.
			return true;
		}
		return false;
	}
}
