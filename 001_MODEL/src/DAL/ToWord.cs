using System.Globalization;
using Humanizer;

namespace DAL
{
    /// <summary>
    /// An amount written out in Arabic words, whole part then hundredths, followed by its
    /// currency's name.
    /// </summary>
    public class ToWord
    {
        public string Word { get; set; }
        public static ToWord ConvertNumberToArabic(decimal amount, string currency)
        {
            CultureInfo ar = new CultureInfo("ar");
            long whole = (long)decimal.Truncate(amount);
            long hundredths = (long)decimal.Truncate((amount - whole) * 100);
            string word = whole.ToWords(ar);
            if (hundredths != 0) word += " فاصلة " + System.Math.Abs(hundredths).ToWords(ar);
            return new ToWord { Word = (word + " " + currency).Trim() };
        }
    }
}
