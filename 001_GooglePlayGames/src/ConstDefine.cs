using UnityEngine;

/// <summary>
/// 通信プロトコルで使用する定数定義クラス
/// </summary>
public static class ConstDefine
{
	/*******************************************************/
	/** 未使用値                                         */
	/*******************************************************/
	public const int INVALID_VAL = -1;					//!< 未使用値

	/*******************************************************/
	/** URL定義                                          */
	/*******************************************************/
	// アプリ非対応端末の場合の問い合わせURL
	public const string ERROR_SUPPORT_URL = "http://bridge-support.example/inquiry";

	//「もっと知りたい！ドラクエの世界」の各種用リンク
	//「ヘルプ」
	public const string OTHER_HELP = "http://www.google.com/";
	//「お問い合わせ」
	public const string OTHER_CONTACT = "http://www.google.com/";
	//「利用規約」
	public const string URL_AGREEMENT = "http://www.google.com/";

	/*******************************************************/
	/** ドラクエの世界				                     */
	/*******************************************************/
	public const string URL_PORTAL_ANDROID_PACKAGE = "PORTAL_PACKAGE_ID";	// ドラクエの世界インストールチェック
	/// <summary>
	/// The same scheme URL is used on Android and iOS to open the portal app.
	/// </summary>
	public const string URL_PORTAL_ANDROID = "com.square-zenvivel.dqportal://";					// ドラクエの世界 ScheamURL
	public const string URL_PORTAL_ANDROID_MARKET = "market://details?id=PORTAL_PACKAGE_ID";
	public const string URL_PORTAL_IOS	   = "com.square-zenvivel.dqportal://";						// ドラクエの世界 ScheamURL
	public const string URL_PORTAL_IOS_ITUNES = "itmss://itunes.apple.com/jp/app/doragonkuesuto-potaruapuri/idPORTAL_APP_STORE_ID?mt=8";

	/*******************************************************/
	/** どこモンパレード			                     */
	/*******************************************************/
	public const string URL_DQDMP_OFFICIAL = "http://monster-parade.example/";
	public const string URL_DQDMP_PLAY_STORE = "https://play.google.com/store/apps/details?id=DQDMP_PACKAGE_ID";
	public const string URL_DQDMP_APP_STORE = "https://itunes.apple.com/us/app/doragonkuesuto-dokodemomonsutaparedo/idDQDMP_APP_STORE_ID?mt=8";

	// エラー群
	public const int RES_FAILURE_SECURITY			= 1002;	// Security Error
	public const int RES_FAILURE_IO 				= 1003;	// Connection Error
	public const int RES_FAILURE_TIMEOUT 			= 1004;	// Timeout Error
	public const int RES_FAILURE_DATA_TYPE			= 1100;	// データ型不正
	public const int RES_FAILURE_CRC				= 1101;	// CRC構造不正
	public const int RES_FAILURE_PROTOCOL_ID		= 1102;	// プロトコルＩＤ不正
	public const int RES_FAILURE_DECODE				= 1103;	// Zipデコード失敗
	/// <summary>
	/// 0 means success. Each feature group below (guild, team, serial and so on) reuses 0 and 1
	/// with its own meaning, so read a code together with the protocol that returned it.
	/// </summary>
	public const int RES_SUCCESS					= 0;

	// 800番台以下は共通エラー
	public const int RES_GUEST_USER					= 5000;	//!< レスポンス（ゲストでなくしてください）

	// サーバワーニング
	public const int RES_WARNING_MAINT				= 7000;	//!< レスポンス（メンテナンス中）サーバ監視からメンテナンスWARNINGが出ている
	public const int RES_WARNING_NGWORD				= 7001;	//!< レスポンス（NGワード）NGワード文が含まれている

	// サーバ提供エラー
	public const int RES_FAILURE_DB					= 8000;	//!< レスポンス（DBエラー）
	public const int RES_FAILURE_DB_CON				= 8001;	//!< レスポンス（DBコネクト不備エラー）
	public const int RES_FAILURE_ML 				= 8002;	//!< レスポンス（メールサーバエラー）
	/// <summary>
	/// The client goes back to the splash screen and logs in again instead of retrying in place.
	/// </summary>
	public const int RES_FAILURE_SESSION			= 8003;	//!< レスポンス（セッション情報エラー）シリアルルールを参照する必要はなくスプラッシュに戻りリトライしログインさせるべきです。
	public const int RES_FAILURE_VERSION			= 8004;	//!< レスポンス（バージョン不正エラー）
	public const int RES_FAILURE_PARAM				= 8005;	//!< レスポンス（パラメタ不正エラー）
	/// <summary>
	/// A common handler retries in place. On repeated failure it shows a dialog like the one for
	/// network errors.
	/// </summary>
	public const int RES_FAILURE_CONTINUOUS_ACCESS  = 8006; //!< レスポンス（連続アクセスエラー）連続アクセスエラーが発生した場合は、共通処理でその場でリトライしつつエラー時にはネットワークエラーのようなダイアログを表示すると良い。
	public const int RES_FAILURE_BANNED_USER 		= 8007; //!< レスポンス（BANユーザエラー）ゲームのサーバ側でBANされたユーザは、以降管理画面から解除するまでいかなる機能もアクセスできない様にし始め、一定時間アクセスプロトコルが有った場合には管理者によるBANユーザエラーである旨が伝わるメッセージなどを表示すると良い。
	public const int RES_FAILURE_OTHER				= 9000;	//!< 未定義エラー（ＤＢ結果状態２）
	
	// ギルドエラー
	public const int RES_GUILD_OK					= 0;	//!< レスポンス（処理ＯＫ）
	public const int RES_GUILD_ERROR				= 1;	//!< レスポンス（一般エラー）
	public const int RES_GUILD_ALREADY_JOINED		= 100;	//!< レスポンス（既に他のギルドに所属している）
	public const int RES_GUILD_OVER_CAPACITY		= 101;	//!< レスポンス（定員オーバー）
	public const int RES_GUILD_NOT_QUALIFY			= 102;	//!< レスポンス（参加資格なし[星３全員集めている必要がある]）

	// どこトゥエンティ（NGワード検索）
	public const int RES_DQTW_OK					= 0;	//!< レスポンス（処理ＯＫ）
	public const int RES_DQTW_ERROR					= 1;	//!< レスポンス（一般エラー）
	public const int RES_DQTW_LIMITTER				= 100;	//!< レスポンス（規制ユーザー）
	public const int RES_DQTW_NG_WORD				= 101;	//!< レスポンス（ＮＧワード）

	// プロフィール・自己紹介更新章
	public const int RES_INTRODUCTION_OK			= 0;	//!< レスポンス（処理ＯＫ）
	public const int RES_INTRODUCTION_ERROR			= 1;	//!< レスポンス（一般エラー）
	public const int RES_INTRODUCTION_NG			= 101;	//!< レスポンス（ＮＧ）

	// プレイヤー名称の変更
	public const int RES_PLAYER_NAMESET_OK			= 0;	//!< レスポンス (Name Set OK)
	public const int RES_PLAYER_NAMESET_NG			= 1;	//!< レスポンス (Name Set NG)
	public const int RES_MONS_NAMESET_OK			= 0;	//!< レスポンス (ニックネーム OK)
	public const int RES_MONS_NAMESET_NG			= 1;	//!< レスポンス (ニックネーム NG)

	public const int RES_SERIAL_CODE_OK				= 0;	//!< レスポンス (シリアル成功)
	public const int RES_SERIAL_CODE_NG				= 1;	//!< レスポンス (シリアル失敗)
	public const int RES_SERIAL_CODE_EXPIRE			= 2;	//!< レスポンス (シリアルコード有効期限切れ)
	public const int RES_SERIAL_EARLY_TIME_ENTRY	= 3;	//!< レスポンス (シリアル入力制限時間内)
	public const int RES_SERIAL_INPUT_LIMIT			= 4;	//!< レスポンス (シリアル入力回数制限)
	public const int RES_SERIAL_OVER_CERTAIN_PERIOD	= 5;	//!< レスポンス (このシリアルはジェム配布の上限期間外です)

	// Bridge情報取得API
	public const int RES_BRIDGE_OK					= 0;	//!< レスポンス（処理ＯＫ）
	public const int RES_BRIDGE_NG					= 1;	//!< レスポンス（処理ＮＧ）
	public const int RES_BRIDGE_AGE_OVER			= 2;	//!< レスポンス（年齢超過エラー）
	public const int RES_BRIDGE_INSUFFICIENT		= 3;	//!< レスポンス（残高超過エラー）
	public const int RES_BRIDGE_STOP				= 4;	//!< レスポンス（Bridge停止エラー）
	public const int RES_BRIDGE_LIMIT_OVER			= 5;	//!< レスポンス（月間限度額超過エラー）
	public const int RES_BRIDGE_INVALID_PRODUCT_ID	= 6;	//!< レスポンス（プロダクトIDが未設定（本API経由でないとコード消し込めない））
	public const int RES_BRIDGE_INVALID_RECEIPT_DATA= 7;	//!< レスポンス（レシート不正）
	public const int RES_BRIDGE_GEM_PRICE_DIFFER	= 8;	//!< レスポンス（レシートの日本円と、クライアントから送信したジェム価格が異なる場合）

	// 探検隊
	public const int RES_EXPEDITION_OK				= 0;	//!< レスポンス 成功
	public const int RES_EXPEDITION_INVALID_PRICE	= 1;	//!< レスポンス 探検隊出発前のレシートが間違い
	public const int RES_EXPEDITION_INVALID_DATA	= 2;	//!< レスポンス ジェム使用のタイミングが探検隊のタイミングと違っていたとき

	// チーム（ギルドのサーバーエラーコードとかぶらないように、分ける）
	public const int RES_TEAM_SUCCESS				= 0;	//!< レスポンス（成功）
	public const int RES_TEAM_NG					= 1;	//!< レスポンス（失敗）
	public const int RES_TEAM_NO_EXIST				= 2;	//!< レスポンス（存在しないチーム（該当team_idなし、コードが異なるなど））
	public const int RES_TEAM_DISSOLUTION			= 3;	//!< レスポンス（解散済み）
	public const int RES_TEAM_CHANGE_ACCEPT			= 4;	//!< レスポンス（加入受付の変更）
	public const int RES_TEAM_FULL_MEMBER			= 5;	//!< レスポンス（定員オーバー）
	public const int RES_TEAM_WRONG_PASSWORD		= 6;	//!< レスポンス（パスワード間違い）
	/// <summary>
	/// Teams may be created at most once every 24 hours. Name changes (13) and joins (12) have the
	/// same interval.
	/// </summary>
	public const int RES_TEAM_EARLY_TIME_CREATE		= 7;	//!< レスポンス（前回の作成から24時間経過していない）
	public const int RES_TEAM_NG_WORD_NAME			= 8;	//!< レスポンス（チーム名にNGワードが含まれている）
	public const int RES_TEAM_NG_WORD_PASSWORD		= 9;	//!< レスポンス（チームパスワードにNGワードが含まれている）
	public const int RES_TEAM_NG_WORD_INTRO			= 10;	//!< レスポンス（チーム自己紹介にNGワードが含まれている）
	public const int RES_TEAM_NG_WORD_BOARD			= 11;	//!< レスポンス（掲示板追加時にNGワードが含まれている）
	public const int RES_TEAM_EARLY_TIME_JOIN		= 12;	//!< レスポンス（前回の加入・他チームに加入から24時間経過していない）
	public const int RES_TEAM_EARLY_TIME_NAME_CHANGED= 13;	//!< レスポンス（前回の名前変更時から24時間経過していない）

	public const int RES_TEAM_SELF_REMOVED			= 14;	//!< レスポンス（脱退済みにつき、キック対象にできなかった）
	public const int RES_TEAM_TARGET_REMOVED		= 15;	//!< レスポンス（脱退済みにつき、リーダー代行変更対象にできなかった）
	public const int RES_TEAM_TARGET_JOINED			= 16;	//!< レスポンス（加入済みにつき、脱退対象にできなかった）
	public const int RES_TEAM_INVALID_ROLE			= 17;	//!< レスポンス（操作者の役不正（一般⇒代行への変更など））
	public const int RES_TEAM_NO_USER				= 18;	//!< レスポンス（招待対象がゲストユーザーだった）
	public const int RES_TEAM_REFUSE_INVITATION		= 19;	//!< レスポンス（招待拒否設定により送信できなかった）
	public const int RES_TEAM_MAIL_SENT				= 20;	//!< レスポンス（メール送信済みのプレイヤーに、プレコン拒否できない）
	public const int RES_TEAM_NOT_ANNOUNCE_MVP		= 21;	//!< レスポンス（まだMVPを発表していない）
	public const int RES_TEAM_SAME_TEAM_JOINED		= 22;	//!< レスポンス（加入時：既に同チームに加入している人がいる）
	public const int RES_TEAM_NG_WORD_COMMENT		= 23;	//!< レスポンス（コメントＮＧワード含む）
	public const int RES_TEAM_FULL_SUB_LEADER		= 24;	//!< レスポンス（リーダー代行が満員のため変更できない）
	public const int RES_TEAM_OTHER_INVALID_ROLE	= 25;	//!< レスポンス（他リーダーの権限変更はおかしい）
	public const int RES_TEAM_NG_DISSOLUTION_BY_EVENT = 26;	//!< レスポンス（エラーDBに記録される可能性があるもの。イベント状態に合わないプロトコルにより拒否。クエスト完了、解散）
	public const int RES_TEAM_NG_KICKED_BY_EVENT	= 27;	//!< レスポンス（同上。クエスト完了＋キック）
	public const int RES_TEAM_NG_DROPED_BY_EVENT	= 28;	//!< レスポンス（同上。クエスト完了＋脱退）
	public const int RES_TEAM_NG_JOIN_BY_EVENT		= 29;	//!< レスポンス（同上。クエスト完了＋加入かチーム作成）
	public const int RES_TEAM_NG_INVITE_BY_EVENT	= 30;	//!< レスポンス（同上。クエスト完了＋プレ招待）
	public const int RES_TEAM_NG_TEAM_CREATE_BY_EVENT	= 31;	//!< レスポンス（同上。クエスト完了＋チーム作成）

	// チーム掲示板
	public const int RES_TEAM_BBS_MSG_EMPTY			= 100;	//!< レスポンス（本文なし。Verの都合によりText_08の定義づけを行っているため0から始まっておらず最後尾のみ定義する）
	public const int RES_TEAM_BBS_MSG_MAX_OVER	 	= 101;	//!< レスポンス（本文の文字数上限を超えている）
	/// <summary>
	/// Matches TEAM_BBS_INPUT_TIME = 1.
	/// </summary>
	public const int RES_TEAM_BBS_EARLY_TIME_POST 	= 102;	//!< レスポンス（前回の投稿から１秒経過していない）

	// ログ
	public const int LOG_LEVEL_ERROR					= 0;//!< ログレベル
	public const int LOG_LEVEL_WARNING					= 1;//!< ログレベル
	public const int LOG_LEVEL_INFORMATION				= 2;//!< ログレベル
	public const int LOG_LEVEL_DEBUG					= 3;//!< ログレベル
	/// <summary>
	/// Each client-side level equals the matching server-side level + 10 (ERROR 0 becomes 10, DEBUG
	/// 3 becomes 13).
	/// </summary>
	public const int LOG_LEVEL_ERROR_CLIENT				= 10;//!< ログレベル
	public const int LOG_LEVEL_WARNING_CLIENT			= 11;//!< ログレベル
	public const int LOG_LEVEL_INFORMATION_CLIENT		= 12;//!< ログレベル
	public const int LOG_LEVEL_DEBUG_CLIENT				= 13;//!< ログレベル

	// プロトコルＩＤ
	public const int P_LOGIN							= 1000;	//!<@li プロトコル：ＬＯＧＩＮ
	public const int P_SET_USER_NAME					= 1001;	//!<@li プロトコル：プレイヤー名登録
	public const int P_ITEM_VERIFY						= 1002;	//!<@li プロトコル：アイテム検証
	public const int P_BRIDGE_USER_INFO					= 1004;	//!<@li プロトコル：BRIDGE情報取得
	public const int P_PRELOGIN							= 1005;	//!<@li プロトコル：プレログイン
	public const int P_HEARTBEAT						= 1006;	//!<@li プロトコル：プロセス継続要求
	public const int P_SEND_TUTORIAL_OFF				= 1007;	//!<@li プロトコル：チュートリアルをスキップした場合のステータス変更
	public const int P_PRISON							= 1008;	//!<@li プロトコル：監獄からの復帰依頼
	public const int P_SESSION_UPDATE					= 1009;	//!<@li プロトコル：セッションを更新する
	public const int P_JOURNEY_START					= 1010;	//!<@li プロトコル：見てきたおか
	public const int P_JOURNEY_END						= 1011;	//!<@li プロトコル：見てきたおか終了
	public const int P_RARE_SCOUT_ST					= 1012;	//!<@li プロトコル：捕獲演出開始
	public const int P_RARE_SCOUT_END					= 1013;	//!<@li プロトコル：捕獲演出終了
	public const int P_NORMAL_SCOUT_END					= 1014;	//!<@li プロトコル：スカウトスキップ終了
	public const int P_SET_MONSTER_NICK					= 1015;	//!<@li プロトコル：モンスター名登録
	public const int P_JOURNEY_USE_ITEM					= 1016;	//!<@li プロトコル：見てきたおかアイテム使用
	public const int P_UPDATE_STAMINA					= 1017;	//!<@li プロトコル：スタミナを再計算する
	public const int P_RESUME_BATTLE_CLEAR				= 1018;	//!<@li プロトコル：すてきなモンスターエンカウント->戦闘スキップ
	public const int P_CHECK_DATE						= 1019;	//!<@li プロトコル：時刻補正
	public const int P_FORMATION_ST						= 1020;	//!<@li プロトコル：陣形選択開始（モンスターバトル前）
	public const int P_FORMATION_END					= 1021;	//!<@li プロトコル：陣形選択終了（モンスターバトル前）
	public const int P_FARM_UPDATE						= 1022;	//!<@li プロトコル：畑状態更新
	public const int P_FARM_IN							= 1023;	//!<@li プロトコル：畑入る
	public const int P_BRIDGE_INFOMATION				= 1031;	//!<@li プロトコル：Bridge情報
	public const int P_BRIDGE_INFOMATION_DETAIL			= 1032;	//!<@li プロトコル：Bridge情報詳細
	public const int P_HOME								= 1050;	//!<@li プロトコル：すずかけ牧場を開く
	public const int P_HOME_STATUS_UPDATE				= 1051;	//!<@li プロトコル：すずかけ牧場ステータス検索
	public const int P_MISSION_GET_LIST					= 1060;	//!<@li プロトコル：ミッションリスト取得
	public const int P_MISSION_CLEAR					= 1061;	//!<@li プロトコル：ミッションクリア（受取）

	// マップデータ取得
	public const int P_AREA_MAP							= 1100;	//!<@li プロトコル：マップ状態取得

	// 人参魔人使用
	public const int P_USE_CARROT						= 1200;	//!<@li プロトコル：人参魔人使用

	// 万能薬使用
	public const int P_USE_HERB							= 1300;	//!<@li プロトコル：万能薬使用

	// 不思議のカケラ使用
	public const int P_USE_FRAGMENT						= 1600;	//!<@li プロトコル：不思議のカケラ使用
	public const int P_FORGET_SKILL						= 1601;	//!<@li プロトコル：転職の神殿スキル上書きスキル

	// ヘナトス使用
	public const int P_USE_SEED							= 1700;	//!<@li プロトコル：ヘナトス使用
	public const int P_USE_ITEM							= 1701;	//!<@li プロトコル：アイテム使用

	// 宿
	public const int P_INN								= 1800;	//!<@li プロトコル：宿状態取得
	public const int P_INN_IN							= 1801;	//!<@li プロトコル：宿泊

	// 食事
	public const int P_DRAQUETTER						= 2000;	//!<@li プロトコル：食事時メッセージ
	public const int P_EVENT_GET_LIST					= 2100;	//!<@li プロトコル：イベントリスト取得
	public const int P_EVENT_PARADE_START				= 2101;	//!<@li プロトコル：イベントパレード開始
	public const int P_EVENT_PARADE_END					= 2102;	//!<@li プロトコル：イベントパレード終了
	public const int P_EVENT_PARADE_CHECK				= 2103;	//!<@li プロトコル：イベントパレードデータチェック
	public const int P_BAZAAR_ITEM_SELL					= 2104;	//!<@li プロトコル：アイテム売却
	public const int P_TRIALTOWER_ST					= 2200;	//!<@li プロトコル：闇の塔挑戦
	public const int P_TRIALTOWER_UPDATE				= 2201;	//!<@li プロトコル：リバプルーフ更新
	public const int P_TRIALTOWER_QUEST					= 2202;	//!<@li プロトコル：闇の塔クリア
	public const int P_SYNTHESIZE						= 2300;	//!<@li プロトコル：魔石再生
	public const int P_SYNTHESIZE_IN					= 2301;	//!<@li プロトコル：魔石再生釜を開く
	public const int P_EVENT_END						= 2400;	//!<@li プロトコル：パレード記念終了演出

	// 栽培
	public const int P_GARDENING						= 2500;	//!<@li プロトコル：栽培開始
	public const int P_GARDENING_ADD_RACK				= 2510;	//!<@li プロトコル：スロット拡張
	public const int P_GARDENING_SEED					= 2520;	//!<@li プロトコル：タネを撒く
	public const int P_GARDENING_WATER					= 2530;	//!<@li プロトコル：水をやる
	public const int P_GARDENING_HARVEST				= 2540;	//!<@li プロトコル：モンスターの捕獲

	// 馬車カスタマイズ
	public const int P_CARRIAGE_CUSTOM					= 2600;	//!<@li プロトコル：馬車カスタマイズを開く
	public const int P_SET_CARRIAGE_CUSTOM				= 2610;	//!<@li プロトコル：設定を反映する
	public const int P_CARRIAGE_MENU_IN					= 2620;	//!<@li プロトコル：馬車メニューを開く

	// ワープメニュー
	public const int P_WING_MOVE						= 2700;	//!<@li プロトコル：ワープメニュー移動

	// 教会
	public const int P_CHURCH_PRAY						= 2800;	//!<@li プロトコル：教会入館時の会話
	public const int P_CHURCH_REVIVAL					= 2801;	//!<@li プロトコル：死亡時の蘇生コマンド

	// アイテムやりとり
	public const int P_ITEM_DEALING						= 2900;	//!<@li プロトコル：アイテムやりとり
	public const int P_EQUIP_DEALING					= 2901;	//!<@li プロトコル：装備やりとり
	public const int P_EQUIP_SET_AFTER_DEALING  		= 2902;	//!<@li プロトコル：やりとり後の強制合成済み装備再装着
	public const int P_GET_MONEY						= 2910;	//!<@li プロトコル：入金履歴取得
	public const int P_DEPOSIT_IOS_START				= 2911;	//!<@li プロトコル：ｉＯＳ課金の開始
	public const int P_DEPOSIT_IOS_END					= 2912;	//!<@li プロトコル：ｉＯＳ課金の完了
	public const int P_DEPOSIT_ANDROID_START			= 2913;	//!<@li プロトコル：Android課金の開始
	public const int P_DEPOSIT_ANDROID_END				= 2914;	//!<@li プロトコル：Android課金の完了
	public const int P_GET_AGE							= 2915;	//!<@li プロトコル：年齢取得
	public const int P_SET_BIRTH_YEAR_MONTH				= 2916;	//!<@li プロトコル：生年月登録
	public const int P_GET_AGE_LIMIT					= 2917;	//!<@li プロトコル：課金上限取得
	public const int P_DEPOSIT_LIST						= 2918;	//!<@li プロトコル：課金リスト取得
	public const int P_PREMIUM_ITEM_BUY					= 2920;	//!<@li プロトコル：スカウトにアイテム購入
	public const int P_DEPOSIT_START					= 2921;	//!<@li プロトコル：Bridge課金の開始
	public const int P_DEPOSIT_END						= 2922;	//!<@li プロトコル：Bridge課金の完了

	// ペアリングイベント
	public const int P_PAIRING_EVENT					= 3000;	//!<@li プロトコル：ペアリングイベント

	// ミッション
	public const int P_EQUEST_ORDER_ENTRY				= 3200;	//!<@li プロトコル：注文
	public const int P_EQUEST_ORDER_CANCEL				= 3210;	//!<@li プロトコル：注文キャンセル
	public const int P_EQUEST_UPDATE					= 3220;	//!<@li プロトコル：ミッション一覧取得
	public const int P_EQUEST_CLEAR_CHECK				= 3230;	//!<@li プロトコル：ミッションクリアチェック
	public const int P_EQUEST_GETLIST					= 3240;	//!<@li プロトコル：ミッション個別データ取得
	public const int P_DAILYQUEST_UPDATE				= 3260;	//!<@li プロトコル：デイリークエスト
	public const int P_DAILYQUEST_NEW_SHEET				= 3270;	//!<@li プロトコル：デイリークエスト進行段階選択画面

	public const int P_EQUEST_CLEAR						= 3250;	//!<@li プロトコル：ミッションクリア（受取）

	// 装備
	public const int P_EQUIP_SYNTHESIZE					= 3300;	//!<@li プロトコル：装備生成
	public const int P_EQUIP_SYNTHESIZE_RESET			= 3301;	//!<@li プロトコル：装備生成リセット
	public const int P_EQUIP_SYNTHESIZE_RESUME			= 3302;	//!<@li プロトコル：装備生成ゲージ消化

	// スカウトスキルのランキング
	public const int P_SCOUT_ST						= 3400;	//!<@li プロトコル：スカウトスキル演出開始
	public const int P_SCOUT_END						= 3410;	//!<@li プロトコル：スカウトスキル演出終了

	// ギルド
	public const int P_GUILD_LIST						= 3500;	//!<@li プロトコル：ギルド一覧
	public const int P_GUILD_INFO						= 3510;	//!<@li プロトコル：ギルド詳細
	public const int P_GUILD_RANKING					= 3520;	//!<@li プロトコル：ギルド内ランキング
	public const int P_GUILD_VS_RANKING					= 3521;	//!<@li プロトコル：ギルド討伐ランキング
	public const int P_GUILD_SHARE						= 3530;	//!<@li プロトコル：ギルド応援
	public const int P_GUILD_JOIN						= 3540;	//!<@li プロトコル：ギルド加入
	public const int P_GUILD_LEAVE						= 3541;	//!<@li プロトコル：ギルド脱退
	public const int P_GUILD_LOG						= 3550;	//!<@li プロトコル：ギルドログ

	// マン・モドキ使用
	public const int P_USE_FOOD							= 3600;	//!<@li プロトコル：マン・モドキ使用

	// スキル関連
	public const int P_SKILL_FORGET                     = 3700; //!<@li プロトコル：スキル忘れる
	public const int P_SKILL_LEARN_RESUME               = 3710; //!<@li プロトコル：スキル習得待ち

	// プレイヤー
	public const int P_PLAYER_PROFILE					= 3800;	//!<@li プロトコル：プレイヤープロフィール
	public const int P_PROFILE_INTRODUCTION				= 3801;	//!<@li プロトコル：プロフィール自己紹介文更新
	public const int P_CHARACTER_ICON_LIST				= 3810;	//!<@li プロトコル：キャラクターアイコンリスト
	public const int P_SET_CHARACTER_ICON				= 3811;	//!<@li プロトコル：アイコン更新
	public const int P_TITLE_LIST						= 3820;	//!<@li プロトコル：称号リスト
	public const int P_SET_TITLE						= 3821;	//!<@li プロトコル：称号更新
	public const int P_ACHIEVEMENT_LIST					= 3822;	//!<@li プロトコル：達成リスト
	public const int P_ACHIEVEMENT_VIEW					= 3823;	//!<@li プロトコル：達成掲示確認
	public const int P_BLOCK_LIST						= 3830;	//!<@li プロトコル：ブロックユーザーリスト
	public const int P_BLOCK_SET						= 3831;	//!<@li プロトコル：ブロックユーザー登録
	public const int P_BLOCK_CANCEL						= 3832;	//!<@li プロトコル：ブロックユーザー解除

	// メール
	public const int P_MAIL_REGIST						= 4000;	//!<@li プロトコル：メール送信
	public const int P_MAIL								= 4001;	//!<@li プロトコル：（テキスト）メール受信箱
	public const int P_MAIL_OPEN						= 4002;	//!<@li プロトコル：（テキスト）メール受信箱
	public const int P_MAIL_DELETE						= 4003;	//!<@li プロトコル：（テキスト）メール受信箱
	public const int P_MAIL_RECEIVE						= 4004;	//!<@li プロトコル：（テキスト）メール受信箱
	public const int P_MAIL_GET_MONSTER					= 4005;	//!<@li プロトコル：モンスター仕舞う選択（メール受取）
	public const int P_MAIL_ARRANGEMENT					= 4006;	//!<@li プロトコル：野生モンスター振り分け

	// 絆の記憶
	public const int P_REFERENCE_BOOK_GET				= 4100;	//!<@li プロトコル：絆の記憶NEW表示

	// ふくびき交換所
	public const int P_LOTTERY_EXCHANGE					= 4200;	//!<@li プロトコル：ふくびき交換所を開く
	public const int P_LOTTERY_START					= 4201;	//!<@li プロトコル：ふくびき演出開始

	// 注目のプレイヤー
	public const int P_POST_MONSTER_LIST				= 4300;	//!<@li プロトコル：注目のプレイヤー抽選リスト
	/// <summary>
	/// This call runs synchronously. An asynchronous call could let the later re-draw start before
	/// the first request had finished.
	/// </summary>
	public const int P_POST_MONSTER_SEND				= 4301;	//!<@li プロトコル：主砲のプレイヤーモンスター送信（送信した後の再ロット取得のときに１回目の処理が終わっていないために動かない場合があったため同期処理する）
	public const int P_POST_MONSTER_RECIEVE				= 4302;	//!<@li プロトコル：注目のプレイヤーモンスター受信（まとめて受信）
	public const int P_POST_MONSTER_STATUS				= 4303;	//!<@li プロトコル：注目のプレイヤーモンスターステータス（詳細を見たとき）


	// レイドボス
	public const int P_RAIDBOSS_BATTLE_CHECK		= 5100;	//!<@li プロトコル：RAID_BATTLE_CHECK
	public const int P_RAIDBOSS_BATTLE_START		= 5101;	//!<@li プロトコル：RAID_BATTLE_START
	public const int P_RAIDBOSS_BATTLE_END			= 5102;	//!<@li プロトコル：RAID_BATTLE_END
	public const int P_RAIDBOSS_FORMATION_ST		= 5103;	//!<@li プロトコル：陣形選択開始
	public const int P_RAIDBOSS_FORMATION_END		= 5104;	//!<@li プロトコル：陣形選択終了
	public const int P_RAIDBOSS_RANKING				= 5105;
	public const int P_RAIDBOSS_SUB_BATTLE_START	= 5106;	//!<@li プロトコル：エンドレスEX
	public const int P_RAIDBOSS_SUB_BATTLE_END		= 5107;	//!<@li プロトコル：エンドレスEX
	public const int P_RAIDBOSS_TELOP				= 5108;
	public const int P_RAIDBOSS_GUIDE_UPDATE		= 5109;
	public const int P_RAIDBOSS_REWARD_SEND			= 5110;

	// 探検隊(東京ゲームショウ用)
	public const int P_EXPEDITION_START				= 5201;	//!<@li プロトコル：RAID_BATTLE_CHECK
	public const int P_EXPEDITION_TOP_INFO			= 5202;	//!<@li プロトコル：探検隊TOPの情報取得
	public const int P_EXPEDITION_SCOUT				= 5203;	//!<@li プロトコル：探検隊スカウト演出
	public const int P_EXPEDITION_DUNGEON_INFO		= 5204;	//!<@li プロトコル：探検隊出発時にダンジョン、宝箱情報を取得
	public const int P_EXPEDITION_SHORTEN_TIME		= 5205;	//!<@li プロトコル：探検隊リストタッチされた際に段数を表示するので、そのタイミングで取得する

	// ボスバトル
	public const int P_BOSS_BATTLE_CHECK				= 5300;	//!<@li プロトコル：BOSS_BATTLE_CHECK

	// 襲撃イベント
	public const int P_CARAVAN_BATTLE_START				= 5411;	//!<@li プロトコル：CARAVAN BATTLE開始
	public const int P_CARAVAN_BATTLE_END				= 5412;	//!<@li プロトコル：CARAVAN BATTLE終了

	// イベントバトル
	public const int P_EVENT_BOSS_BATTLE_START			= 5500;	//!<@li プロトコル：EVENT_BOSS_BATTLE_START
	public const int P_EVENT_BOSS_BATTLE_END			= 5501;	//!<@li プロトコル：EVENT_BOSS_BATTLE_END

	// 銀行
	public const int P_BANK_IN							= 5700;	//!<@li プロトコル：銀行利用
	public const int P_BANK_PROCESS						= 5710;	//!<@li プロトコル：預入・引出

	// どこドキ
	public const int P_COUPLE_START						= 5900;	//!<@li プロトコル：演出
	public const int P_COUPLE_IN						= 5901;	//!<@li プロトコル：入ったとき
	public const int P_COUPLE_TRAIT						= 5902;	//!<@li プロトコル：特性変更
	public const int P_MONSTER_LOCK						= 5903;	//!<@li プロトコル：ロック
	public const int P_COUPLE_CHECK_DATA				= 5904;	//!<@li プロトコル：演出に入ったとき。
	public const int P_BREAKUP							= 5905;	//!<@li プロトコル：旅立ち

	/*******************************************************/
	//!@li プロトコルＩＤ：コード精算	
	/*******************************************************/
	public const int P_CODE_GETLIST						= 6000;
	public const int P_CODE_REQUEST						= 6001;
	public const int P_CODE_PRESENT_REQUEST				= 6002;

	/*******************************************************/
	//!@li プロトコル：コンフィグ設定
	/*******************************************************/
	public const int P_BATTLE_OPTION					= 6100;	//!<@li プロトコル：コンフィグ設定	

	public const int P_REPORT_PLAYER					= 6200;	//!<@li プロトコル：プレイヤー通報（どこトゥエンティ）

	public const int P_TEAM_CREATE						= 6300; //!<@li プロトコル：チーム作成
	public const int P_TEAM_DISPERSE					= 6301; //!<@li プロトコル：チーム解散
	public const int P_TEAM_IN							= 6302; //!<@li プロトコル：チーム内部
	public const int P_CHANGE_TEAM_NAME					= 6303; //!<@li プロトコル：チーム名変更
	public const int P_CHANGE_TEAM_INTRODUCTION			= 6304; //!<@li プロトコル：チーム自己紹介文変更
	public const int P_CHANGE_TEAM_SLOGAN				= 6305; //!<@li プロトコル：チームスローガン変更
	public const int P_CHANGE_TEAM_ACCEPT				= 6306; //!<@li プロトコル：チーム加入許可変更
	public const int P_TEAM_INVITATION					= 6307; //!<@li プロトコル：チーム加入招待
	public const int P_TEAM_JOIN						= 6308; //!<@li プロトコル：チーム加入
	public const int P_TEAM_PRE_INVITATION				= 6309; //!<@li プロトコル：事前の加入招待
	public const int P_TEAM_SEARCH						= 6310; //!<@li プロトコル：チーム検索
	public const int P_TEAM_LEAVE						= 6311; //!<@li プロトコル：チーム脱退
	public const int P_TEAM_KICK						= 6312; //!<@li プロトコル：チームメンバー追放
	public const int P_TEAM_AUTHORITY_SETTING			= 6313; //!<@li プロトコル：権限者（リーダー代行）設定
	public const int P_TEAM_AUTHORITY_TRANSFER			= 6314; //!<@li プロトコル：リーダー権限譲渡
	public const int P_TEAM_AUTHORITY_RETURN			= 6315; //!<@li プロトコル：リーダー権限自分に戻す
	public const int P_TEAM_AUTHORITY_REMOVE			= 6316; //!<@li プロトコル：権限者解除
	public const int P_TEAM_BBS_LOOK					= 6317;	//!<@li プロトコル：掲示板確認
	public const int P_TEAM_BBS_SEND					= 6318;	//!<@li プロトコル：掲示板投稿
	public const int P_TEAM_BBS_DELETE					= 6319;	//!<@li プロトコル：掲示板削除
	public const int P_TEAM_OTHER_HOME_IN				= 6320; //!<@li プロトコル：他チームホームイン
	public const int P_TEAM_CONFIG_SETTING				= 6321; //!<@li プロトコル：チーム設定変更
	public const int P_TEAM_GET_ITEM_LIST				= 6322; //!<@li プロトコル：チームアイテム一覧
	public const int P_TEAM_BID_MONEY_ITEM				= 6323; //!<@li プロトコル：金額入札アイテム
	public const int P_TEAM_NOTICE_END					= 6324; //!<@li プロトコル：通知リスト確認済み
	public const int P_TEAM_GET_MVP_LIST				= 6325; //!<@li プロトコル：MVPリスト
	public const int P_TEAM_NEW_ICON_END				= 6326; //!<@li プロトコル：NEWアイコン消去	
	public const int P_TEAM_GET_QUEST_LIST				= 6327; //!<@li プロトコル：チームクエストリスト
	public const int P_TEAM_NEW_SHOP_ITEM_END			= 6328; //!<@li プロトコル：新着項目既読
	public const int P_TEAM_NEW_BOUGHT_ITEM_END			= 6329;
	public const int P_TEAM_CHANGE_COMMENT				= 6330; //!<@li プロトコル：チームコメント変更	
	public const int P_TEAM_OPEN_TREASURE				= 6331; //!<@li プロトコル：宝箱開封
	public const int P_TEAM_LOTTERY_IN					= 6332; //!<@li プロトコル：チームふくびき交換所導入

	public const int P_DEVICE_REGISTRATION				= 6400; //!<@li プロトコル：デバイス登録

	/// <summary>
	/// Protocol IDs and result codes overlap numerically: 7000 is also RES_WARNING_MAINT. Compare a
	/// value only against constants of the same kind.
	/// </summary>
	public const int P_GEM_STAMINA_RECOVER				= 7000; //!<@li プロトコル：ジェムによるスタミナ回復
	public const int P_GEM_EXTEND						= 7001; //!<@li プロトコル：ジェムによる拡張
	public const int P_GEM_BUY_ITEM						= 7002; //!<@li プロトコル：ジェムによる注目の商品購入

	public const int P_GET_GEM_PRICE					= 7100;	//!<@li プロトコル：ジェムの円表記取得プロトコル
	
	// 友達紹介
	public const int P_INVITE_CODE_IN					= 7200;	//!<@li プロトコル：友達紹介コード
	public const int P_INVITE_CODE_INPUT				= 7201;	//!<@li プロトコル：友達紹介コード
	
	// クライアントエラー報告
	public const int P_CLIENT_ERROR_REPORT				= 8000;//!<@li プロトコル：クライアントエラー報告

	/*******************************************************/
	//!@li プロトコル：デバッグコード
	/*******************************************************/
	public const int P_DEBUG_INIT						= 9900;	//!<@li プロトコル：デバッグコード
	public const int P_DIGEST_INIT						= 9910;	//!<@li プロトコル：ダイジェストコード
	public const int P_INITIALIZE_DATA					= 9920; //!<@li プロトコル：データ初期化
	public const int P_DEBUG_UPDATE_SERVER				= 9930; //!<@li プロトコル：サーバー情報更新
	public const int P_DEBUG_GET_EVENT_DATA				= 9940; //!<@li プロトコル：イベントデータ取得

	/********************************************************************
	**	バイナリシリアライザ						*
	********************************************************************/
	/*------	データ型						------*/
	public const int	BINSER_TYPE_NULL		= 0;		// null値
	public const int	BINSER_TYPE_OBJECT		= 1;		// オブジェクト
	public const int	BINSER_TYPE_INT			= 2;		// 整数値(int型)
	public const int	BINSER_TYPE_DOUBLE		= 3;		// 浮動小数点値(double型)
	public const int	BINSER_TYPE_BOOLEAN		= 4;		// ブーリアン値
	public const int	BINSER_TYPE_STRING		= 5;		// 文字列
	public const int	BINSER_TYPE_ARRAY		= 6;		// 配列
	public const int	BINSER_TYPE_DUMMY		= 255;		// ダミー値
	
	// バトル
	public const int	BATTLE_BACKGROUND_FAR   = 317;		//!< 奥の背景の横幅
	public const int	BATTLE_BACKGROUND_NEAR  = 512;		//!< 手前の背景の横幅

	/**********************/
	// 陣形
	/**********************/
	public const int	FORMATION_POS_LEFT 		= 110;  	//!<陣形の表示初期X位置(左)
	/// <summary>
	/// Evaluates to 203 (110 + 96 - 3). 110 equals FORMATION_POS_LEFT and 96 equals
	/// FORMATION_RECT_TOP_OFS_X, but they are written as literals, so changing either constant does
	/// not change this value.
	/// </summary>
	public const int	FORMATION_RECT_X   		= 110 + 96 - 3*1;//!<陣形表示領域（マス）X..96は相手位置補正、３：マージンと中心補正
	public const int	FORMATION_RECT_Y   		= 71;  		//!<陣形表示領域（マス）Y。
	public const int	FORMATION_RECT_W   		= 512;  	//!<陣形表示領域（マス）W
	/// <summary>
	/// Evaluates to 271 (256 + 15).
	/// </summary>
	public const int	FORMATION_RECT_H   		= 256+15; 	//!<陣形表示領域（マス）H
	public const int	FORMATION_RECT_TOP_OFS_X= 96;   	//!<3Dの補正値(Mon_004実測値)

	public const int	ENCOUNT_START_X	   = 200;  		//!<エンカウント用陣形エディタ初期位置
	public const int	ENCOUNT_STEP	   = 250;  		//!<エンカウント用陣形エディットステップ値

	// お友達
	public const int	BLOCK_USER_LIMIT   = 20;  		//!<ブロック解除できるユーザー数

	// ニュースアイテム表示行数
	public const		int NEWS_DISP_LINE_MAX = 3;

	// 強化後パラメータ
	public const int STATUS_HP			=	0;
	public const int STATUS_MP			=	1;
	public const int STATUS_ATK			=	2;
	public const int STATUS_DEF			=	3;
	public const int STATUS_AGL			=	4;
	public const int STATUS_INT			=	5;
	public const int STATUS_CRI			=	6;
	public const int STATUS_DDG			=	7;
	public const int STATUS_LV			=	8;
	public const int STATUS_EXP			=	9;
	public const int STATUS_TRAIT		=	10;
	public const int STATUS_NEXT_LVEXP	=	11;
	public const int STATUS_LV_MAX		=	12;
	public const int STATUS_NAME		=	13;
	public const int STATUS_SPECIES		=	14;
	public const int STATUS_RANK		=	15;
	public const int STATUS_COST		=	16;
	public const int STATUS_TACTICAL_FORM=	17;
	public const int STATUS_SCALE		=	18;

	// システムスイッチ
	public const int SYSTEM_SWITCH_MONS_SYNTH_OFF		=	0;	// モンスターの合成	( 0:したら次のページへ行かない、 1:する、 2:合成というフォルダを表示させない) 
	public const int SYSTEM_SWITCH_ITEM_SYNTH_OFF		=	1;	// 不思議のカケラ合成(0:許可 1:不許可)
	public const int SYSTEM_SWITCH_STAMINA_OFF			=	2;	// スタミナ4回復無効
	public const int SYSTEM_SWITCH_HAND_CURSOR_ON 		=	3;	// マニュアル操作カーソルを手で表示
	public const int SYSTEM_SWITCH_DRAQUETTER_OFF 		=	4;	// ドラクエット拡張機能無効
	public const int SYSTEM_SWITCH_TUTRIAL				=	5;	// チュートリアルスキップ機能
	public const int SYSTEM_SWITCH_BAR_HINT				=	6;	// 酒場ヒント        0:利用不可 1:利用可能  
	public const int SYSTEM_SWITCH_ROUTE_BOSS_ON		=	7;	// 転職の神殿、経路、ボス
	public const int SYSTEM_SWITCH_DAILY_QUEST			=	8;	// デイリークエスト
	public const int SYSTEM_SWITCH_MONS_COUPLE_OFF		=	9;	// どこドキ機能
	public const int SYSTEM_SWITCH_TUTRIAL_SCOUT		=	10;	// チュートリアル スカウト演出スキップ 	(0:有効、1:無効)
	public const int SYSTEM_SWITCH_TUTRIAL_PARTY		=	11;	// チュートリアル 拡張パレード演出スキップ (0:有効、1:無効)
	public const int SYSTEM_SWITCH_GEM_DISP_ZERO		=	12;	// ジェム表示 (0:表示、1:非表示)
	public const int SYSTEM_SWITCH_DISABLE_LOGIN_BONUS	=	13;	// ログインボーナス(0:表示、1:非表示) したらその時間にならない限り出ない。 
	/// <summary>
	/// The count of switches 0 to 13. It must stay equal to the last index + 1 when a switch is
	/// added.
	/// </summary>
	public const int NUM_SYSTEM_SWITCH					=	14;	// システムスイッチのフラグ数

	// ゲーム設定フラグ
	public const int GAME_SETTING_INVITE_ENABLE		= 0;	// 招待コード入力可能フラグ
	public const int GAME_SETTING_PRESENT_CODE_ENABLE	= 1;	// プレゼントコード入力可能フラグ
	public const int GAME_SETTING_LICENSE_ENABLE		= 2;	// ライセンス表示フラグ
	public const int GAME_SETTING_CREDIT_ENABLE			= 3;	// クレジット表示フラグ
	public const int GAME_SETTING_HELP					= 4;	// ヘルプ表示フラグ
	/// <summary>
	/// The count of flags 0 to 4. It must stay equal to the last index + 1.
	/// </summary>
	public const int NUM_GAME_SETTING					= 5;	// ゲーム設定フラグ数

	// 種族
	public const int MONS_TRIBE_SLIME	= 0;		//!< スライム系統
	public const int MONS_TRIBE_DRAGON	= 1;		//!< ドラゴン系統
	public const int MONS_TRIBE_NATURE	= 2;		//!< 自然系統
	public const int MONS_TRIBE_BEAST	= 3;		//!< 獣系統
	public const int MONS_TRIBE_MATERIAL= 4;		//!< 物質系統
	public const int MONS_TRIBE_DEMON	= 5;		//!< 悪魔系統
	public const int MONS_TRIBE_ZOMBIE	= 6;		//!< ゾンビ系統
	public const int MONS_TRIBE_OTHER	= 7;		//!< その他
	/// <summary>
	/// This count includes OTHER (7), so valid tribes are 0 to 7.
	/// </summary>
	public const int MONS_TRIBE_NUM		= 8;		//!< 種族数

	// モンスターランク
	public const int MONS_RANK_F	= 0;	//!< Fランク
	public const int MONS_RANK_E	= 1;	//!< Eランク
	public const int MONS_RANK_D	= 2;	//!< Dランク
	public const int MONS_RANK_C	= 3;	//!< Cランク
	public const int MONS_RANK_B	= 4;	//!< Bランク
	public const int MONS_RANK_A	= 5;	//!< Aランク
	public const int MONS_RANK_S	= 6;	//!< Sランク
	public const int MONS_RANK_SS	= 7;	//!< SSランク

	/// <summary>
	/// This is the index of the highest rank (SS = 7), not the number of ranks, which is 8. Loops
	/// over all ranks must use &lt;= with this value.
	/// </summary>
	public const int MONS_RANK_MAX	= 7;	//!< モンスターランク

	// スキルランク
	public const int NUM_SKILL_RANK_F = 1;	//!< Fランク
	public const int NUM_SKILL_RANK_E = 1;	//!< Eランク
	public const int NUM_SKILL_RANK_D = 2;	//!< Dランク
	public const int NUM_SKILL_RANK_C = 2;	//!< Cランク
	public const int NUM_SKILL_RANK_B = 3;	//!< Bランク
	public const int NUM_SKILL_RANK_A = 3;	//!< Aランク
	public const int NUM_SKILL_RANK_S = 4;	//!< Sランク
	public const int NUM_SKILL_RANK_SS = 4;	//!< SSランク

	/// <summary>
	/// This is the largest per-rank count above (S and SS = 4). Arrays sized by it can hold any
	/// rank's skills.
	/// </summary>
	public const int NUM_SKILL_RANK_MAX = 4;//!< スキルランク数

	// 特性ランク
	public const int NUM_TRAIT_RANK_F = 1;	//!< Fランク
	public const int NUM_TRAIT_RANK_E = 1;	//!< Eランク
	public const int NUM_TRAIT_RANK_D = 2;	//!< Dランク
	public const int NUM_TRAIT_RANK_C = 2;	//!< Cランク
	public const int NUM_TRAIT_RANK_B = 3;	//!< Bランク
	public const int NUM_TRAIT_RANK_A = 3;	//!< Aランク
	public const int NUM_TRAIT_RANK_S = 4;	//!< Sランク
	public const int NUM_TRAIT_RANK_SS = 4;	//!< SSランク

	/// <summary>
	/// This is the largest per-rank trait count above (S and SS = 4).
	/// </summary>
	public const int NUM_TRAIT_RANK_MAX = 4;//!< 特性選択可能数

	// モンスターサイズ
	public const int MONS_SIZE_S		= 0;	//!< Sサイズ
	public const int MONS_SIZE_M		= 1;	//!< Mサイズ
	public const int MONS_SIZE_G		= 2;	//!< Gサイズ

	// モンスターパラメータ
	public const int MONS_STATUS_MAX			= 9999;			//!< モンスターパラメータ：最大値
	public const int MONS_STATUS_CAP_MAX		= 9999;			//!< モンスターパラメータ：カプセル武器込みの最大値

	/// <summary>
	/// Capped at 99 because the screen displays at most two digits.
	/// </summary>
	public const int MONS_STATUS_BONUS_HP_MAX	= 99;			//!< ボーナスHP	！画面のパラメータ表記上限が99なので固定
	public const int MONS_STATUS_BONUS_MP_MAX	= 99;			//!< ボーナスMP	！画面のパラメータ表記上限が99なので固定
	public const int MONS_STATUS_BONUS_ATK_MAX	= 99;			//!< ボーナスATK！画面のパラメータ表記上限が99なので固定
	public const int MONS_STATUS_BONUS_DEF_MAX	= 99;			//!< ボーナスDEF！画面のパラメータ表記上限が99なので固定
	public const int MONS_STATUS_BONUS_AGI_MAX	= 99;			//!< ボーナスAGI！画面のパラメータ表記上限が99なので固定
	public const int MONS_STATUS_BONUS_INT_MAX	= 99;			//!< ボーナスINT！画面のパラメータ表記上限が99なので固定
	public const float MONS_STATUS_BONUS_DDG_MAX = 9.99f;		//!< ボーナスDDG
	public const float MONS_STATUS_BONUS_CTR_MAX = 9.99f;		//!< ボーナスCTR

	/// <summary>
	/// An intermediate damage value is held at 999. The final value is limited separately by
	/// DAMAGE_MAX.
	/// </summary>
	public const int MONS_CALC_DAMAGE_INT_STAGE	= 999;			//!< ダメージ計算の途中計算の最大値
	public const int MONS_STATUS_BIG_INT_MAX	= 999;			//!< store submitのガイドラインのためINT回復が強くなるのを防ぐ

	public const int MONS_SEED_STATUS_MAX		= 99;			//!< ヘナトスのステータス量！画面のパラメータ表記上限が99なので固定

	/// <summary>
	/// The ratio runs from 0.1 to 30.0. A base value of 100 scales to between 10 and 3000.
	/// </summary>
	public const float MONS_RATIO_STATUS_MIN	= 0.1f;			//!< モンスターステータスの割合値：最小値
	public const float MONS_RATIO_STATUS_MAX	= 30.0f;		//!< モンスターステータスの割合値：最大値

	/// <summary>
	/// The cap is 999,999, six digits.
	/// </summary>
	public const int DAMAGE_MAX					= 999999;		//!< ダメージの最大値
	public const int POISON_DAMAGE_MAX			= 999999;
	public const int DEADLY_POISON_DAMAGE_MAX	= 999999;

	// レベル
	public const int MONS_LEVEL_MAX				= 99;			//!< モンスターの最大レベル
	public const int MONS_ENEMY_LEVEL_MAX		= 99;			//!< 敵を含めたモンスターの最大レベル
	public const int MONS_LEVEL_MAX_F			= 15;			//!< Fランクの最大レベル		▲例外「取り替え時点でのレベルと同じか下げた敵は経験値を与える」
	public const int MONS_LEVEL_MAX_E			= 15;			//!< Eランクの最大レベル		▲例外「取り替え時点でのレベルと同じか下げた敵は経験値を与える」
	public const int MONS_LEVEL_MAX_D			= 15;			//!< Dランクの最大レベル
	public const int MONS_LEVEL_MAX_C			= 30;			//!< Cランクの最大レベル
	public const int MONS_LEVEL_MAX_B			= 50;			//!< Bランクの最大レベル
	public const int MONS_LEVEL_MAX_A			= 75;			//!< Aランクの最大レベル
	public const int MONS_LEVEL_MAX_S			= 90;			//!< Sランクの最大レベル
	public const int MONS_LEVEL_MAX_SS			= 90;	//!< SSランクの最大レベル		90までで合っていた！

	public const int SKILL_SYNTHE_MONS_LEVEL_MAX= 99;			//!< スキル合成可能な最大レベル

	// ステータスの表示上の比例数
	public const int MONS_PARAM_DECIMAL = 100;					//!< ステータスの表示上の比例数。100分がヒットＰＴ

	// 見てきたおかでの重さ
	public const float MONS_SCALE_MAX			= 1.5f;			//!< モンスタースケール：最大値
	public const float MONS_SCALE_MIN			= 0.5f;			//!< モンスタースケール：最小値

	// 繁殖
	public const int MONS_BREED_AVAILABLE_LV	= 10;			//!< 繁殖可能な最低レベル

	// ステータス上限
	public const int MONS_STATUS_INT_CAP_MAX	= 999999999;	//!< ステータス内部カウント最大値
	public const int MONS_STATUS_NUM_CAP_MAX	= 30;			//!< ステータス総上昇値最大

	public const float MONS_COST_MIN_RATIO		= 0.9f;			//!< コストの最小比率：最小値

	public const int MONS_LATENT_TRAIT_NUM		= 1;			//!< 潜在特性の数
	/// <summary>
	/// The action interval runs from 45 to 145.
	/// </summary>
	public const int MONS_ACTION_INTERVAL_MIN	= 45;			//!< 行動間隔：最小値
	public const int MONS_ACTION_INTERVAL_MAX	= 145;			//!< 行動間隔：最大値

	// 持ち物
	public const int GOLD_MAX				= 99999999;			//!< 最大ゴールド
	/// <summary>
	/// 999,999,000 fits in an int. Adding GOLD_MAX (99,999,999) to it also fits, at 1,099,998,999.
	/// </summary>
	public const int BANK_GOLD_MAX			= 999999000;		//!< 最大預入額
	public const int GEM_MAX				= 99999999;			//!< 最大ジェム
	public const int MONEY_MAX				= 99999999;			//!< 購入可能な金額の最大
	public const int CARAVAN_LEVEL_MAX		= 999;				//!< キャラバンレベルの最大：実装刷新に伴い、配置未使用
	/// <summary>
	/// The withdrawal cap is 99,999,000, which stays under GOLD_MAX (99,999,999).
	/// </summary>
	public const int BANK_PAY_MAX			= 99999000;			//!< 銀行による引出可能金額：最大

	// モンスター所持上限
	public const int MAX_LENGTH_PLAYER_NAME	= 8;				//!< プレイヤー名の最大長

	// 畑
	public const int FARM_BUFFER_MAX		= 10;				//!< 畑のモンスターステータスバッファの数

	// モンスター利用分類
	public const int MONS_KIND_GROUND = 0;						//!< モンスター属性：地上
	public const int MONS_KIND_FAR = 1;							//!< モンスター属性：遠くが攻撃力
	public const int MONS_KIND_SKY = 2;							//!< モンスター属性：飛影
	public const int MONS_KIND_LARGE = 3;						//!< モンスター属性：Ｇサイズ属性

	// 攻撃に付与する状態
	public const int MONS_ATK_ADD_EFF_NONE			= 0;		//!< 付与状態：なし
	public const int MONS_ATK_ADD_EFF_POISON		= 1;		//!< 付与状態：毒
	public const int MONS_ATK_ADD_EFF_POISON_EX		= 2;		//!< 付与状態：猛毒
	public const int MONS_ATK_ADD_EFF_SLEEP			= 3;		//!< 付与状態；眠り
	public const int MONS_ATK_ADD_EFF_MAHOTON		= 4;		//!< 付与状態：魔封
	public const int MONS_ATK_ADD_EFF_CONFUSION		= 5;		//!< 付与状態：混乱
	public const int MONS_ATK_ADD_EFF_PARALYSIS		= 6;		//!< 付与状態：麻痺
	public const int MONS_ATK_ADD_EFF_IMPOSSIBLE	= 7;		//!< 付与状態：呪い
	public const int MONS_ATK_ADD_EFF_MANUSA		= 8;		//!< 付与状態：恐怖
	public const int MONS_ATK_ADD_EFF_DECREASE		= 9;		//!< 付与状態：不運
	
	// 作戦
	public const int MONS_STRATEGY_BATCHIRI_GANBARE	= 0;		//!< 作戦：ガンバレ
	public const int MONS_STRATEGY_GANGAN_IKOUZE	= 1;		//!< 作戦：いこうぜ
	public const int MONS_STRATEGY_INOCHI_DAIJINI	= 2;		//!< 作戦：大事に
	public const int MONS_STRATEGY_SUPPORT_TANOMUZE	= 3;		//!< 作戦：支援たのむぜ
	public const int MONS_STRATEGY_SENRYOKU_UBAE	= 4;		//!< 作戦：戦力ゼロで
	public const int MONS_STRATEGY_MP_TSUKAUNA		= 5;		//!< 作戦：無駄にMP使うな
	public const int NUM_STRATEGY					= 6;		//!< 作戦の数

	// エンカウント陣形
	public const int MONS_ENCOUNT_FORMATION_RANDOM			= 0;	//!< エンカウント陣形 ランダム
	public const int MONS_ENCOUNT_FORMATION_HORIZONTAL		= 1;	//!< エンカウント陣形 横一列
	public const int MONS_ENCOUNT_FORMATION_VERTICAL		= 2;	//!< エンカウント陣形 縦一列
	public const int MONS_ENCOUNT_FORMATION_TILT_LU			= 3;	//!< エンカウント陣形 左上が斜め
	public const int MONS_ENCOUNT_FORMATION_TILT_LD			= 4;	//!< エンカウント陣形 左下が斜め
	public const int MONS_ENCOUNT_FORMATION_BOX				= 5;	//!< エンカウント陣形 四角
	public const int MONS_ENCOUNT_FORMATION_SLIME			= 6;	//!< エンカウント陣形 スライム
	public const int MONS_ENCOUNT_FORMATION_CIRCLE			= 7;	//!< エンカウント陣形 丸
	public const int MONS_ENCOUNT_FORMATION_CROSS			= 8;	//!< エンカウント陣形 バツ
	public const int MONS_ENCOUNT_FORMATION_ARROW			= 9;	//!< エンカウント陣形 矢印
	public const int MONS_ENCOUNT_FORMATION_DIAMOND			= 10;	//!< エンカウント陣形 ひし形
	public const int MONS_ENCOUNT_FORMATION_HEART			= 11;	//!< エンカウント陣形 ハート
	public const int MONS_ENCOUNT_FORMATION_SQUARE			= 12;	//!< エンカウント陣形 たてよこ
	public const int MONS_ENCOUNT_FORMATION_VORTEX			= 13;	//!< エンカウント陣形 うずまき
	public const int MONS_ENCOUNT_FORMATION_WAVE			= 14;	//!< エンカウント陣形 ウェーブ
	public const int MONS_ENCOUNT_FORMATION_MANUAL			= 15;	//!< エンカウント陣形 手動

	// 敵撃破時処理
	public const int MONS_KILL_TYPE_NORMAL					= 0;	//!< 敵撃破状態：通常（経験値、ゴールド、ドロップアイテムなどあり）
	public const int MONS_KILL_TYPE_NO_EXP_GOLD				= 1;	//!< 敵撃破状態：経験値、ゴールドなしだがドロップアイテムあり
	public const int MONS_KILL_TYPE_DEFENCE_CARRIAGE		= 2;	//!< 敵撃破状態：馬車守り中限定
	public const int MONS_KILL_TYPE_BASIRURA				= 3;	//!< 敵撃破状態：特設イベント限定
	
	// 性別
	public const int SEX_BOTH				= -1;	//!< 性別響合わせ：あらゆる性別と適合する
	public const int SEX_MALE				= 0;	//!< 性別：オスを示す
	public const int SEX_FEMALE				= 1;	//!< 性別：メスを示す

	// 耐性種類定義
	// ダメージ軽減表示系確率上昇スキルと、それ以外の確率系スキルで対象が重複する、隣り合っている場合に配置に注意
	public const int RESIST_TYPE_MERA		= 0;	//!< 対象魔法：メラ
	public const int RESIST_TYPE_IO			= 1;	//!< 対象魔法：イオ
	public const int RESIST_TYPE_BAGI		= 2;	//!< 対象魔法：バギ
	public const int RESIST_TYPE_HYADO		= 3;	//!< 対象魔法：ヒャド
	public const int RESIST_TYPE_DEIN		= 4;	//!< 対象魔法：デイン
	public const int RESIST_TYPE_DORUMA		= 5;	//!< 対象魔法：ドルマ
	public const int RESIST_TYPE_GIRA		= 6;	//!< 対象魔法：ギラ
	public const int RESIST_TYPE_BETAN		= 7;	//!< 対象魔法：ベタン
	public const int RESIST_TYPE_BREATH_FIRE= 8;	//!< 対象魔法：炎のブレス
	public const int RESIST_TYPE_BREATH_ICE	= 9;	//!< 対象魔法：氷のブレス
	public const int RESIST_TYPE_SEAL_TAIGI	= 10;	//!< 対象AI封印：体技
	public const int RESIST_TYPE_SEAL_ZANGEKI= 11;	//!< 対象AI封印：斬撃
	public const int RESIST_TYPE_SEAL_BREATH= 12;	//!< 対象AI封印：ブレス
	public const int RESIST_TYPE_SEAL_DANCE	= 13;	//!< 対象AI封印：踊り
	public const int RESIST_TYPE_RUKANI		= 14;	//!< 対象魔法：ルカナン
	public const int RESIST_TYPE_BOMIE		= 15;	//!< 対象魔法：ボミエ
	public const int RESIST_TYPE_FOOL		= 16;	//!< 対象魔法：フール
	public const int RESIST_TYPE_HACK		= 17;	//!< 対象魔法：ハック
	public const int RESIST_TYPE_ZAKI		= 18;	//!< 対象魔法：ザキ
	public const int RESIST_TYPE_MANUSA		= 19;	//!< 対象魔法：恐怖
	public const int RESIST_TYPE_POISON		= 20;	//!< 対象魔法：毒
	public const int RESIST_TYPE_MAHOTORA	= 21;	//!< 対象魔法：魔法バリア
	public const int RESIST_TYPE_MAHOTON	= 22;	//!< 対象魔法：魔封
	public const int RESIST_TYPE_CONFUSION	= 23;	//!< 対象魔法：混乱
	public const int RESIST_TYPE_MIND		= 24;	//!< 対象魔法：マインドブラスト
	public const int RESIST_TYPE_PARALYSIS	= 25;	//!< 対象魔法：麻痺
	public const int RESIST_TYPE_SLEEP		= 26;	//!< 対象魔法：眠り
	public const int RESIST_TYPE_DOWN		= 27;	//!< 対象魔法：転倒
	/// <summary>
	/// The count of resist types 0 to 27. The note below asks for matching changes elsewhere when
	/// it grows.
	/// </summary>
	public const int NUM_RESIST_TYPE		= 28;	//!< 耐性種類の数
	//@note 耐性を増やすとき上でも対象のコードを変更すること

	// ダメージ軽減率
	public const int DAMAGE_CUT_TYPE_MERA		= 0;		//!< メラ
	public const int DAMAGE_CUT_TYPE_HYADO		= 1;		//!< ヒャド
	public const int DAMAGE_CUT_TYPE_IO			= 2;		//!< イオ
	public const int DAMAGE_CUT_TYPE_BAGI		= 3;		//!< バギ
	public const int DAMAGE_CUT_TYPE_DEIN		= 4;		//!< デイン
	public const int DAMAGE_CUT_TYPE_GIRA		= 5;		//!< ギラ
	public const int DAMAGE_CUT_TYPE_DORUMA		= 6;		//!< ドルマ
	public const int DAMAGE_CUT_TYPE_MAGIC		= 7;		//!< 魔法
	public const int DAMAGE_CUT_TYPE_BREATH		= 8;		//!< ブレス
	public const int DAMAGE_CUT_TYPE_ZANGEKI	= 9;		//!< 斬撃
	public const int DAMAGE_CUT_TYPE_TAIGI		= 10;		//!< 体技
	public const int DAMAGE_CUT_TYPE_DANCE		= 11;		//!< 踊り
	public const int DAMAGE_CUT_TYPE_POISON		= 12;		//!< 毒
	/// <summary>
	/// The count of entries 0 to 12.
	/// </summary>
	public const int NUM_DAMAGE_CUT_TYPE		= 13;		//!< 軽減率種類の数

	// ダメージカット確率上昇
	public const int GUARD_PROB_TYPE_ZAKI		= 0;		//!< ザキ系
	public const int GUARD_PROB_TYPE_AILMENT	= 1;		//!< 状態異常系
	public const int GUARD_PROB_TYPE_DEBUFF		= 2;		//!< ステピ系
	public const int GUARD_PROB_TYPE_SEAL		= 3;		//!< 封印
	public const int	GUARD_PROB_TYPE_SEAL_TAIGI		= 4;		//!< 封印
	public const int	GUARD_PROB_TYPE_SEAL_ZANGEKI		= 5;		//!< 封印
	public const int	GUARD_PROB_TYPE_SEAL_BREATH		= 6;		//!< 封印
	public const int	GUARD_PROB_TYPE_SEAL_DANCE		= 7;		//!< 封印
	public const int GUARD_PROB_TYPE_RUKANI		= 8;		//!< ルカナン
	public const int GUARD_PROB_TYPE_BOMIE		= 9;		//!< ボミエ
	public const int GUARD_PROB_TYPE_FOOL		= 10;		//!< フール
	public const int GUARD_PROB_TYPE_HACK		= 11;		//!< ハック
	public const int GUARD_PROB_TYPE_MANUSA		= 12;		//!< 恐怖
	public const int GUARD_PROB_TYPE_POISON		= 13;		//!< 毒
	public const int GUARD_PROB_TYPE_MAHOTORA	= 14;		//!< 魔法バリア
	public const int GUARD_PROB_TYPE_MAHOTON	= 15;		//!< 魔封
	public const int GUARD_PROB_TYPE_CONFUSION	= 16;		//!< 混乱
	public const int GUARD_PROB_TYPE_MIND		= 17;		//!< マインド
	public const int GUARD_PROB_TYPE_PARALYSIS	= 18;		//!< 麻痺
	public const int GUARD_PROB_TYPE_SLEEP		= 19;		//!< 眠り
	public const int GUARD_PROB_TYPE_DOWN		= 20;		//!< 転倒

	/// <summary>
	/// The count of entries 0 to 20. The augment and special lists mirror all 21 entries.
	/// </summary>
	public const int NUM_GUARD_PROB_TYPE		= 21;		//!< 防御上昇系タイプの数
	
	// ステータス耐性表示種類定義 このenumはstrFlagCut[]と対になっているので、enumを変更した際はstrFlagCut[]のインデックス番号が聞いていることを確認すること
	public const int DISP_RESIST_TYPE_MERA			= 0;	//!< 対象魔法：メラ
	public const int DISP_RESIST_TYPE_HYADO			= 1;	//!< 対象魔法：ヒャド
	public const int DISP_RESIST_TYPE_IO			= 2;	//!< 対象魔法：イオ
	public const int DISP_RESIST_TYPE_BAGI			= 3;	//!< 対象魔法：バギ
	public const int DISP_RESIST_TYPE_DEIN			= 4;	//!< 対象魔法：デイン
	public const int DISP_RESIST_TYPE_GIRA			= 5;	//!< 対象魔法：ギラ
	public const int DISP_RESIST_TYPE_DORUMA		= 6;	//!< 対象魔法：ドルマ
	public const int DISP_RESIST_TYPE_ZAKI			= 7;	//!< ザキ
	public const int DISP_RESIST_TYPE_AILMENT		= 8;	//!< 状態異常
	public const int DISP_RESIST_TYPE_DEBUFF		= 9;	//!< 対象魔法：デバフ
	public const int	DISP_RESIST_TYPE_SEAL			= 10;		//!< 封印
	/// <summary>
	/// The count of entries 0 to 10.
	/// </summary>
	public const int	NUM_DISP_RESIST_TYPE			= 11;		//!< 耐性表示の件数


	// 耐性レベル
	public const int RESIST_WEAK			= 0;	//!< 通常の倍のダメージを受ける
	public const int RESIST_NORM			= 1;	//!< 通常のダメージを受ける
	public const int RESIST_INVALID			= 2;	//!< 無効にする
	public const int NUM_RESIST_LEVEL		= 3;	//!< 耐性種類数

	// 宿屋コンディション回復関連
	public const int CONDITION_RECOVERY_MES_NONE= 0;	//!<回復・外れが無い
	public const int CONDITION_RECOVERY_MES_RECOVER	 = 1;	//!<回復・外れが有る
	public const int CONDITION_RECOVERY_MES_OUT	 = 2;	//!<外れだけが有る


	public const int SCOUT_MEAT_EFFECT_FIX	= 0;		//!< メタキンアップ率  固定値
	public const int SCOUT_MEAT_EFFECT_MULTI	= 1;		//!< メタキンアップ率  倍率

	// 捕獲演出用アニメーション・メタキンアニメーションタイプ
	public const int SCOUT_ANIME_NONE = 0;				//!< 捕獲演出なし
	public const int SCOUT_ANIME_FAIL = 1;				//!< 捕獲演出なし
	public const int SCOUT_ANIME_NORMAL = 2;			//!< 捕獲演出・下２パターン
	public const int SCOUT_ANIME_SUPER = 3;				//!< 捕獲演出・上１パターン

	/// <summary>
	/// A scout skill has between 7 and 15 slots.
	/// </summary>
	public const int	SCOUT_SKILL_SLOT_MIN = 7;				//!< スカウトスキルスロット最小値
	public const int	SCOUT_SKILL_SLOT_MAX = 15;				//!< スカウトスキルスロット最大値

	// AP_place.csv イベントプレイス定義
	public const int AP_CONDITION_NOLOOK= 0;
	public const int AP_CONDITION_LOOK	= 1;
	public const int AP_CONDITION_USED	= 2;
	public const int AP_CONDITION_IN	= 4;
	public const int AP_CONDITION_OBJECT= 8;
	/// <summary>
	/// Equals AP_CONDITION_LOOK | AP_CONDITION_USED (1 | 2). NOLOOK, LOOK, USED, IN and OBJECT are
	/// 0, 1, 2, 4 and 8, so they can be combined as bit flags, and NOLOOK means no bit is set. Test
	/// ON as a combined mask, not as one more step in a sequence.
	/// </summary>
	public const int AP_CONDITION_ON	= 3;				//1 | 2
	
	/*******************************************************/
	//!@li AREAMAP拠点タイプ {1:拠点 2:キャンプ}
	/*******************************************************/
	public const int BASE_TYPE_TOWN		= 1;				// 町
	public const int BASE_TYPE_CAMP		= 2;				// 希望の塔キャンプ基地
	public const int BASE_TYPE_INFIELD	= 3;				// フィールド拠点
	public const int BASE_TYPE_DOOR		= 4;				// 扉
	public const int BASE_TYPE_GOTO		= 5;				// 移動先拠点

	/*******************************************************/
	//!@li AREAMAPダンジョンタイプ
	/*******************************************************/
	public const int DUNGEON_TYPE_TRIAL	= 1;	//!< 試練の闇の塔
	public const int DUNGEON_TYPE_NORMAL= 2;	//!< 通常ダンジョン
	public const int DUNGEON_TYPE_DAILY	= 3;	//!< デイリークエスト
	public const int	DUNGEON_TYPE_COUPLE	= 4;	//!< どこドキ


	public const int	COLLECTION_NO				= 0;		//!< コレクションページ（未マスター）
	public const int	COLLECTION_UNKNOWN			= 1;		//!<×コレクションページ（旧マスター）
	public const int	COLLECTION_YES				= 2;		//!<○コレクションページ（新マスター）

	/// <summary>
	/// Average capture chance in percent, so 50 means half.
	/// </summary>
	public const int	SCOUT_FRIEND_AVG			= 50;		//!<捕獲の平均確率（％）

	// お肉種別
	public const int MEAT_TYPE_NORM					= 0;		//!<通常肉
	public const int MEAT_TYPE_SP					= 1;		//!<特別ニク

	//合成の定数
	public const int	MAX_SYNTHE_MATERIAL			= 10;		//!<合成の際に合成素材の最大数
	public const int	SYNTHE_GOLD					= 100;		//!<合成の際に必要なゴールド
	/// <summary>
	/// A 20% chance. On success the material ratio becomes 150%, so material worth 1000 counts as
	/// 1500.
	/// </summary>
	public const int	SYNTHE_GREAT_SUCCESS_PROB_DEFAULT	= 20;		//!<デフォルト設定の合成時の融合成功確率（％）
	public const int	SYNTHE_GREAT_SUCCESS_RATIO_DEFAULT	= 150;		//!<デフォルト設定の合成時の融合成功時合成素材比率（％）

	//!<結果表示させるランク
	public const int RESULT_RANK_D			= 0;				//!<D
	public const int RESULT_RANK_C			= 1;				//!<C
	public const int RESULT_RANK_B			= 2;				//!<B
	public const int RESULT_RANK_A			= 3;				//!<A
	public const int RESULT_RANK_S			= 4;				//!<S
	public const int RESULT_RANK_SS			= 5;				//!<SS
	public const int RESULT_RANK_SSS		= 6;				//!<SSS
	/// <summary>
	/// -1 means no rank is shown. Real ranks are 0 to 6.
	/// </summary>
	public const int RESULT_RANK_NONE		= -1;				//!<なし

	public const int	MAX_LEARN_SKILL_GROUP		= 2;		//!<スキル習得最大数（グループ式）
	public const int	MAX_LEARN_SKILL_SPECIFIC	= 3;		//!<スキル習得最大数（固有Ｓ）

	public const int	SKILL_ROOTS_DEFAULT			= 0;		//!<モンスター種別テーブル遺伝スキルなどで作法タイプが得られる経路
	public const int	SKILL_ROOTS_TABLE			= 1;		//!<スキルデータテーブルにある値
	public const int	SKILL_ROOTS_ADDITIONAL		= 2;		//!<スキル作法確認テーブルで作法タイプ追加
	public const int	SKILL_ROOTS_EQUIP			= 3;		//!<装備で作法タイプ追加

	public const int	SKILL_HIT_EFFECT_NORMAL		= 0;		//!<ヒットエフェクト無しスキル
	public const int	SKILL_HIT_EFFECT_MISS_DISP	= 1;		//!<ミスしたときのみ出るエフェクト

	public const int	SKILL_HITTYPE_HIT			= 0;		//!<ヒット
	public const int	SKILL_HITTYPE_MISS			= 1;		//!<ミス
	public const int	SKILL_HITTYPE_REFLECT		= 2;		//!<リフレク
	public const int	SKILL_HITTYPE_ABSORB		= 3;		//!<吸収
	public const int	SKILL_HITTYPE_NONE			= 4;		//!<なし

	public const int	SKILL_REFLECT_TYPE_ALL		= 0;		//!<リフレクタイプ：全体
	public const int	SKILL_REFLECT_TYPE_ADDITIONAL	= 1;	//!<リフレクタイプ：追加

	// スキル種別
	public const int SKILL_HIERARCHY_MAGIC		= 1;			//!<@li 系統：魔法
	public const int SKILL_HIERARCHY_ZANGEKI	= 2;			//!<@li 系統：斬撃
	public const int SKILL_HIERARCHY_BREATH		= 3;			//!<@li 系統：ブレス
	public const int SKILL_HIERARCHY_DANCE		= 4;			//!<@li 系統：踊り
	public const int SKILL_HIERARCHY_TAIGI		= 5;			//!<@li 系統：体技
	public const int SKILL_HIERARCHY_SPECIAL	= 6;			//!<@li 系統：特殊／特性
	public const int SKILL_HIERARCHY_TRAIT		= 7;			//!<@li 系統：特性
	// 系統の別名 (スキル生成の分類)
	public const int SKILL_HIERARCHY_NORMAL		= SKILL_HIERARCHY_MAGIC;		//!<@li 通常 (魔法)
	public const int SKILL_HIERARCHY_HUKUSUUKOUKA	= SKILL_HIERARCHY_DANCE;		//!<@li 複数効果 (踊り)
	public const int SKILL_HIERARCHY_KOKUYAMI		= SKILL_HIERARCHY_TAIGI;		//!<@li 体技
	public const int SKILL_HIERARCHY_MUGENKA		= SKILL_HIERARCHY_SPECIAL;	//!<@li 特殊 (無害)

	// スキル系統数
	public const int NUM_SKILL_HIERARCY			= 8;

	// スキル種別 
	public const int SKILL_CATEGORY_ATTACK		= 0;			//!<@li 分類：攻撃
	public const int SKILL_CATEGORY_WEAKENING	= 1;			//!<@li 分類：弱体
	public const int SKILL_CATEGORY_HEALING		= 2;			//!<@li 分類：回復
	public const int SKILL_CATEGORY_REVIVAL		= 3;			//!<@li 分類：蘇生
	public const int SKILL_CATEGORY_CURE		= 4;			//!<@li 分類：治療
	public const int SKILL_CATEGORY_POWERUP		= 5;			//!<@li 分類：強化

	// スキル分類数
	public const int NUM_SKILL_CATEGORY			= 6;

	// 範囲指定
	public const int SKILL_BOUND_RECOVERY_ONE	= 0;			//!<@li 範囲：味方単体／効果：HP回復
	public const int SKILL_BOUND_RECOVERY_ALL	= 1;			//!<@li 範囲：味方全体／効果：HP回復
	public const int SKILL_BOUND_ATTACK_ONE		= 2;			//!<@li 範囲：敵単体／効果：攻撃
	public const int SKILL_BOUND_ATTACK_ALL		= 3;			//!<@li 範囲：敵全体／効果：攻撃
	public const int SKILL_BOUND_ATTACK_RADIATION=4;			//!<@li 範囲：敵放射線／効果：攻撃
	public const int SKILL_BOUND_ATTACK_CIRCLE	= 5;			//!<@li 範囲：敵２連続円／効果：攻撃
	public const int SKILL_BOUND_ATTACK_HEAR_CIRCLE= 6;			//!<@li 範囲：敵前列円／効果：攻撃
	public const int SKILL_BOUND_ME				= 7;			//!<@li 範囲：自分／効果：弱体
	public const int SKILL_BOUND_ATTACK_RANDOM_ONE=8;			//!<@li 範囲：ランダム敵一体／効果：攻撃
	public const int SKILL_BOUND_DEAD_ONE		= 9;			//!<@li 範囲：死亡している味方単体／効果：回復

	public const int SKILL_BOUND_DOA_ALL		= 10;			//!<@li 範囲：死亡している味方全体／効果：蘇生

	public const int SKILL_BOUND_ALL			= 11;			//!<@li 範囲：全体（全キャラ）／効果：状態異常回復
	public const int SKILL_BOUND_NONE			= 12;			//!<@li 範囲：なし（お休み中は効果を発揮できない）／効果：状態異常回復
	public const int SKILL_BOUND_ATTACK_RANDOM_ALL=13;			//!<@li 範囲：ランダム攻撃敵全体／効果：攻撃
	public const int SKILL_BOUND_RECOVERY_RANDOM_ALL=14;		//!<@li 範囲：ランダム攻撃敵全回復／効果：回復

	public const int SKILL_BOUND_ATTACK_SLASH	= 15;			//!<@li 範囲：敵Ｘ字斬り／効果：攻撃
	public const int SKILL_BOUND_ATTACK_LINE	= 16;			//!<@li 範囲：敵列攻撃／効果：攻撃

	/// <summary>
	/// The count of ranges 0 to 16.
	/// </summary>
	public const int NUM_SKILL_BOUND			= 17;			//!<@li 範囲総数

	// タイミング
	public const int SKILL_HIT_TIMING_NORMAL	= 0;			//!<@li 演出終了後にモンスターの行動再生を開始
	public const int SKILL_HIT_TIMING_NO_WAIT	= 1;			//!<@li モンスターの演出を開始すると同時に行動再生を開始

	// モンスターの行動と演出再生のタイミング総数
	public const int NUM_SKILL_HIT_TIMING		= 2;

	// 詠唱タイプ
	public const int SKILL_CHANT_TYPE_NONE		= 0;			//!<@li 詠唱：なし
	public const int SKILL_CHANT_TYPE_MAGIC		= 1;			//!<@li 詠唱：魔法
	public const int SKILL_CHANT_TYPE_TECHNIC	= 2;			//!<@li 詠唱：特技

	// 詠唱タイプ数
	public const int NUM_SKILL_CHANT_TYPE		= 3;

	// AI条件
	public const int SKILL_CONDITION_POISON			= 0;		//!<@li 毒
	public const int SKILL_CONDITION_DEADLY_POISON	= 1;		//!<@li どく状態でなければ
	public const int SKILL_CONDITION_CONFUSION		= 2;		//!<@li 混乱させていない場合
	public const int SKILL_CONDITION_SLEEP			= 3;		//!<@li 眠り以外
	public const int SKILL_CONDITION_PARALYZE		= 4;		//!<@li 麻痺
	public const int SKILL_CONDITION_MANUSA			= 5;		//!<@li 恐怖
	public const int SKILL_CONDITION_BAIKIRUTO		= 6;		//!<@li バイキルト
	public const int SKILL_CONDITION_DOWN			= 7;		//!<@li 転倒
	public const int SKILL_CONDITION_SUKURUTO		= 8;		//!<@li スクルト
	public const int SKILL_CONDITION_RUKANI			= 9;		//!<@li ルカニ
	public const int SKILL_CONDITION_PIORIMU		= 10;		//!<@li ピオリム
	public const int SKILL_CONDITION_BOMIE			= 11;		//!<@li ボミエ
	public const int SKILL_CONDITION_INTERA			= 12;		//!<@li イオテラ
	public const int SKILL_CONDITION_FOOL			= 13;		//!<@li フール
	public const int SKILL_CONDITION_HACK			= 14;		//!<@li ハック
	public const int SKILL_CONDITION_FUBAHA			= 15;		//!<@li フバーハ
	public const int SKILL_CONDITION_MAHOTON		= 16;		//!<@li 魔封
	public const int SKILL_CONDITION_SEAL_ZANGEKI	= 17;	//!<@li 封印味方に斬撃持ちのキャラがいる
	public const int SKILL_CONDITION_SEAL_BREATH	= 18;	//!<@li 封印味方にブレス持ちのキャラがいる
	public const int SKILL_CONDITION_SEAL_DANCE		= 19;	//!<@li 封印味方に踊り持ちのキャラがいる
	public const int SKILL_CONDITION_SEAL_TAIGI		= 20;	//!<@li 封印味方に体技持ちのキャラがいる
	public const int SKILL_CONDITION_MIND			= 21;		//!<@li マインドブラスト
	public const int SKILL_CONDITION_MAGIC_BARRIER	= 22;		//!<@li 魔法バリア
	public const int SKILL_CONDITION_ATTACKKANTA	= 23;		//!<@li すかさずいあいぎり
	public const int SKILL_CONDITION_MAHOKANTA		= 24;		//!<@li すかさずアフレイド
	public const int SKILL_CONDITION_RIHOIMI		= 25;		//!<@li リホイミ
	public const int SKILL_CONDITION_ZAKI			= 26;		//!<@li ザキ
	public const int SKILL_CONDITION_GYAKUFU		= 27;		//!<@li 逆風
	public const int SKILL_CONDITION_AMOR_RAIN		= 28;		//!<@li アモールレイン

	/// <summary>
	/// The count of conditions 0 to 28.
	/// </summary>
	public const int NUM_SKILL_CONDITION			= 29;		//!<@li 種類数

	// ダメージ算出処理
	public const int SKILL_DAMAGE_TYPE_FIX			= 0;		//!<@li 定数値
	public const int SKILL_DAMAGE_TYPE_PHYSICAL		= 1;		//!<@li 物理ダメージ
	public const int SKILL_DAMAGE_TYPE_INT			= 2;		//!<@li INTダメージ
	public const int SKILL_DAMAGE_TYPE_HP_RATIO		= 3;		//!<@li HP割合回復
	public const int SKILL_DAMAGE_TYPE_MP_RATIO		= 4;		//!<@li MP割合回復

	/// <summary>
	/// The count of types 0 to 4.
	/// </summary>
	public const int NUM_SKILL_DAMAGE_TYPE			= 5;		//!<@li 種類数

	// MP消費種別
	public const int SKILL_MP_TYPE_ONE				= 0;		//!<@li 自分
	public const int SKILL_MP_TYPE_PARTY			= 1;		//!<@li 仲間全体

	public const int NUM_SKILL_MP_TYPE				= 2;		//!<@li 種類数

	// スキルバレット
	public const int SKILL_BULLET_NONE				= 0;		//!<@li 弾演出なし
	public const int SKILL_BULLET_CURVE				= 1;		//!<@li 曲線
	public const int SKILL_BULLET_ABSORB			= 2;		//!<@li 放物線

	// リモート弾
	public const int REMOTE_BULLET_CURVE			= 0;		//!<@li 曲線
	public const int REMOTE_BULLET_STRAIGHT			= 1;		//!<@li 直線

	// スキル演出の再生等を行う条件
	public const int SKILL_EFFECT_ACTION_NORMAL		= 0;		//!<@li 行動開始Attack再生後
	public const int SKILL_EFFECT_ACTION_TARGET_BOTTOM	= 1;	//!<@li 行動開始Attack再生後ターゲットを中心生成する

	// リフレク演出方法
	public const int SKILL_REFLECT_ACTION				= 0;	//!<@li 発動者がリフレクする。
	public const int SKILL_REFLECT_HIT					= 1;	//!<@li ターゲット側がリフレクする

	// ヒットチェック方法の定義
	public const int SKILL_HITCHECK_SURELY				= 0;	//!<@li 必ず当たる
	public const int SKILL_HITCHECK_PHYSICAL			= 1;	//!<@li 物理攻撃と同じ（内部計算式）
	public const int SKILL_HITCHECK_TABLE				= 2;	//!<@li テーブルで行う
	public const int SKILL_HITCHECK_FIX					= 3;	//!<@li 固定値で行われる

	// ヒットチェック成功度テーブルのインデックス
	public const int SKILL_SUCCESS_TBL_SURELY			= 0;	//!<@li 必ず成功する
	public const int SKILL_SUCCESS_TBL_A				= 1;	//!<@li Smash
	public const int SKILL_SUCCESS_TBL_B				= 2;	//!<@li Bash加算
	public const int SKILL_SUCCESS_TBL_C				= 3;	//!<@li Hit
	public const int SKILL_SUCCESS_TBL_B1				= 4;	//!<@li Spell／Wave
	public const int SKILL_SUCCESS_TBL_B2				= 5;	//!<@li Blowing／Bomb

	// スキル&特性

	public const int TRAIT_TYPE_KOKOROE					= 0;	//!< 特性シートコピーキャット：こころえ
	public const int TRAIT_TYPE_KILLER					= 1;	//!< 特性シートコピーキャット：殺人鬼
	public const int TRAIT_TYPE_KOTSU					= 2;	//!< 特性コロス早い人
	public const int TRAIT_TYPE_TSUKAITE				= 3;	//!< 特性シートコロス早い人：つかいて
	public const int TRAIT_TYPE_RENZOKU					= 4;	//!< 特性シートコロス早い人：れんぞく
	public const int TRAIT_TYPE_KOUGEKI					= 5;	//!< 特性シートコロス早い人：こうげき
	public const int TRAIT_TYPE_AFTER_ACTION			= 6;	//!< 特性シートコロス早い人：行動終了後
	public const int TRAIT_TYPE_SUCKER_PUNCH			= 7;	//!< 特性シート背後攻撃：背後攻撃
	public const int TRAIT_TYPE_BEFORE_ACTION			= 8;	//!< 特性シート背後攻撃：行動開始前
	public const int TRAIT_TYPE_CRITICAL_DAMAGE			= 9;	//!< 特性シートクリティカルアップ：クリティカルダメージ
	public const int TRAIT_TYPE_USE_SKILL				= 10;	//!< 特性シートクリティカルアップ：特性習得確率
	public const int TRAIT_TYPE_REGIST_SKILL			= 11;	//!< 特性シートクリティカルアップ：スキル習得確率
	public const int TRAIT_TYPE_GUARD_DAMAGE			= 12;	//!< 特性シートクリティカルアップ：ダメージ軽減率
	public const int TRAIT_TYPE_GUARD_PROB				= 13;	//!< 特性シートクリティカルアップ：防御確率
	public const int TRAIT_TYPE_GUARD_SKILL				= 14;	//!< 特性シートクリティカルアップ：防御確率上昇
	public const int TRAIT_TYPE_RESIST_SET_TARGET		= 15;	//!< 特性シートクリティカルアップ：状態異常抵抗上昇
	public const int TRAIT_TYPE_DAMAGE_CUT				= 16;	//!< 特性シートコインパーキング：ダメージ軽減
	public const int TRAIT_TYPE_STATUS_UP_HP_ADD		= 17;	//!< 特性シートコインパーキング：上昇地
	public const int TRAIT_TYPE_STATUS_UP_MP_ADD		= 18;	//!< ：MP
	public const int TRAIT_TYPE_STATUS_UP_ATK_ADD		= 19;	//!< ：ATK
	public const int TRAIT_TYPE_STATUS_UP_DEF_ADD		= 20;	//!< ：DEF
	public const int TRAIT_TYPE_STATUS_UP_AGL_ADD		= 21;	//!< ：AGL
	public const int TRAIT_TYPE_STATUS_UP_INT_ADD		= 22;	//!< ：INT
	public const int TRAIT_TYPE_STATUS_UP_CRI_ADD		= 23;	//!< ：CRI
	public const int TRAIT_TYPE_STATUS_UP_DDG_ADD		= 24;	//!< ：DDG
	public const int TRAIT_TYPE_STATUS_UP_HP_MUL		= 25;	//!< コインパーキング：上昇率HP
	public const int TRAIT_TYPE_STATUS_UP_MP_MUL		= 26;	//!< ：MP
	public const int TRAIT_TYPE_STATUS_UP_ATK_MUL		= 27;	//!< ：ATK
	public const int TRAIT_TYPE_STATUS_UP_DEF_MUL		= 28;	//!< ：DEF
	public const int TRAIT_TYPE_STATUS_UP_AGL_MUL		= 29;	//!< ：AGL
	public const int TRAIT_TYPE_STATUS_UP_INT_MUL		= 30;	//!< ：INT
	public const int TRAIT_TYPE_STATUS_UP_CRI_MUL		= 31;	//!< ：CRI
	public const int TRAIT_TYPE_STATUS_UP_DDG_MUL		= 32;	//!< ：DDG
	public const int TRAIT_TYPE_HIERARCHY_SKILL			= 33;	//!< 特性シートその他（CAP処理で使用）

	public const int TRAIT_EFFECT_TIMING_NONE			= 0;	 //!< 特性シートエフェクトなし
	public const int TRAIT_EFFECT_TIMING_START			= 1;	 //!< 行動開始時
	public const int TRAIT_EFFECT_TIMING_HIT			= 2;	 //!< ダメージ計算時
	public const int BATTLE_DAMAGE_TYPE_NORMAL			= 0;	//!< ダメージ種別：通常
	public const int BATTLE_DAMAGE_TYPE_SKILL			= 1;	//!< ダメージ種別：スキル
	public const int BATTLE_DAMAGE_TYPE_CONDITION		= 2;	//!< ダメージ種別：継続ダメージ（毒、咎人など）
	public const int BATTLE_DAMAGE_TYPE_TRAIT			= 3;	//!< ダメージ種別：特性
	public const int DAMAGE_HIT_TYPE_NORMAL				= 0;	//!< ヒット状態：通常
	public const int DAMAGE_HIT_TYPE_CRITICAL			= 1;	//!< ヒット状態：クリティカル
	// DB--------
	public const int ITEM_MAX							= 99;	//!< アイテム所持上限はクライアント表記上99で固定
	
	/// <summary>
	/// The server sets this count, so the client value can be changed.
	/// </summary>
	public const int MAIL_ITEM_MAX						= 50;	//!< メール経由でのプレゼント出現数はDB上次第で変更が可能な処理なので自由に変更して良い
	/// <summary>
	/// The server fixes the maximum at 999 days.
	/// </summary>
	public const int IMPORTANT_ITEM_EXPIRE_DATE_MAX		= 999;	//!< 使用不能きるまでの時間はサーバの処理的にMAX999日で固定
	// DB--------
	public const int ITEM_CONSUME_CATEGORY_ATTACK		= 0;	//!< アイテム種別：攻撃
	public const int ITEM_CONSUME_CATEGORY_WEAKENING	= 1;	//!< アイテム分類：弱体
	public const int ITEM_CONSUME_CATEGORY_HEAL_HP		= 2;	//!< アイテム分類：HP回復
	public const int ITEM_CONSUME_CATEGORY_HEAL_MP		= 3;	//!< アイテム分類：MP回復
	public const int ITEM_CONSUME_CATEGORY_TENSION_UP	= 4;	//!< アイテム分類：テンションアップ
	public const int ITEM_CONSUME_CATEGORY_REVIVAL		= 5;	//!< アイテム分類：「蘇生
	public const int ITEM_CONSUME_CATEGORY_CURE			= 6;	//!< アイテム分類：治療
	public const int ITEM_CONSUME_CATEGORY_POWERUP		= 7;	//!< アイテム分類：「強化
	public const int ITEM_CONSUME_CATEGORY_STAMINA_UP	= 8;	//!< アイテム分類：「スタミナ回復
	/// <summary>
	/// The count of categories 0 to 8.
	/// </summary>
	public const int NUM_ITEM_CONSUME_CATEGORY			= 9;	//!< アイテム分類総数

	// アイテム範囲指定
	public const int ITEM_BOUND_PLAYER_ONE				= 0;	//!< 自分
	public const int ITEM_BOUND_PLAYER_ALL				= 1;	//!< 味方全体
	public const int ITEM_BOUND_PLAYER_CIRCLE			= 2;	//!<敵放射攻撃
	public const int ITEM_BOUND_ENEMY_ONE				= 3;	//!<敵単体
	public const int ITEM_BOUND_ENEMY_ALL				= 4;	//!<敵全体
	public const int ITEM_BOUND_ENEMY_CIRCLE			= 5;	//!<敵放射攻撃
	public const int ITEM_BOUND_PLAYER_DEAD_ONE			= 6;	//!<死亡している味方単体
	public const int ITEM_BOUND_PLAYER_DEAD_ALL			= 7;	//!<死亡している味方全体
	public const int ITEM_BOUND_PLAYER_DEAD_CIRCLE		= 8;	//!<死亡している味方放射攻撃
	public const int ITEM_BOUND_PLAYER_DOA_ALL			= 9;	//!<死亡している味方全体
	public const int ITEM_BOUND_PLAYER_DOA_CIRCLE		= 10;	//!<死亡している味方放射攻撃
	/// <summary>
	/// The count of ranges 0 to 10.
	/// </summary>
	public const int NUM_ITEM_BOUND						= 11;	//!<アイテム範囲総数
	// DB--------

	//アイテム種別
	public const	int	ITEM_CATEGORY_CONSUME			= 0;	//!< アイテム種別：消費アイテム
	public const	int	ITEM_CATEGORY_CHARACTER			= 1;	//!< アイテム種別：仲間変換アイテム
	public const	int	ITEM_CATEGORY_CARRIAGE			= 2;	//!< アイテム種別：馬車アイテム
	public const	int	ITEM_CATEGORY_SEED				= 3;	//!< アイテム種別：ヘナトスアイテム
	public const	int	ITEM_CATEGORY_FOOD				= 4;	//!< アイテム種別：マン・モドキ
	public const	int	ITEM_CATEGORY_MEAT				= 5;	//!< アイテム種別：肉アイテム
	public const	int	ITEM_CATEGORY_LURE				= 6;	//!< アイテム種別：おびきだしくん
	public const	int	ITEM_CATEGORY_MATERIAL			= 7;	//!< アイテム種別：素材アイテム
	public const	int	ITEM_CATEGORY_GARDENING			= 8;	//!< アイテム種別：栽培素材
	public const	int	ITEM_CATEGORY_VIRTUAL			= 9;	//!< アイテム種別：仮想アイテム
	public const	int	ITEM_CATEGORY_RAIDBOSS			= 10;	//!< アイテム種別：レイドボスアイテム
	public const	int	ITEM_CATEGORY_IMPORTANT			= 11;	//!< アイテム種別：大切なもの
	public const	int	ITEM_CATEGORY_EQUIP				= 12;	//!< アイテム種別：装備アイテム

	/// <summary>
	/// The count of categories 0 to 12.
	/// </summary>
	public const	int	NUM_ITEM_CATEGORY				= 13;	//!< アイテム種別総数

	public const	int	ITEM_EFFECT_SEED_HP				= 0;	//!< ヘナトス種別：ＨＰ
	public const	int	ITEM_EFFECT_SEED_MP				= 1;	//!< ヘナトス種別：ＭＰ
	public const	int	ITEM_EFFECT_SEED_ATK			= 2;	//!< ヘナトス種別：攻撃力
	public const	int	ITEM_EFFECT_SEED_DEF			= 3;	//!< ヘナトス種別：「防御力
	public const	int	ITEM_EFFECT_SEED_AGL			= 4;	//!< ヘナトス種別：「素早さ
	public const	int	ITEM_EFFECT_SEED_INT			= 5;	//!< ヘナトス種別：「賢さ

	/// <summary>
	/// The seed order HP, MP, ATK, DEF, AGL, INT matches STATUS_HP through STATUS_INT (0 to 5).
	/// </summary>
	public const	int	NUM_ITEM_EFFECT_SEED			= 6;	//!< ヘナトス種別総数

	public const	int	FOOD_STATUS_TYPE_ADD			= 0;	//!< マン・モドキ：加算
	public const	int	FOOD_STATUS_TYPE_MUL			= 1;	//!< マン・モドキ：乗算

	// ヘナトスの上昇幅
	public const	int	SEED_HP_UP_MIN					= 4;	//!< HP増加量：最小値
	public const	int	SEED_HP_UP_MAX					= 6;	//!< HP増加量：最大値
	public const	int	SEED_MP_UP_MIN					= 3;	//!< MP増加量：最小値
	public const	int	SEED_MP_UP_MAX					= 5;	//!< MP増加量：最大値
	public const	int	SEED_ATK_UP_MIN					= 1;	//!< ATK増加量：最小値
	public const	int	SEED_ATK_UP_MAX					= 3;	//!< ATK増加量：最大値
	public const	int	SEED_DEF_UP_MIN					= 1;	//!< DEF増加量：最小値
	public const	int	SEED_DEF_UP_MAX					= 3;	//!< DEF増加量：最大値
	public const	int	SEED_AGL_UP_MIN					= 1;	//!< AGL増加量：最小値
	public const	int	SEED_AGL_UP_MAX					= 2;	//!< AGL増加量：最大値
	public const	int	SEED_INT_UP_MIN					= 1;	//!< INT増加量：最小値
	public const	int	SEED_INT_UP_MAX					= 3;	//!< INT増加量：最大値

	// 馬車の種別
	public const	int	CARRIAGE_CARRIAR				= 0;	//!< 馬車種別：荷台／架台
	public const	int	CARRIAGE_WHEEL					= 1;	//!< 車種別：車輪
	public const	int	CARRIAGE_PROOF					= 2;	//!< 馬車種別：ほろ
	public const	int	CARRIAGE_HORSE					= 3;	//!< 馬車種別：馬
	public const	int	CARRIAGE_EXTRA					= 4;	//!< 馬車種別：追加パーツ

	// クエスト戦闘概要フラグ
	public const	int	QUEST_START						= -1;	//!< クエストの戦闘概要フラグ
	public const	int	QUEST_SUCCESS					= 0;	//!< クエストの戦闘概要フラグ：成功
	public const	int	QUEST_FAILED					= 1;	//!< クエストの戦闘概要フラグ：失敗
	/// <summary>
	/// -1 marks a battle that has not finished yet. Results are 0 and up.
	/// </summary>
	public const	int	QUEST_RETIRE					= 2;	//!< クエストの戦闘概要フラグ：全滅
	public const	int	QUEST_ESCAPE					= 3;	//!< クエストの戦闘概要フラグ：途中凱旋

	// モンスターの遭遇タイプ
	public const	int	QUEST_ENCOUNT_MODE_NORMAL			= 0;	//!< クエスト：通常のモンスターの遭遇タイプ
	public const	int	QUEST_ENCOUNT_MODE_TREASURE			= 1;	//!< クエスト：宝箱イベント
	public const	int	QUEST_ENCOUNT_MODE_MONSTER			= 2;	//!< クエスト：モンスター指定

	public const	int	QUEST_MONSTER_MODE_NUM			= 8;	//!<クエスト：モンスター遭遇タイプで指定することができるモンスター種族の数

	// どこドラ館設定回数制限
	public const	int	HP_RECOVERY_TIME				= 100000;	//!< 治療回数制限
	public const	int	MP_RECOVERY_TIME				= 100000;	//!< 魔力回復回数制限

	// 教会
	public const	int	REVIVAL_TYPE_CHURCH				= 0;	//!< 教会主導の蘇生
	public const	int	REVIVAL_TYPE_ZAORARU			= 1;	//!< キャラ主導の蘇生命
	public const	int	REVIVAL_TYPE_ZAORIKU			= 2;	//!< 強い蘇生命

	public const	int	REVIVAL_PRICE					= 10;	//!< 蘇生費

	// アイテム種類
	public const	int	ITEM_DEALING_BUY				= 0;	//!< アイテム購入
	public const	int	ITEM_DEALING_SELL				= 1;	//!< アイテム売却

	// ミッション種類
	public const	int	EQUEST_TYPE_MAIN				= 0;	//!< ミッションの種類：メインミッション
	public const	int	EQUEST_TYPE_SUB					= 1;	//!< ミッションの種類：サブミッション

	public const	int	EQUEST_CATEGORY_AUTO			= 0;	//!< ミッションのカテゴリー：自動発生
	public const	int	EQUEST_CATEGORY_ORDER			= 1;	//!< ミッションのカテゴリー：注文

	// ミッショントリガー(*_routine.jsonueの条件分岐で使われているタイプである1000番台のものを、より抽象した数値である必要がある)
	public const	int	EQUEST_TRIGGER_AREAMAP_IN		= 1000;	//!< エイリアス：基地司令官会話
	public const	int	EQUEST_TRIGGER_AREAMAP_CAMP_IN	= 1001;	//!< エイリアス：拠点司令官会話

	//!< ミッションクリア状態
	public const	int	EQUEST_STATE_PRE_ACCEPT			= 0;	//!< ミッションクリア状態：受領可能	「戦闘前」状態でミッションを受けている状態を指す。原則コストを使わないミッションについて、缶詰めからも受領できるようにする
	public const	int	EQUEST_STATE_ACCEPT				= 1;	//!< ミッションクリア状態：受領済み	戦闘を始めると「戦闘後」に状態が切り替わる
	public const	int	EQUEST_STATE_ATTAIN				= 2;	//!< ミッションクリア状態：達成	原則、戦闘を完了した状態などが対象
	public const	int	EQUEST_STATE_CLEAR				= 3;	//!< ミッションクリア状態：消化（報酬受け取り）

	// 達成判定ステートやサニタイズステートは、 ミッションの状態とは切り離してクライアント側にステート 数値固定

	// ミッション達成種別
	public const	int	EQUEST_ATTAIN_TYPE_NONE			= -1;	//!< クリア対象となる状態なし
	public const	int	EQUEST_ATTAIN_TYPE_HUNT			= 0;	//!< クリア対象：退治　（クリア処理）
	public const	int	EQUEST_ATTAIN_TYPE_MOVE			= 1;	//!< クリア対象：移動　（クリア処理）
	public const	int	EQUEST_ATTAIN_TYPE_DELIVERY		= 2;	//!< クリア対象：配達　（クリア処理）

	// 出現条件定義
	public const	int	EQUEST_APPEAR_TERMS_NONE		= 0;	//!< 出現条件：なし
	public const	int EQUEST_APPEAR_TERMS_CLEAR_QUEST	= 1;	//!< 出現条件：指定クエストをクリア済み

	// 受注条件定義
	public const	int	EQUEST_ACCEPT_TERMS_NONE		= 0;	//!< 受注条件：なし
	public const	int EQUEST_ACCEPT_TERMS_LEVEL		= 1;	//!< 受注条件：主人公のレベルで決める。
	public const	int EQUEST_ACCEPT_TERMS_MONSTER		= 2;	//!< 受注条件：主人公の情報で決める。
	public const	int EQUEST_ACCEPT_TERMS_DAY			= 3;	//!< 受注条件：曜日で決める。
	public const	int EQUEST_ACCEPT_TERMS_HONOR		= 4;	//!< 受注条件：現在の称号で決める。

	// 報酬種別定義
	public const	int	EQUEST_REWARD_TYPE_ITEM			= 0;	//!< 報酬種類：道具
	public const	int	EQUEST_REWARD_TYPE_GOLD			= 1;	//!< 報酬種類：ゴールド
	public const	int	EQUEST_REWARD_TYPE_MONSTER		= 2;	//!< 報酬種類：モンスター
	public const	int	EQUEST_REWARD_TYPE_PROFILE_ICON	= 3;	//!< 報酬種類：プロフィールアイコン
	public const	int	EQUEST_REWARD_TYPE_TITLE		= 4;	//!< 報酬種類：称号
	public const	int	EQUEST_REWARD_TYPE_GEM			= 5;	//!< 報酬種類：ジェム
	public const	int	EQUEST_REWARD_TYPE_EQUIP		= 6;	//!< 報酬種類：装備
	// 報酬種類を増やした際には quest_dataset.cs で修正すること

	public const	int	DAILYQUEST_SHEET_MAX			= 6;	//!< デイリークエストの最大シート選択数
	public const	int	DAILYQUEST_ROW_MAX				= 5;	//!< デイリークエストの最大選択肢数

	//!<イベント状態
	public const	int	EVENT_STATE_END					= 0;	//!< イベント状態：終了	管理側によって、無効化されたもの
	public const	int	EVENT_STATE_ACTIVE				= 1;	//!< イベント状態：稼働（反映中）	現在アクティブになっているイベント

	// イベント実施種別
	public const	int	EVENT_TYPE_BOTH					= 0;	//!< 実施する場所の種類：両方	クライアントとサーバ両方で記録するイベント。 有効期限が切れても、報酬一覧などには現れて、過去イベントとして表示するイベント
	public const	int	EVENT_TYPE_CLIENT				= 1;	//!< 実施する場所の種類：クライアントのみ	クライアント端末上に記録するイベント。 サーバ参照されないイベントを指す。有効期限が切れたら、報酬一覧には現れることはないイベント
	public const	int	EVENT_TYPE_SERVER				= 2;	//!< 実施する場所の種類：サーバのみ	サーバ側に記録するイベント。 クライアント側で参照するだけで特にメッセージなどを記録しないイベント。

	// イベント再開設定
	public const	int	EVENT_REVIVAL_NONE				= 0;	//!< 期限が切れたら、再開しないこと
	/// <summary>
	/// These day codes start Monday at 2 and do not match ID_MONDAY (1) and the rest. Never pass a
	/// day ID from one list to code that expects the other.
	/// </summary>
	public const	int	EVENT_REVIVAL_EVERY_DAY			= 1;	//!< 毎日０時０分に再開する
	public const	int	EVENT_REVIVAL_MONDAY			= 2;	//!< 毎週月曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_TUESDAY			= 3;	//!< 毎週火曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_WEDNESDAY			= 4;	//!< 毎週水曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_THURSDAY			= 5;	//!< 毎週木曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_FRIDAY			= 6;	//!< 毎週金曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_SATURDAY			= 7;	//!< 毎週土曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_SUNDAY			= 8;	//!< 毎週日曜日０時０分に再開する
	public const	int	EVENT_REVIVAL_EVERY_WEEK		= 9;	//!< 毎週０時０分に再開する
	public const	int	EVENT_REVIVAL_EVERY_MONTH		= 10;	//!< 毎月月初０時０分に再開する

	/// <summary>
	/// The restart time as an "HH:mm:ss" string, midnight here.
	/// </summary>
	public const string	EVENT_REVIVAL_HOUR				= "00:00:00";

	// イベント種別
	public const	int	EVENT_KIND_SEED					= 0;	//!< マンモドキキャンペーンとヘナトスキャンペーン
	public const	int	EVENT_KIND_EXP					= 1;	//!< EXPカーニバル
	public const	int	EVENT_KIND_GOLD					= 2;	//!< ゴールドカーニバル
	public const	int	EVENT_KIND_MONSTER				= 3;	//!< あいつをさがせ！　モンスター出現確率上昇
	public const	int	EVENT_KIND_ITEM					= 4;	//!< アイテムドロップ率アップ
	public const	int	EVENT_KIND_EXP_MONSTER_ONLY		= 5;	//!<モンスター出現確率上　＋　ＥＸＰ増量イベント
	// 増加した場合、 /common/momonsterdata.xml も変更する必要があります

	//!<プレイヤーデータの初期化のモード
	public const	int	SET_USER_DATA_INITIALIZE			= 0;	//!< プレイヤーデータの初期化
	public const	int	SET_USER_DATA_TUTORIAL2				= 1;	//!< チュートリアルセーブデータ２
	public const	int	SET_USER_DATA_TUTORIAL3				= 2;	//!< チュートリアルセーブデータ３

	//!<キッチン
	public const	int	ITEM_SHOP_MSG_SET_NORMAL			= 0;	//!<ラッキースポットメッセージ非開放
	public const	int	ITEM_SHOP_MSG_SET_LUCKY				= 1;	//!<ラッキースポットメッセージ開放
	public const	int	ITEM_SHOP_MSG_SET_TEST				= 2;	//!<ラッキースポットメッセージ強制開放（テスト用）

	//!<教会
	public const	int	CHURCH_MSG_SET_NORMAL				= 0;	//!<入った時の通常メッセージ
	public const	int	CHURCH_MSG_SET_LUCKY				= 1;	//!<（使用しない）ラッキースポットメッセージ 
	public const	int	CHURCH_MSG_SET_TEST					= 2;	//!<（使用しない）強制（テスト用）ラッキースポットメッセージ 

	//!<どこいぞ
	public const	int	BAR_MSG_SET_NORMAL					= 0;	//!<通常背景
	public const	int	BAR_MSG_SET_BARTENDER				= 0;	//!<CAP消費時に表示する背景
	public const	int	BAR_MSG_SET_BUNNY					= 1;	//!<バーテンダー開放時　もしくは　バニーの日に出す背景

	//!<宿屋
	public const	int	INN_MSG_SET_NORMAL					= 0;	//!<ラッキースポットメッセージ非開放
	public const	int	INN_MSG_SET_LUCKY					= 1;	//!<ラッキースポットメッセージ開放

	//!<限定品屋
	public const	int	PREMIUM_SHOP_MSG_SET_NORMAL			= 0;	//!<ラッキースポットメッセージ非開放
	public const	int	PREMIUM_SHOP_MSG_SET_SCOUT			= 1;	//!<限定		  開放
	public const	int	PREMIUM_SHOP_MSG_SET_TEST			= 2;	//!<ラッキースポットメッセージ強制開放（テスト用）

	//!<港のメッセージ
	public const	int	PORT_MSG_SET_NORMAL					= 0;	//!<屋台以外の拠点の港のメッセージ

	// スカウト立候補数
	public const	int	NUM_SCOUT_CANDIDACY					= 2;	//!< 最大数

	// 週
	public const	int	ID_SUNDAY							=	0;		//!< 日曜日
	public const	int	ID_MONDAY							=	1;		//!< 月曜日
	public const	int	ID_TUESDAY							=	2;		//!< 火曜日
	public const	int	ID_WEDNESDAY						=	3;		//!< 水曜日
	public const	int	ID_THURSDAY							=	4;		//!< 木曜日
	public const	int	ID_FRIDAY							=	5;		//!< 金曜日
	public const	int	ID_SATURDAY							=	6;		//!< 土曜日

	//!< ギルド用ランキングの種別
	public const	int	GUILD_RANKING_CATEGORY_OVERALL		=	0;	//!< 総合ランキング
	public const	int	GUILD_RANKING_CATEGORY_DEFEAT		=	1;	//!< 撃破数ランキング
	public const	int	GUILD_RANKING_CATEGORY_GETGOLD		=	2;	//!< 獲得ゴールドランキング
	public const	int	GUILD_RANKING_CATEGORY_GIVE_DAMAGE	=	3;	//!< 与ダメージランキング
	public const	int	GUILD_RANKING_CATEGORY_RECEIVE_DAMAGE=	4;	//!< 被ダメージランキング
	public const	int	GUILD_RANKING_CATEGORY_SCOUTPOINT	=	5;	//!< 捕獲力ランキング
	public const	int	GUILD_RANKING_CATEGORY_EXP			=	6;	//!< 獲得経験値ランキング
	public const	int	GUILD_RANKING_CATEGORY_EVENT		=	7;	//!< イベント獲得ランキング

	public const	int	RANKING_NOTIFICATION_TYPE_NORMAL	=	1;	//!< 通常通知
	public const	int	RANKING_NOTIFICATION_TYPE_EVENT		=	2;	//!< イベント通知

	public const	int	RANKING_NOTIFICATION_RANK_TYPE_PERSONAL	=	1;	//!< ランキング種別: 個人
	public const	int	RANKING_NOTIFICATION_RANK_TYPE_GUILD	=	2;	//!< ランキング種別: ギルド内
	public const	int	RANKING_NOTIFICATION_RANK_TYPE_GUILD_VS	=	3;	//!< ランキング種別: ギルド討伐

	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_ITEM			=	1;	//!< 報酬種別: アイテム
	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_TITLE			=	2;	//!< 報酬種別: 称号
	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_GUILD_BONUS	=	3;	//!< 報酬種別: ギルド戦勝利
	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_ICON			=	4;	//!< 報酬種別: アイコン
	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_MONSTER		=	5;	//!< 報酬種別: モンスター
	public const	int	RANKING_NOTIFICATION_REWARD_TYPE_GOLD			=	6;	//!< 報酬種別: ゴールド

	/*******************************************************/
	// 背景時間帯の定義
	/*******************************************************/
	public const	int	BG_TIME_TYPE_NOON					=	0;	//!< 日中
	public const	int	BG_TIME_TYPE_EVENING				=	1;	//!< 夕方
	public const	int	BG_TIME_TYPE_NIGHT					=	2;	//!< 夜

	//!< 捕獲確率の値タイプ
	public const	int	SCOUT_CHANCE_TYPE_NONE				    =	0;	//!< 該当なし								 0pt
	/// <summary>
	/// The chances are floats in points, while SCOUT_CHANCE_TYPE_* are ints that select among them:
	/// LOW 1 = 10, MID 2 = 20, HIGH 3 = 30, and 100PER 4 = 100.
	/// </summary>
	public const	float	SCOUT_CHANCE_LOW					=	10f;	//!< 捕獲確率：低　 マップ				10pt
	public const	float	SCOUT_CHANCE_MID					=	20f;	//!< 捕獲確率：中　 ランク				20pt
	public const	float	SCOUT_CHANCE_HIGH					=	30f;	//!< 捕獲確率：高　 ランクがSS,特化		30pt
	public const	int	SCOUT_CHANCE_TYPE_LOW				    =	1;	//!< 10pt
	public const	int	SCOUT_CHANCE_TYPE_MID				    =	2;	//!< 20pt
	public const	int	SCOUT_CHANCE_TYPE_HIGH				    =	3;	//!< 30pt
	public const	int	SCOUT_CHANCE_TYPE_100PER				=	4;	//!< AT捕獲　100pt

	// ごはん種別
	public const	int	FOOD_TYPE_FOOD						=	0;	//!<おいしい食事
	public const	int	FOOD_TYPE_MATERIAL					=	1;	//!<合成で使われる素材

	public const	int	FOOD_ADD_ATTACHED					=   10;	//!< ドラクエット経験値上昇


	// カーソルタイプ
	public const	int	CURSOR_ICON_SWORD					=	0;	//!<剣マーク
	public const	int	CURSOR_ICON_HAND					=	1;	//!<手マーク

	// メールメニュー送信最大人数の設定
	public const	int	MAX_MAIL_MULTI_RECEIVE				=	100;	//!< 一人にメールを複数送る場合ユーザー一覧に出るプレイヤーの最大数

	// メール状態
	public const	int	MAIL_STATUS_UNREAD					=	0;	//!<メール状態：未読
	public const	int	MAIL_STATUS_READ					=	1;	//!<メール状態：既読
	public const	int	MAIL_STATUS_RECEIVED				=	2;	//!<メール状態：受け取り済み

	// メール開封状態
	public const	int	MAIL_OPEN_STATUS_RECEIVED			=	0;	//!<メール開封状態：受け取り済み
	public const	int	MAIL_OPEN_STATUS_RECEIVE			=	1;	//!<メール開封状態：受け取る事ができる
	public const	int	MAIL_OPEN_STATUS_CANT_RECEIVE		=	2;	//!<メール開封状態：受け取る事ができない
	public const	int	MAIL_OPEN_STATUS_EXPIRE				=	3;	//!<メール開封状態：既に期限切れ
	public const	int	MAIL_OPEN_STATUS_BRIDGE_STOP		=	4;	//!<メール開封状態：bridge停止中

	// メールアイコン
	public const	int	MAIL_ICON_MANAGEMENT				=	0;	//!<管理アイコン
	public const	int	MAIL_ICON_EQUEST					=	1;	//!<ミッションアイコン
	public const	int	MAIL_ICON_GUILD						=	2;	//!<ギルドアイコン
	public const	int	MAIL_ICON_CARAVAN_UNION				=	3;	//!<襲撃イベント->旅団アイコン
	public const	int	MAIL_ICON_TEAM						=	4;	//!<チームアイコン

	public const	int	MAIL_CATEGORY_ITEM					=	0;	//!<メール種類：アイテム
	public const	int	MAIL_CATEGORY_GOLD					=	1;	//!<ゴールド
	public const	int	MAIL_CATEGORY_MONSTER				=	2;	//!<モンスター
	public const	int	MAIL_CATEGORY_ICON					=	3;	//!<アイコン
	public const	int	MAIL_CATEGORY_TITLE					=	4;	//!<称号
	public const	int	MAIL_CATEGORY_CARRIAGE				=	5;	//!<馬車
	public const	int	MAIL_CATEGORY_NONE					=	6;	//!<なし
	public const	int	MAIL_CATEGORY_GEM					=	7;	//!<ジェム
	public const	int	MAIL_CATEGORY_EQUIP					=	8;	//!<装備
	public const	int	MAIL_CATEGORY_TEAM					=	9;	//!<チーム称号
	public const	int	MAIL_CATEGORY_TEAM_INVITATION		=	10;	//!<チーム招待(√ボタンが無い)


	// チュートリアルお知らせ
	// 表示しているお知らせ種別　と　対になっている
	public const	int	NOTICE_TYPE_LOGIN					=	0;	//!< ログイン時のお知らせを再表示
	public const	int	NOTICE_TYPE_DQWITTER_G				=	1;	//!< DQWITTER青チュートリアル　と　ログイン時
	public const	int	NOTICE_TYPE_DQWITTER_Y				=	2;	//!< DQWITTER黄チュートリアル
	public const	int	NOTICE_TYPE_DQWITTER_R				=	3;	//!< DQWITTER赤チュートリアル

	//　馬車に乗る優先度
	public const	int	PASSENGER_PRIORITY_PLAYER			=	1;	//!<馬車に乗る優先度：主人公
	public const	int	PASSENGER_PRIORITY_MIKO_1			=	2;	//!<馬車に乗る優先度：ミコ1枚目
	public const	int	PASSENGER_PRIORITY_MIKO_2			=	3;	//!<馬車に乗る優先度：ミコ2枚目
	public const	int	PASSENGER_PRIORITY_MIKO_3			=	4;	//!<馬車に乗る優先度：ミコ3枚目
	public const	int	PASSENGER_PRIORITY_GALO				=	5;	//!<馬車に乗る優先度：ガロ
	public const	int	PASSENGER_PRIORITY_VICTAL			=	6;	//!<馬車に乗る優先度：シビタル
	public const	int	PASSENGER_PRIORITY_ITEM				=	7;	//!<馬車に乗る優先度：ワープクリスタル
	public const	int	PASSENGER_PRIORITY_NPC				=	8;	//!<馬車に乗る優先度：NPC

	// 探検隊定数
	public const int EXPEDITION_TREASURE_PROB_FLOOR	=	100;		//!< 宝箱をゲットする階層を計算する際のランダム値の幅
	/// <summary>
	/// 60 * 60 = 3600 seconds, which is one hour.
	/// </summary>
	public const int	EXPEDITION_DASH_TIME			=	60*60;		//!< 何秒でダッシュを終わらせるか(1時間)
	public const int	EXPEDITION_REPEAT_NUM			= 10;			//!< 最大繰り返し回数

	//!< 探検隊の探検隊種別
	public const	int	EXPEDITION_TYPE_NORMAL				=	1;	//!<探検種別：探検隊
	public const	int	EXPEDITION_TYPE_GEM					=	2;	//!<探検種別：魔石探検隊

	//!< 探検隊キャンペーン種別
	public const	int	EXPEDITION_CAMPAIGN_SS_100			=	1;	//!<探検 SS100体キャンペーン

	//!< ふくびき交換の抽選種別
	public const	int	LOTTERY_TYPE_GOLD					=	0;	//!< ゴールド　  チケット
	public const	int LOTTERY_TYPE_TEAM					=	1;	//!< チームアイテム　  チケット
	public const	int	LOTTERY_TYPE_SILVER					=	2;	//!< シルバー　  チケット
	public const	int	LOTTERY_TYPE_COPPER					=	3;	//!< カッパー　  チケット
	public const	int	LOTTERY_TYPE_EGG					=	4;	//!< 謎の卵　チケット
	/// <summary>
	/// The count of lottery types 0 to 4.
	/// </summary>
	public const	int	LOTTERY_TYPE_NUM					=	5;	//!< 種類数


	//!< ふくびき交換の金券交換用レートの定義
	public	const	int	GOLD_TICKET_TRADE_COST				=	20;	//!< ゴールド
	public	const	int	SILVER_TICKET_TRADE_COST			=	10;	//!< シルバー
	public	const	int	COPPER_TICKET_TRADE_COST			=	 5;	//!< カッパー

	//!< 抽選結果
	public const	int	LOTTERY_RESULT_SUCCESS				=	0;	//!< ヒット！
	public const	int	LOTTERY_RESULT_FAILURE				=	1;	//!< ハズレ
	public const	int	LOTTERY_RESULT_TIMEOVER				=	2;	//!< 抽選時間外

	//!<ふくびき交換　一回の最大試行回数
	public const	int LOTTERY_TRIAL_MAX					=	10;	

	// ふくびき交換　結果種別
	public const	int	LOTTERY_CATEGORY_ITEM				=	0;	//!< 抽選種別:アイテム
	public const	int	LOTTERY_CATEGORY_GOLD				=	1;	//!< 抽選種別:ゴールド
	public const	int	LOTTERY_CATEGORY_MONSTER			=	2;	//!< 抽選種別:モンスター
	public const	int	LOTTERY_CATEGORY_GEM				=	3;	//!< 抽選種別:ジェム
	public const	int	LOTTERY_CATEGORY_EQUIP				=	4;	//!< 抽選種別:装備

	public const int	LOG_START							=	0;	//!< ログ：開始
	public const int	LOG_IN_FLOOR						=	1;	//!< ログ：階突入
	public const int	LOG_SCOUT							=	2;	//!< ログ：スカウト
	public const int	LOG_HP_CAUTION_LOW					=	3;	//!< ログ：HP警告　低
	public const int	LOG_HP_CAUTION_MIDDLE				=	4;	//!< ログ：HP警告　中
	public const int	LOG_HP_CAUTION_HI					=	5;	//!< ログ：HP警告　高
	public const int	LOG_END_FLOOR						=	6;	//!< ログ：階クリア
	public const int	LOG_GET_ITEM						=	7;	//!< ログ：アイテム獲得
	public const int	LOG_NONE_ITEM						=	8;	//!< ログ：アイテムがない
	public const int	LOG_EXIT							=	9;	//!< ログ：終了
		// log.bin 再生成を行うこと

	public const	int	EXPEDITION_TREASURE_GOLD			=	3;	//!< 探検宝箱：金
	public const	int	EXPEDITION_TREASURE_SILVER			=	2;	//!< 探検宝箱：銀
	public const	int	EXPEDITION_TREASURE_COPPER			=	1;	//!< 探検宝箱：銅

	/// <summary>
	/// These are fractions of max HP, not percentages: 0.8 means 80%. With 200 max HP the
	/// thresholds are 160, 120 and 70.
	/// </summary>
	public const	float	HP_CAUTION_LOW					=	0.8f;	//!< 探検：キャラのHPが以下のパーセント（％）のときに警告ログを流す	低
	public const	float	HP_CAUTION_MIDDLE				=	0.6f;	//!< 探検：キャラのHPが以下のパーセント（％）のときに警告ログを流す	中
	public const	float	HP_CAUTION_HI					=	0.35f;	//!< 探検：キャラのHPが以下のパーセント（％）のときに警告ログを流す	高

	// エリアキャンプ定数
	public const int	AREA_TYPE_FIELD						=	0;		//!< エリアキャンプ タイプ:フィールド
	public const int	AREA_TYPE_DUNGEON					=	1;		//!< エリアキャンプ タイプ:ダンジョン

	// エリアキャンプ カメラタイプ
	public const int	AREA_CAMERA_TYPE_A					=	0;		//!< チュートリアルに使用
	public const int	AREA_CAMERA_TYPE_B					=	1;		//!< チュートリアルに使用

	// ログインボーナス種別
	public const int	LOGIN_BONUS_CATEGORY_ITEM			=	0;	//!< 獲得種別：アイテム
	public const int	LOGIN_BONUS_CATEGORY_GOLD			=	1;	//!< 獲得種別：ゴールド
	public const int	LOGIN_BONUS_CATEGORY_TITLE			=	2;	//!< 獲得種別：称号
	public const int	LOGIN_BONUS_CATEGORY_ICON			=	3;	//!< 獲得種別：アイコン
	public const int	LOGIN_BONUS_CATEGORY_MONSTER		=	4;	//!< 獲得種別：モンスター
	public const int	LOGIN_BONUS_CATEGORY_GEM			=	5;	//!< 獲得種別：ジェム
	public const int	LOGIN_BONUS_CATEGORY_EQUIP			=	6;	//!< 獲得種別：装備

	// 獲得系コマンドのタイプ
	public const int	REWARD_CATEGORY_ITEM				=	0;	//!< 獲得種別：アイテム
	public const int	REWARD_CATEGORY_GOLD				=	1;	//!< 獲得種別：ゴールド
	public const int	REWARD_CATEGORY_TITLE				=	2;	//!< 獲得種別：称号
	public const int	REWARD_CATEGORY_ICON				=	3;	//!< 獲得種別：アイコン
	public const int	REWARD_CATEGORY_MONSTER				=	4;	//!< 獲得種別：モンスター
	public const int	REWARD_CATEGORY_GEM					=	5;	//!< 獲得種別：ジェム
	public const int	REWARD_CATEGORY_EQUIP				=	6;	//!< 獲得種別：装備


	// イベント常駐立ち去らせ時の行き先タイプ
	public const int	DESTINATION_TYPE_MAIN				=	0;	//!< 戻る先：基地メイン

	// TIPS 表示条件
	public const int TIPS_FILTER_NONE                       =   0;
	/// <summary>
	/// The filters are powers of two (1 to 256) and are meant to be ORed into one mask.
	/// TIPS_FILTER_NONE (0) sets no bit. Any new filter must take the next free bit, 512, and never
	/// a value already in use.
	/// </summary>
	public const int TIPS_FILTER_TUTORIAL_DONE              =   1;	//!< チュートリアルをせずに起動仕立ての人に出さない
	public const int TIPS_FILTER_MONS_SYNTH_ENABLE     		=   2;	//!< モンスター合成が開放されている
	public const int TIPS_FILTER_ITEM_SYNTH_ENABLE     		=   4;	//!< ？？？合成が解放されている
	public const int TIPS_FILTER_GUILD_ENABLE               =   8;	//!< ギルドが開放されている
	public const int TIPS_FILTER_AT_DUNGEON                 =   16;	//!< ダンジョン内に滞在
	public const int TIPS_FILTER_BOSS_ENABLE                =   32;	//!< レイドボスが開放されている
	public const int TIPS_FILTER_CARRIAGE_BATTLE_ENABLE     =   64;	//!< 馬車襲撃イベントが開放されている
	public const int TIPS_FILTER_DUNGEON_ENABLE             =   128;	//!< ダンジョン開放されている
	public const int TIPS_FILTER_MASTER_EMBLEM              =   256;	//!< マスター章

	// areamap.jsonapLocation AREACAMP_MOVE 移動先別の発生処理
	public const int AREACAMP_MOVE_FLAG_NONE				= 0;	//!< 何の行動も起こさない
	public const int AREACAMP_MOVE_FLAG_RULA				= 1;	//!< 町の救急病院で使用する処理
	public const int AREACAMP_MOVE_FLAG_RECOVERY			= 2;	//!< 教会で行われる治療処理

	// リジューム状態
	public const int RESUME_PARADE_NONE						= 0;	//!< パレード
	public const int RESUME_PARADE_NORMAL					= 1;	//!< パレード
	public const int RESUME_PARADE_BOSS						= 2;	//!< パレード
	public const int RESUME_SCOUT_START						= 3;	//!< スカウト演出開始
	public const int RESUME_SCOUT_NAME						= 4;	//!< スカウト・名づけのリジューム状態
	public const int RESUME_SKILL_LEARN						= 5;	//!< スキル習得
	public const int RESUME_FORMATION						= 6;	//!< 陣形選択
	/// <summary>
	/// 7 is skipped because the shown comment reserves it for RESUME_SCOUT_BATTLE_END. Do not reuse
	/// 7 for a new resume state.
	/// </summary>
	public const int RESUME_TRAIT_SELECT					= 8;	//!< 特性習得 7がRESUME_SCOUT_BATTLE_ENDなので使えない
	public const int RESUME_PARADE_RAID						= 9;	//!< レイドCAP
	public const int RESUME_PARADE_RAID_MOB_BOSS			= 10;	//!< 一周ごと
	public const int RESUME_PARADE_RAID_MOB_ENDLESS			= 11;	//!< endless一回
	public const int RESUME_PARADE_EVENT_NORMAL				= 12;	//!< イベント
	public const int RESUME_PARADE_EVENT_BOSS				= 13;	//!< イベント
	public const int RESUME_ALL_DEAD						= 14;	//!< 戦闘で全滅した
	public const int RESUME_SCOUT_EVENT_PARADE				= 15;	//!< パレードイベントでスカウトした時の状態
	public const int RESUME_EQUIP_SYNTHESIZE				= 16;	//!< 装備合成

	// SpecialMap背景画像のパス
	public const string		SPECIALMAP_BG_PATH_HITOKOTO		= "hitokoto";	//!< ひとことのバック。パスはAssets/Scenes/resource/map/よりAssetBundle名まで
	public const string		SPECIALMAP_BG_PATH_KANPAN		= "kanpan";		//!< 缶詰のバック。パスはAssets/Scenes/resource/map/よりAssetBundle名まで

	// オシロイド
	public const int OSCILLATOR_SCOUT_UP				= 1;		//!< 捕獲確率上昇オシロイド
	public const int OSCILLATOR_EXP_UP					= 2;		//!< 経験値上昇オシロイド
	public const int OSCILLATOR_GOLD_UP					= 3;		//!< ゴールド上昇オシロイド
	public const int OSCILLATOR_ENCOUT_GROUP_PER_UP		= 4;		//!< 団体出現率上昇オシロイド
	public const int OSCILLATOR_SYNTH_EXP_UP			= 5;		//!< 合成経験値上昇オシロイド
	public const int OSCILLATOR_SYNTH_METAL_BONUS		= 6;		//!< 合成ボーナス上昇オシロイド
	public const int OSCILLATOR_EVENT_EXP_UP			= 7;		//!< EXPイベント上昇オシロイド
	public const int OSCILLATOR_EVENT_GOLD_UP			= 8;		//!< ゴールドイベント上昇オシロイド
	
	// 特性関連
	public const int BATTLE_SPEED_NORMAL				= 0;		//!< 通常速度
	public const int BATTLE_SPEED_FAST					= 1;		//!< 速い

	// バトル設定
	public const int PRAISE_HEAL_MIN					=	5;			// ほめて 最小回復量
	public const int PRAISE_HEAL_MAX					=	15;			// ほめて 最大回復量
	/// <summary>
	/// The heal is 5% of the base. With a base of 200 that is 10, which falls within the 5 to 15
	/// bounds.
	/// </summary>
	public const int PRAISE_HEAL_PERCENT				=	5;			// ほめて 回復比率（％）
	/// <summary>
	/// A random adjustment of -3 to +3 is added to the heal. With PRAISE_HEAL_MIN 5 and MAX 15 the
	/// adjusted value can reach 2 to 18.
	/// </summary>
	public const int PRAISE_HEAL_ADD_RAND_MIN			=	-3;			// ほめて 最小加減値
	public const int PRAISE_HEAL_ADD_RAND_MAX			=	3;			// ほめて 最大加減値

	//監獄関連
	public const int PRISON_STATUS_SAFE = 0;						//!< 監獄状態:さわぐ水晶セーフ
	public const int PRISON_STATUS_OUT = 1;							//!< 監獄状態:さわぐ水晶脱獄	

	//合成メタルボーナス定数
	public const	int SYNTH_METAL_BONUS_METAL			= 10000;	//!<合成メタルボーナス:メタルの値
	public const	int SYNTH_METAL_BONUS_BROTHER		= 50000;	//!<合成メタルボーナス:メタルブラザの値
	public const	int SYNTH_METAL_BONUS_HAGURE		= 100000;	//!<合成メタルボーナス:メタルハグレの値
	public const	int SYNTH_METAL_BONUS_KING			= 250000;	//!<合成メタルボーナス:メタルキング

	public const	int SYNTH_METAL_BONUS_MINI			= 10000;	//!<合成メタルボーナス:プチメタルの値
	public const	int SYNTH_METAL_BONUS_GOLDENTOTEM	= 50000;	//!<合成メタルボーナス:ゴールデントーテムの値
	public const	int SYNTH_METAL_BONUS_HOIMIN		= 250000;	//!<合成メタルボーナス:ホイミンの値

	// モンスター能力別
	public const int MONSTER_PARAMETER_NATURAL			= 0;
	public const int MONSTER_PARAMETER_BONUS			= 1;
	public const int MONSTER_PARAMETER_GUILD			= 2;
	public const int MONSTER_PARAMETER_CAPRANK			= 3;
	public const int MONSTER_PARAMETER_EQUIP			= 4;
	/// <summary>
	/// The count of parameter sources 0 to 4.
	/// </summary>
	public const int NUM_MONSTER_PARAMETER_DETAIL		= 5;

	// スキル効果種類
	public const int PASSIVE_SKILL_EFFECT_TYPE_STATUS	= 0;		//!< ステータス上昇
	public const int PASSIVE_SKILL_EFFECT_TYPE_ACTION	= 1;		//!< 特性
	public const int PASSIVE_SKILL_EFFECT_TYPE_SPECIAL	= 2;		//!< その他の種類のスキルの効果。ここに現れる定義の見方は効果の受取先によって変化する
	
	// スキル効果種族
	public const int PASSIVE_SKILL_EFFECT_TRIBE_PERSONAL = 0;		//!< 自身に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_SLIME	= 1;		//!< スライム系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_DRAGON	= 2;		//!< ドラゴン系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_MATERIAL= 3;		//!< 物質系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_BEAST	= 4;		//!< 獣系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_NATURE	= 5;		//!< 自然系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_DEMON	= 6;		//!< 悪魔系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_ZOMBIE	= 7;		//!< ゾンビ系統に効果がある
	public const int PASSIVE_SKILL_EFFECT_TRIBE_OTHER	= 8;		//!< その他に効果がある

	// スキル効果対象種族
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_PARTY	= 0;		//!< 対象種族：仲間全員
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_SLIME	= 1;		//!< 対象種族：スライム系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_DRAGON	= 2;		//!< 対象種族：ドラゴン系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_MATERIAL	= 3;		//!< 対象種族：物質系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_BEAST	= 4;		//!< 対象種族：獣系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_NATURE	= 5;		//!< 対象種族：自然系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_DEMON	= 6;		//!< 対象種族：悪魔系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_ZOMBIE	= 7;		//!< 対象種族：ゾンビ系統
	public const int PASSIVE_SKILL_EFFECT_TARGET_TRIBE_OTHER	= 8;		//!< 対象種族：その他

	// スキル効果先ステータス
	public const int PASSIVE_SKILL_EFFECT_STATUS_HP		= 0;	//!< HP
	public const int PASSIVE_SKILL_EFFECT_STATUS_MP		= 1;	//!< MP
	public const int PASSIVE_SKILL_EFFECT_STATUS_ATK	= 2;	//!< ATK
	public const int PASSIVE_SKILL_EFFECT_STATUS_DEF	= 3;	//!< DEF
	public const int PASSIVE_SKILL_EFFECT_STATUS_AGL	= 4;	//!< AGL
	public const int PASSIVE_SKILL_EFFECT_STATUS_INT	= 5;	//!< INT
	public const int PASSIVE_SKILL_EFFECT_STATUS_CRI	= 6;	//!< CRI
	public const int PASSIVE_SKILL_EFFECT_STATUS_DDG	= 7;	//!< DDG

	// スキル効果関連
	public const int PASSIVE_SKILL_EFFECT_ACTION_PHYSICAL	= 0;//!< 物理攻撃
	public const int PASSIVE_SKILL_EFFECT_ACTION_MAGIC		= 1;//!< 魔法
	public const int PASSIVE_SKILL_EFFECT_ACTION_HEAL		= 2;//!< 回復魔法
	public const int PASSIVE_SKILL_EFFECT_ACTION_BREATH		= 3;//!< ブレス
	public const int PASSIVE_SKILL_EFFECT_ACTION_TAIGI		= 4;//!< 体技
	public const int PASSIVE_SKILL_EFFECT_ACTION_ZANGEKI	= 5;//!< 斬撃
	public const int PASSIVE_SKILL_EFFECT_ACTION_POISON		= 6;//!< 毒ダメージ
	public const int PASSIVE_SKILL_EFFECT_ACTION_DAMAGE_CUT	= 7;//!< ダメージ軽減

	// 態宝統括スキル効果
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_EXPEND_MP = 0;	//!< 最終的なMP消耗倍率
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_ENCOUNT_TENSION = 1;	
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_KAISHIN_TENSION = 2;
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_TUKON_TENSION = 3;
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_EXP = 4;
	public const int PASSIVE_SKILL_EFFECT_SPECIAL_GOLD = 5;

	//銀行預入引出区別
	public const int	BANK_PROC_DEPOSIT		= 0;	//!< 預入処理
	public const int	BANK_PROC_WITHDRAW		= 1;	//!< 引出処理

	// 登録経路
	public const int	REG_CHANNEL_DALTALOR		= 1;	//!< Squere-Zenvivel
	public const int	REG_CHANNEL_YAHOO		= 2;	//!< YahooID
	public const int	REG_CHANNEL_HANGAME		= 3;	//!< ハンゲームID
	public const int	REG_CHANNEL_NICONICO	= 4;	//!< ニコニコ

	//スタミナ回復関連
	public const	int	STAMINA_HEAL_SEC		= 300;		//!<スタミナの自動回復(5分毎)

	//宿スタミナ回復関連
	public const	int	STAMINA_HEAL_INN_SUCCESS= 0;		//!<宿スタミナ回復成功
	public const	int	STAMINA_HEAL_INN_USED	= 1;		//!<宿スタミナ回復使用済み
	public const	int	STAMINA_HEAL_INN_CANCEL	= 2;		//!<宿スタミナ回復キャンセル

	public const	int	TREASURE_EFFECT_TYPE_NONE			= 0;	//!< 宝箱演出タイプ：未使用
	public const	int	TREASURE_EFFECT_TYPE_RARE			= 1;	//!< 宝箱演出タイプ：レアリティでの演出

	public const int 	EVENT_PARADE_TYPE_NORMAL			= 0;	//!< 戦闘モードの PARADEか BOSSか （通常開始イベント）
	public const int 	EVENT_PARADE_TYPE_BOSS				= 1;

	public const int 	EVENT_PARADE_START_OK				= 0;	//!< パレード開始可能状態
	public const int 	EVENT_PARADE_START_NG				= 1;	//!< 複数のデバイスから、同時にスタミナを使用してパレードを開始してしまった場合

	// チーム特記事項用変数
	public const int    EVENT_PARADE_SP_TYPE_SUBJUGATE_NUM	= 0;	//!< 総撃破数部分指定、総撃破数ランキング
	public const int    EVENT_PARADE_SP_TYPE_DAMAGE_MAX		= 1;	//!< 最大ダメージ部分指定、最大ダメージランキング
	public const int    EVENT_PARADE_SP_TYPE_DAMAGE_SUM		= 2;	//!< 総ダメージ部分指定、総ダメージランキング
	public const int    EVENT_PARADE_SP_TYPE_CHALLENGE		= 3;	//!< 挑戦状況部分指定
	public const int    EVENT_PARADE_SP_TYPE_TREASURE		= 4;	//!< 宝箱状況部分指定

	// 拡張したい対象
	public const int EXTEND_TYPE_FARM							=	0;	//!< 畑
	public const int EXTEND_TYPE_POST							=	1;	//!< 注目のプレイヤー
	public const int EXTEND_TYPE_EQUIP							=	2;	//!< 装備

	/// <summary>
	/// Each visible step in the farm, featured-player and equipment extension menus adds 5 slots.
	/// </summary>
	public const int EXTEND_NUM_FARM							=	5;	//!< 畑 拡張増加分の見た目の数
	public const int EXTEND_NUM_POST							=	5;	//!< 注目のプレイヤー 拡張増加分の見た目の数
	public const int EXTEND_NUM_EQUIP							=	5;	//!< 装備 拡張増加分の見た目の数

	/// <summary>
	/// The caps are 500 farm slots, 100 featured-player slots and 500 equipment slots.
	/// </summary>
	public const int FARM_EXTEND_MAX							=	500;//!< 畑の拡張最大数
	public const int POST_EXTEND_MAX							=	100;//!< 注目のプレイヤーの拡張最大数
	public const int EQUIP_EXTEND_MAX							=	500;//!< 装備所持の最大数
	
	// 装備
	public const int EQUIP_SYNTHE_GOLD							=	500;//!< 装備生成ゲージ消化に必要なゴールド
	public const int EQUIP_RESET_GOLD							=	500;//!< 装備生成リセットに必要なゴールド
	/// <summary>
	/// Equipment can carry at most 3 materials.
	/// </summary>
	public const int EQUIP_AUGMENT_MAX_NUM						=	3;	//!< 装備素材の最大搭載数

	// 装備タイプ（武器、防具、アクセサリー、素材）
	public const int EQUIP_TYPE_WEAPON							= 0;
	public const int EQUIP_TYPE_PROTECTOR						= 1;
	public const int EQUIP_TYPE_ACCESSORY						= 2;
	public const int EQUIP_TYPE_MATERIAL						= 3;
	
	// 装備ジャンル
	public const int EQUIP_GENRE_SWORD							= 0;//	剣
	public const int EQUIP_GENRE_SHORT_SWORD					= 1;//	短剣
	public const int EQUIP_GENRE_HAMMER							= 2;//	ハンマー
	public const int EQUIP_GENRE_SPEAR							= 3;//	槍
	public const int EQUIP_GENRE_STAFF							= 4;//	杖
	public const int EQUIP_GENRE_AXE							= 5;//	斧
	public const int EQUIP_GENRE_CLAW							= 6;//	爪
	public const int EQUIP_GENRE_ARMOR							= 7;//	よろい
	public const int EQUIP_GENRE_SHIELD							= 8;//	盾
	public const int EQUIP_GENRE_HELMET							= 9;//	帽子
	public const int EQUIP_GENRE_ACCESSORY						= 10;//	アクセサリ
	public const int EQUIP_GENRE_CLUB							= 11;//	クラブ
	public const int EQUIP_GENRE_STICK							= 12;//	棒
	public const int EQUIP_GENRE_GREAT_SWORD					= 13;//	クレイモラン刀
	public const int EQUIP_GENRE_MATERIAL						= 14;// 素材
	
	// 装備の性質を指定するトグルのタイプ	
	public const int EQUIP_TOGGLE_CATEGORY						= 0;	//!< 装備カテゴリー	武器、よろい、アクセサリー、素材のいずれか
	public const int EQUIP_TOGGLE_NORMAL						= 1;	//!< 通常能力
	public const int EQUIP_TOGGLE_SPECIAL						= 2;	//!< 特殊能力	
	public const int EQUIP_TOGGLE_SYNTHESIS						= 3;	//!< モンスタスキル
	
	// 通常能力値
	//※HPボーナスはスライムはプラス、ドラゴンはマイナス
	//　その他は０。
	//　ＨＰボーナスは　磨く城壁→強化後→参考としているＰＴＲ値にはこの対策。
	public const int EQUIP_AUGMENT_HP							= 0; //	HPボーナス
	public const int EQUIP_AUGMENT_MP							= 1; //	MPボーナス
	public const int EQUIP_AUGMENT_ATK							= 2; //	 攻撃力ボーナス
	public const int EQUIP_AUGMENT_DEF							= 3; //	 防御力ボーナス
	public const int EQUIP_AUGMENT_AGL							= 4; //	 素早さボーナス
	public const int EQUIP_AUGMENT_INT							= 5; //	 賢さボーナス
	public const int EQUIP_AUGMENT_CRI							= 6; //	 会心確率補正値
	public const int EQUIP_AUGMENT_DDG							= 7; //	 回避補正値
	
	// 特殊能力値
	public const int EQUIP_AUGMENT_DAMAGE_CUT_MERA				= 8;  //  メラダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_HYADO				= 9;  //  ヒャドダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_IO				= 10; //  イオダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_BAGI				= 11; //  バギダメージ軽減		
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DEIN				= 12; //  デインダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_GIRA				= 13; //  ギラダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DORUMA			= 14; //  ドルマダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_MAGIC				= 15; //  魔法ダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_BREATH			= 16; //  ブレスダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_ZANGEKI			= 17; //  斬撃ダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_TAIGI				= 18; //  体技ダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_DANCE				= 19; //  踊りダメージ軽減
	public const int EQUIP_AUGMENT_DAMAGE_CUT_POISON			= 20; //  毒ダメージ軽減
	/// <summary>
	/// Each guard-probability augment equals GUARD_PROB_TYPE_* + 21, in the same order. For
	/// example, ZAKI is 0 there and 21 here, and DOWN is 20 there and 41 here.
	/// </summary>
	public const int EQUIP_AUGMENT_GUARD_PROB_ZAKI				= 21; //  ザキ系
	public const int EQUIP_AUGMENT_GUARD_PROB_AILMENT			= 22; //  状態異常系
	public const int EQUIP_AUGMENT_GUARD_PROB_DEBUFF			= 23; //  ステ異常系	
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL				= 24; //  封印系
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_TAIGI		= 25; //  封印系	
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_ZANGEKI		= 26; //  封印系	
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_BREATH		= 27; //  封印系	
	public const int EQUIP_AUGMENT_GUARD_PROB_SEAL_DANCE		= 28; //  封印系
	public const int EQUIP_AUGMENT_GUARD_PROB_RUKANI			= 29; //  ルカナン
	public const int EQUIP_AUGMENT_GUARD_PROB_BOMIE				= 30; //  ボミエ
	public const int EQUIP_AUGMENT_GUARD_PROB_FOOL				= 31; //  フール
	public const int EQUIP_AUGMENT_GUARD_PROB_HACK				= 32; //  ハック
	public const int EQUIP_AUGMENT_GUARD_PROB_MANUSA			= 33; //  恐怖
	public const int EQUIP_AUGMENT_GUARD_PROB_POISON			= 34; //  毒
	public const int EQUIP_AUGMENT_GUARD_PROB_MAHOTORA			= 35; //  魔法バリア
	public const int EQUIP_AUGMENT_GUARD_PROB_MAHOTON			= 36; //  魔封
	public const int EQUIP_AUGMENT_GUARD_PROB_CONFUSION			= 37; //  混乱
	public const int EQUIP_AUGMENT_GUARD_PROB_MIND				= 38; //  マインド
	public const int EQUIP_AUGMENT_GUARD_PROB_PARALYSIS			= 39; //  麻痺
	public const int EQUIP_AUGMENT_GUARD_PROB_SLEEP				= 40; //  眠り
	public const int EQUIP_AUGMENT_GUARD_PROB_DOWN				= 41; //  転倒

	// 装備性能ランク
	public const int EQUIP_RANK_F		= 0;		//!< Fランク
	public const int EQUIP_RANK_E		= 1;		//!< Eランク
	public const int EQUIP_RANK_D		= 2;		//!< Dランク
	public const int EQUIP_RANK_C		= 3;		//!< Cランク
	public const int EQUIP_RANK_B		= 4;		//!< Bランク
	public const int EQUIP_RANK_A		= 5;		//!< Aランク
	public const int EQUIP_RANK_S		= 6;		//!< Sランク
	public const int EQUIP_RANK_SS		= 7;		//!< SSランク

	// 特殊能力値
	//※HPボーナスはスライムはプラス、ドラゴンはマイナス
	//　その他は０。
	//　ＨＰボーナスは　磨く城壁→強化後→参考としているＰＴＲ値にはこの対策。
	public const int EQUIP_SPECIAL_SKILL						= 0; //	スキル
	/// <summary>
	/// This list is shifted against the augment list. Damage-cut entries are DAMAGE_CUT_TYPE_* + 1,
	/// and guard-probability entries from 1827 on are GUARD_PROB_TYPE_* + 14. Slot 0 is taken by
	/// the skill entry.
	/// </summary>
	public const int EQUIP_SPECIAL_DAMAGE_CUT_MERA				= 1; //  メラダメージ軽減	
	public const int EQUIP_SPECIAL_DAMAGE_CUT_HYADO				= 2; //  ヒャドダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_IO				= 3; //  イオダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_BAGI				= 4; //  バギダメージ軽減		
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DEIN				= 5; //  デインダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_GIRA				= 6; //  ギラダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DORUMA			= 7; //  ドルマダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_MAGIC				= 8; //  魔法ダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_BREATH			= 9; //  ブレスダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_ZANGEKI			= 10; //  斬撃ダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_TAIGI				= 11; //  体技ダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_DANCE				= 12; //  踊りダメージ軽減
	public const int EQUIP_SPECIAL_DAMAGE_CUT_POISON			= 13; //  毒ダメージ軽減
	public const int EQUIP_SPECIAL_GUARD_PROB_ZAKI				= 14; //  ザキ系
	public const int EQUIP_SPECIAL_GUARD_PROB_AILMENT			= 15; //  状態異常系
	public const int EQUIP_SPECIAL_GUARD_PROB_DEBUFF			= 16; //  ステ異常系	
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL				= 17; //  封印系	
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_TAIGI		= 18; //  封印系	
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_ZANGEKI		= 19; //  封印系	
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_BREATH		= 20; //  封印系	
	public const int EQUIP_SPECIAL_GUARD_PROB_SEAL_DANCE		= 21; //  封印系	
	public const int EQUIP_SPECIAL_GUARD_PROB_RUKANI			= 22; //  ルカナン
	public const int EQUIP_SPECIAL_GUARD_PROB_BOMIE				= 23; //  ボミエ
	public const int EQUIP_SPECIAL_GUARD_PROB_FOOL				= 24; //  フール
	public const int EQUIP_SPECIAL_GUARD_PROB_HACK				= 25; //  ハック
	public const int EQUIP_SPECIAL_GUARD_PROB_MANUSA			= 26; //  恐怖
	public const int EQUIP_SPECIAL_GUARD_PROB_POISON			= 27; //  毒
	public const int EQUIP_SPECIAL_GUARD_PROB_MAHOTORA			= 28; //  魔法バリア
	public const int EQUIP_SPECIAL_GUARD_PROB_MAHOTON			= 29; //  魔封
	public const int EQUIP_SPECIAL_GUARD_PROB_CONFUSION			= 30; //  混乱
	public const int EQUIP_SPECIAL_GUARD_PROB_MIND				= 31; //  マインド
	public const int EQUIP_SPECIAL_GUARD_PROB_PARALYSIS			= 32; //  麻痺
	public const int EQUIP_SPECIAL_GUARD_PROB_SLEEP				= 33; //  眠り	
	public const int EQUIP_SPECIAL_GUARD_PROB_DOWN				= 34; //  転倒

	public const int BREAKUP_BASE_PRICE							= 10;	//!< 旅立ちゲージ初期必要値

	// BAR
	public const int INN_DREAM_NONE								= 0;	//!< 夢見	なし
	public const int INN_DREAM_FIGHT							= 1;	//!< 夢見	激戦
	public const int INN_DREAM_FUNNY							= 2;	//!< 夢見	愉快
	public const int INN_DREAM_FANTASTIC						= 3;	//!< 夢見	幻想

	// BAR　BONUS
	public const int INN_BONUS_TYPE_NONE						= 0;	//!< ボーナスタイプ	なし
	public const int INN_BONUS_TYPE_HP							= 1;	//!< ボーナスタイプ	HP
	public const int INN_BONUS_TYPE_MP							= 2;	//!< ボーナスタイプ	MP
	public const int INN_BONUS_TYPE_ATK							= 3;	//!< ボーナスタイプ	ATK	
	public const int INN_BONUS_TYPE_DEF							= 4;	//!< ボーナスタイプ	DEF	
	public const int INN_BONUS_TYPE_AGL							= 5;	//!< ボーナスタイプ	AGL	
	public const int INN_BONUS_TYPE_INT							= 6;	//!< ボーナスタイプ	INT	
	public const int INN_BONUS_TYPE_CRI							= 7;	//!< ボーナスタイプ	CRI	
	public const int INN_BONUS_TYPE_DDG							= 8;	//!< ボーナスタイプ	DDG	
	public const int INN_BONUS_TYPE_TENSION						= 9;	//!< ボーナスタイプ	TENSION	
	public const int INN_BONUS_TYPE_SCALE						= 10;	//!< ボーナスタイプ	SCALE	
	public const int INN_BONUS_TYPE_MOVESPEED					= 11;	//!< ボーナスタイプ	MOVESPEED	
	public const int INN_BONUS_TYPE_EXP_UP						= 12;	//!< ボーナスタイプ	EXP_UP
	public const int INN_BONUS_TYPE_GOLD_UP						= 13;	//!< ボーナスタイプ	GOLD_UP	
	public const int INN_BONUS_TYPE_SCOUT_UP					= 14;	//!< ボーナスタイプ	SCOUT_UP	
	public const int INN_BONUS_TYPE_GET_HERB					= 15;	//!< ボーナスタイプ	GET_HERB	
	public const int INN_BONUS_TYPE_GET_GOLD					= 16;	//!< ボーナスタイプ	GET_GOLD	

	// 状態ビット定義
	public const int STATE_BIT_SRARIN				= 0;		//!<サラリーマンズ状態ビット
	public const int STATE_BIT_PARADE_JOIN			= 1;		//!<パレード参加状態ビット
	public const int STATE_BIT_SYNTHE_ADD			= 2;		//!<合成(合成する) 状態ビット
	public const int STATE_BIT_SYNTHE_BASE			= 3;		//!<合成(素材)状態ビット
	public const int STATE_BIT_MONS_COUPLING		= 4;		//!<カップリング状態ビット
	public const int STATE_BIT_EGG_MONS				= 5;		//!<卵	状態ビット
	public const int STATE_BIT_CART_PARTY			= 6;		//!<おともスク状態ビット
	public const int STATE_BIT_LOCKED_MONS			= 7;		//!<ロック状態ビット
	public const int STATE_BIT_NEW_MONS				= 8;		//!<新規仲間状態ビット
	public const int STATE_BIT_SCOUT_ENABLE			= 9;		//!<試合状態ビット
	public const int STATE_BIT_TRANS_MONS			= 10;		//!<どこトラ状態ビット
	public const int STATE_BIT_BOSS					= 11;		//!<ボスモンスター状態ビット
	public const int STATE_BIT_STATUS_CAP_ENABLE	= 12;		//!<カプセル武器込みのステータスが上昇済み

	// 絆の記憶のロック判定フラグ
	public const int REFERENCEBOOK_LOCK_KILL		= 1;		//!<絆の記憶のロック判定:倒したことがある
	public const int REFERENCEBOOK_LOCK_SCOUT		= 1;		//!<絆の記憶のロック判定:演出で見たことがある

	// TIME
	public const int TIME_OK		= 0;					//!<時刻チェック：基準値内
	public const int TIME_BEFORE	= 1;					//!<時刻チェック：基準値よりも前
	public const int TIME_AFTER		= 2;					//!<時刻チェック：基準値よりも後

	// バナー表示タイプ
	public const int INFORMATION_BANNER_NOTHING = 0;
	public const int INFORMATION_BANNER_TYPE_1 = 1;
	public const int INFORMATION_BANNER_TYPE_2 = 2;

	// ナビメニューの種類
	public const int GRANDMENU_PARADE			= 0;					//!<ナビメニュー「パレード」
	public const int GRANDMENU_SCOUT			= 1;					//!<ナビメニュー「ナマハゲ」
	public const int GRANDMENU_SHOP				= 2;					//!<ナビメニュー「市場」
	public const int GRANDMENU_MONSTER			= 3;					//!<ナビメニュー「おともスク」
	public const int GRANDMENU_RAINFORCE		= 4;					//!<ナビメニュー「カイゾウ」
	public const int GRANDMENU_OTHER			= 5;					//!<ナビメニュー「そのほか」
	public const int GRANDMENU_HOME				= 6;					//!<ナビメニュー「すずかけ牧場」
	/// <summary>
	/// The count of menu entries 0 to 6.
	/// </summary>
	public const int GRANDMENU_NUM				= 7;					//!<ナビメニューの最大値

	////////////////////////////////////////////////////////////////////////////////////////////
	/// チーム関連
	////////////////////////////////////////////////////////////////////////////////////////////
	public const int TEAM_CAN_JOIN_INTERVAL			= 0;	//!< チーム脱退後、何時間後に加入、作成可能かのインターバル。変更する場合は、t_const.dataの日時チェックTEAM_TELEGRAM_RESEND_INTERVALもかえなければならない
	/// <summary>
	/// Teams allow a 10-character name and a 1 to 8 character password.
	/// </summary>
	public const int TEAM_NAME_MAX_LENGTH			= 10;	//!< チーム名の最大文字数
	public const int	TEAM_PASSWORD_MIN_LENGTH		= 1;	//!< チームパスワードの最小文字数
	public const int TEAM_PASSWORD_MAX_LENGTH		= 8;	//!< チームパスワードの最大文字数
	/// <summary>
	/// Comments and introductions allow 15 characters × 2 lines, so 30 characters in total.
	/// </summary>
	public const int TEAM_COMMENT_LINE_MAX_LENGTH	= 15;	//!< チームのコメントの１行あたりの最大文字数
	public const int TEAM_COMMENT_MAX_LINE_COUNT	= 2;	//!< チームのコメントの文の最大行数
	public const int TEAM_INTRO_LINE_MAX_LENGTH		= 15;	//!< チームの紹介文の１行あたりの最大文字数
	public const int TEAM_INTRO_MAX_LINE_COUNT		= 2;	//!< チームの紹介最大行数
	public const int TEAM_SUB_LEADER_NUM			= 3;	//!< 代行リーダーの数
	public const int TEAM_BBS_UPDATE_TIME			= 15;	//!< 掲示板ポーリングインターバル
	/// <summary>
	/// Posting interval. It matches the 1-second rule in RES_TEAM_BBS_EARLY_TIME_POST.
	/// </summary>
	public const int TEAM_BBS_INPUT_TIME			= 1;	//!< 掲示板投稿インターバル
	public const int TEAM_BBS_MAX_DISP				= 100;	//!< チーム掲示板最大表示数
	/// <summary>
	/// Board messages allow 18 characters × 2 lines, so 36 characters in total.
	/// </summary>
	public const int TEAM_BBS_MSG_LINE_MAX_LENGTH	= 18;	//!< チーム掲示板メッセージの一行が表示できる最大文字数
	public const int TEAM_BBS_MSG_MAX_LINE_COUNT	= 2;	//!< 掲示板メッセージの本文最大行数
	/// <summary>
	/// 14 days in seconds: 14 * 24 * 60 * 60 = 1,209,600.
	/// </summary>
	public const int TEAM_AUTO_LEADER_TRANSFER_TIME	= 14*24*60*60; //!< 自動権限譲渡の判定までの時間
	
	// チーム加入結果時のリソース
	public const int TEAM_JOIN_RES_SUCCESS			= 0;	//!< 成功
	public const int TEAM_JOIN_RES_NO_EXIST			= 1;	//!< 存在しないチーム（該当team_idなし、コードが異なるなど）
	public const int TEAM_JOIN_RES_CHANGE_ACCEPT	= 2;	//!< 加入受付の変更
	public const int TEAM_JOIN_RES_FULL_MEMBER		= 3;	//!< 定員オーバー
	public const int TEAM_JOIN_RES_WRONG_PASSWORD	= 4;	//!< パスワード間違い
	
	// チーム権限
	public const int TEAM_LEADER_AUTH_TYPE_MEMBER		= 0;	//!< ロール	メンバー
	public const int TEAM_LEADER_AUTH_TYPE_SUB_LEADER	= 1;	//!< ロール	リーダー代行
	public const int TEAM_LEADER_AUTH_TYPE_LEADER		= 2;	//!< ロール	リーダー
	
	// チーム加入ステータス
	public const int TEAM_JOIN_STATUS_ACCEPT		= 0;	//!< ステータス	加入受付OK
	public const int TEAM_JOIN_STATUS_NO_ACCEPT		= 1;	//!< ステータス	加入受付NG
	public const int TEAM_JOIN_STATUS_PASSWORD		= 2;	//!< ステータス	パスワードあり
	
	// チームメール返答
	public const int TEAM_MAIL_REPLY_HOLD			= 0;	//!< メールステータス	返答保留
	public const int TEAM_MAIL_REPLY_ACCEPT			= 1;	//!< メールステータス	返答済み
	
	// チーム通知内容
	public const int TEAM_NOTICE_TRANSFER_LEADER	= 0;	//!< リーダー交代
	public const int TEAM_NOTICE_TRANSFER_SUB_LEADER= 1;	//!< 代行交代
	public const int TEAM_NOTICE_SETTING_SUB_LEADER	= 2;	//!< 新規代行任命
	public const int TEAM_NOTICE_REMOVE_SUB_LEADER	= 3;	//!< 代行解任
	public const int TEAM_NOTICE_DISSOLUTION		= 4;	//!< チーム解散
	public const int TEAM_NOTICE_SELF_REMOVED		= 5;	//!< 脱退
	
	// 掲示板タイプ
	public const int TEAM_BBS_TYPE_USER				= 0;	//!< ユーザー
	public const int TEAM_BBS_TYPE_AUTO_NORMAL		= 1;	//!< 自動チーム掲示板(みんな共通)
	public const int TEAM_BBS_TYPE_WITHDRAWAL		= 2;	//!< 脱退時の自動掲示板
	
	// 検索タイプ
	public const int TEAM_SEARCH_TYPE_NORMAL		= 0;	//!< 通常検索
	public const int TEAM_SEARCH_TYPE_UNIQUE		= 1;	//!< 固有検索
	public const int TEAM_SEARCH_TYPE_PICKUP		= 2;	//!< おすすめチーム
	
	// アイテムアイコンタイプ
	public const int TEAM_ITEM_ICON_PERMANENT		= 0;	//!< 期間設定なし
	public const int TEAM_ITEM_ICON_TEMPORARY		= 1;	//!< 期間
	public const int TEAM_ITEM_ICON_LIMITED			= 2;	//!< 人数限定
	
	// MVPカテゴリー id
	public const int TEAM_MVP_CATEGORY_DEFEAT		= 0;	//!< 討伐数
	public const int TEAM_MVP_CATEGORY_PARADE		= 1;	//!< パレードLV
	public const int TEAM_MVP_CATEGORY_SCOUT		= 2;	//!< 発見利益
	public const int TEAM_MVP_CATEGORY_LVUP			= 3;	//!< レベルアップ
	public const int TEAM_MVP_CATEGORY_SEED			= 4;	//!< ヘナトス評価値
	public const int TEAM_MVP_CATEGORY_RAFFLE		= 5;	//!< ふくびき交換所
	public const int TEAM_MVP_CATEGORY_NEW_FACE		= 6;	//!< 新顔
	/// <summary>
	/// No comment yet.
	/// </summary>
	public const int TEAM_MVP_CATEGORY_TEAM_QUEST_ATTAIN	= 7;	// 貢献度クエスト達成者 「総合MVP」を導入しないことになったため、 この値を導入し、クライアント側で貢献度クエスト達成者を「総合MVP」のタイトルで表示する
	public const int TEAM_MVP_CATEGORY_BID_GOLD		= 8;	//!< 金額	
	public const int TEAM_MVP_CATEGORY_RANDOM		= 9;	//!< ランダム
	
	// MVPの選出方法
	public const int TEAM_MVP_MATH_MAX				= 0;	//!< 値が最大のプレイヤー（同着時は最古名メンバー	貢献度に依らないMVP行を選ぶとき）
	/// <summary>
	/// No comment yet.
	/// </summary>
	public const int TEAM_MVP_MATH_NEWFACE			= 1;	// 新顔	team_itemの referenceを more1から more19まで見て、 MVP対象に入っているものがあれば、最古顔は「新顔」  MVPの数だけ選出
	public const int TEAM_MVP_MATH_EQUAL			= 2;	// 貢献度が同順位だった場合のMVP	貢献度があるにも係らず、称号に総合MVPが表示されたことがある。主に、「タイ」
	public const int TEAM_MVP_MATH_RANDOM			= 3;	// 総合MVP	貢献度のないプレイヤーに与えられるもの。

	// リーダー報酬　クエスト種類
	public const	int	TEAM_QUEST_CAT_UNKNOWN			=	0;			//!< リーダー報酬　クエストタイプ	不明
	public const	int	TEAM_QUEST_CAT_DEFEAT_RANK		=	1;			//!< リーダー報酬　クエストタイプ	モンスターランク討伐
	public const	int	TEAM_QUEST_CAT_DEFEAT_AREA		=	2;			//!< リーダー報酬　クエストタイプ	モンスター地域討伐
	public const	int	TEAM_QUEST_CAT_PRAISE			=	3;			//!< リーダー報酬　クエストタイプ	ほめる
	public const	int	TEAM_QUEST_CAT_SCOUT_SUCCESS	=	4;			//!< リーダー報酬　クエストタイプ	捕獲成功
	public const	int	TEAM_QUEST_CAT_SYNTHE			=	5;			//!< リーダー報酬　クエストタイプ	合成
	public const	int	TEAM_QUEST_CAT_SYNTHE_GREAT		=	6;			//!< リーダー報酬　クエストタイプ	偉大なる力
	public const	int	TEAM_QUEST_CAT_BREED			=	7;			//!< リーダー報酬　クエストタイプ	想う心
	public const	int	TEAM_QUEST_CAT_LVUP				=	8;			//!< リーダー報酬　クエストタイプ	LVUP	
	public const	int	TEAM_QUEST_CAT_CARAVAN_EXP		=	9;			//!< リーダー報酬　クエストタイプ	キャラバン経験値
	public const	int	TEAM_QUEST_CAT_SEED				=	10;			//!< リーダー報酬　クエストタイプ	ヘナトス
	public const	int	TEAM_QUEST_CAT_SEED_CRITICAL	=	11;			//!< リーダー報酬　クエストタイプ	ヘナトスクリティカル	
	public const	int	TEAM_QUEST_CAT_CRITICAL			=	12;			//!< リーダー報酬　クエストタイプ	クリティカル	
	public const	int	TEAM_QUEST_CAT_EVENT_PARADE		=	13;			//!< リーダー報酬　クエストタイプ	イベントパレード	
	public const	int	TEAM_QUEST_CAT_RAFFLE			=	14;			//!< リーダー報酬　クエストタイプ	ふくびき交換所
	public const	int	TEAM_QUEST_CAT_EQUIP_SYNTHE	    =	15;			//!< リーダー報酬　クエストタイプ	装備生成
	//!< リーダー報酬　クエストタイプ	団体（総合応援時のクエストテレグラムに関するもの。時間の都合で処理をしないことに決定。サーバ処理は、「0」で登録しておく。）
	public const	int	TEAM_QUEST_CAT_MAX_DAMAGE	    =	16;			//!< リーダー報酬　クエストタイプ	団体（応援時のクエストテレグラムに関するもの。時間の都合で処理をしないことに決定。サーバ処理は、「0」で登録しておく。）
	public const	int	TEAM_QUEST_CAT_RAFFLE_SPECIFY	=	17;			//!< リーダー報酬　クエストタイプ	ふくびき交換特定番号所持
	public const	int	TEAM_QUEST_CAT_SCOUT_SPECIFY	=	18;			//!< リーダー報酬　クエストタイプ	捕獲特定番号所持
	public const	int	TEAM_QUEST_CAT_TRAIT_SPECIFY	=	19;			//!< リーダー報酬　クエストタイプ	特性指定
	public const	int	TEAM_QUEST_CAT_EQUIP_EFFECT_SPECIFY =	20;		//!< リーダー報酬　クエストタイプ	装備効果
	public const    int TEAM_QUEST_CAT_GOLD_2			=	21;			//!< リーダー報酬　クエストタイプ	ゴールド獲得ボス
	public const    int TEAM_QUEST_CAT_GOLD_3			=	22;			//!< リーダー報酬　クエストタイプ	ゴールド獲得ボス

	//  リーダー報酬　クエストのエリア
	public const	int	QUEST_AREA_UNKNOWN				=	 0;			//!< リーダー報酬　クエストのエリア	不明
	public const	int	QUEST_AREA_GREEN				=	 1;			//!< リーダー報酬　クエストのエリア	緑
	public const	int	QUEST_AREA_SAND					=	 2;			//!< リーダー報酬　クエストのエリア	砂
	public const	int	QUEST_AREA_CENTER				=	 3;			//!< リーダー報酬　クエストのエリア	中央
	public const	int	QUEST_AREA_FLAME				=	 4;			//!< リーダー報酬　クエストのエリア	緑
	public const	int	QUEST_AREA_FLAME_SEA			=	 5;			//!< リーダー報酬　クエストのエリア	海
	public const	int	QUEST_AREA_SEA					=	 6;			//!< リーダー報酬　クエストのエリア	戦闘前状態
	public const	int	QUEST_AREA_NIGHT				=	 7;			//!< リーダー報酬　クエストのエリア	戦闘後状態
	public const	int	QUEST_AREA_LIGHT				=	 8;			//!< リーダー報酬　クエストのエリア	完了前来歴	
	// エリア数を増やしたら、TeamData.csのQUEST_AREA_ID_NUMも増やすこと

	// new
	public const   int TEAM_NEW_ICON_QUEST			= 0;			//!< リーダー報酬 クエスト枠に追加
	public const   int TEAM_NEW_ICON_SHOP			= 1;			//!< リーダー報酬 移籍商隊に追加	
	public const   int TEAM_NEW_ICON_ITEMLIST		= 2;         //!< リーダー報酬 チーム倉庫に追加 
	public const   int TEAM_NEW_ICON_BOARD			= 3;         //!< リーダー報酬 掲示板に追加	
	public const   int TEAM_NEW_ICON_MEMBERLIST		= 4;         //!< リーダー報酬 カーニバルチームに追加	

	// bbsリクエスト
	public const   int TEAM_BBS_REQUEST_NEW			= 0;			//!< bbs新規クエスト
	public const   int TEAM_BBS_REQUEST_OLD			= 1;         //!< bbs過去ログクエスト

	// スローガン
	public const	int	TEAM_SLOGAN_FUN					=	0;	//!< チームスローガン      仲良くがモットー。
	public const	int	TEAM_SLOGAN_WORK				=	1;	//!< チームスローガン      二人三脚の魔女。
	public const	int	TEAM_SLOGAN_EARNEST				=	2;	//!< チームスローガン      初心者ちゃん。
	public const	int	TEAM_SLOGAN_COMMUNICATION		=	3;	//!< チームスローガン      コミュニケーション温め隊。
	public const	int	TEAM_SLOGAN_MY_PACE				=	4;	//!< チームスローガン      ちゃーはん。
	public const	int	TEAM_SLOGAN_FRIEND				=	5;	//!< チームスローガン      友達登録チーム。
	/// <summary>
	/// The count of slogans 0 to 5.
	/// </summary>
	public const	int	NUM_TEAM_SLOGAN					=	6;	//!< チームスローガンタイプ数

	// チームクエストの割当ビット意味
	public const int TEAM_QUEST_TARGET_TYPE_NUMERIC		=	0;	//!< チームクエスト対象型のタイプ	数値
	public const int TEAM_QUEST_TARGET_TYPE_DIGIT		=	1;	//!< チームクエスト対象型のタイプ	桁送り型
	public const int TEAM_QUEST_TARGET_TYPE_MONSTER		=	2;	//!< チームクエスト対象型のタイプ	特定種族型
	public const int TEAM_QUEST_TARGET_TYPE_RANK		=	3;	//!< チームクエスト対象型のタイプ	ランク数値型
	public const int TEAM_QUEST_TARGET_TYPE_RAFFLE		=	4;	//!< チームクエスト対象型のタイプ	ふくびき交換特定番号所持
	public const int TEAM_QUEST_TARGET_TYPE_TRAIT		=	5;	//!< チームクエスト対象型のタイプ	特性指定タイプ
	public const int TEAM_QUEST_TARGET_TYPE_EQUIP_SPECIAL=	6;	//!< チームクエスト対象型のタイプ	装備効果タイプ
	public const int TEAM_QUEST_TARGET_TYPE_ITEM		=	7;	//!< チームクエスト対象型のタイプ	アイテム所持包括型

	// チームの宝箱の状態
	public const	int	TEAM_TREASURE_STATUS_NONE		=	0;		//!< 宝箱発生日時が発生待ちの状態
	public const	int	TEAM_TREASURE_STATUS_CLOSE		=	1;		//!< 宝箱は発生しているが、未開封状態
	public const	int	TEAM_TREASURE_STATUS_OPENED		=	2;		//!< 宝箱が開封した状態

	// チーム掲示記事　カテゴリー
	public const	int NEWS_CATEGORY_USER				=	0;		//!< メンバーの投稿
	public const	int NEWS_CATEGORY_TEAM				=	1;		//!< 活動結果通知
	public const	int NEWS_CATEGORY_MISSION			=	2;		//!< チーム称号・ノルマ報奨通知

	// チームクエスト アイコン表示種別
	public const	int	TEAM_QUEST_ICON_TYPE_HUNT			=	1;	//!< 対象二行型のアイコン種類	討伐アイコン表示
	public const	int	TEAM_QUEST_ICON_TYPE_SCOUT			=	2;	//!< 対象二行型のアイコン種類	捕獲アイコン表示
	public const	int	TEAM_QUEST_ICON_TYPE_PARADE			=	3;	//!< 対象二行型のアイコン種類	パレード応援アイコン表示
	public const	int	TEAM_QUEST_ICON_TYPE_RAFFLE			=	4;	//!< 対象二行型のアイコン種類	ふくびき交換アイコン表示
	public const	int	TEAM_QUEST_ICON_TYPE_OTHER			=	5;	//!< 対象二行型のアイコン種類	派遣者の数

	// 現役チーム関連
	public const	int	PARADE_RULE_TYPE_RESIST_MERA		=	0;	// メラ防御
	public const	int	PARADE_RULE_TYPE_RESIST_IO			=	1;	// イオ防御
	public const	int	PARADE_RULE_TYPE_RESIST_BAGI		=	2;	// バギ防御
	public const	int	PARADE_RULE_TYPE_RESIST_HYADO		=	3;	// ヒャド防御
	public const	int	PARADE_RULE_TYPE_RESIST_DEIN		=	4;	// デイン防御
	public const	int	PARADE_RULE_TYPE_RESIST_DORUMA		=	5;	// ドルマ防御
	public const	int	PARADE_RULE_TYPE_RESIST_GIRA		=	6;	// ギラ防御
	public const	int	PARADE_RULE_TYPE_RESIST_BETAN		=	7;	// ベタン防御
	public const	int	PARADE_RULE_TYPE_RESIST_BREATH_FIRE	=	8;	// 炎のブレス防御
	public const	int	PARADE_RULE_TYPE_RESIST_BREATH_ICE	=	9;	// 氷のブレス防御
	public const	int	PARADE_RULE_TYPE_RESIST_SEAL_TAIGI	=	10;	// 封印体技
	public const	int	PARADE_RULE_TYPE_RESIST_SEAL_ZANGEKI=	11;	// 封印斬撃
	public const	int	PARADE_RULE_TYPE_RESIST_SEAL_BREATH	=	12;	// 封印ブレス
	public const	int	PARADE_RULE_TYPE_RESIST_SEAL_DANCE	=	13;	// 封印踊り
	public const	int	PARADE_RULE_TYPE_RESIST_RUKANI		=	14;	// ルカニ防御
	public const	int	PARADE_RULE_TYPE_RESIST_BOMIE		=	15;	// ボミエ防御
	public const	int	PARADE_RULE_TYPE_RESIST_FOOL		=	16;	// フール防御
	public const	int	PARADE_RULE_TYPE_RESIST_HACK		=	17;	// ハック防御
	public const	int	PARADE_RULE_TYPE_RESIST_ZAKI		=	18;	// ザキ防御
	public const	int	PARADE_RULE_TYPE_RESIST_MANUSA		=	19;	// 恐怖
	public const	int	PARADE_RULE_TYPE_RESIST_POISON		=	20;	// 猛毒防御
	public const	int	PARADE_RULE_TYPE_RESIST_MAHOTORA	=	21;	// マホトラ防御
	public const	int	PARADE_RULE_TYPE_RESIST_MAHOTON		=	22;	// マホトーン防御
	public const	int	PARADE_RULE_TYPE_RESIST_CONFUSION	=	23;	// 混乱
	public const	int	PARADE_RULE_TYPE_RESIST_MIND		=	24;	// マインド防御
	public const	int	PARADE_RULE_TYPE_RESIST_PARALYSIS	=	25;	// 麻痺防御
	public const	int	PARADE_RULE_TYPE_RESIST_SLEEP		=	26;	// 眠り防御
	public const	int	PARADE_RULE_TYPE_RESIST_DOWN		=	27;	// 転倒

	/// <summary>
	/// These values jump to 99 and above so they stay clear of the 0 to 27 resist range, even if
	/// resist types are added later.
	/// </summary>
	public const	int	PARADE_RULE_TYPE_HERB				=	99;	// 万能薬
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_MAGIC		=	100;	// スキル系統魔法
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_ZANGEKI	=	101;	// スキル系統斬撃
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_BREATH		=	102;	// スキル系統ブレス
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_DANCE		=	103;	// スキル系統踊り
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_TAIGI		=	104;	// スキル系統体技
	public const	int	PARADE_RULE_TYPE_SKILL_HIERARCHY_SPECIAL	=	105;	// 特殊／特性
	public const	int	PARADE_RULE_TYPE_CRITICAL			=	106;	// クリティカル発生率
	public const	int	PARADE_RULE_TYPE_TRAIT				=	107;	// 特性習得率
	/// <summary>
	/// -1 marks an unused rule value, outside every valid type.
	/// </summary>
	public const	int	PARADE_RULE_VALUE_NO_USE			=	-1;		// 未使用

	// 襲撃イベント
	public const	int	CARAVAN_BATTLE_RESULT_WIN			=	0;		// CARAVAN BATTLE 結果	勝利(完全防衛)
	public const	int	CARAVAN_BATTLE_RESULT_LOSE			=	1;		// CARAVAN BATTLE 結果	敗北(撤退判定でTOWN_IDを適正化、HPの一部を無事にする)
	public const	int	CARAVAN_BATTLE_RESULT_DRAW			=	2;		// CARAVAN BATTLE 結果	引き分け(荷物の被害をゼロにする）
	public const	int	CARAVAN_BATTLE_RESULT_RETIRE		=	3;		// CARAVAN BATTLE 結果	全滅（未使用）
	public const	int	CARAVAN_BATTLE_RESULT_DECISION_WIN	=	4;		// CARAVAN BATTLE 結果	フラグによる、勝利 
	public const	int	CARAVAN_BATTLE_RESULT_DECISION_LOSE	=	5;		// CARAVAN BATTLE 結果	フラグによる、敗北
}
