/// <summary>
/// Result codes of a NetResult.
/// </summary>
public static class ERROR_CODE
{
	public const int ERR_NONE = ConstDefine.RES_SUCCESS;	// 成功
}
