namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    ///     Event visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        ///     The event is visible normally.
        /// </summary>
        Revealed = 2,

        /// <summary>
        ///     The event is hidden by default, and the user is not alerted when new updates are available.
        /// </summary>
        Hidden = 1,
    }
}
