/*
 * Holds a fixed table of error entries, each a Hashtable keyed "no", "bReload", "bDispCode" and
 * "msg". "no" is the error number and "msg" the text shown. The table is built once in the static
 * constructor and read through the static ArrayList. Messages with "bDispCode" true contain the
 * <error_code> and <goto_title> placeholders. The four entries with it false (7000, 7001, 8002,
 * 8004) have plain text without placeholders. Every entry has "bReload" set to false.
 */
using System.Collections;

internal static class ErrorMessageData{
	/// <summary>
	/// Values are boxed, so readers must cast "no" to int, the flags to bool and "msg" to string.
	/// </summary>
	public readonly static ArrayList m_aData;
	static ErrorMessageData(){
		// Order is by number except the last entry, -1, which is marked undefined and carries the
		// generic coded message.
		m_aData = new ArrayList () {
			new Hashtable () {
				//!< ユーザー保存データ読み込み時のデータ改ざん検出時のエラー
				{ "no", 1002 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< ユーザー保存データ読み込み時のデータ不正検出エラー
				{ "no", 1003 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< ユーザー保存データ読み込み・データ不正検出時エラー
				{ "no", 1004 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< 共有保存データ読み込み時のデータ改ざん検出時のエラー
				{ "no", 1100 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< 共有保存データ読み込み時のデータ不正検出エラー
				{ "no", 1101 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< 共有保存データ読み込み・データ不正検出時エラー
				{ "no", 1102 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				{ "no", 1103 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< メンテナンス中
				{ "no", 7000 },
				{ "bReload"	, false },
				{ "bDispCode", false },
				{ "msg", "只今メンテナンス中です。\nしばらく待ってから\nログインしなおしてください。" }
			},
			new Hashtable () {
				//!< NGワード
				{ "no", 7001 },
				{ "bReload"	, false },
				{ "bDispCode", false },
				{ "msg", "ＮＧワードが使用されています。" }
			},
			new Hashtable () {
				{ "no", 8000 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				{ "no", 8001 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< 多重ログイン
				{ "no", 8002 },
				{ "bReload"	, false },
				{ "bDispCode", false },
				{ "msg", "多重ログインしています。\n複数の端末で同時にプレイできません。" }
			},
			new Hashtable () {
				{ "no", 8003 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< バージョンの不整合
				{ "no", 8004 },
				{ "bReload"	, false },
				{ "bDispCode", false },
				{ "msg", "ドラゴンクエスト どこでもモンスターパレードの\n新しいバージョンが公開されています。\nダウンロードしなおしてください。" }
			},
			new Hashtable () {
				{ "no", 8005 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				{ "no", 8006 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
			new Hashtable () {
				//!< 未定義
				{ "no", -1 },
				{ "bReload"	, false },
				{ "bDispCode", true },
				{ "msg", "エラーが発生しました。\nエラーコード：<error_code><goto_title>" }
			},
		};//m_aData
	}//static ctor()
}//static class
