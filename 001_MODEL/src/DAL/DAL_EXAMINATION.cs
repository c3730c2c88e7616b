using System.Data;

namespace DAL
{
    /// <summary>
    /// The total of the exams registered in a period, of one type or, for type "0", of all.
    /// </summary>
    public static class DAL_EXAMINATION
    {
        public static DataTable EXAM_REGISTER_Get_Total(object from, object to, string exm_type)
        {
            return DAL_GENERAL.select_values("SELECT COALESCE(SUM(exm_exam_value), 0) AS exm_exam_value FROM exam_register" +
                " WHERE exm_date BETWEEN @p0 AND @p1 AND (@p2 = '0' OR exm_type = @p2)", from, to, exm_type);
        }
    }
}
