/*
 * Security-error CEvent built from an existing event, with default text.
 */
using UnityEngine;
using pumpkin.events;

public class SecurityErrorEvent : CEvent
{
	public const string SECURITY_ERROR = "securityError";

	
	public string text = "Security Error";
	
	public SecurityErrorEvent(CEvent e) : base(e)
	{}
}
