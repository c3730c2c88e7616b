/*
 * Writes, reads and deletes rows of the setup_logs table through MySQL. LOG_ADD, LOGS_GET and
 * LOGS_DELETE each get a connection from DAL.DAL_GENERAL and close it in a finally block. LOG_ADD
 * sends one entry to the LOG_ADD stored procedure, LOGS_GET joins entries with system_users under
 * a caller-given condition, and LOGS_DELETE removes entries listed in a comma-separated id string.
 * Fill_LOGS and Entry_External_LOG turn an action on a table row into an entry and pass it to
 * LOG_ADD. Vou_name maps voucher type constants to display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MySql.Data.MySqlClient;

namespace DAL_MYSQL
{
    public class DAL_LOGS
    {
        public DAL_LOGS()
        {
        }
        /// <summary>
        /// Most parameters come from the entry. The exceptions are in_pc_name and in_entered_user,
        /// which are read from DAL_GENERAL's pc_name and Entered_user at call time, so they reflect
        /// the current machine and session rather than the entry. Any exception from execution is
        /// caught and dropped, so the caller gets no result either way.
        /// </summary>
        public static void LOG_ADD(MODEL.LOGS log)
        {
            MySqlConnection connection = (MySqlConnection)DAL.DAL_GENERAL.connection();
            DAL.DAL_GENERAL.open_connection(connection, DAL.DAL_GENERAL.str_connection_string);

            string commandtxt = "LOG_ADD";
            MySqlCommand command = (MySqlCommand)DAL.DAL_GENERAL.getcommand_log(commandtxt, connection);

            DAL.DAL_GENERAL.set_commandtype(command, CommandType.StoredProcedure);

            MySqlParameter in_user_machine_id = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_user_machine_id", log.user_machine_id);
            MySqlParameter in_user_id = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_user_id", log.user_id);
            DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_pc_name", DAL.DAL_GENERAL.pc_name);
            MySqlParameter in_entered_user = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_entered_user", DAL.DAL_GENERAL.Entered_user.usr_id);
            MySqlParameter in_kind = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_kind", log.kind);
            DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_description", log.description);
            MySqlParameter in_station_cd = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_station_cd", log.station_cd);



            try
            {
                DAL.DAL_GENERAL.open_connection(connection);
                DAL.DAL_GENERAL.cmExec(command);

            }
            catch (Exception)
            {
            }
            finally
            {
                DAL.DAL_GENERAL.close(connection);
            }
        }
        /// <summary>
        /// The date parameters are bound whatever cond holds, so cond may refer to in_s_date and
        /// in_d_date. Exceptions are rethrown to the caller after the connection is closed.
        /// </summary>
        public static DataTable LOGS_GET(MODEL.Parm p, String cond)
        {
            DataTable dt = new DataTable();
            MySqlConnection connection = (MySqlConnection)DAL.DAL_GENERAL.connection();
            DAL.DAL_GENERAL.open_connection(connection, DAL.DAL_GENERAL.str_connection_string);
            // cond is joined to the text after the join condition A.user_id = B.user_id, so it has
            // to continue the WHERE clause.
            String sqltxt = DAL.DAL_GENERAL.build_sql_string("SELECT n_id, str_user_machine_id, str_user_id,d_date_created, str_pc_name,  user_name, d_date_updated, station_cd,  kind, description FROM setup_logs A, system_users B WHERE A.user_id = B.user_id ", cond);
            try
            {
                DAL.DAL_GENERAL.open_connection(connection);
                MySqlCommand command = new MySqlCommand(sqltxt);
                DAL.DAL_GENERAL.SET_COMMANDTEXT(command, connection);
                MySqlParameter in_s_date  = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_s_date", p.s_date);
                MySqlParameter in_d_date  = DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), "in_d_date", p.d_date);
                MySqlDataAdapter da = DAL.DAL_GENERAL.make_adapter(command);
                DAL.DAL_GENERAL.adapter_data(da, dt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                DAL.DAL_GENERAL.close(connection);
            }
            return dt;
        }
        public static bool LOGS_DELETE(string ids)
        {
            bool ret = true;

            MySqlConnection connection = (MySqlConnection)DAL.DAL_GENERAL.connection();
            DAL.DAL_GENERAL.open_connection(connection, DAL.DAL_GENERAL.str_connection_string);

            try
            {
                DAL.DAL_GENERAL.open_connection(connection);
                // A null ids is treated as empty. RemoveEmptyEntries drops the blank pieces left
                // by ",," or a trailing comma.
                string[] id_values = (ids ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<string> id_names = new List<string>();
                for (int i = 0; i < id_values.Length; i++)
                {
                    // Names are built first so that index i pairs each placeholder with its value
                    // in the binding loop below.
                    id_names.Add("@in_id" + i);
                }
                String sqltxt = DAL.DAL_GENERAL.build_sql_string("DELETE FROM setup_logs WHERE n_id IN (", string.Join(",", id_names));
                sqltxt = DAL.DAL_GENERAL.build_sql_string(sqltxt, ")");
                MySqlCommand command = (MySqlCommand)DAL.DAL_GENERAL.getcommand_log(sqltxt, connection);
                DAL.DAL_GENERAL.set_commandtype(command, CommandType.Text);
                for (int i = 0; i < id_values.Length; i++)
                {
                    // Surrounding spaces and single quotes are stripped, so a quoted id such as
                    // '7' binds as 7.
                    DAL.DAL_GENERAL.add_parmtoCMD(DAL.DAL_GENERAL.get_parm(command), id_names[i], id_values[i].Trim(' ', '\''));
                }
                DAL.DAL_GENERAL.cmExec(command);
            }
            catch (Exception)
            {
                DAL.DAL_GENERAL.close(connection);
                ret = false;
            }
            finally
            {
                DAL.DAL_GENERAL.close(connection);
            }
            return ret;
        }
        /// <summary>
        /// A log entry of this user and computer (ip) of an action on a row of a table.
        /// </summary>
        public static MODEL.LOGS Fill_LOGS(string action, string table, string note, int id, string file, string ip)
        {
            // The record starts from DAL_GENERAL.Log_Record(), so fields not set here keep
            // whatever that supplies. The file argument goes to LOG_KIND and ip goes to
            // station_cd.
            MODEL.LOGS log = DAL.DAL_GENERAL.Log_Record();
            log.LOG_ACTION = action;
            log.ITEM_KIND = table;
            log.ITEM_ID = id;
            log.LOG_NOTES = note;
            log.LOG_KIND = file;
            log.station_cd = ip;
            return log;
        }
        /// <summary>
        /// Saves the entry: its table as its kind, its action, row, number and notes as its
        /// description.
        /// </summary>
        public static bool Entry_External_LOG(MODEL.LOGS log)
        {
            log.kind = log.ITEM_KIND;
            // Trim removes only the outer spaces. For example, action "Edit", row 42, number 5 and
            // empty notes give "Edit 42 5", while an empty middle part leaves a double space.
            log.description = (log.LOG_ACTION + " " + log.ITEM_ID + " " + log.log_no + " " + log.LOG_NOTES).Trim();
            LOG_ADD(log);
            // Always returns true, because LOG_ADD catches its own exceptions.
            return true;
        }
        public static bool Entry_External_LOG(string action, string table, string note, int id, string file, string ip)
        {
            return Entry_External_LOG(Fill_LOGS(action, table, note, id, file, ip));
        }
        /// <summary>
        /// Any type not listed returns an empty string.
        /// </summary>
        public static string Vou_name(int deb_type)
        {
            switch (deb_type)
            {
                case DAL.DAL_GENERAL.st_Journal_Voucher: return "Journal voucher";
                case DAL.DAL_GENERAL.st_Debit_Voucher: return "Debit voucher";
                case DAL.DAL_GENERAL.st_Receipt_Voucher: return "Receipt voucher";
                case DAL.DAL_GENERAL.st_Payment_Voucher: return "Payment voucher";
                default: return "";
            }
        }
    }
}
