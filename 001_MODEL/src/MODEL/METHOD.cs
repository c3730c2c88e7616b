namespace MODEL
{
    /// <summary>
    /// Text helpers for values read from the database.
    /// </summary>
    public static class METHOD
    {
        /// <summary>
        /// The text as it is, or an empty string for none.
        /// </summary>
        public static string XStringFromString(string value)
        {
            return value ?? string.Empty;
        }
    }
}
