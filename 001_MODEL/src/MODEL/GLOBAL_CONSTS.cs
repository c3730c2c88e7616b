using System;
using System.Globalization;

namespace MODEL
{
    /// <summary>
    /// Result codes, account kinds and number helpers of the MySQL account back end.
    /// </summary>
    public static class GLOBAL_CONSTS
    {
        public const int SQL_SET = 0;
        public const int SQL_VALID = 1;
        public const int SQL_ERROR = -1;
        public const int SQL_DUPLICATED = -2;
        public const int SQL_RERENCED = -3;
        public const int SQL_NOTEMPTY = -4;
        /// <summary>
        /// The id of an account not saved yet, checked against every account.
        /// </summary>
        public const int ID_TO_MODIFY_ALL = -1;
        public const int ACCOUNT_TYPE_MAIN = 100;
        public const int ACCOUNT_TYPE_MENU = 101;
        public const int ACCOUNT_TYPE_NORMAL = 102;
        /// <summary>
        /// The main currency, whose balances open the per-currency account list.
        /// </summary>
        public const int ACCOUNT_CUR_ID_M1_OR_NORMAL = 1;
        public enum ADVANCED_SEARCH_CONDITIONS { NONE = 0 }

        public static decimal str_to_decimal(string value)
        {
            decimal result;
            return decimal.TryParse(value, out result) ? result : 0;
        }
        /// <summary>
        /// The factor that turns an amount of the currency into the main currency, and the text
        /// that follows it in the select.
        /// </summary>
        public static string[] BALANCE_SYNC_DECLARE_CONDITION(int CUR_ID, decimal CUR_DR_PRICE)
        {
            return new string[] { "*" + CUR_DR_PRICE.ToString(CultureInfo.InvariantCulture), "" };
        }
        public static int decimal_to_show(SETTING_GENERAL settings)
        {
            return settings.DECIMAL_PLACES;
        }
        public static string amount_format(decimal amount, int decimal_places)
        {
            return amount.ToString("N" + decimal_places);
        }
    }
}
