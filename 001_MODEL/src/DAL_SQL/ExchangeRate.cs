namespace DAL_SQL
{
    /// <summary>
    /// The rate a payment is taken at, and an amount at a rate.
    /// </summary>
    public static class ExchangeRate
    {
        public static decimal CURRENCY_VALUE_RATE = 1;
        public static decimal exchange_rate(decimal amount, decimal rate)
        {
            return amount * rate;
        }
    }
}
