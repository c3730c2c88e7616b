using System.Data;

namespace DAL
{
    /// <summary>
    /// Table names the voucher and material layouts bind to, and the company's details that a
    /// print carries in its Setting table, from the restaurant settings of the back end in use.
    /// </summary>
    public static class DAL_REPORT_DESIGN
    {
        public const string DEB_REPORT_ADD_ACC_TABLE_NAME = "Added_Accounts";
        public const string report_head_Material_TableName = "Material_Head";
        public const string REPORT_Material_TABLENAME = "Material";
        public const int COL_RESTURANT_SETTING_REPORT_ID = 1;
        public static void GET_SETTING_DATA_REPORT(DataSet ds, int report_id)
        {
            DataTable dt = DAL_GENERAL.select(DAL_GENERAL.connection_type == 1 ? "SELECT COMPANY_NAME, COMPANY_ADDRESS, COMPANY_PHONE FROM setting_resturant" : "SELECT * FROM SRP_Setting_Resturant");
            dt.TableName = "Setting";
            ds.Tables.Add(dt);
        }
    }
}
