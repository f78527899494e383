// Stands in for GooglePlayGames.BasicApi.Events.IEvent of the Google Play Games plugin for Unity
// (one event of the events service, as IEventsClient hands it back).
// The project only names the type (IEventsClient), so it has no members here. The plugin's
// EventVisibility, which an event's visibility would need, is among the project's own files.
namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}
