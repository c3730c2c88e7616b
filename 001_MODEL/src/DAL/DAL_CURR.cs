using System;
using System.Data.SqlClient;

namespace DAL
{
    public class DAL_CURR
    {
        /// <summary>
        /// The symbol the SQL Server currency table holds for a currency, looked up by its symbol;
        /// the symbol given when the table has none.
        /// </summary>
        public static string Currency_Get_Symb(string symbol)
        {
            using (SqlConnection connection = new SqlConnection(DAL_GENERAL.str_connection_string))
            {
                SqlCommand command = new SqlCommand("SELECT TOP 1 CUR_SYMB FROM CURRENCY WHERE CUR_SYMB = @CUR_SYMB", connection);
                command.Parameters.AddWithValue("@CUR_SYMB", symbol);
                connection.Open();
                object found = command.ExecuteScalar();
                return found == null || found == DBNull.Value ? symbol : found.ToString();
            }
        }
    }
}
