/// <summary>
/// Common definitions of the input callbacks.
/// </summary>
public static class AsCommonDefine
{
	// マウスコールバックの優先度 (InputManager.addMouseCallback; Config.MOUSE_CALLBACK_PRIORITY_* が上)
	public static class AS_CALLBACK_PRIORITY
	{
		public const int NORMAL = 0;
	}
}
