namespace MODEL
{
    /// <summary>
    /// Names shared by the fronts and back ends.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// This product's code, as the licence check MAIN.check_valid takes it.
        /// </summary>
        public const string PROJECT_CODE = "001_MODEL";
    }
}
