namespace DAL
{
    /// <summary>
    /// The program's version name. While it is empty, DAL_SETTING.Setting_Update saves the
    /// settings; any other name returns true without a save.
    /// </summary>
    public static class ST
    {
        public static string version_name = "";
    }
}
