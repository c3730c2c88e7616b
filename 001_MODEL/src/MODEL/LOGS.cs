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
    }
}
