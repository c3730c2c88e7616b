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
        public int CMPNY_ID_FK { get; set; }
        public int TRS_FLOW { get; set; }
        public int TRS_USER { get; set; }
        public int TRS_FOR_ID { get; set; }
        public int DS_ID { get; set; }
        public int TRS_CREATOR_ID { get; set; }
        public DateTime TRS_CREATOR_DTM { get; set; }
        public int TRS_CREATOR { get; set; }
        public string TRS_MODIFIER { get; set; }
        public DataTable DTL_GST_DELIVARY_TRANSPORTER_D { get; set; }
        public DateTime txt_date { get; set; }
        public string txt_name { get; set; }
        public string txt_notes { get; set; }
    }
}
