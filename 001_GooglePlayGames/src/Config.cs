/*
 * Gathers the program's tuning values in one place: screen geometry, frame timing, colors, monster
 * movement and collision factors, UI labels and probability tables, all read as static members of
 * Config. Most are compile-time constants, and several are built from others such as FPS and
 * SCREEN_WIDTH, so changing a base value moves every value derived from it. A second group is
 * static read-only data set once when the class is first used. It comes either from ASutil
 * frame-rate conversions or from ArrayList and Hashtable tables whose elements are boxed, so
 * readers must cast them back to int, float or double. Static initializers run in the order
 * written, which matters where one read-only field reads another.
 */
using UnityEngine;

/// <summary>
/// A non-static class whose members are all const or static. The private constructor below stops
/// other code from creating it, so every value is reached as Config.NAME.
/// </summary>
public class Config {
	public const int FPS							= 30;
	public const int FPS_SOUND						= 30;	// サウンド用FPS
	/// <summary>
	/// Milliseconds per frame by integer division: 1000 / 30 gives 33, not 33.33, so 30 steps of
	/// MSPF add up to 990 ms rather than 1000. Changing FPS changes this value too.
	/// </summary>
	public const int MSPF							= 1000/FPS;

	// 画面サイズ
	public const int	SCREEN_WIDTH				= 1024;	// 横分解能
	public const int	SCREEN_HEIGHT				= 576;	// 縦分解能
	/// <summary>
	/// Float copies of the integer resolution, written as separate literals. They do not follow
	/// SCREEN_WIDTH and SCREEN_HEIGHT, so all four must change together to keep SCREEN_RECT and the
	/// stage size consistent with the integer values.
	/// </summary>
	public const float	SCREEN_FLOAT_WIDTH			= 1024.0f;
	public const float	SCREEN_FLOAT_HEIGHT			= 576.0f;
	/// <summary>
	/// The default stage size is the float screen size, 1024 by 576. It changes whenever
	/// SCREEN_FLOAT_WIDTH or SCREEN_FLOAT_HEIGHT does.
	/// </summary>
	public const float	DEFAULT_STAGE_W				= SCREEN_FLOAT_WIDTH;
	public const float	DEFAULT_STAGE_H				= SCREEN_FLOAT_HEIGHT;

	// 戦闘で使う値の名前.
	public const int MONS_DIV_OUR = MonsterCommon.DIVISION_PLAYER;			// 味方の陣営.
	/// <summary>
	/// Nested static classes work as namespaces for grouped constants, so code reads them as
	/// Config.GENDER.MALE and similar. They hold no state of their own.
	/// </summary>
	public static class GENDER {											// 性別（ProfileMonster.m_sex）.
		public const int NONE = ConstDefine.SEX_BOTH;
		public const int MALE = ConstDefine.SEX_MALE;
		public const int FEMALE = ConstDefine.SEX_FEMALE;
	}
	public static class TRAIT_EXECUTE_TYPE {								// 特性の発動条件（TraitBase._executeType）.
		/// <summary>
		/// Unlike its neighbours this value is a bare literal, not a reference to ConstDefine, so
		/// it does not follow any change made in another class.
		/// </summary>
		public const int ALWAYS = 2;										// 常時発動.
	}
	public static class TYPE {												// ダメージ種別（DamageInfo.TYPE_*）.
		public const int NORMAL = DamageInfo.TYPE_HP_DAMAGE;
		public const int DRAIN = DamageInfo.TYPE_MP_HEAL;
		public const int DRAIN_MP = DamageInfo.TYPE_MP_DAMAGE;				// マホトラ.
		public const int ABSORB_MP = DamageInfo.TYPE_MP_ABSORB;
	}
	public static class TIMING {											// addDamage の系統.
		/// <summary>
		/// PARALYSIS is bound to the trait hierarchy value in ConstDefine, so its number is
		/// whatever SKILL_HIERARCHY_TRAIT holds.
		/// </summary>
		public const int PARALYSIS = ConstDefine.SKILL_HIERARCHY_TRAIT;
	}
	public static class SHOW_DAMAGE {										// addDamage のコンボ数.
		public const int DIRECT = 1;
	}
	public static class SKILL_CATEGORY {									// スキル分類.
		public const int PHYSIC = ConstDefine.SKILL_CATEGORY_ATTACK;
	}
	public static class ATTACK_SORT {										// hitAttackToTarget の攻撃回数.
		public const int NORMAL_ID = 0;
	}
	/// <summary>
	/// Integer halves of the resolution: 1024 / 2 = 512 and 576 / 2 = 288. An odd resolution would
	/// drop the remainder.
	/// </summary>
	public const int	SCREEN_WIDTH_HALF			= SCREEN_WIDTH / 2;		// 横分解能
	public const int	SCREEN_HEIGHT_HALF			= SCREEN_HEIGHT / 2;	// 縦分解能
	/// <summary>
	/// A read-only reference built once at type initialization, so it is not a const and cannot be
	/// used where a constant expression is required. Here it holds (512, 288).
	/// </summary>
	public static readonly AsPoint	SCREEN_CENTER_POS = new AsPoint( SCREEN_WIDTH_HALF, SCREEN_HEIGHT_HALF );

	/// <summary>
	/// The full-screen rectangle from the origin to (1024, 576), built from the float sizes.
	/// readonly only fixes which object the field refers to.
	/// </summary>
	public static readonly pumpkin.geom.Rectangle SCREEN_RECT = new pumpkin.geom.Rectangle( 0, 0, SCREEN_FLOAT_WIDTH, SCREEN_FLOAT_HEIGHT );
	
	// 背景関連
	public const float	BACKGROUND_FAR				= 317;
	public const float	BACKGROUND_NEAR				= 512;
	/// <summary>
	/// A literal equal to BACKGROUND_NEAR minus BACKGROUND_FAR, 512 - 317 = 195. It does not update
	/// if either depth changes.
	/// </summary>
	public const float	BACKGROUND_FEAR_NEAR_DIFF	= 195;
	/// <summary>
	/// The midpoint of the two depths, computed in float: (317 + 512) / 2 = 414.5, so the half is
	/// kept, not truncated.
	/// </summary>
	public const float	BACKGROUND_CENTER			= (BACKGROUND_FAR + BACKGROUND_NEAR)/2;
	

	// -------------------------------------------------------------------
	// メニュー関連
	// -------------------------------------------------------------------
	public const int SCREEN_MENU_WIDTH = 60;

	// ステータス色
	public const uint UP_COLOR						= (0x66 << 16) + ( 0xFF << 8 ) + 0xcc;	// (102<<16)+(255<<8)+204
	/// <summary>
	/// The shift expressions pack three bytes as 0xRRGGBB. UP_COLOR is 0x66FFCC, this one 0xB469F5
	/// and STATUS_BOOST_COLOR 0xFF5596, each with a zero top byte.
	/// </summary>
	public const uint DOWN_COLOR					= (0xB4 << 16) + ( 0x69 << 8 ) + 0xF5;	// (180<<16)+(105<<8)+245
	public const uint STATUS_BOOST_COLOR			= (255  << 16) + ( 85 << 8 ) + 0x96;	// (255<<16)+( 85<<8)+150
	/// <summary>
	/// These two are int while the surrounding colors are uint. Both values fit in 24 bits, so
	/// converting either to uint keeps the same number.
	/// </summary>
	public const int  STATUS_CAP_COLOR				= 0xFFE600;
	public const int  STATUS_MAX_COLOR				= 0xFFB660;

	public const uint GRAY_COLOR					= 0x808080;
	/// <summary>
	/// Unlike the other colors in this block, this value sets all 32 bits, with 0xFF in the top
	/// byte as well as in red, green and blue. Code that reads colors as 0xRRGGBB will see a value
	/// above 0xFFFFFF.
	/// </summary>
	public const uint WHITE_COLOR					= 0xFFFFFFFF;
	public const uint YELLOW_COLOR					= 0xFAF500;
	public const uint BLUE_COLOR					= 0x00AAFF;
	public const uint RED_COLOR						= 0xFF0000;
	public const uint WORNING_COLOR					= 0xF6C577;

	// フォント
	public const string g_Language 					= "ja";

	// モードレス
	public const int BLN_GRP_PRIO_DQWITTER			= 1000;
	public const int LOAD_RETRY_MAX 				= 3;	//<!> ロードリトライ回数
	/// <summary>
	/// 60 * 1000 gives 60000 milliseconds, one minute.
	/// </summary>
	public const int LOAD_PROGRESS_TIMEOUT_MILI_SEC = 60 * 1000;	// ロードプログレスタイムアウト時間
	public const bool B_SEND_ERROR_REPORT			= false;//<!>エラーレポートを送信するかどうかのフラグ
	
	// モンスとし全般
	public const int 	LONG_TOUCH_FRAME			= FPS / 2;					
	/// <summary>
	/// Both frame counts scale with FPS: at 30 the long-touch limit is 30 / 2 = 15 frames and the
	/// explanation count is 150 frames. Plain literals such as DRAG_LENGTH_LIMIT stay fixed when
	/// FPS changes.
	/// </summary>
	public const int 	TOUCH_EXPLAIN_COUNT			= FPS * 5;					
	public const int 	DRAG_LENGTH_LIMIT			= 300;						//<!>ドラック距離制限
	public const float	DRAG_TRAIN_SPEED_MIN		= 0.2f;					//<!>ドラック引っ張り速度（最低）
	public const float	DRAG_TRAIN_SPEED_MAX		= 1.0f;						//<!>ドラック引っ張り速度（最大）
	public const float	DRAG_ACCEL_DIV				= 3.0f;						//<!>ドラック時の加速Ｄｉｖ
	public const float	DRAG_BRAKE_START			= 0.35f;					//<!>HPがどの割合から減速するか
	/// <summary>
	/// Derived from the drag limit, 300 * 2 = 600, stored as float. Raising DRAG_LENGTH_LIMIT
	/// raises this divisor with it.
	/// </summary>
	public const float	DRAG_BRAKE_DIV				= DRAG_LENGTH_LIMIT * 2;	//<!>Div

	// pick up
	public const float 	PICKUP_ASSIST_LEN			= 30;						//<!>ピックアップに必要なドラッグ距離

	// 選択関連
	public const float	SELECT_ANGLE_MIN			= 20.0f;
	public const float	SELECT_ANGLE_MAX			= 70.0f;
	public const float	SELECT_ANGLE_THRESHOLD		= 225.0f;

	// 馬車パラメータ
	public const int	CARRIAGE_INIT_LEVEL			= 1;
	public const int	CARRIAGE_STRONG_LEVEL		= 99;
	public const float	CARRIAGE_POSITION_X			= 108;
	/// <summary>
	/// The same value as BACKGROUND_CENTER, 414.5, but written out again. The two match only while
	/// both formulas use the same pair of depths.
	/// </summary>
	public const float	CARRIAGE_POSITION_Y			= (BACKGROUND_FAR + BACKGROUND_NEAR) / 2;

	// 周回前に連れているモンスの控えさん関連
	public const float FRIEND_MONSTER_X				= 32;
	public const float FRIEND_MONSTER_MAX_X			= 850;

	// 画面推移関連の値
	public const int QUEST_ENTRY_FRAME = FPS * 6;
	/// <summary>
	/// Screen-transition waits in frames, each a whole multiple of FPS. At 30 they are 180 for
	/// quests, 90 for dungeons, 60 for EXPROLER, 90 for the quest-end wait and 30 for retire.
	/// </summary>
	public const int DUNGEON_ENTRY_FRAME = FPS * 3;
	public const int EXPROLER_ENTRY_FRAME = FPS * 2;
	public const int QUEST_END_WAIT = FPS * 3;
	public const int QUEST_RETIRE_WAIT = FPS;

	// 周回時の行進
	public const int STAGE_OUT_COUNT				= FPS * 5;
	/// <summary>
	/// At 30 FPS the stage-out count is 150 frames and the failed-button delay is 90 frames.
	/// </summary>
	public const int QUEST_FAILED_BUTTON_IN			= FPS * 3;

	// areamapのフィルター関連
	public const int AREAMAP_FILTER_LOOP_FRAME		= 32;
	public const int AREA_CAMP_FILTER_COLOR_NORMAL	= 0xFFFF00;
	public const int AREA_CAMP_FILTER_COLOR_SELECT	= 0xFFFF00;

	// メンバーの並び平均
	public const float AVG_SKY_VANGUARD				= 0;
	public const float AVG_SKY_REARGUARD			= 0.25f;
	public const float AVG_SKY_SKY					= 0.50f;
	public const float AVG_SKY_BIG					= 0.50f;	// 不死鳥

	//<!> ステータス関連
	public const float COST_OVER_COLOR				= 0xFF0000;	// コスト超えた時の色

	// しおりを挟む処理
	public const int ENTRY_COST						= 8;
	
	//<!>調理器
	public const float DISH_MONSTER_SCALE			= 1.3f;

	//<!>ミートメニュー
	public const bool B_USE_MEAT_MENU				= false;

	//------------------------------------------------------------------
	// モンスター関連
	//------------------------------------------------------------------
	public const int ENEMY_LEFT						= 32;		// 敵の配置開始左端
	/// <summary>
	/// With a Y factor of 0.5, a collision area 64 tall in source terms becomes 32, half as tall as
	/// it is wide.
	/// </summary>
	public const float ENEMY_COLLISION_SCALE_Y		= 0.5f;		// あたり判定のＹの扁平率

	public const float ENEMY_OUTBREAK_X				= 407.2f; // 敵が出現する端
	public const float ENEMY_ENCOUNT_OFS_X			= 100;		// エンカウント時の画面と敵の距離
	
	public const float ENEMY_FORM_NEXT_LINE_X		= 128;		// 陣形で敵が次の行に進む事になる端
	public const float ENEMY_FORM_ADD_X				= 48;		// 敵が陣形で現在の配置から進む距離

	// 仲間モンス──関連
	public const int		MONSTER_ENEMY_UNIQ_ID		= 0x40000000;				// 仲間モンスと敵モンスの重複防止の為の LocalID の加算値
	
	public const int		MONSTER_REMOVE_TIME			= 8;					// モンスの消失時間
	public const float		MONSTER_SCALE_MIN			= 0.75f;					// サイズの最小
	public const float		MONSTER_SCALE_MAX			= 1.00f;					// サイズの最大
	public const float		MONSTER_SCALE_MIN_HOME		= 0.7f;						// サイズの最小 拠点用
	public const float		MONSTER_SCALE_MAX_HOME		= 1.0f;						// サイズの最大 拠点用
	/// <summary>
	/// The span of the monster scale: 1.00 - 0.75 = 0.25. It follows MIN and MAX but not the
	/// separate _HOME pair.
	/// </summary>
	public const float		MONSTER_SCALE_RANGE			= MONSTER_SCALE_MAX - MONSTER_SCALE_MIN;	// 内部で使用
	public const float		MONSTER_SEARCH_ROW			= 192;						// モンスが探索する左端
	public const float		MONSTER_BORDER_LEFT			= 32;						// モンスが探索するマージン

	/// <summary>
	/// SCREEN_WIDTH is int, so each product is computed in float: 1024 * 1.3f is about 1331.2 and
	/// 1024 * 0.9f is about 921.6.
	/// </summary>
	public const float		MONSTER_SEARCH_RIGHT		= SCREEN_WIDTH * 1.3f;		// モンスが探索する端
	public const float		MONSTER_BATTLE_RIGHT		= SCREEN_WIDTH * 0.9f;		// モンスが戦いで活動する端
	/// <summary>
	/// Computed in int, then stored as float: 1024 - 32 * 2 = 960.
	/// </summary>
	public const float		MONSTER_ENTRY_RIGHT			= SCREEN_WIDTH - MONSTER_BORDER_LEFT * 2;			// モンスの自動エントリーの端

	public const int 		MONSTER_DELAY_ENEMY_RANDOMCUT = 5;
	
	public const float		MONSTER_OUTBREAK_ANIME_RAND	= 10;		// モンスの移動アニメ　ランダム
	public const float		MONSTER_OUTBREAK_ANIME_FRAME = 15;		// モンスの移動アニメ
	public const float		MONSTER_OUTBREAK_ANIME_WAIT = 45;		// モンスの移動アニメ待ち

	/// <summary>
	/// FPS / 2 gives 15 frames at 30 FPS.
	/// </summary>
	public const int		MONSTER_CAST_PAUSE_FRAME	= FPS / 2;			// 詠唱　ポーズを撮っている時間
	public const float		MONSTER_CAST_BRIGHTNESS		= 0.3f;				// 詠唱　エフェクトの前に暗転する明度
	/// <summary>
	/// Evaluated as the int -64, then converted to float.
	/// </summary>
	public const float		MONSTER_CAST_Y				= -48 - 16;			// 詠唱　エフェクトの Y 座標
	public const int		MONSTER_CAST_WAIT_FRAME		= 90;				// 詠唱　エフェクトの配置時間
	public const float		MONSTER_CAST_WAIT_SCALE_QUICK = 0.8f;			// 急げのとき

	public const float		MONSTER_ATTACK_Y_DIST_RATIO_FAR	= 0.7f;			// 近接型モンスターの敵に接近する際の y座標の近づく割合(遠くにいる場合)
	public const float		MONSTER_ATTACK_Y_DIST_RATIO_NEAR = 1.0f;		// 近接型モンスターの敵に接近する際の y座標の近づく割合(近くにいる場合)

	public const float		MONSTER_ATTACK_DIST_RATIO_MIN = 0.5f;			// 攻撃距離に対する最小比率
	public const float		MONSTER_ATTACK_DIST_RATIO_MAX = 1.2f;			// 攻撃距離に対する最大比率
	public const float		MONSTER_KNOCKBACK_DIST_MIN	= 20;				// 攻撃された時の下がる最小
	public const float		MONSTER_KNOCKBACK_DIST_MAX	= 40;				// 攻撃された時の下がる最大

	public const int		MONSTER_CARRIAGE_DAMAGE_WAIT	= FPS * 2;			// ダメージ後、ダメージ数値を非表示にして馬車に退避するまでの時間
	public const int		MONSTER_CARRIAGE_DAMAGE_FADE	= 8;			// ダメージフェードアウト

	public const float		MONSTER_SKY_HEIGHT			= 80;				// 空を飛んでいる敵のの高さ
	public const float		MONSTER_SKY_ROTATION		= 25;				// 空を飛んでいる敵が攻撃する時の振り向く角度
	public const float		MONSTER_SKY_ORG_HEIGHT		= 70;	// 跳び竜時の上昇高さ
	public const float		MONSTER_SKY_ORG_Y			= -70;								// 跳び竜時の制空状態Y座標
	public const int		MONSTER_DEADMOTION_WAIT		= 10;		// 死ぬアニメで消え始める前のマージン
	/// <summary>
	/// FPS * 5 gives 150 frames at 30 FPS.
	/// </summary>
	public const int		MONSTER_MAX_PAUSE_FRAME		= FPS * 5;			// 心残りモンスの最大ポーズフレーム（相当分）
	public const float 		MONSTER_COLLISION_MIN 		= 32;				// あたり枠の最小値.

	public const float  	MONSTER_COLLISION_SCALE 		= 0.8f;			// あたり判定全体のスケール
	public const float  	MONSTER_COLLISION_HEIGHT_SCALE 	= 0.8f;				// あたり判定の高さのスケール

	/// <summary>
	/// The float divisor makes these real divisions, giving 0.9, 1.0 and 1.1. With an int divisor,
	/// 9 / 10 would be 0.
	/// </summary>
	public const float		MONSTER_COLLISION_PUSH_AVG		= 9	/ 10.0f;		// あたり判定時の押す力係数
	public const float		MONSTER_COLLISION_PUSH_FRIEND	= 10 / 10.0f;
	public const float		MONSTER_COLLISION_PUSH_ENEMY	= 11 / 10.0f;
	public const float  	MONSTER_COLLISION_PUSH_DIV		= 1 / 2.0f;			// 重なり解消処理のスピード
	/// <summary>
	/// 1 / 0.5f is 2.0, four times the non-PvP value of 0.5.
	/// </summary>
	public const float		MONSTER_COLLISION_PUSH_DIV_PVP	= 1 / 0.5f;			// 対人戦の場合の重なり解消スピード

	/// <summary>
	/// Integer division 1024 / 2 gives 512, which is then stored as float.
	/// </summary>
	public const float		MONSTER_ENEMY_BATTLE_START_X	= SCREEN_WIDTH/2;			// 敵が戦闘開始時に位置する端
	public const float		MONSTER_ENEMY_MARCH_LEFT_X		= 450;

	public const string 	STR_LVMAX_NEXT_EXP				= "―――――";	// LVMAX 時のパネル内 NEXT の表示文字列
	
	public const string 	MONSTER_TEXT_NULL		= "－－－－－－－－－－－－"; //文字なし、文字が長くても同じ位置に置くため全角 12個
	public const int 		MAX_NICKNAME			= 8;							// 仲間モンスニックネームマックス

	/// <summary>
	/// Hiragana with voiced and small forms; katakana including ヴ, ヮ, ヵ, ヶ and the long vowel mark;
	/// then full-width Latin capitals, small letters and digits. It holds no half-width ASCII and
	/// no space.
	/// </summary>
	public const string	NICKNAME_CHARS				= "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんがぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽぁぃぅぇぉっゃゅょゎアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワヲンガギグゲゴザジズゼゾダヂヅデドバビブベボパピプペポァィゥェォッャュョヴヮヵヶーＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ０１２３４５６７８９";

	public const float 		MONSTER_CARRIAGE_WARNING		= 585.1429f;
	public const float		MONSTER_SKY_MOVE_PER			= 1.500f;
	public const float		MONSTER_BREATH_TARGET_DIST		= 400.0f;
	public const float		MONSTER_BREATH_TARGET_HEIGHT	= 70.0f;
	public const float		MONSTER_BREATH_ANGLE			= 30.0f;

	// 仲間モンスのHP注意判定テーブル
	public const int		HP_CAUTION_LV0				= 0;
	public const int		HP_CAUTION_LV1				= 1;
	public const int		HP_CAUTION_LV2				= 2;
	public const int		HP_CAUTION_LV3				= 3;
	/// <summary>
	/// DYING is the highest of the four caution levels, 3.
	/// </summary>
	public static class CAUTION {
		public const int DYING = HP_CAUTION_LV3;		// 瀕死.
	}
	/// <summary>
	/// Three thresholds in descending order: 0.8, 0.6 and 0.35. The last is taken from
	/// DRAG_BRAKE_START, so it moves with that value. The ArrayList boxes each float, so reads need
	/// a cast back to float.
	/// </summary>
	public readonly static System.Collections.ArrayList A_HP_CAUTION_TBL = new System.Collections.ArrayList( new float[] { 0.8f, 0.6f, Config.DRAG_BRAKE_START } );
	public const float		MP_CAUTION					= 0.5f;

	public const float		MONSTER_NAME_OFS_Y				= -40;			// モンスターの名前の y座標オフセット

	public const float		MONSTER_MIMIC_MAX_ZOOM			= 2.0f;			// ミミックが大きくなる限界
	public const float		MONSTER_PIT_MAX_ZOOM			= 1.2f;			// 落とし穴が大きくなる限界
	/// <summary>
	/// 3 * 15 = 45 frames, the same for the mimic eat, mimic pause and pit pause values.
	/// </summary>
	public const int		MONSTER_MIMIC_EAT_FRAME			= 3*15;		// ミミックが食っている時間
	public const int		MONSTER_MIMIC_PAUSE_FRAME		= 3*15;		// ミミックのポーズフレーム数（相当分）
	public const int		MONSTER_PIT_PAUSE_FRAME			= 3*15;		// 落とし穴のポーズフレーム数（相当分）

	public const uint		MONSTER_TENSION_COLOR			= 0x96FF00FF;	// テンションモードのスピリッツオーラの移動用通常色
	public const uint		MONSTER_TENSION_COLOR_MUL		= 0xFFFFF9FF;	// テンションモード時の通常色乗算

	/// <summary>
	/// 64 + 128 + 8 = 200.
	/// </summary>
	public const int		MONSTER_TENSION_DEAD_ADD_HEIGHT	= 64 + 128 + 8;			// 瀕死のテンションに合わせる際に追加する高さ

	//<!> 簡単な距離測定用
	public const float 		MOSTER_LENGTH_POWER				= 0.6f;						//<!>対象との距離の条件	

	public const float		MONSTER_TOUCH_MARGIN			= 0.100000024f;			// 拠点でモンスをクリックする際の判定マージン
	public const float		MONSTER_DAMAGE_BRIGHTNESS		= 1.0f;			// ダメージ食らったときのフラッシュの明度
	public const float		MONSTER_FINISH_BRIGHTNESS		= 0.45f;		// とどめの時に他のモンスを暗転する明度

	public const float 		MONSTER_FOMATION_RIGHT_LIMIT	= 800;			// 陣形の右限界
	public const float 		MONSTER_FOMATION_RATIO_LEFT		= 0.5f;			// モンス二体の際の左間隔比
	public const float 		MONSTER_FOMATION_RATIO_RIGHT	= 0.65f;		// モンス二体の際の右間隔比
	public const float 		MONSTER_FOMATION_LEFT			= 160;			// モンス二体の際の左幅
	public const float 		MONSTER_FOMATION_RIGHT			= 300;			// モンス二体の際の右幅
	
	public const float 		MONSTER_TACTICAL_CHANGE_TIME	= 90;			// 戦法の間隔
	public const int		MONSTER_DASH_SMOKE_ADD_LENGTH	= 32;

	public const float		BOSS_BATTLE_TIME				= 120;	//< ボス戦っぽい背景を出現させる敵陣地に一定時間いる時間(周回目安時間)


	// フィルター
	public const uint MONSTER_FILTER_COLOR_SELECTED			= 0x00FF00;	// 味方　選択時の移動矢印用
	public const uint MONSTER_FILTER_COLOR_PAUSEMENU		= 0xFFFFBE;	// 味方　ポーズメニュー
	public const uint MONSTER_FILTER_COLOR_FRIEND			= 0x00FF00;	// 味方
	public const uint MONSTER_FILTER_COLOR_ENEMY			= 0xFF3010;	// 敵

	// かげ　サイズ
	public const int MONSTER_FILTER_SIZE_X					= 2 * 7;	// X (shadow_del鯖)
	/// <summary>
	/// Shadow filter sizes: 2 * 7 = 14 for X and 2 * 5 = 10 for Y.
	/// </summary>
	public const int MONSTER_FILTER_SIZE_Y					= 2 * 5;	// Y
	public const int MONSTER_FILTER_SIZE_POW				= 3;		// (影縮小割合)

	// かげ table
	public const int MONSTER_FILTER_LOOP_FRAME = 18;	// ループ周期

	//  ステータス画面モンスター表示
	public const float MONSTER_ICON_DEFAULT_SCALE			= 0.8f;
	public const float MONSTER_ICON_DEFAULT_SIZE			= 160.0f;	// 拡大を考慮しない場所の大きさ
	public const float MONSTER_ATTACK_DIST_RECO_SCALE		= 1.1f;	// 近接のオートレベル時（隙間調整用)
	public const float MONSTER_ICON_COFFIN_SCALE			= 0.8f;		// 棺桶が少し小さくて右に寄っているので調整。自動サイズ変更に漏らさないための変数
	public const float MONSTER_ICON_COFFIN_CENTER_Y			= 17;

	/// モンスホメエフェクトタイミング
	public const int MONSTER_HOMETE_DELAY_HIT_SKILL		= 3 * 8;	// タイミング調整　スキルのエフェクト
	public const int MONSTER_HOMETE_DELAY_CRITICAL		= 3 * 8;	// タイミング調整　クリティカルのエフェクト

	/// <summary>
	/// 2 * 15 = 30 frames.
	/// </summary>
	public const int MONSTER_PRAISE_PAUSE_FRAME			= 2*15;		// 経験値によるレベルアップ時のポーズ時間
	/// <summary>
	/// At 30 FPS the first report waits 30 frames and each later step adds 20, so with these values
	/// a third report comes 30 + 20 * 2 = 70 frames in. The window delay below is FPS * 3 = 90.
	/// </summary>
	public const int MONSTER_LEVEL_UP_MESSAGE_DELAY_FIRST = FPS * 1;	// レベルアップ報告開始時の遅延フレーム
	public const int MONSTER_LEVEL_UP_MESSAGE_DELAY_STEP = 20;	// レベルアップ報告を１つ順送りする遅延フレーム
	public const int MONSTER_LEVEL_UP_OPEN_WND_FRAME	= FPS * 3;	// レベルアップ時にモンスターウィンドウを開く遅延フレーム

	public const float MONSTER_CAPTION_LOCAL_OFS_Y 		= -20;	// キャプションを出す時のモンスターからの y距離
	public const float MONSTER_SKILL_MESSAGE_OFS_Y 		= -80;	

	// ポップン　エネミーアイコン
	public const float EICON_WEIGHT_HP					= 1.0f;	// hpウェイト
	public const float EICON_WEIGHT_MP					= 1.0f;	// mpウェイト
	public const float EICON_WEIGHT_ATK					= 1.0f;	// atkウェイト
	public const float EICON_WEIGHT_DEF					= 1.0f;	// defウェイト
	public const float EICON_WEIGHT_AGL					= 1.0f;	// aglウェイト
	public const float EICON_WEIGHT_INT					= 1.0f;	// intウェイト
	public const bool  B_EICON_AVERAGE					= true;	// 平均ウェイトするか？グラフには影響しない。
	public const float EICON_LV2_LIMIT					= 1.5f;	// lv2判定リミット

	// 食材
	public const float MONSTER_FOOD_SCALE_MIN			= 0.2f;		// 食材　最小のスケール
	public const float MONSTER_FOOD_SCALE_MAX			= 3.0f;		// 食材　最大のスケール

	// 足元情報
	public const float MONSTER_FOOT_INFO_ICON_OFS_Y		= -15;		// アイコンが表示されている時
	public const float MONSTER_FOOT_INFO_NORMAL_OFS_Y	= 30;		// 文字だけが表示されている時

	// モンスターターン制用
	public const int MONSTER_HIT_CHECK_SUCCESS				= 0;		// 成功
	/// <summary>
	/// Result codes 0 through 5 are all distinct, so a result matches exactly one of them.
	/// </summary>
	public const int MONSTER_HIT_CHECK_FAILURE				= 1;		// 失敗
	public const int MONSTER_HIT_CHECK_REFLECT				= 2;		// 反射
	public const int MONSTER_HIT_CHECK_ABSORB				= 3;		// 吸収
	public const int MONSTER_HIT_CHECK_INVALID				= 4;		// 無効
	public const int MONSTER_HIT_CHECK_NONE					= 5;		// 不_定義

	//--------------------------------------------------------
	//	ターン制用
	//--------------------------------------------------------
	public const int CARAVAN_BATTLE_INIT_SEC				= 60;
	
	//--------------------------------------------------------
	// アイテム取得関連
	//--------------------------------------------------------
	public const int ITEM_GET_LENGTH					= 32;				//<!> アイテムと馬車の判定拡張(スキル、アイテム利用の条件半径)
	/// <summary>
	/// The three radii are ordered NEAR 16 &lt; GET 32 &lt; FAR 128.
	/// </summary>
	public const int ITEM_FAR_LENGTH					= 128;				//<!> スキル利用拡張距離	
	public const int ITEM_NEAR_LENGTH					= 16;				//<!> 上記より小さいと強制アイテム取得の距離
	
	public const float ITEM_GOLD_AVG					= 0.85f;		//<!> 宝箱等から全部金棒が出る平均(次いで宝箱棒)
	public const float ITEM_BOX_RED_AVG					= 0.1f;		//<!> 宝箱が通常品質から赤い宝箱になる確率
	public const float ITEM_BOX_GOLD_AVG				= 0.05f;		//<!> 赤い宝箱が金色の宝箱になる確率

	public const int TEM_SKY_DROP_FRAME					= 2 * 3;			//<!> アイテムが落ちる際のフレーム

	/// <summary>
	/// SCREEN_WIDTH converted to float, 1024.0. The x range for items runs from ITEM_GET_LEFT, 0,
	/// up to this value.
	/// </summary>
	public const float ITEM_GET_RIGHT					= SCREEN_WIDTH;		//<!> アイテムが出現する左上のｘの最大値
	public const float ITEM_GET_LEFT					= 0;				//<!> アイテムが出現する左上のｘの最小値

	//--------------------------------------------------------
	// 利用するアイテムと最大利用個数
	//--------------------------------------------------------
	public const int 	USE_FOOD_MAX 					= 10;		// 使用する食材の最大値

	// 馬車
	public const int RETURN_CARRIAGE_Y_CURVE			= 128;	// ジャンプするアニメ
	public const int RETURN_CARRIAGE_FRAME				= 15;			// 再出撃するときのアニメ終了フレーム

	//------------------------------------------------------------------
	//	Icon Item table
	//------------------------------------------------------------------
	public const int ICON_FILL_COLOR					= 0x3B321E;
	
	//------------------------------------------------------------------
	//	Carriage Movie Data Table
	//------------------------------------------------------------------
	public const float CARRIAGE_SCALE					= MONSTER_SCALE_MIN;

	// スキル
	public const float SKILL_TARGET_HEIGHT_PER			= 0.3f;
	public const float SKILL_EFFECT_ZANGEKI_SCALE		= 1.0f;
	public const float MONSTER_ORG_SCALE				= 0.6f;
	public const int   PARADE_ACCELERATE_NUM			= 2;

	// フェード
	public const int TITLE_FADE_FRAME_IN				= 2;
	public const int TITLE_FADE_FRAME_OUT				= 2;
	public const int SHIP_FADE_IN						= 120;
	public const int SHIP_FADE_OUT						= 60;
	public const int RASTER_FADE_IN						= 120;
	public const int RASTER_FADE_OUT					= 90;
	public const int DIVE_FADE_IN						= 30;
	public const int DIVE_FADE_OUT						= 30;
	public const int INN_FADE_IN						= 30;
	public const int INN_FADE_OUT						= 30;
	public const int CHURCH_FADE_OUT					= 60;
	public const int EXPEDITION_FADE_IN					= 3;
	public const int EXPEDITION_FADE_OUT				= 3;

	// BGM・SE
	public const bool DEF_PLAY_BGM						= true;
	public const bool DEF_PLAY_SE						= true;
	public const int DEF_PLAY_BGM_SILENT_LEVELUP		= 75;
	public const int DEF_PLAY_BGM_SILENT_ITEM			= 75;
	public const int DEF_PLAY_BGM_SILENT_SPECIALITEM	= 90;
	public const int DEF_PLAY_BGM_SILENT_ENEMY			= 105;
	public const int DEF_LEVELUP_JINGLE_WAIT			= 75;
	public const int DEF_PLAY_BGM_SILENT_WIN			= 15;
	public const int DEF_PLAY_BGM_FRAME_BASE			= 30;
	public const int DEF_PLAY_BGM_FRAME_1				= 21;
	public const int DEF_PLAY_BGM_FRAME_2				= 15;
	public const int DEF_PLAY_BGM_FRAME_3				= 15;
	public const int DEF_JINGLE_FANFALE_1				= 90;
	public const int DEF_JINGLE_FANFALE_2				= 270;
	public const int DEF_JINGLE_FANFALE_3				= 630;
	public const int DEF_JINGLE_ITEM					= 135;

	// 背景スケール
	public const float BG_SCALE_MAX						= 1.25f;
	public const float BG_SCALE_MIN						= 0.7f;
	public const float BG_SCALE_INV						= 0.3f;
	public const float BG_SCALE_CENTER					= 0.8f;
	public const float BG_SCALE_BATTLE					= 1.5f;
	public const float BG_OFFSET_MOVE_SPEED				= 0.6f;
	public const float BG_OFFSET_SPEED_MAX				= 32.0f;
	public const float BG_OFFSET_MOVE_RETURN_SPEED		= 0.8f;
	public const float BG_OFFSET_MOVE_RETURN_SPEED_MAX	= 48.0f;
	public const float BG_OFFSET_MONSTER_MARGIN			= 24.0f;
	public const float BG_OFFSET_CENTER_CAMERA			= 0.6f;
	public const float BG_OFFSET_START_RANGE			= 32.0f;
	public const float BG_GOAL_LINE_X					= 256.0f;
	/// <summary>
	/// Equals 1.4 * SCREEN_FLOAT_WIDTH (1024 * 1.4 = 1433.6) but is a literal, so it stays fixed if
	/// the screen width changes.
	/// </summary>
	public const float MAX_BGSCREEN_WIDTH				= 1433.6f;
	public const int   DEBUG_BG_SCALE_STAGE				= 2;
	public const float BG_BACK_SCALE_DEFAULT			= 1.0f;
	public const float BG_BACK_SCALE_MIN				= 1.0f;
	public const float BG_BACK_ADD_Y					= -10.0f;
	public const float BG_BACK_SCROLL					= 0.0f;
	public const float BG_HALF_SCALE_DEFAULT			= 0.91f;
	public const float BG_HALF_SCALE_MIN				= 1.09f;
	public const float BG_HALF_ADD_Y					= 5.0f;
	public const float BG_HALF_SCROLL					= 0.3f;
	public const float BG_FRONT_SCROLL					= 1.3f;

	// スカウト
	public const string SCOUT_BG_BACK_CAP				= "bg_back";
	public const string SCOUT_BG_FIELD_CAP				= "bg_field";
	public const string SCOUT_BG_FRONT_CAP				= "bg_front";
	public const string SCOUT_RESULT_CAP				= "result";
	public const string SCOUT_BLACK_CAP					= "black";
	public const string SCOUT_TELOP_CAP					= "telop";

	// 状態異常
	public const int AILMENT_TIME						= 3600;
	public const int POISON_INTERVAL_TIME				= 120;

	// バトル
	public const float BATTLE_DELAY_SCALE				= 1.0f;
	/// <summary>
	/// Against the normal BATTLE_DELAY_SCALE of 1.0, a delay of 100 scaled by 0.27 becomes 27.
	/// </summary>
	public const float BATTLE_DERAY_SCALE_QUICK			= 0.27f;
	public const float BATTLE_APPROACH_SCALE_QUICK		= 2.0f;
	public const float BATTLE_MOVE_SPEED_SCALE			= 0.45f;
	public const int MANUSA_MISS_PROBABILITY			= 625;
	public const int GHOST_ENCOUNT_INIT_SEC				= 180;
	public const int TRIALTOWER_TEAM_FRAME				= 15;
	public const int TRIALTOWER_UP_FRAME				= 60;
	public const int TRIALTOWER_VS_WAIT_FRAME			= 90;
	public const int TRIALTOWER_BATTLE_TIME				= 90;

	// エフェクト
	public const bool DEF_SHADOW_BLUR					= true;
	public const string EFFECT_SUFFIX_FRONT				= "_front";
	public const string EFFECT_SUFFIX_BACK				= "_back";
	public const string EFFECT_SUFFIX_GROUND			= "_ground";
	public const bool SHOW_PLAYER_COLLISION				= false;

	// マウスコールバック優先度
	public const int MOUSE_CALLBACK_PRIORITY_CHAR_WND		= 999;
	/// <summary>
	/// The three priorities are distinct and rise from 999 to 1000 to 2000, so their relative order
	/// stays fixed.
	/// </summary>
	public const int MOUSE_CALLBACK_PRIORITY_BUTTON_MANAGER	= 1000;
	public const int MOUSE_CALLBACK_PRIORITY_AREAMAP_FIELD	= 2000;

	// モンスステータス
	public const int MONSTATUS_SHOW_DELAY				= 3;
	public const float MONSTATUS_POS_DEC_RATIO			= 0.5f;
	public const float MONSTATUS_POS_DEC_MIN			= 2.0f;
	public const float MONSTATUS_POS_DEC_MAX			= 64.0f;
	public const float MONSTATUS_HPMP_DEC_RATIO			= 0.5f;
	public const float MONSTATUS_HPMP_DEC_MIN			= 0.01f;
	public const float MONSTATUS_HPMP_DEC_MAX			= 0.1f;

	public const int BADTEMPER_ACTION_FRAME				= 150;
	public const int PICKUP_SLEEP_PROBABILITY			= 20;

	// メニュー
	public const float LARGE_MENU_TEXT_SCALE			= 1.5f;
	public const float MIDDLE_MENU_TEXT_SCALE			= 1.2f;
	public const int MENU_SPACE							= 15;

	// レベルアップ
	public const float HAPPY_MARK_ADD_X					= 0.0f;
	public const float HAPPY_MARK_ADD_Y					= 0.0f;
	public const int LVUP_HAPPY_MIN						= 10;
	public const string LVUP_HP							= "hp";
	public const string LVUP_MP							= "mp";
	public const string LVUP_ATK						= "atk";
	public const string LVUP_DEF						= "def";
	public const string LVUP_INT						= "int";
	public const string LVUP_AGL						= "agl";

	public const int REMOTE_FRAME_MIN					= 1;
	public const float REMOTE_HEIGHT_CF					= 0.15f;

	/// <summary>
	/// A double, unlike the float and int values around it, holding 1.5.
	/// </summary>
	public const double EQUIP_TEXT_UPDATE_TIME			= 1.5;

	//<!> トラツイ
	public const bool  DQTWITTER_DISABLE					= false; //< 無効フラグ trueだと 絶対にトラツイしない
	public const bool  DQTWITTER_IGNORE_LIMIT				= false; //< 制限無視フラグ ローカル開発時に debugビルドで trueだと絶対にトラツイする
	public const int   DQTWITTER_RELOAD_THRESHOLD_VALUE		= 1;				//< リロード閾値 ステータス発動までのダンジョン探索回数<=最初のダンジョン探索完了割合
	public const int   DQTWITTER_WAIT_RANDOM_FRAME			= 60;		//< ぺしゃんこ解除後やほこら探索完了後にトラツイ可能になる横周回後ランダムフレーム
	/// <summary>
	/// 60 * 30 = 1800 frames, which is 60 seconds at FPS 30.
	/// </summary>
	public const int   DQTWITTER_NET_MIN_FRAME				= 60 * 30;			//< ネットからキャンペーン情報を欲しがる頻度
	public const int   DQTWITTER_ONE_STEP_MIN_FRAME			= 90;				//< 最低トラツイまでの期間
	
	public const int QuestStartEffectStayFrame			= 15;				//< 開始エフェクトの停止時間
												   
	public const float DirectQuestInStartPositionScale	= 0.5f;				//< 登場開始位置をマップから近づける割合
	public const float DirectQuestInTotalFrameScale		= 0.5f;				//< 登場にかかる全体時間の割合

	public const float ParadeCourseMaxLengthScale		= 1.0f;				//< オート移動時の横払い通過移動可能基準
	public const float BattleMonsterAttackDelayScale	= 1.0f;				//< モンスター攻撃までの時間割合
	public const float BattlingBgScale					= 1.5f;

	public const float EntountEndInitScrollAccel		= -24f;

	public const float BattleAttackDistScale			= 1.2f;	//< モンスターが攻撃できる距離（画面の何割の距離手前まで近づく、近接）
	public const float BattleSearchDistanceScale		= 1.5f;	//< モンスターが攻撃する為に移動できる最大距離（最大何割向こうの画面外まで移動する、遠距離迄を含む）

	public const float BattlingBgScaleUpStep			= 0.016f;	//< 敵陣地時に背景を拡大していく1フレーム当たりの拡大値


	// Monster.MonsterCollision.cs 内処理
	public const float				MonsterPushCollisionPushAve		= 9	/ 10.0f;		// あたり判定時の押す力係数
	/// <summary>
	/// The same values as MONSTER_COLLISION_PUSH_AVG, _FRIEND and _ENEMY (0.9, 1.0, 1.1), declared
	/// again. Changing one set does not change the other.
	/// </summary>
	public const float				MonsterPushCollisionPushFriend	= 10 / 10.0f;
	public const float				MonsterPushCollisionPushEnemy	= 11 / 10.0f;
	 
	// HPのカウント1部中止用コマンドD暫定対応
	public const float HpAlmostCommandBgFocusAccel		= 24f;			// HPのカウント１部中止用の寄るスピード
	public const float HpAlmostCommandBgReturnAccel		= 24f;			// HPのカウント１部中止用の戻るスピード

	public const float FormationCommandDashBgScrollOffset	= 1.8f;		// [ダッシュ] フォーメーションのオフセット参照用背景横スクロール

	/**
	 * プッシュ通知の種別ID
	 */
	public const int PUSH_REGIST_ID_STAMINA			= 1; 		//< スタミナ完了通知
	
	// ローカルプッシュ通知（現状はスタミナ回復通知のみ使用）
	/// DataBaseでオプション情報を管理するためのkeyとなる
	public const string 	PUSH_KEY_NOTICE			= "PushNotice"; 

	//------------------------------------------------------------------
	// MovieClip ラベル
	//------------------------------------------------------------------
	public const string MCLABEL_IN				= "in";
	/// <summary>
	/// Labels are compared as exact strings, so spelling and case must match the labels in the
	/// movie clips. Each base label from in to stop has a twin with a leading underscore.
	/// </summary>
	public const string MCLABEL_IN_UNDER		= "_in";
	public const string MCLABEL_STAY			= "stay";
	public const string MCLABEL_STAY_UNDER		= "_stay";
	public const string MCLABEL_OUT				= "out";
	public const string MCLABEL_OUT_UNDER		= "_out";
	public const string MCLABEL_END				= "end";
	public const string MCLABEL_END_UNDER		= "_end";
	public const string MCLABEL_STOP			= "stop";
	public const string MCLABEL_STOP_UNDER		= "_stop";
	public const string MCLABEL_STAY1			= "stay1";
	public const string MCLABEL_IN2				= "in2";
	public const string MCLABEL_STAY2			= "stay2";
	public const string MCLABEL_OUT2			= "out2";
	public const string MCLABEL_END2			= "end2";
	public const string MCLABEL_STOP2			= "stop2";
	public const string MCLABEL_IN3				= "in3";
	public const string MCLABEL_STAY3			= "stay3";
	public const string MCLABEL_OUT3			= "out3";
	public const string MCLABEL_END3			= "end3";
	public const string MCLABEL_STOP3			= "stop3";
	public const string MCLABEL_ON_MOUSE		= "onMouse";
	public const string MCLABEL_OFF_MOUSE		= "offMouse";
	public const string MCLABEL_CLICK			= "click";
	public const string MCLABEL_DISABLE			= "disable";
	public const string MCLABEL_WINDOW			= "window";
	public const string MCLABEL_START			= "start";
	
	//------------------------------------------------------------------
	// メッセージウインドウのテキスト情報
	//------------------------------------------------------------------
	public const string	KEY_WAIT_TAG		= "<end>";
	/// <summary>
	/// Tags are compared as text, so the angle brackets and case are part of each value.
	/// </summary>
	public const string	NONE_MARK_TAG		= "<endNoneMark>";
	public const string	NO_KEY_WAIT			= "<noKeyWait>";

	/**
	 * カーソルのラベル名
	 */
	public const string MES_CURSOR_LABEL_END	 	= "end";
	public const string MES_CURSOR_LABEL_NEXT 		= "next";
	public const string MES_CURSOR_LABEL_CLOSE		= "close";
	
	//------------------------------------------------------------------
	// URLスキーム起動パラメータ
	//------------------------------------------------------------------
	public const string	URLSCHEME_LAUNCH_PARAM_KEY_TEAM_INVITE	= "team";	// チーム：招待

	
	/// <summary>
	/// One shared ArrayList instance. readonly fixes only the reference, so anything added is seen
	/// by every user of A_EMPTY, and it stays empty only while no caller adds to it.
	/// </summary>
	public readonly static System.Collections.ArrayList A_EMPTY = new System.Collections.ArrayList();

	// 道具屋のアイテムを表示する順番
	public readonly static int[] A_TOOL_ITEM_CATEGORY			= { 0/*usable*/, 4/*treas*/, 5/*min*/, 6/*no_disp*/ };

	/**
	 * ステータスモンスター移動スピード
	 */
	public readonly static float DEFAULT_SPEED				= ASutil.Calc15FrameRateToFloat( 2.0f );	// フレーム補正は単位時間辺りの移動量なので２倍スピードにして補正を無効に

	// クエスト失敗の時間
	public readonly static int QUEST_FAILED_WAIT				= ASutil.Calc15FrameRateTo( 8 );

	// 敵が逃げるフレーム
	public readonly static int MONSTER_ESCAPE_FRAME				= ASutil.Calc15FrameRateTo( 10 );

	// みんな（仲間・敵）いっしょに動くフレーム
	public readonly static int MONSTER_DELAY_MAX_WAIT			= ASutil.Calc15FrameRateTo( 15 );
	/// <summary>
	/// These waits come from ASutil.Calc15FrameRateTo at type initialization, not from const
	/// expressions. So they are static read-only fields, cannot appear in switch cases or other
	/// constant contexts, and hold whatever ASutil returns for the inputs 15 and 5.
	/// </summary>
	public readonly static int MONSTER_DELAY_MIN_WAIT			= ASutil.Calc15FrameRateTo(  5 );

	// 攻撃魔法の消えるフレーム
	public readonly static int MONSTER_SKILL_FADE_FRAME			= ASutil.Calc15FrameRateTo( 4 );

	//---------------------------------------------------------------------------
	// モンスターの近接攻撃の最大角度判定用
	//---------------------------------------------------------------------------
	public readonly static float MONSTER_ATTACK_ANGLE_TAN			= Mathf.Tan( 2 * Mathf.PI / 360.0f * 40 );

	//---------------------------------------------------------------------------
	// モンスター瀕死で震えで動いてくるフレーム
	//---------------------------------------------------------------------------
	public readonly static int MONSTER_TENSION_DEAD_MOVE_FRAME		= ASutil.Calc15FrameRateTo( 8 );

	//---------------------------------------------------------------------------
	// とどめで拡大するフレーム（表示ON、停止、表示OFF）
	//---------------------------------------------------------------------------
	public readonly static int MONSTER_FINISH_INOUT_FRAME			= ASutil.Calc15FrameRateTo( 3 );
	/// <summary>
	/// The finish zoom passes 3 for the in and out phases and 5 for the stop through the same
	/// helper.
	/// </summary>
	public readonly static int MONSTER_FINISH_STOP_FRAME			= ASutil.Calc15FrameRateTo( 5 );

	//---------------------------------------------------------------------------
	// クリティカルで拡大するフレーム（表示ON、停止、表示OFF）
	//---------------------------------------------------------------------------
	public readonly static int MONSTER_CRITICAL_INOUT_FRAME			= ASutil.Calc15FrameRateTo( 2 );
	/// <summary>
	/// The critical zoom passes 2 for in and out and 8 for the stop.
	/// </summary>
	public readonly static int MONSTER_CRITICAL_STOP_FRAME			= ASutil.Calc15FrameRateTo( 8 );

	//---------------------------------------------------------------------------
	// 戦法モンスイン・アウトーフレーム
	//---------------------------------------------------------------------------
	public readonly static float MONSTER_TACTICAL_CHANGE_MOVE		= ASutil.Calc15FrameRateToFloat2( 20.0f );
	/// <summary>
	/// Float distances go through Calc15FrameRateToFloat2, a different helper from the int frame
	/// counts above, with inputs 20 and 10.
	/// </summary>
	public readonly static float MONSTER_TACTICAL_RETURN_MOVE		= ASutil.Calc15FrameRateToFloat2( 10.0f );
	
	//---------------------------------------------------------------------------
	// 覚醒モンスター褒めメッセージを表示するフレーム
	//---------------------------------------------------------------------------
	public readonly static int MONSTER_EVALUATE_FRAME				= ASutil.Calc15FrameRateTo( 82 );
	/// <summary>
	/// The evaluation and praise waits use inputs 82 and 20.
	/// </summary>
	public readonly static int MONSTER_PRAISE_WAIT_FRAME			= ASutil.Calc15FrameRateTo( 20 );

	//---------------------------------------------------------------------------
	// ステータスメッセージに使うテキストのindex
	//---------------------------------------------------------------------------
	public readonly static System.Collections.ArrayList STATUS_MESSAGE = new System.Collections.ArrayList( new int[]{ 33
																						, 34
																						, 37
																						, 38
																						, 39
																						, 40
																						, 42
																						, 41} );

	/// <summary>
	/// Default fade and wipe lengths from inputs 4 and 10.
	/// </summary>
	public readonly static int DEFAULT_FADE_FRAME			= ASutil.Calc15FrameRateTo( 4 );
	public readonly static int DEFAULT_WIPE_FRAME			= ASutil.Calc15FrameRateTo( 10 );

	// 攻撃の外れる確率ののパターン数
	public readonly static System.Collections.ArrayList A_NORMAL_ATTACK_MISS_PROBABILITY	= new System.Collections.ArrayList( new System.Collections.Hashtable[]{ new System.Collections.Hashtable(){ { "diff", 50 }, 
																																				  { "prob", 50 } },
																								 new System.Collections.Hashtable(){ { "diff", 100 }, 
																																				  { "prob", 63 } },
																								 new System.Collections.Hashtable(){ { "diff", 150 }, 
																																				  { "prob", 83 } },
																								 new System.Collections.Hashtable(){ { "diff", 200 }, 
																																				  { "prob", 125 } },
																								 new System.Collections.Hashtable(){ { "diff", 300 }, 
																																				  { "prob", 250 } },
																								 new System.Collections.Hashtable(){ { "diff", 500 }, 
																																				  { "prob", 333 } },
																								 new System.Collections.Hashtable(){ { "diff", -1 }, 
																																				  { "prob", 500 } } } );

	public readonly static AsPoint MONSTATUS_EFFECT_PICKUP_OFS		= new AsPoint( 0, -10 );
	public readonly static AsPoint MONSTATUS_NO_DRAG_NAME_OFS			= new AsPoint( 0, 0 );
	public readonly static AsPoint MONSTATUS_DRAG_NAME_OFS			= new AsPoint( 100, -20 );

	/// <summary>
	/// Eleven ints descending in equal pairs (70, 50, 30, 20, 10), ending in a single 0. The values
	/// are boxed, so reads need a cast to int, and an index past 10 throws.
	/// </summary>
	public readonly static System.Collections.ArrayList A_BADTEMPER_PROBABILITY	= new System.Collections.ArrayList( new int[]{ 70, 70
																				, 50, 50
																				, 30, 30
																				, 20, 20
																				, 10, 10
																				, 0 } );

	/// <summary>
	/// Message display lengths from inputs 20 and 30.
	/// </summary>
	public readonly static int ESCAPE_MSG_FRAME			= ASutil.Calc15FrameRateTo( 20 );
	public readonly static int CONDITION_MSG_FRAME			= ASutil.Calc15FrameRateTo( 30 );

	/// <summary>
	/// Example: a value of 45 is below 70 but at least 30, so it falls in the middle rank. The last
	/// bound is 0, so any value of at least 0 gets a rank.
	/// </summary>
	public readonly static System.Collections.ArrayList A_TEMPER_RANK_TBL = new System.Collections.ArrayList( new int[]{ 70, 30, 0 } );	// 70以上が上、以下30以上が中、それ以下が下

	/// <summary>
	/// Four entries keyed by the strings "tentionVal" and "mag", so lookups must use that exact
	/// spelling. Thresholds rise 5, 25, 50, 100 with multipliers 1.5 to 3.0. The multipliers are
	/// stored as boxed double because the literals are double, so unboxing them straight to float
	/// throws.
	/// </summary>
	public readonly static System.Collections.ArrayList A_TENSION_UP_DATA = new System.Collections.ArrayList( new System.Collections.Hashtable[]{ new System.Collections.Hashtable(){ { "tentionVal", 5 }, 
				  { "mag", 1.5
				  } },
																		 new System.Collections.Hashtable(){ { "tentionVal", 25 }, 
				  { "mag", 2.0
				  } },
																		 new System.Collections.Hashtable(){ { "tentionVal", 50 }, 
				  { "mag", 2.5
				  } },
																		 new System.Collections.Hashtable(){ { "tentionVal", 100 }, 
				  { "mag", 3.0
				  } }
				}
			);

	/// <summary>
	/// Reads A_TENSION_UP_DATA.Count, 4, during type initialization. Static fields initialize in
	/// the order written, so the table must stay declared above this line, or Count would be read
	/// from a null reference.
	/// </summary>
	public readonly static int TENSION_UP_VAL_MAX			= A_TENSION_UP_DATA.Count;
	public readonly static AsPoint TENSION_ICON_OFS_POS			= new AsPoint( 0, 35 );
	/// <summary>
	/// Centred horizontally at SCREEN_WIDTH / 2 = 512, with y fixed at 388.
	/// </summary>
	public readonly static AsPoint CAPTION_TENSION_POS			= new AsPoint( SCREEN_WIDTH/2, 388 );
	//------------------------------------------------------------
	// 弾の動き開始フレーム
	//------------------------------------------------------------
	public readonly static float BULLET_MOVE_FRAME_CF		= ASutil.Calc15FrameRateToFloat( 32.0f );

	//<!> バトル中（移動する必要がある時）のモンスの移動割合
	public readonly static float BattleMonsterMoveSpeedScale		= ASutil.Calc15FrameRateToFloat2( 2 );


	/// <summary>
	/// Four boxed ints, 70, 29, 1 and 0, that sum to 100.
	/// </summary>
	public readonly static System.Collections.ArrayList LOADING_MONSTER_PROBABILITY	= new System.Collections.ArrayList(){ 70, 29, 1, 0 };

	/// <summary>
	/// Private, so no Config object can be created from outside. All access goes through the static
	/// members.
	/// </summary>
	private Config()
	{
	}

	/// <summary>
	/// Returns the argument unchanged: result is just nick, so a null input yields null and no
	/// character of the string is altered.
	/// </summary>
	public static string convertSortNickname( string nick )
	{
		string result = nick;
		return result;
	}
}
