using System.Data;

namespace DAL
{
    /// <summary>
    /// A cost center by its id (cntr_id, cntr_name).
    /// </summary>
    public static class DAL_MASTER
    {
        public static DataTable CNTR_Get_By_ID(int cntr_id)
        {
            return DAL_GENERAL.select_values("SELECT * FROM cost_center WHERE cntr_id = @p0", cntr_id);
        }
    }
}
