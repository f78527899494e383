/*
 * Frame-driven battle emissions, each stepped by repeated control() calls; the subclasses raise
 * the release-request flag, readable through m_bRequestRelease, once their work is done. The two
 * reflect emissions count a frame delay down and then make the owning monster apply a reflected or
 * additional-reflect hit. EmissionRemoteAttack flies a bullet effect to the target and resolves
 * the hit through the owner. On a reflect it either sends a second bullet back at the owner or
 * applies an additional reflect. EmissionSkill holds the shared skill hit and reflect logic on
 * queued HitInfo entries that come due as a frame counter advances, and EmissionSkillAction steps
 * it through action, hit, reflect and end-wait phases.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;

/**
	モンスター動作管理クラスです。
*/
public class Emission : EventDispatcherEx
{
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected BattleMonster	_mons;							// モンスター
	/// <summary>
	/// Strength value handed to the hit calls; the additional-reflect emission always starts it at
	/// 0, and the remote attack takes it from the owner's m_tensionValue.
	/// </summary>
	protected int			_tension;						// テンションの値
	/// <summary>
	/// Subclasses set this once their work is finished; in the code shown it only ever turns on and
	/// is never reset to false.
	/// </summary>
	protected bool			_bRequestRelease;				// 解放リクエスト
	/// <summary>
	/// When true, the remote-attack and skill-action control() return at once; the two reflect
	/// emissions in this file do not read it.
	/// </summary>
	protected bool			_bPause;						// ポーズ
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public Emission( BattleMonster mons, int tension )
	{
		_mons = mons;
		_tension = tension;
		_bRequestRelease = false;
	}
	
	/**
		破棄します。
	*/
	public override void release()
	{
		base.release();
	}
	
	/**
		解放リクエストがあるかどうかを取得します。
	*/
	public bool m_bRequestRelease {
		get {
			return _bRequestRelease;
		}
	}
	
	/**
		制御します。
	*/
	public virtual void control()
	{
	}
	
	/**
		ポーズを設定します。
	*/
	public void pause( bool bPause )
	{
		// Only a real change is stored and passed to _updatePause, so repeated calls with the same
		// value do nothing.
		if ( _bPause != bPause ) {
			_bPause = bPause;
			_updatePause();
		}
	}
	
	/**
		ポーズを更新します。
	*/
	protected void _updatePause()
	{
	}
}

/**
	反射追加出力クラスです。
*/
public class EmissionAdditionalReflect : Emission
{
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int		_waitFrame;				// 待ちフレーム
	/// <summary>
	/// Condition list handed unchanged to hitAttackAdditionalReflect when the delay runs out.
	/// </summary>
	protected ArrayList	_aCondition;			// 状態配列
	/// <summary>
	/// The target is kept by id and looked up through the manager on every read of m_targetMonster,
	/// so the monster current at firing time is used.
	/// </summary>
	protected int		_targetId;				// 対象モンスターID
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public EmissionAdditionalReflect( BattleMonster mons, int targetId, ArrayList aCondition, int frame )
	 : base( mons, 0 )
	{
		_waitFrame = frame;
		_targetId = targetId;
		_aCondition = aCondition;
	}
	
	/**
		制御します。
	*/
	public override void control()
	{
		// The counter is decremented before the test, so a frame of 3 fires on the third call
		// (3→2, 2→1, 1→0), and a frame of 0 or less fires on the first call.
		if ( (_waitFrame -= 1) <= 0 ) {
			_mons.hitAttackAdditionalReflect( m_targetMonster, _aCondition );
			_bRequestRelease = true;
		}
	}
	
	/**
		対象モンスターを取得します。
	*/
	public BattleMonster m_targetMonster {
		get {
			return _mons.m_manager.getMonster( _targetId );
		}
	}
}

/**
	反射出力クラスです。
*/
public class EmissionReflect : Emission
{
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int _waitFrame;				// 待ちフレーム
	/// <summary>
	/// Read from the target in the constructor, so hitAttackReflect gets the name the target had
	/// when the emission was created.
	/// </summary>
	protected string _targetNick;			// 対象モンスターのニックネーム
	protected int _targetId;				// 対象モンスターID
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public EmissionReflect( BattleMonster mons, int targetId, int tension, int frame )
	 : base( mons, tension )
	{
		_waitFrame = frame;
		_targetId = targetId;
		// The target must exist at construction, because m_nick is read straight from the lookup
		// result.
		_targetNick = _mons.m_manager.getMonster( targetId ).m_nick;
	}
	
	/**
		制御します。
	*/
	public override void control()
	{
		if ( (_waitFrame -= 1) <= 0 ) {
			// Same pre-decrement countdown as the additional-reflect emission; it passes the
			// stored name, id and tension.
			_mons.hitAttackReflect( _targetNick, _targetId, _tension );
			_bRequestRelease = true;
		}
	}
	
	/**
		対象モンスターを取得します。
	*/
	public BattleMonster m_targetMonster() {
		return _mons.m_manager.getMonster( _targetId );
	}
}

/**
	遠距離攻撃出力クラスです。
*/
public class EmissionRemoteAttack : Emission
{
	/* ------------------------------
		定数です。
		------------------------------ */
	protected const int _PHASE_NONE								= 0;			// なし
	protected const int _PHASE_ATTACK							= 1;			// 攻撃
	protected const int _PHASE_REFLECT_WAIT						= 2;			// 反射待ち
	protected const int _PHASE_REFLECT_REMOTE					= 3;			// 反射が飛ぶ
	/// <summary>
	/// Reflect-additional has no per-frame handler; its entry handler moves straight on to
	/// _PHASE_END within the same call, so the phase lasts no frames.
	/// </summary>
	protected const int _PHASE_REFLECT_ADDITIONAL				= 5;			// 反射が追加
	protected const int _PHASE_END								= 4;			// 終了
	
	protected const int _HIDE_FRAME								= 5;			// 隠れるフレーム
	
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int			_phase;					// フェーズ
	
	protected int			_targetId;				// 対象ID
	protected string		_targetNick;			// 対象モンスターのニックネーム
	
	protected EffectRemote	_bulletEff;				// 弾エフェクト
	protected int			_animFrame;				// アニメフレーム
	/// <summary>
	/// Loaded from the hit result's m_frame and counted down by _controlReflectWait.
	/// </summary>
	protected int			_reflectWait;			// 反射待ちフレーム
	
	/// <summary>
	/// Kept from the bullet's hit so the later phases can tell m_result 1 from 2 and can read the
	/// additional-reflect target and conditions.
	/// </summary>
	protected HitAttackResult	_hitAttackRet;		// 攻撃結果
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public EmissionRemoteAttack( BattleMonster mons, int targetId )
	 : base( mons, mons.m_tensionValue )
	{
		// 対象ID
		_targetId = targetId;
		// The landing point is a random damage position on the target, converted from global into
		// the target monster clip's local coordinates.
		BattleMonster targetMon = _mons.m_manager.getMonster( _targetId );
		// 着弾座標を設定
		AsPoint shotTarget	= new AsPoint( targetMon.m_mcMons.globalToLocal( targetMon.calcRandomDamageGlobalPos().v ) );
		// 弾エフェクトを生成
		_bulletEff = new EffectRemote( _mons, targetMon, shotTarget, false );
		// Registered with the owner's effect manager; _releaseBulletEff later returns it to that
		// same manager.
		_mons.m_effectManager.addEffect( _bulletEff );
		_targetNick = targetMon.m_nick;
		// アタックフェーズへ
		_changePhase( _PHASE_ATTACK );
	}
	
	/**
		破棄します。
	*/
	public override void release()
	{
		// A bullet still in flight is returned to the effect manager before the base release, so
		// an early release leaves no bullet registered.
		_releaseBulletEff();
		
		base.release();
	}
	
	/**
		制御します。
	*/
	public override void control()
	{
		if ( _bPause ) return;
		// Phases without a case here (none, reflect-additional, end) do nothing per frame; after
		// _PHASE_END the object only waits with its flag raised.
		switch ( _phase ) {
		case _PHASE_ATTACK:
			_controlAttack();
			break;
		case _PHASE_REFLECT_WAIT:
			_controlReflectWait();
			break;
		case _PHASE_REFLECT_REMOTE:
			_controlReflectRemote();
			break;
		}
	}
	
	/**
		フェーズを変更します。
	*/
	protected void _changePhase( int phase )
	{
		// Entry handlers run only on an actual change; _PHASE_ATTACK and _PHASE_REFLECT_WAIT have
		// none, so entering them only stores the value.
		if ( _phase != phase ) {
			_phase = phase;
			switch ( _phase ) {
			case _PHASE_REFLECT_REMOTE:
				_changeReflectRemote();
				break;
			case _PHASE_REFLECT_ADDITIONAL:
				_changeReflectAdditional();
				break;
			case _PHASE_END:
				_changeEnd();
				break;
			}
		}
	}
	
	/**
		アタックの制御です。
	*/
	protected void _controlAttack()
	{
		// 移動が終わっていたら
		if ( _bulletEff.m_bMoveEnd ) {
			_animFrame = 0;
			BattleMonster targetMon = _mons.m_manager.getMonster( _targetId );
			// Once the bullet arrives, the owner resolves the hit against the target as looked up
			// now. An m_result of 1 leads to a returning bullet, 2 shows the hit effect and later
			// applies an additional reflect, and any other value shows the hit effect and ends.
			_hitAttackRet = _mons.hitAttackToTarget( targetMon, _tension, false, 0, 1 );
			
			_reflectWait = _hitAttackRet.m_frame;
			
			// 反射の場合
			if ( _hitAttackRet.m_result == 1 )
			{
				// With m_result 1 no hit effect is shown at the target; the bullet is just
				// removed.
				_releaseBulletEff();
				_changePhase( _PHASE_REFLECT_WAIT );
			}
			else
			{
				// The hit effect reads the bullet's position, rotation and scale, so it has to be
				// created before the bullet is released.
				_createHitEffect();
				_releaseBulletEff();
				if ( _hitAttackRet.m_result == 2 ) {
					_changePhase( _PHASE_REFLECT_WAIT );
				}
				else {
					_changePhase( _PHASE_END );
				}
			}
		}
	}
	
	/**
		反射待ちの制御です。
	*/
	protected void _controlReflectWait()
	{
		// Pre-decrement countdown: an m_frame of 2 moves on at the second call, and 0 or less
		// moves on at the first.
		if ( (_reflectWait -= 1) <= 0 ) {
			// 反射弾を出現させる
			_releaseBulletEff();
			if ( _hitAttackRet.m_result == 2 ) {
				_changePhase( _PHASE_REFLECT_ADDITIONAL );
			}
			else {
				_changePhase( _PHASE_REFLECT_REMOTE );
			}
		}
	}
	
	/**
		反射弾に変更するの処理です。
	*/
	protected void _changeReflectRemote()
	{
		// The returning bullet aims at a random damage point on the owner itself, in the owner
		// clip's local coordinates, and is built with the last argument true, unlike the outgoing
		// bullet.
		BattleMonster targetMon = _mons.m_manager.getMonster( _targetId );
		// 着弾座標を設定
		AsPoint shotTarget = new AsPoint( _mons.m_mcMons.globalToLocal( _mons.calcRandomDamageGlobalPos().v ) );
		// 弾エフェクトを生成
		_bulletEff = new EffectRemote( _mons, targetMon, shotTarget, true );
		_mons.m_effectManager.addEffect( _bulletEff );
	}
	
	/**
		反射弾の制御です。
	*/
	protected void _controlReflectRemote()
	{
		// 移動が終わっていたら
		if ( _bulletEff.m_bMoveEnd ) {
			_animFrame = 0;
			//	攻撃エフェクト
			_createHitEffect();
			// 弾を破棄
			_releaseBulletEff();
			//	被弾
			_mons.hitAttackReflect( _targetNick, _targetId, _tension );
			// 終了フェーズへ
			_changePhase( _PHASE_END );
		}
	}
	
	/**
		反射追加の処理です。
	*/
	protected void _changeReflectAdditional()
	{
		// Runs as the phase's entry handler and switches straight to _PHASE_END, using the target
		// and condition list stored in the hit result.
		_mons.hitAttackAdditionalReflect( _hitAttackRet.m_targetMonster, _hitAttackRet.m_aCondition );
		_changePhase( _PHASE_END );
	}
	
	/**
		終了の処理です。
	*/
	protected void _changeEnd()
	{
		// Ending only raises the flag; any bullet left is removed later by release().
		_bRequestRelease = true;
	}
	
	/**
		弾エフェクトを解放します。
	*/
	protected void _releaseBulletEff()
	{
		// The null check lets every phase call this without tracking whether a bullet still
		// exists.
		if ( _bulletEff != null ) {
			_mons.m_effectManager.releaseEffect( _bulletEff );
			_bulletEff = null;
		}
	}
	
	/**
		攻撃エフェクトを生成します。
	*/
	protected void _createHitEffect()
	{
		BattleMonster targetMon = _mons.m_manager.getMonster( _targetId );
		AsPoint p1 = _bulletEff.m_bulletGlobalPos;
		float f1 = _bulletEff.m_bulletRotation;
		AsPoint p2 = _bulletEff.m_bulletScale;
		EffectRemoteHit hitEff = new EffectRemoteHit( _mons, targetMon, p1, f1, p2 );
		// Hit effects go to the battle-wide manager from m_battleParam, while bullets use the
		// owner's manager.
		_mons.m_manager.m_battleParam.m_effectManager.addEffect( hitEff );
	}
}

/**
	スキル出力クラスです。
*/
public class EmissionSkill : Emission
{
	/* ------------------------------
		定数です。
		------------------------------ */
	protected const int REFLECT_INTERVAL		= 3;
	/// <summary>
	/// REFLECT_INTERVAL staggers consecutive reflectors by 3 frames. HIT_EFFECT_WAIT is the
	/// end-wait length used once any queued hit or miss has been applied.
	/// </summary>
	protected const int HIT_EFFECT_WAIT			= 7;
	
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected SkillBase	_skill;				// スキルパラメータ
	protected int		_targetId;			// 対象
	protected AsPoint	_targetPos;			// 対象座標
	
	/// <summary>
	/// Target count from the latest search, passed to every skill.hit call in _controlHit.
	/// </summary>
	protected int		_targetNum;			// 対象の数
	
	/// <summary>
	/// Pending entries; _controlHit and _controlReflect rebuild it on each call, keeping only the
	/// entries not yet due.
	/// </summary>
	protected ArrayList	_aHitInfo;			// ヒット情報配列
	/// <summary>
	/// Restarts at 1 when each hit or reflect round begins; an entry comes due once this reaches
	/// its frame.
	/// </summary>
	protected int		_hitAnimFrame;		// ヒットアニメフレーム
	/// <summary>
	/// Total hit rounds for the skill. _hitNum counts the finished rounds, and their difference is
	/// passed to getHitFrame.
	/// </summary>
	protected int		_hitCount;			// ヒット回数
	protected int		_hitNum;			// ヒットをした回数
	
	protected AsPoint	_hitPosOfs;			// ヒット時の座標オフセット
	protected bool		_bHitPosRandom;		// ヒット時の座標をランダムにするか
	
	/// <summary>
	/// Ids of monsters that reflected the skill; it grows across all hit rounds and is read in
	/// _changeReflect and _endHit.
	/// </summary>
	protected ArrayList	_aReflect;			// 反射ID配列
	/// <summary>
	/// Time left on the last reflect animation; _controlHit counts it down and keeps the hit phase
	/// open while it is above 0.
	/// </summary>
	protected int		_reflectAnimFrame;	// 反射アニメフレーム
	
	/// <summary>
	/// Ids added when a landed hit reports m_bReflectAdd; _changeReflect calls additionalReflect
	/// once per entry.
	/// </summary>
	protected ArrayList	_aReflectAdd;		// 反射追加ID配列
	protected int		_reflectAddAnimFrame;// 反射追加アニメフレーム
	
	/// <summary>
	/// Keeps startAcceptEvaluate to at most one call per emission: on the first landed hit that has
	/// a praise value and leaves its target dead.
	/// </summary>
	protected bool		_bStartAcceptEvaluate;	// 称号の条件達成チェックを実行するかどうか
	
	/// <summary>
	/// Running count of landed hits across all rounds, passed to skill.hit as its last argument.
	/// </summary>
	protected int		_numHit;			// ヒットをした回数
	/// <summary>
	/// Set when any due entry is applied to a still-targettable monster, hit or miss alike; it
	/// decides the end-wait length.
	/// </summary>
	protected bool		_bHitSuccess;		// ヒット成功フラグ
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public EmissionSkill( BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos )
	 : base( mons, tension )
	{
		_skill	= skill;
		_targetId	= targetId;
		_targetPos	= targetPos;
		
		_targetNum	= 0;
		
		_bStartAcceptEvaluate = false;
		
		_reflectAnimFrame	= 0;
		_reflectAddAnimFrame	= 0;
		
		_bHitPosRandom		= false;
		
		_bHitSuccess	= false;
		
		_numHit		= 0;
		
		_hitCount	= 0;
		_hitNum		= 0;
		
		_aHitInfo	= new ArrayList();
		_aReflect	= new ArrayList();
		_aReflectAdd = new ArrayList();
	}
	
	/**
		破棄します。
	*/
	public override void release()
	{
		if ( !m_bRequestRelease ) {
			// The flag is still off only when the emission is released before finishing, so
			// listeners get the end and cancel events here. After a normal finish, _controlEndWait
			// has already sent the end event.
			dispatchEvent( new BattleEvent( "BATEVENT_SKILL_HIT_END" ) );
			dispatchEvent( new BattleEvent("BATEVENT_SKILL_PRE_HIT_CANCEL") );
		}
		
		base.release();
	}
	
	/**
		ヒットエフェクトを追加します。
	*/
	protected virtual void _addHitEffect( EffectSkillHit eff )
	{
		// Hook called for every hit effect that is shown; the base version only resets its pause
		// count, and subclasses may add more.
		eff.m_pauseCount = 0;
	}
	
	/**
		HITの処理に変更します。
	*/
	protected void _changeHit()
	{
		int delayAdd = 0;
		// 対象配列を生成
		ArrayList aTarget = _skill.searchBoundMonster( _mons.m_manager.getMonster( _targetId ), _targetPos );
		if (aTarget.Count == 0)
		{
			// With nobody in range the round is cancelled, and _endHit(true) is told to skip any
			// remaining rounds.
			dispatchEvent( new BattleEvent( "BATEVENT_SKILL_PRE_HIT_CANCEL" ) );
			_endHit( true );
			return;
		}
		
		// ヒット処理
		_targetNum = aTarget.Count;
		foreach ( BattleMonster mons in aTarget ) {
			HitInfo hitInfo = new HitInfo();
			hitInfo.monsId = _mons.m_uniqId;
			hitInfo.targetId = mons.m_uniqId;
				// The effect monster comes from an overridable hook (the target by default), while
				// the flip follows the attacker's clip.
				BattleMonster effMons = _getHitEffectMons( mons );
				bool bFlip = _getHitEffectFlipX( mons );
				EffectSkillHit hitEff = new EffectSkillHit( effMons, _skill, bFlip, _hitPosOfs, false );
				// The remaining round count is passed along: with 3 hits the rounds pass 3, 2 and
				// 1.
				hitInfo.frame = _skill.getHitFrame( hitEff.m_damageFrame, _hitCount - _hitNum );
				// A negative frame is raised to 1. The counter starts at 1, so frames of 0 or 1
				// are already reached and fire on the first _controlHit call.
				if ( hitInfo.frame < 0 ) {
					hitInfo.frame = 1;
				}
				bool bAddEf = false;
				// ヒット判定
				HitTypeInfo hitType = _skill.checkHit( mons, false, false );
				// スキル範囲内のモンスターごとのヒットチェック関数
				_skill.checkHitAfter( mons, false );
				hitInfo.hitType = hitType.hitType;
				// ヒット確認
				mons.doCheckHit( _mons, _skill.m_skillParam );
				// 反射の場合
				if ( hitType.hitType == 2 ) {
					_aReflect.Add( mons.m_uniqId );
					_reflectAnimFrame = mons.reflectEffect(_mons, hitType.value) + delayAdd;
					delayAdd += REFLECT_INTERVAL;
				}
				// ヒットの場合
				else if ( hitType.hitType == 0 ) {
					hitInfo.bHit = true;
					_aHitInfo.Add( hitInfo );
					bAddEf = true;
				}
				else if ( hitType.hitType != 5 ) {
					hitInfo.bHit = false;
					_aHitInfo.Add( hitInfo );
					bAddEf = _skill.m_skillParam.m_hitEffectType == 1;
				}
				// エフェクト処理
				if ( bAddEf ) {
					// A shown effect goes to the effect monster's manager; an effect that is not
					// shown is released at once below.
					effMons.m_effectManager.addEffect( hitEff );
					_addHitEffect( hitEff );
					// A sound id of -1 means no hit sound.
					if ( _skill.m_skillParam.m_seHit != -1 ) AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seHit );
					if (hitType.bDispPlusWeakEffect) {
						// 特殊弱点エフェクト表示
						Sprite attackSprite = effMons.m_manager.m_battleParam.m_sprEffect;
						effMons.m_effectManager.addEffect( new EffectHitPlus( attackSprite, effMons.m_captionGlobalPos, 0 ) );
					}
					// クリティカルエフェクト表示
					if (_skill.getCritical() ) {
						Sprite attackSprite = effMons.m_manager.m_battleParam.m_sprEffect;
						effMons.m_effectManager.addEffect( new EffectHitMagicCritical(attackSprite, effMons.m_captionGlobalPos, effMons.m_bDivPlayer) );
					}
				}
				else {
					hitEff.release();
				}
		}
		
		// スキル使用後の行動
		_mons.doSkillHit( _skill.m_skillParam );
		
		// The pre-hit event is sent after every target has been judged; the counter then restarts
		// at 1 for this round's frames.
		dispatchEvent( new BattleEvent( "BATEVENT_SKILL_PRE_HIT" ) );
		_hitAnimFrame = 1;
	}
	
	/**
		ヒットの制御です。
	*/
	protected void _controlHit()
	{
		// アニメフレームを加算
		_hitAnimFrame += ASutil.GetProgressFrame();
		// Both reflect timers may go below zero; only whether they are above 0 matters for the end
		// test.
		_reflectAnimFrame -= ASutil.GetProgressFrame();
		_reflectAddAnimFrame -= ASutil.GetProgressFrame();
		// ヒットを行う
		ArrayList aHit = new ArrayList();
		foreach ( HitInfo hitInfo in _aHitInfo ) {
			// Example: with the counter at 1, frames of 3 and 6, and a progress of 2 per call, the
			// first entry fires on the first call (1→3) and the second on the third call (→7).
			if ( _hitAnimFrame >= hitInfo.frame ) {
				BattleMonster mons = _mons.m_manager.getMonster( hitInfo.targetId );
				// モンスターの状態が変わっていたら、スキップする
				if ( _skill.isTargettable( mons ) ) {
					if ( hitInfo.bHit ) {
						_numHit++;
						// 攻撃時ダメージアニメON
						mons.setNextMotionDamageAnimeEnable(true);
						// ヒット
						SkillHitResult hitRet = _skill.hit( mons, _tension, _targetNum, -1, _numHit );
						// 攻撃時ダメージアニメOFF
						mons.setNextMotionDamageAnimeEnable(false);
						// 称号評価オートスタート
						if ( hitRet.m_praise != -1 && !_bStartAcceptEvaluate && mons.m_profMons.m_bDead ) {
							_bStartAcceptEvaluate = true;
							_mons.startAcceptEvaluate( 24 );
						}
						// 反射追加
						if ( hitRet.m_bReflectAdd ) {
							_aReflectAdd.Add( mons.m_uniqId );
							// Only the latest reflect-add animation length is kept, and the hit
							// phase waits for it to run out.
							_reflectAddAnimFrame = mons.reflectEffect( _mons, 0 );
						}
					}
					else {
						// 吸収キャンセル攻撃の場合はモンスター・アバター1手間は特殊に
						if (_skill.m_skillParam.m_orbit == 2)
						{
							//ハズレエフェクト表示
							_mons.absorbMiss(mons, true);
						}
						else if (_skill.m_skillParam.m_category == 3) {
							//蘇生魔法の不発を出すよ
							mons.reviveMiss();
						}
						
						// 属性攻撃スキルのみミス表示
						else
						{
							// 特殊弱点モンスター攻撃済みでなければ通常
							bool bCrystal = hitInfo.hitType == 4;
							// A miss judged as type 4 is shown with bCrystal set; orbit 2 and
							// category 3 skills use their own miss displays above instead.
							mons.attackedMiss( _mons, false, _skill.m_skillParam.m_hierarchy, bCrystal );
						}
						
						
						
					}
					_bHitSuccess = true;
				}
			}
			else {
				aHit.Add( hitInfo );
			}
		}
		// Swapping in the list of entries not yet due drops everything applied on this call.
		_aHitInfo = aHit;
		// The round ends only when nothing is pending and both reflect animations have run out, so
		// a long reflect animation holds the phase open after the last hit.
		if ( _aHitInfo.Count == 0 && _reflectAnimFrame <= 0 && _reflectAddAnimFrame <= 0 ) {
			_endHit();
		}
	}
	
	/**
		ヒットエフェクトのモンスターを取得します。
	*/
	protected virtual BattleMonster _getHitEffectMons( BattleMonster targetMons )
	{
		return targetMons;
	}
	
	/**
		ヒットエフェクトの左右反転を取得します。
	*/
	protected bool _getHitEffectFlipX( BattleMonster targetMons )
	{
		// Every target's effect uses the attacker clip's flip state.
		return _mons.m_mcMons.m_bFlipX;
	}
	
	/**
		ヒットの終了を通知します。
	*/
	protected virtual void _endHit( bool end = false )
	{
	}
	
	/**
		反射の処理に変更します。
	*/
	protected void _changeReflect()
	{
		// 反射情報を取得
		_aHitInfo = new ArrayList();
		int delayAdd = 0;
		foreach ( int targetId in _aReflect ) {
			BattleMonster targetMons = _mons.m_manager.getMonster( targetId );
			HitInfo hitInfo = new HitInfo();
			// Reflections are rebuilt as entries aimed back at the attacker: monsId holds the
			// reflector and targetId the attacker, the reverse of a normal hit.
			hitInfo.monsId = targetMons.m_uniqId;
			hitInfo.targetId = _mons.m_uniqId;
			bool bAddEf = false;
			// ヒット判定
			HitTypeInfo hitType = _skill.checkHit( _mons, false, true );
			
			// スキル範囲内のモンスターごとのヒットチェック関数
			_skill.checkHitAfter( _mons, true );
			
			// The attacker is judged with the reflect flag set: type 0 lands, type 5 is dropped,
			// and any other type becomes a miss.
			hitInfo.hitType = hitType.hitType;
			// ヒットの場合
			if ( hitType.hitType == 0 ) {
				hitInfo.bHit = true;
				bAddEf = true;
			}
			else if ( hitType.hitType != 5 ) {
				hitInfo.bHit = false;
				bAddEf = true;
			}
			// エフェクト処理
			EffectFbg eff = null;
			EffectSkillActionOne skillEff = null;
			EffectSkillHit skillHitEff = null;
			// With m_reflect 0 an action effect is built from the reflector toward the attacker;
			// otherwise a hit effect is built on the attacker, flipped like the reflector's clip.
			if ( _skill.m_skillParam.m_reflect == 0 ) {
				skillEff = new EffectSkillActionOne( targetMons, _skill.m_skillParam, _mons );
				eff = skillEff;
			}
			else {
				skillHitEff = new EffectSkillHit( _mons, _skill, targetMons.m_mcMons.m_bFlipX, _hitPosOfs, false );
				eff = skillHitEff;
			}
			if ( bAddEf ) {
				_mons.m_effectManager.addEffect( eff );
				if ( _skill.m_skillParam.m_seHit != -1 ) AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seHit );
				// Each shown reflection waits REFLECT_INTERVAL longer than the one before, so
				// three reflectors get their frame plus 0, 3 and 6. Dropped type 5 entries do not
				// add to the delay.
				hitInfo.frame += delayAdd;
				delayAdd += REFLECT_INTERVAL;
				_aHitInfo.Add( hitInfo );
			}
			else {
				eff.release();
			}
		}
		_hitAnimFrame = 1;
		
		// 反射追加
		for ( int i=0; i<_aReflectAdd.Count; i++ ) {
			// additionalReflect runs on the attacker once for every recorded reflect-add id.
			_skill.additionalReflect( _mons );
		}
		
		// モンスターの特性表記
		if ( _aHitInfo.Count > 0 ) {
			// Trait text is shown only when at least one reflection was queued.
			_mons.dispTraitResist( _skill.m_skillParam );
			_mons.dispTraitResistTarget( _skill.m_skillParam );
		}
	}
	
	/**
		反射の制御です。
	*/
	protected void _controlReflect()
	{
		// アニメフレームを加算
		_hitAnimFrame += ASutil.GetProgressFrame();
		// ヒットを行う
		ArrayList aHit = new ArrayList();
		foreach ( HitInfo hitInfo in _aHitInfo ) {
			if ( _hitAnimFrame >= hitInfo.frame ) {
				if ( hitInfo.bHit ) {
					// A reflected hit always counts as one target and hit number 1, and it carries
					// the reflector's id.
					_skill.hit(_mons, _tension, 1, hitInfo.monsId, 1);
				}
				else {
					// 反射専用ミス表示
					_mons.attackedMiss( _mons, false, _skill.m_skillParam.m_hierarchy, hitInfo.hitType == 4 );
				}
			}
			else {
				aHit.Add( hitInfo );
			}
		}
		_aHitInfo = aHit;
		// Unlike the hit phase, the reflect phase ends as soon as no entries are pending.
		if ( _aHitInfo.Count == 0 ) {
			_endReflect();
		}
	}
	
	/**
		反射の終了を通知します。
	*/
	protected virtual void _endReflect()
	{
	}
}

/**
	スキル出力アクションクラスです。
	
	スキルの生成から破棄までを制御します。
*/
public class EmissionSkillAction : EmissionSkill
{
	/* ------------------------------
		定数です。
		------------------------------ */
	protected const int _PHASE_NONE		= 0;
	/// <summary>
	/// Phases run action → hit → reflect (only when something was reflected or reflect-added) →
	/// end-wait, then _PHASE_NONE after the end event.
	/// </summary>
	protected const int _PHASE_ACTION	= 1;
	protected const int _PHASE_HIT		= 2;
	protected const int _PHASE_REFLECT	= 3;
	protected const int _PHASE_ENDWAIT	= 4;
	
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int	_phase;				// フェーズ
	protected int	_animFrame;			// アニメフレーム
	/// <summary>
	/// Frame at which the action animation's hit lands; -1 while no action effect has supplied one.
	/// </summary>
	protected int	_actionHitFrame;	// アクションヒットフレーム
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public EmissionSkillAction( BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos )
	 : base( mons, tension, skill, targetId, targetPos )
	{
		// _phase starts at the default 0 (_PHASE_NONE), so this change runs _changeAction during
		// construction.
		_setPhase( _PHASE_ACTION );
	}
	
	/**
		破棄します。
	*/
	public override void release()
	{
		base.release();
	}
	
	/**
		制御します。
	*/
	public override void control()
	{
		if ( _bPause ) return;
		switch ( _phase ) {
		case _PHASE_ACTION:
			_controlAction();
			break;
		case _PHASE_HIT:
			_controlHit();
			break;
		case _PHASE_REFLECT:
			_controlReflect();
			break;
		case _PHASE_ENDWAIT:
			_controlEndWait();
			break;
		}
	}
	
	/**
		フェーズを設定します。
	*/
	protected void _setPhase( int phase )
	{
		// Entry handlers run only on a real change, so _endHit calls _changeHit directly to start
		// further rounds while already in _PHASE_HIT.
		if ( _phase != phase ) {
			_phase = phase;
			switch ( _phase ) {
			case _PHASE_ACTION:
				_changeAction();
				break;
			case _PHASE_HIT:
				_changeHit();
				break;
			case _PHASE_REFLECT:
				_changeReflect();
				break;
			case _PHASE_ENDWAIT:
				_changeEndWait();
				break;
			}
		}
	}
	
	/**
		アクションに変更します。
	*/
	protected void _changeAction()
	{
		_actionHitFrame = -1;
	
		BattleMonster targetMons = _mons.m_manager.getMonster( _targetId );
		
		EffectSkillAction action = null;
		// With m_effAction 1, every target in range gets its own action effect, and the first
		// effect's hit frame sets the timing for all of them.
		if (_skill.m_skillParam.m_effAction == 1)
		{
			ArrayList aTarget = _skill.searchBoundMonster( _mons.m_manager.getMonster( _targetId ), _targetPos );
			foreach (BattleMonster mons in aTarget) {
				action = new EffectSkillActionOne( _mons, _skill.m_skillParam, mons );
				_mons.m_effectManager.addEffect( action );
				// The action frame starts at -1, so the first action's hit frame is taken.
				if ( _actionHitFrame == -1 ) {
					_actionHitFrame = action.m_hitFrame;
				}
			}
		}
		else
		{
			// 対象範囲パターンにより生成を変更
			switch (_skill.m_skillParam.m_bound) {
				// Bound values 0, 2, 7, 8 and 9 aim one effect at a single monster (the caster
				// itself for 7), and only when that monster is targettable.
				case 0:
				case 2:
				case 7:
				case 8:
				case 9:
					if (_skill.m_skillParam.m_bound == 7) {
						targetMons = _mons;	// 自身を対象にする
					}
					if (_skill.isTargettable( targetMons ) ) {
						action = new EffectSkillActionOne( _mons, _skill.m_skillParam, targetMons );
					}
					break;
				case 5:
					action = new EffectSkillActionCircle( _mons, _skill.m_skillParam, _targetPos );
					break;
				case 15:
					action = new EffectSkillActionSlash( _mons, _skill.m_skillParam, _targetPos );
					break;
				case 16:
					action = new EffectSkillActionLine( _mons, _skill.m_skillParam );
					break;
				case 6:
					AsPoint ownPos = _mons.globalToLayer(_mons.m_orgGlobalPos);
					action = new EffectSkillActionCircle( _mons, _skill.m_skillParam, ownPos );
					break;
				case 1:
				case 3:
				case 11:
				case 13:
				case 14:
					// Skill id 259 uses a circle around the caster's own position instead of
					// EffectSkillActionAll.
					if ( _skill.m_id==259 ) {
						//サンシャイン
						AsPoint ownPosSun = _mons.globalToLayer(_mons.m_orgGlobalPos);
						action = new EffectSkillActionCircle( _mons, _skill.m_skillParam, ownPosSun );
					}
					else{
						action = new EffectSkillActionAll( _mons, _skill.m_skillParam );
					}
					break;
				case 4:
					action = new EffectSkillActionRadiation( _mons, _skill.m_skillParam );
					break;
				// Bound 12, like any value not listed, creates no action effect.
				case 12:
					break;
			}
			if ( action != null ) {
				_mons.m_effectManager.addEffect( action );
				_actionHitFrame = action.m_hitFrame;
			}
		}
		
		// SE
		if ( _skill.m_skillParam.m_seAction != -1 ) {
			AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seAction );
		}
		
		// When no action effect supplied a hit frame it becomes 1. Because _animFrame starts at 1,
		// the first _controlAction call then moves straight to the hit phase.
		if ( _actionHitFrame < 0 ) {
			_actionHitFrame = 1;	// すぐには削除されないように
		}
		_animFrame = 1;
	}
	
	/**
		アクションを制御します。
	*/
	protected void _controlAction()
	{
		_animFrame += ASutil.GetProgressFrame();
		// Example: with a hit frame of 12 and 2 frames per call, the counter goes 1, 3, …, 13, and
		// the hit phase starts on the sixth call.
		if ( _animFrame >= _actionHitFrame ) {
			// ヒットフレーム到達で次へ
			_hitNum = 0;
			_hitCount = _skill.getHitCount();
			_setPhase( _PHASE_HIT );
		}
	}
	
	/**
		ヒットの終了を通知します。
	*/
	protected override void _endHit( bool end = false )
	{
		// Pre-increment: with _hitCount 3, rounds stop once _hitNum reaches 3. An end of true (no
		// targets found) skips the remaining rounds at once.
		if ( ++_hitNum < _hitCount && !end ) {
			// ヒット回数に達するまで再度ヒット
			_changeHit();
		}
		else {
			// ヒット回数に達すれば、反射待ち
			if ( _aReflect.Count > 0 || _aReflectAdd.Count > 0 ) {
				// Reflect ids gathered over all rounds decide whether the reflect phase is needed.
				_setPhase( _PHASE_REFLECT );
			}
			else {
				// Called directly so the end-wait starts without a reflect phase.
				_endReflect();
			}
		}
	}
	
	/**
		反射の終了を通知します。
	*/
	protected override void _endReflect()
	{
		_setPhase( _PHASE_ENDWAIT );
	}
	
	/**
		終了待ちに変更します。
	*/
	protected void _changeEndWait()
	{
		// Seven frames of wait after any applied hit or miss, none otherwise.
		_animFrame = _bHitSuccess ? HIT_EFFECT_WAIT : 0;
	}
	
	/**
		終了待ちを制御します。
	*/
	protected void _controlEndWait()
	{
		// Counts down by one per control call, not by progress frames: from 7 the end fires on the
		// eighth call, and from 0 on the first.
		if ( _animFrame == 0 ) {
			dispatchEvent( new BattleEvent( "BATEVENT_SKILL_HIT_END" ) );
			// Raising the flag first keeps release() from sending a second end event and the
			// cancel event.
			_bRequestRelease = true;
			// _PHASE_NONE has no handler, so later calls do nothing, and the -1 that _animFrame
			// reaches below is not read.
			_setPhase( _PHASE_NONE );
		}
		_animFrame--;
	}
}
