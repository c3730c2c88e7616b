namespace DAL_SQL
{
    /// <summary>
    /// Text helper for the statements DAL_REMINDER builds.
    /// </summary>
    public static class DataProvider
    {
        /// <summary>
        /// Replaces only the first occurrence of search in text.
        /// </summary>
        public static string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            return pos < 0 ? text : text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }
    }
}
