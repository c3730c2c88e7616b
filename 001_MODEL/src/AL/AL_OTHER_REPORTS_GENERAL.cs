using System;
using System.Data;

namespace AL_OTHER_REPORTS
{
    public class AL_OTHER_REPORTS_GENERAL
    {
        /// <summary>
        /// The balance of items at a date. Given a whole query, runs it with the date bound to
        /// @_Date_From; given a condition on MAT_ID_FK, gives one row (MAT_ID_FK, BALANCE) of what
        /// was bought less what was sold up to the date, MAT_ID_FK null when nothing was.
        /// </summary>
        public static DataTable MATERIAL_BALANCE_AT_DATE_FROM_STORE(string condition, DateTime to_date)
        {
            if (condition.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                return DAL.DAL_GENERAL.select(condition, to_date);
            return DAL.DAL_GENERAL.select("SELECT MAX(MAT_ID_FK) AS MAT_ID_FK, SUM(QTY) AS BALANCE FROM (SELECT MAT_ID_FK, BILL_DATE, MAT_QTY_SMALL AS QTY FROM mat_puch" +
                " UNION ALL SELECT MAT_ID_FK, BILL_DATE, -MAT_QTY_SMALL FROM mat_sale) T WHERE " + condition + " AND BILL_DATE <= @_Date_From", to_date);
        }
    }
}
