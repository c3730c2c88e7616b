using System.Data;

namespace MODEL
{
    public class USER
    {
        public int usr_id { get; set; }
        public string usr_name { get; set; }
        public string usr_password { get; set; }
        /// <summary>
        /// Permissions arrive as a DataTable and stay null until assigned.
        /// </summary>
        public DataTable dt_permissions { get; set; }
        public string panels { get; set; }
        public int ofr_id { get; set; } // مكتب الشركة
    }
}
