/*
 * Reads the account tied to a payment type, on its own connection that is opened and disposed
 * here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MODEL;

namespace DAL_SQL
{
    public class DAL_PAY_TYP
    {
        public static PAY_TYP GET_PAY_TYP_BY_ID(int pay_typ_id)
        {
            PAY_TYP pay_typ = new PAY_TYP { PAY_TYP_ID = pay_typ_id };
            using (SqlConnection connection = new SqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                SqlCommand command = new SqlCommand("SELECT ACC_ID FROM PAY_TYP WHERE PAY_TYP_ID = @PAY_TYP_ID", connection);
                command.Parameters.AddWithValue("@PAY_TYP_ID", pay_typ_id);
                connection.Open();
                object acc_id = command.ExecuteScalar();
                // When no row matches or the column is NULL, ACC_ID keeps its default while
                // PAY_TYP_ID is still set.
                if (acc_id != null && acc_id != DBNull.Value) pay_typ.ACC_ID = Convert.ToInt32(acc_id);
            }
            return pay_typ;
        }
    }
}
