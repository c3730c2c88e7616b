using System;
using System.Text;

namespace DAL
{
    public partial class DAL_REPORT
    {
        /// <summary>
        /// One field of the invoice QR payload after its tag: the length of the text's UTF-8 bytes
        /// as one hex byte, then those bytes in hex.
        /// </summary>
        public static string Convert_String_To_Util8_Length_Hex_String(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            return bytes.Length.ToString("X2") + BitConverter.ToString(bytes).Replace("-", "");
        }
    }
}
