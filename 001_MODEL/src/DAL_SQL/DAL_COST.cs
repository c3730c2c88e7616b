using System;
using System.Data;

namespace DAL_SQL
{
    /// <summary>
    /// Item balances and costs at a date: the query given runs with the date bound to @_Date_From,
    /// on this database or on the linked server.
    /// </summary>
    public class DAL_COST
    {
        public static DataTable get_cost(string sql, DateTime to_date)
        {
            return DAL.DAL_GENERAL.select(sql, to_date);
        }
        public static DataTable get_cost_link(string sql, DateTime to_date)
        {
            return DAL.DAL_GENERAL.select_link(sql, to_date);
        }
    }
}
