using System.Data;

namespace DAL
{
    public class DAL_DETAILS
    {
        /// <summary>
        /// The detail lines of SQL Server debits; cond is the WHERE and ORDER BY the caller builds.
        /// </summary>
        public static DataTable Debit_Details_Get(string cond)
        {
            return DAL_GENERAL.select("SELECT * FROM DEBIT_DETAILS " + cond);
        }
    }
}
