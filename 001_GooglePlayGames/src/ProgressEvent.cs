/*
 * Holds string event-type names for progress, socket data and standard stream events as constants.
 */
using UnityEngine;

public class ProgressEvent
{
	public const string PROGRESS = "progress";
	
	public const string SOCKET_DATA = "socketData";
	
	public const string STANDARD_ERROR_DATA = "standardErrorData";
	
	public const string STANDARD_INPUT_PROGRESS = "standardInputProgress";
	
	public const string STANDARD_OUTPUT_DATA = "standardOutputData";
	
}
