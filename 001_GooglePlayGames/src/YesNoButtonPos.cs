/// <summary>
/// The inn's yes/no buttons: InnMenu gives (No, Yes) to addYesNoButton(yes message id, no message id),
/// so No is the message id on the first (yes, stay) button and Yes the one on the second.
/// </summary>
public static class YesNoButtonPos
{
	public const int Yes	= 2;	// いいえ
	public const int No		= 1;	// はい
}
