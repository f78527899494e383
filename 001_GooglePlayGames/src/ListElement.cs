/// <summary>
/// Kinds of monster list. ELEMENT_TYPE_ALL lists every monster with no extra input layer.
/// </summary>
public class ListElement
{
	public enum ELEMENT_TYPE
	{
		ELEMENT_TYPE_ALL = 0,
	}
}
