/*
 * Holds a signed-in user's identity, permission and form-mapping tables as plain properties; the
 * tables stay null until assigned, and Get_U_id returns usr_id as stored.
 */
using System.Data;

namespace MODEL
{
    public class USER
    {
        public int usr_id { get; set; }
        public string usr_name { get; set; }
        public string usr_password { get; set; }
        /// <summary>
        /// No permission check is done here, so readers must handle a null table.
        /// </summary>
        public DataTable dt_permissions { get; set; }
        public string panels { get; set; }
        public int ofr_id { get; set; } // مكتب الشركة
        public string USR_CODE { get; set; }
        public string USR_HIRARCHY { get; set; }
        public int USR_OFFER { get; set; }
        public DataTable USR_CHART_DETAILS_TABLE { get; set; }
        public DataTable USR_CHART_REMOTE_TABLE { get; set; }
        public DataTable DTL_USER_FORM_MAPPING { get; set; }
        public int DISABLE_FORM { get; set; }
        public int Get_U_id() { return usr_id; }
    }
}
