namespace domain
{
	/// <summary>
	/// Protocol ids by the names the NetTask classes use; the numbers are ConstDefine's P_* values.
	/// </summary>
	public enum NetTaskProtocolIdEnumType
	{
		REQ_TUTORIAL_OFF				= ConstDefine.P_SEND_TUTORIAL_OFF,
		USE_SEED						= ConstDefine.P_USE_SEED,
		WING_MOVE						= ConstDefine.P_WING_MOVE,
		REQ_TEAM_PRE_INVITE				= ConstDefine.P_TEAM_PRE_INVITATION,
		REQ_TEAM_SEARCH					= ConstDefine.P_TEAM_SEARCH,
		REQ_TEAM_REMOVE_MEMBER			= ConstDefine.P_TEAM_KICK,
		REQ_TEAM_SET_LEADER_AUTH		= ConstDefine.P_TEAM_AUTHORITY_SETTING,
		REQ_TEAM_TRANSFER_LEADER		= ConstDefine.P_TEAM_AUTHORITY_TRANSFER,
		REQ_TEAM_QUIT_SUB_LEADER		= ConstDefine.P_TEAM_AUTHORITY_RETURN,	// 権限を返す
		REQ_TEAM_REMOVE_LEADER_AUTH		= ConstDefine.P_TEAM_AUTHORITY_REMOVE,
		REQ_TEAM_OTHER_HOME_IN			= ConstDefine.P_TEAM_OTHER_HOME_IN,
		NEW_CHAT_TEAM_MEMBER_END		= ConstDefine.P_TEAM_NOTICE_END,
		TEAM_QUEST						= ConstDefine.P_TEAM_GET_QUEST_LIST,
		REQ_TEAM_OPEN_TREASURE_BOX		= ConstDefine.P_TEAM_OPEN_TREASURE,
	}
}
