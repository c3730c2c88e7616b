/*
 * Inserts one cheque row into CHEQUE, with its field values taken from a Cheque object. The method
 * does not open, commit or close anything, so it only runs on a connection the caller has already
 * opened and inside the caller's transaction.
 */
using System;
using System.Data.SqlClient;
using MODEL;

namespace DAL_SQL
{
    public class DAL_CHEQUE
    {
        /// <summary>
        /// Because the command is enlisted in the caller's transaction, the cheque commits or rolls
        /// back together with the caller's other writes on that transaction.
        /// </summary>
        public static int Insert_Cheque(Cheque cheque, SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = new SqlCommand(@"INSERT INTO CHEQUE (Q_ID, COM_ID, PAY_TYP_ID, Q_DATE, Q_AMOUNT, Cheque_No,
                Chequ_ACC_ID_Save, Cheque_ACC_ID_Bank, Cheque_ACC_ID_Cash_Person, Chequ_ACC_ID_COST, Chequ_ACC_ID_COST_DESC,
                BIL_IN_OUT, Q_TYP_ID, Q_DESC, USER_ID, BIL_ID)
                VALUES (@Q_ID, @COM_ID, @PAY_TYP_ID, @Q_DATE, @Q_AMOUNT, @Cheque_No, @Chequ_ACC_ID_Save, @Cheque_ACC_ID_Bank,
                @Cheque_ACC_ID_Cash_Person, @Chequ_ACC_ID_COST, @Chequ_ACC_ID_COST_DESC, @BIL_IN_OUT, @Q_TYP_ID, @Q_DESC, @USER_ID, @BIL_ID)",
                connection, transaction);
            command.Parameters.AddWithValue("@Q_ID", cheque.Q_ID);
            command.Parameters.AddWithValue("@COM_ID", cheque.COM_ID);
            command.Parameters.AddWithValue("@PAY_TYP_ID", cheque.PAY_TYP_ID);
            command.Parameters.AddWithValue("@Q_DATE", cheque.Q_DATE);
            command.Parameters.AddWithValue("@Q_AMOUNT", cheque.Q_AMOUNT);
            // A null cheque number is sent as DBNull; a parameter with a null value would
            // otherwise go unsupplied and the insert would fail. Q_DESC below is handled the same
            // way.
            command.Parameters.AddWithValue("@Cheque_No", (object)cheque.Cheque_No ?? DBNull.Value);
            command.Parameters.AddWithValue("@Chequ_ACC_ID_Save", cheque.Chequ_ACC_ID_Save);
            command.Parameters.AddWithValue("@Cheque_ACC_ID_Bank", cheque.Cheque_ACC_ID_Bank);
            command.Parameters.AddWithValue("@Cheque_ACC_ID_Cash_Person", cheque.Cheque_ACC_ID_Cash_Person);
            command.Parameters.AddWithValue("@Chequ_ACC_ID_COST", cheque.Chequ_ACC_ID_COST);
            command.Parameters.AddWithValue("@Chequ_ACC_ID_COST_DESC", cheque.Chequ_ACC_ID_COST_DESC);
            command.Parameters.AddWithValue("@BIL_IN_OUT", cheque.BIL_IN_OUT);
            command.Parameters.AddWithValue("@Q_TYP_ID", cheque.Q_TYP_ID);
            command.Parameters.AddWithValue("@Q_DESC", (object)cheque.Q_DESC ?? DBNull.Value);
            command.Parameters.AddWithValue("@USER_ID", cheque.USER_ID);
            command.Parameters.AddWithValue("@BIL_ID", cheque.BIL_ID);
            // Returns the affected row count, 1 when the row is inserted. Errors surface as
            // exceptions to the caller, who decides on rollback.
            return command.ExecuteNonQuery();
        }
    }
}
