/// <summary>
/// Codes of the event script commands that a screen registers (external commands; 322 and 340 are
/// taken by other screens, internal commands use 100-197 and 323-343 in part).
/// </summary>
public enum SCENARIO_COMMAND
{
	CMD_SCOUTFORBIDDONTSCOUT	= 325,	// スカウトしないを禁止
	CMD_SCOUTDISABLEFOODBUTTON	= 326,	// エサボタンを無効に
	CMD_SCOUTADDFOOD			= 327,	// エサを足す
	CMD_SCOUTUSEFOODALLDECIDE	= 328,	// エサを全部使って決定
}
