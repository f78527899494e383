/// <summary>
/// Ids of the local push notifications that the client registers by kind (event notices use
/// event id + start time).
/// </summary>
public static class PUSH_TYPEID
{
	public const int STAMINA_FILLED = 1;	// スタミナ全回復
}
