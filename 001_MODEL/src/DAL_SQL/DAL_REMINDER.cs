/*
 * Stores and reads reminder records in SQL Server, plus one helper that filters an already-loaded
 * table in memory. Add, update and delete each open their own connection from
 * DAL_GENERAL.str_connection_string, run one command inside a transaction, and commit or roll
 * back. Add and update also stamp the createdBy column with the id of DAL_GENERAL.Entered_user, so
 * that user must be set first. The read methods go through DAL_GENERAL.select against
 * Reminder_view. The DataTable from Reminder_All_Get can then be narrowed by Reminder_Filter
 * without another query.
 */
using System;
using System.Linq;
using DAL;
using System.Data.SqlClient;
using System.Data;
using MODEL;
using System.Windows.Forms;

namespace DAL_SQL
{
    /// <summary>
    /// Holds no state, and every operation is a static method, so callers need no instance.
    /// </summary>
    public class DAL_REMINDER
    {
        public DAL_REMINDER()
        {
        }
        /// <summary>
        /// Returns the affected row count, which is 1 for a single insert, or -1 when a
        /// SqlException causes a rollback. Exceptions of other types are not caught here.
        /// </summary>
        public static int Reminder_Add(MODEL.REMINDER rem)
        {
            int AllRows = 0;

            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;

            con.Open();
            SqlTransaction tr = con.BeginTransaction();

            
            try
            {
                string strCMD = @"insert into REMINDERS (personID,Description,rem_date,status,uitbetaling,createdBy,rem_todayDate)
                values(@personID,@Description,@rem_date,@status,@uitbetaling,@createdBy,@rem_todayDate)";

                SqlCommand cmd = new SqlCommand(strCMD, con, tr);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlParameter par1 = cmd.Parameters.AddWithValue(@"@personID", rem.REM_Per_ID);
                SqlParameter par2 = cmd.Parameters.AddWithValue(@"@Description", rem.rem_description);
                SqlParameter par3 = cmd.Parameters.AddWithValue(@"@rem_date", rem.rem_date);
                cmd.Parameters.AddWithValue(@"@status", rem.REM_Status);
                SqlParameter par5 = cmd.Parameters.AddWithValue(@"@uitbetaling", rem.REM_Uitbetaling);
                // createdBy is sent as text, the string form of the numeric user id.
                cmd.Parameters.AddWithValue(@"@createdBy", Convert.ToString(DAL_GENERAL.Entered_user.usr_id));
                cmd.Parameters.AddWithValue(@"@rem_todayDate", rem.REM_Todaydate);

                AllRows = cmd.ExecuteNonQuery();
                // The insert only becomes visible once this commit runs; the finally block then
                // closes the connection.
                tr.Commit();
            }
            catch(SqlException ex)
            {
                tr.Rollback();
                con.Close();
                AllRows = -1;
            }
            finally{
                con.Close();
            }
            return AllRows;
        }
        /// <summary>
        /// Returns true only after the commit succeeds. The rem_todayDate column is not part of the
        /// SET list, so its stored value is left unchanged.
        /// </summary>
        public static bool Reminder_update(MODEL.REMINDER rem)
        {
            bool rvalue = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;

            con.Open();
            SqlTransaction tr = con.BeginTransaction();

            try
            {
                string strCMD = @"update REMINDERS 
                set remID=@remID, personID=@personID, Description=@Description, 
                rem_date=@rem_date, status=@status, uitbetaling=@uitbetaling,
                createdBy=@createdBy 
                where remID=@remID";

                SqlCommand cmd = new SqlCommand(strCMD, con, tr);
                cmd.CommandType = System.Data.CommandType.Text;
                // Parameters here are given explicit SQL types, unlike the insert, so each value
                // is converted to Int, NVarChar, Date, Money or VarChar before it is sent.
                SqlParameter par1 = cmd.Parameters.Add(@"@remID", SqlDbType.Int);
                par1.Value = rem.rem_id;
                SqlParameter par2 = cmd.Parameters.Add(@"@personID", SqlDbType.Int);
                par2.Value = rem.REM_Per_ID;
                SqlParameter par3 = cmd.Parameters.Add(@"@Description", SqlDbType.NVarChar);
                par3.Value = rem.rem_description;
                SqlParameter par4 = cmd.Parameters.Add(@"@rem_date", SqlDbType.Date);
                par4.Value = rem.rem_date;
                SqlParameter par5 = cmd.Parameters.Add(@"@status", SqlDbType.Int);
                par5.Value = rem.REM_Status;
                SqlParameter par6 = cmd.Parameters.Add(@"@uitbetaling", SqlDbType.Money);
                par6.Value = rem.REM_Uitbetaling;
                SqlParameter par7 = cmd.Parameters.Add(@"@createdBy", SqlDbType.VarChar);
                par7.Value = Convert.ToString(DAL_GENERAL.Entered_user.usr_id);
                SqlParameter par8 = cmd.Parameters.Add("@Save_Points", SqlDbType.Int);
                par8.Value = rem.REM_Save_Points;

                cmd.ExecuteNonQuery();
                tr.Commit();
                rvalue = true;
                

            }
            catch (SqlException ex)
            {
                tr.Rollback();
                con.Close();
                rvalue = false;
            }
            finally
            {
                con.Close();
            }


            return rvalue;

        }
        //delete reminder
        public static bool Reminder_Delete(int rem_id)
        {
            bool rvalue = false;
            SqlConnection con = new SqlConnection();
            con.ConnectionString = DAL_GENERAL.str_connection_string;

            con.Open();
            SqlTransaction tr = con.BeginTransaction();

            try
            {
                // The id is written straight into the command text in place of the first
                // occurrence of @remID. For example, 42 gives "delete from REMINDERS where remID =
                // 42".
                string strCMD = DataProvider.ReplaceFirst(@"delete from REMINDERS where remID = @remID", "@remID", rem_id.ToString());                
                SqlCommand cmd = new SqlCommand(strCMD, con, tr);
                cmd.CommandType = System.Data.CommandType.Text;

                int n = cmd.ExecuteNonQuery();
                tr.Commit();
                rvalue = true;

            }
            catch (Exception ex)
            {
                tr.Rollback();
                rvalue = false;
            }
            finally
            {
                con.Close();
            }
            return rvalue;

        }
        //function Reminder_Get
        //Get details by reminder id all details and return in reminder model
        public static MODEL.REMINDER Reminder_Get(int rem_id)
        {
            string strQuery = "select * from Reminder_view where remID = " + rem_id.ToString();

            MODEL.REMINDER rem = new REMINDER();
            rem.REM_TR_Click = 0;
            DataTable dt = DAL_GENERAL.select(strQuery);

            foreach(DataRow row in dt.Rows)
            {
                // TR_Click, nummer and Save_Points are converted with Convert.ToInt16, which
                // throws an OverflowException for values outside the short range.
                rem.REM_TR_Click = Convert.ToInt16(DAL_GENERAL.CheckNull(row["TR_Click"]));
                rem.rem_id = Convert.ToInt32(DAL_GENERAL.CheckNull(row["remID"]));
                rem.REM_Per_ID = Convert.ToInt32(DAL_GENERAL.CheckNull(row["personID"]));
                rem.REM_Nummer = Convert.ToInt16(DAL_GENERAL.CheckNull(row["nummer"]));
                rem.rem_date = Convert.ToDateTime(DAL_GENERAL.CheckNull(row["rem_date"]));
                rem.REM_Todaydate = Convert.ToDateTime(DAL_GENERAL.CheckNull(row["rem_todayDate"]));
                rem.rem_description = Convert.ToString(DAL_GENERAL.CheckNull(row["Description"]));
                rem.REM_Uitbetaling = Convert.ToDecimal(DAL_GENERAL.CheckNull(row["uitbetaling"]));
                rem.REM_Save_Points = Convert.ToInt16(DAL_GENERAL.CheckNull(row["Save_Points"]));


            }

            return rem;
        }
        /// <summary>
        /// cond is placed between the view name and the ORDER BY, so it must be either empty or a
        /// complete clause such as "where personID = 5". Rows always come back in ascending
        /// rem_date order.
        /// </summary>
        public static DataTable Reminder_All_Get(string cond)
        {
            string strQuery = "select * from Reminder_view " + cond + " order by rem_date";

            DataTable dt = DAL_GENERAL.select(strQuery);
            return dt;

        }

        /// <summary>
        /// Filters and sorts in memory, so dt_out must have id, DOB and rem_date columns. strFilter
        /// must include its own quotes and wildcards. For example, "'%12%'" builds the filter
        /// "[id]LIKE'%12%' OR  [DOB]LIKE'%12%'".
        /// </summary>
        public static DataView Reminder_Filter(string strFilter,DataTable dt_out)
        {
            try
            {
                
                return new DataView(dt_out, "[id]LIKE" + strFilter + " OR  [DOB]LIKE" + strFilter + 
                         "", " rem_date", DataViewRowState.CurrentRows);
            }
            catch (SqlException ex)
            {
                throw ex;
            }
        }


    }
}
