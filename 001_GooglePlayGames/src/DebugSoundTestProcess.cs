/// <summary>
/// サウンドテスト
/// </summary>
public class DebugSoundTestProcess : ProcessBase {
	/// <summary>
	/// Empty constructor; the base class supplies all behaviour.
	/// </summary>
	public DebugSoundTestProcess()
	{
	}
}
