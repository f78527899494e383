// Stands in for GooglePlayGames.BasicApi.Multiplayer.Invitation of the Google Play Games plugin
// for Unity (a multiplayer invitation, as InvitationReceivedDelegate hands it over).
// The project only names the type, so it has no members here.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
