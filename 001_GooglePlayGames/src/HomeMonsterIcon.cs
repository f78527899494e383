/*
 * Drives one monster icon on the home screen as a per-frame state machine. control() dispatches on
 * _phase to a _control* method, and _setPhase() runs the matching _change* method once on entry.
 * The idle, nap and walk phases chain into each other through _randomDecideAction, which draws the
 * next phase by percentage. A drag switches to the drop phase, and a release outside the allowed
 * area walks the icon back toward _moveEndPos. Destination and range checks go through the
 * HomeMenuMain passed in, and _controlAft applies rebound offsets and eases the position toward
 * its limited value every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;

//--------------------------------------------------------
//--  ホーム画面ﾃﾓﾝｽﾀｰｱｲｺﾝ管理.
//--------------------------------------------------------
public class HomeMonsterIcon : MonsterIconProf {
	/// <summary>
	/// The points are allocated before _randomDecideAction because the phase entry methods it can
	/// reach read and write them.
	/// </summary>
	public HomeMonsterIcon(ProfileMonster prof, HomeMenuMain homeMenu) : base( prof ) {
		_vec = new AsPoint();
		_homeMenu = homeMenu;
		m_bIcon = false;
		m_bDispNameLv	= true;
		m_bDispNameSideRank = true;
		_bEnablePinch = true;
		m_baseScale = _MONSTER_SCALE;
		_moveEndPos = new AsPoint();
		_reboundAccel = new AsPoint();
		
		// Both odds are zero, so the first phase comes from whatever index the lot returns for an
		// all-zero list; any index other than 0 or 1 means stay.
		_randomDecideAction( 0, 0 );
	}
	
	//------------------------------------------------------
	/**	解放.
	 */
	override public void	release() {
		base.release();
		// After release, any phase that reaches _homeMenu would throw, so the icon must not be
		// controlled again.
		_homeMenu = null;
	}
	
	/**	ドラッグ開始後.
	 */
	override public void	startDragPhase() {
		base.startDragPhase();
		// The drop phase does nothing until _controlDrop sees m_bDrag cleared.
		_setPhase( _PHASE_DROP );
	}
	
	/**	エリア移動中か.
	 */
	public bool	isModPos() { return _phase == _PHASE_MOD_POS; }
	
	//------------------------------------------------------
	/**	プロパティ：移動範囲.
	 */
	public Rectangle	m_moveRange {
		// Stores a clone, and _controlAft reads _moveRange, so this must be assigned before the
		// first _controlAft.
		set { _moveRange = value.clone(); }
	}
	
	//------------------------------------------------------
	override public void	control() {
		base.control();

		// _PHASE_NONE and unknown values fall through with no per-frame work.
		switch ( _phase ) {
		case _PHASE_STAY	:	_controlStay();	break;
		case _PHASE_SLEEP	:	_controlSleep();	break;
		case _PHASE_MOVE	:	_controlMove();	break;
		case _PHASE_DROP	:	_controlDrop();	break;
		case _PHASE_MOVE2	:	_controlMove2();	break;
		case _PHASE_MOD_POS :	_controlModPos();	break;
		}
	}
	
	//------------------------------------------------------
	// 共通.
	//------------------------------------------------------
	/**	フェイズ変更.
	 */
	protected void	_setPhase( int phase ) {
		// The phase is assigned before the entry method runs, so an entry method that calls
		// _setPhase again, such as _changeMove falling back to stay, leaves its own phase in
		// place.
		_phase = phase;
		
		switch ( _phase ) {
		case _PHASE_STAY	:	_changeStay();	break;
		case _PHASE_SLEEP	:	_changeSleep();	break;
		case _PHASE_MOVE	:	_changeMove();	break;
		case _PHASE_DROP	:	_changeDrop();	break;
		case _PHASE_MOVE2	:	_changeMove2();	break;
		case _PHASE_MOD_POS :	_changeModPos();	break;
		}
	}
	
	/**	次回の行動をランダム決定する.
	 */
	protected void	_randomDecideAction( int movePer, int sleepPer ) {
		// The drop phase must survive until release, so no lot is drawn while dragging.
		if ( m_bDrag ) {
			// ドラッグ中はフラグ変更しない.
			return;
		}
		// Because _controlStay returns early when dead, a dead monster stays idle for good.
		if ( m_profMons.m_bDead ) {
			// 死亡状態の場合は行動しない.
			_setPhase( _PHASE_STAY );
			return;
		}
		

		// フェイズ行動を抽選.
		ArrayList lotList = new ArrayList( new int[] { movePer, sleepPer } );
		int nextPhase = LotUtil.decideByLot( new LotInfo( lotList, 100, -1 ) );
		
		// Index 0 is drawn with movePer and index 1 with sleepPer; for example, _controlStay
		// passes (80, 20) normally and (100, 0) right after a nap.
		switch ( nextPhase ) {
		case 0	:	_setPhase( _PHASE_MOVE );	break;
		case 1	:	_setPhase( _PHASE_SLEEP );	break;
		default	:	_setPhase( _PHASE_STAY );	break;
		}
	}

	//------------------------------------------------------
	// カウント：待機.
	//------------------------------------------------------
	protected static readonly int	_STAY_FRAME_MIN 	= ASutil.Calc15FrameRateTo( 30 );	// 停止時間[Frame].
	protected static readonly int	_STAY_FRAME_MAX 	= ASutil.Calc15FrameRateTo( 90 );	// 停止時間[Frame].
	protected const int			_PHASE_NONE		= 0	;
	protected const int			_PHASE_STAY 	= 1	;
	protected const int			_PHASE_SLEEP	= 2	;
	protected const int			_PHASE_MOVE 	= 3	;
	protected const int			_PHASE_DROP		= 4	;
	protected const int			_PHASE_MOVE2	= 5	;
	protected const int			_PHASE_MOD_POS	= 6	;	// エリアﾁｪﾝｼﾞ移動.
	private const int			_RANDOM_MOVE_COUNT	= 4	;	// ジャンプ移動の候補方向数.
	protected static int		_MOVE_PER_1ST		= 80;	// 初回の移動抽選.
	protected static int		_SLEEP_PER_1ST		= 10;	// 初回の昼寝抽選.
	/// <summary>
	/// Used after a walk or jump ends, and passed with zero sleep odds.
	/// </summary>
	protected static int		_MOVE_PER_AFT_MOVE	= 20;	// 移動後の移動抽選.
	protected static int		_SLEEP_PER_AFT_STAY	= 20;	// 数秒後の昼寝抽選.

	/// <summary>
	/// Counts down in the stay, sleep, walk and jump phases, but counts up from 0 in the
	/// area-return phase, where it only paces the smoke effect.
	/// </summary>
	protected int					_phase;		// 現在のフェイズ.
	protected int					_frame;		// 現在のフェイズ経過時間.
	
	protected AsPoint				_moveEndPos;	// 移動最終地点.
	
	protected bool					_bEndSleep;	// 今回の昼寝は終了しているか.
	protected HomeMenuMain			_homeMenu;	// ホームメニュー.
	
	//------------------------------------------------------
	protected const float			_MONSTER_SCALE			= 1.3f;		// モンスター規定サイズ.
	public AsPoint		m_moveEndPos {
		get { return _moveEndPos; }
		set { _moveEndPos = value.clone(); }
	}
	
	//------------------------------------------------------
	/**	当たり判定ﾌﾟﾛﾊﾟﾃｨ.
	 */
	override public Rectangle	m_collisionGlobalRect {
		// Hit tests use the monster clip's own global rectangle.
		get { return _mcMons.m_collisionGlobalRect; }
	}
	
	//------------------------------------------------------
	static protected float		_MOVE_RANGE		= 150.0f;	// 移動範囲.
	static protected float		_MOVE_SPEED		= ASutil.Calc15FrameRateToFloat2(3.0f);// 停止位置へ初期値で移動する場合の速度.
	/// <summary>
	/// The fixed step per control call while returning into the area, not scaled by elapsed frames.
	/// </summary>
	static protected float		_MOVE_MOD_SPEED	= 40.0f;	// 修正時の速度.
	private AsPoint				_reboundAccel;	// 跳ね返るときの加速度
	//------------------------------------------------------
	private AsPoint				_vec;			// 移動中の方向ﾍﾞｸﾄﾙ.
	private Rectangle			_moveRange;		// 移動範囲.
	public AsPoint	m_reboundAccel { 
		get { return _reboundAccel; }
		set { _reboundAccel = value; } 
	}

	//==============================================================================
	//--　フェイズ切り替え関係.
	//==============================================================================
	//------------------------------------------------------
	//	停止.
	/**	機能：停止フェイズの開始時処理.
	*/
	protected void _changeStay() {
		// フレーム数のランダム決定.
		ZnRandom	rand = ZnRandom.globalInstance();
		_frame = rand.getRange16(_STAY_FRAME_MIN, _STAY_FRAME_MAX);
		if ( _bEndSleep ) {
			// 昼寝から抜けてきた場合、短く.
			_frame /= 2;
		}
		
		// 待機モーション.
		setMotion("stay", false);
	}
	
	/**	機能：停止フェイズの制御.
	*/
	protected  void _controlStay() {
		if ( m_profMons.m_bDead ) {
			return;
		}
		
		// Subtracting the elapsed frame count keeps durations the same when frames are skipped.
		_frame -= ASutil.GetProgressFrame();
		if ( _frame <= 0 ) {
			// 基本は20%の確率で昼寝へ（起きたばかりの場合は0%.
			// 移動は残りの確率.
			int sleepPer = ( _bEndSleep ? 0 : _SLEEP_PER_AFT_STAY );
			int movePer = 100 - sleepPer;
			_randomDecideAction( movePer, sleepPer );
		}
	}

	//------------------------------------------------------
	//	昼寝.
	static protected readonly int	_SLEEP_FRAME_MIN 	= ASutil.Calc15FrameRateTo( 15 );	// 昼寝時間[Frame].
	static protected readonly int	_SLEEP_FRAME_MAX 	= ASutil.Calc15FrameRateTo( 150 );	// 昼寝時間[Frame].

	/**	機能：昼寝フェイズの開始時処理.
	*/
	protected void _changeSleep() {
		// フレーム数のランダム決定.
		ZnRandom	rand = ZnRandom.globalInstance();

		_frame = rand.getRange16(_SLEEP_FRAME_MIN, _SLEEP_FRAME_MAX);
		
		// 睡眠モーション.
		setMotion("sleep", false);
	}
	
	/**	機能：昼寝フェイズの制御.
	*/
	protected void _controlSleep() {
		// フレーム数をﾃﾞｸﾘﾒﾝﾄ.
		_frame -= ASutil.GetProgressFrame();

		// 待機フレームが経過したら待機に戻して、次行動.
		if ( _frame <= 0 ) {
			// The flag halves the next idle and sets the nap odds to 0 in _controlStay, so two
			// naps never run back to back.
			_bEndSleep = true;
			_setPhase( _PHASE_STAY );
		}
	}
	
	//------------------------------------------------------
	//	移動.

	/**	機能：移動フェイズの開始時処理.
	*/
	protected void	_changeMove() {
		
		ZnRandom	rand = ZnRandom.globalInstance();
		AsPoint		pos = m_pos;

		// 行動可能な場所をリストアップ.
		ArrayList	moveDestList = new ArrayList();
		
		// Each of ten random points on a 1024 by 576 field only fixes a direction: for example,
		// pos (500,300) and point (900,300) give (400,0), rescaled to a length of 100 to 300, say
		// 200, which gives the destination (700,300).
		for ( int i = 0 ; i < 10 ; i++ ) {
			AsPoint		vec2 = new AsPoint( rand.getRange16(0, 1024), rand.getRange16(0, 576) );
			vec2 = vec2.subtract(pos);
			vec2.normalize(rand.getRange16(100,300));	// 移動距離決定.
			moveDestList.Add( vec2.add(pos) );	// 相対から絶対に戻す.
		}
		
		// 可能な場所がひとつでもあるなら.
		if ( moveDestList.Count > 0 ) {
			// The home menu filters the candidates; if none remain, the icon falls back to stay
			// below.
			moveDestList = _homeMenu.checkMonsMovePos( this, moveDestList );
			if ( moveDestList.Count > 0 ) {
				// The upper bound is passed as Count-1 and the result is used directly as an
				// index.
				int 		resId = rand.getRange16(0, moveDestList.Count-1);
				_moveEndPos = (AsPoint)moveDestList[resId];
				AsPoint		vec = _moveEndPos.subtract(pos);
				float		speed = _MOVE_SPEED;

				// Walk time is distance over per-frame speed, rounded up: if _MOVE_SPEED were 4, a
				// 200-unit trip would take 50 frames.
				_frame = AScomp.toInt( Mathf.Ceil( vec.length / speed ) );

				// 移動モーション.
				setMotion("walk", false);
				
				// 起床解除.
				_bEndSleep = false;		// 昼寝無し.
				return;
			}
		}

		// ここに来たら条件を満たす場所が無かったので、待機対応.
		_setPhase( _PHASE_STAY );
	}
	
	/**	機能：移動フェイズの制御.
	*/
	protected void	_controlMove() {
		// 移動.
		int		prog = ASutil.GetProgressFrame();
		AsPoint	pos = m_pos;
		AsPoint	vec = _moveEndPos.subtract( pos );
		float	rem = vec.length;
		// The step grows with the elapsed frames so the walking speed holds when frames are
		// dropped.
		float	speed = _MOVE_SPEED * prog;	// 現在の速度.
		
		// FlipX変更.
		m_bFlipX = vec.x < 0.0f;
		
		// 残り距離がスピードを超える場合は正規化する.
		if ( rem > speed ) {
			// When the target is closer than one step, the step is left at the remaining distance,
			// so the icon lands on _moveEndPos instead of overshooting.
			vec.normalize( speed );
		}
		
		// 移動後座標を決定.
		pos.offset( vec.x, vec.y );

		// 位置設定.
		m_pos = pos;
		
		// 移動残り時間の減算.
		_frame -= prog;
		
		// 終了.
		if ( _frame <= 0 ) {
			// The walk ends when the frame budget runs out, which the step clamp makes coincide
			// with arrival.
			_randomDecideAction( _MOVE_PER_AFT_MOVE, 0 );	// 移動後は低確率で再移動.
		}
	}

	//------------------------------------------------------
	//	ドラッグ.
	/**	機能：ドラッグフェイズの開始時処理.
	*/
	protected void _changeDrop() {
	}
	
	/**	機能：ドラッグフェイズの制御.
	*/
	protected  void _controlDrop() {
		if ( m_bDrag == false ) {
			// 一度起してしまったら、昼寝は行われない.
			_bEndSleep = false;
			// Clearing _vec makes the next jump choose a random direction instead of reusing an
			// old one.
			_vec.x = 0;
			_vec.y = 0;
			// 移動範囲外に置かれたら範囲内へ戻る.
			if ( _homeMenu.checkMoveInRange( m_pos ) == false ) {
				// The return walk heads for the current _moveEndPos, so that point must already
				// lie inside the area.
				_setPhase( _PHASE_MOD_POS );
				return;
			}
			// 次の行動を決める.
			_randomDecideAction( 0, 0 );
		}
	}

	//------------------------------------------------------
	//	エリア移動修正.
	//------------------------------------------------------
	protected void	_changeModPos() {
		// エリアﾁｪﾝｼﾞ時の画面外を修正.
		_vec = _moveEndPos.subtract( m_pos );
		_vec.normalize( _MOVE_MOD_SPEED );

		// 移動モーション.
		setMotion("walk", false);

		// 毎フレーム移動用のフレームカウンタリセット.
		_frame = 0;
		
		//左右向き変え.
		m_bFlipX = _vec.x < 0.0f;
	}
	
	/**	機能：エリア移動修正フェイズの制御.
	*/
	protected  void _controlModPos() {
		bool 		bEnd = false;
		AsPoint		vec2 = m_pos.add( _vec );
		AsPoint		vec3 = _moveEndPos.subtract( vec2 );
		// vec2 is the next position and vec3 points from it to the target; a negative dot product
		// means that step would pass the target.
		float		sp = _vec.x * vec3.x + _vec.y * vec3.y;

		// 終点とﾍﾞｸﾄﾙの内積が負になったら最終到達地点に移動したとする.
		if ( sp < 0.0f ) {
			// Each passing step is halved and still taken; a step of 40 halves to 20, 10, 5, 2.5
			// and 1.25, ending the phase on the fifth halving.
			_vec.x *= 0.5f;
			_vec.y *= 0.5f;
			vec2 = m_pos.add( _vec );
			bEnd = true;
		}
		
		m_pos = vec2;
		// Smoke appears every Calc15FrameRateTo(2) frames, counted from 0 at phase entry.
		if ( _frame % ASutil.Calc15FrameRateTo(2) == 0 ) {
			_addEffectDashSmoke();
		}

		if ( bEnd && _vec.length < 2.0 ) {
			_vec.x = 0.0f;
			_vec.y = 0.0f;
			_randomDecideAction( 0, 0 );
		}
		_frame += ASutil.GetProgressFrame();
	}

	//ダッシュエフェクト設置
	private void _addEffectDashSmoke() {
		// With no parent there is nowhere to attach the effect, so none is made.
		DisplayObjectContainer	dc = this.getMc().parent;
		if ( dc != null ) {
			//エフェクトの作成
			EffectDashMystify effMyst = new EffectDashMystify(dc, m_pos, m_bFlipX ? -1 : 1, 0, false);
			this._effectManager.addEffect(effMyst);
		}
	}

	//------------------------------------------------------
	//	ジャンプ移動.
	//------------------------------------------------------
	protected void	_changeMove2() {
		// Cleared so that a null after the selection loop means no candidate fell inside a move
		// range.
		_lastRange = null;

		ZnRandom	rand = ZnRandom.globalInstance();

		// 移動指定が無い場合は、ランダムな方向へ移動.
		List<AsPoint>	moveList = new List<AsPoint>();	// 少ないので普通に使う.
		// With no preset direction, four angles starting at -50 to -40 degrees and widening by 10
		// to 20 degrees each are used, each mirrored in x, giving eight candidates; for example,
		// -45, -30 and their mirrored counterparts.
		if ( _vec.length == 0.0f ) {
			int	deg = -50 + rand.getRange16(0, 10);
			for ( int i = 0 ; i < _RANDOM_MOVE_COUNT ; i++ ) {
				AsPoint		vec = AsPoint.polar( _MOVE_SPEED, ZnUtils.deg2rad(deg) );

				moveList.Add( vec );			// 左右反転で二つ登録.	
				vec = vec.clone();
				vec.x *= -1.0f;
				moveList.Add( vec );

				deg += rand.getRange16(10, 20);		// 回転移動量を加算調整.
			}
		}else {
			// A preset direction becomes the only candidate and is used once.
			moveList.Add( _vec.clone() );
			_vec.x = 0;
			_vec.y = 0;
		}

		// 現在位置を基準に、移動可能な座標を選定.
		for ( int i = moveList.Count-1 ; i >= 0 ; i-- ) {
			// 抽選.
			int			resId = rand.getRange16(0, moveList.Count-1);
			AsPoint		vec = moveList[resId];	// vecの位置を進めた場合の判定をする.
			AsPoint		destPos = m_pos.add(vec);
			Rectangle	range = _homeMenu.getMoveRange( destPos );

			// 範囲が取得できない場合は、候補の座標を削除する.
			if ( range == null ) {
				moveList.RemoveAt( resId );
			}else {
				// 決定.
				_vec        = vec.clone();
				_lastRange  = range.clone();
				break;
			}
		}

		// ここに来たらどの位置にも配置できなかった.
		if ( _lastRange == null ) {
			// 次の行動を決める.
			_randomDecideAction( 0, 0 );
			return;
		}

		// 他のモンスターと重なるなら、移動しない.
		List<AsPoint>	nearList = _homeMenu.checkNearMons( this, _vec );
		if ( nearList.Count > 0 ) {
			_vec.x = 0;
			_vec.y = 0;
			_randomDecideAction( 0, 0 );
			return;
		}else {
			// 移動時間を計算.
			_frame = ASutil.CalcSecondToFrame( rand.getRange16(2, 4) );
			
			// 移動モーション.
			setMotion("walk", false);

			// 起床解除.
			_bEndSleep = false;		// 昼寝無し.
		}
	}
	
	/**	機能：ジャンプ移動フェイズの制御.
	*/
	protected void _controlMove2() {
		// 移動.
		AsPoint	pos = m_pos;

		// FlipX変更.
		m_bFlipX = _vec.x < 0.0f;

		// 移動座標を決定して、何かと重なったら逆向きにさせる.
		pos.offset( _vec.x, _vec.y );
		// pos is still a local copy here, so on contact the move is abandoned; the summed contact
		// points, reversed and scaled to the move speed, are left in _vec, which _changeMove2
		// treats as its only candidate.
		List<AsPoint>	nearList = _homeMenu.checkNearMons( this, _vec );
		if ( nearList.Count > 0 ) {
			AsPoint	tmpVec = new AsPoint();
			foreach ( AsPoint p in nearList ) {
				tmpVec.offset( p.x, p.y );
			}
			tmpVec.normalize( _MOVE_SPEED * -1 );
			_vec = tmpVec.clone();
			_randomDecideAction( 0, 0 );
			return;
		}
		
		// 移動残り時間の減算.
		_frame -= ASutil.GetProgressFrame();
		
		// 移動後座標から移動範囲を取得.
		Rectangle	range = _homeMenu.getMoveRange( pos );
		
		// 移動後座標が有効な場合はそのまま移動.
		if ( range != null ) {
			// 位置設定.
			m_pos = pos;

			// 今回の移動範囲で上書き.
			_lastRange = range.clone();
			
			// 終了.
			if ( _frame <= 0 ) {
				// Clearing _vec makes the next jump pick a random direction.
				_vec.x = 0.0f;
				_vec.y = 0.0f;
				_randomDecideAction( _MOVE_PER_AFT_MOVE, 0 );	// 移動後は低確率で再移動.
			}
		}else {
			// 移動後が範囲外だったら、速度を反射させる.
			if ( _lastRange != null ) {
				// An axis is flipped only when the icon is still heading further out on that side:
				// for example, with left 0, pos.x -3 and vx -5, vx becomes 5.
				if ( pos.x < _lastRange.left && _vec.x < 0.0 ) {
					_vec.x *= -1.0f;
				}
				if ( pos.x > _lastRange.right && _vec.x > 0.0 ) {
					_vec.x *= -1.0f;
				}
				if ( pos.y < _lastRange.top && _vec.y < 0.0 ) {
					_vec.y *= -1.0f;
				}
				if ( pos.y > _lastRange.bottom && _vec.y > 0.0 ) {
					_vec.y *= -1.0f;
				}
				// 上書き.
				pos = m_pos;						// 移動前座標を再取得.
				m_bFlipX = _vec.x < 0.0f;			// flipXをちゃんと校正もする.
				pos.offset( _vec.x, _vec.y );		// 反射後の方向へ移動.
				m_pos = pos;
			}else {
				// 移動範囲が無く何処へも行けない場合は次の行動を決める.->通常ありえない.
				_randomDecideAction( 0, 0 );
			}
		}

		
	}
	
	//------------------------------------------------------
	/**	絶対ベクトルが有効範囲内/外.
	 */
	private bool	isInLange( AsPoint vec, float l ) {
		return vec.x * vec.x + vec.y * vec.y < l * l;
	}
	/// <summary>
	/// The range that the last accepted jump position fell in, used to reflect the velocity at its
	/// edges.
	/// </summary>
	private Rectangle	_lastRange;							//判定を通った座標範囲
	
	//------------------------------------------------------
	override protected void _controlAft() {
		// 跳ね返る処理
		if (_pos.x + _reboundAccel.x > 921.6f - m_collisionSize
			&& _reboundAccel.x > 0.0f) {
			_reboundAccel.x = 0;
		} else if (_pos.x + _reboundAccel.x < _moveRange.left+m_collisionSize
			&& _reboundAccel.x < 0.0f) {
			_reboundAccel.x = 0;
		} 
		if (_pos.y + _reboundAccel.y< _moveRange.top
			&& _reboundAccel.y < 0.0f) {
			_reboundAccel.y = 0;
		} else if (_pos.y + _reboundAccel.y > _moveRange.bottom
			&& _reboundAccel.y > 0.0f) {
			_reboundAccel.y = 0;
		} 
		if (_reboundAccel.length > 0.0f) {
			// The surviving offset is applied once, then zeroed, so each rebound set through
			// m_reboundAccel acts for a single frame.
			_pos = _pos.add(_reboundAccel);
			_reboundAccel.x = _reboundAccel.y = 0;
			_pos = _limitPositionSub();
		}


		// 下の方に行くと限界値が上に移動してしまう問題への対応。
		if ( m_bDrag == false && _mcMons.parent != null ) {
			AsPoint	destPos = this._limitPositionSub();
			destPos = destPos.subtract( _pos );
			// Closing half the gap each frame eases the icon in: a gap of 10 becomes 5, then 2.5.
			_pos.x += destPos.x / 2;	// 半分ぐらい補正してごまかす.
			_pos.y += destPos.y / 2;
		}
		
		base._controlAft();
	}

	//-----------------------------------------------
	/**	機能：移動座標を移動範囲内にリミットする.
	*/
	protected AsPoint	_limitPositionSub( bool bMark = false ) {
		// Round-trips _pos through the parent's localToGlobal and globalToLocal and returns the
		// result, so the parent clip must exist.
		AsPoint	pos = new AsPoint( this._mcMons.parent.localToGlobal( _pos.clone().v ) );
		pos = new AsPoint( this._mcMons.parent.globalToLocal( pos.v ) );

		return pos;
	}
}
