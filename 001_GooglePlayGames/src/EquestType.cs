/// <summary>
/// Kinds of an equest (EquestData.m_type).
/// </summary>
public enum EquestType
{
	Main	= ConstEquest.EQUEST_TYPE_MAIN,
	Sub		= ConstEquest.EQUEST_TYPE_ORDINARY,
	System	= ConstEquest.EQUEST_TYPE_SYSTEM,
}
