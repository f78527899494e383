/*
 * Row variant for the player's own entry: uses the "myListBtnMc" symbol and hides the last-login
 * time.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.geom;

public class TeamSelectMemberListItemMine : TeamSelectMemberListItem
{
	public TeamSelectMemberListItemMine( float mcHeight, TeamMemberInfo memberInfo, ArrayList aMvp )
	: base( mcHeight, memberInfo, aMvp ){	}
	
	protected override bool m_bDispLastLogin
	{
		get { return false; }
	}
	
	protected override string m_symbolName
	{
		get { return "myListBtnMc"; }
	}
}
