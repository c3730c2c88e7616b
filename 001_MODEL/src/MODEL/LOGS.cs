using System;
namespace MODEL
{
    /// <summary>
    /// Data carrier for a log entry. ITEM_ID and ITEM_KIND together identify the record that was
    /// acted on.
    /// </summary>
    public class LOGS
    {
        public LOGS() { }
        public int LOG_ID_PK { get; set; }
        public DateTime LOG_DATE { get; set; }
        public string LOG_ACTION { get; set; }
        public string LOG_PC { get; set; }
        public int USR_ID { get; set; }
        public string LOG_NOTES { get; set; }
        public string LOG_KIND { get; set; }
        public int ITEM_ID { get; set; }
        public string ITEM_KIND { get; set; }
        public string user_machine_id { get; set; }
        public string user_id { get; set; }
        public string kind { get; set; }
        public string description { get; set; }
        public string station_cd { get; set; }
        public int USER { get; set; }
        public string MODULE { get; set; }
        public string OPR { get; set; }
        public int TABCODE { get; set; }
        public string TABNAME { get; set; }
    }
}
