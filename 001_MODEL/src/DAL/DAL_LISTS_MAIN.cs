using System.Data;

namespace DAL
{
    /// <summary>
    /// The items of a list, by the code the list is related to (rel_code, rep_name).
    /// </summary>
    public static class DAL_LISTS_MAIN
    {
        public static DataTable LIST_ITEMS_Get_By_REL_CODE_t_And_D(string rel_code)
        {
            return DAL_GENERAL.select_values("SELECT * FROM list_items WHERE rel_code = @p0", rel_code);
        }
    }
}
