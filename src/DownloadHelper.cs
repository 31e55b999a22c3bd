namespace RenteTo
{
    /// <summary>What the app knows of the store's copy of itself.</summary>
    public static class DownloadHelper
    {
        /// <summary>
        /// Whether the store has reviewed this version; until it has, pages keep to pictures fit
        /// for every rating (FussyWaiter's drinks are soft drinks).
        /// </summary>
        public static bool Reviewed { get; set; }
    }
}
