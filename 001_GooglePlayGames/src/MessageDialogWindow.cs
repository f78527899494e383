/// <summary>
/// System message dialogs (the network retry prompt) that must take input above every screen.
/// </summary>
public static class MessageDialogWindow
{
	/// <summary>
	/// They take input at the error level, above menus, shops and tutorial guides.
	/// </summary>
	public const int INPUT_LEVEL = 10;	// InputManager.CBT_ERROR
}
