using System.Data;

namespace DAL_SQL
{
    /// <summary>
    /// The signed-in user's form list, layout conditions and licence rows, loaded by DAL_USER.Get
    /// and written back by DAL_USER.Update_setting_layout_and_condtion.
    /// </summary>
    public static class SettingsFormParams
    {
        public static DataTable dt_user_form_list { get; set; }
        public static DataTable dt_user_layout_conditions { get; set; }
        public static DataTable dt_license_master { get; set; }
    }
}
