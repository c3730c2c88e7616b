using System;
using System.Data;

namespace MODEL
{
    public class TRANSPORT
    {
        public int TRS_ID { get; set; }
        public DateTime TRS_DATE { get; set; }
        public int TRS_NUMBER { get; set; }
        public string TRS_NOTE { get; set; }
        /// <summary>
        /// Detail rows are a DataTable that stays null until assigned.
        /// </summary>
        public DataTable DT_DETAILS { get; set; }
        public int form_id { get; set; }
    }
}
