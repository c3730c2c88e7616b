/*
 * Routes user operations (the user check, password change, add, update, delete, get, offer and
 * layout updates) to DAL_SQL.DAL_USER when DAL_GENERAL.connection_type is 0 and to
 * DAL_MYSQL.DAL_USER otherwise. DAL_Filter_User is the one method that never reaches a backend. It
 * builds a sorted, filtered view over a DataTable the caller already holds, such as the one GetAll
 * returns.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace DAL
{
    public class DAL_USER
    {
        public DAL_USER() { }

        /// <summary>
        /// Returns the backend's DataTable unchanged, and which rows count as a match is decided
        /// there.
        /// </summary>
        public static DataTable CheckUser(global::MODEL.USER usr)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.CheckUser(usr);
            else
                return DAL_MYSQL.DAL_USER.CheckUser(usr);
        }
        /// <summary>
        /// The new password travels beside the usr object rather than inside it.
        /// </summary>
        public static bool UpdatePassword(global::MODEL.USER usr, string new_password)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.UpdatePassword(usr, new_password);
            else
                return DAL_MYSQL.DAL_USER.UpdatePassword(usr, new_password);
        }
        public static bool Update_Offer(int ofr_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.Update_Offer(ofr_id);
            else
                return DAL_MYSQL.DAL_USER.Update_Offer(ofr_id);
        }
        public static int ADD(global::MODEL.USER usr)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.ADD(usr);
            else
                return DAL_MYSQL.DAL_USER.ADD(usr);
        }
        public static bool Update(global::MODEL.USER usr)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.Update(usr);
            else
                return DAL_MYSQL.DAL_USER.Update(usr);
        }
        public static bool Delete(int usr_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.Delete(usr_id);
            else
                return DAL_MYSQL.DAL_USER.Delete(usr_id);
        }
        public static global::MODEL.USER Get(int usr_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.Get(usr_id);
            else
                return DAL_MYSQL.DAL_USER.Get(usr_id);
        }
        public static DataTable GetAll()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.GetAll();
            else
                return DAL_MYSQL.DAL_USER.GetAll();
        }

        /// <summary>
        /// The view stays bound to dt_usr, so later edits to that table show through it. With the
        /// default case-insensitive DataTable, the filter an keeps both Dan and Anna. Only
        /// MySqlException is caught and rethrown; errors raised by DataView itself, such as a
        /// missing usr_name column, are other types and pass out untouched.
        /// </summary>
        public static DataView DAL_Filter_User(string strFilter, DataTable dt_usr)
        {
            try
            {
                // A null filter becomes empty, so the pattern is '%%' and every row with a
                // usr_name passes. Doubling single quotes keeps the text inside the RowFilter
                // literal, for example O'Neil becomes O''Neil.
                string safeFilter = DAL_GENERAL.Like_Text(strFilter);
                // Rows are sorted by usr_name, and CurrentRows leaves out rows marked deleted in
                // dt_usr.
                DataView dv_usr = new DataView(dt_usr, "[usr_name] LIKE '%" + safeFilter + "%'", "usr_name", DataViewRowState.CurrentRows);
                return dv_usr;
            }
            catch (MySqlException error)
            {
                throw error;
            }
        }
        /// <summary>
        /// Takes no arguments, so what gets written is decided entirely by the backend.
        /// </summary>
        public static bool Update_setting_layout_and_condtion()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_USER.Update_setting_layout_and_condtion();
            else
                return DAL_MYSQL.DAL_USER.Update_setting_layout_and_condtion();
        }
    }
}
