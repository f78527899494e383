/// <summary>
/// States of an accepted equest (Equest.m_state).
/// </summary>
public enum EquestState
{
	PreAccept	= ConstDefine.EQUEST_STATE_PRE_ACCEPT,	// 受領可能
	Accepting	= ConstDefine.EQUEST_STATE_ACCEPT,		// 受領済み
	Attained	= ConstDefine.EQUEST_STATE_ATTAIN,		// 達成
	Cleared		= ConstDefine.EQUEST_STATE_CLEAR,		// 消化
}
