/*
 * Saves and reads rows of the `reminders` MySQL table through the DAL_GENERAL helpers. Add, update
 * and delete each open their own connection from DAL_GENERAL's connection string. Each then runs
 * one command inside a transaction, commits on success and rolls back in the catch. Reads go
 * through DAL_GENERAL.select, either into a REMINDER for one id or into a DataTable for a
 * caller-supplied condition. Reminder_Filter can then narrow that table in memory with a DataView.
 */
using DAL;
using System;
using System.Linq;
using MODEL;
using System.Data;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DAL_MYSQL
{
    /// <summary>
    /// Holds only static methods; the public constructor does nothing.
    /// </summary>
    public class DAL_REMINDER
    {


        public DAL_REMINDER()
        {
        }
        /// <summary>
        /// Inserts rem and returns the new row's auto-increment id, or 0 on a MySqlException.
        /// Opening the connection and starting the transaction happen before the try, so failures
        /// there reach the caller instead of returning 0.
        /// </summary>
        public static int Reminder_Add(REMINDER rem)

        {
            // The starting 1 is replaced on each path that returns: by the inserted id, or by 0 in
            // the catch.
            int returnValue = 1;

            MySqlConnection Mysql = DAL_GENERAL.getConnectionObject();
            Mysql.ConnectionString = DAL_GENERAL.str_connection_string;
            Mysql.Open();
            MySqlTransaction Mytrans = Mysql.BeginTransaction();
            try
            {

                string Str_CommandText = "INSERT INTO `reminders`( `r_date`, `r_time`, `description`, `disease`, `mobile`, `created_by`, `msg`)VALUES (@r_date,@r_time,@description,@disease,@mobile,@created_by,@msg)";
                MySqlCommand Mycommand = DAL_GENERAL.getCommandObject(Str_CommandText, Mysql, Mytrans);
                MySqlParameterCollection MysqlParameterCollection =
                DAL_GENERAL.setCommandType(Mycommand, CommandType.Text).Parameters;


                MySqlParameter MysqlParameter_r_date = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@r_date", rem.rem_date);


                MySqlParameter MysqlParameter_r_time = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@r_time", rem.R_time);


                MySqlParameter MysqlParameter_description = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@description", rem.rem_description);


                DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@disease", rem.Disease);


                MySqlParameter MysqlParameter_mobile = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@mobile", rem.Mobile);


                // created_by is the text form of the logged-in user's id, so
                // DAL_GENERAL.Entered_user must be assigned before adding. Reminder_Get reads this
                // column back with Convert.ToInt32.
                MySqlParameter MysqlParameter_created_by = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@created_by", DAL_GENERAL.Entered_user.usr_id.ToString());



                MySqlParameter MysqlParameter_msg = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@msg", rem.Msg);

                int rowsAfftected = DAL_GENERAL.executeNonQuery(Mycommand);
                // LastInsertedId is read from the command that did the insert, before commit, and
                // narrowed from long to int.
                returnValue = (int)Mycommand.LastInsertedId;

                DAL_GENERAL.CommitTransaction(Mytrans);
                


            }
            catch (MySqlException ex)
            {
                DAL_GENERAL.RollBackTransaction(Mytrans);
                DAL_GENERAL.closeConnection(Mysql);
                returnValue = 0;
            }

            finally
            {
                DAL_GENERAL.closeConnection(Mysql);

            }
            return returnValue;
        }

        /// <summary>
        /// Overwrites the editable columns of the row whose r_id equals rem.rem_id; created_by and
        /// created_on are left unchanged. It returns true even when no row matches, because the
        /// affected-row count is not checked, and false only on a MySqlException.
        /// </summary>
        public static bool Reminder_update(REMINDER rem)
        {

            bool returnvalue = true;

            MySqlConnection Mysql = DAL_GENERAL.getConnectionObject();
            Mysql.ConnectionString = DAL_GENERAL.str_connection_string;
            Mysql.Open();
            MySqlTransaction Mytrans = Mysql.BeginTransaction();
            try
            {

                string Str_CommandText = "UPDATE `reminders` SET `r_date`=@r_date,`r_time`=@r_time,`description`=@description,`disease`=@disease,`mobile`=@mobile,`msg`=@msg WHERE `r_id`=@r_id ";
                MySqlCommand Mycommand = DAL_GENERAL.getCommandObject(Str_CommandText, Mysql, Mytrans);
                MySqlParameterCollection MysqlParameterCollection =
                DAL_GENERAL.setCommandType(Mycommand, CommandType.Text).Parameters;


                DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@r_date", rem.rem_date);


                MySqlParameter MysqlParameter_r_time = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@r_time", rem.R_time);


                MySqlParameter MysqlParameter_description = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@description", rem.rem_description);


                MySqlParameter MysqlParameter_disease = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@disease", rem.Disease);


                MySqlParameter MysqlParameter_mobile = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@mobile", rem.Mobile);


                MySqlParameter MysqlParameter_msg = DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@msg", rem.Msg);


                DAL_GENERAL.getParameterObject(MysqlParameterCollection, "@r_id", rem.rem_id);

                DAL_GENERAL.executeNonQuery(Mycommand);


                DAL_GENERAL.CommitTransaction(Mytrans);

            }
            catch (MySqlException s_ex)
            {
                DAL_GENERAL.RollBackTransaction(Mytrans);
                DAL_GENERAL.closeConnection(Mysql);
                returnvalue = false;
            }

            finally
            {
                DAL_GENERAL.closeConnection(Mysql);

            }
            return returnvalue;
        }

        /// <summary>
        /// Deletes the reminder with the given id. Here the catch takes any Exception, so a failure
        /// after the transaction starts rolls back and returns false. A nonexistent id still
        /// returns true.
        /// </summary>
        public static bool Reminder_Delete(int rem_id)
        {
            
            bool returnvalue = true;
            MySqlConnection Mysql = DAL_GENERAL.getConnectionObject();
            Mysql.ConnectionString = DAL_GENERAL.str_connection_string;
            Mysql.Open();
            MySqlTransaction Mytrans = Mysql.BeginTransaction();
            try
            {
                string Str_CommandText = "DELETE FROM reminders WHERE r_id =" + rem_id;
                MySqlCommand Mycommand = DAL_GENERAL.getCommandObject(Str_CommandText, Mysql, Mytrans);
                DAL_GENERAL.setCommandType(Mycommand, CommandType.Text);
                DAL_GENERAL.executeNonQuery(Mycommand);
                DAL_GENERAL.CommitTransaction(Mytrans);

            }
            catch (Exception S_ex)
            {
                DAL_GENERAL.RollBackTransaction(Mytrans);
                returnvalue = false;
            }
            finally
            {
                DAL_GENERAL.closeConnection(Mysql);

            }
            return returnvalue;
        }

        /// <summary>
        /// Loads one reminder by id. If no row matches, the returned object keeps rem_id 0, which
        /// marks not found. If several rows came back, each would overwrite the same fields and the
        /// last would win.
        /// </summary>
        public static REMINDER Reminder_Get(int rem_id)
        {

            string get_rem = "SELECT * FROM reminders WHERE r_id = " + rem_id;
            REMINDER rem = new REMINDER();
            rem.rem_id = 0;
            DataTable dt = DAL.DAL_GENERAL.select(get_rem);
            foreach (DataRow dr in dt.Rows)
            {


                rem.rem_id = Convert.ToInt32(dr["r_id"].ToString());
                rem.rem_date = Convert.ToDateTime(dr["r_date"].ToString());
                rem.R_time = Convert.ToDateTime(dr["r_time"].ToString());
                rem.rem_description = Convert.ToString(dr["description"].ToString());
                rem.Disease = Convert.ToString(dr["disease"].ToString());
                // Mobile is a char, so Convert.ToChar throws unless the column's text is exactly
                // one character: "Y" converts, "YN" fails.
                rem.Mobile = Convert.ToChar(dr["mobile"].ToString());
                rem.rem_create_date = Convert.ToDateTime(dr["created_on"].ToString());
                rem.Msg = Convert.ToString(dr["msg"].ToString());
                rem.usr_id = Convert.ToInt32(dr["created_by"].ToString());


            }

            return rem;
        }

        /// <summary>
        /// cond is placed between the table name and ORDER BY, so it must be empty or a complete
        /// clause beginning with WHERE. Rows come back with the latest r_date first.
        /// </summary>
        public static DataTable Reminder_All_Get(string cond)

        {
            string get_all_Reminder = "Select * from reminders " + cond + " order by r_date desc";
            DataTable dt = DAL.DAL_GENERAL.select(get_all_Reminder);
            return dt;
        }

        /// <summary>
        /// Builds a view over dt_out that keeps current rows whose r_id as text equals strFilter
        /// exactly, or whose description matches strFilter as a LIKE pattern. The view is sorted by
        /// description. With strFilter "12", a row with r_id 12 matches, but a description matches
        /// only if it is exactly "12" unless the caller adds wildcards such as "%12%".
        /// </summary>
        public static DataView Reminder_Filter(string strFilter, DataTable dt_out)
        {
            DataView dv = null;
            try
            {
                dv = new DataView(dt_out, " Convert(r_id, 'System.String') ='" + strFilter +
                    "'OR description like '" + strFilter + "'", "description", DataViewRowState.CurrentRows);
                
            }
            catch (MySqlException s_ex)
            {
                throw s_ex;
            }

            return dv;

        }
    }
}
