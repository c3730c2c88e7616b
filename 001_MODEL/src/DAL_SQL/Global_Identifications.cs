namespace DAL_SQL
{
    /// <summary>
    /// The SQL Server back end's demo check: true while this copy runs as a demo
    /// (DAL_GENERAL.is_demo_version), which keeps account writes from the database.
    /// </summary>
    public static class Global_Identifications
    {
        public static bool ID_CUSTOMER_SUPLIER(bool show_message)
        {
            return DAL.DAL_GENERAL.is_demo_version != 0;
        }
    }
}
