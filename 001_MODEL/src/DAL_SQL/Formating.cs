namespace DAL_SQL
{
    public static class Formating
    {
        /// <summary>
        /// A number from its text; 0 when the text holds none.
        /// </summary>
        public static decimal StoD(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : 0;
        }
    }
}
