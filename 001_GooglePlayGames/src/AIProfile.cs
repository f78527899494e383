/*
 * Holds one creature's AI state: the think object that picks its actions, its action delay and
 * retry count, its aggro points and group points, and a remembered target. AIManager2 reads and
 * drives this state each frame, while BattleMonster owns the profile. setAIType creates the think
 * object and applies the manager's forced config entries to it. Most members return a default when
 * no think object exists; a few near the end do not.
 */
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// AIプロファイル
/// AIManagerが制御する。BattleMonsterが使用する
/// </summary>

public class AIProfile {
	//ここからSkillSelectHelper
	
	//config.xmlに記載したAI種別
	public const int		AI_TYPE_NONE = -1;
	/// <summary>
	/// setAIType handles only NORMAL, AIMCARRIAGE and METALSLIME; any other type, these constants
	/// included, leaves the profile without a think object.
	/// </summary>
	public const int		AI_TYPE_NORMAL = 1;
	public const int		AI_TYPE_AIMCARRIAGE = 2;
	public const int		AI_TYPE_METALSLIME = 3;
	public const int		AI_TYPE_STENCHPIT = 4;
	public const int		AI_TYPE_IDOMAJIN = 5;



	//変数
	private BattleMonster _monster;
	private AIBase2 _think;
	
	private float _delayCount;	//行動ディレイカウント
	private int _retryCount;	//リトライ行動カウント

	private int _aipoint;	//アグロポイント
	private int _aidist;		//索敵距離
	private int _aipoint_group;	//アグロポイント(味方の平均)
	private int _aiCommand;

	private int _targetId;	//攻撃の対象を決めたら次から使用する（going）




	//メソッド
	public AIProfile(BattleMonster monster) {
		// The command starts at 1, which getLotteryTable maps to strategy table 1. resetAI here
		// only zeroes the point fields, since no think object exists yet.
		_monster = monster;
		_think = null;
		
		_aiCommand = 1;
		_delayCount = 0; 
		_retryCount = 0;

		_targetId = -1;

		resetAI();
	}

	public void release() {
		_monster = null;
		_think = null;
	}


	public int m_aipoint {
		get { return _aipoint; }
		set { _aipoint = value; }
	}

	public int m_aidist {
		get { return _aidist; }
		set { _aidist = value; }
	}

	public int m_aipoint_group {
		get { return _aipoint_group; }
		set {	_aipoint_group = value; }
	}

	public int m_aiCommand {
		set { _aiCommand = value; }
		get { return _aiCommand; }
	}

	public int m_retryCount {
		set { _retryCount = value; }
		get { return _retryCount; }
	}

	//ターゲット記憶用
	public void setTargetId (int i) {
		_targetId = i;
	}
	
	public void resetTargetId () {
		_targetId = -1;
	}

	public int m_targetId {
		get { return _targetId; }
	}

	public int m_aiMode {
		get {
			if (_think != null) {
				return _think.m_mode;
			}
			return 0;
		}
	}


	//通常遠距離
	public void setSearchDistanceMax () {
		if (_think != null) {
			_think.m_searchDistance = 1433.6f;
		}
	}

	public void setSearchDistanceDefault () {
		if (_think != null) {
			_think.m_searchDistance = _monster.m_dispProfSpecies.m_searchDistance;
		}
	}
	

	public AIRequestData getRequest() {
		// Returns null only when there is no think object.
		if ( _think == null ) return null;
		return _think.m_request;
	}
	
	public void setAIType(int aitype) {
		//行動規定の行動アクションを設定
		switch ( aitype ) {
		case AI_TYPE_NORMAL:
			_think = new AIThinkNormal(_monster);
			break;
		case AI_TYPE_AIMCARRIAGE:
			_think = new AIThinkNormalAimCarriage(_monster);
			break;
		case AI_TYPE_METALSLIME:
			_think = new AIThinkNormalMetalSlime(_monster);
			break;
		default:
			//うまく取得できない
			_think = null;
			break;
		}
		
		// Forced config entries recorded on the manager are copied into the new think object's
		// config before it is reset.
		if ( _think != null ) {
			_monster.m_manager.m_aiManager.applyForceConfig( _think.m_config );
			_think.reset();
		}
	}

	public void setAITypeString(string aitype) {
		switch ( aitype ) {
		// Any string that is not matched, the third case included, gives AI_TYPE_NORMAL.
		case "馬車狙い系":	setAIType(AI_TYPE_AIMCARRIAGE);		break;
		case "メタルスライム系":	setAIType(AI_TYPE_METALSLIME);	break;
		case "人食い箱系":	setAIType(AI_TYPE_NORMAL);			break;
		default:				setAIType(AI_TYPE_NORMAL);	break;
		}
	}

	public bool update(ArrayList targets) {
		if ( _think == null ) return false;
		return _think.update(targets);
	}

	public bool isBeforeEnemyEncount() {
		if ( _think == null ) return false;
		return _think.isBeforeEnemyEncount();
	}

	public bool m_bActionStart {
		get { return (_think == null) ? false : _think.m_bActionStart; }
		set { if (_think != null) _think.m_bActionStart = value; }
	}

	//AI的に対象がattackedの時の処理
    public void noticeAttacked(BattleMonster enemy) {
		// Group points are cleared before the attack is passed on to the think object.
		_aipoint_group = 0;
		if (_think != null) _think.setAttackAgainst(enemy);
	}
	
	public void resetAI() {
		_aipoint = 0;
		_aipoint_group = 0;
		_aidist = 0;
		if (_think != null) _think.reset();
	}

	public void updateGroupAI() {
		// Only positive points are added, and the total grows until resetAI or noticeAttacked sets
		// it back to 0.
		if (_aipoint > 0) {
			_aipoint_group += _aipoint;
		}
	}

	public void resetAIThink() {
		// Does nothing at all without a think object, so in that case the delay and retry count
		// keep their values.
		if (_think != null) {
			_think.setMode(0, 0);

			startDelayCount();
			_retryCount = 0;
		}
	}
	
	public void controlAttacked() {
		if ( _think != null && _think.m_attacked ) {
			_think.resetAttacked();
		}
	}





	//-----------------------------------------------------------
	//行動ディレイについて
	//AIManageが制御を行う
	//-----------------------------------------------------------
	public float m_delayCount {
		get { return _delayCount; }
		set { _delayCount = value; }
	}
	
	public void startDelayCount() {
		_delayCount = _monster.m_status.m_attackDelay;
	}
	
	public void addDelayCount(float i) {
		// The result is kept between 0 and the creature's m_attackDelay. With an attack delay of
		// 30 and a count of 10, adding 25 gives 30, and adding -15 then gives 0 rather than a
		// negative count.
		_delayCount += i;
		if (_delayCount < 0) {
			_delayCount = 0;
		}
		else if (_delayCount > _monster.m_status.m_attackDelay) {
			_delayCount = _monster.m_status.m_attackDelay;
		}
	}
	
	public bool isDelayCountWaiting() {
		if (_delayCount > 0) {
			return true;
		}
		return false;
	}




	//SkillSelectHelper
	// 行動ルーチン

	private static Dictionary<string, int> np;


	public AIConfigData m_AIConfigData {
		// This accessor and the ones below use the think object without a null check, so they need
		// setAIType to have created one.
		get { return _think.m_config; }
	}

	
	//SkillSelectHelper＜
	//スキル再抽選
	//指定したスキルが現在どの程度機能するか計算し、そこに倍率をかけた乱数を上乗せしたものを最終判定として、再抽選を行う
	//武術・計略
	//自身強化スキル・相手妨害スキル・回復スキル、スキルID毎に「使用する」効力、「使用しない」効力、アシストスキル効力を算出、比較して効力の高いスキルに再抽選
	
	//ターゲットは既に決めて、スキル選択済みの状態（_aim_skillはnullじゃない）
	public int retrySkillTarget(SkillBase skill) {
		// Returns -1 when there is no think object.
		if ( _think != null ) return _think.retryDecisionSkill(skill);
		
		return -1;
	}
	
	public BattleMonster getNearTarget() {
		return _think.m_searchTarget;
	}
	
	public void enableEnemyAI() {
		_think.enableEnemyAI();
	}
	//SkillSelectHelper＞
	
	public bool isAttackCommand() {
		return _think.isAttackCommand();
	}
}
