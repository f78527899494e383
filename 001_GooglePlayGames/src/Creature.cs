/*
 * Provides a base class for battle objects, a carriage subclass built around a CarriageBase
 * display object, and an event type that carries a message string. Each creature holds a position,
 * a camp (division), a nested pause counter and per-frame hooks (controlPre, control, controlAft,
 * draw) that subclasses override. The carriage's control runs the handler for the current _phase,
 * advances CarriageBase and counts down the danger caption; controlAft then copies _pos onto the
 * movie clip. Carriage damage goes from addDamage through _addDamageEffect (caption, hit effect,
 * damage phase) to a BattleEvent carrying the remaining HP, clamped at zero; addDamage itself
 * never writes m_hp_carriage.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

	/// <summary>
	/// Base defaults return null, zero or false, so subclasses must override getMc, getDepth and
	/// m_classType to be drawn, depth-sorted and classified.
	/// </summary>
	public class CreatureBase : EventDispatcherEx,IDepthObject,IScrollObject  {
		//----------------------------------------------------------------
		// クラスタイプ
		// Belong
		public const int	CLASS_TYPE_NONE	= 0;
		public const int	CLASS_TYPE_CARRIAGE	= 1;
		public const int	CLASS_TYPE_MONSTER	= 2;
		// 陣営（MonsterCommon.DIVISION_*）
		public const int	DIVISION_ALLY			= MonsterCommon.DIVISION_PLAYER;
		public const int	DIVISION_PLAYER_MONSTER	= MonsterCommon.DIVISION_PLAYER;
		public const int	DIVISION_ENEMY			= MonsterCommon.DIVISION_ENEMY;
		public const int	DIVISION_ENEMY_MONSTER	= MonsterCommon.DIVISION_ENEMY;
		public const int	DIVISION_CARRIAGE		= MonsterCommon.DIVISION_CARRIAGE;
		//----------------------------------------------------------------
		private int					_classType;
		protected CreatureManager	_manager;
		protected AsPoint			_pos;
		/// <summary>
		/// Set only by requestRelease and never cleared here; m_bRequestRelease exposes it for
		/// polling.
		/// </summary>
		protected bool				_bRequestRelease;			// 破棄リクエスト
		/// <summary>
		/// Nesting counter: each pause adds one and each unpause removes one, and the creature
		/// counts as paused while it is above zero.
		/// </summary>
		protected int				_pauseCount;				// ポーズカウント
		protected int				_division;					// モンスターのパーティ（0:君 1:僕）
		protected bool				_bScrollFollow;

		protected bool				_bRetire;					// 戦闘不能(リタイア用)
		protected bool				_bEventMode;				// イベント中のモード

		/// <summary>
		/// _pauseCount and _bRetire keep their default zero and false, so a new creature starts
		/// unpaused.
		/// </summary>
		public CreatureBase(CreatureManager manager, int division) {
			_manager			= manager;
			_division			= division;
			_bRequestRelease	= false;
			_bScrollFollow		= false;
			_bEventMode			= false;

			_pos				= new AsPoint();
		}

		//========================================
		// プロパティ
		//========================================
		public CreatureManager m_manager { get { return _manager; } }
		/// <summary>
		/// The setter copies x and y into the existing _pos instance rather than replacing it.
		/// </summary>
		public AsPoint m_pos { get { return _pos.clone(); } set { _pos.x = value.x; _pos.y = value.y; } }
		public float  m_posX { get { return _pos.x; } set { _pos.x = value; } }
		public float  m_posY { get { return _pos.y; } set { _pos.y = value; } }
		public virtual AsPoint m_globalPos { get { return null; } set { } }
		public virtual float getDepth() { return 0; }	// 奥行き
		public virtual MovieClip getMc() { return null; }	// ScrollObjectで必須
		public virtual bool   m_bPause { get { return _pauseCount > 0; } set { } }
		public int      m_division { get { return _division; } }
		/// <summary>
		/// Any division other than CAMP_PLAYER, the carriage's included, yields CAMP_PLAYER as the
		/// rival.
		/// </summary>
		public int      m_rivalDivision { get { return(_division == BattleDefine.CAMP_PLAYER) ? BattleDefine.CAMP_ENEMY : BattleDefine.CAMP_PLAYER; } }
		public bool     m_bDivPlayer { get { return _division == BattleDefine.CAMP_PLAYER; } }
		public bool     m_bDivEnemy { get { return _division == BattleDefine.CAMP_ENEMY; } }
		public bool     m_bRequestRelease { get { return _bRequestRelease; } }
		public void requestRelease() { _bRequestRelease = true; }
		public bool     m_bRetire { get { return _bRetire; } }
		public virtual int      m_classType { get { return CLASS_TYPE_NONE; } }
		public virtual bool     m_bEffect { get { return false; } }		// エフェクトかどうか

		/** 制御前の処理 */
		public virtual void controlPre() {
		}

		/** 制御 */
		public virtual void control() {
		}

		/** 制御後の処理 */
		public virtual void controlAft() {
		}

		/** 描画 */
		public virtual void draw() {
		}

		public virtual float m_collisionSize { get { return 0; } }	// 当たり判定サイズ
		/// <summary>
		/// Straight-line distance: a point offset by (3, 4) from this creature gives 5.
		/// </summary>
		public virtual float getDistancePos(AsPoint val) {
			AsPoint	dis = m_pos.subtract(val);
			float	len = dis.length;
			return len;
		}
		public virtual float getDistance(CreatureBase creature) {
			AsPoint	dis = m_pos.subtract(creature.m_pos);
			float	len = dis.length;
			return len;
		}
		/// <summary>
		/// Shifts the other creature's x by half its collision size toward this one, measuring to
		/// its near edge. Example: self at x=100, other at x=60 with size 20 gives posCre.x=70 and,
		/// at equal y, a distance of 30. Equal x takes the else branch and shifts left.
		/// </summary>
		public virtual float getDistanceWeightY(CreatureBase creature) {	// 相手の当たり判定の端までの距離
			AsPoint      pos = m_pos;
			AsPoint   posCre = creature.m_pos;
			if(pos.x > posCre.x) {
				posCre.x += creature.m_collisionSize / 2;
			} else {
				posCre.x -= creature.m_collisionSize / 2;
			}
			var   dis = pos.subtract(posCre);
			float len = dis.length;
			return len;
		}
		/// <summary>
		/// Signed: positive when this creature is to the right of the other.
		/// </summary>
		public virtual float getXDistance(CreatureBase creature) {
			float	dis = m_pos.x - creature.m_pos.x;
			return dis;
		}

		// 色補正

		public virtual void setColorTransform(ColorTransform color) {
			// Creatures without a movie clip ignore the colour change.
			if(getMc() != null) {
				ASutil.TransformColor(getMc(), color);
			}
		}

		/// <summary>
		/// Bounds are in stage coordinates against a fixed 1024 by 576 screen. Horizontally the
		/// clip counts as out only when it lies wholly past an edge, but vertically any overhang
		/// above 0 or below 576 counts.
		/// </summary>
		public virtual bool isScreenOut() {	//画面外にはみ出しているか
			Rectangle rect = getMc().getBounds(getMc().stage);
			return (rect.right < 0) || (rect.left > 1024f) || (rect.top < 0) || (rect.bottom > 576f);
		}

		public virtual void setEventMode(bool val) {
			// Only an actual change runs _procChangeEventMode, so repeating the same value does
			// nothing.
			if(_bEventMode != val) {
				_bEventMode = val;
				_procChangeEventMode();
			}
		}

		public virtual bool m_bScrollFollow { get { return _bScrollFollow; } }

		public virtual void addScrollPos(AsPoint pos) {	// スクロール用のポジション加算
			// Moves the creature in place by the scroll delta.
			this._pos.offset(pos.x, pos.y);
		}

		/// <summary>
		/// Returns whether the creature is still paused: two pause(true) calls followed by one
		/// pause(false) leave the count at 1, so it returns true. The assert fires if unpauses
		/// outnumber pauses.
		/// </summary>
		protected virtual bool _pause(bool bPause) {
			if(bPause) {
				_pauseCount ++;
			} else {
				_pauseCount --;
			}
			DebugUtil.assert(_pauseCount >= 0, "CreatureBase.as:ポーズ解除が必要以上に呼ばれています");
			return _pauseCount > 0;
		}

		/// <param name="fromMons">ダメージ・回復の発生源</param>
		protected void _setDamageMessage(BattleMonster mons, BattleMonster fromMons, DamageInfo dmg) {
			MessageManager	manager = MessageManager.getInstance();
			int				msgId = -1;						// 初期化
			string				name = mons.m_nick;			// 初期化
			{
				switch(dmg.m_type) {
					case Damage.DAMAGE_TYPE_CRITICAL:
						msgId	= m_bDivEnemy   ? 985 : 984;
						name	= m_bDivEnemy   ? fromMons.m_nick : mons.m_nick;
						break;
					case 4:
						if(dmg.m_value == 0) {
							msgId	= 988;
						} else {
							msgId	= m_bDivEnemy   ? 987 : 986;
						}
						name	= dmg.m_value > 0   ? fromMons.m_nick : mons.m_nick;
						break;
					case 5:
						if(dmg.m_value == 0) {
							msgId = 994;
						} else {
							msgId = 993;
						}
						break;
					case 6:
						msgId = 996;
						break;
					// This is the only branch that can leave msgId at -1. With any other skill ID,
					// no message is produced.
					case 3:
						if(dmg.m_useSkillId == 70) {
							msgId	= 995;
						}
						break;
					default:
						msgId	= m_bDivEnemy   ? 983 : 982;
						name	= m_bDivEnemy   ? fromMons.m_nick : mons.m_nick;
						break;
				}
			}

			// 何もしない場合はNG
			if(msgId == -1) {
				return;
			}

			// 会心の一撃判定
			if(dmg.m_bCritical) {
				_manager.addMessage(manager.getMessage(m_bDivEnemy ? 997 : 998));
			}

			string message = manager.getMessage(msgId);
			// Every occurrence of the monster and damage placeholders is replaced.
			message = AScomp.replace(message, new RegexPack(@"/monster/", "g"), name);
			message = AScomp.replace(message, new RegexPack(@"/damage/", "g"), dmg.m_value.ToString());
			_manager.addMessage(message);
		}

		/// <summary> ダメージをメッセージに出力します </summary>
		/// <param name="mons">ダメージを受けたモンスター</param>
		public void setReflectMessage(BattleMonster mons, string targetNick, DamageInfo damageInfo) {
		  MessageManager	manager = MessageManager.getInstance();
			if(damageInfo == null) {
				_manager.addMessage(manager.getMessage(979));
				return;
			}

			{
				int		msgId = 0;
				if(damageInfo.m_type == Damage.DAMAGE_TYPE_NORMAL) {
					msgId = _division == BattleDefine.CAMP_ENEMY ? 990 : 989;
				} else if(damageInfo.m_type == Damage.DAMAGE_TYPE_CRITICAL) {
					msgId = _division == BattleDefine.CAMP_ENEMY ? 992 : 991;
				}

				if(msgId != 0) {
					string		message = manager.getMessage(msgId);
					message = AScomp.replace(message, new RegexPack(@"/monster/", "g"), _division == BattleDefine.CAMP_ENEMY ? mons.m_nick : targetNick);
					message = AScomp.replace(message, new RegexPack(@"/damage/", "g"), damageInfo.m_value.ToString());
					_manager.addMessage(message);
				}
			}
		}

		/// <summary> コンディションの効果終了メッセージ </summary>
		protected void _setConditionRecoveryMessage(int id, string name) {

			// An unknown condition ID is ignored. An empty recovery text queues nothing, and
			// otherwise the name is formatted into it.
			ConditionData condData = ConditionDataManager.getInstance().getConditionData(id);
			if(condData == null) {
				return;
			}

			if(condData.m_recoveryMessage != string.Empty) {
				string message = Printf.printf(condData.m_recoveryMessage, name);
				_manager.addMessage(message);
			}
		}

		// ダメージ・回復画像の表示処理
		protected void _hitEffect(Rectangle damRect, int damagePoint, int hitType, int hpmax, bool bFinish, bool bCritical, int tension, bool bMp, int baseDamagePoint, bool bSlayer, int bonusRate, bool bReflect) {
			Sprite	sprEffect	= _manager.m_battleParam.getPrioritySpr(12);
			// A random point inside damRect is picked, so repeated hits land at scattered spots.
			// The remaining arguments pass unchanged into EffectHit together with _division.
			AsPoint	effectPos	= MonsterCommon.calcRandomRectPos(damRect);
			_manager.m_effectManager.addEffect(new EffectHit(sprEffect, effectPos, damagePoint, hitType, hpmax, _division, bFinish, bCritical, tension, bMp, baseDamagePoint, bSlayer, bonusRate, bReflect));
		}

		protected virtual void _procChangeEventMode() {
		}

		/** ステートアクションが一つ前に進むまで待機 */
		public virtual void waitAction(bool val) {
		}

		/** ステートアクションの実行中かどうか */
		public virtual bool isAction() {
			return false;
		}
	}
//============================================================
// 馬車
//============================================================
		public class CreatureCarriage : CreatureBase {
			public const   int	MOTION_STOP		= 0;
			public const   int	MOTION_WALK		= 1;
			public const   int	MOTION_DAMAGE	= 2;

			public const   int	DAMAGE_CAPTION_X = 32;
			public const   int	DAMAGE_CAPTION_Y = 250;
			public const   int	WARNING_CAPTION_X = 512;
			public const   int	WARNING_CAPTION_Y = 94;

			protected const    int	ID_CAPTION_CART_DAMAGE	= 0;
			protected const    int	ID_CAPTION_CART_WARNING	= 1;

			private CarriageBase				_carriageBase;

			/// <summary>
			/// Holds IDs without duplicates, because addWarningMonster checks indexOf before
			/// adding.
			/// </summary>
			private ArrayList		_aWarningMons;		// 警告対象のモンスターｓｗｆの参照IDリスト（キャプションが多くなりすぎないように、条件を制限する）
			private EffectInStayOut	_warningEffect;		// 警告キャプション
			private EffectInStayOut	_dangerEffect;		// 危険キャプション
			/// <summary>
			/// Reset to 60 on every hit, so hits in a row keep the danger caption on screen longer.
			/// </summary>
			private int				_captionTime;		// 危険キャプション再生フレーム数

			// モーション関連
			private int				_nextMotion;
			private int				_phase;
			/// <summary>
			/// Last pause state sent to CarriageBase, so it is told only when the overall state
			/// flips.
			/// </summary>
			private bool			_bPause;

			// 表示オブジェクト
			protected Sprite		_shadowSpr;			// 複製した影表示
			//
			protected ArrayList		_aCoffin;						// 乗せられた棺桶参照IDリスト

			protected Sprite		_dbBoxSpr;			// デバッグ用の表示オブジェクト

			public CreatureCarriage(CreatureManager manager) : base(manager, 2) {
				// base
				_carriageBase					= new CarriageBase();
				// Each new carriage sets the battle's carriage HP to the profile's full HP.
				manager.m_battleParam.m_hp_carriage = ProfileSystem.m_profileUser.m_carriage.getHP();

				_pos.x = 108;
				_pos.y = 414.5f;
				_aWarningMons = new ArrayList();
				_warningEffect = null;
				_dangerEffect = null;
				_shadowSpr = new Sprite();
				_aCoffin = new ArrayList();
				changeMotion(MOTION_STOP);
			}

			//========================================
			// プロパティ
			//========================================
			public override MovieClip getMc() { return _carriageBase.m_baseMc; }
			public override int      m_classType { get { return CLASS_TYPE_CARRIAGE; } }
			public override float    getDepth() { return _pos.y; }
			/// <summary>
			/// Assigning true or false adds or removes one pause level rather than setting a flag.
			/// </summary>
			public override bool     m_bPause { get { return _pauseCount > 0; } set { _pause(value); } }
			/// <summary>
			/// True only when HP is exactly zero.
			/// </summary>
			public bool     m_bDead { get { return _manager.m_battleParam.m_hp_carriage == 0; } }
			public Sprite   m_shadowSpr { get { return _shadowSpr; } }
			public override AsPoint m_globalPos {
				// The getter converts the clip's origin to stage coordinates. The setter converts
				// a stage point into the parent's local space and replaces _pos with a new point.
				get { return new AsPoint(_carriageBase.m_baseMc.localToGlobal(new AsPoint().v)); }
				set { _pos = new AsPoint(_carriageBase.m_baseMc.parent.globalToLocal(value.v)); }
			}
			public float    m_speed { get { return _carriageBase.m_speed; } set { _carriageBase.m_speed = value; } }

			/** 破棄 */
			public override void release() {
				
				// The shadow is detached first, and _carriageBase is nulled after release so a
				// second call skips it.
				if(_shadowSpr.parent != null) {
					_shadowSpr.parent.removeChild(_shadowSpr);
				}

				if(_carriageBase != null) {
					_carriageBase.release();
				}
				_carriageBase	= null;

				base.release();
			}

			//========================================
			// SWF関連
			//========================================
			/** 使用する全てのswfパスを返す */
			public static ArrayList getSwfPath() {

				// Indexed by the ID_CAPTION constants; both captions load from the same SWF.
				ArrayList retList = new ArrayList(new string[] {
					"Caption/CaptionCart.swf",	// ID_CAPTION_CART_DAMAGE
					"Caption/CaptionCart.swf",	// ID_CAPTION_CART_WARNING
				});

				return retList;
			}

			/** 帰還座標を取得 */
			public AsPoint getReturnGlobalPos() {
				// Reads the origin of the child clip named "return_pos" in stage coordinates.
				MovieClip returnMc = (_carriageBase.m_baseMc.getChildByName("return_pos")) as MovieClip;
				var retPos  = new AsPoint(returnMc.localToGlobal(new AsPoint().v));
				return retPos;
			}

			public void procGameStart() {
			}
			public void procGameEnd() {
			}

			//========================================
			// アニメーション関連
			//========================================
			/** アバターMCをラベル再生で切り返す */
			public void avaterMotion(string label, object param = null) {
				// Ignored while in the damage phase.
				if(_phase == MOTION_DAMAGE) { return; }
				_carriageBase.avaterMotion(label, param);
			}

			/** アバターMCの終了アニメーション */
			public void avaterEndMotion() {
				_carriageBase.avaterEndMotion();
			}

			/** アバターMCの終了フレームGotoラベルを設定 */
			public void setEndFrameGotoLabel(string label) {
				_carriageBase.setEndFrameGotoLabel(label);
			}

			/** 現在のアバターMC再生アニメーションの終了確認 */
			public bool isAvaterMotionStop() {
				return _carriageBase.isAvaterMotionStop();
			}

			/** オートモーション(待機)戻り */
			public bool m_bAvaterAutoMotionReturn { set { _carriageBase.m_bAvaterAutoMotionReturn = value; } }

			// アイテムスロットの座標を返す
			public AsPoint getItemNullGlobalPos() {
				return _carriageBase.getItemNullGlobalPos();
			}

			// 到達矢印の座標を返す
			public AsPoint getArrowGlobalPos() {
				return _carriageBase.getArrowGlobalPos();
			}

			public void changeArrowAnim(string label) {	// 到達矢印のアニメーション切替
				_carriageBase.changeArrowAnim(label);
			}

			public CarriageBase m_carriageBase { get { return _carriageBase; } }

			protected override bool _pause(bool bPause) {
				// For example, a nested second pause(true) returns true, but _bPause is already
				// true, so CarriageBase.pause is not called again.
				bool retBool = base._pause(bPause);
				if(_bPause != retBool) {
					_carriageBase.pause(retBool);
					_bPause = retBool;
				}
				return _bPause;
			}

			/** 制御 */
			public override void control() {

				 // The phase handler runs before CarriageBase.control each frame.
				 switch(_phase) {
					 case MOTION_STOP:					_stop();				break;
					 case MOTION_WALK:					_play();				break;
					 case MOTION_DAMAGE:				_damage();				break;
				 }

				 _carriageBase.control();

				if(_dangerEffect != null) {
					_captionTime --;
					// After 60 frames without a new hit, the caption plays out and is cleared so
					// the next hit creates a fresh one.
					if(_captionTime == 0) {
						_dangerEffect.playOut();
						_dangerEffect = null;
					}
				}
			}

			/** 制御後の処理 */
			public override void controlAft() {
				// Runs after control, so position changes made during control reach the clip in
				// the same frame.
				_carriageBase.m_baseMc.x = _pos.x;
				_carriageBase.m_baseMc.y = _pos.y;
			}

			/** 描画 */
			public override void draw() {
				// CarriageBase draws into the shadow sprite, which is then added to the depth
				// field's shadow layer every frame.
				_carriageBase.drawShadow(_shadowSpr);
				_manager.m_battleParam.m_depthField.m_sprShadow.addChild(_shadowSpr);
			}

		public void _stop() {

		}
		public void _play() {
			//馬車の動き
			if(_manager.m_battleParam.m_hp_carriage > 0) {
				// Places the clip in proportion to remaining HP over full HP, at 108 when HP is
				// full; this runs only while HP is above zero.
				var   rate = _manager.m_battleParam.m_hp_carriage / ProfileSystem.m_profileUser.m_carriage.getHP();
				_carriageBase.m_baseMc.x = 108 * rate;
			}
		}
		public void _damage() {
		}

		/** モーション切替 */
		public void changeMotion(int motion) {
			// Ignored once in the damage phase. An unknown motion passes an empty label, and the
			// damage motion also turns off the automatic return to idle.
			if(_phase == MOTION_DAMAGE) {
				return;
			}
			string moLabel = string.Empty;
			switch(motion) {
				case MOTION_STOP:
					moLabel = "stop";
					break;
				case MOTION_WALK:
					moLabel = "walk";
					break;
				case MOTION_DAMAGE:
					moLabel = "damage";
					m_bAvaterAutoMotionReturn = false;
					break;
			}
			_carriageBase.setMotion(moLabel);
		}
		
		public float getDepthScale() {
			return 0.75f;
		}

		/// <summary>
		/// The damage amount comes from the attacker's species.
		/// </summary>
		public void addDamage(BattleMonster fromMons, bool bFlash) {
			int damagePoint= fromMons.m_profMons.m_profSpecies.m_carriageDamage;

			// チュートリアル戦闘をした場合は馬車を倒せないようにする
			if(_manager.m_bTutorialBattleMode) {
				// In tutorial battles damage is capped at HP minus one: with HP 5 and damage 8 it
				// becomes 4, leaving 1.
				damagePoint = ZnUtils.min(damagePoint, _manager.m_battleParam.m_hp_carriage - 1);
			}

			// Must come before _addDamageEffect, which sets _phase to MOTION_DAMAGE; after that,
			// changeMotion would return without playing the damage motion.
			changeMotion(CreatureCarriage.MOTION_DAMAGE);
			_addDamageEffect(fromMons, damagePoint);
			string seStr = "馬車は　ダメージを　うけた";
			_manager.addMessage(seStr);
			// Despite its name, this holds the HP left after the hit, clamped at zero, and the
			// event carries that value.
			int  damage	 = _manager.m_battleParam.m_hp_carriage - damagePoint;
			if(damage < 0) {
				damage = 0;
			}
			// 馬車ダメージのイベント
			dispatchEvent(new BattleEvent(BattleEvent.BATEVENT_CARRIAGE_DAMAGE, fromMons, damage));
		}

		public void setDefenceCarriageMessage(BattleMonster fromMons) {
			// Queues three messages in order, and the first has the attacker's nick put in.
			string targetNick = MessageManager.getInstance().getMessage(1013);
			targetNick = AScomp.replace(targetNick, new RegexPack(@"/monster/", "g"), fromMons.m_nick);
			_manager.addMessage(targetNick);
			_manager.addMessage(MessageManager.getInstance().getMessage(1014));
			_manager.addMessage(MessageManager.getInstance().getMessage(1015));
		}

		/// <summary> 馬車ダメージエフェクトを追加する </summary>
		protected void _addDamageEffect(BattleMonster fromMons, int damagePoint) {
			// Only one danger caption exists at a time; further hits reuse it and just restart the
			// timer.
			if(_dangerEffect == null) {
			  _dangerEffect = new EffectInStayOut(ResourceManager.getInstance().createResource("CartDamageMc", getSwfPath()[ID_CAPTION_CART_DAMAGE] as string), _manager.m_battleParam.getPrioritySpr(113), new AsPoint(DAMAGE_CAPTION_X, DAMAGE_CAPTION_Y));
				_manager.m_effectManager.addEffect(_dangerEffect);
				_dangerEffect.playIn();
			}
			_captionTime = 60;

			_hitEffect(_carriageBase.m_damageGlobalRect, damagePoint, 1, _manager.m_battleParam.m_hp_carriage, true, false, 0, false, damagePoint, false, 0, false);
			_phase = MOTION_DAMAGE;
		}

		/// <summary> モンスターのクリスタルを登録し、新規に登録された位置を返す </summary>
		public float addCoffin(BattleMonster monster) {
			// No duplicate check; if the same ID is added twice, getCoffinPos stops at its first
			// entry.
			_aCoffin.Add(monster.m_uniqId);
			return getCoffinPos(monster);
		}

		/// <summary> モンスターのクリスタルを削除する </summary>
		public void delCoffin(BattleMonster monster) {
			// Removes only the first match. Later coffins shift forward, so their positions change
			// on the next getCoffinPos.
			for(int i = 0; i < _aCoffin.Count; i ++) {
				if(AScomp.toInt(_aCoffin[i]) == monster.m_uniqId) {
					AScomp.splice(_aCoffin, i, 1);
					break;
				}
			}
		}

		/// <summary> 棺桶の位置を算出する </summary>
		public float getCoffinPos(BattleMonster monster) {
			// Starts at the carriage's left bound in parent space, subtracts the width of each
			// coffin listed before this monster, then subtracts this monster's right bound.
			// Example: left 100, one earlier coffin of width 30 and a monster right bound of 20
			// give 50. A monster missing from the list is placed after every entry.
			var	rect	= getMc().getBounds(getMc().parent);
			float addX	= rect.left;
			foreach(var cr in _aCoffin) {
				if(AScomp.toInt(cr) != monster.m_uniqId) {
					BattleMonster cMons = _manager.getMonster(AScomp.toInt(cr));
					rect		= cMons.getMc().getBounds(cMons.getMc());
					addX		-= rect.width;
				} else {
					break;
				}
			}
			if(monster != null) {
				rect = monster.getMc().getBounds(monster.getMc());
				addX -= rect.right;
			}
			return addX;
		}

		/// <summary> 警告対象のモンスターを登録する </summary>
		public void addWarningMonster(int id) {
			// The caption is updated only when the list actually changes.
			int index = AScomp.indexOf(_aWarningMons, id);
			if(index < 0) {
				_aWarningMons.Add(id);
				_updateCaptionCarriageWarning();
			}
		}

		/// <summary> 警告対象のモンスターを削除する </summary>
		public void removeWarningMonster(int id) {
			int index = AScomp.indexOf(_aWarningMons, id);
			if(index >= 0) {
				AScomp.splice(_aWarningMons, index, 1);
				_updateCaptionCarriageWarning();
			}
		}

		/// <summary> 警告キャプションの表示を更新する </summary>
		public void _updateCaptionCarriageWarning() {
			// The warning caption exists exactly while the list is non-empty. It plays in once for
			// the first entry and plays out when the last is removed.
			bool bWarning = _aWarningMons.Count > 0;
			if(bWarning) {
				if(_warningEffect == null) {
					_warningEffect = new EffectInStayOut(ResourceManager.getInstance().createResource("CartWarningMc", getSwfPath()[ID_CAPTION_CART_WARNING] as string), _manager.m_battleParam.getPrioritySpr(113), new AsPoint(WARNING_CAPTION_X, WARNING_CAPTION_Y));
					_manager.m_effectManager.addEffect(_warningEffect);
					_warningEffect.playIn();
				}
			} else if(_warningEffect != null) {
				_warningEffect.playOut();
				_warningEffect = null;
			}
		}

		/// <summary> モンスターのステータス表示情報を更新する </summary>
		public void updateCounterIcon() {
			// Updating currently just deletes the carriage's icons.
			delCounterIcon();
		}

		/// <summary> モンスターのステータス表示情報を削除する </summary>
		public void delCounterIcon() {
			_carriageBase.delIcon();
		}

		/// <summary> デバッグ用の当たり判定描画 </summary>
		protected void _dbDrawBox() {
		}
	}
             
/// <summary>
/// The event type is an empty string at construction; m_message carries free text, and the
/// constants hold the type names.
/// </summary>
public class CreatureEvent : CEvent {
	public const string	MESSAGE			= "ME_Message";		// 汎用メッセージ
	public const string	TARGET_CARRIAGE	= "ME_TargetCarriage";	// 馬車をターゲッティングするか  といういみ

	private	    string       _message;
	public CreatureEvent() : base(string.Empty) {
	}
	public string m_message {
		get { return _message; }
		set { _message = value; }
	}
}
