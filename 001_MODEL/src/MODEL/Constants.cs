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
        /// <summary>
        /// The kinds (TypeId) of a SQL Server debit: a debit, a credit, or one made from a definition.
        /// </summary>
        public const int Debit = 1, Credit = 2, Debit_defs = 3;
        public const int Default_Currency_ID = 1;
        /// <summary>
        /// The codes a SQL Server log entry of a debit carries, and the change it records.
        /// </summary>
        public const int Log_Factory_code = 1, Log_Transaction_code = 1;
        public const string Log_Transaction_new = "new", Log_Transaction_edit = "edit", Log_Transaction_del = "delete";
    }
}
