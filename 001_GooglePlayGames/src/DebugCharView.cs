/// <summary>
/// デバッグ用キャラクタ表示プロセス
/// </summary>
public class DebugCharView : ProcessBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public DebugCharView()
	{
	}
}
