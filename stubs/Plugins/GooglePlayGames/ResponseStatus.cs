// Stands in for GooglePlayGames.BasicApi.ResponseStatus of the Google Play Games plugin for Unity
// (the result code that its clients hand to their callbacks).
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5,
	}
}
