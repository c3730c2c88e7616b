namespace MODEL
{
    /// <summary>
    /// Stand-in for the product's licence check, whose code is not in this repository. It always
    /// refuses (a non-zero result), so the writes it guards return null.
    /// </summary>
    public static class A5
    {
        public static int a100(string a, string b)
        {
            return 1;
        }
    }
}
