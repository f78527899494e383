namespace GooglePlayGames.BasicApi
{
    /// <summary>
    ///     Which data source to use if we want to access data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        ///     Use the data from the local cache if it exists, otherwise use network data.
        ///     <para>
        ///         This is the preferred method, providing the best performance. Use when
        ///         data doesn't have to be up to date.
        ///     </para>
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        ///     Use up to date data from the server. You *will* have to refresh the data
        ///     using this method whenever you want to ensure you have up to date data.
        ///     <para>
        ///         This method could fail in the event that the device cannot talk to the
        ///         server, so plan accordingly.
        ///     </para>
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
