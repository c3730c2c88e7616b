/*
 * Counts the rows of the MySQL t_stocke table whose CASH_PAYMENT equals the given value. Each call
 * opens its own connection with the shared connection string and passes the value as a parameter.
 */
using System;
using MySql.Data.MySqlClient;

namespace DAL_MYSQL
{
    public class DAL_MNG
    {
        /// <summary>
        /// How many stock entries were written for this kind of payment.
        /// </summary>
        public static int getQuantityExchange(int pay_money)
        {
            using (MySqlConnection conn = new MySqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM t_stocke WHERE CASH_PAYMENT = @CASH_PAYMENT", conn);
                cmd.Parameters.AddWithValue("@CASH_PAYMENT", pay_money);
                conn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }
    }
}
