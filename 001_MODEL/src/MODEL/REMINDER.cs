/*
 * Holds one reminder's description, degree, dates, users and message fields as plain properties
 * with no behaviour.
 */
using System;

namespace MODEL
{
    public class REMINDER
    {
        public REMINDER() { }
        public int rem_id { get; set; }
        public string rem_description { get; set; }
        public int rem_degree { get; set; }
        /// <summary>
        /// rem_date, rem_create_date, R_time and REM_Todaydate are non-nullable and read
        /// DateTime.MinValue when unset.
        /// </summary>
        public DateTime rem_date { get; set; }
        public int rem_start { get; set; }
        /// <summary>
        /// rem_start and rem_days are plain ints; nothing here adds the days to rem_date.
        /// </summary>
        public int rem_days { get; set; }
        public DateTime rem_create_date { get; set; }
        public int usr_id { get; set; }
        public string users { get; set; }
        public DateTime R_time { get; set; }
        public string Msg { get; set; }
        public string Disease { get; set; }
        /// <summary>
        /// A single character, read back with Convert.ToChar.
        /// </summary>
        public char Mobile { get; set; }
        public int REM_Per_ID { get; set; }
        public int REM_Status { get; set; }
        /// <summary>
        /// A decimal amount that reads 0 when unset.
        /// </summary>
        public decimal REM_Uitbetaling { get; set; }
        public DateTime REM_Todaydate { get; set; }
        public int REM_TR_Click { get; set; }
        public int REM_Nummer { get; set; }
        public int REM_Save_Points { get; set; }
    }
}
