/// <summary>
/// What an equest phase asks for (EquestAttainData.m_attainType).
/// </summary>
public enum EquestAttainType
{
	None		= ConstEquest.EQUEST_ATTAIN_NONE,
	Hunt		= ConstEquest.EQUEST_ATTAIN_HUNT,
	Move		= ConstEquest.EQUEST_ATTAIN_MOVE,
	Delivery	= ConstEquest.EQUEST_ATTAIN_DELIVERY,
	System		= ConstEquest.EQUEST_ATTAIN_SYSTEM,
}
