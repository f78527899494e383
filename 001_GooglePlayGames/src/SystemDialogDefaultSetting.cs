/// <summary>
/// Defaults of the system dialogs. They take input level 10, above every screen, as the patcher's
/// retry dialogs do.
/// </summary>
public static class SystemDialogDefaultSetting
{
	public const int INPUT_LEVEL = 10;
}
