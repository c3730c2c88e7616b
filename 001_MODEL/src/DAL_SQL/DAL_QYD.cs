/*
 * Reserves the next voucher id from QYD and rewrites a voucher row. Qyd_New_NO uses its own
 * short-lived connection. QYD_UPDATE runs on the caller's open connection and transaction, so the
 * update commits or rolls back with the caller's other writes.
 */
using System;
using System.Data.SqlClient;
using MODEL;

namespace DAL_SQL
{
    public class DAL_QYD
    {
        /// <summary>
        /// The next voucher id.
        /// </summary>
        public static int Qyd_New_NO(int form_id)
        {
            using (SqlConnection connection = new SqlConnection(DAL.DAL_GENERAL.str_connection_string))
            {
                // One past the largest id; an empty table gives 1, and a largest id of 41 gives
                // 42. The id is not held, so nothing stops two callers from reading the same value
                // before either inserts.
                SqlCommand command = new SqlCommand("SELECT ISNULL(MAX(Q_ID), 0) + 1 FROM QYD", connection);
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Rewrites every column of the row matched by Q_ID. Returns the affected count, so 0 means
        /// no voucher has that id.
        /// </summary>
        public static int QYD_UPDATE(QYD qyd, SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand(@"UPDATE QYD SET Q_NO=@Q_NO, Q_FORM_ID=@Q_FORM_ID, Q_DATE=@Q_DATE, COM_ID=@COM_ID,
                ACC_ID_SND=@ACC_ID_SND, ACC_ID_RSV=@ACC_ID_RSV, Q_TYP_ID=@Q_TYP_ID, Q_AMOUNT=@Q_AMOUNT, Q_DESC=@Q_DESC,
                ACC_ID_SUBJ=@ACC_ID_SUBJ, ACC_ID_RESPON=@ACC_ID_RESPON, BIL_ID=@BIL_ID, USER_ID=@USER_ID,
                TREE_BRNCHS_NOD=@TREE_BRNCHS_NOD WHERE Q_ID=@Q_ID", connection, transaction);
            command.Parameters.AddWithValue("@Q_ID", qyd.Q_ID);
            command.Parameters.AddWithValue("@Q_NO", qyd.Q_NO);
            command.Parameters.AddWithValue("@Q_FORM_ID", qyd.Q_FORM_ID);
            command.Parameters.AddWithValue("@Q_DATE", qyd.Q_DATE);
            command.Parameters.AddWithValue("@COM_ID", qyd.COM_ID);
            command.Parameters.AddWithValue("@ACC_ID_SND", qyd.ACC_ID_SND);
            command.Parameters.AddWithValue("@ACC_ID_RSV", qyd.ACC_ID_RSV);
            command.Parameters.AddWithValue("@Q_TYP_ID", qyd.Q_TYP_ID);
            command.Parameters.AddWithValue("@Q_AMOUNT", qyd.Q_AMOUNT);
            // A null description is stored as NULL rather than left as an unsupplied parameter.
            command.Parameters.AddWithValue("@Q_DESC", (object)qyd.Q_DESC ?? DBNull.Value);
            command.Parameters.AddWithValue("@ACC_ID_SUBJ", qyd.ACC_ID_SUBJ);
            command.Parameters.AddWithValue("@ACC_ID_RESPON", qyd.ACC_ID_RESPON);
            command.Parameters.AddWithValue("@BIL_ID", qyd.BIL_ID);
            command.Parameters.AddWithValue("@USER_ID", qyd.USER_ID);
            command.Parameters.AddWithValue("@TREE_BRNCHS_NOD", qyd.TREE_BRNCHS_NOD);
            return command.ExecuteNonQuery();
        }
    }
}
