/// <summary>
/// The IDs are not const, so they can be reassigned at run time.
/// </summary>
public class AreaEventId {
	public AreaEventId() {
	}

	public static int ID_START_IN_TITLE		= 1;	//スタート位置から離れるタイトル
	public static int ID_START_IN_EVENT		= 2;	//離れたゴールへの道
	public static int ID_START_IN_MOVE		= 3;	//スタート-コマンド制御 に戻る
	public static int ID_START_IN_END		= 4;	//終り用
	public static int ID_CHARA_MESSAGE		= 5;	//キャラのメッセージ
	public static int ID_START_CONTROL		= 6;	//起動制御
	public static int ID_POINT_AND_MES		= 7;	//ポイントとメッセージ
	public static int ID_WING_MOVE			= 8;	//ウイング移動
}
