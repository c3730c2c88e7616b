/*
 * Forwards every settings call for forms, accounts, general values and restaurant options to one
 * of two backend classes chosen by DAL_GENERAL.connection_type: 0 selects DAL_SQL.DAL_SETTING and
 * any other value selects DAL_MYSQL.DAL_SETTING. The choice is read again on each call, so a
 * change to connection_type switches later calls with no rebuild. No method here keeps state or
 * alters its arguments, and results and exceptions come straight from the chosen backend.
 * Setting_Update alone adds a condition of its own before it dispatches.
 */
using MySql.Data.MySqlClient;
using System.Data;

namespace DAL
{
    /// <summary>
    /// Every member that does work is static, so an instance made with the empty constructor
    /// carries nothing.
    /// </summary>
    public class DAL_SETTING
    {
        public DAL_SETTING() { }

        //ADD settings for window
        public static int Setting_Form_Add(global::MODEL.SETTING_FORM set)
        {
            // The int from the backend is handed back unchanged, and its meaning is set there.
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Form_Add(set);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Form_Add(set);
        }
        public static bool Setting_Form_Update(global::MODEL.SETTING_FORM set)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Form_Update(set);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Form_Update(set);
        }
        /// <summary>
        /// This overload takes the field values and the form name as separate strings instead of a
        /// SETTING_FORM object, and passes all three to the backend in the same order.
        /// </summary>
        public static bool Setting_Form_Update(string fld_visible, string fld_display,string form_name)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Form_Update(fld_visible, fld_display,form_name);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Form_Update(fld_visible, fld_display,form_name);
        }
        /// <summary>
        /// The two Setting_Form_Get overloads look up one form, this one by a kind string and the
        /// next by a numeric id.
        /// </summary>
        public static global::MODEL.SETTING_FORM Setting_Form_Get(string form_kind)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Form_Get(form_kind);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Form_Get(form_kind);
        }
        public static global::MODEL.SETTING_FORM Setting_Form_Get(int form_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Form_Get(form_id);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Form_Get(form_id);
        }
        public static DataTable Setting_Forms_All_Get(string kind)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Forms_All_Get(kind);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Forms_All_Get(kind);
        }
        /// <summary>
        /// Unlike the update methods, this returns a string from the backend rather than a bool.
        /// </summary>
        public static string Setting_Forms_Is_Used(int form_id)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Forms_Is_Used(form_id);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Forms_Is_Used(form_id);
        }
        public static bool Setting_Update()
        {
            // Only an exact empty ST.version_name reaches the backend. Any other value returns
            // true with no database call, null included, because null == "" is false and the test
            // then yields 0.
            if ((ST.version_name == ""? 1: 0) == 0)
            {
                    return true;
            }
            else
            {
                if (DAL_GENERAL.connection_type == 0)
                    return DAL_SQL.DAL_SETTING.Setting_Update();
                else
                    return DAL_MYSQL.DAL_SETTING.Setting_Update();
            }

        }
        public static bool Setting_Accourt_Equal_Update(int accourt)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Accourt_Equal_Update(accourt);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Accourt_Equal_Update(accourt);
        }
        public static bool Setting_Accourt_Currency_Update(int accourt)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Accourt_Currency_Update(accourt);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Accourt_Currency_Update(accourt);
        }
        public static bool Setting_Accourt_Quntity_Update(int accourt)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Accourt_Quntity_Update(accourt);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Accourt_Quntity_Update(accourt);
        }
        /// <summary>
        /// The return type is void, so nothing read by the backend comes back through this method.
        /// </summary>
        public static void Setting_General_Get()
        {
            if (DAL_GENERAL.connection_type == 0)
                DAL_SQL.DAL_SETTING.Setting_General_Get();
            else
                DAL_MYSQL.DAL_SETTING.Setting_General_Get();
        }
        public static bool Setting_Resturant_Update()
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Resturant_Update();
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Resturant_Update();
        }
        /// <summary>
        /// This overload differs only in forwarding the caller's DataTable to the backend's
        /// matching overload.
        /// </summary>
        public static bool Setting_Resturant_Update(DataTable dt_permission)
        {
            if (DAL_GENERAL.connection_type == 0)
                return DAL_SQL.DAL_SETTING.Setting_Resturant_Update(dt_permission);
            else
                return DAL_MYSQL.DAL_SETTING.Setting_Resturant_Update(dt_permission);
        }
    }
}
