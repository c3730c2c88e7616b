/*
 * Routes every account operation to either the SQL Server class or the MySQL class. The choice is
 * made afresh on each call from the shared static DAL_GENERAL.connection_type, so changing that
 * value redirects all later calls. ADD, both UPDATE overloads and DELETE first call MODEL.A5.a100
 * with two fixed strings. When it answers anything but 0 they return null before either store is
 * touched. The reads, the checks and Account_Merg are forwarded with no such gate, and the three
 * teacher methods at the end skip both classes and run their own SQL through DAL_GENERAL against
 * teacher_groups and ACCOUNT.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using DAL_ACCOUNT_SQL = DAL_SQL.DAL_ACCOUNT;
using DAL_ACCOUNT_MYSQL = DAL_MYSQL.DAL_ACCOUNT;
namespace DAL
{
    public class DAL_ACCOUNT
    {
        /// <summary>
        /// The constructor does nothing, because every member is static and an instance carries no
        /// state.
        /// </summary>
        public DAL_ACCOUNT()
        {

        }
        /// <summary>
        /// Front for account operations. Every method picks the SQL Server or MySQL class by
        /// DAL_GENERAL.connection_type. Only the value 0 selects SQL Server, and any other value
        /// goes to MySQL.
        /// </summary>
        public static Int64 ACCOUNT_ID_GENERATE(Int32 parent_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.ACCOUNT_ID_GENERATE(parent_id);
            else
                return DAL_ACCOUNT_MYSQL.ACCOUNT_ID_GENERATE(parent_id);
        }

        /// <summary>
        /// The nullable result keeps a refused call apart from a completed one: null comes only
        /// from the A5.a100 gate, and any int comes from the chosen class. Callers must test for
        /// null before using the value.
        /// </summary>
        public static int? ADD(MODEL.ACCOUNT ACC)
        {
            #region security check


            // Any non-zero answer ends the call here with null, so the store is never reached and
            // no partial write follows a refusal.
            if (MODEL.A5.a100("059ed51237e8f8276a24d3213920176486816646a4fef27b7f00f40ccadf58f9G(MODEL.BILL bill)", "6e8543f2a09eb72c52765fda59c43ba7F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.ADD(ACC);
            else
                return DAL_ACCOUNT_MYSQL.ADD(ACC);
        }

        /// <summary>
        /// This is the same gate as ADD, with its own pair of strings. Null again means the gate
        /// refused, not that the update failed in the store.
        /// </summary>
        public static int? UPDATE(MODEL.ACCOUNT ACC)
        {
            #region security check


            if (MODEL.A5.a100("59dcfe43dfda1f87e74e53eb5da7796c48b24a894ea84fe6634dd48a9fa8ffc0G(MODEL.BILL bill)", "649be3e948540598645564c39e7c3e52F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.UPDATE(ACC);
            else
                return DAL_ACCOUNT_MYSQL.UPDATE(ACC);
        }

        /// <summary>
        /// This overload works by key and PARENT_ID instead of a whole model. It returns null when
        /// the gate refuses, and otherwise returns the chosen class's bool? result as given.
        /// </summary>
        public static bool? UPDATE(int acc_id_pk, int PARENT_ID)
        {
            #region security check

            if (MODEL.A5.a100("197cb5baaba845c2e283280ddafd4d9f2334eeebb06f9b6488e72db6df376cc6G(MODEL.BILL bill)", "e218c8cd04e5906c45cd6eae79a10b15F(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.UPDATE(acc_id_pk, PARENT_ID);
            else
                return DAL_ACCOUNT_MYSQL.UPDATE(acc_id_pk, PARENT_ID);
        }

        /// <summary>
        /// DELETE takes the whole ACCOUNT model rather than a key, and follows the same
        /// null-on-refusal rule as the other writes.
        /// </summary>
        public static int? DELETE(MODEL.ACCOUNT ACC)
        {
            #region security check

            if (MODEL.A5.a100("6428005bb49d98da5683bb8ef12c67235b60918e5d8db49ddc6ca4ae368c6164G(MODEL.BILL bill)", "a01c3817a2d2b8c3185a727deeeadd4bF(MODEL.BILL bill)") != 0)
                return null;

            #endregion
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.DELETE(ACC);
            else
                return DAL_ACCOUNT_MYSQL.DELETE(ACC);
        }

        /// <summary>
        /// Reads have no A5.a100 gate, and the returned model is whatever the chosen class builds.
        /// </summary>
        public static MODEL.ACCOUNT GET(int acc_id_pk)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.GET(acc_id_pk);
            else
                return DAL_ACCOUNT_MYSQL.GET(acc_id_pk);
        }

        /// <summary>
        /// Both the name and acc_id_pk are passed through unchanged, and the chosen class decides
        /// how they are compared.
        /// </summary>
        public static bool ACCOUNT_NAME_CHECK(string acc_name, int acc_id_pk)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.ACCOUNT_NAME_CHECK(acc_name, acc_id_pk);
            else
                return DAL_ACCOUNT_MYSQL.ACCOUNT_NAME_CHECK(acc_name, acc_id_pk);
        }

        /// <summary>
        /// condtions is handed on as raw text, so its syntax must suit whichever database
        /// connection_type selects.
        /// </summary>
        public static System.Data.DataTable GetAll(string condtions)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.GetAll(condtions);
            else
                return DAL_ACCOUNT_MYSQL.GetAll(condtions);

        }

        public static bool Is_Found(MODEL.ACCOUNT acc, string name)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.Is_Found(acc, name);
            else
                return DAL_ACCOUNT_MYSQL.Is_Found(acc, name);
        }

        public static System.Data.DataView Filter(string strFilter, System.Data.DataTable dt_out)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.Filter(strFilter, dt_out);
            else
                return DAL_ACCOUNT_MYSQL.Filter(strFilter, dt_out);
        }

        public static System.Data.DataTable Get_By_Number(int acc_number)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.Get_By_Number(acc_number);
            else
                return DAL_ACCOUNT_MYSQL.Get_By_Number(acc_number);

        }

        /// <summary>
        /// Unlike ADD, UPDATE and DELETE, Account_Merg has no A5.a100 gate. Its four condition
        /// strings and its date range go to the chosen class exactly as given.
        /// </summary>
        public static bool Account_Merg(int ACC_ID_destination,string cond1,
            string cond2,string cond3, string cond4, DateTime from_date,DateTime to_date)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.Account_Merg(ACC_ID_destination, cond1,cond2,cond3,cond4,from_date,to_date);
            else
                return DAL_ACCOUNT_MYSQL.Account_Merg(ACC_ID_destination, cond1,cond2,cond3,cond4,from_date,to_date);
        }

        public static System.Data.DataTable ACCOUNTS_IDENTICAL_GET(string ids)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_ACCOUNT_SQL.ACCOUNTS_IDENTICAL_GET(ids);
            else
                return DAL_ACCOUNT_MYSQL.ACCOUNTS_IDENTICAL_GET(ids);
        }
        /// <summary>
        /// Teachers and the student groups they teach (teacher_groups: teacher_acc_id,
        /// student_LIST_Group_Code, share_ratio), a teacher's account, and the share of a group's
        /// takings that is the teacher's.
        /// </summary>
        public static System.Data.DataTable ACCOUNT_GET_TEACHER_AND_GROUPS(string condition)
        {
            // The condition is appended after WHERE as raw SQL, so the caller must supply a
            // complete predicate. The same query text is sent whichever database is active.
            return DAL_GENERAL.select("SELECT * FROM teacher_groups WHERE " + condition);
        }
        /// <summary>
        /// Only connection_type 1 takes the ACC_ID query here; 0 and every other value take the
        /// ACCOUNT_ID_PK query, which also exposes ACCOUNT_NAME as ACC_NAME. As a result, callers
        /// can read ACC_NAME from either result.
        /// </summary>
        public static System.Data.DataTable teacher_ALL_Get(int acc_id)
        {
            // SQL Server keys its accounts by ACCOUNT_ID_PK and names them in ACCOUNT_NAME.
            return DAL_GENERAL.select_values(DAL_GENERAL.connection_type == 1 ? "SELECT * FROM ACCOUNT WHERE ACC_ID = @p0" : "SELECT *, ACCOUNT_NAME AS ACC_NAME FROM ACCOUNT WHERE ACCOUNT_ID_PK = @p0", acc_id);
        }
        public static decimal ACCOUNT_GET_SHAR_RATIO_BY_ID(int acc_id, int group_code)
        {
            // acc_id fills @p0 and group_code fills @p1. If several rows match, only the first row
            // returned is used.
            System.Data.DataTable dt = DAL_GENERAL.select_values("SELECT share_ratio FROM teacher_groups WHERE teacher_acc_id = @p0 AND student_LIST_Group_Code = @p1", acc_id, group_code);
            // When no row matches, the method returns 0 instead of throwing. For example, a
            // teacher 7 with no row for group 3 gets a share of 0.
            return dt.Rows.Count > 0 ? DAL_GENERAL.ConvertToDecimal(dt.Rows[0][0]) : 0;
        }
    }
}
