/// <summary>
/// The app's public key for in-app billing, passed to GoogleIAB.init. No key is held here: it is
/// empty, so no purchase can be verified with it.
/// </summary>
public static class GooglePlayPublicKey
{
	public const string key = "";
}
