//==============================================
// コマンド
//==============================================
public class AreaMapCommand {

	//--------------------------------------------------
	// 定数
	//--------------------------------------------------
	public const int COMMAND_NONE = 0;		//!< コマンド：なし
	/// <summary>
	/// Commands are compared as plain ints, so each command needs a value no other command uses.
	/// The values 1 to 14 run without gaps.
	/// </summary>
	public const int COMMAND_MOVE = 1;		//!< コマンド：移動
	public const int COMMAND_WING_MOVE = 2;	//!< コマンド：ウイング移動
	public const int COMMAND_IN_CITY = 3;		//!< コマンド：街に入る
	public const int COMMAND_MOVE_ARROW = 4;	//!< コマンド：矢印移動
	public const int COMMAND_INFO = 5;		//!< コマンド：情報
	public const int COMMAND_EXPEDITION = 6;	//!< コマンド：遠征
	public const int COMMAND_IN_FIELD = 7;	//!< コマンド：フィールドに入る
	public const int COMMAND_WARP_DOOR = 8;	// コマンド：次元の扉
	public const int COMMAND_SHIP = 9;		//!< コマンド：船に乗る
	public const int COMMAND_GOTO_CAMP = 10;	//!< コマンド：キャンプに移動
	public const int COMMAND_GOTO_DOJO = 11;	//!< コマンド：ワールド道場に移動
	public const int COMMAND_GOTO_DAILY = 12;	//!< コマンド：日替りダンジョンに行く
	public const int COMMAND_GOTO_COUPLE = 13;	//!< コマンド：アベックダンジョンに行く
	public const int COMMAND_VIEW_POS = 14;	//!< コマンド：現在地表示
	/// <summary>
	/// Cancel is set apart at 99, outside the run from 0 to 14.
	/// </summary>
	public const int COMMAND_CANCEL = 99;		//!< コマンド：キャンセル

}
