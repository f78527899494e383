/// <summary>
/// Profile画面用の表示用プライオリティクラス
/// </summary>
public class PriorityProfile : PriorityBase
{
	public PriorityProfile() : 
		base(PRIO_MAX )
	{
	}

	/// <summary>
	/// PriorityProfile.SetPopUp()で使用する
	/// プライオリティレベル定義
	/// </summary>
	public static int PRIO_BACK = 0;				// 背景レベルプライオリティ
	/// <summary>
	/// Levels go 0, 1 and 2; PRIO_MAX is 3, the number of levels passed to the base.
	/// </summary>
	public static int PRIO_MAIN = PRIO_BACK + 1;		// メイン画面レベルプライオリティ
	public static int PRIO_MAIN_POP = PRIO_MAIN + 1;	// メイン画面 + ポップアップ画面レベルプライオリティ
	private static int PRIO_MAX = PRIO_MAIN_POP + 1;	// プライオリティレベル数
}
