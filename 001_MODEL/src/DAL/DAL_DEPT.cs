/*
 * Inserts the debt row for a deferred bill inside the caller's open SQL Server connection and
 * transaction, and returns the new row's identity. Committing or rolling back is left to the
 * caller.
 */
using System;
using System.Data.SqlClient;
using MODEL;

namespace DAL
{
    /// <summary>
    /// The debt a deferred SQL Server bill leaves: what is still to be paid, and when.
    /// </summary>
    public class DAL_DEPT
    {
        public static int INSERT_DEPT(BILL bill, SqlConnection connection, SqlTransaction transaction)
        {
            // The command must carry the caller's transaction. SQL Server rejects a command on a
            // connection that has a pending local transaction unless the command is enlisted in
            // it.
            SqlCommand command = new SqlCommand(@"INSERT INTO DEPT (BIL_ID, ACC_ID, COM_ID, DEPT_AMOUNT, DEPT_DATE)
                VALUES (@BIL_ID, @ACC_ID, @COM_ID, @DEPT_AMOUNT, @DEPT_DATE); SELECT CAST(SCOPE_IDENTITY() AS int)", connection, transaction);
            command.Parameters.AddWithValue("@BIL_ID", bill.BIL_ID);
            command.Parameters.AddWithValue("@ACC_ID", bill.ACC_ID);
            command.Parameters.AddWithValue("@COM_ID", bill.COM_ID);
            // The debt is what remains unpaid. For example, a total of 500 with 200 paid stores
            // 300.
            command.Parameters.AddWithValue("@DEPT_AMOUNT", bill.BIL_TOTAL - bill.BIL_PAID);
            // When the bill has no payment date, the bill date is used as the due date.
            command.Parameters.AddWithValue("@DEPT_DATE", bill.BIL_PAY_DATE ?? bill.BIL_DATE);
            return Convert.ToInt32(command.ExecuteScalar());
        }
    }
}
