/// <summary>
/// Commands that a camp icon sends with its move entry when clicked (AreaSymbol.m_command, read by
/// AreaMap: 7 area move, 8 dungeon entrance, 10 go to a camp).
/// </summary>
public enum eTownEnterCampParam
{
	ENTER_CAMP_COMMAND_DOOR		= 7,	// ドア: エリア移動
	ENTER_CAMP_COMMAND_INFIELD	= 8,	// フィールドへ入る
	ENTER_CAMP_COMMAND_GOTO		= 10,	// 拠点へ移動
}
