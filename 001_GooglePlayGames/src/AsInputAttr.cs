/// <summary>
/// Input attributes of a button or input callback (the id given to ButtonManager.addButton and
/// InputManager.addMouseCallback).
/// </summary>
public enum AsInputAttr
{
	ATTR_NONE = 0,	// 属性なし
}
