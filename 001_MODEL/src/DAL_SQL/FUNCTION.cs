namespace DAL_SQL
{
    public static class FUNCTION
    {
        /// <summary>
        /// A column's value as a number; 0 when it is null.
        /// </summary>
        public static double convertFloat(object value)
        {
            return value == null || value == System.DBNull.Value ? 0 : System.Convert.ToDouble(value);
        }
    }
}
