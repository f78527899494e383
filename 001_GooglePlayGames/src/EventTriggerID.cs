/// <summary>
/// 任意のタイミングで発動するイベントスクリプトのトリガーとなる定数クラス
/// </summary>
public class EventTriggerID
{
	/// <summary>
    /// ペアリング.
    /// </summary>
	public const int PAIRING = 0;
	
	/// <summary>
    /// ログイン.
    /// </summary>
	public const int LOGIN = 1;
	
	/// <summary>
    /// ユーザー作成.
    /// </summary>
	public const int CREATE_USER = 10;
	
	/// <summary>
    /// 定型EVENTの共通処理
    /// </summary>
	public const int EVENT_PROCESS	= 50;
	
	/// <summary>
    /// スクリプト実行
    /// </summary>
	public const int EXEC_SCRIPT	= 99;


	// バトルジャーニー.
	
	/// <summary>
    /// バトルジャーニー登場
    /// </summary>
	public const int BATTLE_JOURNEY_IN			= 100;
	
	/// <summary>
    /// バトルジャーニー開始
    /// </summary>
	public const int BATTLE_JOURNEY_START		= 101;
	
	/// <summary>
    /// バトルジャーニースクロール演出開始
    /// </summary>
	public const int BATTLE_JOURNEY_SCROLL		= 102;
	
	/// <summary>
    /// バトルジャーニー敵エンカウント
    /// </summary>
	public const int BATTLE_JOURNEY_ENCOUNT		= 103;
	
	/// <summary>
    /// バトルジャーニー隕石破壊
    /// </summary>
	public const int BATTLE_JOURNEY_DESTROY		= 104;
	
	/// <summary>
    /// バトルジャーニー帰宅中
    /// </summary>
	public const int BATTLE_JOURNEY_HOMETE		= 105;

	/// <summary>
    /// バトルジャーニー敵降臨
    /// </summary>
	public const int BATTLE_JOURNEY_ENCOUNT_SKY	= 106;
	
	/// <summary>
    /// バトルジャーニー終了
    /// </summary>
	public const int BATTLE_JOURNEY_END			= 107;

	// バトルリザルト

	/// <summary>
    /// バトルリザルト開始
    /// </summary>
	public const int BATTLE_RESULT_IN				= 150;

	/// <summary>
    /// バトルリザルト　獲得アイテム一覧表示開始
    /// </summary>
	public const int BATTLE_RESULT_GET_ITEM_CATEGORY	= 151;
	
	/// <summary>
    /// バトルリザルト　判定カード３カメ
    /// </summary>
	public const int BATTLE_RESULT_TURN		= 152;

	/// <summary>
    ///  バトルリザルト　成長演出
    /// </summary>
	public const int BATTLE_RESULT_GROW			= 153;

	/// <summary>
    /// バトルリザルト　獲得アイテム終了
    /// </summary>
	public const int BATTLE_RESULT_GET_ITEM_ID	= 154;


	/// <summary>
    /// 派遣中スクリプト実行
    /// </summary>
	public const int EXEC_EXPEDITION				= 155;

	// エリアマップ.
	/// <summary>
    /// エリアマップ初期化
    /// </summary>
	public const int AREAMAP_INIT				= 200;
	
	/// <summary>
    /// エリアマップ ギミック初期化
    /// </summary>
	public const int AREAMAP_GIMIK_INIT			= 201;

	/// <summary>
    /// エリアマップ 登場
    /// </summary>
	public const int AREAMAP_IN					= 202;
	
	/// <summary>
    /// エリアマップ 開始
    /// </summary>
	public const int AREAMAP_START				= 203;	


	// 拠点選択画面.
	/// <summary>
    /// 拠点選択画面 登場
    /// </summary>
	public const int TOWN_IN					= 204;

	/// <summary>
    /// 拠点選択画面 メッセージ
    /// </summary>
	public const int TOWN_MES					= 205;

	/// <summary>
    /// 拠点選択画面 退出
    /// </summary>
	public const int TOWN_OUT					= 206;


	// 拠点施設画面.
	/// <summary>
    /// 拠点施設 開始
    /// </summary>
	public const int FACILITIES_IN				= 207;

	/// <summary>
    /// 拠点酒場 開始
    /// </summary>
	public const int BAR_IN						= 208;
	
	/// <summary>
    /// 拠点ギルド 開始
    /// </summary>
	public const int GUILD_IN					= 209;
	
	// クエスト開始時.
	/// <summary>
    /// クエスト冒険時 スタミナ全回復
    /// </summary>
	public const int QUEST_START_STAMINA_ERROR	= 210;
	
	/// <summary>
    /// クエスト冒険時 スタミナ回復
    /// </summary>
	public const int QUEST_START_STAMINA		= 211;

	/// <summary>
    /// ダンジョン開放
    /// </summary>
	public const int DUNGEON_OPENED				= 212;	
	
	/// <summary>
    /// ダンジョン入り口
    /// </summary>
	public const int DUNGEON_IN					= 213;

	/// <summary>
    /// スタミナ回復船 出発
    /// </summary>
	public const int SHIP_IN					= 214;	
	
	
	// エリアマップ探索ヘルプ.
	/// <summary>
    /// エリアマップ探索ヘルプ
    /// </summary>
	public const int MOVEHELP					= 215;

	/// <summary>
    /// プレミアムショップ登場
    /// </summary>
	public const int PREMIUMSHOP_IN				= 216;
	
	/// <summary>
    /// 探索中に金光石を早入手した際の表示
    /// </summary>
	public const int GHOSTENCOUNT_OPEN			= 217;

	/// <summary>
    /// エリアマップ上、スワイプしない場合のガイダンス
    /// </summary>
	public const int MOVEARROW					= 218;

	/// <summary>
    /// エリアマップ上、キャンプに向かう際に現在のクリア状態の経験値取得を通知してから向かわせる
    /// </summary>
	public const int SELECT_GOTOCAMP				= 219;

	/// <summary>
    /// 拠点選択画面 施設画面から戻ってきた時
    /// </summary>
	public const int TOWN_IN_FROM_FACILITIES		= 220;
	
	/// <summary>
    /// 道場おしらせ表示
    /// </summary>
	public const int DOJO_ICON_CLICK     = 221;
	
	/// <summary>
    /// プレミアムデイリー表示
    /// </summary>
	public const int DAILY_ICON_CLICK    = 222;

	/// <summary>
    /// 時間制限ダンジョン　ロケット出現
    /// </summary>
	public const int END_TIME_MAP    = 223;

	/// <summary>
    /// 探索マップ選択中に始めて開けるチラ探をした時に見せるメッセージ
    /// </summary>
	public const int AREA_IN_FIRST = 224;

	/// <summary>
    /// クエスト再挑戦時使用
    /// </summary>
	public const int AREAMAP_RESTART = 225;

	/// <summary>
    /// コントロール表示終了後　オート探索確認をここから呼ぶように
    /// </summary>
	public const int AREAMAP_CONTROL = 226;
	
	/// <summary>
    /// アイテム購入画面でギルド経由で購入選択された時に呼ぶ
    /// </summary>
	public const int ITEMSHOP_SELECT_BUY = 227;

	/// <summary>
    /// 初回拠点選択画面表示時に呼ぶ
    /// </summary>
	public const int TOWN_WELCOME = 228;

	/// <summary>
    /// 恋人一覧クリック時
    /// </summary>
	public const int COUPLE_ICON_CLICK = 229;
	
	/// <summary>
    /// 探索画面開始時のシステムインフォメッション.
    /// </summary>
	public const int AREAMAP_SYSTEM_INFO = 230;
	
	/// <summary>
    /// 探索画面　初回戦闘前のテロップ.
    /// </summary>
	public const int AREAMAP_TELOP_BEFORE = 231;

	// チラリ探索
	
	/// <summary>
    /// スカウト画面　開始
    /// </summary>
	public const int SCOUT_IN				= 300;
	
	/// <summary>
    /// スカウト画面　えさやり
    /// </summary>
	public const int SCOUT_FOOD				= 301;
	
	/// <summary>
    /// スカウト画面　スカウト成功時
    /// </summary>
	public const int SCOUT_SUCCESS			= 302;

	/// <summary>
    /// スカウト画面　えさがない時
    /// </summary>
	public const int SCOUT_FOOD_EMPTY		= 303;


	// フォーメーション.
	/// <summary>
    /// チームフォーメーション 初期化時
    /// </summary>
	public const int FORMATION_INIT			= 400;
	
	/// <summary>
    /// チームフォーメーション 登場時
    /// </summary>
	public const int FORMATION_IN			= 401;

	/// <summary>
    /// チームフォーメーション 終了時
    /// </summary>
	public const int FORMATION_END			= 402;
	
	// モンスター合成
	/// <summary>
    /// モンスター合成 登場
    /// </summary>
	public const int MONSTER_SYNTHESIZE_IN			= 500;
	
	/// <summary>
    /// モンスター合成 終了
    /// </summary>
	public const int MONSTER_SYNTHESIZE_OUT			= 501;
	
	
	// えさ合成
	/// <summary>
    /// えさ合成 登場
    /// </summary>
	public const int FOOD_SYNTHESIZE_IN				= 600;
	

	/// <summary>
    /// えさ合成 終了
    /// </summary>
	public const int FOOD_SYNTHESIZE_OUT			= 601;
	
	// 各画面の説明ヒント.
	/// <summary>
    /// 各画面の説明ヒント
    /// </summary>
	public const int HINT							= 700;


	/// <summary>
    /// ボス戦.
    /// </summary>
	public const int BOSS_BATTLE_IN					= 800;

	/// <summary>
    /// ボス戦結果.
    /// </summary>
	public const int BOSS_BATTLE_RESULT   			= 801;
    
	/// <summary>
    /// ボス戦開始	これから始める所に対するトリガー.
    /// </summary>
	public const int BOSS_BATTLE_START				= 802;
	
	/// <summary>
    /// 牢獄.
    /// </summary>
	public const int PRISON_IN						= 900;
	
	/// <summary>
    /// キャンプアイコン変更専用トリガー
    /// </summary>
	public const int CAMP_ICON_CHANGE               = 1000;
	/// <summary>
    /// 結婚演習
    /// </summary>
	public const int MONSTER_COUPLE_IN 				= 1300;

	// Firstイベント
	/// <summary>
    /// 初めて拠点開始.
    /// </summary>
	public const int FIRST_HOME_IN 					= 1400;
	/// <summary>
	/// First-visit triggers for each screen are numbered in steps of 100 from 1400. Scripts are
	/// matched by these numeric values, so a value must not be changed once scripts use it.
	/// </summary>
	public const int FIRST_MONSTER_TOP_IN			= 1500;//モンスターTop
	public const int FIRST_FARM_IN					= 1600;//畑画面
	public const int FIRST_REFERENCEBOOK_IN			= 1700;//ハンドブック
	public const int FIRST_SHOP_IN					= 1800;//ショップ
	public const int FIRST_EXPEDITION_IN			= 1900;//モンスター遠征

	/// <summary>
	/// The expedition's start is fired as 1902 (ExpeditionSendControler) and its result as 1903
	/// (ExpeditionProcess).
	/// </summary>
	public const int EXPEDITION_START_IN			= 1902; //遠征開始時
	public const int EXPEDITION_RESULT				= 1903; //遠征完了時
	public const int FIRST_OTHER_IN					= 2000;	// その他画面.
	public const int FIRST_EVENT_IN					= 2100;	// イベント画面.
	
	/// <summary>
	/// The 2200 block holds the team-related first-time triggers.
	/// </summary>
	public const int FIRST_HOME_IN_ADD_TEAM     	= 2200;	// 拠点に入った時にチームを追加
	public const int FIRST_TEAM_IN     	            = 2201;	// チーム編成画面に入ったとき
	public const int FIRST_JOINED_TEAM_IN     	    = 2202;	// チームに加入してきた時
}
