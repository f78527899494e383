using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    ///     Client for Events.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        ///     Fetches all events and notifies the callback when complete.
        /// </summary>
        /// <param name="callback">Callback invoked with the result of the fetch operation</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        ///     Fetchs an event and notifies the callback when complete.
        /// </summary>
        /// <param name="callback">Callback invoked with the result of the fetch operation</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        ///     Increments the event with a specific name
        /// </summary>
        /// <param name="stepsToIncrement">
        ///     the amount by which to increment the event.
        ///     The amount must be positive and not zero, otherwise it will be ignored.
        /// </param>
        /// <param name="eventId">the name of the event to increment</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
