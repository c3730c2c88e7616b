namespace MODEL
{
    /// <summary>
    /// Stand-in for the product's licence check of the items front, whose code is not in this
    /// repository. It always refuses (false), so the writes it guards return null.
    /// </summary>
    public static class MAIN
    {
        public static bool check_valid(string project_code)
        {
            return false;
        }
    }
}
