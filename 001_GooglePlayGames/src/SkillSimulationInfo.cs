/// シミュレーション情報
public class SkillSimulationInfo {
	/// <summary>
	/// These fields hold the totals gathered from one skill's simulation over its targets;
	/// calcRatio turns some of them into per-MP ratios, and compare decides whether another record
	/// beats this one.
	/// </summary>
	public int	prioValue;			/// 扱い上の優先度
	public int	hitNum;				/// 命中数

	/// <summary>
	/// calcRatio sets this to hitNum per needed MP; it stays 0 when hitNum is 0.
	/// </summary>
	public float	ratioHitNum;	/// Weighted Hitrate

	public int	killNum;			/// 倒すことの出来るキャラの数
	public int	reviveNum;			/// 復活呪文により回復したキャラの数
	public int	skyTargetNum;		/// 空飛ぶキャラにヒットした数
	public int	totalDamageHp;		/// HPへの総ダメージ値
	public int	totalDamageMp;		/// MPへの総ダメージ値
	public int	totalHealHp;		/// 総HP回復値(タゲが味方全員で切り分けない場合)
	public int	totalHealMp;		/// 総MP回復値(タゲが味方全員で切り分けない場合)

	/// <summary>
	/// calcRatio writes this as the sum of totalHealHp and totalHealMp.
	/// </summary>
	public int	totalHealHpMp;		/// 総HP回復値(タゲが味方全員で切り分けない場合)、総MP回復値(タゲが味方全員で切り分けない場合)
	public float ratioHealHpMp;		/// 加重平均化したHP、MP回復値

	public int	totalHp;			/// 標的の総工ネルギー
	public int	conditionValue;		/// 状態異常値
	public int	reflectNum;			/// リフレクト指定した対象の数
	public int	refDamageHp;		/// リフレクト指定した対象に総HPダメージを与える場合のダメージ値
	public int	refConditionNum;	/// リフレクト指定した対象に与える場合の状態異常できるかどうか？
	public int	absorbNum;			/// 吸収の対象の数
	public int	absorbHealHp;		/// 吸収の対象のヒール量
	public float	ratioDamageHp;	/// 加重平均化した、HPダメージ総数
	public int      targetId;       /// 標的のモンスターID
	/// <summary>
	/// When true, compare does not drop an attack or mixed record just because it hits reflecting
	/// or absorbing targets.
	/// </summary>
	public bool     bSingle;        /// For Target Outbreak/Tao
	/// <summary>
	/// Must be set before calcRatio or compare; while it is null, calcRatio writes nothing and
	/// compare returns false.
	/// </summary>
	public SkillBase parent;		/// スキルの所持者(スキルの属性を考慮して判断するために使用)
	
	public SkillSimulationInfo() {
		prioValue      = 0;
		hitNum         = 0;
		killNum        = 0;
		reviveNum      = 0;
		skyTargetNum   = 0;
		totalDamageHp  = 0;
		totalDamageMp  = 0;
		totalHealHp    = 0;
		totalHealMp    = 0;
		totalHealHpMp  = 0;
		reflectNum     = 0;
		refDamageHp    = 0;
		refConditionNum= 0;
		absorbNum      = 0;
		absorbHealHp   = 0;
		totalHp        = 0;
		conditionValue = 0;
		ratioDamageHp  = 0.0f;
		ratioHitNum    = 0.0f;
		ratioHealHpMp  = 0.0f;
		targetId       = 0;
		
		parent         = null;
		bSingle        = false;
	}

	/// <summary>
	/// Ratios are written only when parent is set and its calcNeedMp is at least 1; a zero total
	/// leaves its ratio unchanged.
	/// </summary>
	public void calcRatio() {
		if (parent == null) return;	// 異常データ

		float needMp = parent.calcNeedMp();
		if (needMp < 1) return;		// バグ回避

		// Example: 3 hits with a 6 MP cost give ratioHitNum 0.5.
		if (hitNum != 0) ratioHitNum = ((float)hitNum / needMp);

		if (totalDamageHp != 0) ratioDamageHp = ((float)totalDamageHp / needMp);

		totalHealHpMp = totalHealHp + totalHealMp;
		if (totalHealHpMp != 0) ratioHealHpMp = ((float)totalHealHpMp / needMp);
	}

	/// 比較
	/// <param name="info">比較対象</param>
	/// <returns>情報自分の方が有効か</returns>
	public bool compare(SkillSimulationInfo info) {
		// Returns true when info is the better choice than this record; a record without a parent
		// never gives way.
		if(parent == null) {
			return	false;		// 異常データ
		}

		// 明らかにおかしい場合
		if(info.prioValue > this.prioValue) {	// 優先度が変わればそっち優先
			// A higher priority in info wins outright, and a positive priority here beats any
			// lower one in info; equal priorities, or a non-positive one here, fall through to the
			// category rules.
			return	true;
		} else if(this.prioValue > 0 && info.prioValue < this.prioValue) {
			return	false;
		}
		
		// 判断アルゴリズム変更にともなうバグ対応
		// ケイディアの宝玉や光の波動、闇の衣みたいな複数全体系は
		// 本来土の系統では使わない特殊スキルなので、
		// 優先Checkを入れることで劇的に効果が変わってしまう。
		// ここでは一部例外処理を施し、修正を行う。
		// ケイディア:	killNumが増えてくるので
		// 光の波動:	conditionValue判断で致命的な問題は出てこない
		// 闇の衣は誰にも使ったことが無いので全く状態をつかめない
		switch(parent.m_skillParam.m_category) {
		// 攻撃系
		case BattleDefine.SKILL_CATEGORY_ATTACK:
			// 倒せる数
			if(info.killNum > this.killNum) {
				// Attack skills compare kills first; when kills are equal, a non-single info that
				// hits reflecting or absorbing targets leaves the comparison and this record is
				// kept.
				return true;
			} else if(info.killNum == this.killNum) {
				// 反射・吸収の対象がいる場合は判断から除外
				if(!info.bSingle && (info.reflectNum > 0 || info.absorbNum > 0)) { break;}
				// Next come targets in the air, then the damage totals.
				if(info.skyTargetNum > this.skyTargetNum) {
					return true;
				} else if(info.skyTargetNum == this.skyTargetNum) {
					// 総ダメージ値
					if(info.totalDamageHp > this.totalDamageHp) {
						return true;
					} else if(info.totalDamageMp > this.totalDamageMp) {
						// MP damage is checked only when info does not win on HP, so more MP
						// damage wins even when info deals less HP damage.
						return true;
					} else if(info.totalDamageHp == this.totalDamageHp) {
						// 重みHPダメージ合計数
						if(info.ratioDamageHp > this.ratioDamageHp) {
							return true;
						} else if(info.ratioDamageHp == this.ratioDamageHp) {
							// 相手のHPが低くなるスキル優先
							if(info.totalHp < this.totalHp) {
								// Last tie break: with equal HP damage and an equal ratio, the
								// skill whose targets hold less total HP wins.
								return true;
							}
						}
					}
				}
			}
			break;
		// 補助系
		case BattleDefine.SKILL_CATEGORY_SUPPORT:
			//ヒット数
			if(info.hitNum > this.hitNum) {
				// Support skills compare hits, then the combined heal total, then healing per MP.
				return true;
			} else if(info.hitNum == this.hitNum) {
				// 回復量
				if(info.totalHealHpMp > this.totalHealHpMp) {
					return true;
				} else if(info.totalHealHpMp == this.totalHealHpMp) {
					// 重み回復量
					if(info.ratioHealHpMp > this.ratioHealHpMp) {
						return true;
					}
				}
			}
			break;
		// 状態異常系
		case BattleDefine.SKILL_CATEGORY_CONDITION:
			// Condition skills compare the condition score, then hits, then hits per MP.
			if(info.conditionValue > this.conditionValue) {
				return true;
			} else if(info.conditionValue == this.conditionValue) {
				// ヒット数
				if(info.hitNum > this.hitNum) {
					return true;
				} else if(info.hitNum == this.hitNum) {
					// 重みヒット数
					if(info.ratioHitNum > this.ratioHitNum) {
						return true;
					}
				}
			}
			break;
		// 攻撃+状態異常系
		case BattleDefine.SKILL_CATEGORY_MIXED:
			// 反射・吸収の対象がいる場合は判断から除外
			if(!info.bSingle && (info.reflectNum > 0 || info.absorbNum > 0)) { break;}

			// Mixed skills apply the same reflect and absorb exclusion as attacks before the
			// condition cascade.
			if(info.conditionValue > this.conditionValue) {
				return true;
			} else if(info.conditionValue == this.conditionValue) {
				// ヒット数
				if(info.hitNum > this.hitNum) {
					return true;
				} else if(info.hitNum == this.hitNum) {
					// 重みヒット数
					if(info.ratioHitNum > this.ratioHitNum) {
						return true;
					}
				}
			}
			break;
		// 復活系
		case BattleDefine.SKILL_CATEGORY_GHOST:
			// ケイディアの宝玉は最優先にする
			if(parent.m_skillParam.m_id == (int)BattleTable.SPSKILL_ID.SPSKILL_KAIDIAHOUGYOKU) {
				// The id check uses this record's parent, so when this record belongs to that
				// skill, info is reported as better as soon as it passes the priority check.
				return true;
			}
			// 復活させられる数
			if(info.reviveNum > this.reviveNum) {
				// Otherwise info wins only by reviving more targets.
				return true;
			}
			break;
		// 反射系
		case BattleDefine.SKILL_CATEGORY_REFLECT:
			// 無害対象、反射ターゲットが存在する可能性があるので、その判定は除く
			
			//ヒット数
			if(info.hitNum > this.hitNum) {
				// Reflect skills compare hits, then hits per MP.
				return true;
			} else if(info.hitNum == this.hitNum) {
				// 重みヒット数
				if(info.ratioHitNum > this.ratioHitNum) {
					return true;
				}
			}
			break;
		// それ以外
		default:
			break;
		}

		// Any category without a winning rule, including a tie at every step, keeps this record.
		return false;
	}
}
