/*
 * Runs a monster skill as a phase machine. Pre-chant waits for enchant turns and the manager's
 * turn order, checks seal, MP and targets, then pays MP. Fade start, chant and fade end drive the
 * colour fade and the chant frame. An optional per-skill effect then plays. Exec either lets the
 * skill finish by itself or launches an emission and waits for it, and skill end plays the closing
 * motion. control dispatches on _phase each frame, while _setPhase runs each phase's entry step
 * once. Harmless skills skip all of this and only walk. end and release undo the fade, effects and
 * skill-array entry.
 */
using System;
using UnityEngine;
using System.Collections;
using pumpkin.events;

/** スキル実行 */
public class MonsterSkill : MonsterAction
{
	protected	const	int		_PHASE_NONE			= 0;
	protected	const	int		_PHASE_PRE_CHANT	= 1;
	protected	const	int		_PHASE_FADE_START	= 2;
	protected	const	int		_PHASE_CHANT		= 3;
	protected	const	int		_PHASE_FADE_END		= 4;
	protected	const	int		_PHASE_MY_EFFECT	= 5;// 個別エフェクト
	protected	const	int		_PHASE_EXEC			= 6;
	protected	const	int		_PHASE_SKILL_END	= 7;
	protected	const	int		_PHASE_HARMLESS		= 10;

	/** cache */
	protected	const	string	_EFFECT_SYMBOL		= "my_front";



	//=========================================================================
	//	構築
	//=========================================================================
	/** コンストラクタ */
	public MonsterSkill( BattleMonster mons, SkillBase skill, int targetId ) : base( mons )
	{
		// スキル
		_skill = skill;
		// ターゲットID
		_targetId = targetId;
		// Set only by _createEffectBound for bound types 5, 15 and 16, and passed on to
		// EmissionSkillAction in exec.
		_targetPos = null;
		// 終了
		_bEnd = false;
		// フェードポーズ
		_bPauseFade = false;

		// 単体が必要な場合のみ
		_singleTargetId = (-1);
		// For skills with no single target, m_singleTargetId stays -1.
		if( true == skill.m_bNeedSingleTarget )
		{
			_singleTargetId = targetId;
		}
		
		// 名前メッセージ
		pumpkin.display.Sprite	sprEffFront = _mons.m_manager.m_battleParam.getPrioritySpr( 106 );
		_effMsg = new EffectMonsMessage( _mons, sprEffFront, _skill.m_name, -80.0f, -1 );
		_mons.m_effectManager.addEffect( _effMsg );
		
		// _phase is forced to none first because _setPhase acts only on a change. Without this,
		// the entry step of the first phase could be skipped.
		_phase = _PHASE_NONE;
		// ハームレスは何もないよ
		if( skill is SkillHarmless2 )
		{
			_setPhase( _PHASE_HARMLESS );
		}
		else
		{
			// ターゲットがいるときは、破棄可能にレンジを計算
			_createEffectBound();

			// 詠唱前
			_setPhase( _PHASE_PRE_CHANT );
		}
	}

	//=========================================================================
	//	
	//=========================================================================
	public override void release()
	{
		// スキル実行ON/OFF
		_mons.m_manager.removeSkillArray( _mons );
		// イベント削除
		if( (null != _emissionSkill) && _mons.isExistEmission( _emissionSkill ) )
		{
			_emissionSkill.removeEventListener( "BATEVENT_SKILL_PRE_HIT", _cbSkillPreHit );
			_emissionSkill.removeEventListener( "BATEVENT_SKILL_PRE_HIT_CANCEL", _cbSkillPreHitCancel );
			_emissionSkill.removeEventListener( "BATEVENT_SKILL_HIT_END", _cbSkillHitEnd );
		}
		
		// バウンドリリース
		_releaseEffectBound();

		// 詠唱開始スパルク削除
		_releaseEffectStart();

		base.release();
	}
	
	/** 更新 */
	public override void control()
	{
		// フェーズ
		switch( _phase )
		{
		case _PHASE_PRE_CHANT:	_controlPreChant();		break;
		case _PHASE_FADE_START:	_controlFadeStart();	break;
		case _PHASE_CHANT:		_controlChant();		break;
		case _PHASE_FADE_END:	_controlFadeEnd();		break;
		case _PHASE_MY_EFFECT:	_controlMyEffect();		break;
		case _PHASE_EXEC:		_controlExec();			break;
		case _PHASE_SKILL_END:	_controlSkillEnd();		break;
		case _PHASE_HARMLESS:	_controlHarmless();		break;
		}
	}
	
	/** モンスターの行動終了時に呼ばれる */
	public override void end()
	{
		// メッセージ削除
		_closeEffectMessage();
		// 待機解除
		if( true == _bPauseFade )
		{
			// 色フェードを戻す
			_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_CANCEL", null ) );
		}
	}

	
	
	/** 終了しているか？ */
	public override bool	m_bEnd	{ get { return( _bEnd ); } }
	
	/** 対象となるモンスターのインスタンスIDを返す */
	public int				m_singleTargetId	{ get { return( _singleTargetId ); } }
	
	/** 継続型アクションであるか？ */
	public override bool	isWaitType() { return( true ); }

	/** スキルを使ってるか？ */
	public bool		m_bChant	{ get { return( (_PHASE_PRE_CHANT <= _phase) && (_phase <= _PHASE_FADE_END) ); } }
	
	/** スキル情報 */
	public SkillBase m_skill { get { return( this._skill ); } }

	
	//=========================================================================
	//	プロトタイプ
	//=========================================================================
	/** 詠唱前 */
	public bool		isPreChant()			{ return( (_PHASE_PRE_CHANT == _phase) ); }
	
	//=========================================================================
	//	プロテクト
	//=========================================================================
	/** フェーズ設定 */
	protected void		_setPhase( int phase )
	{
		// Entry steps run only on a real change, so passing the current phase does nothing. An
		// entry step may itself call _setPhase, as _setMyEffect does for exec, and those calls
		// nest.
		if( _phase != phase )
		{
			_phase = phase;
			switch( _phase )
			{
			case _PHASE_PRE_CHANT:		_setPreChant();		break;
			case _PHASE_FADE_START:		_setFadeStart();	break;
			case _PHASE_CHANT:			_setChant();		break;
			case _PHASE_FADE_END:		_setFadeEnd();		break;
			case _PHASE_MY_EFFECT:		_setMyEffect();		break;
			case _PHASE_EXEC:			_setExec();			break;
			case _PHASE_SKILL_END:		_setSkillEnd();		break;
			case _PHASE_HARMLESS:		_setHarmless();		break;
			}
		}
	}

	/** 待機1つデクリメント */
	public override void decDelay()
	{
		// Only pre-chant counts enchant turns. _controlPreChant goes ahead once the count reaches
		// 0 or below.
		if( _PHASE_PRE_CHANT == _phase )
		{
			_enchentTurn--;
		}
	}

	/** 詠唱前 */
	protected void		_setPreChant()
	{
		// AI待機の停止を解除
		_mons.m_manager.m_bStopAiDelay = false;

		// 詠唱前モーション
		_mons.m_mcMons.setMotion( "skill", false, false );
		
		// 詠唱2ターン目から使用可能
		_enchentTurn = _skill.m_skillParam.m_enchantTurn;
	}
	/** 詠唱前  enchantMonsterSkill */
	protected void		_controlPreChant()
	{
		// モーション中断？
		if( true == _mons.checkDashMode() )
		{
			_bEnd = true;
			return;
		}
		// 2ターン目
		if( _enchentTurn <= 0 )
		{
			// すでにスキルを発動中のモンスターで一番素早いやつが実行するよん alwaysSkillMonster
			if( false == _mons.m_manager.isTopSkill( _mons ) )
			{
				return;
			}
			
			// スキル発動中の配列から削除します
			_mons.m_manager.removeSkillArray( _mons );
			
			// ここは絶対に取り消し不可
			_bDispCancel = false;
			
			// ドラッグフラグリセット
			_mons.setNoDragMode( true );
			
			MessageManager	mManager = MessageManager.getInstance();

			// メッセージが変わった
			string		message;
			int		hierarchy = _skill.m_skillParam.m_hierarchy;
			// Hierarchy 1 uses one announcement message and every other hierarchy uses another.
			// The "monster" and "skill" placeholders are then replaced everywhere with the
			// nickname and the skill name.
			if( 1 == hierarchy )
			{
				message = mManager.getMessage( 970 );
			}
			else
			{
				message = mManager.getMessage( 971 );
			}
			message = AScomp.replace( message, new RegexPack( "/monster/", "g" ), _mons.m_profMons.m_nick );
			message = AScomp.replace( message, new RegexPack( "/skill/", "g" ), _skill.m_name );
			
			_mons.m_manager.addMessage( message );
			
			
			// =======================
			// 使用判定
			// =======================
			bool		bCancel = false;
			// 封印？
			bCancel = _checkSeal();

			// 必要MPが足りない？
			if( false == bCancel )
			{
				int		needMp = _calcNeedMp();
				// needMp serves only this check. The amount actually paid later comes from
				// _calcExpendMp and can differ.
				if( _mons.m_mp < needMp )
				{
					_mons.m_manager.addMessage( mManager.getMessage( 980 ) );
					bCancel = true;
				}
			}
			
			// ターゲットリスト
			ArrayList	aTarget = new ArrayList();
			
			// もうターゲットがいない？
			if( false == bCancel )
			{
				if( true == _skill.m_bNeedSingleTarget )
				{
					// スキル開始条件を満たしているのかチェック
					BattleMonster	targetMons = _mons.m_manager.getMonster( _targetId );
					if( (null != targetMons) && _checkSkillStart() )
					{
						// 開始条件オッケー
					}
					else
					{
						// 開始条件を満たさないのでリトライ
						bool	bRetryStartCheck = false;
						// Only player-side monsters retry. The AI profile picks a new target, and
						// -1 means none was found. On success the range display is rebuilt around
						// the new target.
						if( true == _mons.m_bDivPlayer )
						{
							_targetId = _mons.m_aiProf.retrySkillTarget( _skill );
							bRetryStartCheck = (-1 != _targetId);
							if( true == bRetryStartCheck )
							{
								// 再計算
								_releaseEffectBound();
								_createEffectBound();

								// 再ターゲット再設定
								targetMons = _mons.m_manager.getMonster( _targetId );
							}
						}
						if( false == bRetryStartCheck )
						{
							// この1匹のために発動しようとしてので、キャンセルです
							_skillCancelMessage();
							bCancel = true;
						}
					}
					
					if( false == bCancel )
					{
						// Skill 130, used by a player-side monster on a player-side target, is
						// allowed only while getAliveMonsters(1) returns at least one monster.
						if( (130 == _skill.m_id) && (true == _mons.m_bDivPlayer) && (true == targetMons.m_bDivPlayer) )
						{
							// 安息のまわし蹴りは、TL上位キャラ（ボスも含めて）が生きてない場合は使用できません。ここは強制です。
							ArrayList	aRivalAlive = _mons.m_manager.getAliveMonsters( 1 );	// getAliveMonstersにより参照リストが生成される
							if( 0 == aRivalAlive.Count )
							{
								_skillCancelMessage();
								bCancel = true;
							}
						}
						
						// ターゲットに設定
						if( false == bCancel )
						{
							aTarget.Add( targetMons );
						}
					}
				}
				else
				{
					// 敵全体
					if( true == _skill.isBoundRival() )
					{
						// For rival-bound skills, the list holds every rival-division creature the
						// skill can target, and an empty list cancels the skill. For other
						// non-single skills the list stays empty and _targetId is set to -1.
						ArrayList l = _mons.m_manager.getCreatures( _mons.m_rivalDivision );
						foreach( BattleMonster mCheck in l )
						{
							if( true == _skill.isTargettable( mCheck ) )
							{
								aTarget.Add( mCheck );
							}
						}
						
						// ターゲットがゼロ
						if( 0 == aTarget.Count )
						{
							// この1匹のために発動しようとしてので、キャンセルです
							_skillCancelMessage();
							bCancel = true;
						}
					}
					// 自分周辺１体
					// 自分自身
					// 自分全体
					// にターゲットの概念はありません
					_targetId = (-1);
				}
			}
			
			// キャンセル
			if( true == bCancel )
			{
				// 音
				AsSoundManager.getInstance().playSe( 26, 1.0f, 2 );
				
				// バウンドリリース
				_releaseEffectBound();

				// スキル不発
				_setPhase( _PHASE_SKILL_END );
				return;
			}
			
			// =======================
			// MP消費、緊張度クリア、抵抗通知
			// =======================
			// 消費MP
			int		expendMp = _calcExpendMp();
			// 実際のステータス上からマイナス
			_mons.m_status.m_mp -= expendMp;
			
			// 発動前の緊張度取得
			_tension = _mons.m_tensionValue;
			// スキル発動後の緊張度ゼロ
			if( true == _skill.m_bClearTension() )
			{
				_mons.reserveClearTension();
			}
			
			// 効果発動：抵抗
			_mons.dispTraitResist( _skill.m_skillParam );
			// 対象1～N：抵抗
			foreach( BattleMonster targetMons in aTarget )
			{
				targetMons.dispTraitResistTarget( _skill.m_skillParam );
			}
			
			// 効果発動：発動前
			_mons.dispTraitPreChant( _skill.m_skillParam );

			// ここからマン側もストップをかける
			_mons.m_manager.m_bStopAiDelay = true;
			
			// 縮めて
			_setPhase( _PHASE_FADE_START );
		}
	}
	/** 詠唱前関係無く使用不可の状態のチェック */
	protected virtual bool	_checkSeal()
	{
		MessageManager	mManager = MessageManager.getInstance();

		// Hierarchies 1 to 5 each check their own can-use call and post their own message, and a
		// hierarchy outside 1 to 5 is never sealed. The method returns true when the skill is
		// sealed.
		switch( _skill.m_skillParam.m_hierarchy )
		{
		case 1:
			if( false == _mons.canUseSpell() )
			{
				_mons.m_manager.addMessage( mManager.getMessage( 974 ) );
				return( true );
			}
			break;
		case 2:
			if( false == _mons.canUseZangeki() )
			{
				_mons.m_manager.addMessage( mManager.getMessage( 975 ) );
				return( true );
			}
			break;
		case 3:
			if( false == _mons.canUseBreath() )
			{
				_mons.m_manager.addMessage( mManager.getMessage( 976 ) );
				return( true );
			}
			break;
		case 4:
			if( false == _mons.canUseDance() )
			{
				_mons.m_manager.addMessage( mManager.getMessage( 977 ) );
				return( true );
			}
			break;
		case 5:
			if( false == _mons.canUseTaigi() )
			{
				_mons.m_manager.addMessage( mManager.getMessage( 978 ) );
				return( true );
			}
			break;
		}
		
		return( false );
	}
	
	protected virtual	int	_calcNeedMp()
	{
		return( _skill.calcNeedMp() );
	}
	protected virtual	int	_calcExpendMp()
	{
		return( _skill.calcExpendMp() );
	}

	protected void		_skillCancelMessage()
	{
		MessageManager	mManager = MessageManager.getInstance();
		
		// スキル対象消滅メッセージ
		string		message = mManager.getMessage( 981 );
		message = AScomp.replace( message, new RegexPack( "/monster/", "g" ), _mons.m_profMons.m_nick );
		message = AScomp.replace( message, new RegexPack( "/skill/", "g" ), _skill.m_name );
		_mons.m_manager.addMessage( message );
	}


	/** 詠唱開始：縮める＋階層を上げて待機が出来ないようにする */
	protected void		_setFadeStart()
	{
		// 詠唱開始しました
		_bPauseFade = true;
		// Raises the monster's draw depth while chanting. _setFadeEnd resets it to 0.
		_mons.m_specialDepth = 676;
		
		// カァー色
		_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_START", _mons, Config.MONSTER_SKILL_FADE_FRAME ) );
	}
	/** 詠唱開始の終了（フェード） */
	protected void		_controlFadeStart()
	{
		// 即終了時は無条件で詠唱に移行
		if( true == _bDirectQue )
		{
			_bDirectQue = false;
			_setPhase( _PHASE_CHANT );
		}
	}

	/** スキルが開始できる状態の確認 */
	protected	bool	_checkSkillStart()
	{
		// ターゲットがいる場合は、初期化時に範囲指定
		if( true == _skill.m_bNeedSingleTarget )
		{
			// Only single-target skills can fail here, when the current target is no longer
			// targettable; all other skills pass. The check is repeated at chant entry and again
			// at exec entry.
			BattleMonster	targetMons = _mons.m_manager.getMonster( _targetId );
			if( false == _skill.isTargettable( targetMons ) )
			{
				return( false );
			}
		}
		return( true );
	}

	/** 詠唱 */
	protected void		_setChant()
	{
		
		// 詠唱枠
		_effectChant = new EffectChant( _mons );
		_mons.m_effectManager.addEffect( _effectChant );

		// スキル開始条件を満たしている場合のみ演出
		if( true == _checkSkillStart() )
		{
			// スキル開始の合図
			_effectStart = new EffectSkillStart( _mons, _skill );
			_mons.m_effectManager.addEffect( _effectStart );
			
			// SE：
			if( -1 != _skill.m_skillParam.m_seStart )
			{
				AsSoundManager.getInstance().playSe( _skill.m_skillParam.m_seStart, 1.0f, 2 );
			}

			// クリティカル判定
			_skill.setCritical( false );
			if( true == _skill.m_bUseCritical )
			{
				_bCritical = _mons.m_status.isCriticalResult( 0, false );
				if( true == _bCritical )
				{
					// クリティカル用のメッセージ表示
					pumpkin.display.Sprite	sprEffFront = _mons.m_manager.m_battleParam.getPrioritySpr( 106 );
					// 必殺！！
					string					strCritical = MessageManager.getInstance().getMessage( 999 );
					_criticalMsg = new EffectMonsMessage( _mons, sprEffFront, strCritical, -120.0f, -1 );
					_mons.m_effectManager.addEffect( _criticalMsg );

					// アサマへのクリティカル情報登録
					_skill.setCritical( _bCritical );

					// クリティカルエフェクト
					_mons.m_effectManager.addEffect( new EffectMagicCritical( _mons ) );
					
					// SE:クリティカル
					AsSoundManager.getInstance().playSe( 127, 1.0f, 2 );
					// A critical returns early, so the aiming sound below plays only for
					// non-critical chants or when the start check fails.
					return;
				}
			}
		}

		// SE照準
		AsSoundManager.getInstance().playSe( 26, 1.0f, 2 );
		
	}
	/** 詠唱終了待ち */
	protected void		_controlChant()
	{
		// 詠唱じゃなくなった
		if( false == _mons.m_effectManager.isExist( _effectChant ) )
		{
			// 参照解除
			_effectChant = null;
			// 次のフェーズ
			_setPhase( _PHASE_FADE_END );
		}
	}
	
	/** フェードアウト */
	protected void		_setFadeEnd()
	{
		_mons.m_specialDepth = 0;
		// カァー色
		_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_IN", this, Config.MONSTER_SKILL_FADE_FRAME ) );
	}
	/** フェードアウト終了待ち */
	protected void		_controlFadeEnd()
	{
		// 即終了時は無条件で詠唱に移行
		if( true == _bDirectQue )
		{
			_bDirectQue = false;
			_setPhase( _PHASE_MY_EFFECT );
		}
	}

	/** 詠唱開始スパルク削除 */
	protected void		_releaseEffectStart()
	{
		if( null != _effectStart )
		{
			_mons.m_effectManager.releaseEffect( _effectStart );
			_effectStart = null;
		}
	}
	
	/** 個別エフェクト */
	protected void		_setMyEffect()
	{
		// cache
		SkillParam		skillParam = _skill.m_skillParam;
		
		// スキルごとに登録可否
		if( true == MonsterSkill.isMyEffect( _skill ) )
		{
			// エフェクト生成
			EffectSkillMy	effect = new EffectSkillMy( _mons, _skill );
			// 寿命保存
			_effectMyWait = effect.m_nextFrame;
			// 登録
			_mons.m_effectManager.addEffect( effect );

			// 音
			if( -1 != skillParam.m_seMy )
			{
				AsSoundManager.getInstance().playSe( skillParam.m_seMy, 1.0f, 2 );
			}
			
			// 待機モードへ
		}
		else
		{
			// 今回：待機しない
			_setPhase( _PHASE_EXEC );
		}
	}
	/** 個別エフェクト */
	protected void		_controlMyEffect()
	{
		// The count drops by one per control call, not by elapsed frames.
		_effectMyWait --;
		
		//  エフェクト時間が終了したら次へ
		if( _effectMyWait <= 0 )
		{
			_setPhase( _PHASE_EXEC );
		}
	}
	
	/** 詠唱終了（詠唱エフェクト終了待ち） */
	protected void		_setExec()
	{
		// バウンドリリース
		_releaseEffectBound();
		// 詠唱開始スパルク削除
		_releaseEffectStart();
		
		// スキルが開始できる状態の確認
		if( true == _checkSkillStart() )
		{
			// スキル内での演出
			if( true == _skill.exec() )
			{
				
				// フェードアウト解除
				_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_END", null ) );
				
				//スキルが演出なし、またはスキル内で演出が完結した場合は終了
				_setPhase( _PHASE_SKILL_END );
				return;
			}
			else
			{
				
				// 攻撃対象が変な場合はスキル発動終了
				CreatureManager manager = _mons.m_manager;
				BattleMonster	targetMons = manager.getMonster( _targetId );
				// A target ID of -1, as used by no-target skills, passes. Otherwise the target
				// must still be targettable.
				if( (-1 == _targetId) || (_skill.isTargettable( targetMons )) )
				{
					// 火炎瓶や汎用弾丸系は別発射
					if( EffectSkillBullet.isBulletSkill( _skill ) )
					{
						// Bullet skills get a bullet emission. Others get an action emission that
						// also receives _targetPos from the range setup.
						_emissionSkill = new EmissionSkillBullet( _mons, _tension, _skill, _targetId );
					}
					else
					{
						// 今は通常通り1個
						_emissionSkill = new EmissionSkillAction( _mons, _tension, _skill, _targetId, _targetPos );
					}
					// スキル当たり判定で必殺
					_emissionSkill.addEventListener( "BATEVENT_SKILL_PRE_HIT", _cbSkillPreHit );
					// スキル当たり判定を超えたけど、実際はダメージを受けないキャンセル
					_emissionSkill.addEventListener( "BATEVENT_SKILL_PRE_HIT_CANCEL", _cbSkillPreHitCancel );
					// ヒット終了
					_emissionSkill.addEventListener( "BATEVENT_SKILL_HIT_END", _cbSkillHitEnd );
					
					_mons.addEmission( _emissionSkill );
					return;
				}
			}
		}
		// 失敗
		_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_END", null ) );
		// On failure the fade ends and the pause flag is cleared here, so end will not send a fade
		// cancel.
		_bPauseFade = false;
		
		// 不発
		_mons.m_manager.addMessage( MessageManager.getInstance().getMessage( 979 ) );

		// 終了
		_setPhase( _PHASE_SKILL_END );
	}
	/** 発動終了待ち */
	protected void		_controlExec()
	{
		// 発動枠がいなくなるまで
		if( false == _mons.isExistEmission( _emissionSkill ) )
		{
			// 終わる
			_setPhase( _PHASE_SKILL_END );
		}
	}
	
	/** スキル当たり判定時のハンドラ */
	protected void		_cbSkillPreHit( CEvent cevent )
	{
		// Pre-hit just forwards to the pre-hit-cancel handler, which has an empty body.
		_cbSkillPreHitCancel( null );
	}
	/** スキル当たり判定終了時のハンドラ */
	protected void		_cbSkillPreHitCancel( CEvent cevent )
	{
	}
	/** スキル終了時のハンドラ */
	protected void		_cbSkillHitEnd( CEvent cevent )
	{
		_endWaitAction();
	}
	/** 行動終了 */
	protected	void	_endWaitAction()
	{
		// 戻す
		_mons.m_manager.resumeAction( _mons );
		// フェードアウト解除
		_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_FADE_END", null ) );
		// 解除
		_bPauseFade = false;
	}
	
	
	/** スキル終了：メッセージを閉じる＋終了モーションへ */
	protected void		_setSkillEnd()
	{
		// スキル終了通知
		_skill.actionEnd();
		// メッセージ閉じる
		_closeEffectMessage();

		// スキル終了モーションを再生
		if( _mons.m_mcMons.m_motionLabel == "skill" )
		{
			// ループ終了を再生
			_mons.m_mcMons.setMonsterMotion( "_loop_end" );
		}
		else
		{
			// 次の行動へ
			_bEnd = true;
			// フェーズ初期化
			_setPhase( _PHASE_NONE );
		}
	}
	/** スキル終了：モーションの再生終了待ち */
	protected	void	_controlSkillEnd()
	{
		if( true == _mons.m_mcMons.m_bEndMotion )
		{
			// 次の行動へ
			_bEnd = true;
			// フェーズ初期化
			_setPhase( _PHASE_NONE );
		}
	}
	
	
	
	/** 安息設定：歩く */
	protected	void		_setHarmless()
	{
		// The walk lasts 90 frames, counted down by elapsed frames in _controlHarmless, after
		// which the message closes and the action ends.
		_mons.setScrollFollow( false );
		// 歩くモーション
		_mons.m_mcMons.setMotion( "walk", false, false );
		// おしまい：1.5秒後
		_animFrame = 90;
	}
	/** 安息更新：おしまい */
	protected	void		_controlHarmless()
	{
		_animFrame -= ASutil.GetProgressFrame();
		if( _animFrame <= 0 )
		{
			// スキルメッセージ閉じる
			_closeEffectMessage();
			// 終了フラグ
			_bEnd = true;
			_setPhase( _PHASE_NONE );
		}
	}
	
	/** メッセージ閉じる */
	protected	void	_closeEffectMessage()
	{
		// Both messages are closed and nulled, so calling this from skill end, end and harmless in
		// turn is harmless.
		if( null != _effMsg )
		{
			_effMsg.close();
			_effMsg = null;
		}
		if( null != _criticalMsg )
		{
			_criticalMsg.close();
			_criticalMsg = null;
		}
	}
	
	
	/** 効果範囲表示：未配置なら配置 */
	protected	void		_createEffectBound()
	{
		// 詠唱枠と被るのでここで一応解除
		_releaseEffectStart();
		
		// cache
		CreatureManager	manager = _mons.m_manager;
		BattleMonster	targetMons;
		
		// 影深度
		pumpkin.display.Sprite	sprShadow = manager.m_battleParam.m_depthField.m_sprShadow;
		
		// Bound types 0, 2 and 8 share the single-target display. Types 5 and 15 need a live
		// target and store its position in _targetPos. Type 16 uses the breath position, while 6
		// and 4 need no target. Any other value shows no range.
		switch( _skill.m_skillParam.m_bound )
		{
		// 対象周辺１体
		// 自分周辺１体指定
		// 対象周辺２体
		case 0:case 2:case 8:
			_effectBound = new EffectSkillBoundOne( _mons, sprShadow, _skill.m_skillParam, _targetId );
			break;
		// 対象周辺３体
		case 5:
			targetMons = manager.getMonster( _targetId );
			if( null != targetMons )
			{
				_targetPos = targetMons.m_pos;
				_effectBound = new EffectSkillBoundTargetCircle( _mons, sprShadow, _skill.m_skillParam, _targetPos );
			}
			break;
		// 全対象指定斬りスキル用（とりあえず）
		case 15:
			targetMons = manager.getMonster( _targetId );
			if( null != targetMons )
			{
				float	adjWid;
				_targetPos = targetMons.m_pos;
				adjWid = Mathf.Sin( EffectSkillBoundSlash.SLASH_ANGLE );
				// Worked example: a target at y 300 adds (97.5 - (300 - 317)) × sin(SLASH_ANGLE) =
				// 114.5 × sin(SLASH_ANGLE) to x. The y value is then fixed at 414.5.
				_targetPos.x += (97.5f - (_targetPos.y - 317.0f)) * adjWid;	// ターゲットの最奥からこの長さをとることに
				_targetPos.y = 414.5f;
				_effectBound = new EffectSkillBoundTargetSlash( _mons, sprShadow, _skill.m_skillParam, _targetPos );
			}
			break;
		// 指定線
		case 16:
			// The breath position is converted into the monster clip's local space and then offset
			// by the monster's position, giving the end point of the line.
			AsPoint		posGlobalBoundEnd = new AsPoint( _mons.getMc().globalToLocal( _mons.m_breathGlobalPos.v ) );
			posGlobalBoundEnd.x += _mons.m_posX;
			posGlobalBoundEnd.y += _mons.m_posY;
			_targetPos = posGlobalBoundEnd;
			_effectBound = new EffectSkillBoundTargetLine( _mons, sprShadow, _skill.m_skillParam, posGlobalBoundEnd );
			break;
		// 範囲円
		case 6:
			_effectBound = new EffectSkillBoundHereCircle( _mons, sprShadow, _skill.m_skillParam );
			break;
		// 放射
		case 4:
			_effectBound = new EffectSkillBoundRadiation( _mons, sprShadow, _skill.m_skillParam );
			break;
		}

		if( null != _effectBound )
		{
			_mons.m_effectManager.addEffect( _effectBound );
		}
	}
	/** 効果範囲表示：存在チェック＋解除 */
	protected	void		_releaseEffectBound()
	{
		if( null != _effectBound )
		{
			_mons.m_effectManager.releaseEffect( _effectBound );
			_effectBound = null;
		}
	}
	
	//	=========================================================================
	//	
	//	=========================================================================
	/** 個別エフェクトを持つスキルか？ */
	public static	bool	isMyEffect( SkillBase skill )
	{
		// The skill has a per-skill effect when creating the my_front symbol from its swf path
		// returns non-null. NoErrorCheck is called before the lookup.
		McManager.NoErrorCheck();
		return( ResourceManager.getInstance().createResource( _EFFECT_SYMBOL, skill.m_skillParam.m_swfPath ) != null );
	}
	

	//	=========================================================================
	//	クラス変数
	//	=========================================================================
	/** メッセージ */
	protected	EffectMonsMessage		_effMsg;
	protected	EffectMonsMessage		_criticalMsg;
	/** 対象になるID */
	protected	int		_singleTargetId;
	/** フェーズ */
	protected	int		_phase;
	/** フレーム計算 */
	protected	int		_animFrame;
	/** ターン設定 */
	protected	int		_enchentTurn;
	/** 緊張度 */
	protected	int		_tension;
	
	//	スキル内のエフェクト
	/** バウンド */
	protected	EffectSkillBound	_effectBound;
	/** 詠唱枠 */
	protected	EffectChant			_effectChant;
	/** 詠唱開始時の合図エフェクト */
	protected	EffectSkillStart	_effectStart;
	/** 個別エフェクトウェイト */
	protected	int				_effectMyWait;
	
	//	object
	/** 詠唱終了待ち */
	protected	Emission		_emissionSkill;
	
	/** 終了しているか？ */
	protected bool			_bEnd;
	/** フェードポーズフラグ */
	protected bool			_bPauseFade;
	
	/** 必殺フラグ */
	protected bool			_bCritical;

	/** 使用するスキル情報 */
	protected SkillBase		_skill;
	protected int			_targetId;
	protected AsPoint		_targetPos;
}
