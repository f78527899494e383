/*
 * Drives the AI of every creature in a battle each frame, taking its lists from a CreatureManager.
 * When enabled, control() asks each creature's AIProfile to think, forwards any accepted request
 * to the creature, and manages its action delay and retry count. Every _preCalcMax frames it also
 * tallies per-side facts (attack skills, low-HP count, airborne count, head count, attackers),
 * which the getters return, with enemyFlag picking the side. Forced config entries are recorded so
 * that AIProfile.setAIType can apply them to newly created think objects.
 */
using System.Collections;


/// <summary>
/// AI全般
/// </summary>

public class AIManager2 {
	//*.AIConfigData.csに記載した変数を強制的に上書き
	//configid
	public const int	FORCE_CONFIG_SEARCH_CARRIAGE = 1;

	
	//変数
	private CreatureManager _cman;
	/// <summary>
	/// While false, control() does nothing at all.
	/// </summary>
	private bool _bEnable;
	/// <summary>
	/// Kept in step with _aForceConfigValue: index i of each list forms one entry, and only
	/// addForceConfig appends to them.
	/// </summary>
	private ArrayList _aForceConfig;
	private ArrayList _aForceConfigValue;

	/// <summary>
	/// Counts up by elapsed progress frames; the enemy side is tallied when it is 0 and the player
	/// side when it reaches _preCalcMax.
	/// </summary>
	private int _preCalcCount;
	private int _preCalcMax;
	private bool _bExistAttackSkillEnemy;
	private bool _bExistAttackSkillPlayer;
	private bool _bExistFIBreathSkillEnemy;
	private bool _bExistFIBreathSkillPlayer;
	private int _lifeWarningEnemy;		//敵兵数の中で、HPが危険な赤ゲージの者の数。ほとんど無効情報。
	private int _lifeWarningPlayer;
	private int _numSkyEnemy;			//敵兵数の中で、滞空している兵の数。最後に敵が1体になったとき、その1体が落ちるか落ちないか見るのに使う。
	private int _numSkyPlayer;
	private int _numEnemy;				//敵の人数
	private int _numPlayer;
	private bool _bExistAttackerEnemy;
	private bool _bExistAttackerPlayer;
	private bool _bExistAttackerMonster;

	private bool _bStadiumMode;

	
	private bool _bPlayer_lastflag;
	private bool _bEnemy_lastflag;
	
	private int _player_reviveId;
	private int _enemy_reviveId;
	
	
	
	
	//メソッド
	public AIManager2(CreatureManager cman) {
		_cman = cman;
		
		_bEnable = false;
		_aForceConfig = new ArrayList();
		_aForceConfigValue = new ArrayList();
			
		_preCalcCount = 0;
		_preCalcMax = ASutil.Calc15FrameRateTo(8);
		
		_bExistAttackSkillPlayer = false;
		_bExistFIBreathSkillPlayer = false;
		_bExistAttackSkillEnemy = false;
		_bExistFIBreathSkillEnemy = false;
		_bExistAttackerEnemy = true;
		_bExistAttackerPlayer = true;

		_bStadiumMode = false;
	}
	
	public void release() {
		_cman = null;
		_aForceConfig = null;
		_aForceConfigValue = null;
	}
	
	/// <summary>
	/// Order matters: the enemy tally is taken before the creature loop and the player tally after
	/// it. Both tallies use the same set of working fields.
	/// </summary>
	public void control() {
		if ( _bEnable ) {
			ArrayList monsters;
			ArrayList players;
			ArrayList enemies;
			
			monsters = _cman.getMonsterList();
			players = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
			enemies = _cman.getAliveMonsters( (int)DIVISION.ENEMY );
			
			//計算するのは...
			//味方敵のモンスター数
			//スキル攻撃を使える敵がいるかどうか（味方のみ？）
			//体力の少ない敵がいるかどうか（味方のみ？）
			//滞空・空中に敵がいるかどうか（味方のみ？）
			if ( _preCalcCount == 0 ) {
				// preCalcEnemyPower writes its results into the *Enemy fields, so enemy data needs
				// no copy except the attacker flag.
				preCalcEnemyPower(enemies);
				_bExistAttackerEnemy = _bExistAttackerMonster;
			}
			
			//最後のメンバーフラグ
			_bPlayer_lastflag = (players.Count == 1);
			_bEnemy_lastflag = (enemies.Count == 1);
			
			//振りかえり
			_player_reviveId = getReviveMonsterId( (int)DIVISION.PLAYER );
			_enemy_reviveId = getReviveMonsterId( (int)DIVISION.ENEMY );
			
			
			//味方敵をループ
			ArrayList opponents;
			// The full monster list is walked, while opponents come only from the alive lists of
			// each side.
			foreach ( BattleMonster monst in monsters ) {
				int aiaccept = monst.m_aiAccept;
				bool bAIActived;
				
				// m_aiAccept values 0 and 1 go through the profile's own thinking. Any other value
				// only lets a pending pre-chant skill use up the delay.
				if ( aiaccept == 0 || aiaccept == 1 ) {
					//各モンスターのAIactive状態
					if (monst.m_bDivPlayer) {
						opponents = enemies;
					}
					else {
						opponents = players;
					}
					
					// update returns false when the profile has no think object. The profile's
					// getRequest returns null only in that case, so req below is never null.
					bAIActived = monst.m_aiProf.update( opponents );
					if ( bAIActived ) {
						//AIActiveの場合
						
						//取得
						AIRequestData req = monst.m_aiProf.getRequest();
						//要求
						monst.setRequstAction( req );
						//回数リセット
						monst.m_aiProf.controlAttacked();
						
						//行動状態チェック
						switch ( req.m_action ) {
						// Actions 5, 6, 9 and 10 keep the creature active, and 7 does as well with
						// the start flag cleared. Any other action is treated as inactive, even
						// though the request has already been passed to setRequstAction above.
						case 5:
						case 6:
						case 9:
						case 10:
							break;
						case 7:
							//移動系行動では行動開始位置に戻さない
							monst.m_aiProf.m_bActionStart = false;
							break;
						default:
							//未登録は行動せず
							bAIActived = false;
							break;
						}
					}
					
					// When no new action was taken and the delay has run out, the delay is
					// restarted. A creature that is approaching, or that has not met an enemy yet,
					// instead gets half of MONSTER_DELAY_MAX_WAIT, which addDelayCount caps at
					// m_attackDelay.
					if ( !bAIActived && !monst.m_aiProf.isDelayCountWaiting() ) {
						//行動ディレイがない
						if ( !monst.m_bApproch && !monst.m_aiProf.isBeforeEnemyEncount() ) {
							//ディレイ開始
							monst.m_aiProf.startDelayCount();
						}
						else {
							//接近している場合、ディレイが読み込まれないように回避
							monst.m_aiProf.addDelayCount( Config.MONSTER_DELAY_MAX_WAIT/2 );
							monst.m_aiProf.m_bActionStart = false;
						}
					}
					
					
					// Set by the think object or left set above; delayZero runs once for it, and
					// the flag is then cleared so it does not repeat next frame.
					if ( monst.m_aiProf.m_bActionStart ) {
						//行動開始位置を移動/やり直すか(zero)
						_cman.delayZero( monst );
						monst.m_aiProf.m_bActionStart = false;
					}
					
					// setNoneDelayMonster sets the retry count to 1, so this block runs once on
					// the next call. In mode 0 a creature with a class-2 trait also has that
					// trait's count reset and its action delay restarted.
					if ( monst.m_aiProf.m_retryCount != 0 ) {
						if ( monst.m_aiProf.m_aiMode == 0 ) {
							//2連撃だったら苦しんでてもインターバルを再起動
							TraitDouble trait = monst.findTraitByClass(2) as TraitDouble;
							if ( trait != null ) {
								trait.resetCount();
								monst.startActionDelay();
							}
						}
						monst.m_aiProf.m_retryCount--;
					}
				}
				else {
					//_aiProfによるAI行動でない場合（追加リクエスト（まほふうじされそうなどのAI割り込み）をチェック）
					if ( monst.m_actionMonsterSkill != null && monst.m_actionMonsterSkill.isPreChant() ) {
						//詠唱可能になったとき
						monst.m_aiProf.addDelayCount( ((-1)*ASutil.GetProgressFrame()) );
						if ( !monst.m_aiProf.isDelayCountWaiting() ) {
							//ディレイがちょうど済んだので行動
							_cman.delayZero( null );	//ディレイZero
							monst.startActionDelay();
						}
					}
				}
			}
			

			// If progress frames advance by 0 the counter stays at 0, and the enemy tally is
			// redone each call.
			_preCalcCount += ASutil.GetProgressFrame();
			if ( _preCalcCount >= _preCalcMax ) {
				// This overwrites the *Enemy fields with player data, which are then copied out.
				// The *Enemy fields are refilled from enemies when the counter is back at 0 on the
				// next call.
				preCalcEnemyPower(players);
				
				_bExistAttackSkillPlayer = _bExistAttackSkillEnemy;
				_bExistFIBreathSkillPlayer = _bExistFIBreathSkillEnemy;
				_lifeWarningPlayer = _lifeWarningEnemy;
				_bExistAttackerPlayer = _bExistAttackerMonster;
				_numPlayer = _numEnemy;
				_numSkyPlayer = _numSkyEnemy;
				
				_preCalcCount = 0;
			}
		}
	}
	
	public bool m_bEnable {
		get { return _bEnable; }
		set {
			_bEnable = value;
			if ( _bEnable ) {}
		}
	}
	
	//ターゲット可能な敵
	public ArrayList getEnemyMonsters(BattleMonster monster) {
		ArrayList	aEnemies;
		if ( monster.m_bDivPlayer ) {
			aEnemies = _cman.getAliveMonsters( (int)DIVISION.ENEMY );
		}
		else {
			aEnemies = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		}
		return aEnemies;
	}
	
	public void noticeEncountEnd() {
		ArrayList monsters = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		foreach (BattleMonster monst in monsters) {
			monst.m_aiProf.resetAI();
		}
	}
	
	/// <summary>
	/// Entries are only appended, never removed or merged.
	/// </summary>
	public void addForceConfig( int configid, int value ) {
		_aForceConfig.Add( configid );
		_aForceConfigValue.Add( value );
	}
	
	/// <summary>
	/// Entries are applied in the order they were added, so for the same config id the last value
	/// added wins. The test is a bit mask, and any nonzero value means true.
	/// </summary>
	public void applyForceConfig(AIConfigData config) {
		int i, count;
		int configid;
		int value;
		
		count = _aForceConfig.Count;
		for ( i = 0;  i < count;  i++ ) {
			configid = AScomp.toInt( _aForceConfig[i] );
			value = AScomp.toInt( _aForceConfigValue[i] );
			
			//configid判定
			if ( ( (configid & FORCE_CONFIG_SEARCH_CARRIAGE) != 0) ) {
				if ( value != 0 ) config.m_searchCarriage = true;
				else  config.m_searchCarriage = false;
			}
		}
	}
	
	public void setAICommand(int aicommand, int division) {
		ArrayList targets;
		
		targets = _cman.getAliveMonsters( division );
		foreach ( BattleMonster monst in targets ) {
			monst.m_aiProf.m_aiCommand = aicommand;
		}
	}

	/// <summary>
	/// aicommand 0 to 5 picks the strategy table with the same index. Any other value falls back to
	/// table 1, the same table as command 1.
	/// </summary>
	public ArrayList getLotteryTable(int aicommand) {
		switch ( aicommand ) {
		case 1:		return AIConfigData.aLotteryTable_ganngann;
		case 0:		return AIConfigData.aLotteryTable_bacchiri;
		case 2:		return AIConfigData.aLotteryTable_inochiwo;
		case 3:		return AIConfigData.aLotteryTable_support;
		case 4:		return AIConfigData.aLotteryTable_senryoku;
		case 5:		return AIConfigData.aLotteryTable_mptsukauna;
		}
		return AIConfigData.aLotteryTable_ganngann;
	}

	/// <summary>
	/// Changes the creatures alive now and also records a forced entry, so think objects created
	/// later through AIProfile.setAIType get the same setting.
	/// </summary>
	public void setConfigSearchCarriage(int division, bool sw) {
		ArrayList targets;
		
		targets = _cman.getAliveMonsters( division );
		foreach ( BattleMonster monst in targets ) {
			monst.m_aiProf.m_AIConfigData.m_searchCarriage = sw;
		}
		// AScomp.toInt turns the bool into the 0 or 1-style value that applyForceConfig compares
		// with 0.
		addForceConfig( FORCE_CONFIG_SEARCH_CARRIAGE, AScomp.toInt(sw) );
	}

	/// <summary>
	/// Unlike setConfigSearchCarriage, nothing is recorded, so only the configs of creatures alive
	/// now are changed.
	/// </summary>
	public void setConfigAllowEscape(int division, bool sw) {
		ArrayList targets;
		
		targets = _cman.getAliveMonsters( division );
		foreach ( BattleMonster monst in targets ) {
			monst.m_aiProf.m_AIConfigData.m_allowEscape = sw;
		}
	}

	public bool getExistAttackSkill(bool enemyFlag) {
		if (enemyFlag) return _bExistAttackSkillEnemy;
		return _bExistAttackSkillPlayer;
	}
	
	public bool getExistFIBreathSkill(bool enemyFlag) {
		if (enemyFlag) return _bExistFIBreathSkillEnemy;
		return _bExistFIBreathSkillPlayer;
	}

	public int getLifeWarningEnemy(bool enemyFlag) {
		if (enemyFlag) return _lifeWarningEnemy;
		return _lifeWarningPlayer;
	}

	public int getNumSkyEnemy(bool enemyFlag) {
		if (enemyFlag) return _numSkyEnemy;
		return _numSkyPlayer;
	}

	public int getNumEnemy(bool enemyFlag) {
		if (enemyFlag) return _numEnemy;
		return _numPlayer;
	}

	public bool getExistAttackerEnemy(bool enemyFlag) {
		if (enemyFlag) return _bExistAttackerEnemy;
		return _bExistAttackerPlayer;
	}

	/// <summary>
	/// Searches the creature's own side, not its opponents, for one whose m_skillSingleTargetId
	/// equals this creature's m_uniqId, and stops at the first match.
	/// </summary>
	public bool checkSkillCasting(BattleMonster monster) {
		ArrayList		targets;
		
		int vsid = monster.m_uniqId;
		
		if (monster.m_bDivPlayer) {
			targets = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		}
		else {
			targets = _cman.getAliveMonsters( (int)DIVISION.ENEMY );
		}
		foreach (BattleMonster monst in targets) {
			if (monst.m_skillSingleTargetId == vsid) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when some alive creature on the chosen side is using a category-0 skill that is bound
	/// to several rivals.
	/// </summary>
	public bool checkSkillCastingDivision(bool isPlayer) {
		ArrayList monsters;
		
		if (isPlayer) {
			monsters = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		}
		else {
			monsters = _cman.getAliveMonsters( (int)DIVISION.ENEMY );
		}
		
		MonsterSkill mskill;
		foreach (BattleMonster monst in monsters) {
			mskill = monst.m_actionMonsterSkill;
			if (mskill != null) {
				SkillBase skill = mskill.m_skill;
				if (skill != null) {
					int cat = skill.m_skillParam.m_category;
					if (cat == 0 &&
					    skill.isBoundTargetPlural() &&
						skill.isBoundRival()) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// The matching creature gets a zero delay and a retry count of 1, which control() uses on its
	/// next call. Each other creature whose delay is already 0 gets a new AIRequestData built for
	/// it.
	/// </summary>
	public void setNoneDelayMonster( BattleMonster monster ) {
		ArrayList targets;
		
		int vsid = monster.m_uniqId;

		targets = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		targets.AddRange( _cman.getAliveMonsters( (int)DIVISION.ENEMY ) );
		foreach (BattleMonster monst in targets) {
			if (monst.m_uniqId == vsid) {
				monst.m_aiProf.m_delayCount = 0;
				monst.m_aiProf.m_retryCount = 1;
			}
			else {
				if (monst.m_aiProf.m_delayCount == 0) {
					monst.setRequstAction( new AIRequestData(monst) );
				}
			}
		}
		
		// Runs after the delays have been reset, and is called on the given creature's own
		// manager.
		monster.m_manager.execDouble( monster.m_uniqId );
	}
	
	public bool isLastMember(bool enemyFlag) {
		if (enemyFlag) return _bEnemy_lastflag;
		return _bPlayer_lastflag;
	}
	
	public int getReviveId(bool enemyFlag) {
		if (enemyFlag) return _enemy_reviveId;
		return _player_reviveId;
	}

	public bool m_bStadiumMode {
		set { _bStadiumMode = value; }
		get { return _bStadiumMode; }
	}

	public void setPlayerResistSkip(bool sw) {
		ArrayList	players;
		players = _cman.getAliveMonsters( (int)DIVISION.PLAYER );
		
		foreach (BattleMonster monst in players) {
			monst.m_bSkipResistSimulation = sw;
		}
	}
	
	//振りかえりアイディを取得
	private int getReviveMonsterId(int division) {
		// Returns -1 when no creature can be revived. Because the test is strictly greater, the
		// first creature wins a tie, so levels 5, 8, 8 give the id of the first level-8 creature.
		int monstid = -1;
		int revlevel = -1;
		ArrayList monsters;
		
		monsters = _cman.getRevivableMonsters(division);
		foreach ( BattleMonster monst in monsters ) {
			if ( monst.m_level > revlevel ) {
				revlevel = monst.m_level;
				monstid = monst.m_uniqId;
			}
		}
		return monstid;
	}
	
	/// <summary>
	/// Resets and then fills the *Enemy fields from whatever list it is given, which may be either
	/// side. An empty list leaves every count at 0 and every flag false.
	/// </summary>
	private void preCalcEnemyPower(ArrayList monsters) {
		float		lifecaution;
		int cnt_attacker;
		
		//敵の集計状態リセット
		_bExistAttackSkillEnemy = false;		_bExistFIBreathSkillEnemy = false;
		_bExistAttackerMonster = false;
		_lifeWarningEnemy = 0;
		_numSkyEnemy = 0;
		_numEnemy = 0;
		
		//集計
		lifecaution = AScomp.toFloat( Config.A_HP_CAUTION_TBL[0] );
		cnt_attacker = 0;
		foreach (BattleMonster monst in monsters) {
			if ( monst.m_hp <= lifecaution * monst.m_hpMax ) {
				_lifeWarningEnemy++;
			}
			
			if ( monst.m_bTacticalSky ) {
				_numSkyEnemy++;
			}
			
			// Any creature whose command is neither 2 nor 3 makes the attacker flag true.
			if ( monst.m_aiProf.m_aiCommand != 2 &&
			    monst.m_aiProf.m_aiCommand != 3 ) {
				_bExistAttackerMonster = true;
			}
			
			//存在する攻撃魔法をリストにして、ひとつでもターゲット対象がいる場合と、ひとつもいない場合があるので。単体でターゲット0はないから。0>の判定はいらないけど。
			ArrayList skills = monst.getAvailableSkillAry();
			// Only category 0 and 1 skills are counted; rival-bound ones add to cnt_attacker, and
			// the same categories are checked for breath.
			foreach (SkillBase skill in skills) {
				switch (skill.m_skillParam.m_category) {
					case 0:
					case 1:
						if ( skill.isBoundRival() ) cnt_attacker++;

						if ( isFIBreathSkill(skill) ) {
							_bExistFIBreathSkillEnemy = true;
						}
						break;
					default:
						break;
				}
			}
			
			_numEnemy++;
		}
		
		if ( cnt_attacker != 0 ) {
			_bExistAttackSkillEnemy = true;
		}
	}
	
	/// <summary>
	/// True for a skill at hierarchy 3 whose first or second resist value is 8 or 9.
	/// </summary>
	private bool isFIBreathSkill( SkillBase skill ) {
		if ( skill.m_skillParam.m_hierarchy == 3 ) {
			int res1 = skill.m_skillParam.m_resist1;
			int res2 = skill.m_skillParam.m_resist2;
			if ( res1 == 8 || res1 == 9 ) {
				return true;
			}
			if ( res2 == 8 || res2 == 9 ) {
				return true;
			}
		}
		return false;
	}
}
